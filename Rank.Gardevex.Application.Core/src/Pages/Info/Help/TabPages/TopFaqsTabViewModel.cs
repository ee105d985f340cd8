/*
 * View model for the top-FAQs help tab. It uses InfoItems.TopFaqs as its content key.
 */
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Info.Help.TabPages
{
    public class TopFaqsTabViewModel : HelpTabsBaseViewModel
    {
        public TopFaqsTabViewModel()
        {
            InfoTab = InfoItems.TopFaqs;
        }

        /// <summary>
        /// This name is sent to analytics when the tab is ready.
        /// </summary>
        protected override string ReadyAnalyticsReport => "HelpTopFaqsTab";

        /// <summary>
        /// The tab sits at position 1.
        /// </summary>
        public override int TabIndex => 1;
    }
}
