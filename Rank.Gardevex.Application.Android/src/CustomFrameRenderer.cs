/*
 * Draws an Android Frame with a transparent fill, square corners and a dashed 5-pixel border in
 * the current theme's primary colour, replacing the frame's own background once the element is
 * attached.
 */
using Rank.Gardevex.Application.Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Content;
using Android.Graphics.Drawables;
using Android.Graphics;
using Rank.Gardevex.Application.Core.Themes;
using Android.Content.Res;
using Android.Widget;
using Rank.Gardevex.Application.Core.Controls;

namespace Rank.Gardevex.Application.Android 
{
	public class CustomFrameRenderer : FrameRenderer
	{
		public CustomFrameRenderer ()
		{
		}

		protected override void OnElementChanged (ElementChangedEventArgs<Frame> e)
		{
			base.OnElementChanged (e);


			var frame = (CustomFrame)Element;

			var gd = new GradientDrawable();
			gd.SetColor(Xamarin.Forms.Color.Transparent.ToAndroid());
			gd.SetCornerRadius(0f);
			// Dashes are 30 pixels long, with 30-pixel gaps between them.
			gd.SetStroke(5, Rank.Gardevex.Application.Core.Themes.Theme.Current.Primary.ToAndroid(),30,30);

			this.SetBackgroundDrawable(gd);
		
		}

    }
}
