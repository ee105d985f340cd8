/*
 * Identifies the information pages or sections that can be requested.
 */
namespace Rank.API.Contracts.Data
{
    public enum InfoItems
    {
        FirstVisit,
        HowToPlay,
        TopFaqs,
        About,
        Legal,
        PlaypointsFaq,
        HowItWorks,
        TermsAnsConditions
    }
}
