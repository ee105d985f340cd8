/*
 * Converts a numeric service start time into a local date and display strings. SetDateTime has to
 * run first, because it fills EndDate, Date and Day, which GetFullDateFormat and GetTime then
 * read. StartDate stays at the 1970 UTC base from which every conversion starts.
 */
using System;
using System.Globalization;
using System.Text;

namespace Rank.API.Extended.Contracts
{
    /// <summary>
    /// Turns service timestamps into a local day and display time.
    /// </summary>
    public class DateTimeFormatter
    {
        public readonly long DATE_EPOCH_ADDITION = 978307200;

        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public string Day { get; set; }
        public int Date { get; set; }

        public DateTimeFormatter()
        {
            StartDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        /// <summary>
        /// Example: 0 becomes (0 + 978307200) * 1000 ms after 1970-01-01 UTC. Day, Date, EndDate
        /// and the text built from it all use local time.
        /// </summary>
        public void SetDateTime(long startDateTime)
        {
            // The input plus the fixed offset is taken as seconds and scaled to milliseconds for
            // AddMilliseconds.
            long epochTime = (startDateTime + DATE_EPOCH_ADDITION) * 1000;

            EndDate = StartDate.AddMilliseconds(epochTime).ToLocalTime();

            string dayName = EndDate.DayOfWeek.ToString();
            Date = EndDate.Day;

            FormatDayOfWeek(dayName);
        }

        private void FormatDayOfWeek(string day)
        {
            char[] dayLetters = day.ToCharArray();
            StringBuilder sb = new StringBuilder();
            
            // DayOfWeek.ToString() gives the English enum name, so Day is always its first three
            // letters whatever the culture; for example, Wednesday becomes Wed.
            sb.Append(dayLetters, 0, 3);
            
            Day = sb.ToString();
        }

        public string GetFullDateFormat()
        {
            // Unlike Day, the ddd and MMMM names here follow the current culture.
            return EndDate.ToString("ddd, dd MMMM yyyy");
        }

        private string FormatMonth(int month)
        {
            return new DateTimeFormatInfo().GetMonthName(month);
        }

        public string GetTime()
        {
            // hh is a 12-hour clock with a leading zero, and tt adds the current culture's AM/PM
            // designator.
            return EndDate.ToString("hh:mm tt");
        }

    }
}
