/*
 * A list of cash games labelled with a date string that is fixed at construction.
 */
using System.Collections.Generic;

namespace Rank.API.Extended.Contracts
{
    public class CashGameGroup : List<CashGame>
    {
        public CashGameGroup(string date)
        {
            Date = date;
        }

        public string Date { get; private set; }
    }
}
