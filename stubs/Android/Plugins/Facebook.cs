// Stand-in for the Facebook Android SDK 3.x binding (Xamarin.Facebook, .Model, .Widget): sessions, the activity
// lifecycle helper and the share dialog, which the app opens once the device has the Facebook app installed;
// presented, it writes what it shares to the log.
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Xamarin.Facebook.Model;
using Xamarin.Facebook.Widget;

namespace Xamarin.Facebook
{
	public sealed class SessionState : Java.Lang.Object
	{
	}

	public sealed class Response : Java.Lang.Object
	{
	}

	public class FacebookException : Java.Lang.RuntimeException
	{
	}

	public class FacebookOperationCanceledException : FacebookException
	{
	}

	public class FacebookAuthorizationException : FacebookException
	{
	}

	public class Session : Java.Lang.Object
	{
		public static Session ActiveSession { get; private set; }

		public static Session OpenActiveSession(Activity activity, bool allowLoginUI, IStatusCallback callback)
		{
			return ActiveSession;
		}

		/// <summary>
		/// Returns ActiveSession, which nothing here ever sets, so the result is null and the
		/// callback is never called. The SDK opens a session and reports its state through the
		/// callback.
		/// </summary>
		public interface IStatusCallback : IJavaObject
		{
			void Call(Session session, SessionState state, Java.Lang.Exception exception);
		}
	}

	public class Request : Java.Lang.Object
	{
		public interface IGraphUserCallback : IJavaObject
		{
			void OnCompleted(IGraphUser user, Response response);
		}
	}

	public class UiLifecycleHelper : Java.Lang.Object
	{
		public UiLifecycleHelper(Activity activity, Session.IStatusCallback callback)
		{
		}

		public void OnCreate(Bundle savedInstanceState)
		{
		}

		public void OnResume()
		{
		}

		public void OnPause()
		{
		}

		public void OnDestroy()
		{
		}

		public void OnSaveInstanceState(Bundle outState)
		{
		}

		/// <summary>
		/// Does nothing here, so no dialog callback is ever called, unlike the SDK helper, which
		/// passes dialog results to it.
		/// </summary>
		public void OnActivityResult(int requestCode, int resultCode, Intent data, FacebookDialog.ICallback facebookDialogCallback)
		{
		}

		public void TrackPendingDialogCall(FacebookDialog.PendingCall pendingCall)
		{
		}
	}
}

namespace Xamarin.Facebook.Model
{
	public interface IGraphUser : IJavaObject
	{
	}
}

namespace Xamarin.Facebook.Widget
{
	public class FacebookDialog : Java.Lang.Object
	{
		readonly string _link;
		readonly string _picture;

		FacebookDialog(string link, string picture)
		{
			_link = link;
			_picture = picture;
		}

		public PendingCall Present()
		{
			Android.Util.Log.Info("FacebookDialog", "share " + _link + (_picture == null ? "" : " picture " + _picture));
			return new PendingCall();
		}

		public interface ICallback : IJavaObject
		{
			void OnComplete(PendingCall pendingCall, Bundle data);

			void OnError(PendingCall pendingCall, Java.Lang.Exception error, Bundle data);
		}

		public class PendingCall : Java.Lang.Object
		{
		}

		public class ShareDialogBuilder : Java.Lang.Object
		{
			string _link;
			string _picture;

			public ShareDialogBuilder(Activity activity)
			{
			}

			public ShareDialogBuilder SetLink(string link)
			{
				_link = link;
				return this;
			}

			public ShareDialogBuilder SetPicture(string picture)
			{
				_picture = picture;
				return this;
			}

			public FacebookDialog Build()
			{
				return new FacebookDialog(_link, _picture);
			}
		}
	}
}
