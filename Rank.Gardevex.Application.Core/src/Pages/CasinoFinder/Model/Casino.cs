using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.Caching.Policies;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Position = Xamarin.Forms.Maps.Position;
using SwipeDirection = Rank.Gardevex.Application.Core.Controls.SwipeDirection;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model
{
    /// <summary>
    ///     Casino view model for the list views.
    /// </summary>
    public class Casino : API.Contracts.Data.Casino
    {
        #region fields
        /// <summary>
        ///     Gets or sets the focus casino command.
        /// </summary>
        /// <value>
        ///     The focus casino command.
        /// </value>
        public Command FocusCasinoCommand
        {
            get { return _focusCasinoCommand; }
            set
            {
                //Don't trigger the property changed again if we have the same command
                if (_focusCasinoCommand == value)
                {
                    return;
                }

                _focusCasinoCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets or sets the favourite swipe command.
        /// </summary>
        /// <value>
        ///     The favourite swipe command.
        /// </value>
        public Command<SwipeCommandArgument> FavouriteSwipeCommand
        {
            get { return _favouriteSwipeCommand; }
            set
            {
                //Don't trigger the property changed again if we have the same command
                if (_favouriteSwipeCommand == value)
                {
                    return;
                }

                _favouriteSwipeCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets or sets the view casino details command.
        /// </summary>
        /// <value>
        ///     The view casino details command.
        /// </value>
        public Command ViewCasinoDetailsCommand
        {
            get { return _viewCasinoDetailsCommand; }
            set
            {
                //Don't trigger the property changed again if we have the same command
                if (_viewCasinoDetailsCommand == value)
                {
                    return;
                }

                _viewCasinoDetailsCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets or sets the un favouriting command.
        /// </summary>
        /// <value>
        ///     The un favouriting command.
        /// </value>
        public Command UnFavouritingCommand
        {
            get { return _unFavouritingCommand; }
            set
            {
                //Don't trigger the property changed again if we have the same command
                if (_unFavouritingCommand == value)
                {
                    return;
                }

                _unFavouritingCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets or sets the undo deletion command.
        /// </summary>
        /// <value>
        ///     The undo deletion command.
        /// </value>
        public Command UndoDeletionCommand
        {
            get { return _undoDeletionCommand; }
            set
            {
                //Don't trigger the property changed again if we have the same command
                if (_undoDeletionCommand == value)
                {
                    return;
                }

                _undoDeletionCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets or sets whether the un favourite menu should show
        /// </summary>
        /// <value>
        ///     The boolean value for the menu.
        /// </value>
        public bool UnFavouriteOpen
        {
            get { return _showUnFavourite; }
            set
            {
                if (_showUnFavourite == value)
                {
                    return;
                }

                _showUnFavourite = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Converts the contracts position into the Xamarin.Forms.Maps position used for pins and
        /// distance calculations; only latitude and longitude are carried over.
        /// </summary>
        private static Position MapPosition(API.Contracts.Data.Position src)
        {
            return new Position(src.Latitude, src.Longitude);
        }


        /// <summary>
        ///     Gets or sets whether an un favouriting operation is in progress
        /// </summary>
        /// <value>
        ///     <c>true</c> while un favouriting is pending; otherwise, <c>false</c>.
        /// </value>
        public bool UnFavouriting
        {
            get { return _unFavouriting; }
            set
            {
                if (_unFavouriting == value)
                {
                    return;
                }

                _unFavouriting = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets or sets the cancellation token source for the undo deletion delay
        /// </summary>
        public CancellationTokenSource UnFavouritingTokenSource
        {
            get { return _unFavouritingTokenSource; }
            set
            {
                //Don't trigger the property changed again if we have the same token source
                if (_unFavouritingTokenSource == value)
                {
                    return;
                }

                _unFavouritingTokenSource = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Builds a Casino view model from a Casino contracts entity.
        /// </summary>
        /// <param name="pubsub">The pubsub component.</param>
        /// <param name="cache">The cache component.</param>
        /// <param name="casino">The source Casino entity</param>
        /// <returns></returns>
        public static Casino FromCasino(IPubSub pubsub, ICacheService cache, API.Contracts.Data.Casino casino)
        {
            // Copies the contract fields into a new view model; the commands below capture this
            // instance so each list entry acts on its own casino.
            var result = new Casino
            {
                Address = casino.Address,
                Email = casino.Email,
                Id = casino.Id,
                Town = casino.Town,
                ListImageUrl = casino.ListImageUrl,
                Location = casino.Location,
                Name = casino.Name,
                Number = casino.Number,
                Position = MapPosition(casino.Position),
                Postcode = casino.Postcode,
                RegionName = casino.RegionName
            };

            result.FocusCasinoCommand = new Command(
                () =>
                    pubsub.Publish(new CasinoFocusedMessage
                    {
                        CasinoId = result.Id
                    })
                );

            result.ViewCasinoDetailsCommand = new Command(
                () =>
                {
                    pubsub.Publish(new ViewCasinoDetailsMessage
                    {
                        CasinoId = result.Id
                    });
                    pubsub.Publish(new DismissKeyboardMessage());
                }
                );

            // Swipe left opens the un-favourite menu and swipe right closes it; any other
            // direction leaves it unchanged.
            result.FavouriteSwipeCommand = new Command<SwipeCommandArgument>(
                (argument) =>
                {

                    // Only acts while the current page is a finder tab, the favourites segment
                    // (index 2) is selected and no search is running, so swipes on other lists do
                    // nothing.
                    var model = NavigationManager.CurrentPage.ViewModel as Pages.CasinoFinder.TabPages.FinderTabViewModelBase;

                    //If model is null or list is not displayed we do not want to perform this operation
                    if (model == null || model.Root.SelectedSegmentIndex != 2 || model.Root.Searching)
                    return;

                    if (argument.SwipeDirection == SwipeDirection.Left)
                    {
                        result.UnFavouriteOpen = true;
                    }

                    if (argument.SwipeDirection == SwipeDirection.Right)
                    {
                        result.UnFavouriteOpen = false;
                    }
                }
                );

            // Cancelling the token source stops the pending five-second delay, so the favourite is
            // kept. This assumes UnFavouritingCommand has already set a token source.
            result.UndoDeletionCommand = new Command(
                () =>
                {
                    result.UnFavouriting = false;
                    result.UnFavouritingTokenSource.Cancel();
                });

            // Hides the menu and marks the entry as pending, then waits five seconds before
            // removing the favourite so the user can undo it in the meantime.
            result.UnFavouritingCommand = new Command(
            () =>
            {
                result.UnFavouriteOpen = false;
                result.UnFavouriting = true;

                // A new source is created each time. The continuation compares against the stored
                // source, so only the most recent request can complete.
                var cts = new CancellationTokenSource();
                result.UnFavouritingTokenSource = cts;
                // The continuation also gets the token, so a cancel during the delay stops it from
                // being scheduled.
                Task.Delay(5000, cts.Token).ContinueWith(
                    async t =>
                    {
                        //If our cancellation token source is no longer the one we expect or if its cancelled - return
                        if (t.Exception != null ||
                            result.UnFavouritingTokenSource != cts ||
                            t.IsCanceled || cts.IsCancellationRequested)
                        {
                            // Covers a failed delay, a superseded request or an undo, so the
                            // pending flag is cleared without touching the cache.
                            result.UnFavouriting = false;   
                            return;
                        }

                        //Retrieve list from the cache
                        var favouriteNumbers =await cache.Get(CacheKeys.FavouriteCasinos, new List<int>());
                            
                        //Update the list
                        if (favouriteNumbers.Contains(result.Number))
                        {
                            // Favourites are stored by casino Number, not Id. If the number is
                            // missing, the list is saved back unchanged.
                            favouriteNumbers.Remove(result.Number);
                        }



                        // The list is written back with no expiry, and subscribers are told which
                        // number was removed so they can refresh the list.
                        await cache.Set(CacheKeys.FavouriteCasinos, favouriteNumbers, RelativeCachePolicy.Infinite);
                        pubsub.Publish(new CasinoUnFavouritedMessage
                        {
                            CasinoNumber = result.Number
                        });
                        result.UnFavouriting = false; 

                    }, cts.Token);

            }
            );

            return result;
        }

        private Command _focusCasinoCommand;
        private Command<SwipeCommandArgument> _favouriteSwipeCommand;
        private Command _viewCasinoDetailsCommand;
        private Command _unFavouritingCommand;
        private Command _undoDeletionCommand;
        private CancellationTokenSource _unFavouritingTokenSource;

        #endregion

        #region Construction


        #endregion

        #region visual properties
        private bool _showUnFavourite;
        private bool _unFavouriting;
        /// <summary>
        ///     Gets the URI of the representative image for this casino.
        /// </summary>
        /// <value>
        ///     The  URI of the representative image.
        /// </value>
        public string AbsoluteImageSource
        {
            get
            {
                var currentTheme = Theme.Current;

                // Chooses x2 images on high resolution displays and x1 otherwise. No fallback to
                // the other resolution is attempted.
                var expectedResolution = currentTheme.HasHighResolutionDisplay
                    ? ImageResolutions.High
                    : ImageResolutions.Low;
                

                //See if there's an image for the expected resolution
                var image = ListImageUrl.FirstOrDefault(u => u.Resolution == expectedResolution);
                if (image != null)
                {
                    // Image.Href is resolved against the media base URL, so a relative Href
                    // becomes an absolute address.
                    return new Uri(new Uri(ApplicationSettings.MediaBaseUrl), image.Href).AbsoluteUri;
                }


                // Null when no image matches the expected resolution.
                return null;
            }
        }

        private bool _favourite;

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is favourite.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is favourite; otherwise, <c>false</c>.
        /// </value>
        public bool Favourite
        {
            get { return _favourite; }
            set
            {
                if (_favourite == value)
                {
                    return;
                }

                _favourite = value;
                RaisePropertyChanged();
            }
        }

        private string _secondaryName;

        /// <summary>
        ///     Gets the display name.
        /// </summary>
        /// <value>
        ///     The secondary display name.
        /// </value>
        public string SecondaryName
        {
            get
            {
                // The stripped name is cached after the first read. If the result is empty, it is
                // recomputed on every read.
                if (!string.IsNullOrEmpty(_secondaryName))
                {
                    return _secondaryName;
                }

                _secondaryName = Name.StripCasinoName();

                return _secondaryName;
            }
        }

        /// <summary>
        ///     Gets the secondary display address.
        /// </summary>
        /// <value>
        ///     The display address.
        /// </value>
        public string DisplayAddress
        {
            // Address and Postcode joined with a comma, for example "1 High St, AB1 2CD".
            get { return string.Join(", ", Address, Postcode); }
        }

        /// <summary>
        ///     Gets a long format (19.32mi) description of the distance to this Casino
        /// </summary>
        /// <value>
        ///     The long format description.
        /// </value>
        public string LongDistance
        {
            get
            {
                if (Distance == null)
                {
                    return null;
                }

                // Up to two decimals, for example 19.3249 gives "19.32mi".
                return String.Format("{0:0.##}mi", Distance);
            }
        }

        /// <summary>
        ///     Gets a short format (19.3 mi) description of the distance to this Casino
        /// </summary>
        /// <value>
        ///     The long format description.
        /// </value>
        public string ShortDistance
        {
            get
            {
                if (Distance == null)
                {
                    return null;
                }

                // One decimal at most, followed by a space, for example 19.35 gives "19.4 mi".
                return String.Format("{0:0.#} mi", Distance);
            }
        }

        /// <summary>
        ///     Gets a limited format (19.3 mi) for distances
        /// </summary>
        /// <value>
        ///     The long format description.
        /// </value>
        public string LimitedDistance
        {
            get
            {
                if (Distance == null)
                {
                    return null;
                }

                // Distances of 1000 or more are shown as "999+mi".
                var result = "999+mi";

                if (Distance < 1000.0)
                {
                    var distanceText = String.Format("{0:0.#}", Distance);
                    // Values wider than three characters drop the decimal to keep the label short,
                    // for example 123.4 gives "123 mi" and 9.4 gives "9.4 mi".
                    distanceText = distanceText.Length > 3 ? String.Format("{0:0}", Distance) : distanceText;
                    distanceText = String.Format("{0} mi", distanceText);
                    result = distanceText;
                }

                return result;
            }
        }
        #endregion


        #region map properties
        private Position _position;

        /// <summary>
        ///     Gets or sets the position.
        /// </summary>
        /// <value>
        ///     The position.
        /// </value>
        public Position Position
        {
            get { return _position; }
            set
            {
                if (_position == value)
                {
                    return;
                }

                _position = value;
                RaisePropertyChanged();
            }
        }

        private double? _distance;

        /// <summary>
        ///     Gets or sets the distance.
        /// </summary>
        /// <value>
        ///     The distance.
        /// </value>
        public double? Distance
        {
            get { return _distance; }
            set
            {
                if (_distance == value)
                {
                    return;
                }

                _distance = value;
                // These computed properties all depend on Distance, so they are notified here as
                // well.
                RaisePropertyChanged("IsDistanceCalculated");
                RaisePropertyChanged("MapLocateVisible");
                RaisePropertyChanged("LongDistance");
                RaisePropertyChanged("ShortDistance");
                RaisePropertyChanged("LimitedDistance");
                RaisePropertyChanged();
            }
        }

        /// <summary>
        ///     Gets a value indicating whether this instance is distance calculated.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is distance calculated; otherwise, <c>false</c>.
        /// </value>
        public bool IsDistanceCalculated
        {
            get { return Distance != null; }
        }

        /// <summary>
        ///     Gets a value indicating whether [Map Locate is visible].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [Map Locate is visible]; otherwise, <c>false</c>.
        /// </value>
        public bool MapLocateVisible
        {
            get { return IsDistanceCalculated; }
        }

        private string _mapPinId;

        /// <summary>
        /// The pin identifier for this pin. Allows pins to be linked with Casinos
        /// </summary>
        public string MapPinId
        {
            get { return _mapPinId; }
            set
            {
                // Pin ids are compared ordinally, so a pin matches its casino only on an exact
                // match.
                if (string.Equals(_mapPinId, value, StringComparison.Ordinal))
                {
                    return;
                }

                _mapPinId = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        private int _index;

        /// <summary>
        /// The Sequential index number of the Casino  for display in list.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index
        {
            get { return _index; }
            set
            {
                if (_index == value)
                {
                    return;
                }

                _index = value;
                RaisePropertyChanged();
            }
        }
    }
}
