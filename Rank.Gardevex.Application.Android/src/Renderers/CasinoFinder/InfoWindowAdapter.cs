/*
 * Supplies custom Google Maps info windows for casino markers. The marker title is parsed as an
 * integer key into the dictionary it shares with the map renderer. The casino's SecondaryName is
 * shown as one line of white text, centred over a background image. That image is stretched to fit
 * the text: the bitmap is cut into five vertical slices and only the second and fourth are
 * widened, so the ends and the middle keep their shape. The user location marker gets an empty
 * view.
 */
using System;
using System.Collections.Generic;

using Android.Content;
using Android.Graphics;
using Android.Gms.Maps.Model;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

using Rank.Gardevex.Application.Android.Support;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Themes;

using GoogleMap=Android.Gms.Maps.GoogleMap;

namespace Rank.Gardevex.Application.Android.Renderers.CasinoFinder
{
	public class InfoWindowAdapter : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
	{
		private readonly Context _context;
		private readonly Dictionary<int,KeyValuePair<Casino, Marker>> _markerData;

		public InfoWindowAdapter(Context context, 
			Dictionary<int,KeyValuePair<Casino, Marker>> markerData)
		{
			_markerData = markerData;
			_context = context;
		}

		public View GetInfoContents(Marker p0)
		{
			// The map falls back to this only when GetInfoWindow returns null, which the code
			// below never does.
			return null;
		}

		public View GetInfoWindow(Marker marker)
		{
			if (marker.Title=="UserLocation")
				return new View(_context);
			
			// A title that is not an integer, or an Id missing from the dictionary, throws here.
			var tv = new TextView(_context) {
				Text = _markerData [int.Parse(marker.Title)].Key.SecondaryName,
				Typeface = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, Theme.Current.FuturaLight.FontFileName),
				TextAlignment = TextAlignment.Center,
				Gravity = GravityFlags.CenterVertical | GravityFlags.CenterHorizontal
			};
			tv.SetMaxLines(1); 
			tv.SetPadding (0, 0, 0, 0);
			tv.SetTextSize (global::Android.Util.ComplexUnitType.Dip, (float)Theme.Current.LargeFontSize);
			tv.SetTextColor(Color.Argb(255, 255, 255, 255));

			var h = Theme.Current.ConvertDpToPixels(40);
			var flMain = new FrameLayout (_context);
			var fl = new FrameLayout (_context);

			var iv = new ImageView (_context);
			var bmp = BitmapFactory.DecodeResource (iv.Resources, Resource.Drawable.CasinoMapInfoBoxBackground);
			var bmpWidth = bmp.Width;
			var bmpHeight = bmp.Height;
			// This is integer division: a 300x60 bitmap gives 5, so with h of 80 px w is 400,
			// while a 250x60 bitmap truncates to 4.
			var w = bmpWidth / bmpHeight * h;
			var textWidth = tv.GetWidth(Theme.Current.ConvertDpToPixels(30));

			// The text width is the larger of the measured text width, treated as dp, and w minus
			// 40, plus one pixel.
			tv.LayoutParameters = new ViewGroup.LayoutParams(
				Math.Max(Theme.Current.ConvertDpToPixels((double)textWidth), w-40) + 1,
				Theme.Current.ConvertDpToPixels(30));

			fl.LayoutParameters = new ViewGroup.LayoutParams(
				tv.LayoutParameters.Width + 18,
				Theme.Current.ConvertDpToPixels(32));
			fl.SetPadding (12, 2, 0, 2);

			// This is the content width plus 50 dp of margin; the outer frame and the image take
			// whichever is wider, this or w.
			var innerBoxWidth = fl.LayoutParameters.Width + Theme.Current.ConvertDpToPixels(50);
			flMain.LayoutParameters = new ViewGroup.LayoutParams(
				Math.Max(innerBoxWidth, w),
				h);
			iv.LayoutParameters = new ViewGroup.LayoutParams(
				Math.Max(innerBoxWidth, w),
				h);

			// This is the width the bitmap must gain. For example, innerBoxWidth 450 against w 400
			// gives 50, and the value is clamped to zero when the text already fits.
			var extraPixels = innerBoxWidth - (bmpWidth / bmpHeight * h);
			if (extraPixels < 0)
				extraPixels = 0;

			var sliceWidth = bmpWidth / 5;
			var newbmp = Bitmap.CreateBitmap (bmpWidth + extraPixels, bmpHeight, Bitmap.Config.Argb4444);
			var canvas = new Canvas(newbmp);

			canvas.DrawBitmap (bmp, new Rect (0,0, sliceWidth, bmpHeight), new Rect (0,0,sliceWidth, bmpHeight), null);
			// With a 300 px bitmap (slices of 60) and 50 extra, slice two grows from 60 to 85 px.
			// Slice four later takes the other 25, or 26 when the extra is odd.
			canvas.DrawBitmap (bmp, 
				new Rect (sliceWidth, 0, sliceWidth * 2, bmpHeight),
				new Rect (sliceWidth, 0, sliceWidth * 2 + extraPixels / 2, bmpHeight), null);
			canvas.DrawBitmap (bmp, 
				new Rect (sliceWidth * 2, 0, sliceWidth * 3, bmpHeight), 
				new Rect (sliceWidth * 2 + extraPixels / 2, 0, sliceWidth * 3 + extraPixels / 2, bmpHeight), null);
			canvas.DrawBitmap (bmp, 
				new Rect (sliceWidth * 3, 0, sliceWidth * 4, bmpHeight), 
				new Rect (sliceWidth * 3 + extraPixels / 2, 0, sliceWidth * 4 + extraPixels, bmpHeight), null);
			// The last slice runs to bmpWidth so any remainder from dividing by five is kept, and
			// it is shifted right by the full extra.
			canvas.DrawBitmap (bmp, 
				new Rect (sliceWidth * 4, 0, bmpWidth, bmpHeight), 
				new Rect (sliceWidth * 4 + extraPixels, 0, bmpWidth + extraPixels, bmpHeight), null);
			iv.SetImageBitmap (newbmp);

			iv.SetScaleType (ImageView.ScaleType.FitCenter);
			// The image goes in first, so the text frame added after it is drawn on top.
			flMain.AddView (iv);
			fl.AddView (tv);
			flMain.AddView (fl);

			return flMain;
		}
	}
}
