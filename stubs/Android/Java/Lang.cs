// Stand-in for Mono.Android's Java binding base (Java.Lang, Java.IO): the peer objects every Android type derives
// from, with a handle that is zero once the peer is released, and the Java exceptions as .NET exceptions.
using System;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
	public class Object : IJavaObject
	{
		static long _lastHandle;

		public Object()
		{
			// Handles here are numbers counted up from one, with no Java object behind them,
			// unlike Mono.Android.
			Handle = new IntPtr(Interlocked.Increment(ref _lastHandle));
		}

		public Object(IntPtr handle, JniHandleOwnership transfer)
		{
			Handle = handle;
		}

		public IntPtr Handle { get; private set; }

		public void Dispose()
		{
			Dispose(true);
			Handle = IntPtr.Zero;
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
		}

		public static implicit operator Object(int value)
		{
			return new Integer(value);
		}

		public static explicit operator int(Object value)
		{
			return ((Integer)value).IntValue();
		}
	}

	public sealed class Integer : Object
	{
		readonly int _value;

		public Integer(int value)
		{
			_value = value;
		}

		public int IntValue()
		{
			return _value;
		}
	}

	public class Runnable : Object
	{
		readonly Action _handler;

		public Runnable(Action handler)
		{
			_handler = handler;
		}

		public void Run()
		{
			_handler();
		}
	}

	public class Throwable : System.Exception, IJavaObject
	{
		public Throwable()
		{
		}

		public Throwable(string message) : base(message)
		{
		}

		public IntPtr Handle { get { return new IntPtr(GetHashCode()); } }

		public void Dispose()
		{
		}
	}

	public class Exception : Throwable
	{
		public Exception()
		{
		}

		public Exception(string message) : base(message)
		{
		}
	}

	public class RuntimeException : Exception
	{
		public RuntimeException()
		{
		}

		public RuntimeException(string message) : base(message)
		{
		}
	}

	public static class JavaSystem
	{
		public static void Gc()
		{
			// Runs the .NET collector, not Java's.
			GC.Collect();
		}
	}
}

namespace Java.IO
{
	public class File : Java.Lang.Object
	{
		public File(string path)
		{
			AbsolutePath = System.IO.Path.GetFullPath(path);
		}

		public string AbsolutePath { get; private set; }
	}
}
