/*
 * Wraps the standard Xamarin.Forms search bar renderer and adds the element subscription and
 * automation setup on each element change.
 */
using Android.Animation;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Java.Lang;
using Microsoft.CSharp.RuntimeBinder;
using Rank.Gardevex.Application.Core;
using Rank.Gardevex.Application.Core.Controls;
using XForms = Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rank.Gardevex.Application.Android.Renderers
{
	public class SearchBarControlRenderer : Xamarin.Forms.Platform.Android.SearchBarRenderer
	{
		public SearchBarControlRenderer()
		{
		}

		protected override void OnElementChanged (XForms.Platform.Android.ElementChangedEventArgs<XForms.SearchBar> e)
		{
			// The base call runs first because it creates the native search view that is then
			// passed on as Control.
			base.OnElementChanged(e);

            this.SubscribeElement(e.NewElement);

            AutomationRenderer.Render(e.NewElement, Control);
		}
	}
}
