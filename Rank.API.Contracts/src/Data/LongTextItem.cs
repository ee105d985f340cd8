/*
 * Text item type kept separate from ShortTextItem, adding no members.
 */
namespace Rank.API.Contracts.Data
{
    public class LongTextItem : TextItem
    {

    }
}
