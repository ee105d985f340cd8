/*
 * Carries a club's tournaments and cash games into the poker schedule pages and builds a fresh
 * ObservableCollection from them on each call. Tournaments are split by IsPrevious into current
 * and previous sets, so the two getters together cover every tournament once. A null list gives an
 * empty collection rather than an exception.
 */
using System.Collections.Generic;
using Rank.API.Contracts;
using System.Collections.ObjectModel;
using System.Linq;
using Rank.API.Extended.Contracts;

namespace Rank.Gardevex.Application.Core.Pages.Poker.PokerSchedule
{
    public class PokerTournamentsPageParameter
    {
    
        public PokerTournamentsPageParameter(List<API.Extended.Contracts.Tournament> tournaments, string clubName, List<API.Extended.Contracts.CashGame> cashGames)
        {
            Tournaments = tournaments;
            ClubName = clubName;
            CashGames = cashGames;
          
        }

        /// <summary>
        /// The count properties are plain settable values, not worked out from the lists here, so
        /// whoever sets them must keep them in step with the data.
        /// </summary>
        public int PreviousTournamentCount { get; set; }

        public int CurrentTournamentCount { get; set; }

        public int CashGamesCount { get; set; }

        public List< API.Extended.Contracts.CashGame> CashGames { get; private set; }
        public List<API.Extended.Contracts.Tournament> Tournaments { get; private set; }

        public string ClubName { get; private set; }

        public ObservableCollection<API.Extended.Contracts.Tournament> GetCurrentTournament()
        {
            if (Tournaments != null)
            {
                // Current means IsPrevious returns false, e.g. tournaments A(previous), B, C give
                // current B, C and previous A.
                return new ObservableCollection<API.Extended.Contracts.Tournament>(Tournaments.Where(x => !x.IsPrevious()));
            }
            return new ObservableCollection<API.Extended.Contracts.Tournament>();
        }

        public ObservableCollection<API.Extended.Contracts.Tournament> GetPreviousTournaments()
        {
            if (Tournaments != null)
            {
                return new ObservableCollection<API.Extended.Contracts.Tournament>(Tournaments.Where(x => x.IsPrevious()));
            }
            return new ObservableCollection<API.Extended.Contracts.Tournament>();
        }

        public ObservableCollection<API.Extended.Contracts.CashGame> GetCashGames()
        {
            if(CashGames != null)
            {
                // The list is copied into a new collection, so adding to or removing from the
                // result leaves CashGames unchanged.
                return new ObservableCollection<API.Extended.Contracts.CashGame>(CashGames);
            }           
            return new ObservableCollection<API.Extended.Contracts.CashGame>();
        }

        public int CurrentGroupTournamentCount { get; set; }

        public int PreviousGroupTournamentCount { get; set; }

        public int CashGameGroupCount { get; set; }
    }
}
