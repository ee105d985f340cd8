/*
 * Declares reporting the current screen name and sending batches of analytics items.
 */
namespace Rank.Gardevex.Application.Core.Services
{
    public interface IAnalyticsProvider
    {
        void SetScreen(string screenName);

        void Send(AnalyticsItem[] data);
    }
}
