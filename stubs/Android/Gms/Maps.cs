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
		/// <summary>
		/// Does nothing here, where Google's initializer readies the maps library for use.
		/// </summary>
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

	/// <summary>
	/// The map a MapView shows: its markers, the marker click listener and the info window adapter. A marker
	/// click goes to the listener; when none takes it, the marker's info window opens, as on the device.
	/// </summary>
	public sealed class GoogleMap : Java.Lang.Object
	{
		readonly System.Collections.Generic.List<Marker> _markers = new System.Collections.Generic.List<Marker>();
		IOnMarkerClickListener _markerClickListener;

		internal GoogleMap()
		{
		}

		public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;

		internal IInfoWindowAdapter InfoWindowAdapter { get; private set; }

		internal System.Collections.Generic.IReadOnlyList<Marker> Markers
		{
			get { return _markers.ToArray(); }
		}

		public Marker AddMarker(MarkerOptions options)
		{
			var marker = new Marker(this, options.Title);
			_markers.Add(marker);
			return marker;
		}

		public void Clear()
		{
			_markers.Clear();
		}

		public void SetInfoWindowAdapter(IInfoWindowAdapter adapter)
		{
			InfoWindowAdapter = adapter;
		}

		public void SetOnMarkerClickListener(IOnMarkerClickListener listener)
		{
			_markerClickListener = listener;
		}

		internal void ClickMarker(Marker marker)
		{
			if (_markerClickListener == null || !_markerClickListener.OnMarkerClick(marker))
				marker.ShowInfoWindow();
		}

		internal void ClickInfoWindow(Marker marker)
		{
			InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
		}

		internal void Remove(Marker marker)
		{
			_markers.Remove(marker);
		}

		internal void InfoWindowShown(Marker marker)
		{
			foreach (var other in _markers)
				other.IsInfoWindowShown = other == marker;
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
		/// <summary>
		/// The coordinates are dropped; unlike Google's LatLng, this one keeps no latitude or
		/// longitude.
		/// </summary>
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

		/// <summary>
		/// Position, icon and anchor are ignored by these setters, so a marker made from these
		/// options carries only its title.
		/// </summary>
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
		readonly GoogleMap _map;

		internal Marker(GoogleMap map, string title)
		{
			_map = map;
			Title = title;
		}

		public string Title { get; set; }

		internal bool IsInfoWindowShown { get; set; }

		public void Remove()
		{
			_map.Remove(this);
		}

		public void ShowInfoWindow()
		{
			_map.InfoWindowShown(this);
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
