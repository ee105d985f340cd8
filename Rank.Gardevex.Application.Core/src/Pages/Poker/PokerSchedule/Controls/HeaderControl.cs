/*
 * Lays out a header control once its XAML content exists. The constructor runs
 * InitializeComponent, then passes MenuButton, SegmentMenu, TitleText and separatorLine through
 * nested L calls with fixed numbers, some chosen per platform.
 */
using Xamarin.Forms;

using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule.Controls
{
    public partial class HeaderControl : LayoutControl
    {
        public HeaderControl()
        {
            // Must run first, because it creates the named elements that the L calls below use.
            InitializeComponent();

            //set left menu button
            L.Left(L.Top(L.Size(MenuButton, 45, 25), 12),7);

            // set right menu segmented menu control
            L.BelowNext(L.Height(L.FillX(SegmentMenu, null, null, Device.OnPlatform(10,0,0)), Device.OnPlatform(30,40,0)),Device.OnPlatform(25,15, 0));
           
            // set title
            L.Top(L.Height(L.FillX(TitleText), 25), 8);

            // set custom separator line
            L.Height(L.Below(L.FillX(separatorLine), TitleText, Device.OnPlatform(10,10,20)), 5);
            separatorLine.Color = Color.Aqua;


        }
    }
}
