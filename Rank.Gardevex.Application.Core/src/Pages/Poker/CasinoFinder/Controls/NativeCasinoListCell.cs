/*
 * Declares an empty list cell type that adds no behaviour.
 */
using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder.Controls
{
    public class NativeCasinoListCell : Cell
    {
        public NativeCasinoListCell()
        {
        }
    }
}
