/*
 * Turns a year-month string into "MonthName Year" text. The first four characters become Year, and
 * the next two, parsed as a number, choose Month. Year and Month are stored on the instance and
 * overwritten by each call.
 */
using System;
using System.Globalization;
using System.Text;

namespace Rank.API.Extended.Contracts
{
    public class YearMonthFormatter
    {
        public YearMonthFormatter()
        {

        }

        public string Year { get; set; }
        public string Month { get; set; }


        public string GetYearAndMonth(string yearMonth)
        {
            // Null or empty input returns string.Empty before any parsing.
            if (string.IsNullOrEmpty(yearMonth))
                return string.Empty;

            SplitStringToCharArray(yearMonth);

            // Year always has four characters by this point, so this check fires when the month
            // name is empty, which GetMonthName returns for 13.
            if (string.IsNullOrEmpty(Year) || string.IsNullOrEmpty(Month))
            {
                throw new Exception("Year or Month null, can't return");
            }

            return string.Format("{0} {1}", Month, Year);
        }


        private void SplitStringToCharArray(string yearMonth)
        {
            char[] yearMonthArray = yearMonth.ToCharArray();
            BuildYearString(yearMonthArray);
            BuildMonthString(yearMonthArray);
        }

        private void BuildYearString(char[] charArray)
        {
            StringBuilder sb = new StringBuilder();

            // Input shorter than four characters throws ArgumentOutOfRangeException here.
            sb.Append(charArray, 0, 4);

            Year = sb.ToString();
        }

        private void BuildMonthString(char[] charArray)
        {
            StringBuilder sb = new StringBuilder();

            // Needs at least six characters; anything after the sixth is ignored.
            sb.Append(charArray, 4, 2);

            FormatMonth(sb.ToString());
        }

        private void FormatMonth(string monthText)
        {
            // A new DateTimeFormatInfo uses the invariant culture, so month names are always
            // English whatever the current culture.
            DateTimeFormatInfo dateTimeFormat = new DateTimeFormatInfo();

            // Non-digit text throws FormatException, and "00" gives 0, which GetMonthName rejects
            // with ArgumentOutOfRangeException.
            int month = Convert.ToInt32(monthText);

            Month = dateTimeFormat.GetMonthName(month);
        }




    }
}
