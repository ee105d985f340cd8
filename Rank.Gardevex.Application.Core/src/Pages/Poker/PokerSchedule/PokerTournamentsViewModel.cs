/*
 * Builds a poker schedule screen for one club from the current tournaments, previous tournaments
 * and cash games held by its navigation parameter. Initialize reads those lists, writes their
 * counts back to the parameter, and turns each list into date or site groups for binding. It then
 * adds the current-tournaments tab and shows the first group of previous tournaments. A
 * three-segment control switches tabs; the previous and cash game tabs are added on first use and
 * only shown after that. The collection of visible previous groups grows one group per run of
 * LoadTournamentsCommand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule
{
    public class PokerTournamentsViewModel : ViewModelBase<PokerTournamentsPageParameter>, IMasterViewModel
    {
        /// <summary>
        /// Each flag is set once the matching tab has been added, so later segment taps only switch
        /// to that tab and do not add a second copy.
        /// </summary>
        private bool _previousTabAdded;
        private bool _cashgameTabAdded;

        public PokerTournamentsViewModel()
        {
            MainMenuLinkText = "Back";
        }

        private bool _isLoading;
        /// <summary>
        /// Like every setter in this class, it returns early when the value is unchanged, so
        /// PropertyChanged is raised only on a real change.
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return _isLoading;
            }
            set
            {
                if (_isLoading == value)
                {
                    return;
                }
                _isLoading = value;
                RaisePropertyChanged(() => IsLoading);
            }
        }

        private bool _cashGamesAvaliable;
        public bool CashGamesAvaliable
        {
            get
            {
                return _cashGamesAvaliable;
            }
            set
            {
                if (_cashGamesAvaliable == value)
                {
                    return;
                }
                _cashGamesAvaliable = value;
                RaisePropertyChanged(() => CashGamesAvaliable);
            }
        }

        private bool _currentTournamentsAvaliable;
        public bool CurrentTournamentsAvaliable
        {
            get
            {
                return _currentTournamentsAvaliable;
            }
            set
            {
                if (_currentTournamentsAvaliable == value)
                {
                    return;
                }
                _currentTournamentsAvaliable = value;
                RaisePropertyChanged(() => CurrentTournamentsAvaliable);
            }
        }

        private CancellableCommand _mainMenuCommand;
        public CancellableCommand MainMenuCommand
        {
            get
            {
                return _mainMenuCommand;
            }
            set
            {
                if (_mainMenuCommand == value)
                {
                    return;
                }
                _mainMenuCommand = value;
                RaisePropertyChanged(() => MainMenuCommand);
            }
        }


        private ObservableCollection<TournamentGroup> _previousTournamentGroups;
        /// <summary>
        /// Holds every previous-tournament group built in Initialize; the view binds to
        /// PreviousTournaments, which is filled from this list a group at a time.
        /// </summary>
        public ObservableCollection<TournamentGroup> AllPreviousTournamentGroups
        {
            get
            {
                return _previousTournamentGroups;
            }
            set
            {
                if (_previousTournamentGroups == value)
                {
                    return;
                }
                _previousTournamentGroups = value;
                RaisePropertyChanged(() => AllPreviousTournamentGroups);
            }
        }

        private ObservableCollection<TournamentGroup> _currentTournaments;
        public ObservableCollection<TournamentGroup> CurrentTournaments
        {
            get
            {
                return _currentTournaments;
            }
            set
            {
                if (_currentTournaments == value)
                {
                    return;
                }
                _currentTournaments = value;
                RaisePropertyChanged(() => CurrentTournaments);
            }
        }

        private ObservableCollection<CashGameGroup> _cashGames;
        public ObservableCollection<CashGameGroup> CashGames
        {
            get
            {
                return _cashGames;
            }
            set
            {
                if (_cashGames == value)
                {
                    return;
                }
                _cashGames = value;
                RaisePropertyChanged(() => CashGames);
            }
        }


        public ObservableCollection<TournamentGroup> _previousTournamentsObserv;
        /// <summary>
        /// Created on first read and never replaced, so a binding keeps the same instance while
        /// LoadTournaments appends to it.
        /// </summary>
        public ObservableCollection<TournamentGroup> PreviousTournaments
        {
            get { return _previousTournamentsObserv ?? (_previousTournamentsObserv = new ObservableCollection<TournamentGroup>()); }
        }

        private string _promotionButtonImage;
        public string PromotionButtonImage
        {
            get
            {
                return _promotionButtonImage;
            }
            set
            {
                // The string setters compare with InvariantCulture, so only a different text
                // raises PropertyChanged.
                if (string.Equals(_promotionButtonImage, value, StringComparison.InvariantCulture))
                {
                    return;
                }
                _promotionButtonImage = value;
                RaisePropertyChanged(() => PromotionButtonImage);
            }
        }

        private CancellableCommand _promotionsCommand;
        public CancellableCommand PromotionsCommand
        {
            get
            {
                return _promotionsCommand;
            }
            set
            {
                if (_promotionsCommand == value)
                {
                    return;
                }
                _promotionsCommand = value;
                RaisePropertyChanged(() => PromotionsCommand);
            }
        }

        /// <summary>
        /// Not changed by the segment actions in this class; they switch tabs through
        /// NavigationManager instead.
        /// </summary>
        private int _selectedSegmentIndex;
        public int SelectedSegmentIndex
        {
            get
            {
                return _selectedSegmentIndex;
            }
            set
            {
                if (_selectedSegmentIndex == value)
                {
                    return;
                }
                _selectedSegmentIndex = value;
                RaisePropertyChanged(() => SelectedSegmentIndex);
            }
        }

        private string _mainMenuLinkText;
        public string MainMenuLinkText
        {
            get
            {
                return _mainMenuLinkText;
            }
            set
            {
                if (string.Equals(_mainMenuLinkText, value, StringComparison.InvariantCulture))
                {
                    return;
                }
                _mainMenuLinkText = value;
                RaisePropertyChanged(() => MainMenuLinkText);
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.InvariantCulture))
                {
                    return;
                }
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        private IEnumerable<SegmentDefinition> _tabPageSegments;
        public IEnumerable<SegmentDefinition> TabPageSegments
        {
            get
            {
                return _tabPageSegments;
            }
            set
            {
                if (_tabPageSegments == value)
                {
                    return;
                }
                _tabPageSegments = value;
                RaisePropertyChanged(() => TabPageSegments);
            }
        }

        private CancellableCommand _tournamentSelected;
        public CancellableCommand TournamentSelected
        {
            get
            {
                return _tournamentSelected;
            }
            set
            {
                if (_tournamentSelected == value)
                {
                    return;
                }
                _tournamentSelected = value;
                RaisePropertyChanged(() => TournamentSelected);
            }
        }

        private ICommand _loadTournamentsCommand;
        public ICommand LoadTournamentsCommand
        {
            get
            {
                return _loadTournamentsCommand;
            }
            set
            {
                if (_loadTournamentsCommand == value)
                {
                    return;
                }
                _loadTournamentsCommand = value;
                RaisePropertyChanged(() => LoadTournamentsCommand);
            }
        }

        protected override string ReadyAnalyticsReport
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Pages previous groups into the view: each run adds the next group after those already
        /// shown, or nothing once all are shown.
        /// </summary>
        private void LoadTournaments()
        {
            // AllPreviousTournamentGroups is only set in Initialize, so a load before that does nothing.
            if (AllPreviousTournamentGroups == null)
            {
                return;
            }

            // Skipping by the number already shown picks the next unshown group; with 3 groups and
            // 1 shown, Skip(1).Take(1) adds the second, and with 3 shown it yields nothing.
            IEnumerable<TournamentGroup> newTournamentGroup = AllPreviousTournamentGroups.Skip(PreviousTournaments.Count).Take(1);
            foreach (TournamentGroup tournamentGroup in newTournamentGroup)
            {
                PreviousTournaments.Add(tournamentGroup);
            }
        }

        public override void AttachedToView()
        {
            base.AttachedToView();
        }

        /// <summary>
        /// Order matters here: base.Initialize runs before NavigationParameter is read, and the
        /// lists must be grouped before the current tab is added and the first previous group is
        /// loaded.
        /// </summary>
        public override async Task Initialize(object navigationParameter)
        {
            // Paired with DecreaseActivityIndicatorReference at the end of this method, so the
            // indicator stays on through all the awaits in between.
            IncreaseActivityIndicatorReference();
            await base.Initialize(navigationParameter);
            // The segments are set up before any data is read; their actions only run when a
            // segment is tapped.
            SetupSegmentedControl();

            var currentTournaments = NavigationParameter.GetCurrentTournament();
            var cashGames = NavigationParameter.GetCashGames();
            var previousTournaments = NavigationParameter.GetPreviousTournaments();

            // Raw item counts are stored on the parameter, which is also passed to each tab page.
            NavigationParameter.CurrentTournamentCount = currentTournaments.Count();
            NavigationParameter.PreviousTournamentCount = previousTournaments.Count();
            NavigationParameter.CashGamesCount = cashGames.Count();

            // Each flag is true only when its list has at least one item.
            CashGamesAvaliable = cashGames.Count() > 0;
            CurrentTournamentsAvaliable = currentTournaments.Count() > 0;

            // Previous tournaments are grouped newest first and current ones oldest first.
            AllPreviousTournamentGroups = ConstructTournamentGroupWithDate(previousTournaments, true);
            CurrentTournaments = ConstructTournamentGroupWithDate(currentTournaments, false);
            CashGames = ConstructCashGameGroupWithDate(cashGames);

            // Group counts are stored next to the item counts; PreviousTournaments holds only the
            // groups loaded into view so far.
            NavigationParameter.CurrentGroupTournamentCount = CurrentTournaments.Count();
            NavigationParameter.PreviousGroupTournamentCount = PreviousTournaments.Count();
            NavigationParameter.CashGameGroupCount = CashGames.Count();

            PromotionButtonImage = "pushNotification.png";
            PageTitle = NavigationParameter.ClubName.ToUpper();
            // LoadTournamentsCommand runs the same paging step that Initialize calls once below.
            LoadTournamentsCommand = new Command(LoadTournaments);
            PromotionsCommand = Do(GoToPromotions, true, true);
            MainMenuCommand = Do(GoToMainMenuAsync, true, false);
			
            // The current-tournaments tab is the only tab added here, so it is the tab that
            // ShowTabIndex(0) in CurrentTournament shows.
            await NavigationManager.AddTab<PokerTournamentsViewModel, CurrentTournamentPage>(this, NavigationParameter);
            // Runs once to show the first previous group; with no previous tournaments
            // AllPreviousTournamentGroups is empty and nothing is added.
            LoadTournaments();

            DecreaseActivityIndicatorReference();
        }

        protected void SetupSegmentedControl()
        {
            // Each segment's Index matches the tab index its action passes to ShowTabIndex: 0
            // current, 1 previous, 2 cash games.
            TabPageSegments = new[]
            {
                new SegmentDefinition
                {
                    Index = 0,
                    Text = "Current",
                    Action = async () =>
                    {
                        await CurrentTournament();
                    }
                },
                new SegmentDefinition
                {
                    Index = 1,
                    Text = "Previous",
                    Action = async () =>
                    {
                        await PreviousTournament();
                    }
                },
                new SegmentDefinition
                {
                    Index = 2,
                    Text = "Cash Games",
                    Action = async () =>
                    {
                        await ShowCashGamesTab();
                    }
                }
            };
        }

        /// <summary>
        /// Groups cash games by siteId, with each group's games in ascending tableNumber order; an
        /// empty input gives an empty collection.
        /// </summary>
        private ObservableCollection<CashGameGroup> ConstructCashGameGroupWithDate(ObservableCollection<CashGame> cashgames)
        {
            if (cashgames.Count() <= 0)
            {
                return new ObservableCollection<CashGameGroup>();
            }

            // Sorting before grouping keeps the table order inside each group, and groups come out
            // in order of first appearance: tables 3 (site A), 1 (site B), 2 (site A) give group B
            // [1], then group A [2, 3].
            var cashGamesBySite = 
                cashgames
                    .OrderBy(cashgame => cashgame.tableNumber)
                    .GroupBy(cashgame => cashgame.siteId, cashgame => cashgame);

            var cashGameGroups = new List<CashGameGroup>();

            foreach (var groupedItem in cashGamesBySite)
            {
                // Every site group gets the same title, so the groups are not told apart by their
                // header text.
                var collection = new CashGameGroup("Todays Games");
                foreach (var item in groupedItem)
                {
                    collection.Add(item);   
                }
                cashGameGroups.Add(collection);
            }

            return new ObservableCollection<CashGameGroup>(cashGameGroups);
        }

        /// <summary>
        /// Sorts tournaments by startDateTime, groups them by startYearMonth, and sets display date
        /// and time fields on each tournament before adding it to its group.
        /// </summary>
        private ObservableCollection<TournamentGroup> ConstructTournamentGroupWithDate(ObservableCollection<Tournament> tournaments, bool isDescending)
        {
            if (tournaments.Count <= 0)
            {
                return new ObservableCollection<TournamentGroup>();
            }

            var formatDateTimeYearMonth = new YearMonthFormatter();
            var dateTimeFormatter = new DateTimeFormatter();

            // isDescending is true only for previous tournaments, so past months list newest first
            // and upcoming ones soonest first.
            var orderBy = isDescending ?
                tournaments.OrderByDescending(x => x.startDateTime) :
                tournaments.OrderBy(x => x.startDateTime);

            // GroupBy keeps the sorted order inside each group and orders groups by where their
            // first item appears in the sorted sequence.
            var groupByYearMonth = orderBy.GroupBy(x => x.startYearMonth);

            var collectionGrooup = new List<TournamentGroup>();

            foreach (var groupedItem in groupByYearMonth)
            {
                // The group header is the month text built from the group's startYearMonth key.
                var formattedYearMonth = formatDateTimeYearMonth.GetYearAndMonth(groupedItem.Key);
                var group = new TournamentGroup(formattedYearMonth);
                foreach (Tournament item in groupedItem)
                {
                    // The one formatter instance is reused for every item, so SetDateTime must run
                    // before its date, day and time values are read for that item.
                    dateTimeFormatter.SetDateTime(item.startDateTime);
                    item.Date = dateTimeFormatter.Date;
                    item.DayOfWeek = dateTimeFormatter.Day;
                    item.DateFormatted = dateTimeFormatter.GetFullDateFormat();
                    item.TimeFormatted = dateTimeFormatter.GetTime();
                    group.Add(item);
                }
                collectionGrooup.Add(group);
            }


            return new ObservableCollection<TournamentGroup>(collectionGrooup);
        }

        /// <summary>
        /// Only switches to the current tab, which Initialize has already added.
        /// </summary>
        private async Task CurrentTournament()
        {
            NavigationManager.ShowTabIndex(0);
        }

        /// <summary>
        /// IsLoading is true while the previous tab may be added and shown.
        /// </summary>
        private async Task PreviousTournament()
        {
            IsLoading = true;
            // The tab is added on the first tap only; the flag is set after the await, once AddTab
            // has completed.
            if (!_previousTabAdded)
            {
                await NavigationManager.AddTab<PokerTournamentsViewModel, PreviousTournamentPage>(this, NavigationParameter);
                _previousTabAdded = true;
            }

            NavigationManager.ShowTabIndex(1);
            IsLoading = false;
        }

        /// <summary>
        /// Same add-once pattern as PreviousTournament, for the cash games tab.
        /// </summary>
        private async Task ShowCashGamesTab()
        {
            if (!_cashgameTabAdded)
            {
                await NavigationManager.AddTab<PokerTournamentsViewModel, CashGamesPage>(this, NavigationParameter);
                _cashgameTabAdded = true;
            }
            IsLoading = true;
            NavigationManager.ShowTabIndex(2);
            IsLoading = false;
        }

        /// <summary>
        /// Opens the promotions inbox page with no navigation parameter.
        /// </summary>
        private Task GoToPromotions()
        {
            return NavigationManager.Show<WebPromotionInboxPage>(null, false);
        }

        /// <summary>
        /// Unsubscribes itself on its first call, so each subscription runs this handler at most
        /// once.
        /// </summary>
        private void NavigationManagerOnPageNavigationFinished(object sender, NavigationFinishedEventArgs navigationFinishedEventArgs)
        {
            NavigationManager.PageNavigationFinished -= NavigationManagerOnPageNavigationFinished;
        }

        /// <summary>
        /// Closes this page with a null result; MainMenuCommand wraps this call.
        /// </summary>
        private Task GoToMainMenuAsync()
        {
            return NavigationManager.Close(null);
        }
    }
}
