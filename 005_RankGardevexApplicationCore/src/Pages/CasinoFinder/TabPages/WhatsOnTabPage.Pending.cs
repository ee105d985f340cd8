using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages
{
    /// <summary>
    /// Stands in for WhatsOnTabPage (WhatsOnTabPage.cs and .xaml, with WhatsOnTabViewModel), the
    /// finder's What's On tab, while What's On is out of the build; delete this file when they come in.
    /// </summary>
    [ViewModelType(typeof(WhatsOnTabPendingViewModel))]
    public class WhatsOnTabPage : PageBase
    {
    }

    public class WhatsOnTabPendingViewModel : FinderTabViewModelBase
    {
        public override int TabIndex
        {
            get { return 1; }
        }

        protected override string ReadyAnalyticsReport
        {
            get { return null; }
        }
    }
}
