using Android.App;
using Android.Content;
using Android.Support.V4.App;
using Donky.Messaging.Push.Logic;
using Donky.Messaging.Rich.Logic;
using Rank.Gardevex.Application.Core;

namespace Rank.Gardevex.Application.Android.Services
{
    /// <summary>
    /// Shows a message that arrives while the app is not open as a notification. Tapping it opens the
    /// app through CreateMessage.
    /// </summary>
    public class NotificationService : INotificationService
    {
        private int _lastNotificationId;

        public void ShowLocalNotification(RichMessageReceivedEvent messageEvent)
        {
            Show(messageEvent.Message.SenderDisplayName, messageEvent.Message.Description);
        }

        public void ShowLocalNotification(SimplePushMessageReceivedEvent messageEvent)
        {
            Show(messageEvent.Message.SenderDisplayName, messageEvent.Message.Body);
        }

        private void Show(string title, string text)
        {
            var context = global::Android.App.Application.Context;
            var pendingIntent = PendingIntent.GetActivity(context, 0, new Intent(context, typeof(CreateMessage)), PendingIntentFlags.UpdateCurrent);

            var notification = new NotificationCompat.Builder(context)
                .SetContentTitle(title)
                .SetContentText(text)
                .SetSmallIcon(Resource.Drawable.Icon)
                .SetAutoCancel(true)
                .SetContentIntent(pendingIntent)
                .Build();

            // Each message gets its own notification.
            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
            notificationManager.Notify(++_lastNotificationId, notification);
        }
    }
}
