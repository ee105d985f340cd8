// Stands in for the Donky network's side of the SDK: what the network sends to this device. The
// device stand-in's `push` and `simplepush` commands hand a rich or a simple message in here, as the
// network would.
using System;
using System.Collections.Generic;
using Donky.Messaging.Push.Logic;
using Donky.Messaging.Rich.Logic;

namespace Donky.Core.Notifications
{
    public static class DonkyNetwork
    {
        /// <summary>
        /// Delivers a rich message: the rich logic module stores it and raises
        /// RichMessageReceivedEvent. A missing MessageId, ConversationId or SentTimestamp is filled
        /// in (a new conversation, sent now). False when the rich logic module is not initialised,
        /// so nothing took the message.
        /// </summary>
        public static bool Deliver(RichMessage message)
        {
            if (!DonkyCore.Instance.IsModuleRegistered(DonkyRichLogic.Module))
                return false;
            if (message.MessageId == Guid.Empty)
                message.MessageId = Guid.NewGuid();
            if (message.ConversationId == Guid.Empty)
                message.ConversationId = Guid.NewGuid();
            if (message.SentTimestamp == default(DateTime))
                message.SentTimestamp = DateTime.UtcNow;
            DonkyRichLogic.Manager.Add(message);
            DonkyCore.Instance.PublishLocalEvent(new RichMessageReceivedEvent(message), DonkyRichLogic.Module);
            return true;
        }

        /// <summary>
        /// Delivers a simple push message: the push logic module raises
        /// SimplePushMessageReceivedEvent. False when that module is not initialised.
        /// </summary>
        public static bool Deliver(SimplePushMessage message)
        {
            if (!DonkyCore.Instance.IsModuleRegistered(DonkyPushLogic.Module))
                return false;
            if (message.MessageId == Guid.Empty)
                message.MessageId = Guid.NewGuid();
            if (message.SentTimestamp == default(DateTime))
                message.SentTimestamp = DateTime.UtcNow;
            DonkyCore.Instance.PublishLocalEvent(new SimplePushMessageReceivedEvent(message), DonkyPushLogic.Module);
            return true;
        }

        /// <summary>
        /// The tags the network offers users of this app to opt into.
        /// </summary>
        public static void OfferTags(params string[] values)
        {
            DonkyCore.Instance.RegistrationController.OfferTags(values);
        }
    }
}
