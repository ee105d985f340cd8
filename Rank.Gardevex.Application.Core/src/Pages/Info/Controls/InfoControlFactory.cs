/*
 * Builds controls for info items through one shared instance created by the static constructor.
 * GetInfoControl makes the row for an item: a tappable row that opens a text page for long text,
 * or an expandable row for any other type. GetInfoContentControl makes a content view from the
 * item's concrete type, and for a ContainerItem it creates an InfoListControl one level deeper.
 * Video plays are published through the pubsub passed in.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Xamarin.Forms;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls
{
    public class InfoControlFactory
    {
        /// <summary>
        /// The private constructor means the factory is used only through Instance.
        /// </summary>
        private InfoControlFactory()
        {

        }

        static InfoControlFactory()
        {
            Instance = new InfoControlFactory();
        }

        public static InfoControlFactory Instance { get; private set; }

        public LayoutControl GetInfoControl(GeneralItem infoItem, int level = 0)
        {
            LayoutControl result;
            // LongTextItem is the only special case, and every other GeneralItem becomes an
            // ExpandableItemControl.
            if (infoItem is LongTextItem)
            {
                var item = (LongTextItem)infoItem;
                result = new ActionListItemControl(level)
                {
                    Text = item.Title,
                    Command = new Command(() =>
                    {
                        // Title and content are read from the captured item when the row is
                        // tapped.
                        NavigationManager.Current.Show<SimpleText.SimpleTextPage>(
                            new SimpleText.SimpleTextParameter()
                            {
                                Title = item.Title,
                                Body = item.Content
                            });
                    })
                };
            }
            else
            {
                result = new ExpandableItemControl(level, infoItem);
            }
            result.Height().FillX();

            return result;
        }

        public View GetInfoContentControl(IPubSub pubsub, GeneralItem infoItem, LayoutControl parent, int level = 0)
        {
            View result = null;
            if (infoItem is VideoItem)
            {
                var item = (VideoItem)infoItem;
                // Content sits one level below its row: for a row at level 0 the video control
                // gets Level 1.
                result = new VideoItemControl() { VideoItem = item, Level = level + 1 };
                ((VideoItemControl)result).VideoPlayed += (sender, playedItem) =>
                {
                    // Publishes the item passed in by the event, not the captured one.
                    pubsub.Publish(new PubSub.VideoPlayedMessage() { VideoItem = playedItem });
                };
            }
            else if (infoItem is ShortTextItem)
            {
                var item = (ShortTextItem)infoItem;
                result = new CustomFontLabel()
                {
                    Text = item.Content,
                    ClassId = "futuraMedium, grayedTextColor, largeFont"
                };
            }
            else if (infoItem is ContainerItem)
            {
                var item = (ContainerItem)infoItem;

                result = new InfoListControl(level + 1)
                {
                    Items = item.Items
                };
            }
            else if (infoItem is StackItem)
            {
                var item = (StackItem)infoItem;

                var stack = new StackLayout();
                stack = item.Content;
                result = stack;
                // A StackItem uses its own Height and returns early, so it skips the plain Height
                // call below.
                result.Height(item.Height).FillX();

                return result;
            }
            result.Height().FillX();
            return result;
        }
    }
}
