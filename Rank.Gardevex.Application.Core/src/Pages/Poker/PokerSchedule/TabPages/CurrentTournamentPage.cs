/*
 * Builds the current-tournaments tab by sizing and positioning its header, empty-state view and
 * tournament list. Selecting a tournament opens its detail page. A single-stage page or a flight
 * page is chosen from its stage count, with separate page types for iOS and Android. The
 * navigation parameter is stored before the XAML is loaded and the layout calls run.
 */
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight;
using Rank.Gardevex.Application.Core.Support;
using Rank.API.Extended.Contracts;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages
{
	[ViewModelType(typeof(CurrentTournamentTabViewModel))]
	public partial class CurrentTournamentPage : PageBase
	{
		public CurrentTournamentPage(PokerTournamentsPageParameter navigationParameter)
		{
			NavigationParameter = navigationParameter;

			InitializeComponent();

			Indicator.Fill();
			RootLayout.Fill();
			Background.Fill();

			BackgroundOverlay.Fill();

			Header.FillX().Height(Header.ActualHeight());

		    // The empty-state view spans the width with a right inset of 10, is 120 units tall,
		    // and sits 10 units below Header.
		    EmptyTournaments.FillX(null, null, 10).Height(120).Below(Header, 10);
            
			// Uneven rows let each TournamentItemCell take its own height, and group headers, when
			// shown, use GroupDateHeaderCell.
			TournamentListView.HasUnevenRows = true;
            TournamentListView.ItemTemplate = new DataTemplate(typeof(TournamentItemCell));
            TournamentListView.GroupHeaderTemplate = new DataTemplate(typeof(GroupDateHeaderCell));
			this.TournamentListView.SeparatorVisibility = Xamarin.Forms.SeparatorVisibility.None;
            TournamentListView.ItemSelected += (sender, e) =>
            {
                // SelectedItem is null when the selection is cleared, which the null check below
                // skips; an item of another type would make this cast throw.
                var tournament = (Tournament)e.SelectedItem;
                if (tournament != null)
                {
                    // Both zero and one stage take this branch, so a tournament with no stages
                    // still opens the plain info page; a count of 3 goes to the flight branch.
                    if (tournament.listOfTournamentStage.Count <= 1)
                    {

                        // OnPlatform runs the first action on iOS and the second on Android, so
                        // each platform shows its own page type with the same parameter.
                        Device.OnPlatform(() =>
                        {
                            ViewModel.NavigationManager
                                .Show<TournamentInfoPageiOS>(new TournamentInfoPageParameter()
                                {
                                    currentTournament = tournament,
                                }, false);
                        }, () =>
                        {
                            ViewModel.NavigationManager
                                .Show<TournamentInfoPage>(new TournamentInfoPageParameter()
                                {
                                    currentTournament = tournament,
                                }, false);
                        });
                    }
                    else if (tournament.listOfTournamentStage.Count > 1)
                    {
                        // The flight page also receives the full stage list so it can show each
                        // stage.
                        Device.OnPlatform(() =>
                        {
                            ViewModel.NavigationManager.Show<TournamentFlightInfoPageiOS>(new TournamentFlightInfoPageParameter()
                            {
                                currentTournament = tournament,
                                hasFlight = tournament.listOfTournamentStage.Count > 1 ? true : false,
                                tournamentStage = tournament.listOfTournamentStage
                            }, false);
                        }, () =>
                        {
                            ViewModel.NavigationManager.Show<TournamentFlightInfoPage>(new TournamentFlightInfoPageParameter()
                            {
                                currentTournament = tournament,
                                hasFlight = tournament.listOfTournamentStage.Count > 1 ? true : false,
                                tournamentStage = tournament.listOfTournamentStage
                            }, false);
                        });                        
                    }
                }
            };

			// The list spans the width and stretches vertically from Header down, with a 10-unit
			// left offset.
			TournamentListView.FillX(null, null, 5).FillY(Header, null, 10).BelowPrev(0).Left(10);
            TournamentListView.Loaded += (s, e) =>
            {

            };
        }
    }
}
