/*
 * Holds editable email, telephone and mobile values for a Person passed in on navigation, and each
 * property raises a change notification only when its value actually differs. Initialize fills
 * these values from the person after the base initialization has run. It also builds the close and
 * save commands. Saving writes the values back into that same Person, calls the customer service,
 * and then closes the page.
 */
using System;
using System.Threading.Tasks;
using Rank.API.Contracts.Data;
using Rank.API.Contracts.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Unity;

namespace Rank.Gardevex.Application.Core.Pages.EditContactDetails
{
    /// <summary>
    /// View model for the contact-details screen: it edits the contact fields of the person it is
    /// opened with, and saving sends the person to the server before the page closes.
    /// </summary>
    public class EditContactDetailsViewModel : ViewModelBase<Person>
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
                // This is a reference comparison, so assigning the same command instance raises no
                // notification.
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

        /// <summary>
        /// Unity sets this through property injection when the container builds the view model, and
        /// the save command calls it, so it must be set before saving.
        /// </summary>
        [Dependency]
        public ICustomerService CustomerService { get; set; }

        private string _email;
        public string Email
        {
            get { return _email; }
            set
            {
                // An ordinal comparison is case-sensitive, so changing only the letter case still
                // notifies, while setting null over null does not.
                if (string.Equals(_email, value, StringComparison.Ordinal))
                {
                    return;
                }
                _email = value;
                RaisePropertyChanged("Email");
            }
        }

        private string _telephone;
        public string Telephone
        {
            get { return _telephone; }
            set
            {
                if (string.Equals(_telephone, value, StringComparison.Ordinal))
                {
                    return;
                }
                _telephone = value;
                RaisePropertyChanged("Telephone");
            }
        }

        private string _mobile;
        public string Mobile
        {
            get { return _mobile; }
            set
            {
                if (string.Equals(_mobile, value, StringComparison.Ordinal))
                {
                    return;
                }
                _mobile = value;
                RaisePropertyChanged("Mobile");
            }
        }

        private string _pageTitle;
        public string PageTitle
        {
            get { return _pageTitle; }
            set
            {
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

        /// <summary>
        /// This is the fixed report name that this screen hands to the base class.
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get { return "EditContactDetailsPage"; }
        }

        public override async Task Initialize(object navigationParameter)
        {
            // Title and icon are set before the base call, while the person's fields are read from
            // NavigationParameter only after it.
            PageTitle = "MY ACCOUNT";
            HamburgerIcon = FontIcon.Menu;
            await base.Initialize(navigationParameter);
            Email = NavigationParameter.Email;
            Telephone = NavigationParameter.Telephone;
            Mobile = NavigationParameter.Mobile;
            // Both commands are created here, so they stay null until Initialize has run.
            CloseCommand = Do(() => NavigationManager.Close());
            SaveCommand = Do(async () =>
            {
                // The edits are written into the Person before the server call, so the object
                // keeps them even if ChangePersonalDetails throws; in that case the await rethrows
                // and Close is never reached.
                NavigationParameter.Email = Email;
                NavigationParameter.Telephone = Telephone;
                NavigationParameter.Mobile = Mobile;
                await CustomerService.ChangePersonalDetails(NavigationParameter);
                await NavigationManager.Close();
            });
        }
    }
}
