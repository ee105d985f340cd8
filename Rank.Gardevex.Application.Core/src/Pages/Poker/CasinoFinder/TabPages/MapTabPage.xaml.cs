/*
 * Code-behind for the map tab page. Its static constructor works out the shared item and drawer
 * sizes that other code reads, such as the finder view model using ListItemHeight as its row
 * height. The instance constructor lays out the named XAML children using the fluent layout
 * helpers.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Themes;
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.TabPages
{
	[ViewModelType(typeof(MapTabViewModel))]
	public partial class MapTabPage : PageBase
	{
		const int HeaderHeight = 45;
		public static double ListItemWidth { get; private set; }
		public static double ListItemHeight { get; private set; }
		public static double DrawerHeight { get; private set; }
		public static double DrawerItemWidth { get; private set; }

		static MapTabPage()
		{
			// The values are given in the order iOS, Android, Windows Phone.
			DrawerHeight = Device.OnPlatform(115, 130, 130);
		    // The cast drops the fraction, so 115 × 2.3 = 264.5 becomes 264.
		    DrawerItemWidth = (int)(DrawerHeight * 2.3);

			// Theme.Current must be set before this type is first used, because the static
			// constructor reads it.
			ListItemWidth = Theme.Current.ScreenSize.Width;
			// Items use a 16:9 shape, so a 360-wide screen gives a height of 202.5.
			ListItemHeight = ListItemWidth * 9d / 16d;
		}

		public MapTabPage()
		{
			InitializeComponent();

		    RootLayout.Fill();
            FinderHeader.FillX().Height(FinderHeader.ActualHeight());
            CasinoContent.FillX().FillY(FinderHeader).AddPadding(new Thickness(0, 3, 0, 0));
		    // The five lines of the no-match message are each 20 high and stacked one below the
		    // other.
		    SearchNoMatch1.FillX().Height(20).Top();
		    SearchNoMatch2.FillX().Height(20).BelowPrev();
		    SearchNoMatch3.FillX().Height(20).BelowPrev();
		    SearchNoMatch4.FillX().Height(20).BelowPrev();
		    SearchNoMatch5.FillX().Height(20).BelowPrev();
		    MessageContainer.FillX().Height(MessageContainer.ActualHeight()).CenterY(RootLayout);
		    Indicator.Fill();
		}

		public override void Initialize()
		{
			base.Initialize();
		}

		public override void InitializeSubscribe()
		{
			base.InitializeSubscribe();
		}
	}
}
