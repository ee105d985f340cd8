// Stand-in for the Android support library v4 (Android.Support.V4.App: NotificationCompat, which builds the
// notifications NotificationManager posts) and for the namespaces 004 names in its usings without using a type
// of them (Android.Text.Method, Android.Opengl, Android.Support.V4.View, Android.Support.V4.Graphics.Drawable):
// each holds one type of the real namespace so those usings resolve.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
	public static class NotificationCompat
	{
		public class Builder : Java.Lang.Object
		{
			readonly Notification _notification = new Notification();

			public Builder(Context context)
			{
			}

			public Builder SetContentTitle(string title)
			{
				_notification.ContentTitle = title;
				return this;
			}

			public Builder SetContentText(string text)
			{
				_notification.ContentText = text;
				return this;
			}

			public Builder SetSmallIcon(int icon)
			{
				_notification.Icon = icon;
				return this;
			}

			public Builder SetAutoCancel(bool autoCancel)
			{
				_notification.AutoCancel = autoCancel;
				return this;
			}

			public Builder SetContentIntent(PendingIntent intent)
			{
				_notification.ContentIntent = intent;
				return this;
			}

			public Notification Build()
			{
				return _notification;
			}
		}
	}
}

namespace Android.Support.V4.View
{
	public static class ViewCompat
	{
	}
}

namespace Android.Support.V4.Graphics.Drawable
{
	public static class DrawableCompat
	{
	}
}

namespace Android.Text.Method
{
	public class PasswordTransformationMethod : Java.Lang.Object
	{
	}
}

namespace Android.Opengl
{
	public static class GLES20
	{
	}
}
