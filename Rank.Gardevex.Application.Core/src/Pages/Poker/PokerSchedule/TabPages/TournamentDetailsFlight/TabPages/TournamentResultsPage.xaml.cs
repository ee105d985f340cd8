/*
 * Lays out the tournament results tab in code. The game name label, separator lines, a results
 * heading, a prize list that does not scroll and a total label are stacked top to bottom inside
 * one scroll view. The label and list sizes come from the tournament in the navigation parameter
 * and are computed before InitializeComponent creates the named elements. At the end ScrollContent
 * is enlarged and laid out again so the scroll view covers everything that was placed.
 */
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    [ViewModelType(typeof(TournamentResultsTabViewModel))]
    public partial class TournamentResultsPage : PageBase
    {
        public TournamentResultsPage(TournamentFlightInfoPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
            var titleLength = navigationParameter.GetCurrentTournament().gameNameDisplay.Length;
            var howManyGameLblLines = 1;
            if (titleLength > 21)
            {
                howManyGameLblLines = 2;
            }
            var listViewRowHeight = 30;
            var prizeCount = navigationParameter.GetCurrentTournament().listOfTournamentPrize.Count;
            
            InitializeComponent();

            RootLayout.Fill();
            Background.Fill();
            BackgroundOverlay.Fill();

            Header.FillX().Height(Header.ActualHeight());

            Scroll.Fill().Below(Header, 10);
            ScrollContent.FillX().Height(ScrollContent.ActualHeight() + 30).Top(0);
            ResultsListView.RowHeight = listViewRowHeight;
            ResultsListView.ItemTemplate = new DataTemplate(typeof(TournamentResultItemCell));

            GameNamelbl.Fill(7.5).Height(Device.OnPlatform(howManyGameLblLines*40, howManyGameLblLines*32, howManyGameLblLines*32)).Top(5).Left(15);
            separatorLine.FillX().Height(5).Left(15).Below(GameNamelbl, 4);
            separatorLine.StrokeThickness = Device.OnPlatform(4, 8, 8);
            Resultslbl.Fill().Below(separatorLine, 10).Height(20).Left(15);
            separatorLineResultsHeading.FillX().Height(5).Left(15).Below(Resultslbl, 2);
            ResultsListView.SeparatorColor = Color.Aqua;
            ResultsListView.DisableScroll = true;
            // Scrolling is off and the height fits every row, so the outer Scroll moves the whole
            // page. For example, 4 prizes at 30 each give a height of 120.
            ResultsListView.FillX().Height(prizeCount * listViewRowHeight).Below(separatorLineResultsHeading, 0).Left(Device.OnPlatform(0,15,15));
            ResultsListView.Loaded += (s, e) =>
            {
            };
            totalPrizeAmountlbl.Fill().Below(ResultsListView, 5).Height(20).Right(10);


            // The extra 200 is added after all children are placed, and DoLayout then applies the
            // new height.
            ScrollContent.FillX().Height(ScrollContent.ActualHeight()+200);
            ScrollContent.DoLayout();
        }
    }
}
