/*
 * Holds the bound state for a promotional play page: fixed headings, descriptive text, image file
 * names and three commands, all exposed as properties that call RaisePropertyChanged only when
 * their value changes. The constructor does nothing, so every property stays null until the Unity
 * container has injected FederationProvider and Initialize has run. Initialize awaits the base
 * class before filling everything in. The promotions and close commands go through
 * NavigationManager, while the download command reaches an external URL opener through
 * PlatformSpecificProvider and does nothing when no opener is set.
 */
using System;
using System.Threading.Tasks;
using Unity;
using DependencyAttribute = Unity.DependencyAttribute;
using Rank.API.Client.Security;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;
using MetroLog;

namespace Rank.Gardevex.Application.Core.Pages.Play
{
	public class PlayViewModel : ViewModelBase
	{
        private IActiveFederationProvider federationProvider;
        /// <summary>
        /// Backing fields for the bindable text properties; each starts null and is assigned only
        /// through its property setter, so every change passes through the equality check and
        /// notification.
        /// </summary>
        private string pageTitle;
        private string closeIcon;
        private string mainMenuLinkText;
        private string initialText;
        private string downloadText;
        private string someGamesText;
        private string cleopatraTitle;
        private string cleopatraText;
        private string liveRouletteTitle;
        private string liveRouletteText;
        private string blackjackTitle;
        private string blackjackText;

        /// <summary>
        /// Image file names for the three game thumbnails, assigned once in Initialize.
        /// </summary>
        private string cleopatraImage;
        private string liveRouletteImage;
        private string blackjackImage;

        private string promotionButtonImage;

        /// <summary>
        /// All three commands are built in Initialize, so they are null before it completes.
        /// </summary>
        CancellableCommand promotionsCommand;
        CancellableCommand closeCommand;
        CancellableCommand downloadCommand;

        /// <summary>
        /// Left empty because dependencies arrive by property injection after construction and all
        /// display values are set in Initialize, so a freshly built instance has only null
        /// properties.
        /// </summary>
        public PlayViewModel ()
		{

		}

        /// <summary>
        /// Gives the base class a fixed report name for this page; the value does not depend on any
        /// page state.
        /// </summary>
        protected override string ReadyAnalyticsReport
        {
            get { return "PlayPromotionPage"; }
        }

        /// <summary>
        /// Unity fills this in by property injection when the view model is resolved through the
        /// container; the reference comparison means that injecting the same instance again raises
        /// no notification.
        /// </summary>
        [Dependency]
        public IActiveFederationProvider FederationProvider
        {
            get { return federationProvider; }
            set
            {
                if (federationProvider == value)
                {
                    return;
                }
                federationProvider = value;
                RaisePropertyChanged("FederationProvider");
            }
        }

        /// <summary>
        /// All string properties follow this pattern: static string.Equals compares ordinally and
        /// treats two nulls as equal, so assigning the current value, or null over null, returns
        /// early without calling RaisePropertyChanged. Example: setting PageTitle to "PLAY" twice
        /// calls RaisePropertyChanged only the first time.
        /// </summary>
        public string PageTitle
        {
            get { return pageTitle; }
            set
            {
                if (string.Equals(pageTitle, value))
                {
                    return;
                }
                pageTitle = value;
                RaisePropertyChanged("PageTitle");
            }
        }

        public string CloseIcon
        {
            get { return closeIcon; }
            set
            {
                if (string.Equals(closeIcon, value))
                {
                    return;
                }
                closeIcon = value;
                RaisePropertyChanged("CloseIcon");
            }
        }

        public string MainMenuLinkText
        {
            get { return mainMenuLinkText; }
            set
            {
                if (string.Equals(mainMenuLinkText, value))
                {
                    return;
                }
                mainMenuLinkText = value;
                RaisePropertyChanged("MainMenuLinkText");
            }
        }

        public string InitialText
        {
            get { return initialText; }
            set
            {
                if (string.Equals(initialText, value))
                {
                    return;
                }
                initialText = value;
                RaisePropertyChanged("InitialText");
            }
        }

        public string DownloadText
        {
            get { return downloadText; }
            set
            {
                if (string.Equals(downloadText, value))
                {
                    return;
                }
                downloadText = value;
                RaisePropertyChanged("DownloadText");
            }
        }

        public string SomeGamesText
        {
            get { return someGamesText; }
            set
            {
                if (string.Equals(someGamesText, value))
                {
                    return;
                }
                someGamesText = value;
                RaisePropertyChanged("SomeGamesText");
            }
        }

        public string CleopatraTitle
        {
            get { return cleopatraTitle; }
            set
            {
                if (string.Equals(cleopatraTitle, value))
                {
                    return;
                }
                cleopatraTitle = value;
                RaisePropertyChanged("CleopatraTitle");
            }
        }

        public string CleopatraText
        {
            get { return cleopatraText; }
            set
            {
                if (string.Equals(cleopatraText, value))
                {
                    return;
                }
                cleopatraText = value;
                RaisePropertyChanged("CleopatraText");
            }
        }

        public string LiveRouletteTitle
        {
            get { return liveRouletteTitle; }
            set
            {
                if (string.Equals(liveRouletteTitle, value))
                {
                    return;
                }
                liveRouletteTitle = value;
                RaisePropertyChanged("LiveRouletteTitle");
            }
        }

        public string LiveRouletteText
        {
            get { return liveRouletteText; }
            set
            {
                if (string.Equals(liveRouletteText, value))
                {
                    return;
                }
                liveRouletteText = value;
                RaisePropertyChanged("LiveRouletteText");
            }
        }

