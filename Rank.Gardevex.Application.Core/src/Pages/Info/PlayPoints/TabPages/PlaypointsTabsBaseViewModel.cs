/*
 * Supplies the shared state for the play-points tab pages: a page title, a prompt text and the
 * list of info items for one tab. Initialize sets the fixed texts, then runs the loader through
 * RunAsync. The loader fetches all play-points info once, maps it into a dictionary keyed by tab
 * and caches it on Root. Later loads reuse that cache and pick only the entry matching InfoTab.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using GeneralItem = Rank.Gardevex.Application.Core.Pages.Info.Model.GeneralItem;

namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints.TabPages
{
    abstract public class PlaypointsTabsBaseViewModel : InfoTabViewModelBase<PlayPointsViewModel>
    {
        public override async Task Initialize()
        {
            //background task
            //check if there are cached paragraphs loaded previously in the the application object
            PageTitle = "PLAY POINTS";
            PlayPointDescription = "To view your PLAY POINTS balance, please enter your card number and your date of birth below.";
            await RunAsync(LoadPlayPointsContent, true, false);            
        }

        /// <summary>
        /// Key used to select this tab's items from the cached dictionary. It is read only when the
        /// loader runs, so changing it afterwards does not reload InfoContent.
        /// </summary>
        protected InfoItems InfoTab
        {
            get { return _infoTabType; }
            set
            {
                if (_infoTabType == value)
                {
                    return;
                }
                _infoTabType = value;
                RaisePropertyChanged("InfoTab");
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private InfoItems _infoTabType;


        public string PlayPointDescription
        {
            get { return _playPointsDescription; }
            set
            {
                if (string.Equals(_playPointsDescription, value, StringComparison.Ordinal))
                {
                    return;
                }
                _playPointsDescription = value;
                RaisePropertyChanged("PlayPointDescription");
            }
        }


        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _playPointsDescription;


        /// <summary>
        /// Compared by reference, so assigning the same collection instance again raises no change
        /// notification, even if its items changed.
        /// </summary>
        public IEnumerable<GeneralItem> InfoContent   
        {
            get { return _infoContents; }
            set
            {
                if (ReferenceEquals(_infoContents, value))
                {
                    return;
                }
                _infoContents = value;
                RaisePropertyChanged("InfoContent");
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IEnumerable<GeneralItem> _infoContents;

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                _pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private string _pageTitle;

        /// <summary>
        /// Reaches here through RunAsync from Initialize. It waits synchronously on the service
        /// task via Result, so this call blocks until the fetch finishes.
        /// </summary>
        private void LoadPlayPointsContent()
        {
            if(Root.InfoContents==null)
            {
                 // Each group key maps to an array of its items, each mapped with the current
                 // connectivity state. A repeated key makes ToDictionary throw.
                 var contents = BusinessService.GetPlaypointsInfo().Result.GeneralItems.ToDictionary(
                       generalItem => generalItem.Key, 
                       generalItem => generalItem.Value.Select(
                           item => GeneralItemMapper.Map(item,ConnectivityService.IsConnected)).ToArray());



                //set the first item on playpoings main page to open by default
                var first = contents.FirstOrDefault();
                // An empty dictionary yields a default pair whose Value is null, which this check
                // covers. Otherwise the first item of the first group, in enumeration order, is
                // marked to open by default.
                if (first.Value != null && first.Value.Length > 0)
                {
                    var info = first.Value.First();

                    if (info != null)
                        info.DefaultOpen = true;
                }
                // Cached on Root, so the service fetch and mapping happen only while
                // Root.InfoContents is still null.
                Root.InfoContents = contents;            

            }

            // A tab with no matching entry gets an empty list rather than null, so bound views
            // still receive a collection.
            if(Root.InfoContents!=null&&Root.InfoContents.Keys.Contains(InfoTab))
            {
                InfoContent = Root.InfoContents[InfoTab];
            }
            else
            {
                InfoContent=new List<GeneralItem>();
            }
        }

    }
}
