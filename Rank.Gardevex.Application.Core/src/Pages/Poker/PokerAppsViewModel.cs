/*
 * Backs the poker menu page. Initialize sets fixed header texts and a button image, then builds
 * four commands that close the page or navigate to the promotion inbox, the casino finder or the
 * live poker page. Each bindable property raises PropertyChanged only when its value really
 * changes. The command setters are private, so the commands exist only after Initialize has run;
 * until then bindings see null. Every command wraps its action in Do, and the actions read
 * NavigationManager and the configuration only when they execute.
 */
using System;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker
{
    public class PokerAppsViewModel : ViewModelBase
    {
        /// <summary>
        /// Awaits the base setup before touching any state, so what the base prepares is in place
        /// before the titles and commands below are assigned.
        /// </summary>
        public override async Task Initialize()
        {
            await base.Initialize();

            // These are set through the properties rather than the fields, so PropertyChanged
            // fires and a header that was bound before Initialize ran still updates.
            this.PageTitle = "POKER";
            this.MainMenuLinkText = "Back";
            this.PromotionButtonImage = "pushNotification.png";

            // The lambda captures this and runs only when the command executes. NavigationManager
            // is therefore read at tap time, not while Initialize runs.
            this.CloseCommand = this.Do(() => this.NavigationManager.Close(), true);
            this.PromotionsCommand = this.Do(() => this.NavigationManager.Show<WebPromotionInboxPage>(), true);

            // iOS gets its own casino finder page, as the main menu's casino finder does.
            this.ScheduleCommand = this.Do(() => Device.OnPlatform(
                () => this.NavigationManager.Show<CasinoFinderPageiOS>(new CasinoFinderPageParameter()),
                () => this.NavigationManager.Show<CasinoFinderPage>(new CasinoFinderPageParameter())), true, true);

            // The live poker address is a setting (App.Config's LivePokerUrl).
            this.LivePokerCommand = this.Do(() => this.NavigationManager.Show<PokerPage>(new PokerPageParameter
            {
                Url = this.PlatformSpecificProvider.DefaultConfiguration.LivePokerUrl,
                Title = "LIVE POKER"
            }), true, true);
        }

        /// <summary>
        /// The fixed name the base class receives for this page, kept separate from the view
        /// model's type name.
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get { return "PokerPage"; }
        }

        private string pageTitle;
        public string PageTitle
        {
            get { return this.pageTitle; }
            set
            {
                // The static string.Equals compares ordinally and treats two nulls as equal.
                // Assigning "POKER" again, or null over null, raises nothing.
                if (string.Equals(this.pageTitle, value))
                {
                    return;
                }

                this.pageTitle = value;
                // The lambda form produces the name "PageTitle" through GetPropertyName, so
                // renaming the property also renames the notification.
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

        private string promotionButtonImage;
        public string PromotionButtonImage
        {
            get { return this.promotionButtonImage; }
            set
            {
                if (string.Equals(this.promotionButtonImage, value))
                {
                    return;
                }

                this.promotionButtonImage = value;
                this.RaisePropertyChanged(() => this.PromotionButtonImage);
            }
        }

        private CancellableCommand closeCommand;
        public CancellableCommand CloseCommand
        {
            get { return this.closeCommand; }
            // Only this class can assign the command. Assigning the same instance again raises no
            // notification.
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

        private CancellableCommand promotionsCommand;
        public CancellableCommand PromotionsCommand
        {
            get { return this.promotionsCommand; }
            private set
            {
                if (this.promotionsCommand == value)
                {
                    return;
                }

                this.promotionsCommand = value;
                this.RaisePropertyChanged(() => this.PromotionsCommand);
            }
        }

        private CancellableCommand scheduleCommand;
        public CancellableCommand ScheduleCommand
        {
            get { return this.scheduleCommand; }
            private set
            {
                if (this.scheduleCommand == value)
                {
                    return;
                }

                this.scheduleCommand = value;
                this.RaisePropertyChanged(() => this.ScheduleCommand);
            }
        }

        private CancellableCommand livePokerCommand;
        public CancellableCommand LivePokerCommand
        {
            get { return this.livePokerCommand; }
            private set
            {
                if (this.livePokerCommand == value)
                {
                    return;
                }

                this.livePokerCommand = value;
                this.RaisePropertyChanged(() => this.LivePokerCommand);
            }
        }
    }
}
