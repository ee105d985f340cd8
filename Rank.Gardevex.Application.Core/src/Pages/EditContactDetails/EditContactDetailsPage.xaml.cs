/*
 * Takes the Person to edit as navigation parameter, then places the XAML controls in code: a
 * 45-high header holding the menu button and title, then the form as a column.
 */
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.EditContactDetails
{
    [ViewModelType(typeof(EditContactDetailsViewModel))]
    public partial class EditContactDetailsPage : PageBase
    {
        const int HeaderHeight = 45;

        public EditContactDetailsPage(Person navigationParameter)
        {
            NavigationParameter = navigationParameter;

            InitializeComponent();

            RootLayout.Fill();

            Header.Height(HeaderHeight).FillX().Top(0);
            MenuButton.Size(HeaderHeight, 20).Left(10).CenterY(Header);
            TitleText.FillX().Height(HeaderHeight).CenterY(Header);

            // Each control is placed Below the one before it: email 20 under the header, telephone
            // and mobile 10 apart, and save 20 below mobile, so changing one height moves
            // everything after it.
            EmailEntry.FillX(10).Height(40).Below(Header, 20);
            TelephoneEntry.FillX(10).Height(40).Below(EmailEntry, 10);
            MobileEntry.FillX(10).Height(40).Below(TelephoneEntry, 10);
            SaveButton.FillX(10).Height(50).Below(MobileEntry, 20);
        }
    }
}
