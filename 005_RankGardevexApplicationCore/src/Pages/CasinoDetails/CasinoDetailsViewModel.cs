using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Caching.Policies;
using Rank.Gardevex.Application.Core.Pages.CasinoGallery;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.CasinoDetails
{
    public class CasinoDetailsViewModel : ViewModelBase<CasinoDetailsPageParameter>
    {
        private CasinoDetail _casinoDetails;
        private FacilityItem[] _facilities;
        private FacilityItem[] _games;
        private string _eventAmountText;
        private bool _favourite;
        private CancellableCommand _closeCommand;
        private CancellableCommand _favouriteCommand;
        private CancellableCommand _viewMapCommand;
        private CancellableCommand _galleryCommand;

        public CasinoDetailsViewModel()
        {
            BackIcon = FontIcon.LeftArrow;
            ViewMapText = "View on map";
            GalleryText = "Gallery";
        }

        protected override string ReadyAnalyticsReport
        {
            get { return CasinoDetails != null ? string.Format("CasinosDetails.{0}", CasinoDetails.SecondaryName) : null; }
        }

        public string BackIcon { get; private set; }
        public string ViewMapText { get; private set; }
        public string GalleryText { get; private set; }

        public CasinoDetail CasinoDetails
        {
            get { return _casinoDetails; }
            set
            {
                if (_casinoDetails == value) return;
                _casinoDetails = value;
                RaisePropertyChanged();
                RaisePropertyChanged("GalleryVisible");
            }
        }

        public FacilityItem[] Facilities
        {
            get { return _facilities; }
            set
            {
                _facilities = value;
                RaisePropertyChanged();
            }
        }

        public FacilityItem[] Games
        {
            get { return _games; }
            set
            {
                _games = value;
                RaisePropertyChanged();
            }
        }

        public string EventAmountText
        {
            get { return _eventAmountText; }
            set
            {
                if (_eventAmountText == value) return;
                _eventAmountText = value;
                RaisePropertyChanged();
            }
        }

        public bool Favourite
        {
            get { return _favourite; }
            set
            {
                if (_favourite == value) return;
                _favourite = value;
                // The icon follows the favourite state.
                RaisePropertyChanged("FavouriteIcon");
                RaisePropertyChanged();
            }
        }

        public string FavouriteIcon
        {
            get { return Favourite ? FontIcon.Favourite : FontIcon.EmptyFavourite; }
        }

        public bool GalleryVisible
        {
            get { return CasinoDetails != null && CasinoDetails.GalleryPictures != null && CasinoDetails.GalleryPictures.Length > 0; }
        }

        public CancellableCommand CloseCommand
        {
            get { return _closeCommand; }
            set
            {
                if (_closeCommand == value) return;
                _closeCommand = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand FavouriteCommand
        {
            get { return _favouriteCommand; }
            set
            {
                if (_favouriteCommand == value) return;
                _favouriteCommand = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand ViewMapCommand
        {
            get { return _viewMapCommand; }
            set
            {
                if (_viewMapCommand == value) return;
                _viewMapCommand = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand GalleryCommand
        {
            get { return _galleryCommand; }
            set
            {
                if (_galleryCommand == value) return;
                _galleryCommand = value;
                RaisePropertyChanged();
            }
        }

        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);

            CasinoDetails = NavigationParameter.CasinoDetails;
            Facilities = (CasinoDetails.Facilities ?? new Dictionary<API.Contracts.Data.FacilityTypes, API.Contracts.Data.Facility>())
                .Select(f => FacilityItem.FromFacility(f.Key, f.Value)).ToArray();
            Games = (CasinoDetails.Games ?? new Dictionary<API.Contracts.Data.GameTypes, API.Contracts.Data.Game>())
                .Select(g => FacilityItem.FromGame(g.Key, g.Value)).ToArray();
            EventAmountText = string.Format(NavigationParameter.EventAmount == 1 ? "{0} event" : "{0} events", NavigationParameter.EventAmount);
            Favourite = NavigationParameter.CurrentCasino != null && NavigationParameter.CurrentCasino.Favourite;

            CloseCommand = Do(() => NavigationManager.Close(), true, false);
            FavouriteCommand = Do(ToggleFavourite);
            ViewMapCommand = Do(ViewMap);
            GalleryCommand = Do(ShowGallery);
        }

        public override void OnSubScribe()
        {
            base.OnSubScribe();
            // A picture of the gallery preview was tapped.
            PubSub.SubScribe<ViewGalleryImageMessage>(this, message => GalleryCommand.Execute(null));
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            PubSub.UnSubScribe<ViewGalleryImageMessage>(this);
        }

        /// <summary>
        /// Favourites are kept by casino Number in the "FavouriteCasinos" cache entry, with no
        /// expiry; the finder tabs reload them from there.
        /// </summary>
        private async Task ToggleFavourite()
        {
            var favouriteCasinos = await CacheService.Get("FavouriteCasinos", new List<int>(), RelativeCachePolicy.Infinite);
            if (!favouriteCasinos.Remove(CasinoDetails.Number))
            {
                favouriteCasinos.Add(CasinoDetails.Number);
            }
            await CacheService.Set("FavouriteCasinos", favouriteCasinos, RelativeCachePolicy.Infinite);

            Favourite = favouriteCasinos.Contains(CasinoDetails.Number);
            PubSub.Publish(new ReloadFavouriteCasinosMessage());
        }

        /// <summary>
        /// The finder's map shows under this page, so the page closes before the map is asked to
        /// focus the casino.
        /// </summary>
        private async Task ViewMap()
        {
            await NavigationManager.Close();
            PubSub.Publish(new ViewMapForCasinoDetailsMessage { CasinoId = CasinoDetails.Id });
        }

        private Task ShowGallery()
        {
            if (!GalleryVisible)
            {
                return Task.FromResult(true);
            }

            return NavigationManager.Show<CasinoGalleryPage>(new CasinoGalleryPageParameter
            {
                CasinoDetails = CasinoDetails,
                GalleryPictures = CasinoDetails.GalleryPictures
            });
        }
    }
}
