/*
 * Builds the account promotion screen's state in Initialize: two label overlay items and five
 * commands, each announced by name because they are assigned after the view may already be bound,
 * so bindings see null until then. Four commands navigate through NavigationManager, and the bonus
 * command only flips BonusVisible.
 */
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.Login;
using Rank.Gardevex.Application.Core.Pages.Registration;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Rank.Gardevex.Application.Core.ViewModels;

namespace Rank.Gardevex.Application.Core.Pages.AccountPromotion
{
    /// <summary>
    /// View model for the account promotion: log in with an existing account, or create one online
    /// or as a casino member; tapping an offer's image shows the bonuses over the page.
    /// </summary>
    public class AccountPromotionViewModel : ViewModelBase
    {
        private bool _bonusVisible;

        protected override string ReadyAnalyticsReport
        {
            get { return "AccountPromotionPage"; }
        }

        public string PageTitle
        {
            get { return "MY ACCOUNT"; }
        }

        public string CloseIcon
        {
            get { return FontIcon.Close; }
        }

        public OverlayItemModel[] OverlayItems { get; private set; }

        public bool BonusVisible
        {
            get { return _bonusVisible; }
            set
            {
                // Returning early on an unchanged value keeps a repeated set from raising a second
                // change notice.
                if (_bonusVisible == value)
                {
                    return;
                }
                _bonusVisible = value;
                RaisePropertyChanged("BonusVisible");
            }
        }

        public CancellableCommand CloseCommand { get; private set; }

        public CancellableCommand LoginCommand { get; private set; }

        public CancellableCommand CreateAccountCommand { get; private set; }

        public CancellableCommand CreateCasinoMemberAccountCommand { get; private set; }

        public CancellableCommand BonusCommand { get; private set; }

        public override async Task Initialize()
        {
            await base.Initialize();

            // Created in Initialize rather than in a constructor, so RaisePropertyChanged below is
            // what tells an already bound view that the array has arrived.
            OverlayItems = new[]
            {
                new OverlayItemModel { Title = "Register online", Description = "Create an account online and get up to a welcome bonus.", ViewType = OverlayItemType.Label },
                new OverlayItemModel { Title = "Casino members", Description = "Link your casino membership and get a free bonus.", ViewType = OverlayItemType.Label }
            };
            RaisePropertyChanged("OverlayItems");

            CloseCommand = Do(() => NavigationManager.Close(), true);
            LoginCommand = Do(() => NavigationManager.Show<LoginPage>(), true);
            // Both registration commands open the same web view page; only the RegistrationMode
            // Step in the parameter differs, NewMember here and CasinoMember on the next line.
            CreateAccountCommand = Do(() => NavigationManager.Show<RegistrationWebViewPage>(new RegistrationWebParameter { Step = RegistrationMode.NewMember }, true), true);
            CreateCasinoMemberAccountCommand = Do(() => NavigationManager.Show<RegistrationWebViewPage>(new RegistrationWebParameter { Step = RegistrationMode.CasinoMember }, true), true);
            // Flips the flag in place: a first tap turns BonusVisible from false to true and shows
            // the bonuses, and a second tap turns it back to false.
            BonusCommand = Do(() => { BonusVisible = !BonusVisible; }, false);
            // Every command was assigned after the view could already be bound, so each is
            // announced by name; dropping one of these calls leaves that button bound to null.
            RaisePropertyChanged("CloseCommand");
            RaisePropertyChanged("LoginCommand");
            RaisePropertyChanged("CreateAccountCommand");
            RaisePropertyChanged("CreateCasinoMemberAccountCommand");
            RaisePropertyChanged("BonusCommand");
        }
    }
}
