/*
 * Holds the fields of a .NET TextInfo, such as code pages, culture name, list separator and
 * reading direction, as plain settable values. Entrants, prizes and cash game players each carry
 * one.
 */
namespace Rank.API.Extended.Contracts
{
    public class TournamentPrizeTextInfo
    {
        public int ANSICodePage { get; set; }
        public int OEMCodePage { get; set; }
        public int MacCodePage { get; set; }
        public int EBCDICCodePage { get; set; }
        public int LCID { get; set; }
        public string CultureName { get; set; }
        public bool IsReadOnly { get; set; }
        public string ListSeparator { get; set; }
        public bool IsRightToLeft { get; set; }
    }
}
