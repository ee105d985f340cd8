/*
 * Declares showing a local notification for either a received Donky rich message event or a simple
 * push message event.
 */
using Donky.Messaging.Rich.Logic;
using Donky.Messaging.Push.Logic;

namespace Rank.Gardevex.Application.Core
{
    public interface INotificationService
    {
        void ShowLocalNotification(RichMessageReceivedEvent messageEvent);

        void ShowLocalNotification(SimplePushMessageReceivedEvent messageEvent);
    }
}
