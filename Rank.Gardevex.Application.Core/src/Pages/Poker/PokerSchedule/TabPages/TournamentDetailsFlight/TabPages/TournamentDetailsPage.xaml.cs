/*
 * Builds the tournament details page layout in code by placing each element relative to the screen
 * or to earlier elements. The tournament name length decides whether the title gets one or two
 * lines of height. The scroll content is sized last, after its children are placed.
 */
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight.TabPages
{
    [ViewModelType(typeof(TournamentDetailsTabViewModel))]
    public partial class TournamentDetailsPage : PageBase
    {
        public TournamentDetailsPage(TournamentFlightInfoPageParameter navigationParameter)
            : base()
        {
            // The length is read before InitializeComponent. A name longer than 21 characters gets
            // a second title line, so a 25-character name sets titleLineCount to 2.
            var lenGameName = navigationParameter.GetCurrentTournament().GetTournamentNameDisplay.Length;
            var titleLineCount = 1; 

            if (lenGameName > 21)
            {
                titleLineCount = 2;
            }
            

            InitializeComponent();
            
            RootLayout.Fill();
            Background.Fill();
            BackgroundOverlay.Fill();

            Header
                .FillX()
                .Height(Header.ActualHeight());

            Scroll
                .Fill()
                .Below(Header, 10);
            
            ScrollContent.Fill();

            Statuslbl
                .Fill()
                .Height(30)
                .Left(15);

            // The height scales with the line count per platform. With two lines it is 80 for the
            // first OnPlatform argument (iOS) and 64 for the others.
            GameNamelbl
                .Fill(7.5)
                .Height(Device.OnPlatform(titleLineCount*40,titleLineCount*32,titleLineCount*32))
                .Below(Statuslbl)
                .Left(15);

            separatorLine
                .FillX()
                .Height(5)
                .Below(GameNamelbl, 5)
                .Left(15);

            separatorLine.Color = Color.Aqua;

            GridStack
                .Fill()
                .Left(15)
                .Below(separatorLine, 10);

            GridLayout
                .Fill()
                .Below(Statuslbl, 10)
                .Right(5);

            RefreshButton
                .Size(30,30)
                .Height(30)
                .Width(30)
                .Top(5)
                .Right(10);

            // This runs after every child is positioned. The content takes the screen width and
            // its measured height plus 30, and DoLayout then applies that size.
            ScrollContent.Size(Theme.Current.ScreenSize.Width, ScrollContent.ActualHeight() + 30);
            ScrollContent.DoLayout();
        }
    }
}
