/*
 * Builds the about/legal footer in code. The constructor sets each logo's image, tap command and
 * page-width-based size, then loads an embedded HTML resource into a web view with its width
 * substituted in. Vertical positions are applied again in LayoutDependants once the title reports
 * Loaded. Every logo tap and every link the web view tries to load goes through
 * RaiseRequestOpenExternalUrl. That method forwards the URL to the bindable
 * RequestOpenExternalUrlCommand, so the hosting page decides how external links open.
 * ImageClickCommand is a plain notifying property that nothing here invokes.
 */
namespace Rank.Gardevex.Application.Core.Pages.Info.AboutLegal.Controls
{
    using Rank.Gardevex.Application.Core.Controls;
    using Support;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using Themes;
    using Xamarin.Forms;

    public partial class AboutLegalFooter : LayoutControl
    {
        /// <summary>
        /// Null by default, so logo taps and link loads are dropped until a page binds a command.
        /// </summary>
        public static readonly BindableProperty RequestOpenExternalUrlCommandProperty =
            BindableProperty.Create<AboutLegalFooter, Command<string>>(
                control => control.RequestOpenExternalUrlCommand,
                null,
                BindingMode.OneWay);

        public AboutLegalFooter()
        {
            // get the logo URLs
            string keepItFunUrl = this.GetImageUrl("keep_it_fun");
            // Like the line above, each logo name becomes a file name through GetImageUrl and is
            // assigned to an image Source below.
            string gamcareUrl = this.GetImageUrl("gamcare");
            string legal18Url = this.GetImageUrl("legal18");
            string gcCertifiedUrl = this.GetImageUrl("GC_Certified");
            string gcmsUrl = this.GetImageUrl("GCommission");
            string alderneyUrl = this.GetImageUrl("alderney");

            this.InitializeComponent();

            // Lay out manually. 
            this.TitleText.FillX().Height(L.AutoSize).Top(20);
            // Offsets set in the constructor rely on sizes that are not yet measured, so
            // LayoutDependants re-chains the views when the title raises Loaded. Its spacing (40
            // and 15) differs from the 30 used here.
            this.TitleText.Loaded += (sender, args) =>
                                     {
                                         this.LayoutDependants();
                                     };

            this.TopLogo.Source = keepItFunUrl;
            // Each tap command only forwards a fixed URL; opening it is left to
            // RequestOpenExternalUrlCommand.
            this.TopLogo.Command = new Command(() => this.RaiseRequestOpenExternalUrl("http://responsible-play.example/"));
            this.TopLogo.Height(200).FillX().Below(this.TitleText, 30);

            // A square a third of the page width less 20, so a 360-wide page gives 100 by 100. The
            // middle logo and the lower-right logo share it.
            Size logoSize = new Size(Theme.Current.PageSize.Width / 3 - 20, Theme.Current.PageSize.Width / 3 - 20);
            this.MiddleLogo.Source = legal18Url;
            this.MiddleLogo.Size(logoSize).Below(this.TopLogo, 30).CenterX();

            // set Gamecare width to 3/5 (to accomodate its horizontal shortness)
            this.LeftLogo.Source = gamcareUrl;
            this.LeftLogo.Command = new Command(() => this.RaiseRequestOpenExternalUrl("http://www.gamcare.org.uk/"));
            // The left and right logos split the width 3/5 to 2/5, each less 20, and take
            // logoSize's height. A 360-wide page gives widths of 196 and 124 and a height of 100.
            this.LeftLogo
                .Size(
                    new Size(
                        Theme.Current.PageSize.Width * 3 / 5 - 20,
                        Theme.Current.PageSize.Width / 3 - 20))
                .Below(this.MiddleLogo, 30)
                .Left(10);

            // set GC Certified to 2/5
            this.RightLogo.Source = gcCertifiedUrl;
            this.RightLogo.Command = new Command(() => this.RaiseRequestOpenExternalUrl("http://www.gamcare.org.uk/training-and-certification/gamcare-certification/who-gamcare-certified"));
            this.RightLogo
                .Size(
                    new Size(
                        Theme.Current.PageSize.Width * 2 / 5 - 20,
                        Theme.Current.PageSize.Width / 3 - 20))
                .Below(this.MiddleLogo, 30)
                .After(this.LeftLogo)
                .Right(10);

            // the other logos
            this.GamblingLeftLogo.Source = gcmsUrl;
            this.GamblingLeftLogo.Command = new Command(() => this.RaiseRequestOpenExternalUrl("http://www.gamblingcommission.gov.uk/Home.aspx"));
            // Two thirds of the page width less 10, with a height of a third of that, so 360 gives
            // 230 wide and about 76.7 high.
            double width = Theme.Current.PageSize.Width * 2 / 3 - 10;
            this.GamblingLeftLogo.Width(width).Height(width / 3).Below(this.LeftLogo, 20).Left(10);

            this.GamblingRightLogo.Source = alderneyUrl;
            this.GamblingRightLogo.Command = new Command(() => this.RaiseRequestOpenExternalUrl("http://www.gamblingcontrol.org"));
            // Both lower logos hang below LeftLogo rather than RightLogo, so they share one top
            // edge.
            this.GamblingRightLogo.Size(logoSize).Below(this.LeftLogo, 20).Right(10);

            // Now the legal footer
            Stream htmlStream = this.GetType().GetTypeInfo().Assembly.GetManifestResourceStream("Rank.Gardevex.Application.Core.Resources.LegalBottom.html");
            htmlStream.Seek(0, SeekOrigin.Begin);
            string htmlText = new StreamReader(htmlStream).ReadToEnd();
            // This value is the full page width less 20. The embedded page's {WIDTH} placeholder
            // and the web view's own width both use it.
            double bottomTextWidth = (Theme.Current.PageSize.Width - 20);
            // Invariant culture writes the width with a dot separator (350.5, not 350,5) whatever
            // the device locale.
            string formattedText = htmlText.Replace("{WIDTH}", bottomTextWidth.ToString(CultureInfo.InvariantCulture));

            // Links the web view tries to load go to the same forwarding method as the logo taps.
            this.BottomText.UrlLoadingCommand = new CancellableCommand<string>(this.RaiseRequestOpenExternalUrl);

            // source is HTML as per 'legal' menu
            this.BottomText.Source = new HtmlWebViewSource { Html = formattedText };

            // Height is 350 on iOS and 300 on the other platforms.
            this.BottomText.Width(bottomTextWidth).CenterX().Height(Device.OnPlatform(350, 300, 300)).Below(this.GamblingLeftLogo, 20);
        }

