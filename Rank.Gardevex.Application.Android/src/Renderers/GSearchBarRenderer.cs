/*
 * SearchBar renderer that adds two steps after the base setup: subscribing the new element with
 * ObjectDisposer and running AutomationRenderer on it and its native control.
 */
namespace Rank.Gardevex.Application.Android.Renderers
{
	using global::Android.Util;
    using global::Xamarin.Forms.Platform.Android;
    using XamarinSearchBar = global::Xamarin.Forms.SearchBar;
    public class GSearchBarRenderer : SearchBarRenderer
    {
        public GSearchBarRenderer()
        {
        }

		protected override void OnElementChanged(ElementChangedEventArgs<XamarinSearchBar> e)
        {
            base.OnElementChanged(e);
            ObjectDisposer.SubscribeElement(this, e.NewElement);
			AutomationRenderer.Render(e.NewElement, this.Control);
        }
    }
}
