/*
 * Describes one poker tournament from the schedule JSON, with its prizes and stages, plus
 * [JsonIgnore] display properties computed on each read. Most text getters turn a null field into
 * string.Empty, and their empty private setters discard assignments. DayOfWeek, Date,
 * DateFormatted and TimeFormatted are different: JSON never fills their backing fields, so they
 * read as empty or 0 until code sets them. The prize total reads listOfTournamentPrize directly,
 * so that list must be non-null.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Rank.API.Extended.Contracts
{
    public class Tournament
    {
        /// <summary>
        /// Kept out of JSON like its property, so it stays null until DayOfWeek is assigned.
        /// </summary>
        [JsonIgnore]
        private string dayOfWeek;

        /// <summary>
        /// Stays 0 until Date is assigned.
        /// </summary>
        [JsonIgnore]
        private int date;

        [JsonIgnore]
        private string dateFormatted;

        [JsonIgnore]
        private string timeFormatted;

        public int tournamentId { get; set; }
        public int siteId { get; set; }
        public int customerId { get; set; }
        public int startDateTime { get; set; }
        public string startYearMonth { get; set; }
        public int clock { get; set; }
        public int lengthDays { get; set; }
        public int status { get; set; }
        public string gameType { get; set; }
        public string startStack { get; set; }

        public bool reBuysAllowed { get; set; }
        public bool addOnsAllowed { get; set; }

        public string currencyName { get; set; }
        public string currencyCode { get; set; }

        public bool completed { get; set; }
        public int lastUpdated { get; set; }
        public string gameNameDisplay { get; set; }
        public string gameSummaryDisplay { get; set; }
        public int runners { get; set; }
        public string reBuysSummary { get; set; }

        public string addOnsSummary { get; set; }
        public string reEntriesSummary { get; set; }
        public bool multiFlight { get; set; }
        public float guarantee { get; set; }

        public Tournament()
        {

        }

        /// <summary>
        /// Plural only above 1: 1 gives "1 Day", 3 gives "3 Days", and 0 gives "0 Day".
        /// </summary>
        [JsonIgnore]
        public string LengthDaysFormatted {

            get
            {
                string day = "Day";

                if (lengthDays > 1)
                {
                    day = "Days";
                }

                return string.Format("{0} {1}", lengthDays, day);
            }
            // Assignments are ignored, so the text is always rebuilt from lengthDays.
            private set { }
        }



        [JsonIgnore]
        public string GetStartStack
        {
            get
            {
                // Null becomes string.Empty, while an empty string from JSON passes through
                // unchanged.
                if (startStack != null)
                    return startStack;
                else
                    return string.Empty;
            }
            private set
            {
            }
        }

        [JsonIgnore]
        public string GetReBuysSummary
        {
            get
            {
                if (reBuysSummary != null)
                    return reBuysSummary;
                else
                    return string.Empty;
            }
            private set
            {
            }
        }
        [JsonIgnore]
        public string GetAddonSummary
        {
            get
            {
                if (addOnsSummary != null)
                    return addOnsSummary;
                else
                    return string.Empty;
            }
            private set
            {
            }
        }
        /// <summary>
        /// 0 runners still shows "0", unlike the null-to-empty text helpers.
        /// </summary>
        [JsonIgnore]
        public string GetRunners
        {
            get
            {
                return runners.ToString();
            }
            private set
            {
            }
        }
        /// <summary>
        /// Follows completed, not status: false gives "Current Status - OPEN" and true gives
        /// "Current Status - CLOSED".
        /// </summary>
        [JsonIgnore]
        public string CurrentStatus
        {
            get
            {
                string statusText = "CLOSED";

                if (!completed)
                {
                    statusText = "OPEN";
                }

                return string.Format("{0} - {1}", "Current Status", statusText);
            }
            private set
            {
            }
        }

        /// <summary>
        /// A clock of 20 gives "20 Minutes"; the unit is fixed text.
        /// </summary>
        [JsonIgnore]
        public string ClockFormatted
        {
            get
            {
                return string.Format("{0} {1}", clock, "Minutes");
            }
            private set
            {
            }
        }

        /// <summary>
        /// Settable, unlike the computed helpers; it reads string.Empty until a value is stored.
        /// </summary>
        [JsonIgnore]
        public string DayOfWeek
        {
            get
            {
                if (dayOfWeek != null)
                    return dayOfWeek;
                else
                    return string.Empty;
            }

            set
            {
                dayOfWeek = value;
            }
        }

        [JsonIgnore]
        public int Date
        {
            get
            {
                return date;
            }

            set
            {
                date = value;
            }
        }

        [JsonIgnore]
        public string GetreEntriesSummary
        {
            get
            {
                if (reEntriesSummary != null)
                    return reEntriesSummary;
                else
                    return string.Empty;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Settable; it reads string.Empty until code stores a formatted date.
        /// </summary>
        [JsonIgnore]
        public string DateFormatted
        {
            get
            {
                if (dateFormatted != null)
                    return dateFormatted;
                else
                    return string.Empty;
            }

            set
            {
                dateFormatted = value;
            }
        }

        /// <summary>
        /// Settable; it reads string.Empty until code stores a formatted time.
        /// </summary>
        [JsonIgnore]
        public string TimeFormatted
        {
            get
            {
                if (timeFormatted != null)
                    return timeFormatted;
                else
                    return string.Empty;
            }

            set
            {
                timeFormatted = value;
            }
        }

        /// <summary>
        /// Null when the JSON has no such key, but GetTotalPrizeAmount needs it present.
        /// </summary>
        public List<TournamentPrize> listOfTournamentPrize { get; set; }

        public List<TournamentStage> listOfTournamentStage { get; set; }

        [JsonIgnore]
        public string GetTotalPrizeAmount
        {
            get
            {
                float totalPrize = 0f;

                // A null list throws here, while an empty list skips the loop and gives "Total
                // Prizes: £0".
                if (listOfTournamentPrize.Count > 0)
                {

                    foreach(TournamentPrize tP in listOfTournamentPrize)
                    {
                        // Float sum; for example, 100 and 50.5 give "Total Prizes: £150.5", with
                        // the number written using the current culture's decimal separator.
                        totalPrize += tP.prizeAmount;
                    }
                }

                return string.Format("Total Prizes: £{0}", totalPrize);
            }

            private set
            {
            }
        }

        [JsonIgnore]
        public string GetGuaranteeFormatted
        {
            get
            {
                // Exactly 0 shows "-"; otherwise 5000 gives "£5000", with no thousands separator.
                if (guarantee == 0f)
                    return "-";

                return string.Format("£{0}", guarantee);
            }

            private set
            {
            }
        }

        /// <summary>
        /// Null becomes string.Empty; GetTournamentSummary below follows the same rule for
        /// gameSummaryDisplay.
        /// </summary>
        [JsonIgnore]
        public string GetTournamentNameDisplay
        {
            get
            {
                if (gameNameDisplay != null)
                    return gameNameDisplay;
                else
                    return string.Empty;
            }
            private set
            {
            }
        }
        [JsonIgnore]
        public string GetTournamentSummary
        {
            get
            {
                if (gameSummaryDisplay != null)
                    return gameSummaryDisplay;
                else
                    return string.Empty;
            }
            private set
            {
            }
        }

        /// <summary>
        /// Returns an empty string when there is no summary; the cut point is searched for in the
        /// summary itself.
        /// </summary>
        [JsonIgnore]
        public string GetTournamentDetailSummary
        {
            get
            {
                if (gameSummaryDisplay == null) return string.Empty;

                char splitter = '£';

                int split = gameSummaryDisplay.LastIndexOf(splitter);

                if (split >= 0)
                {
                    // Keeps the last '£' and one character after it. For example, "Entry £5 Rebuy"
                    // has '£' at index 6 and becomes "Entry £5". Math.Min keeps the length in
                    // range when '£' is the final character.
                    return gameSummaryDisplay.Substring(0, Math.Min(split + 2, gameSummaryDisplay.Length));
                }
                else
                {
                    return gameSummaryDisplay;
                }
            }

            private set
            {
            }
        }

        public bool IsPrevious()
        {
            // Only status 5 counts as previous; every other value, including unknown ones, returns
            // false.
            bool isPrevious = false;

            if (status == 5)
                isPrevious = true;

            return isPrevious;
        }
    }
}
