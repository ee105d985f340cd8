/*
 * Supplies three style classes for laying out a two-column Grid. "left" puts a view in column 0
 * and aligns label text to the end, so it sits against the middle. "right" puts a view in column 1
 * and aligns label text to the start. "fullRow" puts a view in column 0 with a column span of 2,
 * centers it both ways and requests a width of 300.
 */
namespace Rank.Gardevex.Application.Core.Themes.Styles
{
    using System.Collections.Generic;

    using Xamarin.Forms;

    using Style = Rank.Gardevex.Application.Core.Themes.Style;

    /// <summary>
    /// The styles only set Grid attached properties, so they have an effect only when the view's
    /// parent is a Grid with at least two columns.
    /// </summary>
    public class TwoColumnStyles : IStyleProvider
    {
        /// <summary>
        /// Every read builds new Style objects. Theme.ApplyStyle reads this property once per
        /// requested class and provider, so no state is shared between calls.
        /// </summary>
        public IEnumerable<Style> Styles
        {
            get
            {
                // Each builder chain applies its actions in the order listed. Label actions set
                // the text alignment, and view actions set the layout options and the grid
                // position.
                return new[]
                           {
                               new Style(
                                   "left",
                                   builder =>
                                       builder.AddLabelAction(l => l.XAlign = TextAlignment.End)
                                           .AddLabelAction(l => l.YAlign = TextAlignment.Center)
                                           .AddViewAction(v => v.VerticalOptions = LayoutOptions.Center)
                                           .AddViewAction(v => v.SetValue(Grid.ColumnProperty, 0))),
                               new Style(
                                   "right",
                                   builder =>
                                       builder.AddLabelAction(l => l.XAlign = TextAlignment.Start)
                                           .AddLabelAction(l => l.YAlign = TextAlignment.Center)
                                           .AddViewAction(v => v.VerticalOptions = LayoutOptions.Center)
                                           .AddViewAction(v => v.SetValue(Grid.ColumnProperty, 1))),

                               new Style(
                                   "fullRow",
                                   builder =>
                                       builder.AddLabelAction(l => l.XAlign = TextAlignment.Center)
                                           .AddLabelAction(l => l.YAlign = TextAlignment.Center)
                                           .AddViewAction(v => v.HorizontalOptions = LayoutOptions.Center)
                                           .AddViewAction(v => v.VerticalOptions = LayoutOptions.Center)
                                           .AddViewAction(v => v.SetValue(Grid.ColumnProperty, 0))
                                           .AddViewAction(v => v.SetValue(Grid.ColumnSpanProperty, 2))
                                           .AddViewAction(v => v.WidthRequest = 300.0))
                           };
            }
        }
    }
}
