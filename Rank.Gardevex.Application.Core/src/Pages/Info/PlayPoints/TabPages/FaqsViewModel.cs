/*
 * View model for the PlayPoints FAQs tab. It uses InfoItems.PlaypointsFaq as its content key.
 */
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints.TabPages
{
    public class FaqsViewModel : PlaypointsTabsBaseViewModel
    {
        public FaqsViewModel()
        {
            InfoTab = InfoItems.PlaypointsFaq;
        }

        /// <summary>
        /// This name is reported to analytics when the tab is ready.
        /// </summary>
        protected override string ReadyAnalyticsReport => "PlaypointsFaqsTab";

        /// <summary>
        /// The tab sits at position 1.
        /// </summary>
        public override int TabIndex => 1;
    }
}
