/*
 * Builds the header row for a group in a grouped list. A date label is bound to the group's "Date"
 * property and sits above a thick aqua separator, all inside a transparent stack with a fixed
 * height of 50.
 */
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core
{
    public class GroupDateHeaderCell:ViewCell
    {
        public GroupDateHeaderCell ()
        {
            Height = 50;
            
            var dateLabel = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.End, ClassId = "largeFont, futuraBold", TextColor = Color.White };
            dateLabel.SetBinding (Label.TextProperty, "Date");
            dateLabel.TranslationX = 10;
            var separatorLine = new SeparatorLine { HeightRequest = 4, Stroke= Color.Aqua, StrokeThickness = 4, HorizontalOptions = LayoutOptions.FillAndExpand};
			
            // The 20-unit top padding pushes the bottom-aligned date toward the lower part of the
            // 50-unit row, just above the 4-unit separator added below it.
            var layout = new StackLayout {HorizontalOptions = LayoutOptions.FillAndExpand, HeightRequest =50, 
                Padding= new Thickness(0,20, 0,0), 
                Orientation = StackOrientation.Vertical, Children = { dateLabel}, 
                BackgroundColor = Color.Transparent
            };
            layout.Children.Add(separatorLine);
            View = layout;
        }
    }
}
