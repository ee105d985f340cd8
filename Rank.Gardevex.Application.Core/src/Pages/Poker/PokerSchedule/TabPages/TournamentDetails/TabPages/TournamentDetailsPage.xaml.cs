/*
 * Lays out the tournament details tab in code after InitializeComponent, sizing and stacking the
 * XAML elements with fluent layout helpers. The tournament comes from the navigation parameter,
 * which gives an empty Tournament when none was set. The length of its display name decides
 * whether the name label gets single or double height.
 */
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages
{
    [ViewModelType(typeof(TournamentDetailsTabViewModel))]
    public partial class TournamentDetailsPage : PageBase
    {
        private Tournament currentTournament;

        public TournamentDetailsPage(TournamentInfoPageParameter navigationParameter)
        {
            currentTournament = navigationParameter.GetCurrentTournament();
            // A name longer than 21 characters doubles the name label height. For example, 25
            // characters gives 80 on iOS and 64 elsewhere, in place of 40 and 32.
            int length = currentTournament.GetTournamentNameDisplay.Length;
            int multiplier = 1;
            if (length > 21)
            {
                multiplier = 2;
            }
            // InitializeComponent must run before the layout calls, because they use the named
            // elements that the XAML creates.
            InitializeComponent();
            this.RootLayout.Fill();
            this.Background.Fill();
            this.Indicator.Fill();
            this.BackgroundOverlay.Fill();
            this.Header.FillX().Height(this.Header.ActualHeight());
            this.Scroll.Fill().Below(Header, 10);
            this.ScrollContent.Fill();

            this.Statuslbl.Fill().Height(30).Left(15);
            this.GameNamelbl.Fill(7.5).Height(Device.OnPlatform(multiplier * 40, multiplier * 32, multiplier * 32)).Below(Statuslbl).Left(15);
            this.separatorLine.FillX().Height(5).Below(GameNamelbl, 5).Left(15);
            separatorLine.Color = Color.Aqua;
            this.GridStack.Fill().Left(15).Below(separatorLine, 10);
            this.GridLayout.Fill().Below(Statuslbl, 10).Right(5);
            this.RefreshButton.Size(30, 30).Height(30).Width(30).Top(5).Right(10);
            // Content width is set to the screen width, and its height to its measured height plus
            // 300, before DoLayout is called.
            this.ScrollContent.Size(Theme.Current.ScreenSize.Width, this.ScrollContent.ActualHeight() + 300);
            this.ScrollContent.DoLayout();
        }
    }
}
