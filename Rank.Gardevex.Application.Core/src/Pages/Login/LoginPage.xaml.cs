/*
 * Places the login page's XAML controls in code: a 45-high header with the menu button and title
 * centred in it, then the form as one column.
 */
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Login
{
    [ViewModelType(typeof(LoginViewModel))]
    public partial class LoginPage : PageBase
    {
        const int HeaderHeight = 45;

        public LoginPage()
        {
            InitializeComponent();

            RootLayout.Fill();

            Header.Height(HeaderHeight).FillX().Top(0);
            MenuButton.Size(HeaderHeight, 20).Left(10).CenterY(Header);
            TitleText.FillX().Height(HeaderHeight).CenterY(Header);

            // Each control is placed Below the previous one: user name, password, login, the two
            // forgotten links only 5 apart, then create account 30 lower; changing one height
            // shifts all later controls.
            UserNameEntry.FillX(10).Height(40).Below(Header, 20);
            PasswordEntry.FillX(10).Height(40).Below(UserNameEntry, 10);
            LoginButton.FillX(10).Height(50).Below(PasswordEntry, 20);
            ForgottenUserName.FillX(10).Height(30).Below(LoginButton, 20);
            ForgottenPassword.FillX(10).Height(30).Below(ForgottenUserName, 5);
            CreateAccountButton.FillX(10).Height(50).Below(ForgottenPassword, 30);
        }
    }
}
