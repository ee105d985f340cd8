/*
 * Carries the points balance that IOAuthProxy.GetPlaypointBalance returns for a membership number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rank.API.Extended.Contracts
{
    public class PlaypointBalance
    {
        public int pointsBalance{
            get;
            set;
        }

        public PlaypointBalance()
        {
        }
    }
}
