/*
 * Builds one list row from three white, medium-font labels laid out in a one-row grid. The labels
 * bind by path to GetFlightNameFormat, GetEntriesFormat and GetOpenFormat on the row's item, so
 * the item must expose those names.
 */
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Controls;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls
{
  /// <summary>
  /// One list row per tournament flight: its name, entries and whether it is open, in the columns
  /// of the flights heading.
  /// </summary>
  public class FlightItemCell : ViewCell
  {
    public FlightItemCell ()
    {
      var FlightName = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White };
      // The path is a plain string and is not checked at compile time. If the item has no such
      // property, the label stays empty.
      FlightName.SetBinding ( CustomFontLabel.TextProperty, "GetFlightNameFormat" );

      var Entries = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White };
      Entries.SetBinding ( CustomFontLabel.TextProperty, "GetEntriesFormat" );

      var Open = new CustomFontLabel { XAlign = TextAlignment.Start, YAlign = TextAlignment.Start, ClassId = "mediumFont", TextColor = Color.White };
      Open.SetBinding ( CustomFontLabel.TextProperty, "GetOpenFormat" );

      // Star widths are relative shares of the width: 40, 30 and 30 of 100 parts. A 300-unit row
      // gives columns of 120, 90 and 90. The padding adds 5 above and 5 below, with none at the
      // sides.
      var Layout = new Grid {
          Padding = new Thickness(0,5),
          VerticalOptions = LayoutOptions.FillAndExpand,
          RowDefinitions = {
            new RowDefinition { Height = GridLength.Auto },
           },
          ColumnDefinitions = {
            new ColumnDefinition { Width = new GridLength ( 40, GridUnitType.Star ) },
            new ColumnDefinition { Width = new GridLength ( 30, GridUnitType.Star ) },
            new ColumnDefinition { Width = new GridLength ( 30, GridUnitType.Star ) }
          }
      };
      // Children.Add(view, column, row) places each label in row 0 of its own column.
      Layout.Children.Add(FlightName, 0, 0 );
      Layout.Children.Add(Entries,    1, 0 );
      Layout.Children.Add(Open,       2, 0 );

      Layout.BackgroundColor = Color.Transparent;

      // Assigning View makes the grid the cell's visible content.
      View = Layout;
    }
  }
}
