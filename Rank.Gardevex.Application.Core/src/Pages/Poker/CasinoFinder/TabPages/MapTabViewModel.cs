/*
 * Loads the casino list for the map tab, keeps only casinos whose details list a poker room, works
 * out each casino's distance from the user and then filters the list. Initialize runs LoadData,
 * which fills Root.AllCasinos and sets Root.IsGeolocationAvailable when a location is found. Only
 * after that does it subscribe to Root's property changes. Those changes switch the page title and
 * re-run FilterCasinos with a one-second debounce, coordinated through _searchCancellationToken.
 * LoadData blocks on every service call it makes, waiting for each result.
 */
using Xamarin.Forms.Maps;
using Unity;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Casino = Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Model.Casino;
using Position = Xamarin.Forms.Maps.Position;

namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.TabPages
{
    /// <summary>
    /// Map view model for casino finder page.
    /// </summary>
    public class MapTabViewModel : FinderTabViewModelBase
    {
        private const Int32 GeoLocationTimeout = 200;
        /// <summary>
        /// Source for the most recent pending search delay; it is cancelled by the next SearchText
        /// change and cleared after its own filter run.
        /// </summary>
        private CancellationTokenSource _searchCancellationToken;
        private GeoLocatorInfo _geoLocatorInfo;
        private IGeolocatorService _geolocatorService;
        private IDirectionsService _directionsService;
        private string _closeIcon;
        private string _pageIcon;
        private CancellableCommand<Casino> _casinoSelectedCommand;

        /// <summary>
        /// Initializes a new instance of the <see cref="Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.TabPages.MapTabViewModel"/> class.
        /// </summary>
	    public MapTabViewModel ()
        {
        }

        /// <summary>
        /// Gets the type of the ready analytics report.
        /// </summary>
        /// <value>The type of the ready analytics report.</value>
        protected override String ReadyAnalyticsReport
        {
            get { return "CasinosMapviewNearbymeTab"; }
        }

        /// <summary>
        /// Gets or sets the geo location information.
        /// </summary>
        /// <value>The geo location information.</value>
        public GeoLocatorInfo GeoLocatorInfo
        {
            get
            {
                return _geoLocatorInfo;
            }
            set
            {
                if (_geoLocatorInfo == value)
                    return;

                _geoLocatorInfo = value;

                // UserLocation is computed from GeoLocatorInfo, so bindings to it must be told it
                // changed too.
                RaisePropertyChanged ("UserLocation");
                RaisePropertyChanged("GeoLocatorInfo");
            }
        }

        /// <summary>
        /// Gets the user location.
        /// </summary>
        /// <value>The user location.</value>
        public Position UserLocation
        {
            // With no locator info this returns a default Position (latitude 0, longitude 0)
            // rather than null.
            get { return GeoLocatorInfo == null ? new Position () : GeoLocatorInfo.Position; }
        }

        /// <summary>
        /// Gets or sets the close icon.
        /// </summary>
        /// <value>The close icon.</value>
	    public String CloseIcon
        {
	        get { return _closeIcon; }
	        set
	        {
	            if (String.Equals(_closeIcon, value, StringComparison.Ordinal))
	                return;

	            _closeIcon = value;
	            RaisePropertyChanged("CloseIcon");
	        }
	    }

        /// <summary>
        /// Gets or sets the page icon.
        /// </summary>
        /// <value>The page icon.</value>
        public String PageIcon
        {
            get { return _pageIcon; }
            set
            {
                if (String.Equals(_pageIcon, value, StringComparison.Ordinal))
                    return;

                _pageIcon = value;
                RaisePropertyChanged("PageIcon");
            }
        }

        /// <summary>
        /// Gets or sets the casino selected command.
        /// </summary>
        /// <value>The casino selected command.</value>
        public CancellableCommand<Casino> CasinoSelectedCommand
        {
            get { return _casinoSelectedCommand; }
            set
            {
                if (_casinoSelectedCommand == value)
                    return;

                _casinoSelectedCommand = value;
                RaisePropertyChanged("CasinoSelectedCommand");
            }
        }

        /// <summary>
        /// Gets or sets the directions service.
        /// </summary>
        /// <value>The directions service.</value>
        [Dependency]
        public IDirectionsService DirectionsService
        {
            // Unity fills this through the [Dependency] attribute, so it is set after construction
            // and before Initialize uses it.
            get { return _directionsService; }
            set
            {
                if (_directionsService == value)
                    return;

                _directionsService = value;
                RaisePropertyChanged("DirectionsService");
            }
        }

        /// <summary>
        /// Gets or sets the geolocator service.
        /// </summary>
        /// <value>The geolocator service.</value>
        [Dependency]
        public IGeolocatorService GeolocatorService
        {
            get { return _geolocatorService; }
            set
            {
                if (_geolocatorService == value)
                    return;

                _geolocatorService = value;
                RaisePropertyChanged("GeolocatorService");
            }
        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        /// <returns>Task to perform vm initialization</returns>
        public override async Task Initialize ()
        {
            // The activity indicator is reference counted, so this increment must be matched by
            // the decrement after loading.
            IncreaseActivityIndicatorReference();

            await RunAsync(LoadData, false);
            DecreaseActivityIndicatorReference();

            // Subscribing only after loading means SearchText changes made before this point
            // schedule no filter run.
            Root.PropertyChanged += RootPropertyChanged;
            PageTitle = "POKER";
            await base.Initialize();
        }

        private void LoadData()
        {
            Task<Rank.API.Contracts.Data.Casino[]> task = BusinessService.GetCasinos();
            Rank.API.Contracts.Data.Casino[] casinos = task.Result;
            // A separate list is edited so that casinos can be removed while the original array is
            // being enumerated.
            System.Collections.Generic.List<Rank.API.Contracts.Data.Casino> pokerCasinos = System.Linq.Enumerable.ToList<Rank.API.Contracts.Data.Casino>(casinos);
            IOrderedEnumerable<Casino> resultAll;
            
            // Filter for casinos containing more than just poker rooms
            try
            {
                foreach (Rank.API.Contracts.Data.Casino apiCasino in casinos)
                {
                    // Details are fetched one casino at a time, with a 100 ms wait each, so 20
                    // casinos add at least 2 seconds. Any failure jumps to the catch and abandons
                    // the whole filter.
                    Task<Rank.API.Contracts.Data.CasinoDetails> details = BusinessService.GetCasinoDetails(apiCasino.Id);
                    Task.Delay(100).Wait();
                    if (!details.Result.Games.Keys.Contains(GameTypes.PokerRoom))
                    {
                        pokerCasinos.Remove(apiCasino);
                    }
                }
            
                // The query is lazy, so no Casino model is built until the list is materialized
                // below.
                var resultPoker = pokerCasinos.Select(c => Casino.FromCasino(PubSub, CacheService, c));
            
                // Sorts by SecondaryName, which each Casino computes from its Name on first read
                // and then caches.
                resultAll = resultPoker.OrderBy(c => c.SecondaryName);

            }
            catch
            {
                // The dialog appears only while the navigation flag is false. Afterwards
                // SetFilterListFailedDialog publishes a message with SetFlag true.
                if (!Root.NavigationParameter.FilterMessageDisplayed)
                {
                    NavigationManager.ShowMessageBox("Can't filter casinos","Cannot filter casinos containing just poker rooms, displaying all casinos instead.","Ok","");
                    SetFilterListFailedDialog();
                }         
                // Fallback: every casino from the first call is used, unfiltered but sorted the
                // same way.
                resultAll = casinos.Select(c => Casino.FromCasino(PubSub, CacheService, c)).OrderBy(c => c.SecondaryName);
            }
            
            // ToArray materializes the ordered query once. Enumerating the query again would build
            // fresh Casino objects and lose any distances set on them.
            Root.AllCasinos = resultAll.ToArray();            

            if(GeolocatorService.IsGeolocationEnabled)
            {
                // Asks the locator with a 5000 argument and blocks on the result. When geolocation
                // is disabled, GeoLocatorInfo keeps whatever value it already had.
                GeoLocatorInfo = RunAsync(() => GeolocatorService.GetInfoAsync(5000)).Result;
            }
             
                if (GeoLocatorInfo != null)
                {
                    foreach (Casino casino in Root.AllCasinos)
                    {
                        // Casinos that already have a distance are skipped, so each distance is
                        // computed at most once.
                        if (null != casino.Distance) continue;

                        // Setting Distance also raises change notifications for
                        // IsDistanceCalculated, MapLocateVisible and the three formatted distance
                        // strings.
                        casino.Distance = (double?) UserLocation.Distance(casino.Position, GeoExtensions.DistanceUnit.Mile);
                    }

                    // The availability flag is set before filtering.
                    Root.IsGeolocationAvailable = true;
                    FilterCasinos();

                }
                else
                {
                    // The list is still filtered without a location, so casinos show without
                    // distances before the message box appears.
                    FilterCasinos();
                    NavigationManager.ShowMessageBox("Your location can't be found",
                                                      "Make sure you have your location service turned on and try again!",
                                                      "OK", "");
                }      

        }

        private void RootPropertyChanged (object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "Searching")
            {
                // The title reads SEARCH while Root is searching and POKER otherwise.
                PageTitle = Root.Searching ? "SEARCH" : "POKER";
            }

            if (args.PropertyName == "SearchText")
            {
                if (_searchCancellationToken != null)
                {
                    // Cancelling the previous delay debounces typing. If "a" and then "ab" arrive
                    // 300 ms apart, the first delay is cancelled and the filter runs once, one
                    // second after "ab".
                    _searchCancellationToken.Cancel();
                }

                var searchCancellation = new CancellationTokenSource();
                _searchCancellationToken = searchCancellation;

                // The continuation is scheduled on the synchronization context current when
                // SearchText changed, so FilterCasinos runs on that context.
                Task.Delay(1000, searchCancellation.Token).ContinueWith ((Task t) =>
                    {
                        // The extra check on the source this delay was started with lets a
                        // continuation that has already started still skip when a newer change
                        // has cancelled it.
                        if (t.Exception == null && !t.IsCanceled && !searchCancellation.IsCancellationRequested)
                        {
                            FilterCasinos();
                            // The field is cleared only if no newer change has replaced it, so a
                            // pending newer delay can still be cancelled.
                            if (_searchCancellationToken == searchCancellation)
                            {
                                _searchCancellationToken = null;
                            }
                        }
                    }, TaskScheduler.FromCurrentSynchronizationContext());
            }
        }

        public void SetFilterListFailedDialog()
        {
            // Publishes the message with SetFlag set to true.
            PubSub.Publish(new FilterListDialogDisplayedMessage { SetFlag = true});
        }

        /// <summary>
        /// Gets the index of the tab.
        /// </summary>
        /// <value>The index of the tab.</value>
        public override Int32 TabIndex
        {
            // The map tab reports index 0.
            get { return 0; }
        }

    }

}
