/*
 * Copies the id and name from an API category and wires the copy's select command to publish an
 * EventCategorySelectedMessage.
 */
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model
{
    /// <summary>
    /// Client-side event category that adds a select command on top of the API data.
    /// </summary>
    public class EventCategory : API.Contracts.Data.EventCategory
    {
        public Xamarin.Forms.Command SelectCommand { get; set; }

        public static EventCategory FromData(IPubSub pubsub, API.Contracts.Data.EventCategory category)
        {
            var result = new EventCategory
            {
                CategoryId = category.CategoryId,
                CategoryName = category.CategoryName
            };

            // The lambda captures result itself, so the message carries this wrapper with its
            // command rather than the API object; each FromData call makes a fresh wrapper.
            result.SelectCommand = new Xamarin.Forms.Command(() =>
            {
                pubsub.Publish(new EventCategorySelectedMessage { EventCategory = result });
            });

            return result;
        }
    }
}
