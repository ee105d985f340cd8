/*
 * Adds nothing to TextItem; the mapper builds it from API long-text items.
 */
namespace Rank.Gardevex.Application.Core.Pages.Info.Model
{
    public class LongTextItem : Model.TextItem
    {
    }
}
