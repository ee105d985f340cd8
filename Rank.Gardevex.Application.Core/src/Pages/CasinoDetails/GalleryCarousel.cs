/*
 * A looping carousel of gallery pictures, sized from the current theme's screen width. The static
 * constructor sets the item size once for all instances. Both instance constructors set the same
 * gap, start percent, looping and bounds, and differ only in the static IsMini value they write.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Pages.CasinoDetails;

namespace Rank.Gardevex.Application.Core.Pages.CasinoDetails
{
    public class GalleryCarousel : CarouselControl<PreviewGalleryItem, Rank.Gardevex.Application.Core.Models.GalleryPictureInfo>
    {
    static GalleryCarousel()
    {
        // Items are 80% of screen width and 16:9 in shape; a 400-wide screen gives 320 by 180.
        GalleryCarousel.ItemWidth = Theme.Current.ScreenSize.Width * 0.8;
        GalleryCarousel.ItemHeight = GalleryCarousel.ItemWidth * 9.0 / 16.0;
    }

    public GalleryCarousel()
    {
        // This decimal is 5 with scale 2, i.e. 0.05, so a 400-wide screen gives a gap of 20.
        this.ItemGap = (Decimal) Theme.Current.ScreenSize.Width * new Decimal(5, 0, 0, false, 2);
        this.ItemStartPercent = new Decimal(50);
        this.ShouldLoop = true;
        this.Set(new Rectangle(0.0, 0.0, Theme.Current.ScreenSize.Width, GalleryCarousel.ItemHeight));
        // IsMini is static, so the most recently constructed carousel decides its value for every
        // instance.
        GalleryCarousel.IsMini = true;
    }

    public GalleryCarousel(bool isMini)
    {
      GalleryCarousel.IsMini = isMini;
      this.ItemGap = (Decimal) Theme.Current.ScreenSize.Width * new Decimal(5, 0, 0, false, 2);
      this.ItemStartPercent = new Decimal(50);
      this.ShouldLoop = true;
      this.Set(new Rectangle(0.0, 0.0, Theme.Current.ScreenSize.Width, GalleryCarousel.ItemHeight));
    }

    public static double ItemHeight { get; set; }

    public static bool IsMini { get; set; }

    public static double ItemWidth { get; set; }
}
}
