/*
 * Builds a fixed-size card for one casino, sized from the map tab's drawer dimensions. Its image,
 * title, address and distance button all bind to a Casino supplied as the binding context. A
 * transparent swipe layer over the card sends taps to the casino's details command and re-raises
 * swipes as the Swiped event. The locate button is added after that layer. Dispose releases only
 * the image.
 */
using System;

using Xamarin.Forms;

using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
	public class CasinoDrawerItem : LayoutControl, ICarouselView, IDisposable
	{
		/// <summary>
		/// Kept as a field so Dispose can release it after construction.
		/// </summary>
		private readonly WatermarkImage image;

		public CasinoDrawerItem ()
		{
			var width = MapTabPage.DrawerItemWidth;
			var height = MapTabPage.DrawerHeight;

			// Fixes the item's own frame at drawer size; every child size below is derived from
			// these same width and height values.
			this.Set (new Rectangle (0.0, 0.0, width, height));

			image = new WatermarkImage {
				StyleId = "Rank.Gardevex.Application.Core.Pages.CasinoFinderPage.CasinoMapView.CasinoDrawerImage", 
				Aspect = Aspect.AspectFill, 
				WatermarkFontSize = WatermarkImage.GetWatermarkFontSize (width, height),
				UseImageOverlay = true
			};

			// No source is given, so this and the other bindings resolve against whatever Casino
			// the item's BindingContext holds.
			image.SetBinding (WatermarkImage.SourceProperty, (Casino c) => c.AbsoluteImageSource);

			Children.Add (image);

			var title = new CustomFontLabel { 
				LineBreakMode = LineBreakMode.WordWrap, 
				ClassId = "whiteTextColor, largeFont, futuraBold", 
				XAlign = TextAlignment.Start,
				YAlign = TextAlignment.End
			};
			title.SetBinding (Label.TextProperty, (Casino c) => c.SecondaryName, BindingMode.OneWay);

			Children.Add (title);

			var address = new CustomFontLabel { 
				LineBreakMode = LineBreakMode.WordWrap, 
				ClassId = "whiteTextColor, mediumFont, futuraMedium", 
				XAlign = TextAlignment.Start,
				YAlign = TextAlignment.Start
			};
			address.SetBinding (Label.TextProperty, (Casino c) => c.DisplayAddress, BindingMode.OneWay);

			Children.Add (address);

			var invis = new SwipeControl {
				SwipeCommand = new Command<SwipeCommandArgument> (arg => {
					// Skips raising when nothing is subscribed; the sender passed on is the drawer
					// item rather than the swipe control.
					if (Swiped != null)
						Swiped (this, arg);
				})
			};

			invis.SetBinding (SwipeControl.TapCommandProperty, (Casino c) => c.ViewCasinoDetailsCommand);

			Children.Add (invis);

			var button = new MapLocateButton ();

			button.SetBinding (MapLocateButton.TextProperty, (Casino c) => c.ShortDistance);
			button.SetBinding (MapLocateButton.CommandProperty, (Casino c) => c.FocusCasinoCommand);

			Children.Add (button);

			image.Size (width, height);
			image.WidthRequest = width;
			image.HeightRequest = height;
			image.IsClippedToBounds = true;

			// Title takes the top 60% of the height minus 5 and the address the 40% minus 5
			// beneath it, so a height of 200 gives 115 and 75; both span 70% of the width.
			title
				.Size (width * 0.7, height * 0.6 - 5)
				.Top (0)
				.Left (10);
			
			address
				.Size (width * 0.7, height * 0.4 - 5)
				.Below (title)
				.Left (10);

			invis.Size (width, height);

			// The full width and height are passed so the button is placed 5 in from the right
			// edge and 10 up from the bottom.
			button.Right (5, width).Bottom (10, height);
		}

		public event EventHandler<SwipeCommandArgument> Swiped;

		#region IDisposable implementation

		public void Dispose ()
		{
			image.Dispose ();
		}

		#endregion
	}
}
