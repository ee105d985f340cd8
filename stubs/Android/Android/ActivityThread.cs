// Stand-in for the Android system's side of an app process (android.app.ActivityThread and the activity
// manager): Main prepares the main (UI) thread's looper, loads the app's package from its manifest, launches the
// activity marked MainLauncher as the home screen's launcher would, and runs the main loop until it quits.
// StartActivity runs on that loop and keeps the task's back stack.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.App
{
	public static class ActivityThread
	{
		static readonly List<Activity> BackStack = new List<Activity>();

		internal static LoadedApk Package { get; private set; }

		/// <summary>
		/// The app's private files folder; by default a folder for its package under this machine's temporary
		/// folder.
		/// </summary>
		public static string DataDirectory { get; set; }

		/// <summary>
		/// The task's activities, the one on screen last.
		/// </summary>
		public static IReadOnlyList<Activity> Activities
		{
			get
			{
				lock (BackStack)
					return BackStack.ToArray();
			}
		}

		/// <summary>
		/// Runs the app in app's assembly on the calling thread, which becomes its main thread, until the main
		/// looper quits. An exception thrown on the main thread ends it, as it crashes an Android app.
		/// </summary>
		public static void Main(Assembly app)
		{
			Looper.PrepareMainLooper();
			lock (BackStack)
				BackStack.Clear();
			Package = new LoadedApk(app);
			Application.Context = new Application();
			// The app's files folder is its home and its personal folder (SpecialFolder.Personal).
			var files = Directory.CreateDirectory(DataDirectory ?? Path.Combine(Path.GetTempPath(), "android-data", Package.PackageName)).FullName;
			System.Environment.SetEnvironmentVariable("HOME", files);
			System.Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", files);

			var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			var intent = new Intent(Intent.ActionMain)
				.AddCategory(Intent.CategoryLauncher)
				.SetComponent(new ComponentName(Package.PackageName, launcher.FullName));
			StartActivity(Application.Context, intent);

			Looper.Loop();
		}

		internal static void StartActivity(Context from, Intent intent)
		{
			new Handler(Looper.MainLooper).Post(() => Launch(intent));
		}

		/// <summary>
		/// Takes a finished activity off the back stack; the one below comes back. When none is left the
		/// app's task is gone and its main loop ends.
		/// </summary>
		internal static void Finish(Activity activity)
		{
			new Handler(Looper.MainLooper).Post(() =>
			{
				bool wasTop;
				lock (BackStack)
				{
					wasTop = BackStack.LastOrDefault() == activity;
					if (!BackStack.Remove(activity))
						return;
				}
				if (wasTop)
				{
					activity.PerformPause();
					BackStack.LastOrDefault()?.PerformRestart();
				}
				activity.PerformStop();
				activity.PerformDestroy();
				if (Activities.Count == 0)
					Looper.MainLooper.Quit();
			});
		}

		static void Launch(Intent intent)
		{
			var type = intent.Component == null || intent.Component.PackageName != Package.PackageName
				? null
				: Package.App.GetType(intent.Component.ClassName);
			if (type == null)
			{
				// Another app on the device (the browser, a maps or share app) takes it; one aimed at an installed
				// app is that app's start, with what the intent hands it.
				var other = intent.Component != null && Package.PackageManager.IsInstalled(intent.Component.PackageName) ? intent.Component.PackageName : "another app";
				var extras = string.Concat(intent.Extras.Select(e => " " + e.Key + "=" + e.Value));
				Log.Info("ActivityManager", "START " + intent.Action + (intent.Data == null ? "" : " " + intent.Data) + extras + " (" + other + ")");
				return;
			}

			var previous = BackStack.LastOrDefault();
			if (previous != null)
				previous.PerformPause();

			var activity = (Activity)Activator.CreateInstance(type);
			activity.Intent = intent;
			lock (BackStack)
				BackStack.Add(activity);
			activity.PerformCreate(null);

			if (previous != null)
			{
				previous.PerformStop();
				if (previous.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
				{
					lock (BackStack)
						BackStack.Remove(previous);
					previous.PerformDestroy();
				}
			}
		}
	}

	/// <summary>
	/// The installed app: its assembly, and the package name and version its AndroidManifest.xml gives.
	/// </summary>
	sealed class LoadedApk
	{
		static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

		public LoadedApk(Assembly app)
		{
			App = app;
			var manifest = XDocument.Load(Path.Combine(Path.GetDirectoryName(app.Location), "AndroidManifest.xml")).Root;
			PackageName = (string)manifest.Attribute("package");
			Resources = new Resources(app);
			Assets = new AssetManager();
			PackageManager = new PackageManager(new PackageInfo { PackageName = PackageName, VersionName = (string)manifest.Attribute(AndroidNs + "versionName") });
		}

		public Assembly App { get; private set; }

		public string PackageName { get; private set; }

		public Resources Resources { get; private set; }

		public AssetManager Assets { get; private set; }

		public PackageManager PackageManager { get; private set; }
	}
}
