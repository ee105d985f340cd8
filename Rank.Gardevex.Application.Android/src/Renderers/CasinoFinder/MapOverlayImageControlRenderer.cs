/*
 * Hosts a MapOverlayImageControl on Android through a MapOverlayImageControlDroidView and turns
 * taps on that view into the element's Command. The native view is built once, when there is no
 * earlier element. Its source is set for every new element and again whenever the element's Source
 * property changes.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Rank.Gardevex.Application.Core.Controls;
using Android.Graphics;
using Android.Views;
using Android.Content;
using Android.Runtime;
using Android.Util;
using System.ComponentModel;

namespace Rank.Gardevex.Application.Android.Renderers.CasinoFinder
{
    public class MapOverlayImageControlRenderer:ViewRenderer<MapOverlayImageControl, MapOverlayImageControlDroidView>
    {
        public MapOverlayImageControlRenderer ()
        {

        }

        protected override void OnElementChanged (ElementChangedEventArgs<MapOverlayImageControl> e)
        {
            if (e.OldElement == null) 
            {
				MapOverlayImageControlDroidView OverlayView = new MapOverlayImageControlDroidView(Context);
                // The handler reads Element at touch time, so it acts on whichever element is
                // attached then and passes its BindingContext as the command parameter.
                OverlayView.Touch += (s, ev) =>
                {
                    if (Element.Command != null)
                    {
                        if (Element.Command.CanExecute(Element.BindingContext))
                        {
                            Element.Command.Execute(Element.BindingContext);
                        }
                    }
                };
                SetNativeControl(OverlayView);
				Invalidate ();
			}

			// subscribe to dispose request to make sure no reference leak
			this.SubscribeElement(e.NewElement);

			if (e.NewElement != null)
			{
				SetBitmap();
			}

			base.OnElementChanged (e);
		}

		protected override void OnElementPropertyChanged (object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged (sender, e);

			if (e.PropertyName == Xamarin.Forms.Image.SourceProperty.PropertyName) 
			{
                SetBitmap();
            }
		}

		private void SetBitmap()
		{
			if (Resources != null && Element.Source != null)
			{
                // Only the part of the file name before the first dot is kept, lowercased:
                // "Map_Pin.png" becomes "map_pin". Source must be a FileImageSource, or the cast
                // throws.
                Control.Source = ((FileImageSource)Element.Source).File.Split(new char[] { '.' })[0].ToLower();
			}
		}
	}
}
