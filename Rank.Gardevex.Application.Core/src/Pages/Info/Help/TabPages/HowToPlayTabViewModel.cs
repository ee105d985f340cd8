/*
 * View model for the how-to-play help tab. It selects InfoItems.HowToPlay as its content key.
 */
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Info.Help.TabPages
{
    public class HowToPlayTabViewModel : HelpTabsBaseViewModel
    {
        public HowToPlayTabViewModel()
        {
            InfoTab = InfoItems.HowToPlay;
        }

        /// <summary>
        /// This name is reported to analytics when the tab is ready.
        /// </summary>
        protected override string ReadyAnalyticsReport => "HelpHowToPlayTab";

        /// <summary>
        /// The tab sits at position 2 among the help tabs.
        /// </summary>
        public override int TabIndex => 2;
    }
}
