/*
 * Turns a phone number into a tel: link, rewriting a leading 00 as + and any remaining leading 0
 * as +44.
 */
using System;

namespace Rank.Gardevex.Application.Core.Support
{
	public static class InternationalPhoneNumberMapper
	{
		public static string ToInternationalNumber(string number)
		{
			number = number.Replace ( " " , "" );

			if (number.StartsWith("00")) 
			{
				number = string.Format ("+{0}", number.Substring (2));
			}
				
			number = number.Replace ("(0)", "").Replace("++", "+").Replace("(", "").Replace(")", "");

			// Runs after "(0)" is removed, so "(0)20..." becomes "20..." and gets no +44.
			if (number.StartsWith ("0")) 
			{
				number = string.Format ("+44{0}", number.Substring (1));
			}

			return string.Format ("tel:{0}", number);
		}
	}
}
