// Stand-in for Mono.Android's Android.Util and Android.Hardware: the screen's metrics, units, the log (written to
// standard error, as logcat) and the sensor rates.
using System;

namespace Android.Util
{
	public enum DisplayMetricsDensity
	{
		Low = 120,
		Medium = 160,
		High = 240,
		Xhigh = 320,
		Xxhigh = 480
	}

	public enum ComplexUnitType
	{
		Px = 0,
		Dip = 1,
		Sp = 2
	}

	public interface IAttributeSet
	{
	}

	/// <summary>
	/// The stand-in device's screen: 1080 x 1920 pixels at density 3 (480 dpi).
	/// </summary>
	public class DisplayMetrics : Java.Lang.Object
	{
		public int WidthPixels { get; set; } = 1080;

		public int HeightPixels { get; set; } = 1920;

		public float Density { get; set; } = 3f;

		public DisplayMetricsDensity DensityDpi { get; set; } = DisplayMetricsDensity.Xxhigh;
	}

	public class AndroidException : Java.Lang.Exception
	{
		public AndroidException()
		{
		}

		public AndroidException(string message) : base(message)
		{
		}
	}

	public static class Log
	{
		public static int Info(string tag, string msg)
		{
			Console.Error.WriteLine("I/" + tag + ": " + msg);
			return 0;
		}
	}
}

namespace Android.Hardware
{
	public enum SensorDelay
	{
		Fastest = 0,
		Game = 1,
		Ui = 2,
		Normal = 3
	}
}
