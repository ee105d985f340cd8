/*
 * One stage of a tournament, with display helpers built on each read from entryStage, dayNumber,
 * flightName and numberOfEntries. IsAllEntries is a settable flag kept out of JSON, and the
 * helpers' private setters discard assignments.
 */
using Newtonsoft.Json;

namespace Rank.API.Extended.Contracts
{
    public class TournamentStage
    {
        public int tournamentId { get; set; }
        public int siteId { get; set; }
        public int stageId { get; set; }
        public bool entryStage { get; set; }
        public int? dayNumber { get; set; }
        public string flightName { get; set; }
        public int maxRunners { get; set; }
        public int numberOfEntries { get; set; }
        public int currentLevelNumber { get; set; }
        public int currentTables { get; set; }
        public int currentRunners { get; set; }

        public int status { get; set; }

        [JsonIgnore]
        public string GetFlightNameFormat {
            get
            {
                // Non-entry stages get a leading space, and a null dayNumber prints nothing; for
                // example, dayNumber 1, flightName "A" and entryStage false give " 1A".
                string prefix = !entryStage ? " " : string.Empty;

                return string.Format("{0}{1}{2}", prefix, dayNumber, flightName);
            }
            private set
            {
            }
        }

        [JsonIgnore]
        public string GetEntriesFormat
        {
            get
            {
                // Always plural, so 1 gives "1 Entries".
                return string.Format("{0} {1}", numberOfEntries, "Entries");
            }
            private set
            {
            }
        }
        [JsonIgnore]
        public string GetOpenFormat
        {
            get
            {
                // Open or Closed depends only on entryStage, not on status.
                return !entryStage ? "Closed" : "Open";
            }
            private set
            {
            }
        }
        [JsonIgnore]
        public bool IsAllEntries { get; set; }
    }
}
