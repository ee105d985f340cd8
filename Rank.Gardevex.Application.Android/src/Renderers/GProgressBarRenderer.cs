/*
 * ProgressBar renderer: the base call runs first, then the new element is registered with
 * ObjectDisposer and passed along with Control to AutomationRenderer.
 */
namespace Rank.Gardevex.Application.Android.Renderers
{
	using global::Android.Util;
    using global::Xamarin.Forms.Platform.Android;
    using XamarinProgressBar = global::Xamarin.Forms.ProgressBar;
    public class GProgressBarRenderer : ProgressBarRenderer
    {
        public GProgressBarRenderer()
        {
        }

		protected override void OnElementChanged(ElementChangedEventArgs<XamarinProgressBar> e)
        {
            base.OnElementChanged(e);
			ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement,  this.Control);
        }
    }
}
