/*
 * Drives a social sign-in flow with three web views stacked in one grid cell. A hidden
 * verification view loads VerifyAuthenticationUrl, and its load result chooses whether the login
 * view or the authenticated view is shown. The login view reports the first page it reaches away
 * from LoginUrl through LoginCommand. The authenticated view shows SocialUrl and, when it reaches
 * PopupUrl, goes back to SocialUrl and runs PopupCommand. Initialize resets visibility, reloads
 * both start pages and allows LoginCommand to fire again.
 */
using System;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.SocialNetworking
{
    public class SocialControl : Grid
    {
        /// <summary>
        /// Default for every URL property. Any URL containing this text, in any case, is treated as
        /// empty by IsUrlBlank.
        /// </summary>
        private const string _blank = "about:blank";

        public static readonly BindableProperty SocialUrlProperty =
            BindableProperty.Create<SocialControl, string>(control => control.SocialUrl, _blank, BindingMode.OneWay);

        /// <summary>
        /// Changing LoginUrl reloads the login view through LoginUrlChanged.
        /// VerifyAuthenticationUrl is wired the same way below.
        /// </summary>
        public static readonly BindableProperty LoginUrlProperty =
            BindableProperty.Create<SocialControl, string>(control => control.LoginUrl, _blank, BindingMode.OneWay, null, LoginUrlChanged);

        public static readonly BindableProperty PopupUrlProperty =
            BindableProperty.Create<SocialControl, string>(control => control.PopupUrl, _blank, BindingMode.OneWay);

        public static readonly BindableProperty VerifyAuthenticationUrlProperty =
            BindableProperty.Create<SocialControl, string>(control => control.VerifyAuthenticationUrl, _blank, BindingMode.OneWay, null, VerifyAuthenticationUrlChanged);

        public static readonly BindableProperty LoginCommandProperty =
            BindableProperty.Create<SocialControl, CancellableCommand>(control => control.LoginCommand, null);

        public static readonly BindableProperty PopupCommandProperty =
            BindableProperty.Create<SocialControl, CancellableCommand>(control => control.PopupCommand, null);

        /// <summary>
        /// Set by the constructor and Initialize, and cleared when LoginCommand runs, so
        /// LoginCommand runs at most once between Initialize calls.
        /// </summary>
        private bool _listenToLoadedEvents;

        private WebViewControl _authenticatedWebView;

        private WebViewControl _loginWebView;

        private WebViewControl _verifyAuthenticationWebView;

        public SocialControl()
        {
            _listenToLoadedEvents = true;
            
            // One star row and one star column, so all three web views fill the same cell and
            // overlap.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            VerifyAuthenticationWebView = new WebViewControl
            {
                IsVisible = false,
                PageLoadedCommand = new CancellableCommand<string>(url =>
                {
                    // Loads of blank pages are ignored. Any other load matched by CompareBase
                    // against VerifyAuthenticationUrl counts as logged in, and any other result as
                    // logged out.
                    if (IsUrlBlank(url) || IsUrlBlank(VerifyAuthenticationUrl))
                    {
                        return;
                    }

                    SetLoggedIn(new Uri(url).CompareBase(new Uri(VerifyAuthenticationUrl)));
                })
            };

            var loginPageLoadedCommand = new CancellableCommand<string>(url =>
            {
                if (IsUrlBlank(url) || IsUrlBlank(LoginUrl))
                {
                    return;
                }

                // The login view is hidden on every non-blank load, even when LoginCommand does
                // not run.
                LoginWebView.IsVisible = false;

                // LoginCommand runs only when CompareBase does not match the loaded page against
                // LoginUrl, i.e. after leaving the login page. The loaded URL is passed to it.
                if (LoginCommand != null && LoginCommand.CanExecute(null) &&
                    !new Uri(url).CompareBase(new Uri(LoginUrl)) && _listenToLoadedEvents)
                {
                    _listenToLoadedEvents = false;
                    LoginCommand.Execute(url);
                }
            });
            LoginWebView = new WebViewControl
            {
                IsVisible = true,
                PageLoadedCommand = loginPageLoadedCommand
            };

            AuthenticatedWebView = new WebViewControl
            {
                IsVisible = false,
                PageLoadedCommand = new CancellableCommand<string>(url =>
                {
                    // Nothing happens unless PopupUrl, the loaded URL and VerifyAuthenticationUrl
                    // are all non-blank.
                    if (IsUrlBlank(PopupUrl) || IsUrlBlank(url) || IsUrlBlank(VerifyAuthenticationUrl))
                    {
                        return;
                    }

                    if (new Uri(url).CompareBase(new Uri(PopupUrl)))
                    {
                        // On reaching the popup page the view is hidden and sent back to SocialUrl
                        // before PopupCommand receives the popup URL.
                        AuthenticatedWebView.IsVisible = false;
                        AuthenticatedWebView.Source = SocialUrl;

                        if (PopupCommand != null && PopupCommand.CanExecute(url))
                        {
                            PopupCommand.Execute(url);
                        }
                    }
                })
            };

            // Added in this order, so AuthenticatedWebView is the last child in the shared cell.
            Children.Add(VerifyAuthenticationWebView);
            Children.Add(LoginWebView);
            Children.Add(AuthenticatedWebView);
        }

        private static void LoginUrlChanged(BindableObject bindable, string oldvalue, string newvalue)
        {
            var c = (SocialControl)bindable;
            // A null LoginUrl loads the blank page instead.
            c.LoginWebView.Source = newvalue ?? _blank;
        }

        private static void VerifyAuthenticationUrlChanged(BindableObject bindable, string oldvalue, string newvalue)
        {
            var c = (SocialControl)bindable;
            c.VerifyAuthenticationWebView.Source = newvalue ?? _blank;
        }

        public string PopupUrl
        {
            get
            { 
                return (string)GetValue(PopupUrlProperty); 
            }
            set
            {
                // The assignment is skipped when the new string is equal to the current one by an
                // ordinal, case-sensitive comparison. The other URL properties do the same.
                if (string.Equals(PopupUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(PopupUrlProperty, value);
                OnPropertyChanged();
            }
        }

        public string LoginUrl
        {
            get 
            { 
                return (string)GetValue(LoginUrlProperty); 
            }
            set
            {
                if (string.Equals(LoginUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(LoginUrlProperty, value);
                OnPropertyChanged();
            }
        }

        public string VerifyAuthenticationUrl
        {
            get 
            { 
                return (string)GetValue(VerifyAuthenticationUrlProperty); 
            }
            set
            {
                if (string.Equals(VerifyAuthenticationUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(VerifyAuthenticationUrlProperty, value);
                OnPropertyChanged();
            }
        }

        public string SocialUrl
        {
            get 
            { 
                return (string)GetValue(SocialUrlProperty); 
            }
            set
            {
                if (string.Equals(SocialUrl, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(SocialUrlProperty, value);
                OnPropertyChanged();
            }
        }

        public CancellableCommand LoginCommand
        {
            get 
            { 
                return (CancellableCommand)GetValue(LoginCommandProperty); 
            }
            set
            {
                // Compared by reference, so only a different command object is stored.
                if (LoginCommand == value)
                {
                    return;
                }
                SetValue(LoginCommandProperty, value);
                OnPropertyChanged();
            }
        }

        public CancellableCommand PopupCommand
        {
            get
            { 
                return (CancellableCommand)GetValue(PopupCommandProperty); 
            }
            set
            {
                if (PopupCommand == value)
                {
                    return;
                }
                SetValue(PopupCommandProperty, value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Call this to restart the flow. It hides the login and authenticated views until the
        /// verification load decides which one to show, and re-enables LoginCommand.
        /// </summary>
        public void Initialize()
        {
            LoginWebView.IsVisible = AuthenticatedWebView.IsVisible = false;
            VerifyAuthenticationWebView.Source = VerifyAuthenticationUrl ?? _blank;
            LoginWebView.Source = LoginUrl ?? _blank;
            _listenToLoadedEvents = true;
        }

        private bool IsUrlBlank(string url)
        {
            // For example, null, "" and "About:Blank#x" are all blank. The check lowercases the
            // URL and looks for the text anywhere in it.
            return string.IsNullOrEmpty(url) || url.ToLower().Contains(_blank);
        }
            
        /// <summary>
        /// Exactly one of the login and authenticated views becomes visible. Only a successful
        /// login loads SocialUrl, or the blank page when SocialUrl is null.
        /// </summary>
        private void SetLoggedIn(bool loggedIn)
        {
            LoginWebView.IsVisible = !loggedIn;
            AuthenticatedWebView.IsVisible = loggedIn;

            if (loggedIn)
            {
                AuthenticatedWebView.Source = SocialUrl ?? _blank;
            }
        }

        /// <summary>
        /// The setter is private and assigned only once, in the constructor.
        /// </summary>
        public WebViewControl AuthenticatedWebView
        {
            get
            {
                return _authenticatedWebView;
            }
            private set
            {
                if (_authenticatedWebView == value)
                {
                    return;
                }
                _authenticatedWebView = value;
                OnPropertyChanged();
            }
        }

        public WebViewControl LoginWebView
        {
            get
            {
                return _loginWebView;
            }
            private set
            {
                if (_loginWebView == value)
                {
                    return;
                }
                _loginWebView = value;
                OnPropertyChanged();
            }
        }

        public WebViewControl VerifyAuthenticationWebView
        {
            get
            {
                return _verifyAuthenticationWebView;
            }
            private set
            {
                if (_verifyAuthenticationWebView == value)
                {
                    return;
                }
                _verifyAuthenticationWebView = value;
                OnPropertyChanged();
            }
        }
    }
}
