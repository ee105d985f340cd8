/*
 * Response shape for cash games: a success flag and a data object whose listOfCashGame holds the
 * games, as GetAllCashGamesBySiteId returns.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Rank.API.Extended.Contracts
{
    public class CashGameList
    {
        public bool success { get; set; }

        public CashGameCollection data { get; set; }
    }

    public class CashGameCollection
    {
        public CashGameCollection()
        {

        }

        public List<CashGame> listOfCashGame { get; set; }
    }
}
