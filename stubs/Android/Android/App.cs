// Stand-in for Mono.Android's Android.App: activities and their lifecycle (run by ActivityThread), the
// [Activity] attribute that declares them, the application context, dialogs, local notifications and the shade that opens them.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }

		public bool MainLauncher { get; set; }

		public bool NoHistory { get; set; }

		public string Theme { get; set; }

		public ScreenOrientation ScreenOrientation { get; set; }

		public string Icon { get; set; }

		public ConfigChanges ConfigurationChanges { get; set; }
	}

	public enum Result
	{
		Canceled = 0,
		Ok = -1,
		FirstUser = 1
	}

	public class Application : ContextWrapper
	{
		/// <summary>
		/// The app's global context, made when its process starts.
		/// </summary>
		public static Context Context { get; internal set; }
	}

	/// <summary>
	/// An activity. ActivityThread makes it from the intent that starts it and calls its lifecycle methods in
	/// Android's order: OnCreate, OnStart, OnResume; OnPause, OnStop when another activity comes over it;
	/// OnDestroy when it leaves the back stack. Each step runs once: a paused activity is not paused again.
	/// </summary>
	public class Activity : ContextWrapper
	{
		bool _started;
		bool _resumed;

		public Intent Intent { get; internal set; }

		public ScreenOrientation RequestedOrientation { get; set; }

		protected virtual void OnCreate(Bundle savedInstanceState)
		{
		}

		protected virtual void OnStart()
		{
		}

		protected virtual void OnResume()
		{
		}

		protected virtual void OnPause()
		{
		}

		protected virtual void OnStop()
		{
		}

		protected virtual void OnDestroy()
		{
		}

		protected virtual void OnSaveInstanceState(Bundle outState)
		{
		}

		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
		}

		public virtual bool OnPrepareOptionsMenu(IMenu menu)
		{
			return true;
		}

		/// <summary>
		/// The back key: by default the activity finishes.
		/// </summary>
		public virtual void OnBackPressed()
		{
			Finish();
		}

		public void Finish()
		{
			ActivityThread.Finish(this);
		}

		internal void PerformCreate(Bundle savedInstanceState)
		{
			OnCreate(savedInstanceState);
			PerformRestart();
		}

		internal void PerformPause()
		{
			if (!_resumed)
				return;
			_resumed = false;
			OnPause();
		}

		internal void PerformRestart()
		{
			if (!_started)
			{
				_started = true;
				OnStart();
			}
			if (!_resumed)
			{
				_resumed = true;
				OnResume();
			}
		}

		internal void PerformStop()
		{
			if (!_started)
				return;
			_started = false;
			OnSaveInstanceState(new Bundle());
			OnStop();
		}

		internal void PerformDestroy()
		{
			OnDestroy();
		}
	}

	public class AlertDialog : Java.Lang.Object
	{
		public class Builder : Java.Lang.Object
		{
			public Builder(Context context)
			{
			}

			public Builder SetTitle(string title)
			{
				return this;
			}

			public Builder SetMessage(string message)
			{
				return this;
			}

			public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
			{
				return this;
			}

			public AlertDialog Show()
			{
				return new AlertDialog();
			}
		}
	}

	[Flags]
	public enum PendingIntentFlags
	{
		UpdateCurrent = 0x08000000
	}

	public sealed class PendingIntent : Java.Lang.Object
	{
		PendingIntent(Context context, Intent intent)
		{
			Context = context;
			Intent = intent;
		}

		internal Context Context { get; private set; }

		internal Intent Intent { get; private set; }

		public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
		{
			return new PendingIntent(context, intent);
		}

		/// <summary>
		/// Does what it stands for: starts its activity from the context it was made in.
		/// </summary>
		internal void Send()
		{
			Context.StartActivity(Intent);
		}
	}

	public class Notification : Java.Lang.Object
	{
		public string ContentTitle { get; internal set; }

		public string ContentText { get; internal set; }

		public int Icon { get; internal set; }

		public PendingIntent ContentIntent { get; internal set; }

		public bool AutoCancel { get; internal set; }
	}

	/// <summary>
	/// The device's notification shade: the notifications posted, by id, the latest first. Opening one sends its
	/// content intent and, when it cancels itself, takes it off the shade.
	/// </summary>
	public class NotificationManager : Java.Lang.Object
	{
		readonly List<KeyValuePair<int, Notification>> _notifications = new List<KeyValuePair<int, Notification>>();

		public void Notify(int id, Notification notification)
		{
			lock (_notifications)
			{
				_notifications.RemoveAll(n => n.Key == id);
				_notifications.Insert(0, new KeyValuePair<int, Notification>(id, notification));
			}
			Android.Util.Log.Info("NotificationManager", "notify " + id + ": " + notification.ContentTitle + " - " + notification.ContentText);
		}

		internal IReadOnlyList<Notification> Posted
		{
			get
			{
				lock (_notifications)
					return _notifications.Select(n => n.Value).ToArray();
			}
		}

		internal void Open(Notification notification)
		{
			if (notification.AutoCancel)
				lock (_notifications)
					_notifications.RemoveAll(n => n.Value == notification);
			notification.ContentIntent?.Send();
		}
	}
}
