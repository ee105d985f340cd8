/*
 * Supplies the bindable state and commands for the poker page. Initialize runs the base
 * initialization first and then reads the navigation parameter. From it, Initialize fills in the
 * title, the web address, the icon and link texts and the promotions image, and builds the close,
 * promotions and page-loaded commands. LoadingText starts as "Loading..." and is cleared when
 * PageLoaded runs. Every property follows the same setter pattern, so bound views hear only about
 * real changes.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker
{
    public class PokerPageViewModel : ViewModelBase<PokerPageParameter>
    {
        public PokerPageViewModel()
        {

        }

        public override async Task Initialize(object navigationParameter)
        {
            // Awaited first: the lines below read NavigationParameter, so they have to run after
            // the base initialization.
            await base.Initialize(navigationParameter);

            // A null or empty Title falls back to a fixed caption. For example, Title "" gives
            // "POKER", while Title "Holdem" is kept as is.
            this.PageTitle = string.IsNullOrEmpty(this.NavigationParameter.Title) ? "POKER" : this.NavigationParameter.Title;
            this.CloseIcon = FontIcon.Close;
            this.MainMenuLinkText = "Back";

            // The URL is passed through unchanged for the page's web view.
            this.LivePokerUrl = this.NavigationParameter.Url;

            // Closing goes through the navigation manager instead of being handled by the page
            // directly.
            this.CloseCommand = this.Do(() => this.NavigationManager.Close(), true);

            this.PromotionButtonImage = "pushNotification.png";
            // Opens the web promotion inbox without passing a parameter.
            this.PromotionsCommand = this.Do(() => this.NavigationManager.Show<WebPromotionInboxPage>(), true);

            // The command only clears LoadingText, which hides the loading message once the web
            // content reports it has loaded.
            this.PageLoaded = this.Do(() => { this.LoadingText = ""; }, true);
            // Set after PageLoaded is created, so the text is visible until that command runs.
            this.LoadingText = "Loading...";

        }
        /// <summary>
        /// The name reported to analytics when this page is ready.
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get { return "LivePokerPage"; }
        }

        private string livePokerUrl;
        /// <summary>
        /// Like the other setters here, it compares with string.Equals, so null equals null.
        /// PropertyChanged is raised only when the value really changes, which avoids needless
        /// refreshes of the bindings.
        /// </summary>
        public string LivePokerUrl
        {
            get { return this.livePokerUrl; }
            set
            {
                if (string.Equals(this.livePokerUrl, value))
                {
                    return;
                }

                this.livePokerUrl = value;
                this.RaisePropertyChanged(() => this.LivePokerUrl);
            }
        }

        private string pageTitle;
        public string PageTitle
        {
            get { return this.pageTitle; }
            set
            {
                if (string.Equals(this.pageTitle, value))
                {
                    return;
                }

                this.pageTitle = value;
                this.RaisePropertyChanged(() => this.PageTitle);
            }
        }

        private string mainMenuLinkText;
        public string MainMenuLinkText
        {
            get { return this.mainMenuLinkText; }
            set
            {
                if (string.Equals(this.mainMenuLinkText, value))
                {
                    return;
                }

                this.mainMenuLinkText = value;
                this.RaisePropertyChanged(() => this.MainMenuLinkText);
            }
        }


        private string closeIcon;
        public string CloseIcon
        {
            get { return this.closeIcon; }
            set
            {
                if (string.Equals(this.closeIcon, value))
                {
                    return;
                }

                this.closeIcon = value;
                this.RaisePropertyChanged(() => this.CloseIcon);
            }
        }

        private string promotionButtonimage;
        public string PromotionButtonImage
        {
            get { return this.promotionButtonimage; }
            set
            {
                if (string.Equals(this.promotionButtonimage, value))
                {
                    return;
                }

                this.promotionButtonimage = value;
                this.RaisePropertyChanged(() => this.PromotionButtonImage);
            }
        }

        private CancellableCommand promotionsCommand;
        public CancellableCommand PromotionsCommand
        {
            get { return this.promotionsCommand; }
            set
            {
                // Command properties compare with ==, so assigning the same command object again
                // raises no notification.
                if (this.promotionsCommand == value)
                {
                    return;
                }

                this.promotionsCommand = value;
                this.RaisePropertyChanged(() => this.PromotionsCommand);
            }
        }

        private CancellableCommand pageLoaded;
        public CancellableCommand PageLoaded
        {
            get { return this.pageLoaded; }
            set
            {
                if (this.pageLoaded == value)
                {
                    return;
                }

                this.pageLoaded = value;
                this.RaisePropertyChanged(() => this.PageLoaded);
            }
        }

        private string loadingText;
        public string LoadingText
        {
            get { return this.loadingText; }
            set
            {
                if (string.Equals(this.loadingText, value))
                {
                    return;
                }

                this.loadingText = value;
                this.RaisePropertyChanged(() => this.LoadingText);
            }
        }

        private CancellableCommand closeCommand;
        public CancellableCommand CloseCommand
        {
            get { return this.closeCommand; }
            // The setter is private, so only this view model can replace the close command; the
            // other command properties can be set from outside.
            private set
            {
                if (this.closeCommand == value)
                {
                    return;
                }

                this.closeCommand = value;
                this.RaisePropertyChanged(() => this.CloseCommand);
            }
        }
    }
}
