using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using System.ComponentModel;
using Rank.Gardevex.Application.Core.Controls;
using Android.Graphics;
using Android.Graphics.Drawables;

using AView = Android.Views.View;
using Android.Widget;
using Android.Text;
using Android.Util;
using Android.Text.Method;
using Android.Content.Res;

namespace Rank.Gardevex.Application.Android.Renderers
{
	public class ImageControlRenderer : ImageRenderer {
		public ImageControlRenderer()
		{
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Image> e)	{
			base.OnElementChanged(e);

			ObjectDisposer.SubscribeElement(this, e.NewElement);

			var imageControl = Element as ImageControl;
			if(imageControl != null) {
				//record disposal when image is done displaying
				imageControl.Disposing += (sender, args) => 
				{
					ObjectDisposer.Destroy(this, e.NewElement);
				};
			}
		
			AutomationRenderer.Render(e.NewElement, base.Control);
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			try {
				base.OnElementPropertyChanged(sender, e);

				// Only react once loading has finished, when the drawable is in place.
				if(e.PropertyName == Image.IsLoadingProperty.PropertyName && !Element.IsLoading) {
					//get reference to our image control and set the aspect ratio on it
					var imageControl = (ImageControl)Element;

					// This assumes a BitmapDrawable. Any other drawable throws and the empty catch
					// swallows it, so no ratio is set and Loaded is not raised.
					var bitmap = ((BitmapDrawable)Control.Drawable).Bitmap;

					if(bitmap != null) {
						// Width over height: 800x600 gives 1.333. A zero height yields Infinity or
						// NaN, not an exception.
						imageControl.AspectRatio = (double)bitmap.Width / (double)bitmap.Height;

						//raise the loaded event if and when IsLoading flips to false
						imageControl.RaiseLoaded();
					}

				}
			}

			catch {

			}

		}
	}
}
