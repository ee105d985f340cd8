/*
 * Holds the state and commands that the casino gallery view models share. The constructor builds
 * the close, share and panoramic commands once through Do. The casino's details decide whether the
 * panoramic link shows. Sharing asks the user for a target and sends the current picture's Url to
 * it. The panoramic command opens the casino's PanoramaUrl, resolved against the media base URL,
 * outside the app.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.CasinoDetails;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;

namespace Rank.Gardevex.Application.Core.ViewModels.CasinoGallery
{
    /// <summary>
    /// What the gallery and the enlarged picture share: the casino's name, close, share of the
    /// current picture and the panoramic view.
    /// </summary>
    public abstract class CasinoGalleryViewModelBase<T> : ViewModelBase<T>
    {
        private CasinoDetail _casinoDetails;
        private GalleryPictureInfo _currentPicture;

        protected CasinoGalleryViewModelBase()
        {
            CloseIcon = FontIcon.Close;
            ShareIcon = FontIcon.Share;
            ViewPanoramicText = "View panoramic";
            CloseCommand = Do(() => NavigationManager.Close(), true, false);
            ShareCommand = Do(ShareCurrentPicture);
            // The Uri(base, relative) constructor resolves PanoramaUrl as a link inside the base.
            // A base ending in /media/ with p/1 gives .../media/p/1. A base ending in /media with
            // no slash drops that last segment and gives .../p/1. An absolute PanoramaUrl replaces
            // the base entirely.
            ViewPanoramicCommand = Do(() => PlatformSpecificProvider.OpenUrlExternal(new Uri(new Uri(ApplicationSettings.MediaBaseUrl), CasinoDetails.PanoramaUrl).AbsoluteUri));
        }

        public string CloseIcon { get; private set; }
        public string ShareIcon { get; private set; }
        public string ViewPanoramicText { get; private set; }
        public CancellableCommand CloseCommand { get; private set; }
        public CancellableCommand ShareCommand { get; private set; }
        public CancellableCommand ViewPanoramicCommand { get; private set; }

        public CasinoDetail CasinoDetails
        {
            get { return _casinoDetails; }
            set
            {
                if (_casinoDetails == value) return;
                _casinoDetails = value;
                // PanoramicVisible is computed from CasinoDetails and has no setter of its own, so
                // this setter raises its change so that bound views re-read it.
                RaisePropertyChanged("PanoramicVisible");
                RaisePropertyChanged();
            }
        }

        public GalleryPictureInfo CurrentPicture
        {
            get { return _currentPicture; }
            set
            {
                if (_currentPicture == value) return;
                _currentPicture = value;
                RaisePropertyChanged();
            }
        }

        public bool PanoramicVisible
        {
            get { return CasinoDetails != null && !string.IsNullOrEmpty(CasinoDetails.PanoramaUrl); }
        }

        private async Task ShareCurrentPicture()
        {
            SocialNetwork target;
            try
            {
                target = await ChooseShareTarget();
            }
            catch (NotSupportedException)
            {
                // The share sheet was cancelled.
                return;
            }
            // CurrentPicture is read after the await returns, so if the user swipes while the
            // share sheet is open, the picture shown at that later moment is the one shared.
            Share(SocialNetworkSharingInfo.Build(target, CurrentPicture.Url));
        }
    }
}
