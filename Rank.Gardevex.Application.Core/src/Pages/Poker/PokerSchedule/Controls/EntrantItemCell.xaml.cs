/*
 * Builds a list row for one poker entrant: four white labels bound to the item's player name,
 * table number, seat number and chip count, placed side by side in a single-row grid. The name
 * passes through the Capitalizer converter, and the table and seat labels start with "N/A" text
 * until their bindings take over. The constructor builds the whole view, and rows share nothing
 * but the binding paths.
 */
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Converters;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls
{
  public class EntrantItemCell : ViewCell
  {
    public EntrantItemCell ()
    {
      var EntrantName = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White };
    
        EntrantName.SetBinding ( CustomFontLabel.TextProperty, "GetPlayerName", converter: new Capitalizer());
               
      // The initial "N/A" is what shows until the GetTableNumber binding supplies a value from the
      // cell's binding context.
      var TableNumber = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White, Text = "N/A" };
     
        TableNumber.SetBinding ( CustomFontLabel.TextProperty, "GetTableNumber" );

      var SeatNumber = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White, Text = "N/A" };
      
        SeatNumber.SetBinding ( CustomFontLabel.TextProperty, "GetSeatNumber" );

      var Chips = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White };
      
        Chips.SetBinding ( CustomFontLabel.TextProperty, "GetChipCount" );

      
      // The single action is the iOS argument of Device.OnPlatform, so the 20-unit shift to the
      // right happens only on iOS, and other platforms keep the labels at their grid positions.
      Device.OnPlatform (() => {
        EntrantName.TranslationX = 20;
        TableNumber.TranslationX = 20;
        SeatNumber.TranslationX = 20;
        Chips.TranslationX = 20;
        });


      // Star widths of 30/20/20/30 split the row in proportion to a total of 100, so at a width of
      // 300 the columns get 90, 60, 60 and 90.
      var Layout = new Grid {
          Padding = new Thickness(0,5),
          VerticalOptions = LayoutOptions.FillAndExpand,
          RowDefinitions = {
            new RowDefinition { Height = GridLength.Auto },
           },
          ColumnDefinitions = {
            new ColumnDefinition { Width = new GridLength ( 30, GridUnitType.Star ) },
            new ColumnDefinition { Width = new GridLength ( 20, GridUnitType.Star ) },
            new ColumnDefinition { Width = new GridLength ( 20, GridUnitType.Star ) },
            new ColumnDefinition { Width = new GridLength ( 30, GridUnitType.Star ) }
          }
      };
      Layout.Children.Add(EntrantName,    0, 0 );
      Layout.Children.Add(TableNumber,    1, 0 );
      Layout.Children.Add(SeatNumber,     2, 0 );
      Layout.Children.Add(Chips,          3, 0 );
      
      
        Layout.BackgroundColor = Color.Transparent;
     

      View = Layout;
    }
  }
}
