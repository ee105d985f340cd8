/*
 * Gallery view model that takes the casino details and the picture list from its navigation
 * parameter in Initialize. ViewPictureCommand opens the enlarged page with the current picture and
 * the device's orientation, while this page lists only portrait.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.CasinoGallery;
using Rank.Gardevex.Application.Core.Pages.CasinoGallery.CasinoGalleryEnlarged;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.ViewModels.CasinoGallery
{
    /// <summary>
    /// The casino's gallery, one picture at a time; a tap on the picture enlarges it.
    /// </summary>
    public class CasinoGalleryViewModel : CasinoGalleryViewModelBase<CasinoGalleryPageParameter>
    {
        private GalleryPictureInfo[] _galleryPictures;

        public CasinoGalleryViewModel()
        {
            // The lambda reads CasinoDetails, CurrentPicture and DeviceOrientation when the
            // command runs, so it sends the picture shown at tap time.
            ViewPictureCommand = Do(() => NavigationManager.Show<CasinoGalleryEnlargedPage>(new CasinoGalleryEnlargedPageParameter
            {
                CasinoDetails = CasinoDetails,
                CurrentPicture = CurrentPicture,
                Orientation = PlatformSpecificProvider.DeviceOrientation
            }));
        }

        protected override string ReadyAnalyticsReport
        {
            get { return "CasinosDetailsGallery"; }
        }

        public IEnumerable<Orientation> SupportedOrientations
        {
            // Each read returns a new one-element array.
            get { return new[] { Orientation.Portrait }; }
        }

        public CancellableCommand ViewPictureCommand { get; private set; }

        public GalleryPictureInfo[] GalleryPictures
        {
            get { return _galleryPictures; }
            // There is no equality check: assigning the same array notifies again, and changes
            // inside the array raise nothing.
            set
            {
                _galleryPictures = value;
                RaisePropertyChanged();
            }
        }

        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);
            // NavigationParameter must be non-null here. CasinoDetails is set before
            // GalleryPictures.
            CasinoDetails = NavigationParameter.CasinoDetails;
            GalleryPictures = NavigationParameter.GalleryPictures;
        }
    }
}
