namespace Rank.Gardevex.Application.Core.PubSub
{
    /// <summary>
    /// Sent when an info item has finished opening or closing: its height, the height of the items
    /// above it and the height of the whole list.
    /// </summary>
    public class InfoControlExpandFinishedMessage : MessageBase
    {
        public InfoControlExpandFinishedMessage(double height, double itemPosition, double allRequiredSpace, bool isOpened)
        {
            Height = height;
            ItemPosition = itemPosition;
            AllRequiredSpace = allRequiredSpace;
            IsOpened = isOpened;
        }

        public double Height { get; private set; }

        public double ItemPosition { get; private set; }

        public double AllRequiredSpace { get; private set; }

        public bool IsOpened { get; private set; }
    }
}
