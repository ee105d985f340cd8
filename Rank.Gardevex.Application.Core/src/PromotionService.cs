/*
 * Wraps the Donky SDK for app promotions: it changes the user's tag selections, reacts to incoming
 * rich and simple push messages, and lists or removes stored rich messages. The tag methods fetch
 * the full tag list through the registration controller, flip one tag's IsSelected flag and send
 * the whole list back only when the flag actually changed. The two Setup methods register event
 * handlers that move onto the main thread before choosing between a local notification, an in-app
 * alert or a promotion page. GetAllPromotions filters the stored rich messages and passes the
 * rejected ones to DeletePromotions.
 */
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Services;
using Donky.Core;
using Donky.Core.Framework.Extensions;
using Donky.Core.Registration;
using Donky.Messaging.Common;
using Donky.Messaging.Rich.Logic;
using Donky.Messaging.Push.Logic;
using Donky.Messaging.Push.UI.XamarinForms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core
{
    public class PromotionService : IPromotionService
    {

        #region Public Methods

        /// <summary>
        /// Selects the tag whose Value equals the argument, so calling it again for an already
        /// selected tag sends nothing. Errors from fetching or saving go to Insights instead of
        /// reaching the caller.
        /// </summary>
        public async void AddTagsToUser(string tag)
        {
            try
            {
                if (!string.IsNullOrEmpty(tag))
                {
                    var tags = await GetTagsAsync();
                    if (tags != null)
                    {
                        // SingleOrDefault throws if two tags share the value, which ends in the
                        // catch block; string Equals here is an ordinal, case-sensitive match.
                        var singleTag = tags.SingleOrDefault(s => s.Value.Equals(tag));
                        if (singleTag != null && !singleTag.IsSelected)
                        {
                            tags.SingleOrDefault(s => s.Value.Equals(tag)).IsSelected = true;
                            // The whole list is sent, so the other tags keep their current
                            // selection.
                            await SetTagsAsync(tags);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Insights.Report(ex);
            }
        }

        /// <summary>
        /// Mirrors AddTagsToUser: it clears the flag and saves only when the tag exists and is
        /// currently selected.
        /// </summary>
        public async void RemoveTagsFromUser(string tag)
        {
            try
            {
                if (!string.IsNullOrEmpty(tag))
                {
                    var tags = await GetTagsAsync();
                    if (tags != null)
                    {
                        var singleTag = tags.SingleOrDefault(s => s.Value.Equals(tag));
                        if (singleTag != null && singleTag.IsSelected)
                        {
                            tags.SingleOrDefault(s => s.Value.Equals(tag)).IsSelected = false;
                            await SetTagsAsync(tags);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Insights.Report(ex);
            }
        }

        /// <summary>
        /// The handler runs its work on the main thread because it navigates and shows UI.
        /// </summary>
        public void SetupRichMediaNotifications()
        {
            DonkyCore.Instance.SubscribeToLocalEvent<RichMessageReceivedEvent>(e =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var page = GardevexApplication.Current.StartupPage.CurrentPage;
                    // Messages that already carry a read timestamp are ignored entirely.
                    if (!e.Message.ReadTimestamp.HasValue)
                    {
                        // When the app is closed, a local notification is added, but the page is
                        // shown in both cases.
                        if (!DonkyCore.Instance.GetService<IAppState>().IsOpen)
                        {
                            GardevexApplication.Current.NotificationService.ShowLocalNotification(e);
                        }
                        var html = new HtmlWebViewSource { Html = e.Message.Body };
                        NavigationManager.Current.Show<WebPromotionPage>(new WebPromotionPageParameter { Html = html, TitleText = e.Message.SenderDisplayName}, false);
                        // Marking the message read runs in the background and is not awaited, so
                        // navigation does not wait on it.
                        GetRichMessagingManager().MarkMessageAsReadAsync(e.Message.MessageId).ExecuteInBackground();
                    }                   
                });

            });
        }

        public void SetupSimplePushNotifications()
        {
           // The subscription is registered only on Android; on other platforms this method
           // registers nothing.
           Device.OnPlatform(Android: () =>
           {
               DonkyCore.Instance.SubscribeToLocalEvent<SimplePushMessageReceivedEvent>(e =>
               {
                   Device.BeginInvokeOnMainThread(() =>
                   {
                       if (!e.Message.ReadTimestamp.HasValue)
                       {
                           // In the foreground, an alert request is published to the push UI
                           // module; otherwise a local notification is shown.
                           if (DonkyCore.Instance.GetService<IAppState>().IsOpen)
                           {
                               var displayAlertEvent = new DisplaySimplePushAlertEvent
                               {
                                   MessageReceivedEvent = e
                               };
                               DonkyCore.Instance.PublishLocalEvent<DisplaySimplePushAlertEvent>(displayAlertEvent, DonkyPushUIXamarinForms.Module);
                           }
                           else
                           {
                               GardevexApplication.Current.NotificationService.ShowLocalNotification(e);
                           }
                       }
                   });
               });
           });
        }

        public async Task<IEnumerable<RichMessage>> GetAllPromotions()
        {
            var all = await GetRichMessagingManager().GetAllAsync();
            // GroupBy keeps the first message per conversation in source order, not the newest.
            // Example: A1 and A2 in one conversation and an expired B give [A1].
            var validMessages = all.GroupBy(p => p.ConversationId).Select(g => g.First()).Where(x => x.ExpiryTimeStamp == null || DateTime.UtcNow <= x.ExpiryTimeStamp.Value).OrderByDescending(x => x.SentTimestamp);
            // validMessages is lazy and is re-evaluated for each item here. In the example, A2 and
            // B are deleted.
            var messagesToDelete = all.Where(item => !validMessages.Select(x => x.MessageId).Contains(item.MessageId));
            if (messagesToDelete.Count() > 0)
            {
                // The deletion is started without being awaited, and the returned sequence does
                // not depend on it.
                DeletePromotions(messagesToDelete.Select(x => x.MessageId).ToArray());
            }

            return validMessages;
        }

        public async void DeletePromotion(Guid messageId)
        {
            try
            {
                GetRichMessagingManager().DeleteMessagesAsync(new Guid[] { messageId });

            }
            catch (Exception ex)
            {
                Insights.Report(ex);
            }
        }

        public async void DeletePromotions(Guid[] messageIds)
        {
            try
            {
                GetRichMessagingManager().DeleteMessagesAsync(messageIds);

            }
            catch (Exception ex)
            {
                Insights.Report(ex);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The manager is resolved from the Donky service locator on every call.
        /// </summary>
        IRichMessagingManager GetRichMessagingManager()
        {
            return DonkyCore.Instance.GetService<IRichMessagingManager>();
        }

        private async Task<RegistrationDetails> GetRegistrationDetails()
        {
            return await DonkyCore.Instance.RegistrationController.GetRegistrationDetailsAsync();
        }

        private async Task<List<TagOption>> GetTagsAsync()
        {
            return await DonkyCore.Instance.RegistrationController.GetTagsAsync();
        }

        private async Task<ApiResult> SetTagsAsync(List<TagOption> tags)
        {
            return await DonkyCore.Instance.RegistrationController.SetTagsAsync(tags);
        }
        #endregion
    }
}
