/*
 * Tournaments under one fixed date label; as an ObservableCollection, it raises change
 * notifications when items are added or removed.
 */
using System.Collections.ObjectModel;

namespace Rank.API.Extended.Contracts
{
    public class TournamentGroup : ObservableCollection<Tournament>
    {
        public TournamentGroup(string date)
        {
            Date = date;
        }

        public string Date { get; private set; }
    }
}
