/*
 * One prize line of a tournament: an amount and display name from JSON, plus a Placing label that
 * only code sets. Its getters give string.Empty for null text and put a £ sign before the amount.
 */
using Newtonsoft.Json;

namespace Rank.API.Extended.Contracts
{
    public class TournamentPrize
    {
        /// <summary>
        /// Null until Placing is assigned, and kept out of JSON.
        /// </summary>
        [JsonIgnore]
        private string placing;

        public float prizeAmount { get; set; }
        public string displayName { get; set; }


        public TournamentPrizeTextInfo TextInfo { get; set; }

     

        public TournamentPrize()
        {
           
        }

        [JsonIgnore]
        public string GetDisplayName
        {
            get
            {
                if (displayName != null)
                    return displayName;
                else
                    return string.Empty;
            }
            private set
            {
            }
        }

        [JsonIgnore]
        public string Placing
        {
            get
            {
                if (placing != null)
                    return placing;
                else
                    return string.Empty;
            }
            set
            {
                placing = value;
            }
        }


        /// <summary>
        /// Lacks [JsonIgnore], so serializing a prize also writes this text; an amount of 250 gives
        /// "£250".
        /// </summary>
        public string GetPrizeFormatted {
            get
            {
                return string.Format("£{0}", prizeAmount);
            }
            private set { }
        }
    }
}
