/*
 * Declares publish-subscribe for MessageBase messages. Subscribers register a callback per message
 * type and unregister by the subscriber object.
 */
using System;

using Rank.Gardevex.Application.Core.PubSub;

namespace Rank.Gardevex.Application.Core.Services
{
    public interface IPubSub
    {
        void Publish<T>(T argument) where T : MessageBase;

        void SubScribe<T>(object subscriber, Action<T> callBack) where T : MessageBase;

        void UnSubScribe<T>(object subscriber) where T : MessageBase;
    }
    
}
