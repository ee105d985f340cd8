// Stand-in for Google Play services' maps (Android.Gms.Maps, .Maps.Model, Android.Gms.Common) and for
// Xamarin.Forms.Maps' Android part (Xamarin.FormsMaps.Init, Xamarin.Forms.Maps.Android.MapRenderer, registered
// for Map); nothing is drawn.
using System;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Xamarin.Forms.Maps.Map), typeof(Xamarin.Forms.Maps.Android.MapRenderer))]

namespace Android.Gms.Common
{
	public class GooglePlayServicesNotAvailableException : Java.Lang.Exception
	{
	}
}

namespace Android.Gms.Maps
{
	public static class MapsInitializer
	{
		public static void Initialize(Context context)
		{
		}
	}

	public class MapView : FrameLayout
	{
		public MapView(Context context) : base(context)
		{
		}

		public GoogleMap Map { get; } = new GoogleMap();
	}

	public sealed class GoogleMap : Java.Lang.Object
	{
		internal GoogleMap()
		{
		}

		public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

		public Marker AddMarker(MarkerOptions options)
		{
			return new Marker(options.Title);
		}

		public void Clear()
		{
		}

		public void SetInfoWindowAdapter(IInfoWindowAdapter adapter)
		{
		}

		public void SetOnMarkerClickListener(IOnMarkerClickListener listener)
		{
		}

		public interface IInfoWindowAdapter : IJavaObject
		{
			Android.Views.View GetInfoContents(Marker marker);

			Android.Views.View GetInfoWindow(Marker marker);
		}

		public interface IOnMarkerClickListener : IJavaObject
		{
			bool OnMarkerClick(Marker marker);
		}

		public class InfoWindowClickEventArgs : EventArgs
		{
			public InfoWindowClickEventArgs(Marker marker)
			{
				Marker = marker;
			}

			public Marker Marker { get; private set; }
		}
	}
}

namespace Android.Gms.Maps.Model
{
	public sealed class LatLng : Java.Lang.Object
	{
		public LatLng(double latitude, double longitude)
		{
		}
	}

	public sealed class BitmapDescriptor : Java.Lang.Object
	{
		internal BitmapDescriptor(int resourceId)
		{
		}
	}

	public static class BitmapDescriptorFactory
	{
		public static BitmapDescriptor FromResource(int resourceId)
		{
			return new BitmapDescriptor(resourceId);
		}
	}

	public sealed class MarkerOptions : Java.Lang.Object
	{
		public string Title { get; private set; }

		public MarkerOptions SetPosition(LatLng position)
		{
			return this;
		}

		public MarkerOptions SetTitle(string title)
		{
			Title = title;
			return this;
		}

		public MarkerOptions InvokeIcon(BitmapDescriptor icon)
		{
			return this;
		}

		public MarkerOptions InfoWindowAnchor(float u, float v)
		{
			return this;
		}
	}

	public sealed class Marker : Java.Lang.Object
	{
		internal Marker(string title)
		{
			Title = title;
		}

		public string Title { get; set; }

		public void Remove()
		{
		}

		public void ShowInfoWindow()
		{
		}
	}
}

namespace Xamarin
{
	public static class FormsMaps
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(Activity activity, Bundle bundle)
		{
			IsInitialized = true;
		}
	}
}

namespace Xamarin.Forms.Maps.Android
{
	public class MapRenderer : ViewRenderer
	{
		protected GoogleMap NativeMap
		{
			get { return ((MapView)Control).Map; }
		}

		protected override global::Android.Views.View CreateNativeControl()
		{
			return new MapView(Context);
		}
	}
}
