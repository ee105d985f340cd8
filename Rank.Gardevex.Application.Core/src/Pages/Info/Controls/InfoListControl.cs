/*
 * Lists GeneralItem models as child controls that InfoControlFactory builds for the given nesting
 * level, which defaults to 0. Once the items are rendered, each expandable child whose model has
 * DefaultOpen set is toggled open.
 */
using System.Linq;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Model;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls
{
    internal class InfoListControl : ListItemContainerControl
    {
        public InfoListControl()
            : this(0)
        {
        }

        public InfoListControl(int level)
            : base(
                (l, item) =>
                    InfoControlFactory.Instance.GetInfoControl((GeneralItem)item, l), level)
        {

            ItemsRendered += (sender, args) =>
            {
                foreach (var item in Children.OfType<ExpandableItemControl>())
                {
                    var model = item.Item;
                    if (model.DefaultOpen)
                        item.ToggleOpened();
                }
            };

        }
    }
}
