/*
 * A header control that, after InitializeComponent, places the menu button, segment menu, title
 * text and promotions button through chained calls on L. Sizes and offsets are fixed, and several
 * are picked per platform by Device.OnPlatform in iOS, Android, Windows Phone order.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Info.Model;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using ImageCircle.Forms.Plugin.Abstractions;
using Rank.API.Contracts.Data;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Info.Controls
{
    public partial class InfoHeaderControl : LayoutControl
    {
        public InfoHeaderControl() 
        {
            InitializeComponent();

            L.Left(L.Size(MenuButton, 45, 20), 15);
            L.Top(MenuButton, 8);
            L.BelowNext(L.Height(L.FillX(SegmentMenu, null, null, Device.OnPlatform(10, 0, 0)), Device.OnPlatform(30, 40, 0 )), Device.OnPlatform(25, 30, 0));
            L.Top(L.Height(L.FillX(TitleText), 30), 5);

            L.CenterY(L.Top(L.Left(L.Size(PromotionsButton, 30, 30), 63), 15), TitleText);
        }

        public override double ActualHeight()
        {
            // Adds 5 on iOS and nothing on other platforms. For example, a base height of 60 is
            // reported as 65 on iOS and 60 elsewhere.
            return base.ActualHeight()+Device.OnPlatform(5.0,0,0);
        }
    }
}
