/*
 * Shared base for the cash-game detail tabs, tying each tab to CashGameInfoViewModel as its master
 * through TabViewModelBase. It adds a bindable PageTitle whose setter raises PropertyChanged only
 * when the text changes under ordinal comparison.
 */
using System;
using System.Threading.Tasks;
using Rank.API.Extended.Contracts;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.TabPages.CashGames.TabPages
{
    public abstract class CashGameInfoTabViewModelBase : TabViewModelBase<CashGameInfoViewModel>
    {
        protected CashGameInfoTabViewModelBase()
        {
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

        /// <summary>
        /// Adds nothing beyond the base initialization.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();
        }
    }
}
