/*
 * A row of menu text labels built like MainMenuScroll's image row, but here the MenuTextItem
 * children go directly into this layout at the text item size. The panel's own width tracks the
 * item count.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.MainMenu.Model;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using MenuItem = Rank.Gardevex.Application.Core.Pages.MainMenu.Model.MenuItem;

namespace Rank.Gardevex.Application.Core.Pages.MainMenu.Controls
{
    public class MainMenuTextsPanel : LayoutControl
    {
        public static readonly BindableProperty MenuItemsProperty = BindableProperty.Create(
            (MainMenuTextsPanel c) => c.MenuItems, new MenuItem[0], BindingMode.OneWay, null, MenuItemsChanged);

        public MenuItem[] MenuItems
        {
            get { return (MenuItem[]) GetValue(MenuItemsProperty); }
            set
            {
                SetValue(MenuItemsProperty, value);
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        private static void MenuItemsChanged(
            BindableObject bindable, MenuItem[] oldvalue, MenuItem[] newvalue)
        {
            var control = (MainMenuTextsPanel) bindable;
            // Clearing before the null check means setting null leaves the panel empty.
            control.Children.Clear();
            if (control.MenuItems == null) return;
            var i = 0;
            foreach (var item in control.MenuItems)
            {
                var textItem = new MenuTextItem {BindingContext = item};
                // Example: item i = 3 is placed at Left 3 × MenuTextItemWidth, Top 0.
                textItem.Size(MainMenuPage.MenuTextItemWidth, MainMenuPage.MenuTextItemHeight).Left(i*MainMenuPage.MenuTextItemWidth).Top(0);
                control.Children.Add(textItem);
                i++;
            }
            // The panel resizes itself rather than an inner content, so an empty array gives it
            // width 0.
            control.Height(MainMenuPage.MenuTextItemHeight).Width(i*MainMenuPage.MenuTextItemWidth);
            control.Layout(control.Rect());
            control.DoLayout();
        }
    }
}
