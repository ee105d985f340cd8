/*
 * Slider renderer that, once the base call has run, subscribes the new element with ObjectDisposer
 * and hands it and the native control to AutomationRenderer.
 */
namespace Rank.Gardevex.Application.Android.Renderers
{
	using global::Android.Util;
    using global::Xamarin.Forms.Platform.Android;
    using XamarinSlider = global::Xamarin.Forms.Slider;
    public class GSliderRenderer : SliderRenderer
    {
        public GSliderRenderer()
        {
        }

		protected override void OnElementChanged(ElementChangedEventArgs<XamarinSlider> e)
        {
            base.OnElementChanged(e);
            ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement, this.Control);
        }
    }
}
