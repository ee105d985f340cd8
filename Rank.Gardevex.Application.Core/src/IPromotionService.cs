/*
 * Declares promotion handling on Donky messaging: setting up rich media and simple push
 * notifications, fetching all promotions as rich messages, deleting one or several by message id,
 * and adding or removing user tags.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Donky.Messaging.Rich.Logic;
using Donky.Messaging.Push.Logic;

namespace Rank.Gardevex.Application.Core
{
    public interface IPromotionService
    {
        void SetupRichMediaNotifications();
        void SetupSimplePushNotifications();

        Task<IEnumerable<RichMessage>> GetAllPromotions();

        void DeletePromotion(Guid messageId);

        void DeletePromotions(Guid[] messages);

        void AddTagsToUser(string tag);

        void RemoveTagsFromUser(string tag);
    }
}
