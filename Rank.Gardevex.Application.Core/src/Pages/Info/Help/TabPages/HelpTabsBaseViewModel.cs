/*
 * Loads help content into a shared cache on Root the first time, then shows only this tab's part
 * of it. Initialize sets the title and, inside RunAsync, fetches and maps every help group if
 * Root.InfoContents is still null. It then picks the group keyed by InfoTab. Subclasses must set
 * InfoTab before Initialize runs, because the lookup reads it.
 */
namespace Rank.Gardevex.Application.Core.Pages.Info.Help.TabPages
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    using Rank.API.Contracts.Data;
    using Rank.Gardevex.Application.Core.Pages.Info.Model;
    using GeneralItem = Rank.Gardevex.Application.Core.Pages.Info.Model.GeneralItem;


    public abstract class HelpTabsBaseViewModel : InfoTabViewModelBase<HelpViewModel>
    {
        private InfoItems _infoTab;

        private IEnumerable<GeneralItem> _infoContent;

        private string _pageTitle;

        protected HelpTabsBaseViewModel()
        {
        }

        protected InfoItems InfoTab
        {
            get
            {
                return this._infoTab;
            }

            set
            {
                // Setting the same value again raises no change notification. The other setters
                // use the same guard.
                if (this._infoTab == value)
                {
                    return;
                }

                this._infoTab = value;
                this.RaisePropertyChanged("InfoTab");
            }
        }


        public IEnumerable<GeneralItem> InfoContent
        {
            get
            {
                return this._infoContent;
            }

            set
            {
                // This compares by reference, so a new list with equal items still raises a
                // notification.
                if (this._infoContent == value)
                {
                    return;
                }

                this._infoContent = value;
                this.RaisePropertyChanged("InfoContent");
            }
        }

        public string PageTitle
        {
            get
            {
                return this._pageTitle;
            }

            set
            {
                if (string.Equals(this._pageTitle, value))
                {
                    return;
                }

                this._pageTitle = value;
                this.RaisePropertyChanged("PageTitle");
            }
        }

        public override async Task Initialize()
        {
            this.PageTitle = "HELP";

            await this.RunAsync(
                () =>
                    {
                        if (Root.InfoContents == null)
                        {
                            // The delegate blocks on Result rather than awaiting. A failure in the
                            // call surfaces as an AggregateException.
                            var generalInfo = this.BusinessService.GetHelpInfo().Result;
                            
                            // IsConnected is read once, while the cache is built, so later tabs
                            // reuse items mapped with that value. ToDictionary throws if two
                            // groups share a key.
                            Root.InfoContents =
                                generalInfo.GeneralItems.ToDictionary(
                                 generalItem => generalItem.Key, generalItem => generalItem.Value.Select(item => GeneralItemMapper.Map(item, this.ConnectivityService.IsConnected)).ToArray());
                        }

                        // A null cache, or a tab with no cached group, gets an empty list rather
                        // than null.
                        this.InfoContent = Root.InfoContents != null && Root.InfoContents.Keys.Contains(this.InfoTab)
                                           ? Root.InfoContents[this.InfoTab].ToList()
                                           : new List<GeneralItem>();
                    }, 
                    true, 
                    false);
        }
    }
}
