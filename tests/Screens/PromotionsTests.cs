using System;
using System.Linq;
using System.Threading.Tasks;
using Donky.Core;
using Donky.Core.Notifications;
using Donky.Messaging.Rich.Logic;
using Rank.Gardevex.Application.Core;
using Xunit;

namespace Rank.Gardevex.Tests.Screens
{
    public class PromotionsTests
    {
        [Fact]
        public async Task PromotionsListNewestFirstWithOneAConversationAndTheRestDeleted()
        {
            DonkyRichLogic.Initialise();
            var conversation = Guid.NewGuid();
            var now = DateTime.UtcNow;
            var older = new RichMessage { ConversationId = conversation, SentTimestamp = now.AddHours(-2) };
            var newer = new RichMessage { ConversationId = conversation, SentTimestamp = now.AddHours(-1) };
            var expired = new RichMessage { SentTimestamp = now.AddMinutes(-20), ExpiryTimeStamp = now.AddMinutes(-10) };
            var latest = new RichMessage { SentTimestamp = now.AddMinutes(-5) };
            foreach (var message in new[] { older, newer, expired, latest })
                DonkyNetwork.Deliver(message);
            var service = new PromotionService();

            var mine = (await service.GetAllPromotions()).Where(m => new[] { older, newer, expired, latest }.Contains(m)).ToList();

            Assert.Equal(new[] { latest, newer }, mine);
            var stored = await DonkyCore.Instance.GetService<IRichMessagingManager>().GetAllAsync();
            Assert.DoesNotContain(older, stored);
            Assert.DoesNotContain(expired, stored);
            service.DeletePromotions(new[] { latest.MessageId, newer.MessageId });
        }
    }
}
