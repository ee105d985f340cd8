/*
 * Builds the row shown for one tournament in a list. A calendar icon carries the bound weekday and
 * date, the tournament name and summary sit beside it, and a thin aqua separator runs underneath.
 * Bindings read GetTournamentNameDisplay, GetTournamentSummary, DayOfWeek and Date from the row's
 * item, and the name and weekday pass through the Capitalizer converter. The structure follows the
 * cash game row, but it uses a 40-wide calendar block and a four-column grid.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Converters;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls
{
    public class TournamentItemCell : ViewCell
    {
        public TournamentItemCell() {
            
            var titleLabel = new CustomFontLabel {XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "largeFont", TextColor =  Color.White };
            titleLabel.SetBinding (Label.TextProperty, "GetTournamentNameDisplay", BindingMode.Default, new Capitalizer ());

            var summaryLabel = new CustomFontLabel{XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White};
            summaryLabel.SetBinding (Label.TextProperty, "GetTournamentSummary");

            var calendarImage = new Image {Source = "calendar_icon.png", HeightRequest = 50};
            
            var dayLabel = new CustomFontLabel { XAlign = TextAlignment.Center, YAlign = TextAlignment.Start, ClassId = "HelventicaNeueBold", TextColor = Color.White };
            dayLabel.SetBinding (Label.TextProperty, "DayOfWeek", BindingMode.Default, new Capitalizer ());
            
            var DateLabel = new CustomFontLabel { XAlign = TextAlignment.Center, YAlign = TextAlignment.End, ClassId = "extraLargeFont, HelventicaNeueBold", TextColor = Color.White };
			DateLabel.SetBinding (Label.TextProperty, "Date");
            
            // Four auto-width columns and two auto-height rows. Row 0 holds the calendar block in
            // column 1 and the text in column 2; row 1 holds the separator.
            var containerGrid = new Grid
            {
                Padding = new Thickness(0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition {Height = GridLength.Auto},
                    new RowDefinition {Height = GridLength.Auto}
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition {Width = GridLength.Auto},
                    new ColumnDefinition{Width = GridLength.Auto},
                    new ColumnDefinition{Width = GridLength.Auto},
                    new ColumnDefinition{Width = GridLength.Auto}
                },
            };
            // The title and summary are centred vertically in the row, with 4 units of padding at
            // the sides and 10 above and below.
            var textLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical, Children = { titleLabel, summaryLabel }, Padding = new Thickness(4, 10) };
            var calendarLayout = new RelativeLayout {HorizontalOptions = LayoutOptions.StartAndExpand, Padding = new Thickness (0, 10, 0, 0)};
			// Fixed constraints give the calendar image a 40 by 60 box from y 10 to 70. The day
			// and date labels placed below are also 40 wide and centred, so they fall inside that
			// box.
			calendarLayout.Children.Add (calendarImage, Constraint.Constant (0), Constraint.Constant (10), Constraint.Constant (40), Constraint.Constant (60));
			// The weekday sits near the top of the calendar, at y 19 with a height of 20.
			calendarLayout.Children.Add (dayLabel, Constraint.Constant (0), Constraint.Constant (19), Constraint.Constant (40), Constraint.Constant (20));
            // Device.OnPlatform runs only the action for the current platform. On iOS the date
            // label is added at y 33; on Android it is added at y 40, lower by 7 units.
            Device.OnPlatform (iOS: () => calendarLayout.Children.Add(DateLabel, Constraint.Constant(0), Constraint.Constant(33), Constraint.Constant(40), Constraint.Constant(30)),
			Android: () => calendarLayout.Children.Add(DateLabel, Constraint.Constant(0), Constraint.Constant(40), Constraint.Constant(40), Constraint.Constant(30)));
            
            var separatorLine = new SeparatorLine { HeightRequest = 1, Stroke= Color.Aqua, StrokeThickness = 1, HorizontalOptions = LayoutOptions.FillAndExpand};
            // The separator goes in row 1 starting at column 0, and the span added next stretches
            // it under the whole row.
            containerGrid.Children.Add(separatorLine, 0, 1);
            Grid.SetColumnSpan(separatorLine, 5);
            containerGrid.Children.Add(textLayout,2,0);
            containerGrid.Children.Add(calendarLayout, 1,0);
            containerGrid.BackgroundColor = Color.Transparent;
            View = containerGrid;
        }
        
    }
}
