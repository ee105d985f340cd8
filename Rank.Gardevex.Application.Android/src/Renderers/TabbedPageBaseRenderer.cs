/*
 * Renders a TabbedPageBase by showing only the native view of its current page inside this
 * renderer, and swaps that view whenever CurrentPage changes. Renderers for sub-pages are looked
 * up and registered through reflection on the Forms Android platform type, so a page that already
 * has a renderer reuses it across switches. This renderer is also set up to be disposed when its
 * containing page is destroyed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Rank.Gardevex.Application.Core.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rank.Gardevex.Application.Android.Renderers
{
    public class TabbedPageBaseRenderer : VisualElementRenderer<TabbedPageBase>
	{
        /// <summary>
        /// Resolved once per process: the first type in the Forms Android assembly whose name
        /// contains "Platform", along with its static GetRenderer method.
        /// </summary>
        private static readonly Type Platform = typeof (TabbedRenderer).Assembly.GetTypes().FirstOrDefault(t => t.Name.Contains("Platform"));
        private static readonly MethodInfo PlatformGetRendererMethod = Platform.GetMethod("GetRenderer");

        public TabbedPageBaseRenderer()
		{
			// Child views are not added automatically; SwitchContent attaches the current page's
			// view itself.
			AutoPackage = false;
		}

		protected override void OnElementChanged(ElementChangedEventArgs<TabbedPageBase> e)
		{
		    base.OnElementChanged(e);

            ObjectDisposer.SubscribeElement(this, e.NewElement);

            if (e.NewElement != null)
            {
                var page = e.NewElement;
                // Sub-pages are set up before the current page's view is attached.
                page.InitializeSubPages();

                if (page.CurrentPage != null)
                {
                    SwitchContent(page.CurrentPage);
                }
            }
        }

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);
			if (e.PropertyName == "CurrentPage")
			    SwitchContent(Element.CurrentPage);
		}

		protected virtual void SwitchContent(Page view)
		{
		    Context.HideKeyboard(this);
            
            // The previous page's view is removed first, so a null page leaves the renderer empty.
            RemoveAllViews();
			if (view == null)
				return;

            // Reuses a renderer already attached to the page; otherwise one is created, registered
            // with SetRenderer, and then read back.
            var renderer = PlatformGetRendererMethod.Invoke(null, new object[] { view }) as IVisualElementRenderer;
		    if (renderer == null)
		    {
		        var newRenderer = RendererFactory.GetRenderer(view);
                var setter = Platform.GetMethod("SetRenderer");
		        setter.Invoke(null, new object[] {view, newRenderer});

		        renderer = PlatformGetRendererMethod.Invoke(null, new object[] {view}) as IVisualElementRenderer;
		    }
            
		    AddView(renderer.ViewGroup);
        }
	}
}
