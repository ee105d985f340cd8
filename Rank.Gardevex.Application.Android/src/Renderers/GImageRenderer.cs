/*
 * Image renderer that, after the base call sets up the native control, subscribes the new element
 * with ObjectDisposer and applies AutomationRenderer to the element and that control.
 */
namespace Rank.Gardevex.Application.Android.Renderers
{
    using global::Android.Util;
    using global::Xamarin.Forms.Platform.Android;
    using XamarinImage = global::Xamarin.Forms.Image;
    public class GImageRenderer : ImageRenderer
    {
        public GImageRenderer()
        {
        }

		protected override void OnElementChanged(ElementChangedEventArgs<XamarinImage> e)
        {
            base.OnElementChanged(e);
			ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement, this.Control);
        }
    }
}
