/*
 * Forces every navigation push, pop and pop-to-root through this renderer to run without
 * animation, whatever animated flag the caller passes.
 */
using System.Threading.Tasks;
using Android.Support.V4.App;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rank.Gardevex.Application.Android.Renderers
{
    public class GardevexNavigationPageRenderer : NavigationRenderer
    {
        protected override Task<bool> OnPushAsync(Page view, bool animated) //Called when a page is pushed into the renderer
        {
            return base.OnPushAsync(view, false);
        }

        /// <summary>
        /// Pops also pass false, so going back is as instant as pushing.
        /// </summary>
        protected override Task<bool> OnPopViewAsync(Page page, bool animated)
        {
            return base.OnPopViewAsync(page, false);
        }

        protected override Task<bool> OnPopToRootAsync(Page page, bool animated)
        {
            return base.OnPopToRootAsync(page, false);
        }
    }
}
