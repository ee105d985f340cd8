namespace Rank.Gardevex.Application.Android.Renderers
{
    using global::Xamarin.Forms.Platform.Android;
    using XamarinLabel = global::Xamarin.Forms.Label;

    /// <summary>
    /// Standard label renderer. After base setup, it subscribes itself through ObjectDisposer and
    /// passes the element and native control to AutomationRenderer.
    /// </summary>
    public class GLabelRenderer : LabelRenderer
    {
        public GLabelRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<XamarinLabel> e)
        {
            base.OnElementChanged(e);
            ObjectDisposer.SubscribeElement(this, e.NewElement);
            AutomationRenderer.Render(e.NewElement, this.Control);
        }
    }
}
