/*
 * One entry of CashGame's active player list: a display name plus culture text settings.
 */
namespace Rank.API.Extended.Contracts
{
    public class CashGamePlayerActive
    {
        public CashGamePlayerActive()
        {

        }

        public TournamentPrizeTextInfo TextInfo { get; set; }



        public string displayName { get; set; }
    }
}
