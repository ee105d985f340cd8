/*
 * Lays out one tappable label per category as a vertical stack instead of a list view.
 */
namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
    using Xamarin.Forms;

    using Rank.Gardevex.Application.Core.Controls;

    /// <summary>
    /// The event categories bound to AllCategories on the inherited BindingContext; tapping a
    /// category runs its SelectCommand.
    /// </summary>
    public class CategoriesListControl : StackLayout
    {
        public CategoriesListControl()
        {
            this.SetBinding(BindableLayout.ItemsSourceProperty, new Binding("AllCategories", BindingMode.OneWay));

            // The template runs once per item and binds the label's text and command to that item,
            // so each item must expose CategoryName and SelectCommand, as EventCategory does;
            // ClassId carries the style names.
            BindableLayout.SetItemTemplate(this, new DataTemplate(() =>
            {
                var label = new TappableCustomFontLabel
                {
                    ClassId = "whiteTextColor, largeFont, futuraMedium",
                    HeightRequest = 40,
                    YAlign = TextAlignment.Center
                };
                label.SetBinding(Label.TextProperty, "CategoryName");
                label.SetBinding(TappableCustomFontLabel.CommandProperty, "SelectCommand");
                return label;
            }));
        }
    }
}
