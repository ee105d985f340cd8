/*
 * Copies a Forms element's StyleId into the native view's ContentDescription and applies the theme
 * style named by its ClassId. It does nothing for a null element, a null view, or a native view
 * whose Java handle is zero.
 */
using Android.Views;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Android.Renderers
{
    public static class AutomationRenderer
    {
        public static void Render(Element formsElement, global::Android.Views.View nativeView)
        {
            if (formsElement == null || nativeView == null || nativeView.Handle == System.IntPtr.Zero)
            {
                return;
            }
           
            if (!string.IsNullOrEmpty(formsElement.StyleId))
            {
                nativeView.ContentDescription = formsElement.StyleId;
            }

            if (!string.IsNullOrEmpty(formsElement.ClassId))
            {
                var formsView = formsElement as Xamarin.Forms.View;
                if (formsView == null)
                {
                    // Elements that are not Views still get the ContentDescription, but no style
                    // is applied to them.
                    return;
                }
                Theme.ApplyStyle(formsView, formsElement.ClassId);
            }
        }
    }
}
