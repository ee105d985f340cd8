/*
 * Builds the tournament detail screen for an event that may have flights. Initialize fetches the
 * entrant list and sorts it by player name, then falls back to an empty list if the fetch fails.
 * It stores the result on the shared navigation parameter and builds the segmented tab
 * definitions. It then ranks prizes into ordinal placings, adds an "All" entry to the flight
 * stages and registers the details tab. The flights, entries and results tabs are added only when
 * their segment is first tapped, and the three *TabAdded flags record which tabs exist.
 * RefreshTournamentDetails reloads the tournament and its entrants on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Rank.API.Extended.Contracts;

using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight
{
	/// <summary>
	/// Tab pages built from this view model get the same instance and the same NavigationParameter.
	/// Data they read, such as AllEntries, currentTournamentEntrantsCount and tournamentStage, is
	/// written onto that parameter during Initialize.
	/// </summary>
	public class TournamentFlightInfoViewModel : ViewModelBase<TournamentFlightInfoPageParameter>, IMasterViewModel
	{
		private CancellableCommand _mainMenuCommand;
		private Tournament _currentTournament;
		private List<TournamentEntrant> _currentTournamentEntrants;
		private List<TournamentPrize> _tournamentPrizes;
		private List<TournamentStage> _tournamentStage;
		private CancellableCommand _refreshTournamentDetails;
		private bool _hasFlight;
		private bool _entrantsAvaliable;
		/// <summary>
		/// These three flags stop a segment tap from adding its tab page again. They are only ever
		/// set to true, so each tab is added at most once for the life of this view model.
		/// </summary>
		private bool _flightsTabAdded;
		private bool _resultsTabAdded;
		private bool _entrantsTabAdded;
		private string _gameNameSummary;
		private string _date;
		private string _start;
		private string _length;
		private string _clock;
		private string _testLabel;
		private string _promotionButtonImage;
		private CancellableCommand _promotionsCommand;
		private int _selectedSegmentIndex;
		private string _mainMenuLinkText;
		private string _pageTitle;
		private IEnumerable<SegmentDefinition> _tabPageSegments;

		public TournamentFlightInfoViewModel()
		{
			// The default link text pairs with MainMenuCommand, which Initialize wires to close
			// the page.
			this.MainMenuLinkText = "Back";
		}

		public CancellableCommand MainMenuCommand
		{
			get
			{
				return this._mainMenuCommand;
			}
			set
			{
				if (this._mainMenuCommand == value)
				{
					return;
				}
				this._mainMenuCommand = value;
				this.RaisePropertyChanged("MainMenuCommand");
			}
		}

		public Tournament CurrentTournament
		{
			get
			{
				return this._currentTournament;
			}
			set
			{
				if (this._currentTournament == value)
				{
					return;
				}
				this._currentTournament = value;
				this.RaisePropertyChanged("CurrentTournament");
			}
		}

		public List<TournamentEntrant> CurrentTournamentEntrants
		{
			get
			{
				return this._currentTournamentEntrants;
			}
			set
			{
				// Lists are compared by reference. Assigning a new list always raises the change,
				// even with the same contents, while changing the existing list in place raises
				// nothing.
				if (this._currentTournamentEntrants == value)
				{
					return;
				}
				this._currentTournamentEntrants = value;
				this.RaisePropertyChanged("CurrentTournamentEntrants");
			}
		}

		public List<TournamentPrize> TournamentPrizes
		{
			get
			{
				return this._tournamentPrizes;
			}
			set
			{
				if (this._tournamentPrizes == value)
				{
					return;
				}
				this._tournamentPrizes = value;
				this.RaisePropertyChanged("TournamentPrizes");
			}
		}

		public List<TournamentStage> TournamentStage
		{
			get
			{
				return this._tournamentStage;
			}
			set
			{
				if (this._tournamentStage == value)
				{
					return;
				}
				this._tournamentStage = value;
				this.RaisePropertyChanged("TournamentStage");
			}
		}

		public CancellableCommand RefreshTournamentDetails
		{
			get
			{
				return this._refreshTournamentDetails;
			}
			set
			{
				if (this._refreshTournamentDetails == value)
				{
					return;
				}
				this._refreshTournamentDetails = value;
				this.RaisePropertyChanged("RefreshTournamentDetails");
			}
		}

		/// <summary>
		/// The lower-case name is the binding path that RaisePropertyChanged announces, so renaming
		/// it means changing the view bindings too.
		/// </summary>
		public bool hasFlight
		{
			get
			{
				return this._hasFlight;
			}
			set
			{
				if (_hasFlight == value)
				{
					return;
				}
				_hasFlight = value;
				this.RaisePropertyChanged("hasFlight");
			}
		}

		public bool EntrantsAvaliable
		{
			get
			{
				return this._entrantsAvaliable;
			}
			set
			{
				if (_entrantsAvaliable == value)
				{
					return;
				}
				_entrantsAvaliable = value;
				this.RaisePropertyChanged("EntrantsAvaliable");
			}
		}

		public string GameNameSummary
		{
			get
			{
				return this._gameNameSummary;
			}
			set
			{
				if (string.Equals(this._gameNameSummary, value, StringComparison.Ordinal))
				{
					return;
				}
				this._gameNameSummary = value;
				this.RaisePropertyChanged("GameNameSummary");
			}
		}

		public string Date
		{
			get
			{
				return this._date;
			}
			set
			{
				if (string.Equals(this._date, value, StringComparison.Ordinal))
				{
					return;
				}
				this._date = value;
				this.RaisePropertyChanged("Date");
			}
		}

		public string Start
		{
			get
			{
				return this._start;
			}
			set
			{
				if (string.Equals(this._start, value, StringComparison.Ordinal))
				{
					return;
				}
				this._start = value;
				this.RaisePropertyChanged("Start");
			}
		}

		public string Length
		{
			get
			{
				return this._length;
			}
			set
			{
				if (string.Equals(this._length, value, StringComparison.Ordinal))
				{
					return;
				}
				this._length = value;
				this.RaisePropertyChanged("Length");
			}
		}

		public string Clock
		{
			get
			{
				return this._clock;
			}
			set
			{
				if (string.Equals(this._clock, value, StringComparison.Ordinal))
				{
					return;
				}
				this._clock = value;
				this.RaisePropertyChanged("Clock");
			}
		}

		public string TestLabel
		{
			get
			{
				return this._testLabel;
			}
			set
			{
				if (string.Equals(this._testLabel, value, StringComparison.Ordinal))
				{
					return;
				}
				this._testLabel = value;
				this.RaisePropertyChanged("TestLabel");
			}
		}

		public string PromotionButtonImage
		{
			get
			{
				return this._promotionButtonImage;
			}
			set
			{
				if (string.Equals(this._promotionButtonImage, value, StringComparison.Ordinal))
				{
					return;
				}
				this._promotionButtonImage = value;
				this.RaisePropertyChanged("PromotionButtonImage");
			}
		}

		public CancellableCommand PromotionsCommand
		{
			get
			{
				return this._promotionsCommand;
			}
			set
			{
				if (this._promotionsCommand == value)
				{
					return;
				}
				this._promotionsCommand = value;
				this.RaisePropertyChanged("PromotionsCommand");
			}
		}

		public int SelectedSegmentIndex
		{
			get
			{
				return this._selectedSegmentIndex;
			}
			set
			{
				if (this._selectedSegmentIndex == value)
				{
					return;
				}
				this._selectedSegmentIndex = value;
				this.RaisePropertyChanged("SelectedSegmentIndex");
			}
		}

		public string MainMenuLinkText
		{
			get
			{
				return this._mainMenuLinkText;
			}
			set
			{
				if (string.Equals(this._mainMenuLinkText, value, StringComparison.Ordinal))
				{
					return;
				}
				this._mainMenuLinkText = value;
				this.RaisePropertyChanged("MainMenuLinkText");
			}
		}

		public string PageTitle
		{
			get
			{
				return this._pageTitle;
			}
			set
			{
				if (string.Equals(this._pageTitle, value, StringComparison.Ordinal))
				{
					return;
				}
				this._pageTitle = value;
				this.RaisePropertyChanged("PageTitle");
			}
		}

		public IEnumerable<SegmentDefinition> TabPageSegments
		{
			get
			{
				return this._tabPageSegments;
			}
			set
			{
				// For the arrays that SetupSegmentedControl assigns, Equals is reference equality,
				// so every new segment array raises a change.
				if (Equals(this._tabPageSegments, value))
				{
					return;
				}
				this._tabPageSegments = value;
				this.RaisePropertyChanged("TabPageSegments");
			}
		}

		protected override string ReadyAnalyticsReport
		{
			get
			{
				return null;
			}
		}

		public override void AttachedToView()
		{
			base.AttachedToView();
		}

		public override async Task Initialize(object navigationParameter)
		{
			// The activity indicator is raised before any loading and lowered only at the end of
			// this method. The spinner therefore covers the entrant fetch, the tab registration
			// and the command wiring.
			this.IncreaseActivityIndicatorReference();
			await base.Initialize(navigationParameter);
			{
				this.hasFlight = NavigationParameter.hasFlight;
				TournamentEntryList data;
				List<TournamentEntrant> allEntries;
				// Any exception from the fetch or the response shape, such as a missing data
				// member, leaves an empty entrant list, so the page still builds with
				// EntrantsAvaliable false.
				try
				{
					data = await GetTournamentEntrants(NavigationParameter.GetCurrentTournament());
					allEntries = data.data.listOfTournamentEntry.ToList();
				}
				catch(Exception)
				{
					allEntries = new List<TournamentEntrant>();
				}

				// The tab pages share this parameter, so they read entrants from it rather than
				// from this view model.
				NavigationParameter.AllEntries = SortTournamentEntrants(allEntries);
				// Segments depend only on isPrevious and hasFlight. When hasFlight is false
				// neither branch runs and TabPageSegments stays null.
				SetupSegmentedControl();
				// The parameter's tournament is used only when none is set yet, so a tournament
				// that is already present is kept.
				if (CurrentTournament == null)
				{
					CurrentTournament = NavigationParameter.GetCurrentTournament();
				}
				// Yields "Previous Tournament" or "Current Tournament".
				this.PageTitle = (NavigationParameter.isPrevious ? "Previous" : "Current") + " Tournament";

				this.TournamentPrizes = FormatPlacings(CurrentTournament);
				this.PromotionButtonImage = "pushNotification.png";
				this.PromotionsCommand = Do(() => NavigationManager.Show<WebPromotionInboxPage>(null), manageActivityIndicator: true);
				this.MainMenuCommand = Do(() => NavigationManager.Close(), manageActivityIndicator: false);
				// Sorting again produces a separate list instance from
				// NavigationParameter.AllEntries, though both hold the same entrant objects in the
				// same order.
				this.CurrentTournamentEntrants = SortTournamentEntrants(allEntries);
				NavigationParameter.currentTournamentEntrantsCount = CurrentTournamentEntrants.Count;
				if (this.hasFlight)
				{
					// This synthetic stage stands for the whole tournament: its entry count is the
					// tournament's runners and IsAllEntries marks it as not a real flight.
					var allEntriesStage = new TournamentStage {dayNumber = null, flightName = "All", numberOfEntries = CurrentTournament.runners, entryStage = true, IsAllEntries = true};
					// This is the parameter's own list, so Add changes the shared stage list. The
					// Exists check keeps a second Initialize on the same parameter from adding a
					// second "All" stage.
					var flightsWithAll = NavigationParameter.tournamentStage;
					if (!flightsWithAll.Exists(flight => flight.IsAllEntries))
					{
						flightsWithAll.Add(allEntriesStage);
					}
					TournamentStage = flightsWithAll;
				}
				if (allEntries.Count > 0)
				{
					EntrantsAvaliable = true;
				}
				else
				{
					EntrantsAvaliable = false;
				}

				// The details page is registered as the first tab, the one that segment 0 shows
				// with ShowTabIndex(0).
				await NavigationManager.AddTab<TournamentFlightInfoViewModel, TournamentDetailsPage>(this, NavigationParameter);
				// The refresh command is created only after the first load has finished, so the
				// view has nothing to bind for refresh until then.
				this.RefreshTournamentDetails = Do(() => this.TournamentDetailsRefresh(), manageActivityIndicator: true);
				this.DecreaseActivityIndicatorReference();
			}
		}

		public async Task TournamentDetailsRefresh()
		{
			// Only the first tournament in the response is used, and its dates are formatted
			// before it replaces CurrentTournament. Bindings therefore never see the unformatted
			// dates.
			var refreshedTournament = (await GetTournamentDetails()).data.listOfTournament.FirstOrDefault();
			this.CurrentTournament = ConstructTournamentDate(refreshedTournament);

			// Entrants are only replaced when the refresh returns some. An empty result keeps the
			// previous list, its count and the EntrantsAvaliable value.
			var result = await RefreshTournamentEntrants(NavigationParameter.currentTournament);
			var currentTournamentEntrants = result.data.listOfTournamentEntry.ToList();
			if (currentTournamentEntrants.Count > 0)
			{
				this.EntrantsAvaliable = true;
				this.CurrentTournamentEntrants = SortTournamentEntrants(currentTournamentEntrants);
				NavigationParameter.currentTournamentEntrantsCount = CurrentTournamentEntrants.Count;
			}
		}

		private async Task<TournamentList> GetTournamentDetails()
		{
			// The lookup uses the site and tournament ids of the tournament currently shown.
			return await BusinessService.GetTournamentDetailsRefresh(CurrentTournament.siteId, CurrentTournament.tournamentId);
		}

		/// <summary>
		/// Changes the tournament passed in and returns that same instance. startDateTime is cast
		/// to long and fed to the formatter, which supplies the date, weekday, full date and time
		/// fields.
		/// </summary>
		private Tournament ConstructTournamentDate(Tournament tournament)
		{
			var yearMonthFormatter = new YearMonthFormatter();
			var dateTimeFormatter = new DateTimeFormatter();
			dateTimeFormatter.SetDateTime((long) tournament.startDateTime);

			tournament.Date = dateTimeFormatter.Date;
			tournament.DayOfWeek = dateTimeFormatter.Day;
			tournament.DateFormatted = dateTimeFormatter.GetFullDateFormat();
			tournament.TimeFormatted = dateTimeFormatter.GetTime();

			return tournament;
		}

		private void NavigationManagerOnPageNavigationFinished(object sender, NavigationFinishedEventArgs navigationFinishedEventArgs)
		{
			// The handler unsubscribes itself, so it runs at most once for each subscription.
			NavigationManager.PageNavigationFinished -= NavigationManagerOnPageNavigationFinished;
		}

		private async Task<TournamentEntryList> RefreshTournamentEntrants(Tournament tournament)
		{
			return await BusinessService.RefreshTournamentEntryBySiteAndTournamentId(tournament.siteId, tournament);
		}

		/// <summary>
		/// Each segment's Index matches the tab index it shows. Current tournaments with flights
		/// get Details, Flights and Entries, and previous ones add Results at index 3.
		/// </summary>
		protected void SetupSegmentedControl()
		{
			if (!NavigationParameter.isPrevious && NavigationParameter.hasFlight)
			{
				TabPageSegments = new[]
				{
					new SegmentDefinition()
					{
						Index = 0,
						Text = "Details",
						Action = () =>
						{
							NavigationManager.ShowTabIndex(0);
						}
					},
					new SegmentDefinition()
					{
						Index = 1,
						Text = "Flights",
						Action = async () =>
						{
							// The first tap awaits adding the flights page, and the flag is set
							// only after that add completes. Later taps just switch to tab 1.
							if (!this._flightsTabAdded)
							{
								await NavigationManager.AddTab<TournamentFlightInfoViewModel, TournamentFlightsPage>(this, NavigationParameter);
								this._flightsTabAdded = true;
							}
							NavigationManager.ShowTabIndex(1);
						}
					},
					new SegmentDefinition()
					{
						Index = 2,
						Text = "Entries",
						Action = async () =>
						{
							if (!this._entrantsTabAdded)
							{
								await NavigationManager.AddTab<TournamentFlightInfoViewModel, TournamentEntrantsPage>(this, NavigationParameter);
								this._entrantsTabAdded = true;
							}
							NavigationManager.ShowTabIndex(2);
						}
					}
				};
			}
			else if (NavigationParameter.isPrevious && NavigationParameter.hasFlight)
			{
				TabPageSegments = new[]
				{
					new SegmentDefinition()
					{
						Index = 0,
						Text = "Details",
						Action = () =>
						{
							NavigationManager.ShowTabIndex(0);
						}
					},
					new SegmentDefinition()
					{
						Index = 1,
						Text = "Flights",
						Action = async () =>
						{
							if (!this._flightsTabAdded)
							{
								await NavigationManager.AddTab<TournamentFlightInfoViewModel, TournamentFlightsPage>(this, NavigationParameter);
								this._flightsTabAdded = true;
							}
							NavigationManager.ShowTabIndex(1);
						}
					},
					new SegmentDefinition()
					{
						Index = 2,
						Text = "Entries",
						Action = async () =>
						{
							if (!this._entrantsTabAdded)
							{
								await NavigationManager.AddTab<TournamentFlightInfoViewModel, TournamentEntrantsPage>(this, NavigationParameter);
								this._entrantsTabAdded = true;
							}
							NavigationManager.ShowTabIndex(2);
						}
					},
					new SegmentDefinition()
					{
						Index = 3,
						Text = "Results",
						Action = async () =>
						{
							// The results page is added lazily the same way as the flights and
							// entries pages.
							if (!this._resultsTabAdded)
							{
								await NavigationManager.AddTab<TournamentFlightInfoViewModel, TournamentResultsPage>(this, NavigationParameter);
								this._resultsTabAdded = true;
							}
							NavigationManager.ShowTabIndex(3);
						}
					}
				};
			}
		}

		private async Task<TournamentEntryList> GetTournamentEntrants(Tournament tournament)
		{
			return await BusinessService.GetTournamentEntryBySiteAndTournamentId(tournament.siteId, tournament);
		}

		/// <summary>
		/// The stage is passed whole to the business service, which picks the entrants for that one
		/// flight.
		/// </summary>
		private async Task<TournamentEntryList> GetFlightEntrants(TournamentStage tournamentStage)
		{
			return await BusinessService.GetFlightEntry(tournamentStage);
		}

		private List<TournamentEntrant> SortTournamentEntrants(List<TournamentEntrant> listToBeSorted)
		{
			// OrderBy uses the default string comparer, which is culture-sensitive, and sorts null
			// names first. It is stable, so entrants with equal names keep their original order,
			// and a new list is returned each call.
			return listToBeSorted.OrderBy(x => x.playerName).ToList();
		}

		private List<TournamentPrize> FormatPlacings(Tournament currentTournament)
		{ 
			// Prizes are ranked by descending amount, and the Placing of each prize object is set
			// in place. For amounts 500, 1000 and 250 the result is 1000 "1st", 500 "2nd" and 250
			// "3rd". Equal amounts keep their original order but still get consecutive placings.
			var listOfPrizes = currentTournament.listOfTournamentPrize.OrderByDescending(x => x.prizeAmount).ToList();
			for (int i = 0; i < listOfPrizes.Count; i++ )
			{
				listOfPrizes[i].Placing = GetOrdinal(i + 1);
			}
			return listOfPrizes;
		}

		/// <summary>
		/// Returns the English ordinal for a positive number and the plain number for zero or a
		/// negative one. For example, 0 gives "0", 21 gives "21st", 102 gives "102nd" and 113 gives
		/// "113th".
		/// </summary>
		private string GetOrdinal(int num)
		{
			if (num <= 0) return num.ToString();

			// The 11–13 check runs before the last-digit check, so 12 gives "12th" rather than
			// "12nd" and 111 gives "111th".
			switch (num % 100)
			{
				case 11:
				case 12:
				case 13:
					return num + "th";
			}

			// Only a last digit of 1, 2 or 3 gets a special suffix. Every other last digit,
			// including 0, gets "th", so 40 gives "40th".
			switch (num % 10)
			{
				case 1:
					return num + "st";
				case 2:
					return num + "nd";
				case 3:
					return num + "rd";
				default:
					return num + "th";
			}
		}
	}
}
