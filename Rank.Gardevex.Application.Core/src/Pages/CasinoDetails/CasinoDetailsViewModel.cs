/*
 * Shows one casino's details from the navigation parameter and lets the user toggle it as a
 * favourite, view it on the map, or open its gallery, packages or a social network page. Commands
 * are made in the constructor but read CasinoDetails only when run, so they depend on Initialize
 * having set it. Initialize fills facilities, games, the event count text and the favourite state,
 * then awaits the packages. The CasinoDetails and Packages setters also raise the computed
 * visibility properties built from them, and the gallery tap message is subscribed in OnSubScribe
 * and dropped in OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Caching;
using Rank.Gardevex.Application.Core.Caching.Policies;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.CasinoGallery;
using Rank.Gardevex.Application.Core.Pages.PackageExperience;
using Rank.Gardevex.Application.Core.Pages.SocialNetworking;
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
        private List<Packages> _packages;

        public CasinoDetailsViewModel()
        {
            BackIcon = FontIcon.LeftArrow;
            ViewMapText = "View on map";
            GalleryText = "Gallery";
            PackagesText = "Experience Packages";
            CloseCommand = Do(() => NavigationManager.Close(), true, false);
            FavouriteCommand = Do(ToggleFavourite);
            ViewMapCommand = Do(ViewMap);
            GalleryCommand = Do(ShowGallery);
            PackagesCommand = Do(ShowPackages);
            // Both lambdas read CasinoDetails when executed, not here where it is still null;
            // FacebookVisible and TwitterVisible check the same URLs for null and empty before the
            // buttons show.
            FacebookCommand = Do(() => ShowSocialNetwork(SocialNetwork.Facebook, CasinoDetails.SocialNetworkLinks.FacebookUrl));
            TwitterCommand = Do(() => ShowSocialNetwork(SocialNetwork.Twitter, CasinoDetails.SocialNetworkLinks.TwitterUrl));
        }

        protected override string ReadyAnalyticsReport
        {
            // Null until CasinoDetails is set; a SecondaryName of X gives "CasinosDetails.X".
            get { return CasinoDetails != null ? string.Format("CasinosDetails.{0}", CasinoDetails.SecondaryName) : null; }
        }

        public string BackIcon { get; private set; }
        public string ViewMapText { get; private set; }
        public string GalleryText { get; private set; }
        public string PackagesText { get; private set; }
        public CancellableCommand CloseCommand { get; private set; }
        public CancellableCommand FavouriteCommand { get; private set; }
        public CancellableCommand ViewMapCommand { get; private set; }
        public CancellableCommand GalleryCommand { get; private set; }
        public CancellableCommand PackagesCommand { get; private set; }
        public CancellableCommand FacebookCommand { get; private set; }
        public CancellableCommand TwitterCommand { get; private set; }

        public CasinoDetail CasinoDetails
        {
            get { return _casinoDetails; }
            set
            {
                // Reference comparison: setting the same object again raises nothing, so the three
                // visibility properties computed from it refresh only when a different object
                // arrives.
                if (_casinoDetails == value) return;
                _casinoDetails = value;
                RaisePropertyChanged();
                RaisePropertyChanged("GalleryVisible");
                RaisePropertyChanged("FacebookVisible");
                RaisePropertyChanged("TwitterVisible");
            }
        }

        /// <summary>
        /// The club's experience packages; the link to them shows only when there are some.
        /// </summary>
        public List<Packages> Packages
        {
            get { return _packages; }
            set
            {
                if (_packages == value) return;
                _packages = value;
                RaisePropertyChanged();
                // PackagesVisible is computed from Packages and needs its own notice, because
                // nothing else would tell the view to read it again.
                RaisePropertyChanged("PackagesVisible");
            }
        }

        public bool PackagesVisible
        {
            // True only for a non-null list with at least one entry, so both null and Count 0 hide
            // the link.
            get { return Packages != null && Packages.Count > 0; }
        }

        public bool FacebookVisible
        {
            // A null at any step of the chain (details, links, URL) hides the button, and so does
            // an empty URL; the same rule applies to Twitter below.
            get { return CasinoDetails != null && CasinoDetails.SocialNetworkLinks != null && !string.IsNullOrEmpty(CasinoDetails.SocialNetworkLinks.FacebookUrl); }
        }

        public bool TwitterVisible
        {
            get { return CasinoDetails != null && CasinoDetails.SocialNetworkLinks != null && !string.IsNullOrEmpty(CasinoDetails.SocialNetworkLinks.TwitterUrl); }
        }

        public FacilityItem[] Facilities
        {
            get { return _facilities; }
            set
            {
                // No equality check here or in Games: every assignment notifies, even with the
                // same array.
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
            // ShowGallery checks this again, so a gallery command that runs with no pictures does
            // nothing.
            get { return CasinoDetails != null && CasinoDetails.GalleryPictures != null && CasinoDetails.GalleryPictures.Length > 0; }
        }

        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);

            // NavigationParameter must carry CasinoDetails and CurrentCasino, since both are
            // dereferenced below without null checks.
            CasinoDetails = NavigationParameter.CasinoDetails;
            // The null-conditional leaves Facilities or Games null when the casino has none; in
            // each dictionary entry the key picks the icon, and the value gives the label and
            // description.
            Facilities = CasinoDetails.Facilities?.Select(f => FacilityItem.FromFacility(f.Key, f.Value)).ToArray();
            Games = CasinoDetails.Games?.Select(g => FacilityItem.FromGame(g.Key, g.Value)).ToArray();
            // The singular form is used only for exactly 1: 1 gives "1 event", 0 gives "0 events",
            // and 3 gives "3 events".
            EventAmountText = string.Format(NavigationParameter.EventAmount == 1 ? "{0} event" : "{0} events", NavigationParameter.EventAmount);
            // Starts from the state the caller's casino carries; ToggleFavourite later sets it
            // from the cached list.
            Favourite = NavigationParameter.CurrentCasino.Favourite;

            // Awaited last, so the other properties are already shown while packages load; the
            // result for all clubs goes to GetPackageListFromObject together with this casino's
            // Number.
            Packages = BusinessService.GetPackageListFromObject(await BusinessService.GetPackagesForAllClubs(), CasinoDetails.Number);
        }

        /// <summary>
        /// Paired with UnSubScribe in OnDestroy and keyed by this instance; the handler goes
        /// through GalleryCommand, so the GalleryVisible check in ShowGallery still applies.
        /// </summary>
        public override void OnSubScribe()
        {
            base.OnSubScribe();
            // A picture of the gallery preview was tapped.
            PubSub.SubScribe<ViewGalleryImageMessage>(this, message => GalleryCommand.Execute(null));
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // Drops the subscription made in OnSubScribe, so a destroyed view model stops reacting
            // to gallery taps.
            PubSub.UnSubScribe<ViewGalleryImageMessage>(this);
        }

        /// <summary>
        /// Favourites are kept by casino Number in the "FavouriteCasinos" cache entry, with no
        /// expiry; the finder tabs reload them from there.
        /// </summary>
        private async Task ToggleFavourite()
        {
            // The new empty list is the default when nothing has been cached yet.
            var favouriteCasinos = await CacheService.Get(CacheKeys.FavouriteCasinos, new List<int>(), RelativeCachePolicy.Infinite);
            // Remove returns false when the Number was absent, so one call both unfavourites and
            // detects the add case: list [3, 7] with Number 7 becomes [3], and with Number 5 it
            // becomes [3, 7, 5].
            if (!favouriteCasinos.Remove(CasinoDetails.Number))
            {
                favouriteCasinos.Add(CasinoDetails.Number);
            }
            await CacheService.Set(CacheKeys.FavouriteCasinos, favouriteCasinos, RelativeCachePolicy.Infinite);

            // Read back from the stored list rather than simply negated, so the icon matches what
            // was saved.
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
            // Sends the casino's Id, not the Number that favourites use.
            PubSub.Publish(new ViewMapForCasinoDetailsMessage { CasinoId = CasinoDetails.Id });
        }

        private Task ShowGallery()
        {
            if (!GalleryVisible)
            {
                // Finishes the command with a completed task instead of navigating when there are
                // no pictures, which also covers the gallery message route.
                return Task.FromResult(true);
            }

            return NavigationManager.Show<CasinoGalleryPage>(new CasinoGalleryPageParameter
            {
                CasinoDetails = CasinoDetails,
                GalleryPictures = CasinoDetails.GalleryPictures
            });
        }

        private Task ShowPackages()
        {
            // Passes the casino's Name together with the Packages loaded in Initialize.
            return NavigationManager.Show<PackageExperiencePage>(PackageExperienceParameter.FromPackages(CasinoDetails.Name, Packages));
        }

        private Task ShowSocialNetwork(SocialNetwork socialNetwork, string url)
        {
            // The same URL is used as SocialUrl and, parsed into a Uri, as DoneUrl.
            return NavigationManager.Show<SocialNetworkingPage>(new SocialNetworkingPageParameter
            {
                SocialNetwork = socialNetwork,
                SocialUrl = url,
                DoneUrl = new Uri(url)
            });
        }
    }
}
