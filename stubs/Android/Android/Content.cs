// Stand-in for Mono.Android's Android.Content, .Content.PM and .Content.Res: contexts, intents, the package
// manager of a device with this app and the others it installs, and the app's resources (the drawables and ids of the
// Resource class its build generates, the files under Resources/ beside the app, and the one system dimension
// the app reads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Content
{
	public class Context : Java.Lang.Object
	{
		public const string ConnectivityService = "connectivity";
		public const string LocationService = "location";
		public const string NotificationService = "notification";

		/// <summary>
		/// A name missing from this table makes GetSystemService throw KeyNotFoundException in this
		/// stub, whereas Android returns null for an unknown service name.
		/// </summary>
		static readonly Dictionary<string, Java.Lang.Object> SystemServices = new Dictionary<string, Java.Lang.Object>
		{
			{ ConnectivityService, new Android.Net.ConnectivityManager() },
			{ LocationService, new Android.Locations.LocationManager() },
			{ NotificationService, new NotificationManager() }
		};

		public virtual string PackageName { get { return ActivityThread.Package.PackageName; } }

		public virtual Resources Resources { get { return ActivityThread.Package.Resources; } }

		public virtual AssetManager Assets { get { return ActivityThread.Package.Assets; } }

		public virtual PackageManager PackageManager { get { return ActivityThread.Package.PackageManager; } }

		public virtual Context ApplicationContext { get { return Android.App.Application.Context; } }

		public virtual Java.Lang.Object GetSystemService(string name)
		{
			return SystemServices[name];
		}

		public virtual void StartActivity(Intent intent)
		{
			ActivityThread.StartActivity(this, intent);
		}
	}

	public class ContextWrapper : Context
	{
		readonly Context _base = new Context();

		public Context BaseContext { get { return _base; } }
	}

	[Flags]
	public enum ActivityFlags
	{
		NewTask = 0x10000000,
		ResetTaskIfNeeded = 0x00200000
	}

	public class ComponentName : Java.Lang.Object
	{
		public ComponentName(string pkg, string cls)
		{
			PackageName = pkg;
			ClassName = cls;
		}

		public string PackageName { get; private set; }

		public string ClassName { get; private set; }
	}

	public class Intent : Java.Lang.Object, IParcelable
	{
		public const string ActionMain = "android.intent.action.MAIN";
		public const string ActionView = "android.intent.action.VIEW";
		public const string ActionSend = "android.intent.action.SEND";
		public const string CategoryLauncher = "android.intent.category.LAUNCHER";
		public const string ExtraText = "android.intent.extra.TEXT";
		public const string ExtraStream = "android.intent.extra.STREAM";

		public Intent(string action)
		{
			Action = action;
		}

		public Intent(string action, Android.Net.Uri uri)
		{
			Action = action;
			Data = uri;
		}

		public Intent(Context packageContext, Type type)
		{
			Component = new ComponentName(packageContext.PackageName, type.FullName);
		}

		public string Action { get; private set; }

		public Android.Net.Uri Data { get; private set; }

		public ComponentName Component { get; private set; }

		internal string Type { get; private set; }

		/// <summary>
		/// The extras put in, in order.
		/// </summary>
		internal List<KeyValuePair<string, object>> Extras { get; } = new List<KeyValuePair<string, object>>();

		public Intent PutExtra(string name, string value)
		{
			Extras.RemoveAll(e => e.Key == name);
			Extras.Add(new KeyValuePair<string, object>(name, value));
			return this;
		}

		public Intent PutExtra(string name, IParcelable value)
		{
			Extras.RemoveAll(e => e.Key == name);
			Extras.Add(new KeyValuePair<string, object>(name, value));
			return this;
		}

		public Intent SetType(string type)
		{
			Type = type;
			return this;
		}

		/// <summary>
		/// The category is ignored in this stub, whereas Android adds it to the intent's
		/// categories.
		/// </summary>
		public Intent AddCategory(string category)
		{
			return this;
		}

		/// <summary>
		/// The flags are ignored in this stub, whereas Android stores them on the intent.
		/// </summary>
		public Intent SetFlags(ActivityFlags flags)
		{
			return this;
		}

		public Intent SetComponent(ComponentName component)
		{
			Component = component;
			return this;
		}
	}

	public class DialogClickEventArgs : EventArgs
	{
		public DialogClickEventArgs(int which)
		{
			Which = which;
		}

		public int Which { get; private set; }
	}
}

namespace Android.Content.PM
{
	public enum ScreenOrientation
	{
		Landscape = 0,
		Portrait = 1,
		ReverseLandscape = 8
	}

	[Flags]
	public enum ConfigChanges
	{
		Orientation = 0x80,
		ScreenSize = 0x400
	}

