/*
 * Shows past poker tournaments in a list with uneven row heights, item cells and date group header
 * cells. Picking a row opens a details page for that tournament, marked as previous. The page
 * depends on how many stages the tournament has and on the platform.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight;
using Rank.Gardevex.Application.Core.Support;
using System;
using Rank.API.Contracts;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.API.Extended.Contracts;
using MetroLog;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails;
using System.Linq;

using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages
{
    [ViewModelType(typeof(PreviousTournamentTabViewModel))]
    public partial class PreviousTournamentPage : PageBase
    {
        public PreviousTournamentPage(PokerTournamentsPageParameter navigationParameter)
        {
            // The navigation parameter is stored before InitializeComponent runs and before any
            // layout work.
            NavigationParameter = navigationParameter;
          
            InitializeComponent();


            L.Fill(Indicator);
            L.Fill(RootLayout);
            L.Fill(Background);
            L.Fill(BackgroundOverlay);



            L.Height(L.FillX(Header), Header.ActualHeight());

            TournamentListView.HasUnevenRows = true;
            TournamentListView.ItemTemplate = new DataTemplate(typeof(TournamentItemCell));
            TournamentListView.GroupHeaderTemplate = new DataTemplate(typeof(GroupDateHeaderCell));
            TournamentListView.SeparatorVisibility = SeparatorVisibility.None;
            // The cast below expects every selectable item to be a Tournament.
            TournamentListView.ItemSelected += (sender, e) =>
            {
                var tournament = (Tournament)e.SelectedItem;
                if (tournament != null)
                {
                    // Clearing the selection lets the same row be picked again. Clearing it raises
                    // ItemSelected once more with a null SelectedItem, which the null check above
                    // ignores.
                    TournamentListView.SelectedItem = null;
                    // Zero or one stage opens the plain info page. With more than one stage the
                    // flight page opens instead. For example, three stages give hasFlight true and
                    // pass all three stages on.
                    if (tournament.listOfTournamentStage.Count <= 1)
                    {
                        // Only the action for the running platform is invoked. No other platform
                        // is given an action, so nothing is shown there.
                        Device.OnPlatform(
                      iOS: () =>
                      {
                          ViewModel.NavigationManager.Show<TournamentInfoPageiOS>(new TournamentInfoPageParameter() { currentTournament = tournament, isPrevious = true });
                      },
                      Android: () =>
                      {
                          ViewModel.NavigationManager.Show<TournamentInfoPage>(new TournamentInfoPageParameter() { currentTournament = tournament, isPrevious = true });
                      });

                    }
                    else if (tournament.listOfTournamentStage.Count > 1)
                    {
                        // The flight parameter also carries the stage list, so the flight page
                        // receives the stages along with the tournament.
                        Device.OnPlatform(
                      iOS: () =>
                      {
                          ViewModel.NavigationManager.Show<TournamentFlightInfoPageiOS>(new TournamentFlightInfoPageParameter() { currentTournament = tournament, isPrevious = true, hasFlight = tournament.listOfTournamentStage.Count > 1, tournamentStage = tournament.listOfTournamentStage });
                      },
                      Android: () =>
                      {
                          ViewModel.NavigationManager.Show<TournamentFlightInfoPage>(new TournamentFlightInfoPageParameter() { currentTournament = tournament, isPrevious = true, hasFlight = tournament.listOfTournamentStage.Count>1, tournamentStage = tournament.listOfTournamentStage });
                      });

                    }
                }
            };
            
            L.Left(L.BelowPrev(L.FillY(L.FillX(TournamentListView, null, null, 5), Header, null, 10), 0), 10);
            TournamentListView.Loaded += (s,e) =>
            {

            };

        }

    }
}
