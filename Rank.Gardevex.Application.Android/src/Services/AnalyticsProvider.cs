using System.Linq;
using Android.Gms.Analytics;
using Rank.Gardevex.Application.Core.Services;

namespace Rank.Gardevex.Application.Android.Services
{
    /// <summary>
    /// Google Analytics tracker for the shared app. The parameter names are the ones the shared app
    /// resolves this provider with.
    /// </summary>
    public class AnalyticsProvider : IAnalyticsProvider
    {
        private readonly Tracker _tracker;

        public AnalyticsProvider(string trackingId, int dispatchPeriod)
        {
            var analytics = GoogleAnalytics.GetInstance(global::Android.App.Application.Context);
            analytics.SetLocalDispatchPeriod(dispatchPeriod);
            _tracker = analytics.NewTracker(trackingId);
        }

        public void SetScreen(string screenName)
        {
            _tracker.SetScreenName(screenName);
            _tracker.Send(new HitBuilders.ScreenViewBuilder().Build());
        }

        /// <summary>
        /// The items go as the fields of one hit.
        /// </summary>
        public void Send(AnalyticsItem[] data)
        {
            _tracker.Send(data.ToDictionary(item => item.Key, item => item.Value));
        }
    }
}
