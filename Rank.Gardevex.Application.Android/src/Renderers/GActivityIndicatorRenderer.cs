/*
 * Uses the stock ActivityIndicator renderer, then registers this renderer with ObjectDisposer for
 * the new element and passes the element and its native control to AutomationRenderer.
 */
namespace Rank.Gardevex.Application.Android.Renderers
{
	using global::Android.Util;
    using global::Xamarin.Forms.Platform.Android;
	using XamarinActivityIndicator = global::Xamarin.Forms.ActivityIndicator;

	public class GActivityIndicatorRenderer : ActivityIndicatorRenderer
    {
		public GActivityIndicatorRenderer()
        {
        }

		protected override void OnElementChanged(ElementChangedEventArgs<XamarinActivityIndicator> e)
        {
            base.OnElementChanged(e);
			ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement, this.Control);
        }
    }
}
