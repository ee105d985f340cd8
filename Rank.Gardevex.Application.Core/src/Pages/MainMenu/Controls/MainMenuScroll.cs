/*
 * A one-item-sized scroll view showing menu images in a row: setting MenuItems rebuilds one
 * fixed-size MenuImageItem per menu item inside an inner layout, placed side by side, and that
 * layout's width grows with the item count while the scroll view stays one item wide and tall.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.MainMenu.Model;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using MenuItem = Rank.Gardevex.Application.Core.Pages.MainMenu.Model.MenuItem;
using Rect = Xamarin.Forms.Rectangle;

namespace Rank.Gardevex.Application.Core.Pages.MainMenu.Controls
{
    public class MainMenuScroll : ScrollViewControl
    {
        /// <summary>
        /// Defaults to an empty array, and changes are handled by MenuItemsChanged, which rebuilds
        /// the children.
        /// </summary>
        public static readonly BindableProperty MenuItemsProperty = BindableProperty.Create<MainMenuScroll, MenuItem[]>(
            control => control.MenuItems, new MenuItem[0], BindingMode.OneWay, null, MenuItemsChanged);
        private readonly LayoutControl _scrollContent;

        public MainMenuScroll()
        {
            _scrollContent = new LayoutControl();
            _scrollContent.Height(MainMenuPage.MenuImageItemHeight).Left(0).Top(0);
            this.Size(MainMenuPage.MenuImageItemWidth, MainMenuPage.MenuImageItemHeight).Top(0).Left(0);
            Content = _scrollContent;
        }

        public MenuItem[] MenuItems
        {
            get { return (MenuItem[]) GetValue(MenuItemsProperty); }
            set
            {
                SetValue(MenuItemsProperty, value);
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        private static void MenuItemsChanged(BindableObject bindable, MenuItem[] oldvalue, MenuItem[] newvalue)
        {
            var control = (MainMenuScroll) bindable;
            // Old image items are cleared before the null check, so a new array fully replaces
            // them and null leaves the row empty.
            control._scrollContent.Children.Clear();
            if (control.MenuItems == null) return;
            var i = 0;
            foreach (var item in control.MenuItems)
            {
                var imageItem = new MenuImageItem {BindingContext = item};
                // Example: the third item (i = 2) sits at Left 2 × MenuImageItemWidth, Top 0.
                imageItem.Size(MainMenuPage.MenuImageItemWidth, MainMenuPage.MenuImageItemHeight).Left(i*MainMenuPage.MenuImageItemWidth).Top(0);
                control._scrollContent.Children.Add(imageItem);
                i++;
            }
            // Content width is count times item width, e.g. 5 items give 5 × MenuImageItemWidth;
            // an empty array gives width 0.
            control._scrollContent.Width(i*MainMenuPage.MenuImageItemWidth).Height(MainMenuPage.MenuImageItemHeight).Left(0).Top(0);
            // Lays the content out at the rect just set so the new children take their positions.
            control._scrollContent.Layout(control._scrollContent.Rect());
            control._scrollContent.DoLayout();
        }
    }
}
