/*
 * Message type carrying a single flag about the filter list dialog.
 */
namespace Rank.Gardevex.Application.Core.PubSub
{
    public class FilterListDialogDisplayedMessage : MessageBase
    {
        public FilterListDialogDisplayedMessage()
        {

        }

        public bool SetFlag { get; set; }
    }
}
