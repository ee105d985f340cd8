/*
 * Prepares the in-app social network page from its navigation parameter. The constructor sets the
 * back icon and close command, since neither depends on the parameter. Initialize then fills the
 * title, the feed address, the sign-in completion address and the login address. Each bindable
 * property notifies only when its value changes, using the caller's name.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.SocialNetworking
{
    /// <summary>
    /// The network's own login page returns to the DoneUrl; landing on the DoneUrl without a
    /// redirect means the player is signed in, and the feed shows the SocialUrl.
    /// </summary>
    public class SocialNetworkingViewModel : ViewModelBase<SocialNetworkingPageParameter>
    {
        /// <summary>
        /// In both formats, {0} receives the escaped DoneUrl, so the ?, &amp; and = inside it do
        /// not split the outer query string.
        /// </summary>
        private const string FacebookLoginUrl = "https://m.facebook.com/login.php?next={0}";
        private const string TwitterLoginUrl = "https://mobile.twitter.com/login?redirect_after_login={0}";

        private string _title;
        private string _socialUrl;
        private string _loginUrl;
        private string _verifyAuthenticationUrl;

        public SocialNetworkingViewModel()
        {
            CloseIcon = FontIcon.LeftArrow;
            CloseCommand = Do(() => NavigationManager.Close(), true, false);
        }

        protected override string ReadyAnalyticsReport
        {
            // Null until a parameter exists. Otherwise the enum name is appended, so Twitter gives
            // "SocialNetworking.Twitter".
            get { return NavigationParameter != null ? string.Format("SocialNetworking.{0}", NavigationParameter.SocialNetwork) : null; }
        }

        public string CloseIcon { get; private set; }
        public CancellableCommand CloseCommand { get; private set; }

        public string Title
        {
            get { return _title; }
            set
            {
                if (_title == value) return;
                _title = value;
                RaisePropertyChanged();
            }
        }

        public string SocialUrl
        {
            get { return _socialUrl; }
            set
            {
                if (_socialUrl == value) return;
                _socialUrl = value;
                RaisePropertyChanged();
            }
        }

        public string LoginUrl
        {
            get { return _loginUrl; }
            set
            {
                if (_loginUrl == value) return;
                _loginUrl = value;
                RaisePropertyChanged();
            }
        }

        public string VerifyAuthenticationUrl
        {
            get { return _verifyAuthenticationUrl; }
            set
            {
                if (_verifyAuthenticationUrl == value) return;
                _verifyAuthenticationUrl = value;
                RaisePropertyChanged();
            }
        }

        public override async Task Initialize(object navigationParameter)
        {
            await base.Initialize(navigationParameter);

            // Uses the enum name in capitals, so Facebook becomes "FACEBOOK".
            Title = NavigationParameter.SocialNetwork.ToString().ToUpper();
            SocialUrl = NavigationParameter.SocialUrl;
            // This is the same AbsoluteUri string that is embedded, escaped, in LoginUrl below, so
            // the two agree character for character.
            VerifyAuthenticationUrl = NavigationParameter.DoneUrl.AbsoluteUri;
            // Twitter selects the Twitter format, and every other value falls back to Facebook.
            // EscapeDataString encodes the whole address, for example '/' as %2F and '?' as %3F,
            // so it travels as one query value.
            LoginUrl = string.Format(NavigationParameter.SocialNetwork == SocialNetwork.Twitter ? TwitterLoginUrl : FacebookLoginUrl,
                Uri.EscapeDataString(NavigationParameter.DoneUrl.AbsoluteUri));
        }
    }
}
