/*
 * Builds the main menu screen: a page with an image carousel and a text strip that scroll
 * together, and a view model that supplies the menu entries and the header commands. The page
 * constructor works out static sizes from the theme's page size and lays out the header, the
 * carousel and the text strip. Swipes and ItemsTranslation changes on the carousel are copied onto
 * the text strip so the titles stay lined up with the images. The view model's Initialize builds
 * each MenuItem with a navigation command and publishes the finished list through MenuItems in one
 * assignment.
 */
using System;
using System.Collections.Generic;
using MetroLog;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Converters;
using Rank.Gardevex.Application.Core.Pages.MainMenu.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;
using Xamarin.Forms;
using MenuItem = Rank.Gardevex.Application.Core.Pages.MainMenu.Model.MenuItem;
using Rank.Gardevex.Application.Core.Pages.Play;
using ImageCircle.Forms.Plugin.Abstractions;
using Rank.Gardevex.Application.Core.Pages.Poker;
using Rank.Gardevex.Application.Core.Pages.OtherApps;
using Rank.Gardevex.Application.Core.Pages.Info.AboutLegal;
using Rank.Gardevex.Application.Core.Pages.Info.PlayPoints;
using Rank.Gardevex.Application.Core.Pages.Info.Help;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Pages.Login;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder;
using System.Runtime.CompilerServices;
using Rank.API.Contracts;
using Donky.Core.Notifications;
using System.Windows.Input;
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Pages.MainMenu.Model;
using Rank.Gardevex.Application.Core.Pages.WebPromotion;
using Donky.Core;
using Rank.API.Extended.Contracts;

namespace Rank.Gardevex.Application.Core.Pages.MainMenu
{
    [ViewModelType(typeof(MainMenuViewModel))]
    public partial class MainMenuPage : PageBase
    {
        /// <summary>
        /// These sizes are static, so every MainMenuPage instance shares them. They stay at zero
        /// until the first page is built, and each new page overwrites them from the current theme.
        /// </summary>
        public static double MenuImageItemWidth { get; set; }
        public static double MenuImageItemHeight { get; set; }
        public static double MenuTextItemWidth { get; set; }
        public static double MenuTextItemHeight { get; set; }
        public static double BottomPadding { get; set; }

        public MainMenuPage()
        {
            this.InitializeComponent();

            // Worked example for a 320x568 page: image width 320, bottom padding 113.6, image
            // height 528 (the 40-unit header is left out), and text width 160.
            MenuImageItemWidth = Theme.Current.PageSize.Width;
            BottomPadding = Theme.Current.PageSize.Height * 0.2;
            MenuImageItemHeight = Theme.Current.PageSize.Height - 40;
            MenuTextItemWidth = MenuImageItemWidth / 2;
            MenuTextItemHeight = 22;

            RootLayout.Fill(0);

            Background.Fill(0);

            // The header's 40-unit height matches the 40 taken off MenuImageItemHeight, so the
            // header and one carousel image together fill the page height.
            Header.Height(40).FillX(null, null, 0).Top(0);
            TitleText.FillX(null, null, 0).Height(40).CenterY(Header);
            LoginButton.Size(60, 40).Right(15).CenterY(Header);
            PromotionsButton.Size(30, 30).Left(10).CenterY(Header);

            MenuImages.FillX(null, null, 0).FillY(TitleText, null, 0);
            // Each swipe on the carousel is passed to the text strip, so the strip moves by the
            // same step and the visible title matches the visible image.
            MenuImages.ItemSwiped += (sender, args) => MenuTexts.Shift(args);
            // The text strip is MenuTextItemHeight tall and sits BottomPadding minus that height
            // above the bottom. For a 568-high page that is 113.6 - 22 = 91.6.
            MenuTexts.Height(MenuTextItemHeight).FillX(null, null, 0).Bottom(BottomPadding - MenuTextItemHeight);

            // The carousel's drag offset is mirrored while the user is still swiping. Only the
            // ItemsTranslation property, matched by its literal name, is copied; all other
            // property changes are ignored.
            MenuImages.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "ItemsTranslation")
                {
                    MenuTexts.ItemsTranslation = MenuImages.ItemsTranslation;
                }
            };

