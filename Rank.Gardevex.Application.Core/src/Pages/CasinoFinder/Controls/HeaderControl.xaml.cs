/*
 * Lays out the casino finder header's XAML-declared controls in code with fluent size and
 * placement calls, using per-platform spacing, and passes keyboard dismissal on to the search
 * control.
 */
using Xamarin.Forms;

using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
	public partial class HeaderControl
	{
		public HeaderControl()
		{
			// Must run first, because it creates the named controls that the placement calls below
			// use.
			InitializeComponent();

			MenuButton
				.Size(45, 20)
				.Left(15)
				.Top(8);

			// Device.OnPlatform takes its iOS, Android and Windows Phone values in that order, so
			// this menu is 30 high on iOS and 40 on Android.
			SegmentMenu
				.FillX(null, null, Device.OnPlatform(10, 0, 0))
				.Height(Device.OnPlatform(30, 40, 0))
				.BelowNext(TitleText, Device.OnPlatform(25, 30, 0))
				;

			SearchControl
				.FillX()
				.Height(40)
				.BelowPrev(SegmentMenu, Device.OnPlatform(20, 30, 0));

			Done
				.Size(40,20)
				.Right(15)
				.Top(8);

			SearchIcon
				.Size(L.IconSize)
				.Right(15)
				.Top(8);

			ToggleText
				.Size(45,20)
				.BeforePrev(Done,10)
				.Top(8);

			TitleText
				.FillX()
				.Height(25)
				.Top(5);

			PromotionsButton
				.Size(30, 30)
				.Left(65)
				.Top(15)
				.CenterY(TitleText);
		}

		public void DismissKeyboard()
		{
			SearchControl.RaiseKeyboardDismissed();
		}
	}
}
