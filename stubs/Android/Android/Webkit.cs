// Stand-in for Mono.Android's Android.Webkit: the web view, its settings and clients, and the cookie managers.
// No page is fetched or drawn: the web view keeps the address (or the HTML) it loads and reports each load to its
// client on the main looper, as a page that finishes (or fails) does.
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;

namespace Android.Webkit
{
	public class WebView : ViewGroup
	{
		public WebView(Context context) : base(context)
		{
		}

		public WebSettings Settings { get; } = new WebSettings();

		public WebViewClient WebViewClient { get; private set; }

		public string Url { get; private set; }

		/// <summary>
		/// The HTML loaded with LoadDataWithBaseURL, null for a page loaded by its address.
		/// </summary>
		internal string Data { get; private set; }

		/// <summary>
		/// A javascript: address runs in the page on screen and loads no page.
		/// </summary>
		public void LoadUrl(string url)
		{
			if (url != null && url.StartsWith("javascript:"))
				return;
			Data = null;
			Load(url);
		}

		public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
		{
			Data = data;
			Load(baseUrl ?? "about:blank");
		}

		void Load(string url)
		{
			Url = url;
			new Handler(Looper.MainLooper).Post(() =>
			{
				WebViewClient?.OnPageStarted(this, url, null);
				WebViewClient?.OnPageFinished(this, url);
			});
		}

		public void SetWebViewClient(WebViewClient client)
		{
			WebViewClient = client;
		}

		public void SetWebChromeClient(WebChromeClient client)
		{
		}

		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
		}
	}

	public class WebSettings : Java.Lang.Object
	{
		public bool JavaScriptEnabled { get; set; }

		public bool AllowContentAccess { get; set; }

		public bool AllowFileAccess { get; set; }

		public bool AllowFileAccessFromFileURLs { get; set; }

		public bool AllowUniversalAccessFromFileURLs { get; set; }

		public bool DatabaseEnabled { get; set; }

		public bool DomStorageEnabled { get; set; }

		public bool LightTouchEnabled { get; set; }

		public bool PluginsEnabled { get; set; }

		public bool JavaScriptCanOpenWindowsAutomatically { get; set; }

		public bool LoadsImagesAutomatically { get; set; }

		public bool SaveFormData { get; set; }

		public bool MediaPlaybackRequiresUserGesture { get; set; }

		public bool EnableSmoothTransition()
		{
			return false;
		}

		public void SetEnableSmoothTransition(bool enable)
		{
		}

		public void SetAppCacheEnabled(bool flag)
		{
		}

		public void SetGeolocationEnabled(bool flag)
		{
		}
	}

	public class WebViewClient : Java.Lang.Object
	{
		public virtual bool ShouldOverrideUrlLoading(WebView view, string url)
		{
			return false;
		}

		public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
		{
		}

		public virtual void OnPageFinished(WebView view, string url)
		{
		}
	}

	public class WebChromeClient : Java.Lang.Object
	{
	}

	public sealed class CookieSyncManager : Java.Lang.Object
	{
		CookieSyncManager()
		{
		}

		public static CookieSyncManager Instance { get; private set; }

		public static CookieSyncManager CreateInstance(Context context)
		{
			return Instance ?? (Instance = new CookieSyncManager());
		}

		public void StartSync()
		{
		}

		public void StopSync()
		{
		}
	}

	public sealed class CookieManager : Java.Lang.Object
	{
		CookieManager()
		{
		}

		public static CookieManager Instance { get; } = new CookieManager();

		public void SetAcceptCookie(bool accept)
		{
		}
	}
}
