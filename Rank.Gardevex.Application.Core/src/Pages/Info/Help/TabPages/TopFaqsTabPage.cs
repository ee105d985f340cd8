/*
 * The help area's top-FAQs tab page, tied to TopFaqsTabViewModel. Its constructor builds the
 * markup controls, places them, and calls InfoContainer.ReloadVideos whenever the page disappears.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Controls;
using Rank.Gardevex.Application.Core.Support;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.Help.TabPages
{
    [ViewModelType(typeof(TopFaqsTabViewModel))]
    public partial class TopFaqsTabPage : InfoTabPageBase
    {
        #region Constructors 

        public TopFaqsTabPage()
        {
            // The named controls only exist after this call, so the layout lines must follow it.
            InitializeComponent();

            L.Fill(RootLayout, 0);
            L.Top(L.Height(L.FillX(Header, null, null, 0), Header.ActualHeight()), 0);
            // Scroll is placed relative to Header, so Header is set up first.
            L.Below(L.FillY(L.FillX(Scroll, null, null, 0), Header, null, 10), Header, 10);
            L.Fill(InfoContainer, 0);
            L.Fill(Indicator, 0);

            Disappearing += (sender, args) =>
            {
                // This fires on each disappearance, not once.
                InfoContainer.ReloadVideos();
            };
        }

        #endregion


        #region Visual element and Gestures Handling

        /// <summary>
        /// Exposes the Scroll element to the base class.
        /// </summary>
        public override ScrollViewControl ScrollViewControl => Scroll;
        #endregion
    }
}
