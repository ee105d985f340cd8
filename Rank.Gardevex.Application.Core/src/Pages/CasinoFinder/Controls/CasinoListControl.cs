/*
 * A selectable casino list with fixed row height, bound one way to ListCasinos on its
 * BindingContext, with each row drawn as a NativeCasinoListCell.
 */
namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
    using Xamarin.Forms;

    using Rank.Gardevex.Application.Core.Controls;
    using Themes;

    using TabPages;

    public class CasinoListControl : ListViewControl
    {
        public CasinoListControl()
        {
            BackgroundColor = Theme.Current.PageBackgroundColor;
            HasUnevenRows   = false;
            Selectable      = true;

            this.SetBinding(ItemsSourceProperty, new Binding("ListCasinos", BindingMode.OneWay));

            ItemTemplate = new DataTemplate(typeof(NativeCasinoListCell));
            RowHeight    = (int)MapTabPage.ListItemHeight;
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Every new items source scrolls back to the start, so a refreshed list never opens at
            // the old scroll position.
            if (propertyName == ItemsSourceProperty.PropertyName)
            {
                ScrollToStart();
            }
        }
    }
}