        public string BlackjackTitle
        {
            get { return blackjackTitle; }
            set
            {
                if (string.Equals(blackjackTitle, value))
                {
                    return;
                }
                blackjackTitle = value;
                RaisePropertyChanged("BlackjackTitle");
            }
        }

        public string BlackjackText
        {
            get { return blackjackText; }
            set
            {
                if (string.Equals(blackjackText, value))
                {
                    return;
                }
                blackjackText = value;
                RaisePropertyChanged("BlackjackText");
            }
        }

        public string CleopatraImage
        {
            get { return cleopatraImage; }
            set
            {
                if (string.Equals(cleopatraImage, value))
                {
                    return;
                }
                cleopatraImage = value;
                RaisePropertyChanged("CleopatraImage");
            }
        }

        public string LiveRouletteImage
        {
            get { return liveRouletteImage; }
            set
            {
                if (string.Equals(liveRouletteImage, value))
                {
                    return;
                }
                liveRouletteImage = value;
                RaisePropertyChanged("LiveRouletteImage");
            }
        }

        public string BlackjackImage
        {
            get { return blackjackImage; }
            set
            {
                if (string.Equals(blackjackImage, value))
                {
                    return;
                }
                blackjackImage = value;
                RaisePropertyChanged("BlackjackImage");
            }
        }

        public string PromotionButtonImage
        {
            get { return promotionButtonImage; }
            set
            {
                if (string.Equals(promotionButtonImage, value))
                {
                    return;
                }
                promotionButtonImage = value;
                RaisePropertyChanged("PromotionButtonImage");
            }
        }

        /// <summary>
        /// Command setters compare with ==, so only assigning a different command instance calls
        /// RaisePropertyChanged.
        /// </summary>
        public CancellableCommand PromotionsCommand
        {
            get { return this.promotionsCommand; }
            set
            {
                if (this.promotionsCommand == value)
                {
                    return;
                }
                this.promotionsCommand = value;
                this.RaisePropertyChanged("PromotionsCommand");
            }
        }

        /// <summary>
        /// Private setter, so views can bind to and execute this command but only this class can
        /// replace it.
        /// </summary>
        public CancellableCommand CloseCommand
        {
            get { return this.closeCommand; }
            private set
            {
                if (this.closeCommand == value)
                {
                    return;
                }
                this.closeCommand = value;
                this.RaisePropertyChanged("CloseCommand");
            }
        }

        public CancellableCommand DownloadCommand
        {
            get { return this.downloadCommand; }
            set
            {
                if (this.downloadCommand == value)
                {
                    return;
                }
                this.downloadCommand = value;
                this.RaisePropertyChanged("DownloadCommand");
            }
        }

        /// <summary>
        /// Runs the base initialization to completion before assigning anything. On the first run
        /// each setter sees a null field and so calls RaisePropertyChanged.
        /// </summary>
        public async override Task Initialize()
        {
            await base.Initialize();

            // Text and image names are literals here rather than loaded from elsewhere, so
            // changing the page content means editing these assignments.
            PageTitle = "PLAY";
            CloseIcon = Themes.FontIcon.Close;
            MainMenuLinkText = "Menu";
            PromotionButtonImage = "pushNotification.png";
            // The lambda captures this and reads NavigationManager only when the command runs, not
            // when it is created; the inbox page is shown with a null parameter.
            PromotionsCommand = Do(() => this.NavigationManager.Show<WebPromotion.WebPromotionInboxPage>(null, false), true, true);
            InitialText = "The fun doesn't have to stop when you leave our casinos: you can also play your favourite games on our dedicated gaming app. Download it now and play slots, Blackjack, or even live roulette!";
            DownloadText = "DOWNLOAD GARDEVEX GAMING APP";
            SomeGamesText = "Some of the games you can play on your mobile:";
            CleopatraTitle = "Cleopatra";
            CleopatraText = "Cleopatra slots is a 20 playline slot game enjoyed in land-based Casinos all over the world. And it's no wonder it's so popular when it's this packed with free spins and scatter bonuses!";
            LiveRouletteTitle = "Live Roulette";
            LiveRouletteText = "Experience the thrill of the casino with LiveCasino Roulette. Chat with our friendly dealers!";
            BlackjackTitle = "Blackjack";
            BlackjackText = "This version of Blackjack features an updated, more modern user interface. It is, quite literally, the best Blackjack experience you can have online. Give it a try!";
            CleopatraImage = "game-thumbnails_Cleopatra.png";
            LiveRouletteImage = "game-thumbnails_live-roulette.png";
            BlackjackImage = "game-thumbnails_blackjack.png";
            // Close is called with a null parameter; unlike the other two commands, the third
            // argument passed to Do is false here.
            CloseCommand = Do(() => this.NavigationManager.Close(null), true, false);
            // Wraps OpenDownloadPage in a lambda, so the opener delegate is looked up each time
            // the command executes rather than once at setup.
            DownloadCommand = Do(() => this.OpenDownloadPage(), true, true);
        }

        /// <summary>
        /// Reads the opener delegate once into a local so the null check and the call use the same
        /// value. When no opener has been provided, the download command does nothing and reports
        /// nothing.
        /// </summary>
        private void OpenDownloadPage()
        {
            var callback = PlatformSpecificProvider.OpenUrlExternal;
            if (callback != null)
            {
                callback.Invoke("https://store.example/gb/app/casino-gaming-app/id000000000?mt=8");
            }
        }
	}
}
