/*
 * Adds a string Content to GeneralItem, stored directly with no change notification.
 */
namespace Rank.API.Contracts.Data
{
    public abstract class TextItem : GeneralItem
    {
        private string _content;

        public string Content
        {
            get => _content;
            set => _content = value;
        }
    }
}
