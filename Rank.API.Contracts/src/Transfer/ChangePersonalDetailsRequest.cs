/*
 * Request body holding the new personal details for a person.
 */
using Rank.API.Contracts.Data;

namespace Rank.API.Contracts.Transfer
{
    public class ChangePersonalDetailsRequest
    {
        public Person PersonalDetails
        {
            get;
            set;
        }
    }
}
