/*
 * Info item holding a list of child items; notification fires only when a different list instance
 * is assigned, not when the list's contents change.
 */
using System.Collections.Generic;

namespace Rank.Gardevex.Application.Core.Pages.Info.Model
{
    public class ContainerItem : Model.GeneralItem
    {
        private List<Model.GeneralItem> items;

        public List<Model.GeneralItem> Items
        {
            get { return items; }
            set
            {
                if (items == value)
                    return;
                items = value;
                RaisePropertyChanged("Items");
            }
        }
    }
}
