/*
 * Shows one casino's gallery pictures full screen, starting at the picture the page was opened
 * with. Initialize takes the casino and the picture from the navigation parameter and fills the
 * base's CasinoDetails and CurrentPicture. It then fills Pictures and the starting index for the
 * swipe view. As the user swipes, the view sends each newly shown picture through
 * PictureChangedCommand. That updates CurrentPicture, which the base's share command reads.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.CasinoGallery.CasinoGalleryEnlarged;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.ViewModels.CasinoGallery;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.ViewModels
{
    /// <summary>
    /// One gallery picture enlarged, from which the user can swipe through the others.
    /// </summary>
    public class CasinoGalleryEnlargedViewModel : CasinoGalleryViewModelBase<CasinoGalleryEnlargedPageParameter>
    {
        private GalleryPictureInfo[] _pictures;
        private int _currentPictureIndex;

        public CasinoGalleryEnlargedViewModel()
        {
            // The command only moves CurrentPicture. CurrentPictureIndex is not recomputed, so
            // after a swipe it can differ from the picture on screen.
            PictureChangedCommand = new Command<GalleryPictureInfo>(picture => CurrentPicture = picture);
        }

        protected override string ReadyAnalyticsReport
        {
            get { return "CasinosDetailsGalleryEnlarged"; }
        }

        public IEnumerable<Orientation> SupportedOrientations
        {
            // A new array is returned on every read.
            get { return new[] { Orientation.Portrait, Orientation.LandscapeLeft, Orientation.LandscapeRight }; }
        }

        public Command<GalleryPictureInfo> PictureChangedCommand { get; private set; }

        public GalleryPictureInfo[] Pictures
        {
            get { return _pictures; }
            set
            {
                // There is no equality check here, so assigning the same array again still raises
                // a change and makes the view reload the pictures.
                _pictures = value;
                RaisePropertyChanged();
            }
        }

        public int CurrentPictureIndex
        {
            get { return _currentPictureIndex; }
            set
            {
                if (_currentPictureIndex == value) return;
                _currentPictureIndex = value;
                RaisePropertyChanged();
            }
        }

        public override async Task Initialize(object navigationParameter)
        {
            // NavigationParameter is read only after the base initialisation has finished.
            await base.Initialize(navigationParameter);
            CasinoDetails = NavigationParameter.CasinoDetails;
            CurrentPicture = NavigationParameter.CurrentPicture;
            // The pictures are set before the index, which a new set of pictures resets to the first.
            Pictures = CasinoDetails.GalleryPictures;
            // Array.IndexOf gives -1 when the starting picture is not in the gallery, and Math.Max
            // turns that into 0. With pictures [a, b, c], starting at b gives 1, and an unknown
            // picture gives 0.
            CurrentPictureIndex = Math.Max(0, Array.IndexOf(Pictures, NavigationParameter.CurrentPicture));
        }
    }
}
