/*
 * Lists the kinds of overlay item: a text label or a web view.
 */
namespace Rank.Gardevex.Application.Core.Models
{
    public enum OverlayItemType
    {
        Label,

        WebView
    }
}
