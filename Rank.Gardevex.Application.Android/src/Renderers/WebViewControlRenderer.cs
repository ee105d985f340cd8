/*
 * Configures a web view so that link taps go through the shared control's commands, and a first
 * page can optionally be clicked automatically before it is shown. The renderer applies the native
 * settings and installs a WebClient. WebClient hides the view while each page loads, runs the
 * page-loaded command, and then either injects a click on the first page or reveals the view and
 * marks loading complete. Setting the control's script property loads that value into the view.
 */
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Graphics;
using Android.Content.Res;
using Android.Content;
using Android.OS;
using Android.Webkit;
using System.ComponentModel;
using Rank.Gardevex.Application.Android.Renderers;
using Android.Text;
using Android.Util;
using Android.Text.Method;
using Android.Widget;
using WebView = Xamarin.Forms.WebView;

namespace Rank.Gardevex.Application.Android.Renderers
{
	public class WebViewControlRenderer : WebViewRenderer {
		public WebViewControlRenderer()
		{
		}	

		protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
		{
			base.OnElementChanged(e);

			ObjectDisposer.SubscribeElement(this, e.NewElement);

			//set url handler (so that we don't actually navigate to a new page)
			Control.SetWebViewClient(new WebClient((Core.Controls.WebViewControl)Element));
			Control.SetWebChromeClient(new WebChromeClient());

			#pragma warning disable CS0618 // some WebSettings members set below are obsolete

			Control.Settings.JavaScriptEnabled = true;
			Control.Settings.AllowContentAccess = true;
			Control.Settings.AllowFileAccess = true;

			Control.Settings.AllowFileAccessFromFileURLs = false;
			Control.Settings.AllowUniversalAccessFromFileURLs = false;

			Control.Settings.EnableSmoothTransition ();
			Control.Settings.DatabaseEnabled = true;
		    Control.Settings.DomStorageEnabled = true;

			Control.Settings.LightTouchEnabled = true;
			Control.Settings.PluginsEnabled = true;

			Control.Settings.SetAppCacheEnabled (true);

			Control.Settings.SetEnableSmoothTransition (true);

			Control.Settings.SetGeolocationEnabled (true);
			Control.Settings.JavaScriptCanOpenWindowsAutomatically = true;
			Control.Settings.LoadsImagesAutomatically = true;

			Control.Settings.SaveFormData = true;

			Control.SetBackgroundColor(global::Android.Graphics.Color.Transparent);
		   
			// The autoplay setting exists only from API level 17, so older devices skip it.
			if (global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.JellyBeanMr1) 
		    {
			Control.Settings.MediaPlaybackRequiresUserGesture = false;

			}
		}

		protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.OnElementPropertyChanged(sender, e);

			if (e.PropertyName == Core.Controls.WebViewControl.ExecuteJavascriptProperty.PropertyName)
			{
				var javascript = ((Core.Controls.WebViewControl)Element).ExecuteJavascript;
				// The value is loaded as a URL, so it runs as script only when it uses the
				// javascript: scheme.
				Control.LoadUrl(javascript);
			}
		}
	}

	public class WebClient : WebViewClient
	{
		readonly Core.Controls.WebViewControl _webView;
		/// <summary>
		/// Holds the first URL whose load finished, and later pages are compared against it.
		/// </summary>
		string _url;

		public WebClient(Core.Controls.WebViewControl webView)
		{
			_webView = webView;
		}

	    public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url)
	    {
	        var loadCommand = _webView.UrlLoadingCommand;
	        if (loadCommand != null && loadCommand.CanExecute(url))
	        {
	            loadCommand.Execute(url);
	        }
	        else
	        {
	            view.LoadUrl(url);
	        }
	      
	        // Returning true stops the web view from handling the URL itself, so either the
	        // command or the explicit load above decides where it goes.
	        return true;
	    }

		public override void OnPageStarted(global::Android.Webkit.WebView view, string url, global::Android.Graphics.Bitmap favicon)
		{
			base.OnPageStarted(view, url, favicon);
			// The view stays hidden until OnPageFinished decides the page may be shown.
			view.Visibility = global::Android.Views.ViewStates.Invisible;
		}


		public override void OnPageFinished(global::Android.Webkit.WebView view, string url)
		{
			var pageLoadedCommand = _webView.PageLoadedCommand;
			if (pageLoadedCommand != null && pageLoadedCommand.CanExecute(url))
			{
				pageLoadedCommand.Execute(url);
			}

			base.OnPageFinished(view, url);

			// Example: page A finishes first and is stored. With a selector set, a click is
			// injected and the view stays hidden. If that click leads to page B, B differs from A,
			// so B is shown and loading is marked complete.
			if (_url == null)
			{
				_url = url;
			}

			if (!string.IsNullOrEmpty(_webView.JQuerySelector) && _url == url)
			{
				_url = url;
				// The script relies on jQuery being on the page and dispatches a bubbling,
				// cancelable click on the first element that matches the selector.
				var jQueryJs = string.Format(
					"javascript:(function(){{l=$('{0}')[0];e=document.createEvent('HTMLEvents');e.initEvent('click',true,true);l.dispatchEvent(e);}})()",
					_webView.JQuerySelector);

				view.LoadUrl(jQueryJs);
			}
			else
			{
				view.Visibility = global::Android.Views.ViewStates.Visible;
				_webView.LoadingCompleted = true;
			}
		}
	}
}
