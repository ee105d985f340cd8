using System;
using Xamarin.Forms.Maps;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using System.Linq;
using System.Threading;
using Xamarin.Forms;
using System.Diagnostics.CodeAnalysis;
using Rank.Gardevex.Application.Core.Services;
using Position = Xamarin.Forms.Maps.Position;

namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Model
{
	/// <summary>
	/// Casino.
	/// </summary>
    public class Casino : Rank.API.Contracts.Data.Casino
    {
        private Command _focusCasinoCommand;
        private Command<SwipeCommandArgument> _favouriteSwipeCommand;
        private Command _viewCasinoDetailsCommand;
        private Command _unFavouriteCommand;
        private Command _undoDeletionCommand;
        private Boolean _unFavouriteOpen;
        private Boolean _unFavouriting;
        private CancellationTokenSource _unFavouritingTokenSource;
        private Boolean _favourite;
        private string _secondaryName;
        private Position _position;
        private Double? _distance;
        private String _mapPinId;
        private Int32 _index;

	    /// <summary>
	    /// Initializes a new instance of the <see cref="Casino"/> class.
	    /// </summary>
	    public Casino()
	    {
	    }

	    /// <summary>
	    /// Gets a value indicating whether distance to the casino is calculated.
	    /// </summary>
	    /// <value><c>true</c> if distance to the casino is calculated; otherwise, <c>false</c>.</value>
	    public bool IsDistanceCalculated
	    {
	        // A casino with no Distance has no location-based figure, and the map locate option
	        // below depends on this.
	        get { return this.Distance.HasValue; }
	    }

	    /// <summary>
	    /// Gets a value indicating whether map locate feature is visible.
	    /// </summary>
	    /// <value><c>true</c> if map locate feature is visible; otherwise, <c>false</c>.</value>
	    public bool MapLocateVisible
	    {
	        get { return this.IsDistanceCalculated; }
	    }

	    /// <summary>
	    /// Gets or sets the focus casino command.
	    /// </summary>
	    /// <value>The focus casino command.</value>
	    public Command FocusCasinoCommand
	    {
	        get { return _focusCasinoCommand; }
	        set
	        {
	            if (_focusCasinoCommand == value)
	                return;

	            _focusCasinoCommand = value;
	            RaisePropertyChanged("FocusCasinoCommand");
	        }
	    }

	    /// <summary>
	    /// Gets or sets the favourite swipe command.
	    /// </summary>
	    /// <value>The favourite swipe command.</value>
	    public Command<SwipeCommandArgument> FavouriteSwipeCommand
	    {
	        get { return _favouriteSwipeCommand; }
	        set
	        {
	            if (_favouriteSwipeCommand == value)
	                return;

	            _favouriteSwipeCommand = value;
	            RaisePropertyChanged("FavouriteSwipeCommand");
	        }
	    }

	    /// <summary>
	    /// Gets or sets the view casino details command.
	    /// </summary>
	    /// <value>The view casino details command.</value>
	    public Command ViewCasinoDetailsCommand
	    {
	        get { return _viewCasinoDetailsCommand; }
	        set
	        {
	            if (_viewCasinoDetailsCommand == value)
	                return;

	            _viewCasinoDetailsCommand = value;
	            RaisePropertyChanged("ViewCasinoDetailsCommand");
	        }
	    }

	    /// <summary>
	    /// Gets or sets the un favouriting command.
	    /// </summary>
	    /// <value>The un favouriting command.</value>
	    public Command UnFavouritingCommand
	    {
	        get { return _unFavouriteCommand; }
	        set
	        {
	            if (_unFavouriteCommand == value)
	                return;

	            _unFavouriteCommand = value;
	            RaisePropertyChanged("UnFavouritingCommand");
	        }
	    }

	    /// <summary>
	    /// Gets or sets the undo deletion command.
	    /// </summary>
	    /// <value>The undo deletion command.</value>
	    public Command UndoDeletionCommand
	    {
	        get { return _undoDeletionCommand; }
	        set
	        {
	            if (_undoDeletionCommand == value)
	                return;

	            _undoDeletionCommand = value;
	            RaisePropertyChanged("UndoDeletionCommand");
	        }
	    }

	    /// <summary>
	    /// Gets or sets a value indicating whether un favourite option opened.
	    /// </summary>
	    /// <value><c>true</c> if un favourite opened; otherwise, <c>false</c>.</value>
	    public Boolean UnFavouriteOpen
	    {
	        get { return _unFavouriteOpen; }
	        set
	        {
	            if (_unFavouriteOpen == value)
	                return;

	            _unFavouriteOpen = value;
	            RaisePropertyChanged("UnFavouriteOpen");
	        }
	    }

	    /// <summary>
	    /// Converts the API position into the map library's Position, keeping latitude and
	    /// longitude.
	    /// </summary>
	    private static Position MapPosition(Rank.API.Contracts.Data.Position src)
	    {
	        return new Position(src.Latitude, src.Longitude);
	    }

	    /// <summary>
	    /// Gets or sets a value indicating whether un favouriring in progress.
	    /// </summary>
	    /// <value><c>true</c> if un favouriting; otherwise, <c>false</c>.</value>
	    public Boolean UnFavouriting
	    {
	        get { return _unFavouriting; }
	        set
	        {
	            if (_unFavouriting == value)
	                return;

	            _unFavouriting = value;
	            RaisePropertyChanged("UnFavouriting");
	        }
	    }

	    /// <summary>
	    /// Gets or sets the un favouriting token source.
	    /// </summary>
	    /// <value>The un favouriting token source.</value>
	    public CancellationTokenSource UnFavouritingTokenSource
	    {
	        get { return _unFavouritingTokenSource; }
	        set
	        {
	            if (_unFavouritingTokenSource == value)
	                return;

	            _unFavouritingTokenSource = value;
	            RaisePropertyChanged("UnFavouritingTokenSource");
	        }
	    }

	    /// <summary>
	    /// Froms the casino.
	    /// </summary>
	    /// <returns>The casino.</returns>
	    /// <param name="pubsub">Pubsub.</param>
	    /// <param name="cache">Cache.</param>
	    /// <param name="casino">Casino.</param>
	    public static Casino FromCasino(IPubSub pubsub, ICacheService cache, Rank.API.Contracts.Data.Casino casino)
	    {
	        // Only these fields are copied from the API object. Favourite, Distance, MapPinId,
	        // Index and the other commands start at their defaults.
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
	            RegionName = casino.RegionName,
	        };

	        result.ViewCasinoDetailsCommand = new Command(() =>
	        {
	            // The details message carries Number as CasinoId, not Id. The keyboard is
	            // dismissed after the details request.
	            pubsub.Publish(new ViewCasinoDetailsMessage { CasinoId = result.Number });
	            pubsub.Publish(new DismissKeyboardMessage());
	        });

	        return result;
	    }

	    /// <summary>
	    /// Gets the absolute image source.
	    /// </summary>
	    /// <value>The absolute image source.</value>
        [SuppressMessage("Microsoft.Security", "CA2301:EmbeddableTypesInContainersRule", MessageId = "System.Uri", Justification = "Does not apply.")]
        [SuppressMessage("Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Does not apply.")]
        public String AbsoluteImageSource
	    {
	        get
	        {
	            // A high-resolution display gets the Normal images and any other display gets
	            // Compressed.
	            ImageResolutions expectedResolution = Theme.Current.HasHighResolutionDisplay
	                ? ImageResolutions.High
	                : ImageResolutions.Low;
	            // Returns null when no image has the wanted resolution. A relative Href is
	            // resolved against MediaBaseUrl.
	            MediaLink link = ListImageUrl.FirstOrDefault(u => u.Resolution == expectedResolution);
	            return null == link ? null : new Uri(new Uri(ApplicationSettings.MediaBaseUrl), link.Href).AbsoluteUri;
	        }
	    }

		/// <summary>
		/// Gets or sets a value indicating whether this
		/// <see cref="Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Model.Casino"/>
		/// favourite.
		/// </summary>
		/// <value><c>true</c> if favourite; otherwise, <c>false</c>.</value>
	    public Boolean Favourite
	    {
	        get { return _favourite; }
	        set
	        {
	            if (_favourite == value)
	                return;

	            _favourite = value;
	            RaisePropertyChanged("Favourite");
	        }
	    }

		/// <summary>
		/// Gets the name of the secondary casino.
		/// </summary>
		/// <value>The secondary name.</value>
        [SuppressMessage("Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Should have no meaning to take into an account.")]
	    public String SecondaryName
	    {
	        get
	        {
	            // The stripped name is cached after the first read. An empty result is not cached,
	            // so it is recomputed on every read.
	            if (!string.IsNullOrEmpty(_secondaryName))
	                return _secondaryName;

	            _secondaryName = this.Name.StripCasinoName();
	            return _secondaryName;
	        }
	    }

	    /// <summary>
	    /// Gets the display address.
	    /// </summary>
	    /// <value>The display address.</value>
	    public String DisplayAddress
	    {
	        // The address and postcode are joined with ", ", so "1 High St" and "AB1 2CD" give "1
	        // High St, AB1 2CD". A null part becomes empty, which leaves a trailing or leading ",
	        // ".
	        get { return string.Join(", ", this.Address, this.Postcode); }
	    }

		/// <summary>
		/// Gets the long distance /miles.
		/// </summary>
		/// <value>The long distance in miles.</value>
	    public String LongDistance
	    {
	        // Uses up to two decimals with no space, so 3.456 gives "3.46mi" and 3.0 gives "3mi".
	        get { return Distance.HasValue ? String.Format("{0:0.##}mi", Distance) : null; }
	    }

	    /// <summary>
	    /// Gets the short distance.
	    /// </summary>
	    /// <value>The short distance.</value>
	    public String ShortDistance
	    {
	        // Uses one decimal with a space, so 3.456 gives "3.5 mi".
	        get { return Distance.HasValue ? String.Format("{0:0.#} mi", Distance) : null; }
	    }

	    /// <summary>
	    /// Gets the limited distance.
	    /// </summary>
	    /// <value>The limited distance.</value>
	    public String LimitedDistance
	    {
	        get
	        {
	            if (!Distance.HasValue)
	                return null;

	            const String res = "999+mi";
	            // Anything at or above 1000 shows the cap "999+mi".
	            if (Distance >= 1000)
	                return res;

	            var val = String.Format("{0:0.#}", Distance);
	            // When the one-decimal text is longer than three characters, the decimal is
	            // dropped. 12.34 gives "12.3 mi", 123.4 gives "123 mi", and 999.96 rounds to "1000
	            // mi". The separator follows the current culture.
	            val = val.Length > 3 ? String.Format("{0:0}", Distance) : val;
	            val = String.Format("{0} mi", val);
	            return val;
	        }
	    }

	    /// <summary>
	    /// Gets or sets the position.
	    /// </summary>
	    /// <value>The position.</value>
	    public Position Position
	    {
	        get { return _position; }
	        set
	        {
	            // Repeated identical positions do not raise a change.
	            if (_position == value)
	                return;

	            _position = value;
	            RaisePropertyChanged("Position");
	        }
	    }

	    /// <summary>
	    /// Gets or sets the distance.
	    /// </summary>
	    /// <value>The distance.</value>
	    public Double? Distance
	    {
	        get { return _distance; }
	        set
	        {
	            if (_distance == value)
	                return;

	            _distance = value;
	            // Every property derived from Distance is raised here as well, so bound distance
	            // text and locate visibility refresh together.
	            RaisePropertyChanged("IsDistanceCalculated");
	            RaisePropertyChanged("MapLocateVisible");
	            RaisePropertyChanged("LongDistance");
	            RaisePropertyChanged("ShortDistance");
	            RaisePropertyChanged("LimitedDistance");
	            RaisePropertyChanged("Distance");
	        }
	    }

	    /// <summary>
	    /// Gets or sets the map pin identifier.
	    /// </summary>
	    /// <value>The map pin identifier.</value>
	    public String MapPinId
	    {
	        get { return _mapPinId; }
	        set
	        {
	            if (String.Equals(_mapPinId, value, StringComparison.Ordinal))
	                return;

	            _mapPinId = value;
	            RaisePropertyChanged("MapPinId");
	        }
	    }

	    /// <summary>
	    /// Gets or sets the index.
	    /// </summary>
	    /// <value>The index.</value>
	    public Int32 Index
	    {
	        get { return _index; }
	        set
	        {
	            if (_index == value)
	                return;

	            _index = value;
	            RaisePropertyChanged("Index");
	        }
	    }
	}
}
