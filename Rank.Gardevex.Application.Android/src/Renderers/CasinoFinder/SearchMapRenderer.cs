/*
 * Android map renderer for SearchMap. It keeps one dictionary from casino Id to the Casino and its
 * Marker, shared by reference with InfoWindowAdapter and MarkerClickListener, which map a marker
 * back to its casino by parsing the title. When an element is attached it wires info window taps,
 * the adapter and the click listener, then places the user pin and casino pins and applies the
 * zoom region. Later property changes redraw only the affected part, and Dispose removes the
 * markers and releases the native map objects.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Views;
using Android.Widget;

using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;

using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;


namespace Rank.Gardevex.Application.Android.Renderers.CasinoFinder
{
	public class SearchMapRenderer : MapRenderer
	{
		Marker _userLocationMarker;
		GoogleMap.IInfoWindowAdapter _infoWindowAdapter;
		MarkerClickListener _markerClickListener;
		/// <summary>
		/// The dictionary is cleared and refilled in place rather than replaced, because the
		/// adapter and the listener hold this same instance.
		/// </summary>
		readonly Dictionary<int,KeyValuePair<Casino, Marker>> _markerData = new Dictionary<int, KeyValuePair<Casino, Marker>>();

		public SearchMapRenderer()
		{	
		}

		private SearchMap MapElement {
			get { return (SearchMap)Element; }
		}

		private MapView MapView {
			get { return (MapView)Control; }
		}

		/// <summary>
		/// Markers are removed from the map before their Java peers are disposed, and the native
		/// map is cleared before the base dispose runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// remove all the markers
			foreach (var kvp in _markerData)
			{
				kvp.Value.Value.Remove();
				kvp.Value.Value.Dispose();
			}
			_markerData.Clear();

			if (_userLocationMarker != null)
			{
				_userLocationMarker.Remove();
				_userLocationMarker.Dispose();
				_userLocationMarker = null;
			}

			_infoWindowAdapter = null;
			_markerClickListener = null;

			if (MapView.TouchDelegate != null)
			{
				MapView.TouchDelegate.Dispose();
				MapView.TouchDelegate = null;
			}

			if (_infoWindowAdapter != null)
			{
				_infoWindowAdapter.Dispose();
				_infoWindowAdapter = null;
			}

			if (_markerClickListener != null)
			{
				_markerClickListener.Dispose();
				_markerClickListener = null;
			}

			NativeMap.Clear();
			NativeMap.Dispose();

			if (MapView.Map != null)
			{
				MapView.Map.Clear();
				MapView.Map.Dispose();
			}
			MapView.Dispose();

			base.Dispose(disposing);

			
		}

		protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
		{
			base.OnElementChanged(e);
			ObjectDisposer.SubscribeElement(this, e.NewElement);
			if (MapView.Map != null)
			{
				MapView.Map.InfoWindowClick += (sender, args) => {
					// ignore pressing user location
					if (args.Marker.Title=="UserLocation")
						return;

					// This uses the same title-to-Id lookup as the click listener; the command
					// receives the Casino and runs only if CanExecute allows it.
					var casino = _markerData[int.Parse(args.Marker.Title)].Key;
					if (MapElement.MapInfoWindowCommand != null)
					{
						if (MapElement.MapInfoWindowCommand.CanExecute(casino))
							MapElement.MapInfoWindowCommand.Execute(casino);
					}
				};

				_infoWindowAdapter = new InfoWindowAdapter(Context, _markerData);
				MapView.Map.SetInfoWindowAdapter(_infoWindowAdapter);

				_markerClickListener = new MarkerClickListener(MapElement, _markerData);
				MapView.Map.SetOnMarkerClickListener(_markerClickListener);

				// Order of setup: the user pin first, then the casino pins, then the zoom region
				// stored on the element.
				PlaceUserMarker();
				PlaceCasinoMarkers();
				ZoomMap();
			}  
		}

		/// <summary>
		/// Forces the native map to exactly the renderer's size, placed at its own origin; for
		/// bounds 10,20,410,620 it is measured and laid out as 400 by 600.
		/// </summary>
		protected override void OnLayout(bool changed, int l, int t, int r, int b)
		{
			if (Control == null) {
				return;
			}

			Control.Measure (
				MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly), 
				MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly));

			Control.Layout (0, 0, r - l, b - t);

		}

		protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Skips changes that arrive after the renderer or its native view has lost its Java
			// handle.
			if (Handle == IntPtr.Zero || Control == null || Control.Handle == IntPtr.Zero)
			{
				return;
			}

			base.OnElementPropertyChanged(sender, e);

			// This property change is used as a trigger: the command runs with a null parameter,
			// and no other handling follows.
			if (e.PropertyName == "MapCompletedCommand")
			{
				if (MapElement.MapCompletedCommand != null)
				{
					if (MapElement.MapCompletedCommand.CanExecute(null))
						MapElement.MapCompletedCommand.Execute(null);
				}
				return;
			}

			if (e.PropertyName == SearchMap.ZoomRectangleProperty.PropertyName)
			{
				ZoomMap();
			}

			if (e.PropertyName == SearchMap.UserLocationProperty.PropertyName)
			{
				PlaceUserMarker();
			}

			if (e.PropertyName == SearchMap.CasinosProperty.PropertyName)
			{
				PlaceCasinoMarkers();
			}

		}

		void ZoomMap()
		{
			if (MapElement.ZoomRectangle == null) {
				return;
			}

			// Center.Y is used as latitude and Center.X as longitude; Height and Width become the
			// latitude and longitude spans in degrees.
			var rect = MapElement.ZoomRectangle.Value;
			var mapSpan = new Xamarin.Forms.Maps.MapSpan(
				new Xamarin.Forms.Maps.Position(rect.Center.Y, rect.Center.X),
				rect.Height,
				rect.Width);
			MapElement.MoveToRegion(mapSpan);

		}

		void PlaceUserMarker()
		{
			try
			{
				// The old pin is removed first, so resetting the location to the default also
				// clears it from the map.
				if (_userLocationMarker != null)
					_userLocationMarker.Remove();

				// A position of exactly 0,0 counts as no location.
				if (MapElement.UserLocation == new Xamarin.Forms.Maps.Position())
					return;

				var options = new MarkerOptions();
				var pinLocation = new LatLng (MapElement.UserLocation.Latitude, MapElement.UserLocation.Longitude);
				options.SetPosition(pinLocation);
				options.SetTitle("UserLocation");
	            options.InvokeIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.UserLocationMapPin));

				_userLocationMarker = MapView.Map.AddMarker(options);
			}
			catch (Exception ex)
			{
				// Failures are reported and swallowed, which leaves the map without the pin.
				Xamarin.Insights.Report(ex);
			}
		}

		void PlaceCasinoMarkers()
		{
			try
			{
				if (MapView.Map != null)
				{
					// Every call rebuilds all casino pins from scratch.
					foreach (var kvp in _markerData)
						kvp.Value.Value.Remove();
					_markerData.Clear();

					if (MapElement.Casinos != null)
					{
						foreach (Casino casino in MapElement.Casinos)
						{
							var options = new MarkerOptions();
							var pinLocation = new LatLng (casino.Position.Latitude, casino.Position.Longitude);
							options.SetPosition(pinLocation);
							// The title carries the Id in invariant form so the int.Parse calls in
							// the other handlers can read it back. With duplicate Ids, the later
							// casino replaces the dictionary entry.
							options.SetTitle(casino.Id.ToString(CultureInfo.InvariantCulture));
                            options.InvokeIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.CasinoMapPin));
							// The anchor is given as fractions of the icon size: 40% across, and
							// the negative vertical value places the window above the icon's top
							// edge.
							options.InfoWindowAnchor (0.4f, -0.1f);

							var marker = MapView.Map.AddMarker(options);
							_markerData [casino.Id] = new KeyValuePair<Casino, Marker> (casino, marker);
						}
					}
				}
			}
			catch (Exception ex)
			{
				Xamarin.Insights.Report(ex);
			}
		}
	}
}
