/*
 * Backs the cash-game table detail page. Initialize takes the table and its active and waiting
 * player lists from the navigation parameter, sorts both lists by display name and fills the
 * bindable properties the page shows. The active-players tab is added at once, while the
 * waiting-players tab is added only the first time its segment is chosen, tracked by
 * _waitingPlayersTabAdded. Tab order matters because segments switch tabs by position: 0 for
 * active and 1 for waiting. The two commands open the promotion inbox page or close this page
 * through NavigationManager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Rank.API;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.CashGames.TabPages;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.CashGames
{
    public class CashGameInfoViewModel : ViewModelBase<CashGameInfoPageParameter>, IMasterViewModel
    {
        /// <summary>
        /// Set once the waiting-players tab exists, so choosing segment 1 again only switches to
        /// that tab and does not add a second copy.
        /// </summary>
        private bool _waitingPlayersTabAdded = false;
        private bool _waitingPlayersTabAddedTest = false;

        public CashGameInfoViewModel()
        {
            // Text for the close link bound with MainMenuCommand, set in the constructor so it has
            // a value before Initialize runs.
            MainMenuLinkText = "Back";
        }
        
        #region Public properties

        private CancellableCommand _mainMenuCommand;
        public CancellableCommand MainMenuCommand
        {
            get
            {
                return _mainMenuCommand;
            }
            set
            {
                // Each setter here returns early when the value is unchanged, so bindings get
                // PropertyChanged only on a real change; for reference types such as this command,
                // that check is reference equality.
                if (_mainMenuCommand == value)
                    return;

                _mainMenuCommand = value;
                RaisePropertyChanged("MainMenuCommand");
            }
        }
        
        private List<CashGamePlayerActive> _activePlayers;
        public List<CashGamePlayerActive> ActivePlayers
        {
            get
            {
                return _activePlayers;
            }
            set
            {
                // Lists compare by reference, so changing items inside the same list raises no
                // notification; a new list has to be assigned, as Initialize does with ToList.
                if (_activePlayers == value)
                    return;

                _activePlayers = value;
                RaisePropertyChanged("ActivePlayers");
            }
        }

        private List<CashGamePlayerWaiting> _waitingPlayers;
        public List<CashGamePlayerWaiting> WaitingPlayers
        {
            get
            {
                return _waitingPlayers;
            }
            set
            {
                if (_waitingPlayers == value)
                    return;

                _waitingPlayers = value;
                RaisePropertyChanged("WaitingPlayers");
            }
        }

        private CashGame _currentCashGame;
        public CashGame CurrentCashGame
        {
            get
            {
                return _currentCashGame;
            }
            set
            {
                if (_currentCashGame == value)
                    return;

                _currentCashGame = value;
                RaisePropertyChanged("CurrentCashGame");
            }
        }

        private string _gameNameSummary;
        public string GameNameSummary
        {
            get
            {
                return _gameNameSummary;
            }
            set
            {
                // Strings use ordinal comparison, so a value that differs only in case still
                // counts as a change, and null equals null.
                if (string.Equals(_gameNameSummary, value, StringComparison.Ordinal))
                    return;

                _gameNameSummary = value;
                RaisePropertyChanged("GameNameSummary");
            }
        }
        
        private string _date;
        public string Date
        {
            get
            {
                return _date;
            }
            set
            {
                if (string.Equals(_date, value, StringComparison.Ordinal))
                    return;

                _date = value;
                RaisePropertyChanged("Date");
            }
        }

        private string _start;
        public string Start
        {
            get
            {
                return _start;
            }
            set
            {
                if (string.Equals(_start, value, StringComparison.Ordinal))
                    return;

                _start = value;
                RaisePropertyChanged("Start");
            }
        }

        private string _length;
        public string Length
        {
            get
            {
                return _length;
            }
            set
            {
                if (string.Equals(_length, value, StringComparison.Ordinal))
                    return;

                _length = value;
                RaisePropertyChanged("Length");
            }
        }

        private string _clock;
        public string Clock
        {
            get
            {
                return _clock;
            }
            set
            {
                if (string.Equals(_clock, value, StringComparison.Ordinal))
                    return;

                _clock = value;
                RaisePropertyChanged("Clock");
            }
        }

        private string _testLabel;
        public string TestLabel
        {
            get
            {
                return _testLabel;
            }
            set
            {
                if (string.Equals(_testLabel, value, StringComparison.Ordinal))
                    return;

                _testLabel = value;
                RaisePropertyChanged("TestLabel");
            }
        }

        private string _promotionButtonImage;
        public string PromotionButtonImage
        {
            get
            {
                return _promotionButtonImage;
            }
            set
            {
                if (string.Equals(_promotionButtonImage, value, StringComparison.Ordinal))
                    return;

                _promotionButtonImage = value;
                RaisePropertyChanged("PromotionButtonImage");
            }
        }
        
        private CancellableCommand _promotionsCommand;
        public CancellableCommand PromotionsCommand
        {
            get
            {
                return _promotionsCommand;
            }
            set
            {
                if (_promotionsCommand == value)
                    return;

                _promotionsCommand = value;
                RaisePropertyChanged("PromotionsCommand");
            }
        }
        
        private int _selectedSegmentIndex;
        public int SelectedSegmentIndex
        {
            get
            {
                return _selectedSegmentIndex;
            }
            set
            {
                if (_selectedSegmentIndex == value)
                    return;

                _selectedSegmentIndex = value;
                RaisePropertyChanged("SelectedSegmentIndex");
            }
        }

        private string _mainMenuLinkText;
        public string MainMenuLinkText
        {
            get
            {
                return _mainMenuLinkText;
            }
            set
            {
                if (string.Equals(_mainMenuLinkText, value, StringComparison.Ordinal))
                    return;

                _mainMenuLinkText = value;
                RaisePropertyChanged("MainMenuLinkText");
            }
        }

        private IEnumerable<SegmentDefinition> _tabPageSegments;
        public IEnumerable<SegmentDefinition> TabPageSegments
        {
            get
            {
                return _tabPageSegments;
            }
            set
            {
                if (_tabPageSegments == value)
                    return;

                _tabPageSegments = value;
                RaisePropertyChanged("TabPageSegments");
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get
            {
                return _pageTitle;
            }
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                    return;

                _pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        #endregion
        
        /// <summary>
        /// This page gives no ready-analytics report name, unlike the tab view models, which each
        /// return one.
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get
            {
                return null;
            }
        }

        public override void AttachedToView()
        {
            base.AttachedToView();
        }
        
        public override async Task Initialize(object navigationParameter)
        {
            // The lines below read NavigationParameter, so they run after the base call.
            await base.Initialize(navigationParameter);
            
            // OrderBy is a stable sort with the default string comparer, so players with equal
            // names keep their incoming order; a null list in the parameter would throw
            // ArgumentNullException here.
            ActivePlayers = NavigationParameter.ActivePlayers.OrderBy(x => x.displayName).ToList();
            WaitingPlayers = NavigationParameter.WaitingPlayers.OrderBy(x => x.displayName).ToList();

            CurrentCashGame = NavigationParameter.CurrentCashGame;

            // The segments are built before any tab exists, but their actions run only when a
            // segment is chosen, by which point the active tab has been added.
            SetupSegmentedControl();

            PromotionButtonImage = "pushNotification.png";
            PromotionsCommand = Do(ShowWebPromotionInbox, true, true);
            MainMenuCommand = Do(OnClose, true, false);

            // The title is read straight from the parameter: a tableNumber of 12 gives "Table 12".
            PageTitle = "Table " + NavigationParameter.CurrentCashGame.tableNumber;
            
            // The active-players tab is added first, so it takes tab index 0, the index that
            // segment 0 shows and that ActivePlayersTabViewModel.TabIndex reports.
            await NavigationManager.AddTab<CashGameInfoViewModel, ActivePlayersPage>(this, this.NavigationParameter);
            
        }

        /// <summary>
        /// Removes itself from PageNavigationFinished on its first call, so each subscription
        /// handles one navigation.
        /// </summary>
        private void NavigationManagerOnPageNavigationFinished(object sender, NavigationFinishedEventArgs navigationFinishedEventArgs)
        {
            NavigationManager.PageNavigationFinished -= NavigationManagerOnPageNavigationFinished;
        }

        /// <summary>
        /// Each segment's Index matches the tab position that its action passes to ShowTabIndex.
        /// </summary>
        protected void SetupSegmentedControl()
        {
            TabPageSegments = new[]
            {
                new SegmentDefinition {Index = 0, Text = "Active Players", Action = () =>
                {
                    NavigationManager.ShowTabIndex(0);
                }},
                new SegmentDefinition {Index = 1, Text = "Waiting Players", Action = async () =>
                {
                    // The first choice of segment 1 adds the waiting tab after the active one,
                    // which gives it index 1; later choices go straight to showing it.
                    if (!_waitingPlayersTabAdded)
                    {
                        await NavigationManager.AddTab<CashGameInfoViewModel, WaitingPlayersPage>(this,
                            this.NavigationParameter);
                        // The flag is set only after AddTab completes, so if AddTab throws the
                        // flag stays false and the next choice tries again.
                        _waitingPlayersTabAdded = true;
                    }          
                    NavigationManager.ShowTabIndex(1);
                }}
            };
        }

        /// <summary>
        /// Opens the web promotion inbox page without a navigation parameter.
        /// </summary>
        private Task ShowWebPromotionInbox()
        {
            return NavigationManager.Show<WebPromotionInboxPage>(null, false);
        }

        private Task OnClose()
        {
            // Closes this page with a null argument; MainMenuCommand, shown as the "Back" link,
            // calls it.
            return NavigationManager.Close(null);
        }
    }
}
