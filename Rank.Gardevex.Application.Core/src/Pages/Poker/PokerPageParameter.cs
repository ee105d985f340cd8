/*
 * Holds the web address and optional title handed to the poker page on navigation.
 */
namespace Rank.Gardevex.Application.Core.Pages.Poker
{
    public class PokerPageParameter
    {
        public PokerPageParameter()
        {
            
        }

        public string Url { get; set; }
        public string Title { get; set; }
    }
}
