/*
 * Lays out the what's-on tab in code: the header at its measured height, a 60-high subtitle below
 * it, and a scroll area filling the remaining height.
 */
using Xamarin.Forms;

using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls;
using Rank.Gardevex.Application.Core.ViewModels.CasinoFinder.Tabs;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages
{
	[ViewModelType(typeof(WhatsOnTabViewModel))]
	public partial class WhatsOnTabPage : PageBase
	{
		public WhatsOnTabPage ()
		{
			// Must come first, since the layout calls below use the named elements it creates.
			InitializeComponent ();

			RootLayout.Fill (0);
			
			FinderHeader.FillX (null, null, 0).Height (FinderHeader.ActualHeight());
			SubTitle.FillX (null, null, 0).Height (60).Below (FinderHeader , 0);
			Scroll.FillX (null, null, 0).FillY (SubTitle, null, 0);

			// The two 20-high "no categories" lines are placed around the vertical centre, the
			// second directly below the first.
			NoCategories1.FillX (null, null, 0).Height (20).CenterY (null);
			NoCategories2.FillX (null, null, 0).Height (20).BelowPrev (0);

			ScrollContainer.Fill (0);
			CategoriesControl.Fill (0);
			Indicator.Fill (0);
		}
	}
}
