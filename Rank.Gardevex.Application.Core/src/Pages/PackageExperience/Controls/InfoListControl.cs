using System;
using System.Linq;

using Rank.Gardevex.Application.Core.Controls;

using Rank.Gardevex.Application.Core.Pages.Info.Model;

using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls
{
    /// <summary>
    /// Represents a list of GeneralItems, which are presented to the user using
    /// the appropriate GeneralItem XControl.
    /// </summary>
    internal class InfoListControl: ListItemContainerControl
    {
        /// <summary>
        /// Static so it can be passed to the base constructor before the instance exists; it
        /// assumes every item in Items is a GeneralItem and throws InvalidCastException otherwise.
        /// </summary>
        static Func<int, object, LayoutControl> GetItemControl =
            (int level, object item) => InfoControlFactory.Instance.GetInfoControl((GeneralItem)item, level);

        public InfoListControl()
            : this(0)
        {
        }
        public InfoListControl(int level)
            : base(GetItemControl, level)
        {
            // Runs after the base renders Items, since the row controls must exist before they can
            // be toggled.
            ItemsRendered += (sender, args) =>
                {
                    foreach (var control in Children.OfType<ExpandableItemControl>())
                    {
                        GeneralItem item = control.Item;

                        // Only direct ExpandableItemControl children are checked; long text rows
                        // are ActionListItemControl and are never opened here.
                        if (item.DefaultOpen)
                        {
                            //If item is opened by default, 
                            //then by clicking on it twice we can
                            //close this child, but open the parent containers
                            //so teh user immediately see that this child is open
                            control.ToggleOpened();
                        }
                    }
                };
        }
    }
}
