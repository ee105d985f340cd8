/*
 * Lays out the account-promotion page with fluent size and position helpers. The constructor
 * places the header controls, then LayoutDependants stacks the two image sections and their
 * buttons beneath them. That step runs again whenever either image control raises Loaded, followed
 * by ScrollContent.DoLayout. Initialize puts an OverlayList into Overlay.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.AccountPromotion
{
    [ViewModelType(typeof(AccountPromotionViewModel))]
    public partial class AccountPromotionPage : PageBase
    {
        public AccountPromotionPage()
        {
            InitializeComponent();
            RootLayout.FillX();
            MenuButton.Size(40, 20).Left(5).Top(5);
            TitleText.BackgroundColor = Theme.Current.BackgroundGray;
            TitleText.FillX().Height(30).Top();
            Scroll.FillX().FillY(TitleText);
            BonusOverlay.FillX().FillY();

            // Each element from here down is placed with Below relative to the one before it, so
            // removing or reordering one moves everything under it.
            AlreadyHaveAccount.FillX(5).Height(30).Top(5);
            LoginButton.FillX(10).Height(50).Below(AlreadyHaveAccount, 10);
            Separator1.FillX(5).Height(5).Below(LoginButton, 10);
            GetUpTo.FillX(5).Height(30).Below(Separator1, 30);

            // Runs once here so the lower half has a position before either image has loaded.
            LayoutDependants();

            OnlineRegistrationImageControl.Loaded += (sender, args) =>
                {
                    LayoutDependants();
                    ScrollContent.DoLayout();
                };
            CasinoMemberImageControl.Loaded += (sender, args) =>
                {
                    LayoutDependants();
                    ScrollContent.DoLayout();
                };
        }

        private void LayoutDependants()
        {
            OnlineRegistrationImageControl.Height(80, true).FillX(5).Below(GetUpTo, 20);
            CreateAccount1.FillX(10).Height(50).Below(OnlineRegistrationImageControl, 20);
            Separator2.FillX(5).Height(5).Below(CreateAccount1, 10);
            FreeBouns.FillX(5).Height(30).Below(Separator2, 30);

            CasinoMemberImageControl.Height(80, true).FillX(5).Below(FreeBouns, 20);
            CreateAccount2.FillX(10).Height(50).Below(CasinoMemberImageControl, 30);
            // Width is the full screen width; height is whatever the content reports at this
            // moment plus 20.
            ScrollContent.Size(Theme.Current.ScreenSize.Width, ScrollContent.ActualHeight() + 20);
        }
        
        public override void Initialize()
        {
            base.Initialize();

            var overlayList = new OverlayList();
            // Only a Path is given, so OverlayItems resolves against the list's BindingContext.
            overlayList.SetBinding(OverlayList.ItemsProperty, new Binding { Path = "OverlayItems" });
            Overlay.InnerContent = overlayList;
        }
    }
}
