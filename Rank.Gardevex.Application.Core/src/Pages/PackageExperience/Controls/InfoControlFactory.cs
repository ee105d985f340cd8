using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Controls.SimpleText;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;

using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls
{
    /// <summary>
    /// This is a factory for InfoControls given an InfoItem. This class determines the user interface for info items.
    /// </summary>
    public class InfoControlFactory
    {
        /// <summary>
        /// Build a InfoControlFactory.
        /// </summary>
        static InfoControlFactory()
        {
            // Eagerly created once when the type is first touched, so every caller shares one
            // factory and the private constructor never runs elsewhere.
            Instance = new InfoControlFactory();
        }

        /// <summary>
        /// Restricted access to the constructor.
        /// </summary>
        private InfoControlFactory() { }

        /// <summary>
        /// Get the shared InfoControlFactory
        /// </summary>
        public static InfoControlFactory Instance { get; private set; }

        /// <summary>
        /// Gets the info control.
        /// </summary>
        /// <param name="infoItem">The info item</param>
        /// <param name="level">The level</param>
        /// <returns></returns>
        public LayoutControl GetInfoControl(GeneralItem infoItem, int level = 0)
        {
            LayoutControl returnControl;

            // Only long text gets a tappable row that opens a separate page; every other item type
            // becomes an expandable row whose content comes from GetInfoContentControl.
            if (infoItem is LongTextItem)
            {
                var longTextItem = infoItem as LongTextItem;
                returnControl = new ActionListItemControl(level) {
                    Text = longTextItem.Title,
                    Command = new Command(() =>
                        {
                            // Captures longTextItem, so the title and content are read when the row is
                            // tapped, not when it is built.
                            NavigationManager.Current.Show<SimpleTextPage>( new SimpleTextParameter() { Title = longTextItem.Title, Body = longTextItem.Content });
                        })
                };
            }
            else
            {
                returnControl = new ExpandableItemControl(level, infoItem);
            }

            // A height of -1 is passed for every row control, the same value GetInfoContentControl
            // uses for its default content layout.
            returnControl.Height(L.AutoSize).FillX().DoneL();

            return returnControl;
        }

        /// <summary>
        /// Gets the info content control.
        /// </summary>
        /// <param name="pubsub">The pubsub</param>
        /// <param name="infoItem">The info item</param>
        /// <param name="parent">The parent.</param>
        /// <param name="level">The level</param>
        /// <returns></returns>
        public View GetInfoContentControl(IPubSub pubsub, GeneralItem infoItem, LayoutControl parent, int level = 0)
        {
            View returnControl = null;

            // Item types are tested in order and the first match wins; a type matching none leaves
            // returnControl null, and the layout call after the chain then throws
            // NullReferenceException.
            if (infoItem is VideoItem)
            {
                var videoItem = infoItem as VideoItem;
                // Level is one deeper than the row that hosts this content, so nested content sits
                // one level below its parent.
                returnControl = new VideoItemControl { VideoItem = videoItem, Level = level + 1 };
                ((VideoItemControl)returnControl).VideoPlayed += (sender, item) => { pubsub.Publish(new VideoPlayedMessage { VideoItem = item }); };
            }
            else if (infoItem is ShortTextItem)
            {
                var stextItem = infoItem as ShortTextItem;
                returnControl = new CustomFontLabel { Text = stextItem.Content, ClassId = "futuraMedium, normalTextColor, largeFont" };
            }
            else if (infoItem is ContainerItem)
            {
                var containerItem = infoItem as ContainerItem;
                // Nested lists are built one level deeper, so each container adds one level of
                // depth per nesting step.
                returnControl = new InfoListControl(level + 1) { Items = containerItem.Items };
            }
            else if (infoItem is StackItem)
            {
                // A stack item supplies its own view and fixed height, so it returns early and
                // skips the default fill-and-auto-height layout below.
                var stackItem = infoItem as StackItem;
                // This StackLayout is replaced on the next line; the view that is laid out and
                // returned is always stackItem.Content.
                returnControl = new StackLayout();
                returnControl = stackItem.Content;
                returnControl.Height(stackItem.Height).FillX().DoneL();
                return returnControl;
            }

            //just default to filling the adjacent column, we may overwrite this
            returnControl.FillX().Height(L.AutoSize).DoneL();
            return returnControl;
        }
    }
}
