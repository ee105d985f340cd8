using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Poker
{
    /// <summary>
    /// The poker hub the main menu's POKER SCHEDULE opens: the casinos with poker and their
    /// schedules, or the live poker web page.
    /// </summary>
    [ViewModelType(typeof(PokerAppsViewModel))]
    public partial class PokerAppsPage : PageBase
    {
        private const int HeaderHeight = 45;

        public PokerAppsPage()
        {
            this.InitializeComponent();

            this.RootLayout.Fill();

            this.Header
                .Height(HeaderHeight)
                .FillX()
                .Top();

            this.MenuButton
                .Size(45, 20)
                .Left(10)
                .CenterY(this.Header);

            this.TitleText
                .FillX()
                .Height(HeaderHeight)
                .CenterY(this.Header);

            this.PromotionsButton
                .Size(30, 30)
                .Left(60)
                .CenterY(this.TitleText);

            this.ScheduleButton
                .FillX()
                .Height(60)
                .Below(this.Header, 40);

            this.LivePokerButton
                .FillX()
                .Height(60)
                .Below(this.ScheduleButton, 20);
        }
    }
}
