/*
 * Declares an analytics contract: set the current screen name, then send string key-value data.
 */
using MetroLog;

namespace Rank.Gardevex.Application.Core.Services
{
    public interface IAnalyticsService
    {
        void SetScreen(string screenName);
        void Send(System.Collections.Generic.Dictionary<string, string> data);
    }
}
