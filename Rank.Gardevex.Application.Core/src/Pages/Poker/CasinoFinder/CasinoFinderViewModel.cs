/*
 * Backs the poker casino finder page: it holds the bindable state that switches the header between
 * map, list and search modes, and it opens a casino's tournaments when asked. Initialize builds
 * the page's commands, and the search commands change Searching, ListVisible and HeaderHeight,
 * whose setters then notify dependent properties such as MapVisible and ToggleText. Ending a
 * search always goes through CancelSearch, so the keyboard-dismiss message is published before
 * SearchDoneMessage. A ViewCasinoDetailsMessage, subscribed in OnSubScribe and released in
 * OnDestroy, loads tournaments and then cash games for the casino's site id and shows a
 * tournaments page, a "no poker" box or an error box.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rank.API.Contracts;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;
using Xamarin;

namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder
{
    /// <summary>
    /// Page view model for the casino finder; it also acts as the master view model that owns the
    /// map tab added in AttachedToView.
    /// </summary>
    public class CasinoFinderViewModel : ViewModelBase<CasinoFinderPageParameter>, IMasterViewModel
    {
        /// <summary>
        /// Header height while Searching is true; ToggleListCommand switches between this and
        /// HEADER_HEIGHT.
        /// </summary>
        private const int EXPANDED_HEADER_HEIGHT = 100;
        /// <summary>
        /// Collapsed header height, used at construction and whenever Searching turns false through
        /// ToggleListCommand.
        /// </summary>
        private const int HEADER_HEIGHT = 45;

        private bool _searching;

        private bool _listVisible;

        /// <summary>
        /// Shared glyph for the menu button, read from FontIcon once when the type is first used.
        /// </summary>
        public static readonly string HamburgerIcon = FontIcon.Menu;

        /// <summary>
        /// Seeds bindable state before Initialize runs, so bindings start with an empty casino
        /// array, an empty search string and the collapsed header instead of nulls.
        /// </summary>
        public CasinoFinderViewModel()
        {
            AllCasinos = new Casino[0];
            SearchText = string.Empty;
            MapReady = false;
            SearchIcon = FontIcon.Search;
            MainMenuLinkText = "Menu";
            BackLinkText = "Back";
            HeaderHeight = HEADER_HEIGHT;
        }

        private string _clubName;

        /// <summary>
        /// Private, but it still raises change notifications; it is filled in by LoadTournaments
        /// and passed on to the tournaments page.
        /// </summary>
        private string ClubName
        {
            get
            {
                return _clubName;
            }

            set
            {
                // The same pattern appears in each guarded setter: an unchanged value returns
                // early, so no PropertyChanged fires and bindings are not refreshed for nothing.
                if (string.Equals(_clubName, value, StringComparison.CurrentCulture))
                {
                    return;
                }

                _clubName = value;
                RaisePropertyChanged(() => ClubName);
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

        private CancellableCommand _searchCommand;

        public CancellableCommand SearchCommand
        {
            get
            {
                return _searchCommand;
            }

            set
            {
                if (_searchCommand == value)
                {
                    return;
                }

                _searchCommand = value;
                RaisePropertyChanged(() => SearchCommand);
            }
        }

        private CancellableCommand _searchDoneCommand;

        public CancellableCommand SearchDoneCommand
        {
            get
            {
                return _searchDoneCommand;
            }

            set
            {
                if (_searchDoneCommand == value)
                {
                    return;
                }

                _searchDoneCommand = value;
                RaisePropertyChanged(() => SearchDoneCommand);
            }
        }

        private CancellableCommand _toggleListCommand;

        public CancellableCommand ToggleListCommand
        {
            get
            {
                return _toggleListCommand;
            }

            set
            {
                if (_toggleListCommand == value)
                {
                    return;
                }

                _toggleListCommand = value;
                RaisePropertyChanged(() => ToggleListCommand);
            }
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
                if (string.Equals(_promotionButtonImage, value, StringComparison.CurrentCulture))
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

        private int _selectedSegmentIndex;

        /// <summary>
        /// Index of the selected tab segment; SearchCommand moves it back to 0 through the
        /// navigation manager before searching.
        /// </summary>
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
                // ToggleText is computed from this index, so it has to be re-announced along with
                // the index itself.
                RaisePropertyChanged(() => ToggleText);
                RaisePropertyChanged(() => SelectedSegmentIndex);
            }
        }

        private bool _isGeolocationAvailable;

        public bool IsGeolocationAvailable
        {
            get
            {
                return _isGeolocationAvailable;
            }

            set
            {
                if (_isGeolocationAvailable == value)
                {
                    return;
                }

                _isGeolocationAvailable = value;
                RaisePropertyChanged(() => IsGeolocationAvailable);
            }
        }

        private string _searchIcon;

        public string SearchIcon
        {
            get
            {
                return _searchIcon;
            }

            set
            {
                if (string.Equals(_searchIcon, value, StringComparison.CurrentCulture))
                {
                    return;
                }

                _searchIcon = value;
                RaisePropertyChanged(() => SearchIcon);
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
                if (string.Equals(_mainMenuLinkText, value, StringComparison.CurrentCulture))
                {
                    return;
                }

                _mainMenuLinkText = value;
                RaisePropertyChanged(() => MainMenuLinkText);
            }
        }

        private string _backLinkText;

        public string BackLinkText
        {
            get
            {
                return _backLinkText;
            }

            set
            {
                if (string.Equals(_backLinkText, value, StringComparison.CurrentCulture))
                {
                    return;
                }

                _backLinkText = value;
                RaisePropertyChanged(() => BackLinkText);
            }
        }

        private string _searchText;

        public string SearchText
        {
            get
            {
                return _searchText;
            }

            set
            {
                if (string.Equals(_searchText, value, StringComparison.CurrentCulture))
                {
                    return;
                }

                _searchText = value;
                RaisePropertyChanged(() => SearchText);
            }
        }

        /// <summary>
        /// Stored and announced here, but nothing in this class reads or writes it.
        /// </summary>
        private string _lastFailedSearchPrefix;

        public string LastFailedSearchPrefix
        {
            get
            {
                return _lastFailedSearchPrefix;
            }

            set
            {
                if (string.Equals(_lastFailedSearchPrefix, value, StringComparison.CurrentCulture))
                {
                    return;
                }

                _lastFailedSearchPrefix = value;
                RaisePropertyChanged(() => LastFailedSearchPrefix);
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
                // Compared by reference, so a new sequence holding the same segments still counts
                // as a change.
                if (_tabPageSegments == value)
                {
                    return;
                }

                _tabPageSegments = value;
                RaisePropertyChanged(() => TabPageSegments);
            }
        }

        private Casino[] _allCasinos;

        public Casino[] AllCasinos
        {
            get
            {
                return _allCasinos;
            }

            // Has no equality guard: each assignment raises PropertyChanged, even when the same
            // array is assigned again.
            set
            {
                _allCasinos = value;
                RaisePropertyChanged(() => AllCasinos);
            }
        }

        /// <summary>
        /// True while the search UI is active; SearchCommand sets it, CancelSearch clears it, and
        /// ToggleListCommand flips it.
        /// </summary>
        public bool Searching
        {
            get
            {
                return _searching;
            }

            set
            {
                if (_searching == value)
                {
                    return;
                }

                _searching = value;
                RaisePropertyChanged(() => Searching);

                // Runs only when the value goes from true to false, so leaving a search closes the
                // on-screen keyboard; setting false when it is already false publishes nothing.
                if (!_searching)
                {
                    PubSub.Publish(new DismissKeyboardMessage());
                }
            }
        }

        /// <summary>
        /// Returning null means the base class gets no analytics report name for this page.
        /// </summary>
        protected override string ReadyAnalyticsReport => null;

        private bool _mapReady;

        public bool MapReady
        {
            get
            {
                return _mapReady;
            }

            set
            {
                if (_mapReady == value)
                {
                    return;
                }

                _mapReady = value;
                // MapVisible depends on MapReady, so its notification goes out together with
                // MapReady's.
                RaisePropertyChanged(() => MapVisible);
                RaisePropertyChanged(() => MapReady);
            }
        }

        /// <summary>
        /// The map shows only once it is ready and the list is hidden; for example MapReady true
        /// with ListVisible true gives false.
        /// </summary>
        public bool MapVisible => !ListVisible && MapReady;

        public bool ListVisible
        {
            get
            {
                return _listVisible;
            }

            set
            {
                if (_listVisible == value)
                {
                    return;
                }

                // MapVisible and ToggleText are both computed from this flag, so both are
                // announced before ListVisible itself.
                _listVisible = value;
                RaisePropertyChanged(() => MapVisible);
                RaisePropertyChanged(() => ToggleText);
                RaisePropertyChanged(() => ListVisible);

                // Only the switch to true shows the list view; setting it false changes the flags
                // but calls no navigation.
                if (ListVisible)
                {
                    NavigationManager.ShowView<CasinoListControl>("CasinoList");
                }
            }
        }

        private bool _mapUnderlayVisible;

        public bool MapUnderlayVisible
        {
            get
            {
                return _mapUnderlayVisible;
            }

            set
            {
                if (_mapUnderlayVisible == value)
                {
                    return;
                }

                _mapUnderlayVisible = value;
                RaisePropertyChanged(() => MapUnderlayVisible);
            }
        }

        private int _headerHeight;

        public int HeaderHeight
        {
            get
            {
                return _headerHeight;
            }

            set
            {
                if (_headerHeight == value)
                {
                    return;
                }

                _headerHeight = value;
                RaisePropertyChanged(() => HeaderHeight);
            }
        }

        /// <summary>
        /// Gives the label for the other view: "Map" when the list is showing or segment 1 or 2 is
        /// selected, otherwise "List"; for example segment 0 with the list hidden gives "List".
        /// </summary>
        public string ToggleText => (ListVisible || (SelectedSegmentIndex == 2) || (SelectedSegmentIndex == 1) ? "Map" : "List");

        public override void AttachedToView()
        {
            base.AttachedToView();

            // Adds the map tab only while the view model is not yet initialized, so attaching
            // again later does not add a second tab.
            if (!IsInitialized)
            {
                NavigationManager.AddTab<CasinoFinderViewModel, MapTabPage>(this);
            }
        }

        public override void OnDestroy()
        {
            base.OnDestroy();

            // Matches the subscription made in OnSubScribe, so a destroyed page no longer reacts
            // to casino detail requests.
            PubSub.UnSubScribe<ViewCasinoDetailsMessage>(this);
        }

        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);

            PromotionButtonImage = "pushNotification.png";

            // Each command wraps its action with the base Do helper; the two flags are passed as
            // given and PromotionsCommand shows the promotions inbox with no parameter.
            PromotionsCommand = Do(() => NavigationManager.Show<WebPromotionInboxPage>(null), true, true);

            MainMenuCommand = Do(() => NavigationManager.Close(), true, false);

            // Moves to the first tab when another is selected, then shows the list and enters
            // search mode; because of this order the list opens over the first tab.
            SearchCommand = Do(() =>
            {
                if (SelectedSegmentIndex != 0)
                {
                    NavigationManager.ShowTabIndex(0);
                }

                ListVisible = true;
                Searching = true;
            }, true, true);

            SearchDoneCommand = Do(() =>
            {
                SetSearchDone();
            }, true, true);

            // Flips Searching and sizes the header from the new value: true gives 100 and false
            // gives 45, and going to false also dismisses the keyboard through the Searching
            // setter.
            ToggleListCommand = Do(() =>
            {
                Searching = !Searching;

                HeaderHeight = Searching ? EXPANDED_HEADER_HEIGHT : HEADER_HEIGHT;
            }, true, true);
        }

        /// <summary>
        /// A one-shot handler: it ends the search and then unsubscribes itself, so it runs for a
        /// single finished navigation only.
        /// </summary>
        private void NavigationManagerOnPageNavigationFinished(object sender, NavigationFinishedEventArgs navigationFinishedEventArgs)
        {
            SetSearchDone();

            NavigationManager.PageNavigationFinished -= NavigationManagerOnPageNavigationFinished;
        }

        /// <summary>
        /// Clears the search first and announces SearchDoneMessage afterwards, so listeners see the
        /// cleared state when it arrives.
        /// </summary>
        private void SetSearchDone()
        {
            CancelSearch();

            PubSub.Publish(new SearchDoneMessage());
        }

        /// <summary>
        /// Public entry that resets the search box and leaves search mode without publishing
        /// SearchDoneMessage.
        /// </summary>
        public void CancelSearch()
        {
            SearchText = string.Empty;
            Searching = false;
        }

        public override void OnSubScribe()
        {
            base.OnSubScribe();

            // Handles a request to view one casino's poker details by its CasinoId.
            PubSub.SubScribe<ViewCasinoDetailsMessage>(this, message =>
            {
                // The work runs through the current page's view model RunAsync rather than this
                // one's, with the two flags passed as given.
                Services.NavigationManager.CurrentPage.ViewModel.RunAsync(async () =>
                {
                    try
                    {
                            // Tournaments must load first because LoadTournaments also sets
                            // ClubName, which both page parameters below read.
                            var tournamentList = await LoadTournaments(message.CasinoId);

                            var cashGameList = await LoadCashGames(message.CasinoId);

                            // A tournaments page opens only when the response succeeded, has data
                            // and lists at least one tournament; an empty list or a failed
                            // response shows the "no poker" box instead.
                            if (tournamentList.data != null && tournamentList.success && tournamentList.data.listOfTournament.Count > 0)
                            {
                                // Device.OnPlatform runs the first action on iOS and the second on
                                // other platforms, so each gets its own tournaments page type.
                                Device.OnPlatform(() =>
                                {
                                    NavigationManager.Show<PokerTournamentsPageiOS>(
                                        new PokerTournamentsPageParameter(tournamentList.data.listOfTournament, ClubName, cashGameList.data?.listOfCashGame));
                                }, () =>
                                {
                                    NavigationManager.Show<PokerTournamentsPage>(
                                        new PokerTournamentsPageParameter(tournamentList.data.listOfTournament, ClubName, cashGameList.data?.listOfCashGame));
                                });
                            }
                            else
                            {
                                NavigationManager.ShowMessageBox("No poker here!", "Sorry, poker is not available at this casino, but poker is played at 41 of our casinos so you’re sure to find another one nearby!", "OK", "");
                            }
                    }
                    catch (Exception ex)
                    {
                        // Any failure in either load or in navigation is reported to Insights and
                        // then shown as a network error box.
                        Insights.Report(ex);

                        NavigationManager.ShowMessageBox("Error retrieving poker tournament details for casino.",
                                "Please check your network connection and try again.", "OK", "");
                    }
                }, true, false);
            });
        }

        /// <summary>
        /// Maps the casino id to its poker tournament site id and records the casino's club name as
        /// a side effect.
        /// </summary>
        private async Task<TournamentList> LoadTournaments(int clubId)
        {
            var casinoClubSiteId = BusinessService.GetPokerTournamentSiteIdByCasinoId(clubId);

            ClubName = BusinessService.GetCasinoClubNameByCasinoId(clubId);

            // A site id of zero or less skips the service call and returns a newly constructed
            // TournamentList.
            if (casinoClubSiteId > 0)
            {
                return await BusinessService.GetAllTournamentsBySiteId(casinoClubSiteId);
            }
            return new TournamentList();
        }

        private async Task<CashGameList> LoadCashGames(int clubId)
        {
            // Looks up the same site id again on its own, so it can be called apart from
            // LoadTournaments.
            var casinoClubSiteId = BusinessService.GetPokerTournamentSiteIdByCasinoId(clubId);

            if (casinoClubSiteId > 0)
            {
                // Uses the same site id rule as LoadTournaments: only a positive id reaches the
                // service, otherwise a newly constructed CashGameList is returned.
                return await BusinessService.GetCashGameBySiteId(casinoClubSiteId);
            }
            return new CashGameList();
        }
    }
}
