using System;
using Rank.Gardevex.Application.Core.PubSub;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Services
{
    /// <summary>
    ///     Pubsub for decoupling messages between viewmodels.
    /// </summary>
    public class PubSub : IPubSub
    {
        #region IPubSub

        /// <summary>
        ///     Publish the given message argument.
        /// </summary>
        /// <param name="argument"></param>
        /// <typeparam name="T"></typeparam>
        public void Publish<T>(T argument) where T : MessageBase
        {
            if(argument is NavigationMessage)
            {
                // The navigation flag is set before subscribers run, so handlers already see
                // navigation as in progress.
                GardevexApplication.Current.NavigationInProgress = true;
            }

            // Messages are keyed by the full type name of T, so a subscriber for a base type does
            // not receive derived messages. A fresh sender object means no subscriber can filter
            // by sender.
            MessagingCenter.Send(new object(), typeof (T).FullName, argument);
        }

        /// <summary>
        ///     Subscribe to the given message.
        /// </summary>
        /// <param name="subscriber"></param>
        /// <param name="callBack"></param>
        /// <typeparam name="T"></typeparam>
        public void SubScribe<T>(object subscriber, Action<T> callBack) where T : MessageBase
        {
            // Removing any earlier subscription first means that subscribing twice gives one
            // callback per message, not two.
            UnSubScribe<T>(subscriber);
            MessagingCenter.Subscribe(subscriber, typeof (T).FullName, (object sender, T args) => callBack(args));
        }

        /// <summary>
        /// Removes the subscriber and it's subscription
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="subscriber"></param>
        public void UnSubScribe<T>(object subscriber) where T : MessageBase
        {
            MessagingCenter.Unsubscribe<object, T>(subscriber, typeof (T).FullName);
        }

        #endregion
    }
}
