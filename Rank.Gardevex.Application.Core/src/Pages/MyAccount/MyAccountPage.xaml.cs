/*
 * Sizes the account page's root layout and scroll area to the page's measured size, with the
 * scroll area taking the height below the header.
 */
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.MyAccount
{
    [ViewModelType(typeof(MyAccountViewModel))]
    public partial class MyAccountPage : PageBase
    {
        public MyAccountPage()
        {
            InitializeComponent();
        }

        public override void Initialize()
        {
            base.Initialize();

            RootLayout.HeightRequest = Height;
           
            // For example, an 800-unit page with a 120-unit header gives the scroll area 680.
            Scroll.HeightRequest = Height - Header.Height;
            
            Scroll.ForceLayout();

            Scroll.WidthRequest = RootLayout.WidthRequest = Width;
        }
    }
}
