/*
 * Builds the tournament entrants tab: the constructor reads the tournament name length and entrant
 * count from the navigation parameter, then positions the header, title label, separators, heading
 * grid, refresh button and entrant list. Title height depends on name length, and list row height
 * depends on platform.
 */
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages.FlightEntants;
using Rank.API.Extended.Contracts;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    [ViewModelType(typeof(TournamentEntrantsTabViewModel))]
    public partial class TournamentEntrantsPage
    {
        private int entrantCount;

        /// <summary>
        /// The setter returns early when the value is unchanged, so PropertyChanged for
        /// EntrantCount is raised only on a real change.
        /// </summary>
        public int EntrantCount
        {
            get { return entrantCount; }
            set
            {
                if (entrantCount == value)
                {
                    return;
                }
                entrantCount = value;
                OnPropertyChanged("EntrantCount");
            }
        }



        public TournamentEntrantsPage(TournamentFlightInfoPageParameter navigationParameter)
        {
            var nameLength = navigationParameter.GetCurrentTournament().GetTournamentNameDisplay.Length;            
            var titleLineCount = 1;
            // Names longer than 21 characters get two title lines. The value passed with
            // GameNamelbl below is titleLineCount times 40 on iOS and 32 elsewhere, so a
            // 30-character name gives 80 or 64.
            if (nameLength > 21)
            {
                titleLineCount = 2;
            }
            NavigationParameter = navigationParameter;
            EntrantCount = navigationParameter.currentTournamentEntrantsCount;
            // Device.OnPlatform takes its iOS, Android and Windows Phone values in that order,
            // giving 25 on iOS and 20 on the others.
            var rowHeight = Device.OnPlatform(25, 20, 20);
            // This must come before the layout calls, because the XAML-named elements such as
            // RootLayout and EntrantListView are null until it runs.
            InitializeComponent();
            L.Fill(RootLayout);
            L.Fill(Background);
            L.Fill(BackgroundOverlay);
            L.Height(L.FillX(Header), Header.ActualHeight());
            EntrantListView.RowHeight = rowHeight;
            EntrantListView.ItemTemplate = new DataTemplate(typeof(EntrantItemCell));
            L.Left(L.Below(L.Height(L.Fill(GameNamelbl, bottom: 7.5), Device.OnPlatform(titleLineCount * 40, titleLineCount * 32, titleLineCount * 32)), Header, 15), 15);
            L.Below(L.Left(L.Height(L.FillX(separatorLine), 5), 15), GameNamelbl, 5);
            L.Below(L.Height(L.FillX(EmptyEntrantGame, null, null, 10), 60), separatorLine, 30);
            L.Left(L.Height(L.Below(L.Fill(GridLayout), separatorLine, 10), 20), 15);
            L.Below(L.Left(L.Height(L.FillX(separatorLineGridHeading), 5), 15), GridLayout, 2);
            L.Right(L.Top(L.Width(L.Height(L.Size(RefreshButton, 30, 30), 30), 30), 5), 10);
            EntrantListView.SeparatorColor = Color.Aqua;
            L.Below(L.FillY(L.FillX(EntrantListView), separatorLineGridHeading, bottom: 10), separatorLineGridHeading);            
            L.Left(EntrantListView, Device.OnPlatform(0, 15, 15));
            EntrantListView.Loaded += (s, e) =>
            {
            };
        }
    }
}
