/*
 * Defines the results tab's view model, which reports tab index 2 and the analytics name
 * "TournamentResultsTab", and the page that shows a tournament's prize results. The page
 * constructor reads the current tournament from its parameter and sizes the game-name label by the
 * length of the name and the results list by the number of prizes. It then chains layout calls on
 * its named elements, each placed relative to the one before it, from the header down to the total
 * prize label.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.Gardevex.Application.Core.Controls;
using Rank.API.Contracts;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages;
using Rank.API.Extended.Contracts;


namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages
{
  public class TournamentResultsTabViewModel : TournamentInfoTabViewModelBase
  {
    public TournamentResultsTabViewModel()
    {

    }

    protected override string ReadyAnalyticsReport
    {
      get{ return "TournamentResultsTab";}
    }

    public override int TabIndex
    {
      get{return 2;}
    }
  }

  [ViewModelType(typeof(TournamentResultsTabViewModel))]
  public partial class TournamentResultsPage : PageBase
  {

    public TournamentResultsPage (TournamentInfoPageParameter navigationParameter)
    {
      NavigationParameter = navigationParameter;


      // Names over 21 characters get two rows of label height: a 25-character name gives rows = 2,
      // so the label height passed below is 80 on iOS and 64 elsewhere.
      int charLength = navigationParameter.GetCurrentTournament ().gameNameDisplay.Length;

      int rows = 1;
      if (charLength > 21)
        rows = 2;

      int resultCellHeight = 30;
      int PrizeCount = navigationParameter.GetCurrentTournament ().listOfTournamentPrize.Count;


      // The named elements used below are created by InitializeComponent, so every layout call
      // must come after it.
      InitializeComponent ();

      L.Fill ( RootLayout );
      L.Fill ( Background );
      L.Fill ( BackgroundOverlay );

        L.Height ( L.FillX ( Header ),  Header.ActualHeight() );
      
      L.Below ( L.Fill ( Scroll ), Header, 10 );
      L.Top (  L.Height ( L.FillX ( ScrollContent ), ScrollContent.ActualHeight() + 30 ), 0 );
     
      ResultsListView.RowHeight = resultCellHeight;
      ResultsListView.ItemTemplate = new DataTemplate ( typeof ( TournamentResultItemCell ) );

      L.Left ( L.Top ( L.Height ( L.Fill ( GameNamelbl, 7.5 ), Device.OnPlatform<int> ( rows * 40,  rows * 32  ,  rows * 32 ) ), 5 ), 15 );
      
           
      L.Below ( L.Left ( L.Height  ( L.FillX ( separatorLine ), 5 ), 15 ), GameNamelbl, 4);
      separatorLine.StrokeThickness = Device.OnPlatform<int> (4, 8, 8); 
      
      L.Left ( L.Height ( L.Below ( L.Fill ( Resultslbl ), separatorLine, 10 ), 20 ), 15 );
      L.Below ( L.Left ( L.Height ( L.FillX ( separatorLineResultsHeading ), 5 ), 15 ), Resultslbl, 2 );
     
      ResultsListView.SeparatorColor = Color.Aqua; 
      // Scrolling is turned off and the list height is set to PrizeCount times the 30-unit row
      // height, so 8 prizes give 240 units and every row shows inside the outer scroll view.
      ResultsListView.DisableScroll = true;
 
      L.Below ( L.Height ( L.FillX (  ResultsListView  ), PrizeCount*resultCellHeight ), separatorLineResultsHeading, 0 );
      // The list gets no left offset on iOS, where its cells already shift themselves 15 units,
      // and an offset of 15 on the other platforms.
      L.Left (  ResultsListView,   Device.OnPlatform<int> (  0, 15  , 15  ) );

      ResultsListView.Loaded += ( s, e ) => {
        
      };

      L.Right (  L.Height ( L.Below ( L.Fill ( totalPrizeAmountlbl ), ResultsListView, 5 ), 20 ), 10 );
      
      // add buffer height;
      
      L.Height ( L.FillX ( ScrollContent), ScrollContent.ActualHeight()  + 200);

      //Need to finish the following line off otherwise we get black content on the tournament details page.
      ScrollContent.DoLayout ();
    }
  }
}
