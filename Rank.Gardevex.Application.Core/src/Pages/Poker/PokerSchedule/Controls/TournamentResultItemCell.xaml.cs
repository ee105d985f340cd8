/*
 * Builds a read-only results row for a tournament: three white labels bound to the item's placing,
 * formatted prize and display name, laid out left to right in a single-row grid of equal columns.
 * The cell is disabled so rows cannot be selected, and only on iOS are the labels shifted 15 units
 * to the right.
 */
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls
{
  public class TournamentResultItemCell : ViewCell
  {
    public TournamentResultItemCell ()
    {

      // A disabled cell does not respond to selection, so tapping a result row does nothing.
      IsEnabled = false;

      var Placing = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White };
    
        Placing.SetBinding ( CustomFontLabel.TextProperty, "Placing" );
      
      var PrizeAmount = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White };

        PrizeAmount.SetBinding ( CustomFontLabel.TextProperty, "GetPrizeFormatted" );
      
      var PlayerName = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White };
      
        PlayerName.SetBinding ( CustomFontLabel.TextProperty, "GetDisplayName" );

      
      // Only the iOS argument of Device.OnPlatform is given, so this shift does not run on Android
      // or Windows Phone.
      Device.OnPlatform (() => {
        PlayerName.TranslationX = 15;
        PrizeAmount.TranslationX = 15;
        Placing.TranslationX = 15;

                        
      });
        

      // Three equal star widths give each column a third of the row, for example 100 units each at
      // a width of 300.
      var Layout = new Grid {
          Padding = new Thickness(0,5),
          VerticalOptions = LayoutOptions.FillAndExpand,
          RowDefinitions = {
            new RowDefinition { Height = GridLength.Auto },
           },
          ColumnDefinitions = {
            new ColumnDefinition { Width = new GridLength ( 30, GridUnitType.Star ) },
            new ColumnDefinition { Width = new GridLength ( 30, GridUnitType.Star ) },
            new ColumnDefinition { Width = new GridLength ( 30, GridUnitType.Star ) },
          }
      };
      Layout.Children.Add(Placing,       0, 0 );
      Layout.Children.Add(PrizeAmount,     1, 0 );
      Layout.Children.Add(PlayerName,    2, 0 );

        Layout.BackgroundColor = Color.Transparent;
     

      View = Layout;
    }
  }
}
