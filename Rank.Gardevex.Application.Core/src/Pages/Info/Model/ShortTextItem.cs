/*
 * Adds nothing to TextItem; the mapper builds it from API short-text items.
 */
namespace Rank.Gardevex.Application.Core.Pages.Info.Model
{
    public class ShortTextItem : Model.TextItem
    {
    }
}
