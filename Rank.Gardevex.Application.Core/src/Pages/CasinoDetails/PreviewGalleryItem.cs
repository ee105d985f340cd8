/*
 * Lays a swipe control over a watermark image, both sized to GalleryCarousel's item width and
 * height and bound to the picture's Url and tap command; swipes are passed on through Swiped, and
 * Dispose releases the image.
 */
using System;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.CasinoDetails
{
	/// <summary>
	/// One picture of the gallery preview carousel; its BindingContext is a GalleryPictureInfo, and
	/// a tap runs the picture's ViewGalleryCommand.
	/// </summary>
	public class PreviewGalleryItem : LayoutControl, ICarouselView
	{
		private readonly WatermarkImage image;

		public PreviewGalleryItem()
		{
			var width = GalleryCarousel.ItemWidth;
			var height = GalleryCarousel.ItemHeight;

			this.Set(new Rectangle(0.0, 0.0, width, height));

			image = new WatermarkImage
			{
				Aspect = Aspect.AspectFill,
				WatermarkFontSize = WatermarkImage.GetWatermarkFontSize(width, height)
			};
			image.SetBinding(WatermarkImage.SourceProperty, (GalleryPictureInfo p) => p.Url);
			Children.Add(image);

			// Added after the image so it lies on top and receives the touches; each swipe is
			// raised again as Swiped with this item as sender, and nothing happens when no handler
			// is attached.
			var swiper = new SwipeControl
			{
				SwipeCommand = new Command<SwipeCommandArgument>(arg =>
				{
					if (Swiped != null)
						Swiped(this, arg);
				})
			};
			swiper.SetBinding(SwipeControl.TapCommandProperty, (GalleryPictureInfo p) => p.ViewGalleryCommand);
			Children.Add(swiper);

			image.Size(width, height);
			swiper.Size(width, height);
		}

		public event EventHandler<SwipeCommandArgument> Swiped;

		public void Dispose()
		{
			image.Dispose();
		}
	}
}
