// Stands in for Donky's rich messaging (Donky.Messaging.Rich.Logic): rich messages kept in memory
// with their sender, HTML body, expiry and read state, and the event raised when one arrives.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Donky.Core;

namespace Donky.Messaging.Rich.Logic
{
    public static class DonkyRichLogic
    {
        internal static readonly ModuleDefinition Module = new ModuleDefinition(nameof(DonkyRichLogic), "1.0");

        internal static readonly RichMessagingManager Manager = new RichMessagingManager();

        public static void Initialise()
        {
            DonkyCore.Instance.RegisterModule(Module);
            DonkyCore.Instance.RegisterService<IRichMessagingManager>(Manager);
        }
    }

    public class RichMessage
    {
        public Guid MessageId { get; set; }

        public Guid ConversationId { get; set; }

        public string SenderDisplayName { get; set; }

        public string AvatarAssetId { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// The message's HTML.
        /// </summary>
        public string Body { get; set; }

        public DateTime SentTimestamp { get; set; }

        public DateTime? ExpiryTimeStamp { get; set; }

        public DateTime? ReadTimestamp { get; set; }
    }

    public class RichMessageReceivedEvent
    {
        public RichMessageReceivedEvent(RichMessage message)
        {
            Message = message;
        }

        public RichMessage Message { get; }
    }

    public interface IRichMessagingManager
    {
        Task<IEnumerable<RichMessage>> GetAllAsync();

        Task DeleteMessagesAsync(Guid[] messageIds);

        Task MarkMessageAsReadAsync(Guid messageId);
    }

    internal sealed class RichMessagingManager : IRichMessagingManager
    {
        private readonly List<RichMessage> _messages = new List<RichMessage>();

        /// <summary>
        /// Every stored message, newest sent first.
        /// </summary>
        public Task<IEnumerable<RichMessage>> GetAllAsync()
        {
            lock (_messages)
                return Task.FromResult<IEnumerable<RichMessage>>(_messages.OrderByDescending(m => m.SentTimestamp).ToList());
        }

        public Task DeleteMessagesAsync(Guid[] messageIds)
        {
            lock (_messages)
                _messages.RemoveAll(m => messageIds.Contains(m.MessageId));
            return Task.CompletedTask;
        }

        public Task MarkMessageAsReadAsync(Guid messageId)
        {
            lock (_messages)
            {
                var message = _messages.FirstOrDefault(m => m.MessageId == messageId);
                if (message != null && !message.ReadTimestamp.HasValue)
                    message.ReadTimestamp = DateTime.UtcNow;
            }
            return Task.CompletedTask;
        }

        internal void Add(RichMessage message)
        {
            lock (_messages)
                _messages.Add(message);
        }
    }
}
