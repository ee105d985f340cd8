/*
 * Kinds of casino content, with explicit numeric values 0 and 1.
 */
namespace Rank.API.Contracts.Data
{
    public enum ContentTypes { 

        GeneralContent = 0,

        WelcomeBonus = 1
    }
}
