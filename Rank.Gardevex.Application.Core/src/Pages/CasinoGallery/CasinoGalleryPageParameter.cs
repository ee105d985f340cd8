/*
 * Groups one casino's details with its array of gallery pictures, so both can be passed as a
 * single object.
 */
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.CasinoDetails;

namespace Rank.Gardevex.Application.Core.Pages.CasinoGallery
{
    public class CasinoGalleryPageParameter 
    {
        public CasinoDetail CasinoDetails { get; set; }
        public GalleryPictureInfo[] GalleryPictures { get; set; }
    }
}
