/*
 * Code-behind for the casino finder's favourites tab. After the XAML loads, the constructor sizes
 * and positions the named elements in code with the L layout helpers: a header, a list below it,
 * three stacked no-match lines, a vertically centred message block and an indicator covering the
 * page.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls;
using Rank.Gardevex.Application.Core.Services;
using Rank.Gardevex.Application.Core.Support;
using Rank.Gardevex.Application.Core.ViewModels;
using Rank.Gardevex.Application.Core.ViewModels.CasinoFinder.Tabs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages
{
    [ViewModelType(typeof(FavouritesTabViewModel))]
    public partial class FavouritesTabPage : PageBase
    {
		public FavouritesTabPage ()
		{
			InitializeComponent();

            L.Fill( RootLayout );
            L.Height( L.FillX( FinderHeader ), FinderHeader.ActualHeight() );
            L.FillY( L.FillX( Favourites ), FinderHeader );
            // Uses the map tab's list item height so rows look the same on both tabs. The cast to
            // int drops any fractional part.
            Favourites.RowHeight = (int) MapTabPage.ListItemHeight;
            L.Top( L.Height( L.FillX( FavouriteNoMatch1 ), 20 ) );
            L.BelowPrev( L.Height( L.FillX( FavouriteNoMatch2 ), 20 ) );
            L.BelowPrev( L.Height( L.FillX( FavouriteNoMatch3 ), 20 ) );
            L.CenterY( L.Height( L.FillX( MessageContainer ), MessageContainer.ActualHeight() ), RootLayout );
            L.Fill( Indicator );
        }
	}
}
