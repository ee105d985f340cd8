/*
 * One entry of CashGame's waiting player list: a display name plus culture text settings.
 */
namespace Rank.API.Extended.Contracts
{
    public class CashGamePlayerWaiting
    {
        public CashGamePlayerWaiting()
        {

        }

        public TournamentPrizeTextInfo TextInfo { get; set; }




        public string displayName { get; set; }
    }
}
