/*
 * Code-behind for the page that lists cash games, tied to CashGamesTabViewModel by its attribute.
 * The constructor stores the navigation parameter, loads the XAML, and positions the background,
 * header, empty-state panel and list with fluent layout helpers. It also sets the list up for
 * grouped rows, using GroupDateHeaderCell for group headers and CashGameItemCell for items.
 * Selecting a game either shows a no-players message or opens a platform-specific info page. The
 * three bindable properties raise PropertyChanged only when the assigned value differs from the
 * stored one.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.CashGames;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages
{
    [ViewModelType (typeof(CashGamesTabViewModel))]
    public partial class CashGamesPage : PageBase
    {
        /// <summary>
        /// Hidden from debugger variable windows; this is the backing field for CashGames.
        /// </summary>
        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private List<CashGame> cashGames;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private int cashGameListCellCount;

        [DebuggerBrowsable (DebuggerBrowsableState.Never)]
        private int cashGameGroupCount;

        public CashGamesPage (PokerTournamentsPageParameter navigationParameter)
        {
            NavigationParameter = navigationParameter;

            // InitializeComponent creates the named XAML elements such as Indicator, Header and
            // CashGameListView, so every layout call on them has to come after it.
            InitializeComponent ();

            Indicator.Fill ();
            RootLayout.Fill ();

            Background.Fill ();
            BackgroundOverlay.Fill ();

            // The header stretches across the page and is pinned to its own current height. The
            // empty-state panel is 60 high and sits 10 units below it, with 10 units of padding at
            // the sides.
            Header.FillX ().Height (Header.ActualHeight ());
            EmptyCashGame.FillX (padding: 10).Height (60).Below (Header, 10);
       
            // Uneven rows let each cell size itself from its content. The list's own separators
            // are turned off because each cell draws its own aqua line.
            CashGameListView.HasUnevenRows = true;
            CashGameListView.ItemTemplate = new DataTemplate (typeof(CashGameItemCell));
            CashGameListView.GroupHeaderTemplate = new DataTemplate (typeof(GroupDateHeaderCell));
            CashGameListView.SeparatorVisibility = SeparatorVisibility.None;

            CashGameListView.ItemSelected += (sender, e) => 
            {
                var selectedItem = e.SelectedItem;
                // ItemSelected also fires with a null item when a selection is cleared, and that
                // case is ignored here.
                if(selectedItem != null)
                {
                    // The cast assumes every item in the list is a CashGame; any other type would
                    // throw InvalidCastException.
                    var cashGame = (CashGame)selectedItem;
                    // A game with 0 active and 0 waiting players gets a message box instead of a
                    // detail page. A game with 1 waiting and 0 active players still opens the
                    // page.
                    if(cashGame.listOfCashGameActivePlayer.Count == 0 && cashGame.listOfCashGameWaitingPlayer.Count == 0)
                    {
                        NavigationManager.Current.ShowMessageBox("No Players", "Currently no players in this cash game, please try again later.", "OK", null);
                    }
                    else
                    {
                        // iOS and Android open different info page types, but both receive the
                        // same parameter carrying the selected game.
                        Device.OnPlatform (iOS: () => ViewModel.NavigationManager.Show<CashGameInfoPageiOS> (new CashGameInfoPageParameter () {CurrentCashGame = cashGame}),
                    Android: () => ViewModel.NavigationManager.Show<CashGameInfoPage> (new CashGameInfoPageParameter () {CurrentCashGame = cashGame}));

                    }
                }
            };
            // The list fills the width and the space beneath the header, with 5 units of padding,
            // and is inset 10 units from the left.
            CashGameListView.FillX(padding: 5).FillY(Header, padding: 5).BelowPrev().Left(padding: 10);
            CashGameListView.Loaded += (s, e) =>
            {
            };
        }
        public List<CashGame> CashGames 
        {
	        get { return cashGames; }
	        set 
            {
                // The list is compared by reference, so assigning the same instance again after
                // changing its contents raises no notification.
                if (cashGames == value)
                    return;
		        cashGames = value;
                OnPropertyChanged("CashGames");
            }
        }

        public int CashGameListCellCount 
        {
            get { return cashGameListCellCount; }
            set 
            {
                // Assigning an unchanged count returns early, so bound views are not told to
                // refresh for nothing.
                if (cashGameListCellCount == value)
                    return;
                cashGameListCellCount = value;
                OnPropertyChanged("CashGameListCellCount");
            }
        }
        public int CashGameGroupCount 
        {
            get
            { 
                return cashGameGroupCount;
            }
            set 
            {
                // Same guard as the other properties: only a different group count updates the
                // field and notifies listeners.
                if (cashGameGroupCount == value)
                    return;
                cashGameGroupCount = value;
                OnPropertyChanged("CashGameGroupCount");
            }
        }

    }
}
