/*
 * A carousel of CasinoDrawerItem views over Casino data, built with looping off, a zero item start
 * percent and no gap between items.
 */
using Rank.Gardevex.Application.Core.Controls;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
    public class CasinoCarousel : CarouselControl<CasinoDrawerItem, Casino>
    {
		public CasinoCarousel()
		{
            ShouldLoop = false;
            ItemStartPercent = 0;
            ItemGap = 0;
		}
	}
}
