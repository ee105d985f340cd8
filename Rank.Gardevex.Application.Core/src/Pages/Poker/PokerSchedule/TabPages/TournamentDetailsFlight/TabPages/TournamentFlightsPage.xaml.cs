/*
 * Builds the flights tab and sends a tapped flight to its entrants page. The constructor sizes the
 * title from the tournament name length, lays out the header, separators, heading grid and flights
 * list after InitializeComponent, and attaches an ItemSelected handler. That handler takes
 * entrants from the navigation parameter's AllEntries. Unless the flight stands for all entries,
 * it narrows and sorts them through SortTournamentEntrants.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages.FlightEntants;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rank.Gardevex.Application.Core.Controls;
using Rank.API.Extended.Contracts;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    [ViewModelType(typeof(TournamentFlightsTabViewModel))]
    public partial class TournamentFlightsPage
    {
        private int entrantCount;

        /// <summary>
        /// Raises PropertyChanged only when the value changes. Unlike the entrants page, this
        /// constructor never sets it.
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

        public TournamentFlightsPage(TournamentFlightInfoPageParameter navigationParameter)
        {
            var nameLength = navigationParameter.GetCurrentTournament().GetTournamentNameDisplay.Length;
            var titleLineCount = 1;
            if (nameLength > 21)
            {
                titleLineCount = 2;
            }
            NavigationParameter = navigationParameter;
            // Rows are 60 high on iOS and 20 on Android and Windows Phone, following the order of
            // Device.OnPlatform's arguments.
            var rowHeight = Device.OnPlatform(60, 20, 20);
            InitializeComponent();
            L.Fill(RootLayout);
            L.Fill(Background);
            L.Fill(BackgroundOverlay);
            L.Height(L.FillX(Header), Header.ActualHeight());
            FlightsListView.RowHeight = rowHeight;
            FlightsListView.ItemTemplate = new DataTemplate(typeof(FlightItemCell));
            L.Left(L.Below(L.Height(L.Fill(GameNamelbl, bottom: 7.5), Device.OnPlatform(titleLineCount * 40, titleLineCount * 32, titleLineCount * 32)), Header, 15), 15);
            L.Below(L.Left(L.Height(L.FillX(separatorLine), 5), 15), GameNamelbl, 5);
            L.Left(L.Height(L.Below(L.Fill(GridLayout), separatorLine, 10), 20), 15);
            L.Below(L.Left(L.Height(L.FillX(separatorLineGridHeading), 5), 15), GridLayout, 2);
            FlightsListView.SeparatorColor = Color.Aqua;
            FlightsListView.ItemSelected += (sender, e) =>
            {
                var flight = ((TournamentStage)e.SelectedItem);
                // SelectedItem is null when the selection is cleared, so the null check stops
                // navigation then. Stages whose entryStage is false are ignored as well.
                if (flight != null && flight.entryStage)
                {
                    List<TournamentEntrant> entrants;

                    // The all-entries flight passes AllEntries as it stands, unsorted. Any other
                    // flight keeps only the entrants whose stageId matches and sorts them by name.
                    if (flight.IsAllEntries)
                    {
                        entrants = navigationParameter.AllEntries;
                    }
                    else
                    {
                        entrants = SortTournamentEntrants(navigationParameter.AllEntries.Where(x => x.stageId == flight.stageId).ToList());
                    }

                    // The new page receives the entrant list, the current tournament and a title
                    // made by appending " Entries" to the flight's formatted name.
                    ViewModel.NavigationManager.Show<FlightEntrantPage>(new FlightEntrantPageParameter { currentFlightEntrants = entrants, currentTournament = navigationParameter.currentTournament, FlightName = flight.GetFlightNameFormat + " Entries"});
                }
            };
            L.Below(L.FillY(L.FillX(FlightsListView), separatorLineGridHeading, bottom: 10), separatorLineGridHeading);
            L.Left(FlightsListView, Device.OnPlatform(0, 15, 15));
            FlightsListView.Loaded += (s, e) =>
            {
            };
        }

        /// <summary>
        /// Returns a new list ordered by playerName with the default string comparer, which is
        /// culture-sensitive and puts null names first. Equal names keep their input order because
        /// OrderBy is stable.
        /// </summary>
        private List<TournamentEntrant> SortTournamentEntrants(List<TournamentEntrant> listToBeSorted)
        {
            return listToBeSorted.OrderBy(x=> x.playerName).ToList();
        }
    }
}
