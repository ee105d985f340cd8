using Xamarin.Forms;

namespace Rank.Gardevex.Application.Core.Pages.CasinoFinder.Controls
{
    /// <summary>
    /// A casino row of the list; the platform's cell renderer draws it from its Casino.
    /// </summary>
    public class NativeCasinoListCell : Cell
    {
        public NativeCasinoListCell()
        {
        }
    }
}
