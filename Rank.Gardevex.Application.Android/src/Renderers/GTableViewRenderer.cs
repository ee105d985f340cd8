/*
 * TableView renderer that runs the stock setup, then subscribes the new element with
 * ObjectDisposer and applies AutomationRenderer to it and its native control.
 */
namespace Rank.Gardevex.Application.Android.Renderers
{
	using global::Android.Util;
    using global::Xamarin.Forms.Platform.Android;
    using XamarinTableView = global::Xamarin.Forms.TableView;
    public class GTableViewRenderer : TableViewRenderer
    {
        public GTableViewRenderer()
        {
        }

		protected override void OnElementChanged(ElementChangedEventArgs<XamarinTableView> e)
        {
            base.OnElementChanged(e);
            ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement, this.Control);
        }
    }
}
