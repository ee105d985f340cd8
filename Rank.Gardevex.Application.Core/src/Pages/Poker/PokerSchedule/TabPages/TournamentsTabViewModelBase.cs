/*
 * Gives the current and previous tournament tabs a shared base. The base holds a change-notifying
 * PageTitle and an Initialize that only awaits the base class. Each subclass supplies just its
 * analytics report name and its tab index: 0 for current tournaments and 1 for previous ones.
 */
using Rank.Gardevex.Application.Core.ViewModels;
using System;
using System.Threading.Tasks;
using Rank.API.Contracts;
using Rank.Gardevex.Application.Core.Support;
using Rank.API.Extended.Contracts;
using MetroLog;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages
{
    public abstract class TournamentsTabViewModelBase : TabViewModelBase<PokerTournamentsViewModel>
    {
        string _PageTitle;

        protected TournamentsTabViewModelBase()
            : base()
        {

        }

        public string PageTitle
        {
            get
            {
                return _PageTitle;
            }
            set
            {
                // The static string.Equals treats two nulls as equal and compares ordinally.
                // Setting the same title again, or null over null, therefore raises no
                // notification.
                if (string.Equals(_PageTitle, value))
                    return;

                _PageTitle = value;
                // The property name is passed as a literal, so it must be kept in step if
                // PageTitle is renamed.
                RaisePropertyChanged("PageTitle");
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }
    }

   

    public class CurrentTournamentTabViewModel : TournamentsTabViewModelBase
    {
        public CurrentTournamentTabViewModel()
            : base()
        {

        }

        protected override string ReadyAnalyticsReport
        {
            get { return "CurrentTournamentsTab"; }
        }

        /// <summary>
        /// Index 0 belongs to the current-tournaments tab.
        /// </summary>
        public override int TabIndex
        {
            get { return 0; }
        }
    }

    public class PreviousTournamentTabViewModel : TournamentsTabViewModelBase
    {
        public PreviousTournamentTabViewModel()
            : base()
        {

        }

        protected override string ReadyAnalyticsReport
        {
            get { return "PreviousTournamentsTab"; }
        }

        public override int TabIndex
        {
            // Index 1 belongs to the previous-tournaments tab.
            get { return 1; }
        }
    }
}
