/*
 * Restyles each Entry it renders with a plain white background and a light grey hint color, once
 * the base renderer has created the native text field.
 */
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Graphics.Drawables;
using Android.Graphics;
using Rank.Gardevex.Application.Android.Renderers;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Text.Method;
using Android.Content.Res;
using Android.Widget;

namespace Rank.Gardevex.Application.Android.Renderers
{
	public class TextBoxRenderer : EntryRenderer {
	    public TextBoxRenderer()
		{
		}
        
	    protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
	    {
	        base.OnElementChanged(e);

            // A solid color drawable replaces the platform's default field background.
            Control.Background = new ColorDrawable(global::Android.Graphics.Color.White);
            ObjectDisposer.SubscribeElement(this, e.NewElement);
            AutomationRenderer.Render(e.NewElement, base.Control);

	        Control.SetHintTextColor(Xamarin.Forms.Color.FromRgb(198, 198, 200).ToAndroid());
	    }
    }
}
