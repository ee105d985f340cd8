/*
 * Carries the membership number that IOAuthProxy.GetMembershipNumber resolves from a card number
 * and a birth date.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rank.API.Extended.Contracts
{
    public class MembershipNumber
    {
        public string MembershipNo
        {
            get;
            set;
        }

        public MembershipNumber()
        {
           }
    }
}
