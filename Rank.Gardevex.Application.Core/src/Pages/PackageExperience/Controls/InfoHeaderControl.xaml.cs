using Rank.Gardevex.Application.Core.Support;

using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.PackageExperience.Controls
{
    /// <summary>
    /// Represents the header of the info control.
    /// This contains the segmented control and the heading text
    /// </summary>
    public partial class InfoHeaderControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InfoHeaderControl" /> class.
        /// </summary>
        public InfoHeaderControl()
        {
            // Setup the XAML
            InitializeComponent();

            // Positions are absolute offsets within the header's LayoutControl rather than flow
            // layout.
            this.MenuButton.Size(45, 20).Left(15).Top(8).DoneL();


            // OnPlatform takes the iOS, Android and Windows Phone values in that order, so iOS
            // gets a 10 right margin, height 30 and offset 25, Android 0, 40 and 30, and Windows
            // Phone zero for all three.
            this.SegmentMenu.FillX(right: Device.OnPlatform(10, 0, 0)).Height(Device.OnPlatform(30, 40, 0)).BelowNext(Device.OnPlatform(25, 30, 0)).DoneL();

            this.TitleText.FillX().Height(30).Top(5).DoneL();
            this.PromotionsButton.Size(30, 30).Left(63).Top(15).CenterY(this.TitleText).DoneL();
        }

        /// <summary>
        /// Adds 5 only on iOS to cover the extra spacing given there; other platforms report the
        /// base height unchanged.
        /// </summary>
        public override double ActualHeight()
        {
            return base.ActualHeight() + Device.OnPlatform(5, 0, 0);
        }
    }
}
