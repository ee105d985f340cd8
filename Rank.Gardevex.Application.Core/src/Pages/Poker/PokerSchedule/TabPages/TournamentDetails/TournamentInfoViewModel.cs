/*
 * Backs the tournament details page. Initialize loads the tournament's entrants, builds the
 * segment tabs and fills the bound properties from the navigation parameter. It then adds the
 * Details tab. The Entries and Results tabs are added only when their segment is first tapped, and
 * flags keep each from being added twice. The refresh command fetches the tournament again by its
 * site and tournament ids, then fetches its entrants, and replaces the bound values. Both
 * Initialize and the refresh raise the activity indicator reference before their service calls and
 * lower it afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails.TabPages;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails
{
    /// <summary>
    /// Passes itself and its navigation parameter to every AddTab call, so each tab page is added
    /// with this instance and the same parameter object.
    /// </summary>
    public class TournamentInfoViewModel : ViewModelBase<TournamentInfoPageParameter>, IMasterViewModel
    {
        /// <summary>
        /// Set after the Entries tab page is first added, so later taps on the Entries segment only
        /// switch tabs. Both branches of SetupSegmentedControl read and set this one flag.
        /// </summary>
        private bool _entrantsTabAdded;
        private bool _resultsTabAdded;
        private bool _flightTabAdded;

        public TournamentInfoViewModel()
        {
            // The constructor sets the default link text before any binding reads it;
            // MainMenuCommand, assigned in Initialize, closes the page.
            MainMenuLinkText = "Back";
        }

        #region Properties

        public CancellableCommand MainMenuCommand
        {
            get { return _mainMenuCommand; }
            set
            {
                if (_mainMenuCommand == value) return;

                _mainMenuCommand = value;
                RaisePropertyChanged(() => MainMenuCommand);
            }
        }

        public CancellableCommand RefreshTournamentDetails
        {
            get { return _refreshTournamentDetails; }
            set
            {
                if (_refreshTournamentDetails == value) return;

                _refreshTournamentDetails = value;
                RaisePropertyChanged(() => RefreshTournamentDetails);
            }
        }

        /// <summary>
        /// Compared by reference, so assigning the same instance raises no change. Initialize keeps
        /// an existing value and only fills it from the navigation parameter when it is null.
        /// </summary>
        public Tournament CurrentTournament
        {
            get { return _currentTournament; }
            set
            {
                if (_currentTournament == value) return;

                _currentTournament = value;
                RaisePropertyChanged(() => CurrentTournament);
            }
        }

        /// <summary>
        /// The setter compares list references, so assigning a new list raises a change even when
        /// its contents match. Adding to or removing from the current list raises nothing.
        /// </summary>
        public List<TournamentEntrant> CurrentTournamentEntrants
        {
            get { return _currentTournamentEntrants; }
            set
            {
                if (_currentTournamentEntrants == value) return;

                _currentTournamentEntrants = value;
                RaisePropertyChanged(() => CurrentTournamentEntrants);
            }
        }

        /// <summary>
        /// Like the entrants list, only a new list reference raises a change; Initialize fills this
        /// with FormatPlacings.
        /// </summary>
        public List<TournamentPrize> TournamentPrizes
        {
            get { return _tournamentPrizes; }
            set 
            { 
                if (_tournamentPrizes == value) return;
                _tournamentPrizes = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set from whether the entrant list is non-empty. The refresh only ever sets it to true.
        /// </summary>
        public bool EntrantsAvaliable
        {
            get { return _entrantsAvaliable; }
            set 
            {
                if (_entrantsAvaliable == value) return;
                _entrantsAvaliable = value;
                RaisePropertyChanged();
            }
        }

        public string GameNameSummary
        {
            get { return _gameNameSummary; }
            set 
            { 
                // The static string.Equals handles nulls, so setting null over null raises no
                // change. Ordinal comparison means a value that differs only in case still counts
                // as a change.
                if(string.Equals(_gameNameSummary, value, StringComparison.Ordinal)) return;
                _gameNameSummary = value;
                RaisePropertyChanged();
            }
        }

        public string Date
        {
            get { return _date; }
            set 
            {
                if (string.Equals(_date, value, StringComparison.Ordinal)) return;
                _date = value;
                RaisePropertyChanged();
            }
        }

        public string Start
        {
            get { return _start; }
            set 
            {
                if (string.Equals(_start, value, StringComparison.Ordinal)) return;
                _start = value;
                RaisePropertyChanged();
            }
        }

        public string Length
        {
            get { return _length; }
            set 
            {
                if (string.Equals(_length, value, StringComparison.Ordinal)) return;
                _length = value;
                RaisePropertyChanged();
            }
        }

        public string Clock
        {
            get { return _clock; }
            set 
            {
                if (string.Equals(_clock, value, StringComparison.Ordinal)) return;
                _clock = value;
                RaisePropertyChanged();
            }
        }

        public string PromotionButtonImage
        {
            get { return _promotionButtonImage; }
            set
            {

                if (string.Equals(_promotionButtonImage, value, StringComparison.Ordinal)) return;
                _promotionButtonImage = value;
                RaisePropertyChanged();
            }
        }

        public CancellableCommand PromotionsCommand
        {
            get { return _promotionsCommand; }
            set
            {

                if (_promotionsCommand == value) return;
                _promotionsCommand = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Control the SegmentControl appearance.
        /// </summary>
        public int SelectedSegmentIndex
        {
            get { return _selectedSegmentIndex; }
            set
            {
                if (_selectedSegmentIndex == value) return;

                _selectedSegmentIndex = value;
                RaisePropertyChanged(() => SelectedSegmentIndex);
            }
        }

        /// <summary>
        /// Link text
        /// </summary>
        public string MainMenuLinkText
        {
            get { return _mainMenuLinkText; }
            set
            {
                if (string.Equals(_mainMenuLinkText, value, StringComparison.Ordinal)) return;
                _mainMenuLinkText = value;
                RaisePropertyChanged(() => MainMenuLinkText);
            }
        }

        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal)) return;
                _pageTitle = value;
                RaisePropertyChanged(() => PageTitle);
            }
        }

        #region Segment Definitions
        /// <summary>
        /// Holds either two segments (Details, Entries) or three (adding Results), depending on
        /// NavigationParameter.isPrevious; see SetupSegmentedControl.
        /// </summary>
        public IEnumerable<SegmentDefinition> TabPageSegments
        {
            get { return _tabPageSegments; }
            set
            {
                if (_tabPageSegments == value) return;

                _tabPageSegments = value;
                RaisePropertyChanged(() => TabPageSegments);
            }
        }

        /// <summary>
        /// Initialize sets this to the inverse of NavigationParameter.isPrevious.
        /// </summary>
        public bool isCurrent
        {
            get { return _isCurrent; }
            set
            {
                if (_isCurrent == value) return;

                _isCurrent = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region Overrides

        protected override string ReadyAnalyticsReport
        {
            get { return null; }
        }

        #endregion

        public override void AttachedToView()
        {
            base.AttachedToView();
        }

        // If you need to do different things based on parameter, the parameter will be null if it's been navigated back to
        public override async Task Initialize(object navigationParameter)
        {
            IncreaseActivityIndicatorReference();
            // Awaited before any step below reads NavigationParameter.
            await base.Initialize(navigationParameter);

            isCurrent = !NavigationParameter.isPrevious;

            List<TournamentEntrant> entrants;
            // Any exception, whether from the service call or from reading
            // data.listOfTournamentEntry on the response, leaves an empty entrant list. The page
            // still opens, showing no entrants.
            try
            {
                TournamentEntryList entrantsList = await GetTournamentEntrants(NavigationParameter.GetCurrentTournament());
                entrants = entrantsList.data.listOfTournamentEntry.ToList();
            }
            catch (Exception)
            {
                entrants = new List<TournamentEntrant>();
                
            }

            // Only the segment definitions are built here. Their actions, which add the Entries
            // and Results tabs, run later when a segment is tapped.
            SetupSegmentedControl();


            #region Data Parameters

            // On a later Initialize the tournament already held, possibly a refreshed one, is kept
            // and not replaced by the navigation parameter's copy.
            if (CurrentTournament == null)
            {
                CurrentTournament = NavigationParameter.GetCurrentTournament();     
            }

            // For example, isPrevious true gives "Previous Tournament" and false gives "Current
            // Tournament".
            PageTitle = string.Format("{0} Tournament", NavigationParameter.isPrevious ? "Previous" : "Current");

            // Runs after CurrentTournament is set, because it reads the prize list from that
            // tournament.
            TournamentPrizes = FormatPlacings(CurrentTournament);

            PromotionButtonImage = "pushNotification.png";

            PromotionsCommand = Do(() => NavigationManager.Show<WebPromotionInboxPage>(null, false), true, true);

            MainMenuCommand = Do(() => NavigationManager.Close(null), true, false);

            RefreshTournamentDetails = Do(TournamentDetailsRefresh, true, true);
            #endregion

            #region EntrantsDetails
            if (entrants.Count > 0)
            {
                EntrantsAvaliable = true;
            }
            else
            {
                EntrantsAvaliable = false;
            }

            // Stores a sorted copy, and its count is written back into the navigation parameter.
            // That parameter is the object passed to each AddTab call.
            CurrentTournamentEntrants = SortTournamentEntrants(entrants);

            NavigationParameter.currentTournamentEntrantsCount = CurrentTournamentEntrants.Count;
            #endregion

            // NOTE the TournamentInfoPage TabMenu will always be PER Tournament Not Current or Previous as the main TournamentInfoPage holds either "isPrevious/ NotPrevious (isCurrent)
            // so this will always be the TournamentDetails Tab
           await NavigationManager.AddTab<TournamentInfoViewModel, TournamentDetailsPage>(this, NavigationParameter);

            // Lowered only after the Details tab has been added, so the indicator covers the whole
            // load, including the tab.
            DecreaseActivityIndicatorReference();
        }

        // Refresh page data
        public async Task TournamentDetailsRefresh()
        {
            IncreaseActivityIndicatorReference();
            try
            {
                // Takes the first tournament in the response. GetTournamentDetails queries by
                // CurrentTournament's site and tournament ids.
                Tournament refreshedTournament = (from x in (await GetTournamentDetails()).data.listOfTournament
                                         select x).FirstOrDefault();

                // ConstructTournamentDate fills the formatted date fields on the fetched instance
                // and returns it. Because that is a new reference, bindings on CurrentTournament
                // are notified.
                CurrentTournament = ConstructTournamentDate(refreshedTournament);

                // Entrants are requested for the tournament held in the navigation parameter, not
                // for the refreshed CurrentTournament.
                var entrantsModel = await RefreshTournamentEntrants(NavigationParameter.currentTournament);
                List<TournamentEntrant> entrants = entrantsModel.data.listOfTournamentEntry.ToList();

                // When the refresh returns no entrants, the previous list, flag and stored count
                // are left as they were.
                if (entrants.Count > 0)
                {
                    EntrantsAvaliable = true;

                    CurrentTournamentEntrants = SortTournamentEntrants(entrants);
                    NavigationParameter.currentTournamentEntrantsCount = CurrentTournamentEntrants.Count;
                }
            }
            finally
            {
                // Released even when the refresh fails.
                DecreaseActivityIndicatorReference();
            }
        }

        // MARK: Service requests

        private async Task<TournamentList> GetTournamentDetails()
        {
            // With no current tournament, an empty TournamentList is returned without a service
            // call.
            if (CurrentTournament == null) 
            {
                return new TournamentList();
            }
            else
            { 
                return await BusinessService.GetTournamentDetailsRefresh(CurrentTournament.siteId,CurrentTournament.tournamentId); 
            }
        }

        /// <summary>
        /// Mutates and returns the same instance it receives. Date, DayOfWeek, DateFormatted and
        /// TimeFormatted all come from a DateTimeFormatter loaded with startDateTime.
        /// </summary>
        private Tournament ConstructTournamentDate(Tournament tournament)
        {
            var monthFormatter = new YearMonthFormatter();
            var dtFormatter = new DateTimeFormatter();

            dtFormatter.SetDateTime(tournament.startDateTime);
            tournament.Date = dtFormatter.Date;
            tournament.DayOfWeek = dtFormatter.Day;
            tournament.DateFormatted = dtFormatter.GetFullDateFormat();
            tournament.TimeFormatted = dtFormatter.GetTime();

            return tournament;
        }

        /// <summary>
        /// Removes itself from PageNavigationFinished on its first call, so each subscription fires
        /// it at most once.
        /// </summary>
        private void NavigationManagerOnPageNavigationFinished(object sender, NavigationFinishedEventArgs navigationFinishedEventArgs)
        {
            NavigationManager.PageNavigationFinished -= NavigationManagerOnPageNavigationFinished;
        }

        /// <summary>
        /// Segment index 0 shows the Details tab, which Initialize adds. A current tournament
        /// offers Details and Entries. A previous tournament also offers Results at index 2. Each
        /// action ends with ShowTabIndex using its own segment's index.
        /// </summary>
        protected void SetupSegmentedControl()
        {
            if (!NavigationParameter.isPrevious)
            {
                TabPageSegments = new SegmentDefinition[]{ 
                      new SegmentDefinition(){Index = 0, Text = "Details", Action = () => {
                                            NavigationManager.ShowTabIndex(0);}
                      },
                      new SegmentDefinition(){Index = 1, Text = "Entries", Action = async () => {

                           if (!_entrantsTabAdded)
                           {
                               await NavigationManager.AddTab<TournamentInfoViewModel, TournamentEntrantsPage>(this, NavigationParameter);
                               _entrantsTabAdded = true; // this stops the tab being added multiple times
                           }

                           NavigationManager.ShowTabIndex(1);}
                      },
                    };
            }
            else
            {
                TabPageSegments = new SegmentDefinition[]{ 
                      new SegmentDefinition(){Index = 0, Text = "Details", Action = () => {
                                            NavigationManager.ShowTabIndex(0);}
                      },
                      new SegmentDefinition(){Index = 1, Text = "Entries", Action = async () => {

                           // Uses the same _entrantsTabAdded flag as the current-tournament
                           // branch.
                           if (!_entrantsTabAdded)
                           {
                               await NavigationManager.AddTab<TournamentInfoViewModel, TournamentEntrantsPage>(this, NavigationParameter);
                               _entrantsTabAdded = true;
                           }

                           NavigationManager.ShowTabIndex(1);}
                      },
                       new SegmentDefinition(){Index = 2, Text = "Results", Action = async () => {

                           // Set after the Results tab page is added, so it is added only on the
                           // first tap and later taps just call ShowTabIndex(2).
                           if (!_resultsTabAdded)
                           {
                               await NavigationManager.AddTab<TournamentInfoViewModel, TournamentResultsPage>(this, NavigationParameter);
                               _resultsTabAdded = true;
                           }

                           NavigationManager.ShowTabIndex(2);}
                      },
                    };
            }
        }

        private async Task<TournamentEntryList> GetTournamentEntrants(Tournament tournament) 
        {// Get Entrants if any exist
            // Returns whatever the service returns; Initialize catches any exception from this
            // call.
            return await BusinessService.GetTournamentEntryBySiteAndTournamentId(tournament.siteId, tournament);
        }

        private async Task<TournamentEntryList> RefreshTournamentEntrants(Tournament tournament)
        { // Get Entrants if any exist
            // Used only by the refresh; unlike Initialize, the refresh has no catch, so an
            // exception from this call leaves the refresh.
            return await BusinessService.RefreshTournamentEntryBySiteAndTournamentId(tournament.siteId, tournament);
        }


        /// <summary>
        /// Orders by playerName with the default string comparer into a new list, leaving the
        /// input's order unchanged. A null input yields an empty list rather than null.
        /// </summary>
        private List<TournamentEntrant> SortTournamentEntrants(List<TournamentEntrant> listToBeSorted)
        {
            if (listToBeSorted != null)
            {
                return (from x in listToBeSorted orderby x.playerName select x).ToList();
            }

            return new List<TournamentEntrant>();
        }

        /// <summary>
        /// Sorts the tournament's prizes by prizeAmount, highest first, then numbers them with
        /// ordinals in that order. For example, amounts 50, 100, 25 give 100 "1st", 50 "2nd", 25
        /// "3rd". Prizes with equal amounts keep their original relative order, because LINQ
        /// ordering is stable. The Placing values are written onto the prize objects the list
        /// holds.
        /// </summary>
        private List<TournamentPrize> FormatPlacings(Tournament currentTournament)
        {
            if (currentTournament != null)
            {  

              List<TournamentPrize> prizes = (from x in currentTournament.listOfTournamentPrize orderby x.prizeAmount descending select x).ToList();
              for (int i = 0; i < prizes.Count; i++)
              {
                  prizes[i].Placing = GetOrdinal(i + 1);
              }
              return prizes;
            }
            else
            {
                return new List<TournamentPrize>();
            }
              
        }

        /// <summary>
        /// Zero and negative numbers come back as plain digits. Remainders 11 to 13 mod 100 take
        /// "th" before the last-digit rule applies, so 12 gives "12th", 112 gives "112th", 22 gives
        /// "22nd" and 101 gives "101st".
        /// </summary>
        private string GetOrdinal(int num)
            {
                if (num <= 0) return num.ToString();

                switch (num % 100)
                {
                    case 11:
                    case 12:
                    case 13:
                        return num + "th";
                }

                switch (num % 10)
                {
                    case 1:
                        return num + "st";
                    case 2:
                        return num + "nd";
                    case 3:
                        return num + "rd";
                    default:
                        return num + "th";
                }
            
        }

        #endregion
        #region Member Variables

        private CancellableCommand _mainMenuCommand;
        private CancellableCommand _refreshTournamentDetails;
        private Tournament _currentTournament;
        private List<TournamentEntrant> _currentTournamentEntrants;
        private List<TournamentPrize> _tournamentPrizes;
        /// <summary>
        /// Backs EntrantsAvaliable; false until Initialize finds at least one entrant.
        /// </summary>
        private bool _entrantsAvaliable;
        private string _gameNameSummary;
        private string _date;
        private string _start;
        private string _length;
        private string _clock;
        private string _promotionButtonImage;
        private CancellableCommand _promotionsCommand;


        private int _selectedSegmentIndex;
        private string _mainMenuLinkText;

        private string _pageTitle;

        /// <summary>
        /// Backs TabPageSegments; SetupSegmentedControl replaces the whole array each time it runs.
        /// </summary>
        private IEnumerable<SegmentDefinition> _tabPageSegments;
        private bool _isCurrent;

        #endregion
    }
}
