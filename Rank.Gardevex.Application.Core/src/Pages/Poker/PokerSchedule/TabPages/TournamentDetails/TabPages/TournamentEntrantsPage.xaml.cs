/*
 * Lists the entrants of one tournament. The constructor reads the tournament name length and the
 * entrant count from the navigation parameter. It then sets platform-dependent row and title
 * heights and lays out the title, the separators, an empty-state label, the grid heading, a
 * refresh button and the list. The paired view model reports analytics name
 * "TournamentEntrantsTab" and tab index 1.
 */
using Xamarin.Forms;

using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using MetroLog;
using Rank.API.Contracts;
using Rank.API.Client;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages
{
    [ViewModelType(typeof(TournamentEntrantsTabViewModel))]
    public partial class TournamentEntrantsPage : PageBase
    {
        public TournamentEntrantsPage(TournamentInfoPageParameter navigationParameter)
        {
            // A displayed name longer than 21 characters gets a two-line title, and any shorter
            // name gets one line. A 25-character name on iOS therefore gives a title height of 2 *
            // 40 = 80.
            var nameLength = navigationParameter.GetCurrentTournament().GetTournamentNameDisplay.Length;
            int Title_Line = 1;
            if (nameLength > 21) { Title_Line = 2; }
            NavigationParameter = navigationParameter;
            // The count goes through the property setter, so a change notification is raised
            // before InitializeComponent runs.
            EntrantCount = navigationParameter.currentTournamentEntrantsCount;
            // Rows are 25 high on iOS and 20 on Android and Windows Phone. The value is applied to
            // EntrantListView after the XAML is loaded.
            int RowHeight = Device.OnPlatform(25 , 20 ,20);
            
            InitializeComponent();

            L.Fill(RootLayout);
            L.Fill(Background);
            L.Fill(BackgroundOverlay);

            L.Height(L.FillX(Header), Header.ActualHeight());
            EntrantListView.RowHeight= RowHeight;
            EntrantListView.ItemTemplate = new DataTemplate(typeof(EntrantItemCell));

            //Set Game Title Label
            L.Left(L.Below(L.Height(L.Fill(GameNamelbl, 7.5),Device.OnPlatform(Title_Line*40,Title_Line*32,Title_Line*32)), Header, 15), 15);
            L.Below(L.Left(L.Height(L.FillX(separatorLine), 5), 15), GameNamelbl, 5);
            L.Below(L.Height(L.FillX(EmptyEntrantGame, null, null, 10), 60), separatorLine,30);
           
            //Set Player Table
            L.Left(L.Height(L.Below(L.Fill(GridLayout), separatorLine, 10), 20), 15);
            L.Below(L.Left(L.Height(L.FillX(separatorLineGridHeading), 5), 15), GridLayout, 2);
           //set refresh button
            L.Right(L.Top(L.Width(L.Height(L.Size(RefreshButton, 30, 30), 30), 30), 5), 10);
            EntrantListView.SeparatorColor = Color.Aqua;
            L.Below(L.FillY(L.FillX(EntrantListView), separatorLineGridHeading, null, 10), separatorLineGridHeading);
            L.Left(EntrantListView, Device.OnPlatform(0,15,15));
            
            EntrantListView.Loaded += (s, e) =>
            {

            };

           
        }

        int _EntrantCount;
        public int EntrantCount
        {
            get 
            {
                return _EntrantCount;
            }
            set 
            {
                // An unchanged count returns early, so listeners are notified only on real
                // changes.
                if (_EntrantCount == value)
                    return;

                _EntrantCount = value;
                OnPropertyChanged();
            }
        }
        

    }


    public class TournamentEntrantsTabViewModel : TournamentInfoTabViewModelBase
    {
        protected override string ReadyAnalyticsReport
        {
            get { return "TournamentEntrantsTab"; }
        }

        public override int TabIndex
        {
            get { return 1; }
        }
    }
}