	public enum LaunchMode
	{
		Multiple = 0,
		SingleTop = 1
	}

	[Flags]
	public enum PackageInfoFlags
	{
		Activities = 1
	}

	public class ApplicationInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }
	}

	public class ActivityInfo : Java.Lang.Object
	{
		public string Name { get; set; }

		public LaunchMode LaunchMode { get; set; }

		public ApplicationInfo ApplicationInfo { get; set; }
	}

	public class ResolveInfo : Java.Lang.Object
	{
		public ActivityInfo ActivityInfo { get; set; }
	}

	public class PackageInfo : Java.Lang.Object
	{
		public string PackageName { get; set; }

		public string VersionName { get; set; }
	}

	/// <summary>
	/// The device's installed packages: this app, whose activities take no implicit intent, and the apps the
	/// device installs (Install), each with a share activity, PACKAGE.ShareActivity, that takes sent text.
	/// </summary>
	public class PackageManager : Java.Lang.Object
	{
		readonly PackageInfo _package;
		readonly List<string> _installed = new List<string>();

		internal PackageManager(PackageInfo package)
		{
			_package = package;
		}

		internal void Install(string packageName)
		{
			lock (_installed)
			{
				if (IsInstalled(packageName))
					return;
				_installed.Add(packageName);
			}
			Log.Info("PackageManager", "installed " + packageName);
		}

		internal bool IsInstalled(string packageName)
		{
			lock (_installed)
				return packageName == _package.PackageName || _installed.Contains(packageName);
		}

		public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
		{
			GetApplicationInfo(packageName, flags);
			// Whatever package is asked for, this stub returns this app's own name and version,
			// whereas Android returns the requested package's details.
			return new PackageInfo { PackageName = _package.PackageName, VersionName = _package.VersionName };
		}

		public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags)
		{
			if (!IsInstalled(packageName))
				throw new NameNotFoundException(packageName);
			return new ApplicationInfo { PackageName = packageName };
		}

		public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags)
		{
			// Only a send of text is resolved here. Android matches any intent against the intent
			// filters of every installed activity.
			if (intent.Action != Intent.ActionSend || intent.Type == null || !intent.Type.StartsWith("text/"))
				return new List<ResolveInfo>();
			lock (_installed)
				return _installed.Select(p => new ResolveInfo { ActivityInfo = new ActivityInfo { Name = p + ".ShareActivity", ApplicationInfo = new ApplicationInfo { PackageName = p } } }).ToList();
		}

		public class NameNotFoundException : AndroidException
		{
			public NameNotFoundException(string name) : base(name)
			{
			}
		}
	}
}

namespace Android.Content.Res
{
	public class AssetManager : Java.Lang.Object
	{
	}

	/// <summary>
	/// The app's resources. Ids come from the app's generated Resource class, found through its
	/// ResourceDesignerAttribute; names match whatever their case, as the Android build lower-cases them. A
	/// drawable's file is Resources/drawable/NAME.png beside the app.
	/// </summary>
	public class Resources : Java.Lang.Object
	{
		const int StatusBarHeightId = 0x01050010;
		readonly Assembly _app;

		internal Resources(Assembly app)
		{
			_app = app;
		}

		public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

		public int GetIdentifier(string name, string defType, string defPackage)
		{
			if (defPackage == "android")
				return name == "status_bar_height" && defType == "dimen" ? StatusBarHeightId : 0;
			var field = ResourceFields(defType).FirstOrDefault(f => f.Name.ToLowerInvariant() == name.ToLowerInvariant());
			return field == null ? 0 : (int)field.GetValue(null);
		}

		public int GetDimensionPixelSize(int id)
		{
			// Unknown ids give 0 in this stub, whereas Android throws Resources.NotFoundException.
			// The status bar height is fixed here at 25 times the density, rather than being read
			// from the system's resources.
			return id == StatusBarHeightId ? (int)(25 * DisplayMetrics.Density) : 0;
		}

		internal string GetDrawablePath(int id)
		{
			var field = ResourceFields("drawable").FirstOrDefault(f => (int)f.GetValue(null) == id);
			return field == null ? null : Path.Combine(Path.GetDirectoryName(_app.Location), "Resources", "drawable", field.Name + ".png");
		}

		IEnumerable<FieldInfo> ResourceFields(string type)
		{
			var designer = _app.GetCustomAttribute<ResourceDesignerAttribute>();
			var kind = designer == null ? null : _app.GetType(designer.FullName)?.GetNestedTypes().FirstOrDefault(t => t.Name.ToLowerInvariant() == type);
			return kind == null ? Enumerable.Empty<FieldInfo>() : kind.GetFields(BindingFlags.Public | BindingFlags.Static);
		}
	}
}
