/*
 * Lays out the poker page in code and clears its web content when the page goes off screen. The
 * navigation parameter is stored first, then the XAML is loaded. After that, each named element is
 * sized and placed: the root fills the page, and a fixed-height header runs across the top with
 * the menu button, title and promotions button inside it. The web view spans the width below the
 * header, and the loading label is centred over the web view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.WebPromotion;

namespace Rank.Gardevex.Application.Core.Pages.Poker
{
    [ViewModelType(typeof(PokerPageViewModel))]
    public partial class PokerPage : PageBase
    {
        /// <summary>
        /// Shared by the header and the title text, so the title covers the full header height.
        /// </summary>
        private const int HeaderHeight = 45;

        public PokerPage(PokerPageParameter navigationParameter)
        {
            // Assigned before InitializeComponent, so the parameter is already set when the XAML
            // elements are created.
            this.NavigationParameter = navigationParameter;

            this.InitializeComponent();

            this.RootLayout.Fill();

            this.Header
                .Height(HeaderHeight)
                .FillX()
                .Top();

            this.MenuButton
                .Size(45, 20)
                .Left(10)
                .CenterY(this.Header);

            this.TitleText
                .FillX()
                .Height(HeaderHeight)
                .CenterY(this.Header);

            this.PromotionsButton
                .Size(30, 30)
                .Left(60)
                .Top(15)
                .CenterY(this.TitleText);

            this.LivePokerWebView
                .FillX()
                .FillY(this.Header, null, 10)
                .Below(this.Header);

            this.LoadingLabel
                .FillX()
                .Height(60)
                .CenterY(this.LivePokerWebView);
            
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                this.LivePokerWebView.GoBack();
            };
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Assigning a string replaces the web view's source through the implicit string
            // conversion, so the loaded page does not stay in place after the page disappears.
            this.LivePokerWebView.Source = "empty";
           
        }
    }
}
