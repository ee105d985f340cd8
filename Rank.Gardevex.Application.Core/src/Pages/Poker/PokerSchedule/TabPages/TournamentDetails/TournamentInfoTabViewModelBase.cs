/*
 * Base class for tournament info tab view models, tied to the TournamentInfoViewModel parent
 * through TabViewModelBase, adding a page title that notifies on change.
 */
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.TournamentDetails
{
    public abstract class TournamentInfoTabViewModelBase : TabViewModelBase<TournamentInfoViewModel>
    {
        /// <summary>
        /// Page title
        /// </summary>
        private string pageTitle;

        protected TournamentInfoTabViewModelBase()
        {
        }

        /// <summary>
        /// Gets or sets the title of the page
        /// </summary>
        public string PageTitle
        {
            get
            {
                return this.pageTitle;
            }

            set
            {
                // The static string.Equals compares ordinally and treats two nulls as equal, so
                // assigning an unchanged title returns early and raises no PropertyChanged.
                if (string.Equals(this.pageTitle, value))
                {
                    return;
                }

                this.pageTitle = value;
                this.RaisePropertyChanged(() => this.PageTitle);
            }
        }

        /// <summary>
        /// Only awaits the base initialization; derived tabs can override it to add their own
        /// loading.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
        }
    }
}
