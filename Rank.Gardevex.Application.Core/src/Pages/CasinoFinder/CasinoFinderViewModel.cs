/*
 * Drives the casino finder page: a map tab, a list view, a search mode, and "What's On" and
 * "Favourites" tabs that are only created the first time they are picked. Initialize builds the
 * segmented-control definitions and the commands. Toggle, search and search-done move between tabs
 * and flip ListVisible, and search saves the tab index and list state it started from so it can
 * restore them afterwards. While subscribed, a ViewCasinoDetailsMessage looks the casino up in
 * AllCasinos, loads its details, media and events through BusinessService, and opens the details
 * page. OnDestroy removes that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.CasinoDetails;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.PubSub;
using Xamarin;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder
{
    /// <summary>
    /// Serves as root view model for the map, What's On and Favourites tabs, each added with this
    /// instance as its view model.
    /// </summary>
    public class CasinoFinderViewModel : ViewModelBase<CasinoFinderPageParameter>, IMasterViewModel
    {
        #region member variables

        public static readonly string HamburgerIcon = FontIcon.Menu;

        private bool _searching;
        /// <summary>
        /// Set once the matching tab has been added, so later taps on that segment only switch tabs
        /// instead of adding it again.
        /// </summary>
        private bool _favouriteTabAdded;
        private bool _whatsOnTabAdded;
        private bool _listVisible;
        /// <summary>
        /// Snapshot taken by OnSearch and restored by SetSearchDone, so ending a search puts the
        /// list/map state back as it was.
        /// </summary>
        private bool _preSearchListVisible;
        /// <summary>
        /// Tab index saved by OnSearch; OnSearchDone navigates back to it if the current segment
        /// differs.
        /// </summary>
        private int _preSearchTabIndex;

        private CancellableCommand _mainMenuCommand;
        private CancellableCommand _searchCommand;
        private CancellableCommand _searchDoneCommand;
        private CancellableCommand _toggleListCommand;
        private string _promotionButtonImage;
        private CancellableCommand _promotionsCommand;
        private int _selectedSegmentIndex;
        private bool _isGeolocationAvailable;
        private string _searchIcon;
        private string _mainMenuLinkText;
        private string _searchText;
        private string _lastFailedSearchPrefix;
        private IEnumerable<SegmentDefinition> _tabPageSegments;
        private Casino[] _allCasinos;
        private bool _mapReady;
        private bool _mapUnderlayVisible;

        #endregion

        #region constructor

        public CasinoFinderViewModel()
        {
            // Starts as an empty array rather than null.
            AllCasinos = new Casino[0];
            SearchText = string.Empty;
            // Keeps MapVisible false until the map reports ready.
            MapReady = false;

            SearchIcon = FontIcon.Search;
            MainMenuLinkText = "Menu";
        }

        #endregion


        #region properties

        public CancellableCommand MainMenuCommand
        {
            get { return _mainMenuCommand; }
            set
            {
                if (_mainMenuCommand == value) return;
                _mainMenuCommand = value;
                RaisePropertyChanged("MainMenuCommand");
            }
        }

        public CancellableCommand SearchCommand
        {
            get { return _searchCommand; }
            set
            {
                if (_searchCommand == value) return;
                _searchCommand = value;
                RaisePropertyChanged("SearchCommand");
            }
        }

        public CancellableCommand SearchDoneCommand
        {
            get { return _searchDoneCommand; }
            set
            {
                if (_searchDoneCommand == value) return;
                _searchDoneCommand = value;
                RaisePropertyChanged("SearchDoneCommand");
            }
        }

        public CancellableCommand ToggleListCommand
        {
            get { return _toggleListCommand; }
            set
            {
                if (_toggleListCommand == value) return;
                _toggleListCommand = value;
                RaisePropertyChanged("ToggleListCommand");
            }
        }

        public string PromotionButtonImage
        {
            get { return _promotionButtonImage; }
            set
            {
                if (string.Equals(_promotionButtonImage, value, StringComparison.Ordinal)) return;
                _promotionButtonImage = value;
                RaisePropertyChanged("PromotionButtonImage");
            }
        }

        public CancellableCommand PromotionsCommand
        {
            get { return _promotionsCommand; }
            set
            {
                if (_promotionsCommand == value) return;
                _promotionsCommand = value;
                RaisePropertyChanged("PromotionsCommand");
            }
        }

        /// <summary>
        /// ToggleText depends on this index, so its change is raised as well.
        /// </summary>
        public int SelectedSegmentIndex
        {
            get { return _selectedSegmentIndex; }
            set
            {
                if (_selectedSegmentIndex == value) return;
                _selectedSegmentIndex = value;
                RaisePropertyChanged("ToggleText");
                RaisePropertyChanged("SelectedSegmentIndex");
            }
        }

        public bool IsGeolocationAvailable
        {
            get { return _isGeolocationAvailable; }
            set
            {
                if (_isGeolocationAvailable == value) return;
                _isGeolocationAvailable = value;
                RaisePropertyChanged("IsGeolocationAvailable");
            }
        }

        public string SearchIcon
        {
            get { return _searchIcon; }
            set
            {
                if (string.Equals(_searchIcon, value, StringComparison.Ordinal)) return;
                _searchIcon = value;
                RaisePropertyChanged("SearchIcon");
            }
        }

        public string MainMenuLinkText
        {
            get { return _mainMenuLinkText; }
            set
            {
                if (string.Equals(_mainMenuLinkText, value, StringComparison.Ordinal)) return;
                _mainMenuLinkText = value;
                RaisePropertyChanged("MainMenuLinkText");
            }
        }

        public string SearchText
        {
            get { return _searchText; }
            set
            {
                if (string.Equals(_searchText, value, StringComparison.Ordinal)) return;
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        public string LastFailedSearchPrefix
        {
            get { return _lastFailedSearchPrefix; }
            set
            {
                if (string.Equals(_lastFailedSearchPrefix, value, StringComparison.Ordinal)) return;
                _lastFailedSearchPrefix = value;
                RaisePropertyChanged("LastFailedSearchPrefix");
            }
        }

        public IEnumerable<SegmentDefinition> TabPageSegments
        {
            get { return _tabPageSegments; }
            set
            {
                if (_tabPageSegments == value) return;
                _tabPageSegments = value;
                RaisePropertyChanged("TabPageSegments");
            }
        }

        /// <summary>
        /// Unlike the other setters there is no equality check, so assigning the same array again
        /// still raises a change notification.
        /// </summary>
        public Casino[] AllCasinos
        {
            get { return _allCasinos; }
            set
            {
                _allCasinos = value;
                RaisePropertyChanged("AllCasinos");
            }
        }

        #endregion



        /// <summary>
        /// Leaving search mode also publishes DismissKeyboardMessage; entering it publishes
        /// nothing.
        /// </summary>
        public bool Searching
        {
            get { return _searching; }
            set
            {
                if (_searching == value) return;
                _searching = value;
                RaisePropertyChanged("Searching");
                if (!_searching)
                {
                    PubSub.Publish(new DismissKeyboardMessage());
                }
            }
        }

        protected override string ReadyAnalyticsReport
        {
            get { return null; }
        }

        /// <summary>
        /// MapVisible is derived from this, so it is raised too.
        /// </summary>
        public bool MapReady
        {
            get { return _mapReady; }
            set
            {
                if (_mapReady == value) return;
                _mapReady = value;
                RaisePropertyChanged("MapVisible");
                RaisePropertyChanged("MapReady");
            }
        }

        /// <summary>
        /// True only when the map is ready and the list is hidden; for example MapReady true with
        /// ListVisible true gives false.
        /// </summary>
        public bool MapVisible
        {
            get { return !ListVisible && MapReady; }
        }

        /// <summary>
        /// Changing this raises MapVisible and ToggleText, which both read it. Each switch to true
        /// also asks NavigationManager to show CasinoListControl under the "CasinoList" key;
        /// switching to false calls nothing.
        /// </summary>
        public bool ListVisible
        {
            get { return _listVisible; }
            set
            {
                if (_listVisible == value) return;
                _listVisible = value;
                RaisePropertyChanged("MapVisible");
                RaisePropertyChanged("ToggleText");
                RaisePropertyChanged("ListVisible");
                if (ListVisible)
                {
                    NavigationManager.ShowView<CasinoListControl>("CasinoList");
                }
            }
        }

        public bool MapUnderlayVisible
        {
            get { return _mapUnderlayVisible; }
            set
            {
                if (_mapUnderlayVisible == value) return;
                _mapUnderlayVisible = value;
                RaisePropertyChanged("MapUnderlayVisible");
            }
        }

        /// <summary>
        /// "List" only when on segment 0 with the list hidden. Segment 1 or 2, or a visible list,
        /// gives "Map", because ToggleMapList from those states ends on the map.
        /// </summary>
        public string ToggleText
        {
            get { return ListVisible || SelectedSegmentIndex == 2 || SelectedSegmentIndex == 1 ? "Map" : "List"; }
        }


        /// <summary>
        /// Returns early once IsInitialized is true; otherwise registers the map tab with this
        /// instance as its view model.
        /// </summary>
        public override void AttachedToView()
        {
            base.AttachedToView();
            if (IsInitialized) return;
            NavigationManager.AddTab<CasinoFinderViewModel, MapTabPage>(this);
        }

        /// <summary>
        /// Subscription pairs with the UnSubScribe in OnDestroy.
        /// </summary>
        public override void OnSubScribe()
        {
            base.OnSubScribe();
            PubSub.SubScribe<ViewCasinoDetailsMessage>(this, message =>
            {
                ViewModelBase currentViewModel = Services.NavigationManager.CurrentPage.ViewModel;
                // The poker finder takes this message too, carrying a casino Number; only the
                // finder whose tab is showing answers it.
                var currentTab = currentViewModel as FinderTabViewModelBase;
                if (currentTab == null || currentTab.Root != this) return;
                currentViewModel.RunAsync(async () =>
                {
                    // Looks the casino up by the message's Id in AllCasinos.
                    Casino currentCasino = AllCasinos.First(c => c.Id == message.CasinoId);
                    currentCasino.UnFavouriteOpen = false;
                    // A casino that is being unfavourited does not open details; only the underlay
                    // is hidden.
                    if (currentCasino.UnFavouriting)
                    {
                        MapUnderlayVisible = false;
                        return;
                    }
                    try 
                    {
                        // Details are loaded first because events are requested by details.Number,
                        // not by the Id carried in the message.
                        var details = await LoadCasinoDetails(currentCasino.Id);
                        Rank.API.Contracts.Data.Event[] events = await BusinessService.GetCasinoEvents(details.Number);

                        // The details page opens on segment 0 and is told how many events were
                        // returned.
                        await
                            NavigationManager.Show<CasinoDetailsPage>(
                                new CasinoDetailsPageParameter
                                {
                                    CasinoDetails = details,
                                    SelectedSegmentIndex = 0,
                                    EventAmount = events.Length,
                                    CurrentCasino = currentCasino
                                });

                        // Reached only after navigation succeeds; on an exception the catch leaves
                        // MapUnderlayVisible unchanged.
                        MapUnderlayVisible = false;

                    }
                    catch (Exception ex)
                    {
                        // Any failure in loading or navigation is reported to Insights and shown
                        // to the user as a network error.
                        Insights.Report(ex);
                        NavigationManager.ShowMessageBox("Error retrieving casino details.", "Please check your network connection and try again.", "OK");
                    }
                }, true, false);
            });
        }

        /// <summary>
        /// Fetches the details by id and converts them with CasinoDetail.FromCasinoDetails. It then
        /// fetches media by the converted Number, keeps only links at the display's resolution, and
        /// splits them into gallery pictures and a cover background.
        /// </summary>
        private async Task<CasinoDetail> LoadCasinoDetails(int casinoId)
        {
            var details = await this.BusinessService.GetCasinoDetails(casinoId);
            var casino = CasinoDetail.FromCasinoDetails(details);
            var mediaLinks = await this.BusinessService.GetCasinoMedia(casino.Number);

            // High-resolution displays get High images, all others Low; links at the other
            // resolution are dropped.
            var imageResolution = PlatformSpecificProvider.HasHighResolutionDisplay ? Rank.API.Contracts.Data.ImageResolutions.High : Rank.API.Contracts.Data.ImageResolutions.Low;

            // Pairs each link's image type with a GalleryPictureInfo built from its title and
            // href, so both selections below can filter by type.
            var mediaAtResolution =
                from i in mediaLinks.Where(i => i.Resolution == imageResolution)
                select new
                {
                    i.ImageType,
                    GalleryPictureInfo = new GalleryPictureInfo { Name = i.Title, Url = i.Href }
                };
            // Materialised once so the gallery and cover queries both read the same array.
            var images = mediaAtResolution.ToArray();
            // Only gallery images go into the gallery; an empty array results when there are
            // none.
            casino.GalleryPictures =
                images.Where(i => i.ImageType == Rank.API.Contracts.Data.ImageTypes.GalleryImage).Select(i => i.GalleryPictureInfo).ToArray();

            // Uses the first background image's URL, or null when there is none.
            casino.CoverBackground =
                (from i in images where i.ImageType == Rank.API.Contracts.Data.ImageTypes.BackGroundImage select i.GalleryPictureInfo.Url).FirstOrDefault();
            return casino;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            PubSub.UnSubScribe<ViewCasinoDetailsMessage>(this);
        }


        /// <summary>
        /// Base initialization runs first, then the segments and commands are created; the commands
        /// are null until this completes.
        /// </summary>
        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);
            SetupSegmentedControl();

            PromotionButtonImage = "pushNotification.png";
            PromotionsCommand = Do(() => NavigationManager.Show<WebPromotionInboxPage>(), true);

            // The menu command closes the current navigation.
            MainMenuCommand = Do(() => NavigationManager.Close(), true, false);
            ToggleListCommand = Do(ToggleMapList, true);
            SearchCommand = Do(() => OnSearch(), true);
            SearchDoneCommand = Do(OnSearchDone, true);
        }

        /// <summary>
        /// One-shot handler: it restores search state after the tab switch started by OnSearchDone
        /// finishes, then detaches itself so later navigations do not trigger it.
        /// </summary>
        private void NavigationManagerOnPageNavigationFinished(object sender, NavigationFinishedEventArgs navigationFinishedEventArgs)
        {
            SetSearchDone();
            NavigationManager.PageNavigationFinished -= NavigationManagerOnPageNavigationFinished;
        }

        /// <summary>
        /// Restores the saved list visibility and clears the search text. It sets Searching to
        /// false, which dismisses the keyboard, and then announces SearchDoneMessage.
        /// </summary>
        private void SetSearchDone()
        {
            ListVisible = _preSearchListVisible;
            CancelSearch();
            PubSub.Publish(new SearchDoneMessage());
        }

        /// <summary>
        /// Clears the text before leaving search mode; setting Searching to false is what publishes
        /// DismissKeyboardMessage.
        /// </summary>
        public void CancelSearch()
        {
            SearchText = string.Empty;
            Searching = false;
        }

        /// <summary>
        /// Builds the three segments in index order. Index 0 only shows the map tab added in
        /// AttachedToView, while indices 1 and 2 add their tab on first use before showing it.
        /// </summary>
        protected void SetupSegmentedControl()
        {
            var actionList = new[]
                                 {
                                     new SegmentDefinition
                                         {
                                             Index = 0,
                                             Text = "Nearby Me",
                                             Action = () => NavigationManager.ShowTabIndex(0),
                                             StyleId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.SegmentedControl.NearbyMe"
                                         },
                                     new SegmentDefinition
                                         {
                                             Index = 1,
                                             Text = "What's On",
                                             Action = async () =>
                                                 {
                                                     // The flag is set only after AddTab completes.
                                                     if (!_whatsOnTabAdded)
                                                     {
                                                         await
                                                             NavigationManager
                                                                .AddTab<CasinoFinderViewModel, WhatsOnTabPage>(this);
                                                         _whatsOnTabAdded = true;
                                                     }
                                                     NavigationManager.ShowTabIndex(1);
                                                 },
                                             StyleId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.SegmentedControl.WhatsOn"
                                         },
                                     new SegmentDefinition
                                         {
                                             Index = 2,
                                             Text = "Favourites",
                                             Action = async () =>
                                                 {
                                                     if (!_favouriteTabAdded)
                                                     {
                                                         await
                                                             NavigationManager
                                                                 .AddTab<CasinoFinderViewModel, FavouritesTabPage
                                                                     >(this);
                                                         _favouriteTabAdded = true;
                                                     }
                                                     NavigationManager.ShowTabIndex(2);
                                                 },
                                             StyleId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.SegmentedControl.Favourites"
                                         }
                                 };
            TabPageSegments = actionList;
        }

        /// <summary>
        /// Ends any search first. Away from segment 0, it returns to the map tab with the list
        /// hidden; on segment 0, it flips between list and map. For example, index 2 gives tab 0
        /// with the map, and index 0 with the map gives the list.
        /// </summary>
        private void ToggleMapList()
        {
            CancelSearch();
            if (SelectedSegmentIndex != 0)
            {
                NavigationManager.ShowTabIndex(0);
                ListVisible = false;
            }
            else
            {
                ListVisible = !ListVisible;
            }
        }

        /// <summary>
        /// Saves the current tab and list state, then forces the Nearby Me tab with the list
        /// showing before entering search mode.
        /// </summary>
        private void OnSearch()
        {
            _preSearchTabIndex = SelectedSegmentIndex;
            _preSearchListVisible = ListVisible;
            if (SelectedSegmentIndex != 0)
            {
                NavigationManager.ShowTabIndex(0);
            }
            ListVisible = true;
            Searching = true;
        }

        /// <summary>
        /// If SelectedSegmentIndex differs from the saved index (say it reads 0 after a search
        /// started on 2), restoration waits until the switch back to 2 finishes. Otherwise it
        /// happens at once.
        /// </summary>
        private void OnSearchDone()
        {
            if (SelectedSegmentIndex != _preSearchTabIndex)
            {
                // The handler is attached before ShowTabIndex so the navigation-finished event it
                // raises is not missed.
                NavigationManager.PageNavigationFinished += NavigationManagerOnPageNavigationFinished;
                NavigationManager.ShowTabIndex(_preSearchTabIndex);
            }
            else
            {
                SetSearchDone();
            }
        }
    }
}
