// Stands in for Donky's simple push (Donky.Messaging.Push.Logic) and its Xamarin.Forms alert
// module (Donky.Messaging.Push.UI.XamarinForms): the message, the event raised when one arrives,
// and the event asking the alert module to show it, which it does as an alert on the app's page.
using System;
using Donky.Core;

namespace Donky.Messaging.Push.Logic
{
    public static class DonkyPushLogic
    {
        internal static readonly ModuleDefinition Module = new ModuleDefinition(nameof(DonkyPushLogic), "1.0");

        public static void Initialise()
        {
            DonkyCore.Instance.RegisterModule(Module);
        }
    }

    public class SimplePushMessage
    {
        public Guid MessageId { get; set; }

        public string SenderDisplayName { get; set; }

        public string Body { get; set; }

        public DateTime SentTimestamp { get; set; }

        public DateTime? ReadTimestamp { get; set; }
    }

    public class SimplePushMessageReceivedEvent
    {
        public SimplePushMessageReceivedEvent(SimplePushMessage message)
        {
            Message = message;
        }

        public SimplePushMessage Message { get; }
    }
}

namespace Donky.Messaging.Push.UI.XamarinForms
{
    using Donky.Messaging.Push.Logic;

    public static class DonkyPushUIXamarinForms
    {
        public static readonly ModuleDefinition Module = new ModuleDefinition(nameof(DonkyPushUIXamarinForms), "1.0");

        internal static void ShowAlert(DisplaySimplePushAlertEvent alert)
        {
            var message = alert.MessageReceivedEvent.Message;
            global::Xamarin.Forms.Application.Current?.MainPage?.DisplayAlert(message.SenderDisplayName, message.Body, "OK");
        }
    }

    public class DisplaySimplePushAlertEvent
    {
        public SimplePushMessageReceivedEvent MessageReceivedEvent { get; set; }
    }
}
