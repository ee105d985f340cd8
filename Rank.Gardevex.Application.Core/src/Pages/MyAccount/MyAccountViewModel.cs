/*
 * Initialize creates the close and edit commands first, then awaits the customer details and the
 * account one after the other, so the commands can be bound while data is still loading. Each
 * setter skips an unchanged reference and raises its own name, and setting Details also refreshes
 * the FullName built from it.
 */
using System.Threading.Tasks;
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Pages.EditContactDetails;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.MyAccount
{
    /// <summary>
    /// View model for the signed-in member's account: the customer's details and the account's
    /// balances, both fetched with the member's token.
    /// </summary>
    public class MyAccountViewModel : ViewModelBase
    {
        private CustomerDetails _details;
        private Account _account;
        private CancellableCommand _closeCommand;
        private CancellableCommand _editContactDetailsCommand;

        protected override string ReadyAnalyticsReport
        {
            get { return "MyAccountPage"; }
        }

        public string PageTitle
        {
            get { return "MY ACCOUNT"; }
        }

        public string CloseIcon
        {
            get { return FontIcon.Close; }
        }

        public CustomerDetails Details
        {
            get { return _details; }
            private set
            {
                // Reference equality: a new object from the service always notifies, even when its
                // content is equal.
                if (_details == value)
                {
                    return;
                }
                _details = value;
                RaisePropertyChanged("Details");
                // FullName is computed from Details, so it needs its own notice.
                RaisePropertyChanged("FullName");
            }
        }

        public string FullName
        {
            // Null until Details loads; otherwise title, first and last name joined by single
            // spaces, so Mr, A, B gives "Mr A B", and an empty title leaves a leading space.
            get { return Details == null ? null : string.Format("{0} {1} {2}", Details.Person.Title, Details.Person.FirstName, Details.Person.LastName); }
        }

        public Account Account
        {
            get { return _account; }
            private set
            {
                if (_account == value)
                {
                    return;
                }
                _account = value;
                RaisePropertyChanged("Account");
            }
        }

        public CancellableCommand CloseCommand
        {
            get { return _closeCommand; }
            private set
            {
                if (_closeCommand == value)
                {
                    return;
                }
                _closeCommand = value;
                RaisePropertyChanged("CloseCommand");
            }
        }

        public CancellableCommand EditContactDetailsCommand
        {
            get { return _editContactDetailsCommand; }
            private set
            {
                if (_editContactDetailsCommand == value)
                {
                    return;
                }
                _editContactDetailsCommand = value;
                RaisePropertyChanged("EditContactDetailsCommand");
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            CloseCommand = Do(() => NavigationManager.Close(), true);
            // The person is handed over as it is shown here, so the saved changes show on return.
            EditContactDetailsCommand = Do(() => NavigationManager.Show<EditContactDetailsPage>(Details.Person), true);

            // The account is fetched only after the details return, and Details (with FullName)
            // stays null until then; EditContactDetailsCommand reads Details when run, so it needs
            // this load to have finished.
            Details = await BusinessService.GetCustomerDetails();
            Account = await BusinessService.GetAccount();
        }
    }
}
