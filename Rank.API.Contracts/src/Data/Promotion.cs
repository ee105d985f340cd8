/*
 * Content item that also carries terms and conditions text.
 */
namespace Rank.API.Contracts.Data
{
    public class Promotion : Content
    {
        public string TermsAndConditions
        {
            get;
            set;
        }
    }
}
