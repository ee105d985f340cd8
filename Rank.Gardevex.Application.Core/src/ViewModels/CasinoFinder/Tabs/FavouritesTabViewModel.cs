/*
 * Favourites tab of the casino finder, at tab index 2. It keeps the shared finder behaviour and
 * narrows matching to casinos marked as favourite.
 */
using System.Threading.Tasks;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.TabPages;

namespace Rank.Gardevex.Application.Core.ViewModels.CasinoFinder.Tabs
{
    public class FavouritesTabViewModel : FinderTabViewModelBase
    {
        public override int TabIndex
        {
            get { return 2; }
        }

        protected override string ReadyAnalyticsReport
        {
            get { return "CasinosFavouritesTab"; }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
            // Set after the base Initialize, so it replaces any title the base sets.
            PageTitle = "CASINOS";
        }

        /// <summary>
        /// Only favourites are listed, so the list is filtered again whenever the favourites change.
        /// </summary>
        public override async Task ReloadFavouriteCasinos()
        {
            await base.ReloadFavouriteCasinos();
            FilterCasinos();
        }

        public override bool MatchCasino(Casino casino)
        {
            // && short-circuits, so a non-favourite is rejected before the base tests run, and a
            // favourite must still pass them.
            return casino.Favourite && base.MatchCasino(casino);
        }
    }
}
