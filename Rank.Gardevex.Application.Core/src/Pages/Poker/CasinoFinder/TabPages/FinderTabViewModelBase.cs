/*
 * Builds the casino list shown by a finder tab. The casino list is copied from Root in Initialize,
 * each casino is marked as a favourite or not using a cached list of numbers, the list is filtered
 * by Root.SearchText, sorted and numbered, and then published as ListCasinos with a matching
 * ListSize for the view. Initialize must run first, because Casinos is set only there and both
 * ReloadFavouriteCasinos and FilterCasinos return early while it is null. Appearing, selecting the
 * tab and the subscribed messages reload favourites or resize the list, and that work is moved
 * onto the main thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Model;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.TabPages
{
	public abstract class FinderTabViewModelBase : TabViewModelBase<CasinoFinderViewModel>
	{
		protected FinderTabViewModelBase()
		{
			ListCasinos = new ObservableCollection<Casino>();
		}

		Size listSize;

		public Size ListSize
		{
			get
			{
				return listSize;
			}
			set
			{
				if (listSize == value) return;
				listSize = value;
				RaisePropertyChanged("ListSize");
			}
		}

		double _listRowHeight;
		public double ListRowHeight
		{
			get { return _listRowHeight; }
			set
			{
			    if (_listRowHeight == value) return;
			    _listRowHeight = value;
			    RaisePropertyChanged("ListRowHeight");
			}
		}

	    string _pageTitle;
		public string PageTitle
		{
		    get { return _pageTitle; }
		    set
		    {
		        // The comparison ignores case, so a new title that differs only in letter case is
		        // not stored and raises no change.
		        if (string.Equals(_pageTitle, value, StringComparison.OrdinalIgnoreCase)) return;
		        _pageTitle = value;
                RaisePropertyChanged("PageTitle");
		    }
		}

        public override void OnAppear()
        {
            base.OnAppear();
            // The continuation runs off the UI thread and runs whether the reload succeeded or
            // not, so RecalculateList is posted to the main thread because it sets bound
            // properties.
            ReloadFavouriteCasinos().ContinueWith(t =>
            {
                Device.BeginInvokeOnMainThread(RecalculateList);
            });
        }

        public override void OnTabSelected()
        {
            base.OnTabSelected();

            ReloadFavouriteCasinos().ContinueWith(t =>
            {
                Device.BeginInvokeOnMainThread(RecalculateList);
            });
        }

        public override void OnSubScribe()
        {
            base.OnSubScribe();

            this.PubSub.SubScribe<CasinoUnFavouritedMessage>(this,(message => ReloadFavouriteCasinos()));
            this.PubSub.SubScribe<ReloadFavouriteCasinosMessage>(this, (message => ReloadFavouriteCasinos()));
            this.PubSub.SubScribe<SearchDoneMessage>(this, message =>
            {
                RecalculateList();
            });
        }

        public override void OnDestroy()
		{
            base.OnDestroy();

            this.PubSub.UnSubScribe<ReloadFavouriteCasinosMessage>(this);
            this.PubSub.UnSubScribe<CasinoUnFavouritedMessage>(this);
		}

	    readonly object _favouriteCasinosSync = new object();

		ObservableCollection<int> _favouriteCasinos;
		public ObservableCollection<int> FavouriteCasinos
		{
			get { return _favouriteCasinos; }
			set
			{
			    if (_favouriteCasinos == value) return;
			    _favouriteCasinos = value;
			    RaisePropertyChanged("FavouriteCasinos");
			}
		}

		public virtual async Task ReloadFavouriteCasinos()
		{
			// Casinos is still null before Initialize has copied Root.AllCasinos.
			if (Casinos == null) return;

		    // An empty list is supplied as the default value for the cache lookup.
		    var favs = await CacheService.Get<List<int>>(
		        CacheKeys.FavouriteCasinos,
		        new List<int>());

		    // Appearing, tab selection and two message types can all start reloads, so the lock
		    // stops overlapping reloads from interleaving the per-casino flag updates.
		    lock (_favouriteCasinosSync)
		    {
		        FavouriteCasinos = ConvertToObserveCol(favs);
                foreach (var casino in Casinos)
                {
                    casino.UnFavouriteOpen = false;
                    casino.UnFavouriting = false;
                    // For example, with cached favourites [3, 7], the casino whose Number is 7
                    // gets Favourite true and the casino numbered 5 gets false.
                    casino.Favourite = FavouriteCasinos.Any(c => c == casino.Number);
                }
		    }
		}

		Casino[] _casinos;
		public Casino[] Casinos
		{
			get { return _casinos; }
			private set
			{
				_casinos = value;
				RaisePropertyChanged("Casinos");
			}
		}

		ObservableCollection<Casino> _listCasinos;
		public ObservableCollection<Casino> ListCasinos
		{
		    get { return _listCasinos; }
		    set
		    {
		        if (_listCasinos == value) return;
		        _listCasinos = value;
		        RaisePropertyChanged("ListCasinos");
		    }
		}

		public virtual bool MatchCasino(Casino casino)
		{
            var matchSearch = true;
            // An empty search matches every casino. Otherwise, a casino matches when its name,
            // town or postcode matches, with both sides lowercased, and a null field counts as no
            // match.
            if (!string.IsNullOrEmpty(Root.SearchText))
            {
                var nameMatch = casino.SecondaryName != null && casino.SecondaryName.ToLower().AllWordsContained(Root.SearchText.ToLower());
                var townMatch = casino.Town != null && casino.Town.ToLower().AllWordsContained(Root.SearchText.ToLower());
                var postCodeMatch = casino.Postcode != null && casino.Postcode.ToLower().AllWordsContained(Root.SearchText.ToLower());

                matchSearch = nameMatch || townMatch || postCodeMatch;
            }
		    return matchSearch;
		}

		public override async Task Initialize()
		{
			await base.Initialize();

			if (Root.AllCasinos == null) return;

			Casinos = Root.AllCasinos.ToArray();

			await ReloadFavouriteCasinos();

		    ListRowHeight = MapTabPage.ListItemHeight;

		    FilterCasinos();
		}

		public void FilterCasinos()
		{
			// If an earlier search matched nothing, any longer search that starts with that text
			// is skipped and the displayed list is left as it is.
			if (Casinos == null ||
				(!string.IsNullOrEmpty(Root.LastFailedSearchPrefix) && !string.IsNullOrEmpty(Root.SearchText) && Root.SearchText.StartsWith(Root.LastFailedSearchPrefix)))
				return;

			var filteredCasinos = Casinos.Where(MatchCasino);
			if (!filteredCasinos.Any())
			{
				// The search that found nothing is remembered for the prefix shortcut above, and
				// any successful search clears it.
				Root.LastFailedSearchPrefix = Root.SearchText;
			}
			else
			{
				Root.LastFailedSearchPrefix = null;
			}

			// Casinos are sorted by distance when geolocation is available and by name otherwise.
			filteredCasinos = Root.IsGeolocationAvailable
								  ? filteredCasinos.OrderBy(c => c.Distance)
								  : filteredCasinos.OrderBy(c => c.SecondaryName);

			// Positions start at 1, so the first three sorted casinos get Index 1, 2 and 3.
			// Favourites moved up later keep these numbers.
			int index = 1;
			var list = new ObservableCollection<Casino>();
			foreach (var casino in filteredCasinos)
			{
				casino.Index = index++;
				list.Add(casino);
			}

            // This call is paired with the decrease inside the delayed callback, so the indicator
            // stays on until the new list is published.
            IncreaseActivityIndicatorReference();

		    Task.Delay(200).ContinueWith(t =>
		    {
		        Device.BeginInvokeOnMainThread(() =>
		        {
		            if (!Root.Searching || Root.SearchText == "")
		            {
		                // Favourites are pinned to the top only when no search is running or the
		                // search text is empty.
		                ShowFavourites(Casinos, ref list);
		            }

		            ListCasinos = list;

		            RecalculateList();

		            DecreaseActivityIndicatorReference();
		        });
		    });
		}

		ObservableCollection<int> ConvertToObserveCol(List<int> convert)
		{
			var obs = new ObservableCollection<int>();
			foreach (var c in convert) obs.Add(c);
			return obs;
		}

		/// <summary>
		/// The casinos are walked in array order and each favourite is inserted at position 0, so
		/// if A comes before B the list starts B, A. A favourite that was filtered out is added
		/// back.
		/// </summary>
		void ShowFavourites(Casino[] casinos, ref ObservableCollection<Casino> list)
		{
			foreach (var c in Casinos)
			{
				if (c.Favourite)
				{
					if (list.Contains(c)) list.Remove(c);
					list.Insert(0, c);
				}
			}
		}


		protected void RecalculateList()
		{
			var rows = ListCasinos.Count;
		    var screenWidth = 0d;

            // The "no results" message is shown only for a non-empty search that leaves no rows.
            SearchNoCasinosFoundVisible = !string.IsNullOrEmpty(Root.SearchText) && rows == 0; 
            // The "no favourites" message is shown only on segment 2 with an empty list, and only
            // when the search message is hidden.
            NoFavouritesVisible = !SearchNoCasinosFoundVisible  && Root.SelectedSegmentIndex == 2 && rows == 0;

            if (Theme != null)
            {
                screenWidth = Theme.ScreenSize.Width;
            }
		    
			// For example, 4 rows at 202.5 give a height of 810. The width stays 0 when no Theme
			// is available.
			ListSize = new Size(screenWidth, (rows) * ListRowHeight);
		}

		bool _noSearchCasinosVisible;

		public bool SearchNoCasinosFoundVisible
		{
			get { return _noSearchCasinosVisible; }
			set
			{
			    if (_noSearchCasinosVisible == value) return;
			    _noSearchCasinosVisible = value;
			    RaisePropertyChanged("SearchNoCasinosFoundVisible");
			}
		}

        bool _noFavouritesVisible;
	    public bool NoFavouritesVisible
        {
            get { return _noFavouritesVisible; }
            set
            {
                if (_noFavouritesVisible == value) return;
                _noFavouritesVisible = value;
                RaisePropertyChanged("NoFavouritesVisible");
            }
        }
	}
}
