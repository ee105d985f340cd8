/*
 * Carries one flag, FilterMessageDisplayed, passed into either casino finder page constructor.
 */
namespace Rank.Gardevex.Application.Core.Pages.Poker.CasinoFinder
{
    public class CasinoFinderPageParameter
    {
        #region Public Properties

        public bool FilterMessageDisplayed { get; set; }

        #endregion
    }
}
