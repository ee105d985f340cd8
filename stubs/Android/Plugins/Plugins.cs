// Stand-in for the Android parts of the plugins 004 starts: AppsFlyer (Com.Appsflyer), Plot (PlotProjects.Plugin),
// Google Analytics v4 (Android.Gms.Analytics), ImageCircle's Droid renderer (registered for CircleImage) and
// Donky's Android module; each writes a line to the log where the real one would reach its service.
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Util;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ImageCircle.Forms.Plugin.Abstractions.CircleImage), typeof(ImageCircle.Forms.Plugin.Droid.ImageCircleRenderer))]

namespace Com.Appsflyer
{
	public static class AppsFlyerLib
	{
		static string _key;

		public static void SetAppsFlyerKey(string key)
		{
			_key = key;
		}

		/// <summary>
		/// Only logs; the AppsFlyer SDK reports the launch to AppsFlyer's servers.
		/// </summary>
		public static void SendTracking(Context context)
		{
			Log.Info("AppsFlyer", "launch tracked for " + context.PackageName + " with key " + _key);
		}
	}
}

namespace PlotProjects.Plugin
{
	public sealed class Plot : Java.Lang.Object
	{
		static Plot _instance;

		Plot()
		{
		}

		public static Plot GetInstance(Context context)
		{
			if (_instance == null)
			{
				_instance = new Plot();
				Log.Info("Plot", "started for " + context.PackageName);
			}
			return _instance;
		}
	}
}

namespace Android.Gms.Analytics
{
	public sealed class GoogleAnalytics : Java.Lang.Object
	{
		static readonly GoogleAnalytics Instance = new GoogleAnalytics();

		GoogleAnalytics()
		{
		}

		public static GoogleAnalytics GetInstance(Context context)
		{
			return Instance;
		}

		public void SetLocalDispatchPeriod(int dispatchPeriodInSeconds)
		{
		}

		public Tracker NewTracker(string trackingId)
		{
			return new Tracker(trackingId);
		}
	}

	public sealed class Tracker : Java.Lang.Object
	{
		readonly string _trackingId;
		string _screenName;

		internal Tracker(string trackingId)
		{
			_trackingId = trackingId;
		}

		public void SetScreenName(string screenName)
		{
			_screenName = screenName;
		}

		/// <summary>
		/// Only logs the hit; Google Analytics sends it to its servers.
		/// </summary>
		public void Send(IDictionary<string, string> hit)
		{
			Log.Info("GAv4", _trackingId + " " + _screenName + ": " + string.Join(", ", hit.Select(p => p.Key + "=" + p.Value)));
		}
	}

	public static class HitBuilders
	{
		public class ScreenViewBuilder : Java.Lang.Object
		{
			public IDictionary<string, string> Build()
			{
				return new Dictionary<string, string> { { "&t", "screenview" } };
			}
		}
	}
}

namespace ImageCircle.Forms.Plugin.Droid
{
	/// <summary>
	/// Overrides nothing, so a CircleImage draws as a plain Image, without the plugin's circular
	/// clip and border.
	/// </summary>
	public class ImageCircleRenderer : ImageRenderer
	{
		public static void Init()
		{
		}
	}
}

namespace Donky.Core.Xamarin.Android
{
	public static class DonkyAndroid
	{
		public static void ActivityLaunchedWithIntent(Activity activity)
		{
			global::Android.Util.Log.Info("Donky", "launched with " + activity.Intent?.Action);
		}
	}
}
