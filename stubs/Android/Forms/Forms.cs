// Stand-in for Xamarin.Forms.Platform.Android's start-up (Forms.Init, FormsApplicationActivity) with a headless
// Xamarin.Forms platform: Device.PlatformServices runs on the main looper of ActivityThread (main-thread calls,
// timers, the animation ticker), reports RuntimePlatform "Android" and the stand-in device's screen, and
// DependencyService gets the system resources. Renderers are registered from the ExportRenderer and ExportCell
// attributes but never drawn.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportRendererAttribute : HandlerAttribute
	{
		public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class ExportCellAttribute : HandlerAttribute
	{
		public ExportCellAttribute(Type handler, Type target) : base(handler, target)
		{
		}
	}

	public static class Forms
	{
		/// <summary>
		/// The context given to the last Init.
		/// </summary>
		public static Context Context { get; private set; }

		public static bool IsInitialized { get; private set; }

		/// <summary>
		/// True while an animation runs (the ticker is on).
		/// </summary>
		internal static bool Animating { get; private set; }

		public static void Init(Context activity, Bundle bundle)
		{
			Context = activity;
			if (IsInitialized)
				return;

			Device.PlatformServices = new AndroidServices();
			Device.Info = new AndroidDeviceInfo(activity);
			Device.SetIdiom(TargetIdiom.Phone);
			DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
			Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute) });
			IsInitialized = true;
		}

		/// <summary>
		/// The app's files folder (its home), where Xamarin.Forms keeps the images it has fetched.
		/// </summary>
		sealed class AppFiles : IIsolatedStorageFile
		{
			static string Full(string path)
			{
				return Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), path);
			}

			public Task CreateDirectoryAsync(string path)
			{
				Directory.CreateDirectory(Full(path));
				return Task.CompletedTask;
			}

			public Task<bool> GetDirectoryExistsAsync(string path)
			{
				return Task.FromResult(Directory.Exists(Full(path)));
			}

			public Task<bool> GetFileExistsAsync(string path)
			{
				return Task.FromResult(File.Exists(Full(path)));
			}

			public Task<DateTimeOffset> GetLastWriteTimeAsync(string path)
			{
				return Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
			}

			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access)
			{
				return Task.FromResult<Stream>(File.Open(Full(path), mode, access));
			}

			public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
			{
				return Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
			}
		}

		sealed class AndroidServices : IPlatformServices
		{
			static readonly HttpClient Http = new HttpClient();

			static Handler MainHandler
			{
				get { return new Handler(Looper.MainLooper); }
			}

			public bool IsInvokeRequired
			{
				get { return Thread.CurrentThread != Looper.MainLooper.Thread; }
			}

			public string RuntimePlatform
			{
				get { return Device.Android; }
			}

			public OSAppTheme RequestedTheme
			{
				get { return OSAppTheme.Light; }
			}

			public void BeginInvokeOnMainThread(Action action)
			{
				MainHandler.Post(action);
			}

			public void StartTimer(TimeSpan interval, Func<bool> callback)
			{
				MainHandler.PostDelayed(() =>
				{
					if (callback())
						StartTimer(interval, callback);
				}, (long)interval.TotalMilliseconds);
			}

			public Ticker CreateTicker()
			{
				return new AndroidTicker();
			}

			public Assembly[] GetAssemblies()
			{
				return AppDomain.CurrentDomain.GetAssemblies();
			}

			public string GetHash(string input)
			{
				return GetMD5Hash(input);
			}

			public string GetMD5Hash(string input)
			{
				return string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
			}

			public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
			{
				switch (size)
				{
					case NamedSize.Micro:
						return 10;
					case NamedSize.Small:
						return 14;
					case NamedSize.Medium:
						return 17;
					case NamedSize.Large:
						return 22;
					case NamedSize.Caption:
						return 12;
					case NamedSize.Title:
						return 24;
					case NamedSize.Header:
						return 96;
					case NamedSize.Body:
					case NamedSize.Subtitle:
						return 16;
					default:
						return 14;
				}
			}

			public Color GetNamedColor(string name)
			{
				return Color.Default;
			}

			public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
			{
				var response = await Http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
				return response.IsSuccessStatusCode ? await response.Content.ReadAsStreamAsync().ConfigureAwait(false) : null;
			}

			public IIsolatedStorageFile GetUserStoreForApplication()
			{
				return new AppFiles();
			}

			public void OpenUriAction(Uri uri)
			{
				Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri.ToString())).SetFlags(ActivityFlags.NewTask));
			}

			public void QuitApplication()
			{
				Looper.MainLooper.Quit();
			}

			public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
			{
				return new SizeRequest(Size.Zero);
			}
		}

		/// <summary>
		/// Signals the running animations about 60 times a second, on the main thread.
		/// </summary>
		sealed class AndroidTicker : Ticker
		{
			Timer _timer;

			protected override void EnableTimer()
			{
				Animating = true;
				_timer = new Timer(_ => new Handler(Looper.MainLooper).Post(() => SendSignals()), null, 16, 16);
			}

			protected override void DisableTimer()
			{
				_timer?.Dispose();
				_timer = null;
				Animating = false;
			}
		}

		sealed class AndroidDeviceInfo : DeviceInfo
		{
			readonly Android.Util.DisplayMetrics _metrics;

			public AndroidDeviceInfo(Context context)
			{
				_metrics = context.Resources.DisplayMetrics;
			}

			public override Size PixelScreenSize
			{
				get { return new Size(_metrics.WidthPixels, _metrics.HeightPixels); }
			}

			public override Size ScaledScreenSize
			{
				get { return new Size(_metrics.WidthPixels / _metrics.Density, _metrics.HeightPixels / _metrics.Density); }
			}

			public override double ScalingFactor
			{
				get { return _metrics.Density; }
			}
		}
	}

	sealed class ResourcesProvider : ISystemResourcesProvider
	{
		public IResourceDictionary GetSystemResources()
		{
			return new ResourceDictionary();
		}
	}
}

namespace Xamarin.Forms.Platform.Android
{
	/// <summary>
	/// The activity that hosts a Xamarin.Forms application. LoadApplication keeps it in FormsApplication
	/// and starts it; the activity's pause and resume put it to sleep and resume it.
	/// </summary>
	public class FormsApplicationActivity : Activity
	{
		bool _paused;

		public Application FormsApplication { get; private set; }

		protected void LoadApplication(Application application)
		{
			FormsApplication = application;
			Application.SetCurrentApplication(application);
			// As the platform makes a map's renderer once the map is among the app's pages: the renderer
			// puts the markers on the native map and tells the map's owner that the map is ready.
			application.DescendantAdded += (sender, e) =>
			{
				var map = e.Element as Maps.Map;
				if (map != null && Platform.GetRenderer(map) == null)
					Platform.SetRenderer(map, RendererFactory.GetRenderer(map));
			};
			application.SendStart();
		}

		/// <summary>
		/// The app's page has the back key first (a navigation page goes back a page); otherwise the
		/// activity finishes.
		/// </summary>
		public override void OnBackPressed()
		{
			if (FormsApplication?.MainPage?.SendBackButtonPressed() == true)
				return;
			base.OnBackPressed();
		}

		protected override void OnPause()
		{
			base.OnPause();
			_paused = true;
			FormsApplication?.SendSleep();
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (_paused)
				FormsApplication?.SendResume();
			_paused = false;
		}
	}
}
