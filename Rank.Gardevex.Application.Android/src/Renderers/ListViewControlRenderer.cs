/*
 * Renders ListViewControl on Android and hides both native scroll bars when its DisableScroll flag
 * is set.
 */
using Android.Content;
using Rank.Gardevex.Application.Android.Renderers;
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rank.Gardevex.Application.Android.Renderers
{
    public class ListViewControlRenderer : ListViewRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);

            var listViewControl = (ListViewControl)Element;
            if (listViewControl.DisableScroll)
            {

                // These properties control only whether the scroll bars are drawn, not scrolling
                // itself.
                Control.HorizontalScrollBarEnabled = false;
                Control.VerticalScrollBarEnabled = false;
            }
        }
    }
}
