/*
 * Stepper renderer: after the base setup it registers the new element with ObjectDisposer and
 * passes the element and Control to AutomationRenderer.
 */
namespace Rank.Gardevex.Application.Android.Renderers
{
    using global::Android.Util;
    using global::Xamarin.Forms.Platform.Android;
    using XamarinStepper = global::Xamarin.Forms.Stepper;

    public class GStepperRenderer : StepperRenderer
    {
        public GStepperRenderer()
        {
        }

		protected override void OnElementChanged(ElementChangedEventArgs<XamarinStepper> e)
        {
            base.OnElementChanged(e);
            ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement, this.Control);
        }
    }
}
