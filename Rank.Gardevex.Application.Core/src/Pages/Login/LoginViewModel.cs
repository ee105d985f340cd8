/*
 * Backs a login page with bindable texts, watermarks, an icon, the two credentials and five
 * commands, and each setter raises a change notification only when the value really differs.
 * Initialize fills the fixed texts and hides the login button. It then listens to its own
 * PropertyChanged so that the button appears only when both credentials are non-empty. Finally it
 * builds the commands through the base class's Do helper: one logs in through the injected
 * federation provider and opens the account page, and the others close the page or open web and
 * registration pages.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Unity;
using Rank.API.Client.Security;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.Pages.Registration;
using Rank.Gardevex.Application.Core.Pages.MyAccount;
using Rank.Gardevex.Application.Core.Pages.WebSite;

namespace Rank.Gardevex.Application.Core.Pages.Login
{
    public class LoginViewModel : ViewModelBase
    {
        #region Variables

        private CancellableCommand mLoginCommand;
        private CancellableCommand mForgottenUserNameCommand;
        private CancellableCommand mForgottenPasswordCommand;
        private CancellableCommand mCloseCommand;
        private CancellableCommand mCreateAccountCommand;

        /// <summary>
        /// Holds the provider that Unity assigns through the Dependency-marked property below; the
        /// login command calls it without a null check.
        /// </summary>
        private IActiveFederationProvider mFederationProvider;

        private string mPageTitle;
        private string mLoginText;
        private string mUserNameWatermark;
        private string mPasswordWatermark;
        private string mCloseIcon;

        private bool mLoginButtonVisible;
        private string mUserName;
        private string mPassword;

        #endregion

        #region **Constructor(s)**

        /// <summary>
        /// Empty on purpose: texts, commands and the visibility handler are all set up in
        /// Initialize, so they stay null or default until that method has run.
        /// </summary>
        public LoginViewModel()
            : base()
        {

        }

        #endregion

        #region **ViewModelBase implementation**

        /// <summary>
        /// Fixed page label that the base class reads through this override.
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get { return "LoginPage"; }
        }

        #endregion

        #region **Command properties**

        public CancellableCommand LoginCommand
        {
            get { return mLoginCommand; }
            // Only Initialize assigns the commands, and the notification lets a view bound before
            // Initialize pick up the command once it exists.
            private set
            {
                if (mLoginCommand != value)
                {
                    mLoginCommand = value;
                    RaisePropertyChanged("LoginCommand");
                }
            }
        }

        public CancellableCommand ForgottenUserNameCommand
        {
            get { return mForgottenUserNameCommand; }
            private set
            {
                if (mForgottenUserNameCommand != value)
                {
                    mForgottenUserNameCommand = value;
                    RaisePropertyChanged("ForgottenUserNameCommand");
                }
            }
        }

        public CancellableCommand ForgottenPasswordCommand
        {
            get { return mForgottenPasswordCommand; }
            private set
            {
                if (mForgottenPasswordCommand != value)
                {
                    mForgottenPasswordCommand = value;
                    RaisePropertyChanged("ForgottenPasswordCommand");
                }
            }
        }

        public CancellableCommand CloseCommand
        {
            get { return mCloseCommand; }
            private set
            {
                if (mCloseCommand != value)
                {
                    mCloseCommand = value;
                    RaisePropertyChanged("CloseCommand");
                }
            }
        }

        public CancellableCommand CreateAccountCommand
        {
            get { return mCreateAccountCommand; }
            private set
            {
                if (mCreateAccountCommand != value)
                {
                    mCreateAccountCommand = value;
                    RaisePropertyChanged("CreateAccountCommand");
                }
            }
        }

        #endregion

        #region **DI properties**

        /// <summary>
        /// Unity fills this property when the instance is built or built up through the container,
        /// because of the Dependency attribute.
        /// </summary>
        [Dependency]
        public IActiveFederationProvider FederationProvider
        {
            get { return mFederationProvider; }
            set
            {
                if (mFederationProvider != value)
                {
                    mFederationProvider = value;
                    RaisePropertyChanged("FederationProvider");
                }
            }
        }

        #endregion

        #region **View properties**

        public string PageTitle
        {
            get { return mPageTitle; }
            set
            {
                // Ordinal comparison, so values differing only by case or culture still count as a
                // change and raise the event.
                if (!string.Equals(mPageTitle, value, StringComparison.Ordinal))
                {
                    mPageTitle = value;
                    RaisePropertyChanged("PageTitle");
                }
            }
        }

        public string LoginText
        {
            get { return mLoginText; }
            set
            {
                if (!string.Equals(mLoginText, value, StringComparison.Ordinal))
                {
                    mLoginText = value;
                    RaisePropertyChanged("LoginText");
                }
            }
        }

        public string UserNameWatermark
        {
            get { return mUserNameWatermark; }
            set
            {
                if (!string.Equals(mUserNameWatermark, value, StringComparison.Ordinal))
                {
                    mUserNameWatermark = value;
                    RaisePropertyChanged("UserNameWatermark");
                }
            }
        }

        public string PasswordWatermark
        {
            get { return mPasswordWatermark; }
            set
            {
                if (!string.Equals(mPasswordWatermark, value, StringComparison.Ordinal))
                {
                    mPasswordWatermark = value;
                    RaisePropertyChanged("PasswordWatermark");
                }
            }
        }

        public string CloseIcon
        {
            get { return mCloseIcon; }
            set
            {
                // The two-argument static string.Equals is also ordinal, so this check behaves
                // like the explicit ordinal checks above.
                if (!string.Equals(mCloseIcon, value))
                {
                    mCloseIcon = value;
                    RaisePropertyChanged("CloseIcon");
                }
            }
        }

        public bool LoginButtonVisible
        {
            get { return mLoginButtonVisible; }
            set
            {
                if (mLoginButtonVisible != value)
                {
                    mLoginButtonVisible = value;
                    RaisePropertyChanged("LoginButtonVisible");
                }
            }
        }

        public string UserName
        {
            get { return mUserName; }
            set
            {
                // Raising "UserName" here is what the handler in Initialize listens for to
                // recompute LoginButtonVisible.
                if (!string.Equals(mUserName, value))
                {
                    mUserName = value;
                    RaisePropertyChanged("UserName");
                }
            }
        }

        public string Password
        {
            get { return mPassword; }
            set
            {
                // A change here raises "Password", the other name the handler in Initialize
                // watches, so the button is recomputed after every keystroke.
                if (!string.Equals(mPassword, value))
                {
                    mPassword = value;
                    RaisePropertyChanged("Password");
                }
            }
        }

        #endregion
     
        #region Methods

        public override async Task Initialize()
        {
            await base.Initialize();

            PageTitle = "LOGIN";
            LoginText = "LOGIN";
            UserNameWatermark = "Username";
            PasswordWatermark = "Password";

            // Starts hidden because both credentials start empty, and the handler below reacts
            // only to later changes.
            LoginButtonVisible = false;

            CloseIcon = FontIcon.Close;

            PropertyChanged += (sender, args) =>
            {
                // Example: with UserName "bob" and Password empty the result is false, and typing
                // "x" into Password makes it true. Setting LoginButtonVisible raises its own name,
                // which is outside this filter, so the handler does not call itself again.
                if (new string[] { "UserName", "Password" }.Contains(args.PropertyName))
                {
                    LoginButtonVisible = !string.IsNullOrEmpty(UserName) && !string.IsNullOrEmpty(Password);
                }
            };

            #region Login

            // The login runs synchronously inside the command and navigates only if Login returns
            // without throwing. All failures are caught here and shown as message boxes, so none
            // escapes the command.
            LoginCommand = Do(() =>
            {
                try
                {
                    FederationProvider.Login(UserName, Password);
                    NavigationManager.Show<MyAccountPage>();
                }
                catch (System.Net.WebException e)
                {
                    // The WebException status picks the message. ConnectFailure means no
                    // connection was made. ProtocolError means the server answered with an error
                    // status, which this code treats as rejected credentials. Any other status
                    // gets a generic retry message.
                    switch (e.Status)
                    {
                        case System.Net.WebExceptionStatus.ConnectFailure:
                            {
                                NavigationManager.ShowMessageBox("Communication failure", "Check internet connection.", "OK");
                            }
                            break;
                        case System.Net.WebExceptionStatus.ProtocolError:
                            {
                                // The chained assignment sets Password to empty first, then
                                // UserName. Each change raises a notification, so the login button
                                // is hidden again and the user must re-enter both fields.
                                UserName = Password = string.Empty;
                                NavigationManager.ShowMessageBox("Login failed", "Invalid credentials.", "OK");
                            }
                            break;
                        default:
                            {
                                NavigationManager.ShowMessageBox("Unknown failure", "Please try again.", "OK");
                            }
                            break;
                    }
                }
                catch
                {
                    // Catches any non-WebException, including one thrown while opening
                    // MyAccountPage after a successful login, and shows the same generic message
                    // as the default case.
                    NavigationManager.ShowMessageBox("Unknown failure", "Please try again.", "OK");
                }
            }, true, true);

            #endregion

            #region Close (back to select channel)

            // Closes the current page through the navigation manager.
            CloseCommand = Do(() => NavigationManager.Close(), true);

            #endregion

            #region Forgotten user name

            ForgottenUserNameCommand = Do(() =>
            {
                // Opens a web page whose Html parameter is the configured forgotten-credentials
                // URL from the platform provider's default configuration.
                NavigationManager.Show<WebSitePage>(new WebSitePageParameter() { Html = GardevexApplication.Current.PlatformSpecificProvider.DefaultConfiguration.ForgottenCredentialsUrl }, true);
            }, true, true);

            #endregion

            #region Forgotten password

            ForgottenPasswordCommand = Do(() =>
            {
                // Uses the same URL as the forgotten-user-name command, so both commands open the
                // same page.
                NavigationManager.Show<WebSitePage>(new WebSitePageParameter() { Html = GardevexApplication.Current.PlatformSpecificProvider.DefaultConfiguration.ForgottenCredentialsUrl }, true);
            }, true, true);

            #endregion

            #region Create account

            // Opens the registration web page in NewMember mode, with the same trailing flag as
            // the forgotten-credentials pages.
            CreateAccountCommand = Do(() => { NavigationManager.Show<RegistrationWebViewPage>(new RegistrationWebParameter() { Step = RegistrationMode.NewMember }, true); }, true, true);

            #endregion
        }

        #endregion
    }
}
