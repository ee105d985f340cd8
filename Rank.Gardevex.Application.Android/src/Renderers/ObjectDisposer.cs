/*
 * Ties the disposal of native Android objects to the destruction of the Forms page that contains a
 * given element. SubscribeElement hooks that page's Destroying event, and Destroy then runs three
 * cleanup steps on the main thread. Each step sits in its own try block, so an exception in one
 * step does not stop the next.
 */
using System;
using System.Reflection;
using Android.Views;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

namespace Rank.Gardevex.Application.Android.Renderers
{
    public static class ObjectDisposer
    {
        public static void SubscribeElement(this IDisposable disposable, Element formsElement)
        {
            var page = formsElement.GetContainingPage();
            // An element that is not yet inside a page gets no subscription, so nothing is
            // disposed for it later.
            if (page != null)
            {
                page.Destroying += (sender, args) => Destroy(disposable, formsElement);
            }
        }

        public static void Destroy(IDisposable disposable, Element formsElement)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var v = disposable as View;
                    if (v != null && v.Handle != IntPtr.Zero)
                        v.DestroyDrawingCache();
                }
                catch
                {
                }

                try
                {
                    var javaObject = disposable as Java.Lang.Object;

                    // A zero handle means the Java peer is already gone; returning here skips both
                    // Dispose and the Control step below.
                    if (javaObject != null && javaObject.Handle == IntPtr.Zero)
                        return;

                    disposable.Dispose();
                }
                catch
                {
                }

                try
                {
                    // dynamic lets any renderer type expose Control; reflection first confirms
                    // that such a property exists.
                    dynamic renderer = disposable;

                    if (disposable.GetType().GetProperty("Control") != null && renderer.Control != null)
                    {
                        renderer.Control.Dispose();
                    }
                }
                catch
                {
                }
            });
        }
        
    }
}
