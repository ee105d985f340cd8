/*
 * Serves as the shared base for the tournament info tabs, typed on TournamentFlightInfoViewModel.
 * Subclasses supply the report name and tab index, and the base adds a change-notifying PageTitle.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.ViewModels;
using Newtonsoft.Json;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetailsFlight
{
    public abstract class TournamentInfoTabViewModelBase : TabViewModelBase<TournamentFlightInfoViewModel>
    {
        private string pageTitle;

        protected TournamentInfoTabViewModelBase()
        {
        }

        public string PageTitle
        {
            get { return this.pageTitle; }
            // Ordinal comparison skips the notification for an identical string, including null to
            // null, so PropertyChanged fires only on a real change.
            set
            {
                if (String.Equals(this.pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                this.pageTitle = value;
                this.RaisePropertyChanged("PageTitle");
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }
    }

}