        public Command<string> RequestOpenExternalUrlCommand
        {
            get
            {
                return (Command<string>)GetValue(RequestOpenExternalUrlCommandProperty);
            }
            set
            {
                if (RequestOpenExternalUrlCommand == value)
                {
                    return;
                }
                SetValue(RequestOpenExternalUrlCommandProperty, value);
                OnPropertyChanged("RequestOpenExternalUrlCommand");
            }
        }

        private void LayoutDependants()
        {
            // NB We can't use "Below()" from the constructor, because the sizes won't have been determined - so we have to do it in a callback.
            this.TopLogo.Below(this.TitleText, 30);
            this.MiddleLogo.Below(this.TopLogo, 40);
            this.LeftLogo.Below(this.MiddleLogo, 15);
            this.RightLogo.Below(this.MiddleLogo, 15);
            this.GamblingLeftLogo.Below(this.LeftLogo, 15);
            this.GamblingRightLogo.Below(this.LeftLogo, 15);
            // The web view is chained last because it hangs below the lower-left logo, which is
            // positioned first.
            this.BottomText.Below(this.GamblingLeftLogo, 20);
        }

        private void RaiseRequestOpenExternalUrl(string url)
        {
            // Execution needs both a bound command and CanExecute returning true for this URL;
            // otherwise the tap or link does nothing.
            if (this.RequestOpenExternalUrlCommand != null && this.RequestOpenExternalUrlCommand.CanExecute(url))
            {
                this.RequestOpenExternalUrlCommand.Execute(url);
            }
        }

        private string GetImageUrl(string imageName)
        {
            // Returns only a file name with no path, e.g. "legal18" becomes "legal18.png".
            return string.Format("{0}.png", imageName);
        }

        /// <summary>
        /// Backing field for ImageClickCommand, which is a plain property rather than a bindable
        /// one.
        /// </summary>
        private CancellableCommand<TappableImage> imageClickCommand;

        public CancellableCommand<TappableImage> ImageClickCommand
        {
            get
            {
                return this.imageClickCommand;
            }
            set
            {
                // Assigning the same command returns early and raises no PropertyChanged.
                if (this.imageClickCommand == value)
                {
                    return;
                }
                this.imageClickCommand = value;
                this.OnPropertyChanged("ImageClickCommand");
            }
        }
    }
}
