/*
 * Builds a list row that shows one player's name as white, left-aligned text in a transparent
 * one-cell grid, taking the name from the row's binding context.
 */
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls
{
    public class PlayersItemCell : ViewCell
    {
        public PlayersItemCell()
        {
            var PlayerName = new CustomFontLabel()
            {
                XAlign = TextAlignment.Start,
                YAlign = TextAlignment.Center,
                ClassId = "mediumFont",
                TextColor = Color.White
            };

            // The path is resolved against each row's BindingContext, so bound items need a public
            // displayName member, the same one CashGameInfoViewModel sorts players by.
            PlayerName.SetBinding(Label.TextProperty, "displayName");

            // Only on iOS is the label shifted 20 units right; other platforms keep it at the
            // cell's left edge.
            Device.OnPlatform(iOS: () =>
            {
                PlayerName.TranslationX = 20;
            });

            this.View = new Grid
            {
                Padding = new Thickness(0, 5),
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = GridLength.Auto }
                    },
                Children =
                    {
                        { PlayerName, 0, 0 }
                    },
                BackgroundColor = Color.Transparent
            };
        }
    }
}
