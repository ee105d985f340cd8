/*
 * The PlayPoints FAQs tab page, tied to FaqsViewModel. Its constructor builds and places the
 * markup controls and calls InfoContainer.ReloadVideos whenever the page disappears.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Controls;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.PlayPoints.TabPages
{
    [ViewModelType(typeof(FaqsViewModel))]
    public partial class FaqsTabPage : InfoTabPageBase
    {
        #region Constructors 

        public FaqsTabPage()
        {
            // The controls used in the layout calls below are created by this call.
            InitializeComponent();

            L.Fill(RootLayout, 0);
            L.Top(L.Height(L.FillX(Header, null, null, 0), Header.ActualHeight()), 0);
            // Scroll is placed relative to Header, so Header comes first.
            L.Below(L.FillY(L.FillX(Scroll, null, null, 0), Header, null, 10), Header, 10);
            L.Fill(InfoContainer, 0);
            L.Fill(Indicator, 0);

            Disappearing += (sender, args) =>
            {
                // This runs on every disappearance.
                InfoContainer.ReloadVideos();
            };
        }

        #endregion


        #region Visual element and Gestures Handling

        /// <summary>
        /// Gives the base class the Scroll element.
        /// </summary>
        public override ScrollViewControl ScrollViewControl => Scroll;
        #endregion
    }
}
