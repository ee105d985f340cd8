/*
 * The help area's how-to-play tab page, tied to HowToPlayTabViewModel by its attribute. The
 * constructor builds the markup controls, lays out the header, scroll area, info container and
 * indicator, and calls InfoContainer.ReloadVideos each time the page disappears.
 */
using Rank.API.Contracts.Data;
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Controls;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.Help.TabPages
{
    [ViewModelType(typeof(HowToPlayTabViewModel))]
    public partial class HowToPlayTabPage : InfoTabPageBase
    {
        #region Constructors 

        public HowToPlayTabPage()
        {
            // This must run first, because the named controls used below are only created here.
            InitializeComponent();

            L.Fill(RootLayout, 0);
            L.Top(L.Height(L.FillX(Header, null, null, 0), Header.ActualHeight()), 0);
            // Header is passed in when placing Scroll, so Header's layout call comes first.
            L.Below(L.FillY(L.FillX(Scroll, null, null, 0), Header, null, 10), Header, 10);
            L.Fill(InfoContainer, 0);
            L.Fill(Indicator, 0);

            // The handler runs on every Disappearing event, not just the first.
            Disappearing += (sender, args) =>
            {
                InfoContainer.ReloadVideos();
            };
        }

        #endregion


        #region Visual element and Gestures Handling

        /// <summary>
        /// Hands the Scroll element from the markup to the base class as its scroll control.
        /// </summary>
        public override ScrollViewControl ScrollViewControl => Scroll;
        #endregion
    }
}
