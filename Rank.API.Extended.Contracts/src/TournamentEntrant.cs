/*
 * One tournament entrant as the entrant calls return it, with seat, chip and elimination details.
 * Table and seat are nullable ints, so an absent or null value in JSON stays distinct from 0. The
 * [JsonIgnore] getters turn those nulls, and a null player name, into string.Empty for display,
 * while chip count always prints a number.
 */
using System;
using Newtonsoft.Json;

namespace Rank.API.Extended.Contracts
{
    public class TournamentEntrant
    {

        public TournamentEntrant()
        {

        }

        public TournamentPrizeTextInfo TextInfo { get; set; }


        public int tournamentId { get; set; }
        public int siteId { get; set; }
        public int entryId { get; set; }
        public int stageId { get; set; }
        public int playerId { get; set; }
        public string playerName { get; set; }
        public int entrySiteId { get; set; }
        public int typeId { get; set; }
        public bool reEntry { get; set; }
        public string entryMode { get; set; }
        public string entryStatus { get; set; }
        /// <summary>
        /// entryTime is a plain DateTime, so unlike eliminatedDateTime it cannot hold null.
        /// </summary>
        public DateTime entryTime { get; set; }

        public int? tableNumber { get; set; }
        public int? seatNumber { get; set; }
        public int chipCount { get; set; }
        public int addOnPurchased { get; set; }
        public int reBuysPurchased { get; set; }
        public int scalpsCollected { get; set; }

        public DateTime? eliminatedDateTime { get; set; }


        [JsonIgnore]
        public string GetPlayerName {
            get
            {
                if (playerName != null)
                    return playerName;
                else
                    return string.Empty;
            }
            // Assignments are ignored, so the text comes from playerName.
            private set { }
        }
        /// <summary>
        /// A set value prints as digits, so 7 gives "7", while null gives string.Empty.
        /// </summary>
        [JsonIgnore]
        public string GetTableNumber
        {
            get
            {
                if (tableNumber != null)
                    return tableNumber.ToString();
                else
                    return string.Empty;
            }
            private set { }
        }
        [JsonIgnore]
        public string GetSeatNumber
        {
            get
            {
                if (seatNumber != null)
                    return seatNumber.ToString();
                else
                    return string.Empty;
            }
            private set { }
        }
        /// <summary>
        /// Always a number, so 0 chips shows "0".
        /// </summary>
        [JsonIgnore]
        public string GetChipCount
        {
            get
            {
                return chipCount.ToString();

            }
            private set { }
        }
    }
}
