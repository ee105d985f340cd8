/*
 * Places the XAML-defined header parts: a menu button at the top left, a full-width title, and a
 * search control below them, and lets the page close the keyboard through the search control.
 */
namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Controls
{
    using Xamarin.Forms;

    using Rank.Gardevex.Application.Core.Controls;
    using Services;
    using Support;
    using Themes;


    public partial class HeaderControl : LayoutControl
    {
        public HeaderControl()
        {
            // Must run first, because it creates the named elements that are positioned below.
            InitializeComponent();
            
            MenuButton.Size(45, 25)
                      .Top(12)
                      .Left(7);

            TitleText.FillX()
                     .Height(25)
                     .Top(8);
            
            SearchControl.FillX()
                         .Height(40)
                         .BelowPrev(Device.OnPlatform(20, 30, 0));
        }

        public void DismissKeyboard()
        {
            SearchControl.RaiseKeyboardDismissed();
        }
    }
}
