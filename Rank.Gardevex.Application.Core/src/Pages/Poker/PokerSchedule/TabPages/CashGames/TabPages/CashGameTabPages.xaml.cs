/*
 * Two pages, for active players and for waiting players, lay out the same cash-game view from a
 * CashGameInfoPageParameter: header, game name label, separator, info grid, column heading grid,
 * heading separator, then a list of PlayersItemCell rows. Each element is placed with chained
 * layout calls relative to the element above it. The list's height depends on how many players the
 * parameter holds. Above six it gets a FillY constraint; otherwise it is sized to fit its rows
 * exactly. The two constructors differ only in which player collection and list they use, so a
 * layout change has to be made in both.
 */
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.CashGames.TabPages
{
    [ViewModelType(typeof(ActivePlayersTabViewModel))]
    public partial class ActivePlayersPage : PageBase
    {
        public ActivePlayersPage (CashGameInfoPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
            var totalActivePlayers = navigationParameter.ActivePlayers.Count;
            // Used both for RowHeight and for the list height calculation below, so the two stay
            // consistent only if this single value changes.
            int rowHeight = 40;
            // The named elements exist only after InitializeComponent, so all layout calls must
            // follow it.
            InitializeComponent();

            //layout control constraints
            RootLayout.Fill ();
            Background.Fill ();
            BackgroundOverlay.Fill ();
            Header.FillX ()
                .Height (Header.ActualHeight());
            ActivePlayersList.RowHeight = rowHeight;
            ActivePlayersList.ItemTemplate = new DataTemplate (typeof(PlayersItemCell));
            GameNamelbl.Fill ()
                .Height (35)
                .Left (15)
                .Below (Header, 15);
            separatorLine.FillX ()
                .Height (5)
                .Left (15)
                .Below (GameNamelbl, 5);
            gameInfoGridLayout.Fill ()
                .Below (separatorLine, 10)
                .Height (60)
                .Left (15);
            GridLayout.Fill ()
                .Below (gameInfoGridLayout, 20)
                .Height (20)
                .Left (15);
            separatorLineGridHeading.FillX ()
                .Height (5)
                .Left (15)
                .Below (GridLayout, 2);
            ActivePlayersList.SeparatorColor = Color.Aqua;
            // Above six players, the list gets a FillY constraint against the heading separator
            // with bottom 10 instead of a fixed height.
            if(totalActivePlayers > 6)
            {
                ActivePlayersList.FillX ()
                    .FillY (separatorLineGridHeading, bottom: 10)
                    .Below (separatorLineGridHeading);
            } else {
                // The fixed height fits the rows exactly, e.g. 4 players × 40 = 160, so the list
                // is no taller than its rows.
                ActivePlayersList.FillX ()
                    .Height (totalActivePlayers * rowHeight)
                    .Below (separatorLineGridHeading);
            }
            // OnPlatform takes iOS, Android and WinPhone values in that order: no left inset on
            // iOS, 15 on the others.
            ActivePlayersList.Left (Device.OnPlatform<int> (0, 15, 15));


        }
    }
    [ViewModelType(typeof(WaitingPlayersTabViewModel))]
    public partial class WaitingPlayersPage : PageBase
    {
        public WaitingPlayersPage (CashGameInfoPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;
            int rowHeight = 40;
            var totalWaitingPlayers = navigationParameter.WaitingPlayers.Count;

            InitializeComponent ();

            //core.support.layout control constraints
            RootLayout.Fill ();
            Background.Fill ();
            BackgroundOverlay.Fill ();
            Header.FillX ()
                .Height (Header.ActualHeight());
            WaitingPlayersList.RowHeight = rowHeight;
            WaitingPlayersList.ItemTemplate = new DataTemplate (typeof(PlayersItemCell));
            GameNamelbl.Fill ()
                .Height (35)
                .Left (15)
                .Below (Header, 15);
            separatorLine.FillX ()
                .Height (5)
                .Left (15)
                .Below (GameNamelbl, 5);
            gameInfoGridLayout.Fill ()
                .Below (separatorLine, 10)
                .Height (60)
                .Left (15);
            GridLayout.Fill ()
                .Below (gameInfoGridLayout, 20)
                .Height (20)
                .Left (15);
            separatorLineGridHeading.FillX ()
                .Height (5)
                .Left (15)
                .Below (GridLayout, 2);
            WaitingPlayersList.SeparatorColor = Color.Aqua;
            // Same six-player threshold as the active list; e.g. 9 waiting players use FillY,
            // while 3 get a height of 120.
            if(totalWaitingPlayers > 6)
            {
                WaitingPlayersList.FillX ()
                    .FillY (separatorLineGridHeading, bottom: 10)
                    .Below (separatorLineGridHeading);
            } else {
                WaitingPlayersList.FillX ()
                    .Height (totalWaitingPlayers * rowHeight)
                    .Below (separatorLineGridHeading);
            }
            WaitingPlayersList.Left (Device.OnPlatform<int> (0, 15, 15));


        }
    }
}
