/*
 * Lays out the What's On list page in code after its XAML components load, placing each control
 * with chained layout calls relative to the page or the header. A static constructor computes the
 * list item width and height once from the current theme's screen width, and all instances share
 * them.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Models;
using Rank.Gardevex.Application.Core.Pages.WhatsOn.Controls;
using Rank.Gardevex.Application.Core.PubSub;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.WhatsOn
{
    [ViewModelType(typeof(WhatsOnViewModel))]
    public partial class WhatsOnPage
         : PageBase
    {
        public WhatsOnPage (WhatsOnParameter navigationParameter)
        {
            // Stored before InitializeComponent so the parameter is already set while the XAML
            // controls are created.
            this.NavigationParameter = navigationParameter;
            this.InitializeComponent ();
            this.RootLayout.Fill();

            this.Header
                .FillX()
                .Top()
                .Height(40);

            this.TitleText
                .FillX()
                .Height(30)
                .CenterY(this.Header);

            this.BackIcon
                .Size(L.IconSize)
                .Left(5)
                .CenterY(this.Header);

            // EventList is placed with the Header as its reference, so the list fills the space
            // left by the 40-high header.
            this.EventList
                .FillX()
                .FillY(this.Header);

            this.NoCategories1
                .FillX()
                .Height(20)
                .CenterY();

            // BelowPrev stacks the second line under NoCategories1, which is centred vertically.
            this.NoCategories2
                .FillX()
                .Height(20)
                .BelowPrev();

            this.Indicator.Fill();
        }

        static WhatsOnPage ()
        {
            // Runs once before the type is first used, so Theme.Current must already be set; a
            // 360-wide screen gives items 360 by 90.
            ListItemWidth = Theme.Current.ScreenSize.Width;
            ItemHeight = ListItemWidth * 0.25;
        }

        public static double ListItemWidth { get; private set; }
        public static double ItemHeight { get; private set; }
    }
}
