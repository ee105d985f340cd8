namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages
{
	using Model;
	using PubSub;
	using Rank.Gardevex.Application.Core.Caching;
	using Rank.Gardevex.Application.Core.Caching.Policies;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Threading.Tasks;
	using Support;
	using ViewModels;
	using Xamarin.Forms;

	/// <summary>
	/// The base view-model for finder tab page.
	/// </summary>
	public abstract class FinderTabViewModelBase : TabViewModelBase<CasinoFinderViewModel>
	{
		private Size _listSize;
		private double _listRowHeight;
		private string _pageTitle;
		private readonly object _favouriteCasinosSync = new object();
		private ObservableCollection<int> _favouriteCasinos;
		private Casino[] _casinos;
		private ObservableCollection<Casino> _listCasinos;
		private bool _searchNoCasinosFoundVisible;
		private bool _noFavouritesVisible;

		/// <summary>
		/// Initializes a new instance of the <see cref="FinderTabViewModelBase" /> class.
		/// </summary>
		protected FinderTabViewModelBase()
		{
			this.ListCasinos = new ObservableCollection<Casino>();
		}

		/// <summary>
		/// Gets or sets size of list.
		/// </summary>
		public Size ListSize
		{
			get
			{
				return this._listSize;
			}

			set
			{
				if (this._listSize == value)
					return;

				this._listSize = value;
				this.RaisePropertyChanged("ListSize");
			}
		}

		/// <summary>
		/// Gets or sets height of list item.
		/// </summary>
		public double ListRowHeight
		{
			get
			{
				return this._listRowHeight;
			}
			set
			{
				if (this._listRowHeight == value)
					return;

				this._listRowHeight = value;
				this.RaisePropertyChanged("ListRowHeight");
			}
		}

		/// <summary>
		/// Gets or sets title of the page.
		/// </summary>
		public string PageTitle
		{
			get
			{
				return this._pageTitle;
			}
			set
			{
				if (string.Equals(this._pageTitle, value, StringComparison.Ordinal))
					return;

				this._pageTitle = value;
				this.RaisePropertyChanged("PageTitle");
			}
		}

		/// <summary>
		/// Called when the page appears.
		/// </summary>
		public override void OnAppear()
		{
			base.OnAppear();
			this.ReloadFavouriteCasinos().ContinueWith(t => Device.BeginInvokeOnMainThread(RecalculateList));

			this.ReloadFavouriteCasinos().ContinueWith(t => FilterCasinos());
		}

		/// <summary>
		/// Called when the tab is selected through the UI.
		/// </summary>
		public override void OnTabSelected()
		{
			base.OnTabSelected();
			// The segmented control does not write the segment picked back, so the tab shown sets it.
			this.Root.SelectedSegmentIndex = this.TabIndex;
			this.ReloadFavouriteCasinos().ContinueWith(t => Device.BeginInvokeOnMainThread(RecalculateList));
			this.ReloadFavouriteCasinos().ContinueWith(t => FilterCasinos());
		}

		/// <summary>
		/// Called to subscribe to the required messages.
		/// </summary>
		public override void OnSubScribe()
		{
			base.OnSubScribe();

			this.PubSub.SubScribe<CasinoUnFavouritedMessage>(this, message =>
			{
				this.ReloadFavouriteCasinos();
			});

			this.PubSub.SubScribe<ReloadFavouriteCasinosMessage>(this, message =>
			{
				this.ReloadFavouriteCasinos();
			});

			this.PubSub.SubScribe<SearchDoneMessage>(this, message =>
			{
				this.RecalculateList();
			});
		}

		/// <summary>
		/// Called to when this item is being destroyed.
		/// </summary>
		public override void OnDestroy()
		{
			base.OnDestroy();

			this.PubSub.UnSubScribe<ReloadFavouriteCasinosMessage>(this);
			this.PubSub.UnSubScribe<CasinoUnFavouritedMessage>(this);
		}

		/// <summary>
		/// Gets or sets the array of favourite casino numbers.
		/// </summary>
		public ObservableCollection<int> FavouriteCasinos
		{
			get
			{
				return this._favouriteCasinos;
			}

			set
			{
				if (this._favouriteCasinos == value)
					return;

				this._favouriteCasinos = value;
				this.RaisePropertyChanged("FavouriteCasinos");
			}
		}

		/// <summary>
		/// Reloads the favourite casinos.
		/// </summary>
		public virtual async Task ReloadFavouriteCasinos()
		{
			// Does nothing until Initialize has filled Casinos.
			if (this.Casinos != null)
			{
				// An empty list is the default when nothing is cached, which leaves every casino
				// unfavourited.
				var favouriteCasinoNumbers = await this.CacheService.Get(CacheKeys.FavouriteCasinos, new List<int>(), RelativeCachePolicy.Infinite);
				// Replacing the favourites collection and updating the flags happen under one lock
				// so calls running at the same time do not interleave.
				lock (this._favouriteCasinosSync)
				{
					this.FavouriteCasinos = this.ConvertToObserveCol(favouriteCasinoNumbers);
					foreach (var casino in this.Casinos)
					{
						// Clears any in-progress unfavourite state on every reload.
						casino.UnFavouriteOpen = false;
						casino.UnFavouriting = false;
						// A casino is a favourite when its Number appears in the cached favourite
						// numbers.
						casino.Favourite = this.FavouriteCasinos.Any(c => c == casino.Number);
					}
				}
			}
		}

		/// <summary>
		/// Gets the array of all casinos.
		/// </summary>
		public Casino[] Casinos
		{
			get
			{
				return this._casinos;
			}
			private set
			{
				this._casinos = value;
				this.RaisePropertyChanged("Casinos");
			}
		}

		/// <summary>
		/// Gets or sets the list of casinos.
		/// </summary>
		public ObservableCollection<Casino> ListCasinos
		{
			get
			{
				return this._listCasinos;
			}

			set
			{
				if (this._listCasinos == value)
					return;

				this._listCasinos = value;
				this.RaisePropertyChanged("ListCasinos");
			}
		}

		/// <summary>
		/// Checks the specified casino fits the current seach criteria.
		/// </summary>
		/// <param name="casino">The casino.</param>
		/// <returns><c>true</c> if it fits; otherwise <c>false</c>.</returns>
		public virtual bool MatchCasino(Casino casino)
		{
			var isMatch = true;

			if (!string.IsNullOrEmpty(this.Root.SearchText))
			{
				// Lowercases both sides so matching ignores case; a casino matches if its
				// secondary name, town or postcode contains all the words, and a null field never
				// matches.
				var matchSecondaryName = casino.SecondaryName != null && casino.SecondaryName
					.ToLower().AllWordsContained(this.Root.SearchText.ToLower());

				var matchTown = casino.Town != null && casino.Town
					.ToLower().AllWordsContained(this.Root.SearchText.ToLower());

				var matchPostcode = casino.Postcode != null && casino.Postcode
					.ToLower().AllWordsContained(this.Root.SearchText.ToLower());

				isMatch = matchSecondaryName || matchTown || matchPostcode;
			}

			return isMatch;
		}

		/// <summary>
		/// Initializes this instance.
		/// </summary>
		public override async Task Initialize()
		{
			await base.Initialize();
			if (this.Root.AllCasinos != null)
			{
				// Takes a snapshot of AllCasinos as an array; later changes to AllCasinos are not
				// seen here.
				this.Casinos = this.Root.AllCasinos.ToArray();
				// Favourites are applied before the row height is set.
				await ReloadFavouriteCasinos();

				this.ListRowHeight = MapTabPage.ListItemHeight;
			}
		}

		/// <summary>
		/// Filters the casinos.
		/// </summary>
		public void FilterCasinos()
		{
			if (this.Casinos == null)
				return;

			// Returns early, leaving the current list untouched, when the search text extends a
			// prefix that already matched nothing, so typing more letters after a failed search
			// does no filtering work.
			if (!string.IsNullOrEmpty(this.Root.LastFailedSearchPrefix) && !string.IsNullOrEmpty(this.Root.SearchText) && this.Root.SearchText.StartsWith(this.Root.LastFailedSearchPrefix))
				return;

			var matches = this.Casinos.Where(this.MatchCasino);

			// Records the failing text for the early return above; any match clears it so the next
			// search always filters.
			if (!matches.Any())
				this.Root.LastFailedSearchPrefix = this.Root.SearchText;
			else
				this.Root.LastFailedSearchPrefix = null;

			// Orders by distance when geolocation is available, otherwise alphabetically by
			// secondary name.
			matches = this.Root.IsGeolocationAvailable ? matches.OrderBy(c => c.Distance) : matches.OrderBy(c => c.SecondaryName);

			var counter = 1;
			var list = new ObservableCollection<Casino>();
			foreach (var cm in matches)
			{
				// Index is 1-based and follows the sorted order; it is assigned before favourites
				// are moved, so a moved favourite keeps its sorted position number.
				cm.Index = counter++;
				list.Add(cm);
			}
			// Paired with the decrease inside the main-thread callback; that callback must run for
			// the indicator count to return to its previous value.
			IncreaseActivityIndicatorReference();
			// The new list is published after a 200 ms delay, and on the main thread because
			// ListCasinos and the sizes derived from it are bound to the UI.
			Task.Delay(200).ContinueWith(t =>
			{
				Device.BeginInvokeOnMainThread(() =>
				{
					// Favourites go to the top only when the user is not searching or the search
					// text is empty.
					if (!this.Root.Searching || this.Root.SearchText == "")
					{
						this.ShowFavourites(this.Casinos, ref list);
					}
					// Sets the list before RecalculateList, which sizes from ListCasinos.Count.
					this.ListCasinos = list;
					this.RecalculateList();
					DecreaseActivityIndicatorReference();

				});
			});



		}

		/// <summary>
		/// Convert list to observable collection.
		/// </summary>
		/// <param name="convert">The list.</param>
		/// <returns></returns>
		ObservableCollection<int> ConvertToObserveCol(List<int> convert)
		{
			var observeCol = new ObservableCollection<int>();
			foreach (var x in convert)
			{
				observeCol.Add(x);
			}

			return observeCol;
		}

		/// <summary>
		/// Moves the favourite casinos to the top of the list.
		/// </summary>
		/// <param name="casinos">The casinos.</param>
		/// <param name="list"></param>
		private void ShowFavourites(Casino[] casinos, ref ObservableCollection<Casino> list)
		{
			foreach (var casino in this.Casinos)
			{
				if (casino.Favourite)
				{
					if (list.Contains(casino))
					{
						list.Remove(casino);
					}
					// Each favourite is inserted at index 0, so favourites end up in reverse of
					// their order in Casinos: favourites A then B give B, A at the top. A
					// favourite that did not match is still inserted.
					list.Insert(0, casino);
				}
			}
		}

		/// <summary>
		/// Recalculates the size, visibility of list.
		/// </summary>
		protected void RecalculateList()
		{
			double screenWidth = 0f;
			var itemCount = this.ListCasinos.Count;

			// Shows "no casinos found" only for a non-empty search with no items.
			this.SearchNoCasinosFoundVisible = !string.IsNullOrEmpty(this.Root.SearchText) && this.Root.Searching && itemCount == 0;
			// The two messages are exclusive; "no favourites" shows only when segment 2 is
			// selected and the list is empty.
			this.NoFavouritesVisible = !this.SearchNoCasinosFoundVisible && this.Root.SelectedSegmentIndex == 2 && itemCount == 0;

			if (this.Theme != null)
			{
				screenWidth = this.Theme.ScreenSize.Width;
			}

			// Height is rows times row height: 5 casinos at 80 gives 400. Width stays 0 when there
			// is no theme.
			this.ListSize = new Size(screenWidth, itemCount * this.ListRowHeight);
		}

		/// <summary>
		/// Gets or sets whether the 'No casinos found' must be shown.
		/// </summary>
		public bool SearchNoCasinosFoundVisible
		{
			get
			{
				return this._searchNoCasinosFoundVisible;
			}
			set
			{
				if (this._searchNoCasinosFoundVisible == value)
					return;

				this._searchNoCasinosFoundVisible = value;
				this.RaisePropertyChanged("SearchNoCasinosFoundVisible");
			}
		}

		/// <summary>
		/// Gets or sets whether the 'No favourites' message must be shown.
		/// </summary>
		public bool NoFavouritesVisible
		{
			get
			{
				return this._noFavouritesVisible;
			}
			set
			{
				if (this._noFavouritesVisible == value)
					return;

				this._noFavouritesVisible = value;
				this.RaisePropertyChanged("NoFavouritesVisible");
			}
		}
	}
}
