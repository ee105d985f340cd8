/*
 * Passes screen names straight to the analytics provider, and turns each dictionary entry into a
 * key-value AnalyticsItem so they are all sent in one array call.
 */
using System.Collections.Generic;
using System.Linq;

namespace Rank.Gardevex.Application.Core.Services
{
    public class AnalyticsService : IAnalyticsService
    {

        public AnalyticsService(IAnalyticsProvider analyticsProvider)
        {
            AnalyticsProvider = analyticsProvider;
        }

        private IAnalyticsProvider AnalyticsProvider { get; set; }

        public void SetScreen(string screenName)
        {
            AnalyticsProvider.SetScreen(screenName);
        }

        public void Send(Dictionary<string, string> data)
        {

            // An empty dictionary still sends an empty array.
            AnalyticsProvider.Send(
                (from item in data
                    select new AnalyticsItem()
                    {
                        Key = item.Key,
                        Value = item.Value
                    }).ToArray());
        }
    }
}
