/*
 * Holds one analytics key and its value as plain strings.
 */
namespace Rank.Gardevex.Application.Core.Services
{
    public class AnalyticsItem
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