            // Indicator is laid out last and covers the whole page.
            Indicator.Fill(0);
        }

        public override void Initialize()
        {
            base.Initialize();
        }
    }

    /// <summary>
    /// This view model is bound to MainMenuPage through the ViewModelType attribute on the page.
    /// </summary>
    public class MainMenuViewModel : ViewModelBase
    {
        public override async Task Initialize(object navigationParameter)
        {
            // The base initialization is awaited first, so the menu and the commands are built
            // only after it has finished.
            await base.Initialize(navigationParameter);

            PromotionButtonImage = "pushNotification.png";
            PromotionsCommand = Do(() => NavigationManager.Show<WebPromotionInboxPage>(),true, true);   
        
            LoginCommand = Do(() => { NavigationManager.Show<LoginPage>(); }, true, true);

            var menuItems = new List<MenuItem>
                {
                    new MenuItem
                    {
                        // CASINOS is added on every platform and is always the first entry. Each
                        // StyleId is the page's namespace plus a suffix, for example
                        // "Rank.Gardevex.Application.Core.Pages.MainMenu.CasinoFinderMenuButton".
                        Title = "CASINOS",
                        ImageSource = (FileImageSource)"globe.png",
                        Command = Do(() =>
                            {
                                // The map set-up hook is optional; when it is set, it runs before
                                // the finder page is shown.
                                if(PlatformSpecificProvider.EnsureMapInitialized != null)
                                    PlatformSpecificProvider.EnsureMapInitialized();       

                                // The first action runs on iOS and shows the iOS-specific finder
                                // page; the second runs on Android. Both pass a new
                                // CasinoFinderPageParameter.
                                Device.OnPlatform(() => NavigationManager.Show<CasinoFinderPageiOS>(
                                    new CasinoFinderPageParameter()), 
                                    () => NavigationManager.Show<CasinoFinderPage>(
                                        new CasinoFinderPageParameter())
                                    );

                            }    
                            , true, true),
                            StyleId = $"{typeof (MainMenuPage).Namespace}.CasinoFinderMenuButton"
                    },
                };

            // Only the iOS action is supplied, so PLAY and OTHER APPS are added on iOS only. On
            // iOS the menu has seven entries; on other platforms it has five.
            Device.OnPlatform(() => menuItems.AddRange(new[]
                {
                    new MenuItem
                    {
                        Title = "PLAY",
                        ImageSource = (FileImageSource)"games_retina.png",
                        Command = Do(() => NavigationManager.Show<PlayPage>(), true, true),
                        StyleId = $"{typeof (MainMenuPage).Namespace}.PlayMenuButton"
                    },
                    new MenuItem
                    {
                        Title = "OTHER APPS",
                        ImageSource = (FileImageSource)"phone_retina.png",
                        Command = Do(() => NavigationManager.Show<OtherAppsPage>(), true, true),
                        StyleId = $"{typeof (MainMenuPage).Namespace}.OtherAppsMenuButton"
                    }
                }),
            null, null, null);

            // These four entries are appended after the platform-specific ones, so they always
            // close the list in this order.
            menuItems.AddRange(new[]
                {
                    new MenuItem
                    {
                        Title = "POKER SCHEDULE",
                        ImageSource = (FileImageSource)"poker_shark_xxdpa.png",
                        Command = Do(() => NavigationManager.Show<PokerAppsPage>(), true, true),
                        StyleId =  $"{typeof(MainMenuPage).Namespace}.PokerMenuButton"
                    },
                    new MenuItem
                    {
                        Title = "HELP",
                        ImageSource = (FileImageSource)"ring.png",
                        Command = Do(()
                            => Device.OnPlatform(
                                () => NavigationManager.Show<HelpPageiOS>(),
                                () => NavigationManager.Show<HelpPage>()
                                ), true, true),
                        StyleId = $"{typeof (MainMenuPage).Namespace}.HelpMenuButton"
                    },
                    new MenuItem
                    {
                        Title = "PLAY POINTS",
                        ImageSource = (FileImageSource)"card.png",
                        Command = Do(
                        () => 
                            Device.OnPlatform(
                                () => NavigationManager.Show<PlayPointsPageiOS>(new PlaypointPageParameters()),
                                () =>  NavigationManager.Show<PlayPointsPage>(new PlaypointPageParameters())
                            ),true, true),
                        StyleId =  $"{typeof (MainMenuPage).Namespace}.PlayPointsMenuButton"
                    },
                    new MenuItem
                    {
                        Title = "LEGAL",
                        ImageSource = (FileImageSource)"script.png",
                        Command = Do(() =>
                                Device.OnPlatform(
                                    () => NavigationManager.Show<AboutLegalPageiOS>(),
                                    () => NavigationManager.Show<AboutLegalPage>()
                                ), true, true),
                        StyleId = $"{typeof(MainMenuPage).Namespace}.LegalMenuButton"
                    }
                }
);

            // The list is turned into an array and assigned once, so bound views get a single
            // change notification for the full menu.
            MenuItems = menuItems.ToArray();
        }

        /// <summary>
        /// This name is reported to analytics when the page is ready.
        /// </summary>
        protected override string ReadyAnalyticsReport => "MainMenuPage";

        private MenuItem[] menuItems;
        /// <summary>
        /// Unlike the other properties, this setter raises a change notification on every
        /// assignment, even when the same array is assigned again.
        /// </summary>
        public MenuItem[] MenuItems
        {
            get { return menuItems; }
            set { menuItems = value; RaisePropertyChanged(nameof(MenuItems)); }
        }

        private ICommand loginCommand;
        public ICommand LoginCommand
        {
            get { return loginCommand; }
            set
            {
                // Assigning the command that is already stored does nothing and raises no
                // notification.
                if (loginCommand == value)
                {
                    return;
                }
                loginCommand = value;
                RaisePropertyChanged(nameof(LoginCommand));
            }
        }

        private MenuItem selectedMenuItem;
        public MenuItem SelectedMenuItem
        {
            get { return selectedMenuItem; }
            set
            {
                // Selecting the item that is already selected raises no notification.
                if (selectedMenuItem == value)
                {
                    return;
                }
                selectedMenuItem = value;
                RaisePropertyChanged(nameof(SelectedMenuItem));
            }
        }

        /// <summary>
        /// Awaits the business service and returns its token unchanged.
        /// </summary>
        private async Task<AuthToken> GetOAuthToken()
        {
            return await BusinessService.GetOAuthToken();
        }

        private string promotionButtonImage;

        public string PromotionButtonImage
        {
            get
            {
                return promotionButtonImage;
            }
            set
            {
                // The static string.Equals compares the text by value and accepts null, so
                // assigning equal text, or null when the field is already null, raises no
                // notification.
                if (string.Equals(promotionButtonImage, value))
                    return;

                promotionButtonImage = value;
                RaisePropertyChanged(nameof(PromotionButtonImage));
            }
        }

        private CancellableCommand _promotionsCommand;
        /// <summary>
        /// Typed as CancellableCommand, which is what Do returns in Initialize, rather than
        /// ICommand like LoginCommand.
        /// </summary>
        public CancellableCommand PromotionsCommand
        {
            get
            {
                return _promotionsCommand;
            }
            set
            {
                if (_promotionsCommand == value)
                {
                    return;
                }
                _promotionsCommand = value;
                RaisePropertyChanged(nameof(PromotionsCommand));
            }
        }
    }
}
