// Stand-in for Mono.Android's Android.OS: the main thread's message loop (Looper, Handler), with a
// SynchronizationContext on that thread so awaits resume on it as in an Android app, and the device's build and
// storage facts.
using System;
using System.Collections.Generic;
using System.Threading;
using Android.Runtime;

namespace Android.OS
{
	public class Bundle : Java.Lang.Object
	{
	}

	public interface IParcelable : IJavaObject
	{
	}

	public static class Environment
	{
		public static string DirectoryDownloads { get { return "Download"; } }

		/// <summary>
		/// The device's shared storage: a folder under this machine's temporary folder.
		/// </summary>
		public static Java.IO.File ExternalStorageDirectory
		{
			get { return new Java.IO.File(System.IO.Directory.CreateDirectory(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "android-sdcard")).FullName); }
		}
	}

	public enum BuildVersionCodes
	{
		JellyBeanMr1 = 17,
		Lollipop = 21
	}

	public static class Build
	{
		public static class VERSION
		{
			public static BuildVersionCodes SdkInt { get { return BuildVersionCodes.Lollipop; } }
		}
	}

	/// <summary>
	/// A thread's message queue. Messages run one at a time, in order of their due time, on the thread that
	/// called Loop, until Quit.
	/// </summary>
	public sealed class Looper : Java.Lang.Object
	{
		[ThreadStatic] static Looper _current;
		readonly List<KeyValuePair<DateTime, Action>> _queue = new List<KeyValuePair<DateTime, Action>>();
		bool _quit;
		bool _running;

		Looper()
		{
			Thread = Thread.CurrentThread;
		}

		public static Looper MainLooper { get; private set; }

		public Thread Thread { get; private set; }

		/// <summary>
		/// True when no message is running or due now (only later ones wait), or once the looper has quit.
		/// </summary>
		internal bool IsIdle
		{
			get
			{
				lock (_queue)
					return _quit || !_running && (_queue.Count == 0 || _queue[0].Key > DateTime.UtcNow);
			}
		}

		internal bool HasQuit
		{
			get
			{
				lock (_queue)
					return _quit;
			}
		}

		public static Looper MyLooper()
		{
			return _current;
		}

		public static void Prepare()
		{
			_current = new Looper();
		}

		public static void PrepareMainLooper()
		{
			Prepare();
			MainLooper = _current;
			SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(new Handler(MainLooper)));
		}

		public static void Loop()
		{
			var looper = _current;
			while (true)
			{
				Action next;
				lock (looper._queue)
				{
					while (true)
					{
						if (looper._quit)
							return;
						var wait = looper._queue.Count == 0 ? Timeout.InfiniteTimeSpan : looper._queue[0].Key - DateTime.UtcNow;
						if (looper._queue.Count > 0 && wait <= TimeSpan.Zero)
							break;
						Monitor.Wait(looper._queue, wait);
					}
					next = looper._queue[0].Value;
					looper._queue.RemoveAt(0);
					looper._running = true;
				}
				try
				{
					next();
				}
				finally
				{
					lock (looper._queue)
						looper._running = false;
				}
			}
		}

		public void Quit()
		{
			lock (_queue)
			{
				_quit = true;
				Monitor.PulseAll(_queue);
			}
		}

		internal bool Enqueue(Action action, TimeSpan delay)
		{
			lock (_queue)
			{
				if (_quit)
					return false;
				var due = DateTime.UtcNow + delay;
				var index = _queue.FindIndex(m => m.Key > due);
				_queue.Insert(index < 0 ? _queue.Count : index, new KeyValuePair<DateTime, Action>(due, action));
				Monitor.PulseAll(_queue);
				return true;
			}
		}
	}

	public class Handler : Java.Lang.Object
	{
		readonly Looper _looper;

		public Handler(Looper looper)
		{
			_looper = looper;
		}

		public Looper Looper { get { return _looper; } }

		public bool Post(Action action)
		{
			return _looper.Enqueue(action, TimeSpan.Zero);
		}

		public bool PostDelayed(Action action, long delayMillis)
		{
			return _looper.Enqueue(action, TimeSpan.FromMilliseconds(delayMillis));
		}
	}

	sealed class LooperSynchronizationContext : SynchronizationContext
	{
		readonly Handler _handler;

		public LooperSynchronizationContext(Handler handler)
		{
			_handler = handler;
		}

		public override void Post(SendOrPostCallback d, object state)
		{
			_handler.Post(() => d(state));
		}

		public override void Send(SendOrPostCallback d, object state)
		{
			if (Thread.CurrentThread == _handler.Looper.Thread)
			{
				d(state);
				return;
			}
			using (var done = new ManualResetEventSlim())
			{
				System.Exception error = null;
				_handler.Post(() =>
				{
					try { d(state); }
					catch (System.Exception e) { error = e; }
					finally { done.Set(); }
				});
				done.Wait();
				if (error != null)
					throw error;
			}
		}

		public override SynchronizationContext CreateCopy()
		{
			return this;
		}
	}
}
