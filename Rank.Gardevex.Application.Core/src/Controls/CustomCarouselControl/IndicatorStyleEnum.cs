/*
 * Lists the indicator styles a custom carousel can show: none, dots or tabs.
 */
namespace Rank.Gardevex.Application.Core.Controls.CustomCarouselControl
{
    public enum IndicatorStyleEnum
    {
        None,
        Dots,
        Tabs
    }
}
