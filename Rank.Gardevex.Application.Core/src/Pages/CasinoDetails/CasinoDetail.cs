using System;
using System.Linq;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;


namespace Rank.Gardevex.Application.Core.Pages.CasinoDetails
{
    /// <summary>
    ///     Casino view model for the Casino details view.
    /// </summary>
    public class CasinoDetail : API.Contracts.Data.CasinoDetails
    {
        #region fields

        #endregion

        #region Construction


        /// <summary>
        /// Builds a Casino details view model from a Casino contracts entity.
        /// </summary>
        /// <param name="casinoDetails">The source Casino entity</param>
        /// <returns></returns>
        public static CasinoDetail FromCasinoDetails(API.Contracts.Data.CasinoDetails casinoDetails)
        {
            // This is a field-by-field copy. A field added to CasinoDetails has to be added here
            // too, or it stays at its default.
            return new CasinoDetail
            {
                AboutCasino = casinoDetails.AboutCasino,
                Address = casinoDetails.Address,
                CasinoManager = casinoDetails.CasinoManager,
                Email = casinoDetails.Email,
                Facilities = casinoDetails.Facilities,
                Games = casinoDetails.Games,
                Id = casinoDetails.Id,
                Latitude = casinoDetails.Latitude,
                Longitude = casinoDetails.Longitude,
                Location = casinoDetails.Location,
                Name = casinoDetails.Name,
                Number = casinoDetails.Number,
                OpeningTimes = casinoDetails.OpeningTimes,
                PanoramaUrl = casinoDetails.PanoramaUrl,
                PhoneNumber = casinoDetails.PhoneNumber,
                Postcode = casinoDetails.Postcode,
                RegionName = casinoDetails.RegionName,
                SocialNetworkLinks = casinoDetails.SocialNetworkLinks,
                Town = casinoDetails.Town,
                BookATableConnectionDetails = casinoDetails.BookATableConnectionDetails
            };
        }
        #endregion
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
                if (!string.IsNullOrEmpty(_secondaryName))
                {
                    return _secondaryName;
                }

                // The stripped name is cached after the first read, as in the list model.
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
            // Always three parts, so any empty part still leaves its comma in place.
            get { return string.Format("{0}, {1}, {2}", Address, Town, Postcode); }
        }

        /// <summary>
        /// Display the manager name
        /// </summary>
        public string ManagerName
        {
            // Empty string when there is no manager, so bindings never receive null.
            get { return CasinoManager != null ? string.Format("{0} {1}", CasinoManager.FirstName, CasinoManager.LastName) : string.Empty; }
        }

        /// <summary>
        /// Gets the URL for the manager's photo
        /// </summary>
        public string ManagerPhotoUrl
        {
            get { return CasinoManager != null ? CasinoManager.PhotoUrl : string.Empty; }
        }

        private string _coverBackground = null; 
        /// <summary>
        /// Get or sets the URI of the Casino details Cover image.
        /// </summary>
        public string CoverBackground
        {
            get
            {
                return _coverBackground;
            }
            set
            {
                if (String.Equals(_coverBackground, value, StringComparison.Ordinal))
                {
                    return;
                }
                _coverBackground = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Gets the on platform porthole image source. iOS resolution requires the 'i' before the extension.
        /// </summary>
        public string PortHoleUrl
        {
            get
            {
                // The arguments are in iOS, Android, Windows Phone order.
                return Device.OnPlatform(
                    "ProfileMapLocateiOS.png",
                    "ProfileMapLocate.png",
                    "ProfileMapLocate.png");
            }
        }

        /// <summary>
        /// Gets of sets the list of GalleryPicture
        /// </summary>
        GalleryPictureInfo[] _galleryPictures;
        public GalleryPictureInfo[] GalleryPictures
        {
            get { return _galleryPictures; }
            set
            {
                // Always raises a change notification, even when the same array is set again.
                _galleryPictures = value;
                RaisePropertyChanged();
            }
        }
    }
}
