/*
 * Help tab view model for the first-visit tab, which fixes its info category, its analytics report
 * name and tab index 0.
 */
namespace Rank.Gardevex.Application.Core.Pages.Info.Help.TabPages
{
    public class FirstVisitTabViewModel : HelpTabsBaseViewModel
    {
        public FirstVisitTabViewModel()
        {
            InfoTab = API.Contracts.Data.InfoItems.FirstVisit;
        }

        protected override string ReadyAnalyticsReport
        {
            get
            {
                return "HelpFirstVisitTab";
            }
        }

        public override int TabIndex
        {
            get
            {
                return 0;
            }
        }
    }
}
