using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.EditContactDetails
{
    /// <summary>
    /// View model for the contact-details screen; its close and save commands both only close the
    /// page, and nothing here reads or stores contact fields.
    /// </summary>
    public class EditContactDetailsViewModel : ViewModelBase
    {
        public EditContactDetailsViewModel()
        {
        }

        private CancellableCommand _saveCommand;
        public CancellableCommand SaveCommand
        {
            get { return _saveCommand; }
            set
            {
                // Reference equality skips reassignment, so no change notification fires when the
                // same command instance is set again.
                if (_saveCommand == value)
                {
                    return;
                }
                _saveCommand = value;
                RaisePropertyChanged("SaveCommand");
            }
        }
        
        private CancellableCommand _closeCommand;
        public CancellableCommand CloseCommand
        {
            get { return _closeCommand; }
            set
            {
                if (_closeCommand == value)
                {
                    return;
                }
                _closeCommand = value;
                RaisePropertyChanged("CloseCommand");
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
                // Ordinal comparison means a title differing only in case still raises a change.
                if (string.Equals(_pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }
                _pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }
        
        private string _hamburgerIcon;
        public string HamburgerIcon
        {
            get { return _hamburgerIcon; }
            set
            {
                if (string.Equals(_hamburgerIcon, value, StringComparison.Ordinal))
                {
                    return;
                }
                _hamburgerIcon = value;
                RaisePropertyChanged("HamburgerIcon");
            }
        }

        protected override string ReadyAnalyticsReport
        {
            get { return "EditContactDetailsPage"; }
        }

        public override async Task Initialize(object navigationParameter)
        {
            // Title and icon are set before the base initialization runs, so they already hold
            // values when that step completes.
            PageTitle = "MY ACCOUNT";
            HamburgerIcon = FontIcon.Menu;
            await base.Initialize();
            // Commands are created after the base initialization awaits, so until it finishes both
            // stay null and the bound actions do nothing.
            CloseCommand = Do(() => NavigationManager.Close());
            SaveCommand = Do(() => NavigationManager.Close());
        }
    }
}
