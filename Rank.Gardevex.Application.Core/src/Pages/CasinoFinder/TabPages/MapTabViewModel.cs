/*
 * Drives the map tab of the casino finder: it loads the casinos, finds the user's location, and
 * keeps the map zoom, the bottom drawer and the focused casino in step. Initialize raises the
 * activity indicator and loads the casinos before it creates the commands. When the map reports
 * completion through MapCompletedCommand, Ready hooks the search debounce onto Root, looks up the
 * location, works out distances, fills the drawer and sets the zoom. Only then does Ready lower
 * the indicator and set Root.MapReady. Pub/sub messages and drawer scrolling all end in
 * FocusCasino, which sets FocusedCasino and ZoomRectangle, the properties the map view binds to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Casino = Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model.Casino;
using Position = Xamarin.Forms.Maps.Position;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages
{
    public class MapTabViewModel : FinderTabViewModelBase
    {

        /// <summary>
        /// Passed to GeolocatorService.GetInfoAsync in Ready as its timeout argument.
        /// </summary>
        private const int GeoLocationTimeout = 5000;
        /// <summary>
        /// Source for the pending search-debounce delay. Each SearchText change replaces it, and it
        /// is set back to null once that delay's filter has run, if no newer one has taken its
        /// place.
        /// </summary>
        private CancellationTokenSource _searchCancellationToken;
        private bool _isFinderInOverlayMode;
        private GeoLocatorInfo _geoLocatorInfo;
        private IGeolocatorService _geolocatorService;
        private IDirectionsService _directionsService;
        private string _closeIcon;
        /// <summary>
        /// The order must match the drawer's layout, because DrawerPositionEaseEnded turns a scroll
        /// position into an index into this array.
        /// </summary>
        private Casino[] _drawerCasinos;
        private string _pageIcon;
        private Color _unFavouritingBackgroundColor;
        /// <summary>
        /// Null until a rectangle is computed. The equality check stops the map from being
        /// re-zoomed to the same rectangle.
        /// </summary>
        private Rectangle? _zoomRectangle;
        private Color _notificationAreaBackgroundColor;
        private CancellableCommand<Casino> _mapInfoWindowCommand;
        private CancellableCommand _mapCompletedCommand;
        private CancellableCommand<Casino> _mapLocateCommand;
        private CancellableCommand<float> _drawerPositionEasedCommand;
        private CancellableCommand<Casino> _casinoSelectedCommand;
        private Casino _focusedCasino;

        public MapTabViewModel()
        {
        }

        protected override string ReadyAnalyticsReport
        {
            get { return "CasinosMapviewNearbymeTab"; }
        }

        public override int TabIndex
        {
            get { return 0; }
        }

        public bool IsFinderInOverlayMode
        {
            get { return _isFinderInOverlayMode; }
            set
            {
                if (_isFinderInOverlayMode == value)
                {
                    return;
                }
                _isFinderInOverlayMode = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// UserLocation is computed from this property, so its change is raised here too.
        /// </summary>
        public GeoLocatorInfo GeoLocatorInfo
        {
            get { return _geoLocatorInfo; }
            set
            {
                if (_geoLocatorInfo == value)
                {
                    return;
                }
                _geoLocatorInfo = value;
                RaisePropertyChanged("UserLocation");
                RaisePropertyChanged();
            }
        }

        [Dependency]
        public IGeolocatorService GeolocatorService
        {
            get { return _geolocatorService; }
            set
            {
                if (_geolocatorService == value)
                {
                    return;
                }
                _geolocatorService = value;
                RaisePropertyChanged();
            }
        }

        [Dependency]
        public IDirectionsService DirectionsService
        {
            get { return _directionsService; }
            set
            {
                if (_directionsService == value)
                {
                    return;
                }
                _directionsService = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Returns default(Position) when there is no location info. Callers in this class check
        /// GeoLocatorInfo before they use it.
        /// </summary>
        public Position UserLocation
        {
            get { return GeoLocatorInfo == null ? default(Position) : GeoLocatorInfo.Position; }
        }

        public String CloseIcon
        {
            get { return _closeIcon; }
            set
            {
                if (string.Equals(_closeIcon, value))
                {
                    return;
                }
                _closeIcon = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Unlike the other setters, there is no equality check, so every assignment raises a
        /// change, even the same array.
        /// </summary>
        public Casino[] DrawerCasinos
        {
            get { return _drawerCasinos; }
            set
            {
                _drawerCasinos = value;
                RaisePropertyChanged();
            }
        }

        public string PageIcon
        {
            get { return _pageIcon; }
            set
            {
                if (string.Equals(_pageIcon, value))
                {
                    return;
                }
                _pageIcon = value;
                RaisePropertyChanged();
            }
        }

        public Color UnFavouritingBackgroundColor
        {
            get { return _unFavouritingBackgroundColor; }
            set
            {
                if (_unFavouritingBackgroundColor == value)
                {
                    return;
                }
                _unFavouritingBackgroundColor = value;
                RaisePropertyChanged();
            }
        }

        public Rectangle? ZoomRectangle
        {
            get { return _zoomRectangle; }
            set
            {
                if (_zoomRectangle == value)
                {
                    return;
                }
                _zoomRectangle = value;
                RaisePropertyChanged();
            }
        }

        public Color NotificationAreaBackgroundColor
        {
            get { return _notificationAreaBackgroundColor; }
            set
            {
                if (_notificationAreaBackgroundColor == value)
                {
                    return;
                }
                _notificationAreaBackgroundColor = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand<Casino> MapInfoWindowCommand
        {
            get { return _mapInfoWindowCommand; }
            set
            {
                if (_mapInfoWindowCommand == value)
                {
                    return;
                }
                _mapInfoWindowCommand = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand MapCompletedCommand
        {
            get { return _mapCompletedCommand; }
            set
            {
                if (_mapCompletedCommand == value)
                {
                    return;
                }
                _mapCompletedCommand = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand<Casino> MapLocateCommand
        {
            get { return _mapLocateCommand; }
            set
            {
                if (_mapLocateCommand == value)
                {
                    return;
                }
                _mapLocateCommand = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand<float> DrawerPositionEasedCommand
        {
            get { return _drawerPositionEasedCommand; }
            set
            {
                if (_drawerPositionEasedCommand == value)
                {
                    return;
                }
                _drawerPositionEasedCommand = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand<Casino> CasinoSelectedCommand
        {
            get { return _casinoSelectedCommand; }
            set
            {
                if (_casinoSelectedCommand == value)
                {
                    return;
                }
                _casinoSelectedCommand = value;
                RaisePropertyChanged();
            }
        }

        public Casino FocusedCasino
        {
            get { return _focusedCasino; }
            set
            {
                if (_focusedCasino == value)
                {
                    return;
                }
                _focusedCasino = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The activity indicator raised here is lowered in Ready, so it stays up until the map
        /// completes. The commands are set after the casinos load and base.Initialize finishes, and
        /// their setters raise change notices so bindings pick them up.
        /// </summary>
        public override async Task Initialize()
        {
            IncreaseActivityIndicatorReference();
            await RunAsync(GetCasinos);

            await base.Initialize();
            MapInfoWindowCommand = Do<Casino>(OpenCasinoMapWindow);
            CasinoSelectedCommand = Do<Casino>(FocusCasino);
            DrawerPositionEasedCommand = Do<float>(DrawerPositionEaseEnded);
            MapCompletedCommand = Do(Ready);
        }

        /// <summary>
        /// Centres the map on one casino. GetCircumscribeRectangle is given the single position and
        /// the same argument of 10 that is used for the other zoom rectangles. The casino must not
        /// be null, because its Position is read.
        /// </summary>
        private void FocusCasino(Casino casino)
        {
            FocusedCasino = casino;
            ZoomRectangle = new[] {casino.Position}.GetCircumscribeRectangle(10);
        }

        /// <summary>
        /// Waits on the business call with .Result, inside RunAsync. The casinos are wrapped,
        /// sorted by SecondaryName and stored on Root, and then the first zoom takes in every
        /// casino.
        /// </summary>
        private void GetCasinos()
        {
            var casinos = BusinessService.GetCasinos().Result;

            Root.AllCasinos = casinos
                .Select(c => Casino.FromCasino(PubSub, CacheService, c))
                .OrderBy(c => c.SecondaryName)
                .ToArray();

            ZoomRectangle =
                Root.AllCasinos.Select(c => c.Position).GetCircumscribeRectangle(10);
        }

        /// <summary>
        /// Both handlers switch to tab 0, hide the list, cancel any search and focus the casino
        /// named in the message. Casinos.First throws if no casino has the message's id.
        /// </summary>
        public override void OnSubScribe()
        {
            base.OnSubScribe();
            // This message also makes the map underlay visible. That is its only difference from
            // CasinoFocusedMessage.
            PubSub.SubScribe<ViewMapForCasinoDetailsMessage>(this, message =>
            {
                Root.MapUnderlayVisible = true;
                NavigationManager.ShowTabIndex(0);
                var casino = Casinos.First(c => c.Id == message.CasinoId);
                Root.ListVisible = false;
                Root.CancelSearch();
                FocusCasino(casino);
            });

            PubSub.SubScribe<CasinoFocusedMessage>(this, message =>
            {
                NavigationManager.ShowTabIndex(0);
                var casino = Casinos.First(c => c.Id == message.CasinoId);
                Root.ListVisible = false;
                Root.CancelSearch();
                FocusCasino(casino);
            });
        }

        /// <summary>
        /// Builds an action sheet with "Casino details" first and then one "Directions with X"
        /// entry for each available map. For example, maps [A, B] give ["Casino details",
        /// "Directions with A", "Directions with B"]. Choosing the third entry sends directions
        /// with TargetApplication "B".
        /// </summary>
        private async Task OpenCasinoMapWindow(Casino casino)
        {
            var openActions = new List<string>(DirectionsService.AvailableMaps.Select(s => "Directions with " + s).ToList());
            openActions.Insert(0, "Casino details");
            

            var result = await NavigationManager.ShowActionSheet("Choose Action", "Cancel",
                openActions.ToArray());

            // Cancel, or any result not among the offered actions, ends here without doing
            // anything.
            if (!openActions.Contains(result))
            {
                return;
            }

            if (result == "Casino details")
            {
                casino.ViewCasinoDetailsCommand.Execute(null);
                return;
            }

            // Directions need a start point. Without location info UserLocation would be the
            // default position, so the user is told instead.
            if (GeoLocatorInfo == null)
            {
                await NavigationManager.ShowMessageBox("Directions not available",
                    "Make sure you have your location service turned on and try again!", "OK", "");
                return;
            }

            var mapDirections = new MapDirectionOptions(UserLocation, casino.Position);
            mapDirections.TargetName = casino.Name;
            // Strips the prefix added above to recover the map name, so the prefix text must stay
            // the same in both places.
            mapDirections.TargetApplication = result.Replace("Directions with ", "");

            DirectionsService.GetDirections(mapDirections);
        }

        /// <summary>
        /// Removes the two subscriptions made in OnSubScribe.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            PubSub.UnSubScribe<ViewMapForCasinoDetailsMessage>(this);
            PubSub.UnSubScribe<CasinoFocusedMessage>(this);
        }

        private void DrawerPositionEaseEnded(float position)
        {
            // Screen pixel at the centre of the drawer viewport: the scroll offset plus half the
            // screen width in pixels, rounded. For example, offset 480 on a 480 dp screen at 2
            // px/dp gives 480 + 480 = 960.
            var centerLocation = (int)(position + Math.Round(Theme.ConvertDpToPixels(Theme.ScreenSize.Width)/2.0));
            // Integer division picks the drawer item under the screen centre. With 960 and a 150
            // dp item at 2 px/dp (300 px), this gives index 3. The index is used in DrawerCasinos
            // without a bounds check.
            var itemIndex = centerLocation/Theme.ConvertDpToPixels(MapTabPage.DrawerItemWidth);
            var casino = DrawerCasinos[itemIndex];
            FocusCasino(casino);
        }

        /// <summary>
        /// Action of MapCompletedCommand. It must run after Initialize, because it reads the
        /// casinos loaded there and lowers the indicator raised there. Each call adds one more
        /// PropertyChanged handler to Root.
        /// </summary>
        private void Ready()
        {
            Root.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "Searching")
                {
                    // The title follows Root's search state, and is reset to "CASINOS" at the end
                    // of Ready.
                    PageTitle = Root.Searching ? "SEARCH" : "CASINOS";
                }
                // Debounces the search. Each change cancels the previous delay and starts a new
                // one-second delay, and only a delay that runs to the end filters. For example,
                // typing "a" and then "b" within a second cancels the "a" delay, so only the "ab"
                // delay filters, once. The continuation runs on the captured synchronization
                // context.
                if (args.PropertyName == "SearchText")
                {
                    if (_searchCancellationToken != null)
                    {
                        _searchCancellationToken.Cancel();
                    }
                    var searchCancellation = new CancellationTokenSource();
                    _searchCancellationToken = searchCancellation;
                    Task.Delay(1000, searchCancellation.Token).ContinueWith(t =>
                    {
                        // Checks the source this delay was started with. A cancelled or faulted
                        // delay never filters.
                        if (t.Exception != null || t.IsCanceled || searchCancellation.IsCancellationRequested)
                        {
                            return;
                        }
                        FilterCasinos();
                        // A newer keystroke may already have swapped in its own source. The field
                        // is cleared only if it still holds this one.
                        if (_searchCancellationToken == searchCancellation)
                        {
                            _searchCancellationToken = null;
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
                }
            };

            // Location is only asked for when geolocation is enabled. The call blocks on .Result
            // until GetInfoAsync returns, within the timeout passed to it.
            if (GeolocatorService.IsGeolocationEnabled)
            {
                GeoLocatorInfo = RunAsync(() => GeolocatorService.GetInfoAsync(GeoLocationTimeout), false).Result;
            }
            if (GeoLocatorInfo != null)
            {
                // Fills in the distance in miles from the user for each casino that has none yet.
                // Casinos that already have a distance keep it.
                foreach (var casino in Casinos)
                {
                    if (casino.Distance != null)
                    {
                        continue;
                    }
                    casino.Distance = UserLocation.Distance(casino.Position, GeoExtensions.DistanceUnit.Mile);
                }
                Root.IsGeolocationAvailable = true;
                FilterCasinos();
                

                // Nearest first. The zoom then takes in the three closest casinos plus the user's
                // own position.
                DrawerCasinos = Casinos.OrderBy(c => c.Distance).ToArray();
                ZoomRectangle = DrawerCasinos.Take(3).Select(c => c.Position).Union(new[] {UserLocation}).GetCircumscribeRectangle(10);

            }
            else
            {
                // With no location, there are no distances, so the drawer keeps Casinos' own
                // order. The message box is not awaited, so setup carries on while it shows.
                FilterCasinos();
                DrawerCasinos = Casinos.ToArray();
                NavigationManager.ShowMessageBox("Your location can't be found",
                   "Make sure you have your location service turned on and try again!", "OK", "");
            }

            // Final view setup. Root.MapReady is set last, after the indicator is lowered.
            PageTitle = "CASINOS";
            UnFavouritingBackgroundColor = Theme.Exclamation;
            CloseIcon = FontIcon.Close;
            NotificationAreaBackgroundColor = Theme.PinkOpacity;
            DecreaseActivityIndicatorReference();
            Root.MapReady = true;


        }
    }


}
