// Stand-in for Mono.Android's Android.Net, .Animation and .Locations: URIs, the connectivity manager (the
// device's network is this machine's: connected while it has an interface that is up, loopback included), the
// property animator, and the location manager, which keeps the device's last location and hands each new one to
// the listeners of its provider.
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using Android.OS;
using Android.Runtime;

namespace Android.Net
{
	public sealed class Uri : Java.Lang.Object, IParcelable
	{
		readonly string _uri;

		Uri(string uri)
		{
			_uri = uri;
		}

		public static Uri Parse(string uriString)
		{
			return new Uri(uriString);
		}

		public static Uri FromFile(Java.IO.File file)
		{
			return new Uri("file://" + file.AbsolutePath);
		}

		public override string ToString()
		{
			return _uri;
		}
	}

	public class NetworkInfo : Java.Lang.Object
	{
		public bool IsConnected { get; internal set; }
	}

	public class ConnectivityManager : Java.Lang.Object
	{
		public NetworkInfo ActiveNetworkInfo
		{
			get
			{
				var up = NetworkInterface.GetAllNetworkInterfaces().Any(n => n.OperationalStatus == OperationalStatus.Up || n.NetworkInterfaceType == NetworkInterfaceType.Loopback);
				return up ? new NetworkInfo { IsConnected = true } : null;
			}
		}
	}
}

namespace Android.Animation
{
	public class Animator : Java.Lang.Object
	{
		public virtual void Start()
		{
		}
	}

	public class ValueAnimator : Animator
	{
	}

	public sealed class ObjectAnimator : ValueAnimator
	{
		ObjectAnimator()
		{
		}

		public static ObjectAnimator OfInt(Java.Lang.Object target, string propertyName, params int[] values)
		{
			return new ObjectAnimator();
		}

		public ObjectAnimator SetDuration(long duration)
		{
			return this;
		}
	}
}

namespace Android.Locations
{
	public interface ILocationListener : IJavaObject
	{
		void OnLocationChanged(Location location);
	}

	public class Location : Java.Lang.Object
	{
		public Location(string provider)
		{
			Provider = provider;
		}

		public string Provider { get; private set; }

		public double Latitude { get; set; }

		public double Longitude { get; set; }

		public double Altitude { get; set; }

		public float Accuracy { get; set; }

		public float Bearing { get; set; }

		public float Speed { get; set; }

		/// <summary>
		/// Milliseconds since 1 January 1970, UTC.
		/// </summary>
		public long Time { get; set; }
	}

	public class LocationManager : Java.Lang.Object
	{
		public const string GpsProvider = "gps";

		readonly Dictionary<string, Location> _lastKnown = new Dictionary<string, Location>();
		readonly List<KeyValuePair<string, ILocationListener>> _listeners = new List<KeyValuePair<string, ILocationListener>>();

		public bool IsProviderEnabled(string provider)
		{
			return provider == GpsProvider;
		}

		public Location GetLastKnownLocation(string provider)
		{
			lock (_listeners)
			{
				Location location;
				return _lastKnown.TryGetValue(provider, out location) ? location : null;
			}
		}

		public void RequestLocationUpdates(string provider, long minTime, float minDistance, ILocationListener listener)
		{
			lock (_listeners)
				_listeners.Add(new KeyValuePair<string, ILocationListener>(provider, listener));
		}

		public void RemoveUpdates(ILocationListener listener)
		{
			lock (_listeners)
				_listeners.RemoveAll(l => l.Value == listener);
		}

		/// <summary>
		/// The location the provider reports next, as a mock location is set on a test device.
		/// </summary>
		public void SetTestProviderLocation(string provider, Location loc)
		{
			ILocationListener[] listeners;
			lock (_listeners)
			{
				_lastKnown[provider] = loc;
				listeners = _listeners.Where(l => l.Key == provider).Select(l => l.Value).ToArray();
			}
			foreach (var listener in listeners)
				listener.OnLocationChanged(loc);
		}
	}
}
