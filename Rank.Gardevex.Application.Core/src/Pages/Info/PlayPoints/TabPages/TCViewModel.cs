/*
 * Sets up the Play Points terms tab: InfoTab is TermsAnsConditions, the analytics name is
 * PlaypointsTCsTab and the tab index is 2, with no logic of its own beyond these values.
 */
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Pages.Info.Model;

namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints.TabPages
{
    public class TCViewModel : PlaypointsTabsBaseViewModel
    {
        public TCViewModel()
        {
            this.InfoTab = InfoItems.TermsAnsConditions;
        }

        protected override string ReadyAnalyticsReport
        {
            get { return "PlaypointsTCsTab"; }
        }

        public override int TabIndex
        {
            get
            {
                return 2;
            }
        }
   }
}
