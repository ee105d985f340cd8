/*
 * Describes one cash game table from the poker schedule JSON, including lists of active and
 * waiting players. The [JsonIgnore] properties are display helpers recomputed on every read. The
 * name and title getters turn null or empty text into string.Empty, and the count properties
 * format the sizes of the two player lists. Their empty private setters throw away any assigned
 * value. The count helpers read both lists directly, so both lists must be non-null before these
 * helpers are shown.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rank.API.Extended.Contracts
{
    public class CashGame 
    {
        public int cashGameId { get; set; }

        public int siteId { get; set; }

        public int customerId { get; set; }

        public int status { get; set; }

        public int tableNumber { get; set; }

        public string gameName { get; set; }

        public string gameFriendlyName { get; set; }

        public float smallBlind { get; set; }

        public float bigBlind { get; set; }

        public int chargeType { get; set; }

        public float rakePercentage { get; set; }

        public int startDateTime { get; set; }

        public string chargeTypeDisplay { get; set; }

        public string gameTitleDisplay { get; set; }

        public string gameNameDisplay { get; set; }

        public List<CashGamePlayerActive> listOfCashGameActivePlayer { get; set; }

        public List<CashGamePlayerWaiting> listOfCashGameWaitingPlayer { get; set; }

        /// <summary>
        /// Null and empty both come back as string.Empty, so a binding never receives null.
        /// </summary>
        [JsonIgnore]
        public string GetGameNameDisplay
        {
            get
            {
                if (string.IsNullOrEmpty(gameNameDisplay))
                    return string.Empty;
                else
                    return gameNameDisplay;
            }
        }

        [JsonIgnore]
        public string GetGameTitleDisplay
        {
            get
            {
                if (string.IsNullOrEmpty(gameTitleDisplay))
                    return string.Empty;
                else
                    return gameTitleDisplay;
            }
        }

        [JsonIgnore]
        public int GetTableNumber
        {
            get
            {
                return tableNumber;
            }
        }
        
        /// <summary>
        /// Adds the two list sizes; for example, 4 active and 2 waiting players give "Players: 6".
        /// </summary>
        [JsonIgnore]
        public string TotalNumberOfPlayersFormatted {
            get
            {
                int totalPlayers = listOfCashGameActivePlayer.Count + listOfCashGameWaitingPlayer.Count;

                return string.Format("Players: {0}", totalPlayers);
            }
            // Assignments are ignored, so the text always comes from the current lists.
            private set { }
        }

        [JsonIgnore]
        public string WaitingPlayersCountFormatted
        {
            get
            {
                return string.Format("Waiting: {0}", listOfCashGameWaitingPlayer.Count);
            }
            private set { }
        }

        [JsonIgnore]
        public string ActivePlayersCountFormatted
        {
            get
            {
                return string.Format("Active: {0}", listOfCashGameActivePlayer.Count);
            }
            private set { }
        }

    }


}
