/*
 * Builds the row shown for one cash game in a list. A table icon on the left carries a fixed
 * "TABLE" caption with a bound table number over it, a title and summary sit to its right, and a
 * thin aqua line runs underneath. All changing text comes from bindings to the row's item, so the
 * cell expects items that expose GetGameNameDisplay, GetGameTitleDisplay and GetTableNumber. The
 * grid places the icon block and text side by side in its first row, and the separator goes in its
 * second.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Converters;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls
{
    public class CashGameItemCell : ViewCell
    {
        public CashGameItemCell() {
            
            var titleLabel = new CustomFontLabel {XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "largeFont", TextColor =  Color.White };
            // Only the game name passes through the Capitalizer converter; the summary and the
            // table number are bound as they are.
            titleLabel.SetBinding (Label.TextProperty, "GetGameNameDisplay", BindingMode.Default, new Capitalizer ());

            var summaryLabel = new CustomFontLabel{XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White};
            summaryLabel.SetBinding (Label.TextProperty, "GetGameTitleDisplay");

            var cashGameImage = new Image {Source = "cashgamelist_icon.png", HeightRequest = 50};
            var tableLabel = new CustomFontLabel { XAlign = TextAlignment.Center, YAlign = TextAlignment.End, ClassId = "HelventicaNeueBold", TextColor = Color.White, Text = "TABLE" };
            var tableNumber = new CustomFontLabel { XAlign = TextAlignment.Center, YAlign = TextAlignment.End , ClassId = "extraLargeFont, HelventicaNeueBold", TextColor = Color.White };
			tableNumber.SetBinding (Label.TextProperty, "GetTableNumber");


            // Both rows and both columns are auto-sized, so the row's height and width follow the
            // icon block, text and separator placed in them.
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
                    new ColumnDefinition{Width = GridLength.Auto}
                },
            };
           
            var textLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical, Children = { titleLabel, summaryLabel }, Padding = new Thickness(4, 16) };
            
            var tableIconLayout = new RelativeLayout {HorizontalOptions = LayoutOptions.StartAndExpand, Padding = new Thickness (0, 12, 0, 0)};
			// RelativeLayout children take fixed x, y, width and height constraints, so the
			// 60-wide caption and number are stacked over the icon, which fills y 17 to 72.
			tableIconLayout.Children.Add (cashGameImage, Constraint.Constant (0), Constraint.Constant (17), Constraint.Constant (60), Constraint.Constant (55));
			// Device.OnPlatform picks the caption's vertical offset for the running platform: 15
			// on iOS, 22 on Android, 17 on Windows Phone.
			tableIconLayout.Children.Add(tableLabel, Constraint.Constant(0), Constraint.Constant(Device.OnPlatform(iOS : 15, Android: 22, WinPhone: 17)), Constraint.Constant(60), Constraint.Constant(20));
            // The number goes below the caption. On Android it starts at y 42, which is the
            // caption's 22 plus its 20-unit height.
            tableIconLayout.Children.Add(tableNumber, Constraint.Constant(0), Constraint.Constant(Device.OnPlatform(iOS : 36, Android: 42, WinPhone: 32)), Constraint.Constant(60), Constraint.Constant(30));
            
            var separatorLine = new SeparatorLine { HeightRequest = 1, Stroke= Color.Aqua, StrokeThickness = 1, HorizontalOptions = LayoutOptions.FillAndExpand};
            // The separator is placed in column 0 of row 1 and then widened by a column span, so
            // it runs under both the icon block and the text.
            containerGrid.Children.Add(separatorLine, 0, 1);
            Grid.SetColumnSpan(separatorLine, 3);
            // Grid position is set by the column index, not by the order children are added. The
            // text goes in column 1 and the icon in column 0, so the icon is on the left.
            containerGrid.Children.Add(textLayout,1,0);
            containerGrid.Children.Add(tableIconLayout, 0,0);
            containerGrid.BackgroundColor = Color.Transparent;
            View = containerGrid;
        }
        
    }
}
