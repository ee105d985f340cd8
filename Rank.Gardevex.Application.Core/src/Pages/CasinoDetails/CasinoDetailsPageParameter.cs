/*
 * Plain property bag grouping a selected segment index, a casino, a casino detail record and an
 * event amount, with no logic, defaults or validation of its own.
 */
using Rank.Gardevex.Application.Core.Pages.CasinoFinder.Model;

namespace Rank.Gardevex.Application.Core.Pages.CasinoDetails
{
    public class CasinoDetailsPageParameter
    {
        public int SelectedSegmentIndex { get; set; }
        public CasinoDetail CasinoDetails { get; set; }
        public int EventAmount { get; set; }
        public Casino CurrentCasino { get; set; }
    }
}
