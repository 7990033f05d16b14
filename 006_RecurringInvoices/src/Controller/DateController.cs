/*
 * Turns date placeholders in invoice template text into concrete values and derives invoice dates.
 * Each Replace method builds a token table over a fixed offset range and substitutes every token.
 * AdvancedReplace evaluates DATE[...] expressions against the invoice date. Every token ends in
 * ']', so no token occurs inside another, and the order of substitution does not change the
 * result.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Elderix.Utilities;

namespace RecurringInvoices.Controller
{
	public static class DateController
	{
		/// <summary>
		/// With the flag set, a null alternativeInvoiceDate makes Value throw
		/// InvalidOperationException.
		/// </summary>
		public static DateTime GetInvoiceDate(bool useAlternativeInvoiceDate, DateTime date, DateTime? alternativeInvoiceDate)
		{
			DateTime invoiceDate;

			if (useAlternativeInvoiceDate)
			{
				invoiceDate = alternativeInvoiceDate.Value;
			}
			else
			{
				invoiceDate = date;
			}

			return invoiceDate;
		}

		/// <summary>
		/// Only February is clamped. Day 31 gives 29 February in 2024 and 28 February in 2023,
		/// while day 31 in April makes the DateTime constructor throw.
		/// </summary>
		public static DateTime ComputeInvoiceTemplateDateWithSpecialFebruaryCase(int day, int month, int year)
		{
			int dateToUse;

			if (month == Month.February && day > 28)
			{
				dateToUse = DateTime.IsLeapYear(year) ? 29 : 28;
			}
			else
			{
				dateToUse = day;
			}

			return new DateTime(year, month, dateToUse);
		}

		/// <summary>
		/// Token [Month+n] maps to initialValue+n, folded into 1-12 and written as the current
		/// culture's full month name. For example, initialValue 11 with [Month+3] gives 14, which
		/// folds to 2, so February.
		/// </summary>
		public static String MonthReplace(String subjectString, int initialValue)
		{
			Dictionary<String, int> toBeReplaced = new Dictionary<String, int>();

			for (int i = -12; i <= 12; i++)
			{
				int variableValue = i + initialValue;
				if (i < 0)
				{
					toBeReplaced.Add("[Month" + i + "]", variableValue);
				}
				else if (i > 0)
				{
					toBeReplaced.Add("[Month+" + i + "]", i + initialValue);
				}
				else
				{
					toBeReplaced.Add("[Month]", initialValue);
				}
			}

			foreach (String templateFormat in toBeReplaced.Keys)
			{
				int monthForOffset = toBeReplaced[templateFormat];

				// Folding accepts any initialValue, so -3 becomes 9.
				while (monthForOffset < 1)
				{
					monthForOffset += 12;
				}

				while (monthForOffset > 12)
				{
					monthForOffset -= 12;
				}

				DateTime dateForOffset = new DateTime(DateTime.Now.Year, monthForOffset, 1);

				String replaceWith = dateForOffset.ToString("MMMM");

				subjectString = subjectString.Replace(templateFormat, StringHelper.ToFirstCase(replaceWith));
			}

			return subjectString;
		}

		internal struct Month
		{
			internal const int February = 2;
		}

		/// <summary>
		/// Folding also moves the year, but it starts from today's year, not the invoice's. With
		/// initialValue 1, [DaysInMonth-1] gives December of last year (31), and [DaysInMonth+1]
		/// gives 28 or 29 depending on the current year.
		/// </summary>
		internal static String DaysInMonthReplace(String subjectString, int initialValue)
		{
			Dictionary<String, int> toBeReplaced = new Dictionary<String, int>();

			for (int i = -12; i <= 12; i++)
			{
				int variableValue = i + initialValue;
				if (i < 0)
				{
					toBeReplaced.Add("[DaysInMonth" + i + "]", variableValue);
				}
				else if (i > 0)
				{
					toBeReplaced.Add("[DaysInMonth+" + i + "]", i + initialValue);
				}
				else
				{
					toBeReplaced.Add("[DaysInMonth]", initialValue);
				}
			}

			foreach (String templateFormat in toBeReplaced.Keys)
			{
				int monthForOffset = toBeReplaced[templateFormat];

				int yearToUseHere = DateTime.Now.Year;

				while (monthForOffset < 1)
				{
					monthForOffset += 12;
					yearToUseHere -= 1;
				}

				while (monthForOffset > 12)
				{
					monthForOffset -= 12;
					yearToUseHere += 1;
				}

				DateTime dateForOffset = new DateTime(yearToUseHere, monthForOffset, 1);

				int days = CultureInfo.InvariantCulture.Calendar.GetDaysInMonth(dateForOffset.Year, monthForOffset);

				subjectString = subjectString.Replace(templateFormat, days.ToString());
			}

			return subjectString;
		}

		/// <summary>
		/// Only the day of the month is written. Invoice date 30 January with [Day+3] gives 2
		/// February, so "2".
		/// </summary>
		internal static String DayReplace(String subjectString, DateTime invoiceDate)
		{
			Dictionary<String, int> toBeReplaced = new Dictionary<String, int>();

			for (int i = -50; i <= 50; i++)
			{
				if (i < 0)
				{
					toBeReplaced.Add("[Day" + i + "]", i);
				}
				else if (i > 0)
				{
					toBeReplaced.Add("[Day+" + i + "]", i);
				}
				else
				{
					toBeReplaced.Add("[Day]", i);
				}
			}

			foreach (String templateFormat in toBeReplaced.Keys)
			{
				int dayOffset = toBeReplaced[templateFormat];

				DateTime dateForOffset = invoiceDate.AddDays(dayOffset);

				subjectString = subjectString.Replace(templateFormat, dateForOffset.Day.ToString());
			}

			return subjectString;
		}

		/// <summary>
		/// Offsets reach +/-50, so initialValue 2024 with [Year-1] gives 2023.
		/// </summary>
		internal static String YearReplace(String subjectString, int initialValue)
		{
			Dictionary<String, int> toBeReplaced = new Dictionary<String, int>();

			for (int i = -50; i <= 50; i++)
			{
				int variableValue = i + initialValue;
				if (i < 0)
				{
					toBeReplaced.Add("[Year" + i + "]", variableValue);
				}
				else if (i > 0)
				{
					toBeReplaced.Add("[Year+" + i + "]", i + initialValue);
				}
				else
				{
					toBeReplaced.Add("[Year]", initialValue);
				}
			}

			foreach (String templateFormat in toBeReplaced.Keys)
			{
				int yearForOffset = toBeReplaced[templateFormat];

				subjectString = subjectString.Replace(templateFormat, yearForOffset.ToString());
			}

			return subjectString;
		}

		/// <summary>
		/// Shifts years, then months, then days, and each number allows one leading sign.
		/// DATE[0.1.-1.dd-MM-yyyy] on 31 January 2024 clamps to 29 February and then gives
		/// 28-02-2024.
		/// </summary>
		public static String AdvancedReplace(String var, DateTime invoiceDate)
		{
			try
			{
				Regex r = new Regex(@"DATE\[(?<year>.[0-9]*)\.(?<month>.[0-9]*)\.(?<day>.[0-9]*).(?<format>.[a-zA-Z0-9_\-. /]*)\]");

				MatchCollection m = r.Matches(var);

				if (m.Count > 0)
				{
					for (int i = 0; i < m.Count; i++)
					{
						Match regexMatch = m[i];

						String replaceString = regexMatch.Value;

						int day = Convert.ToInt32(regexMatch.Groups["day"].Value);
						int month = Convert.ToInt32(regexMatch.Groups["month"].Value);
						int year = Convert.ToInt32(regexMatch.Groups["year"].Value);

						String format = regexMatch.Groups["format"].Value;

						DateTime returnDateTime = invoiceDate;

						returnDateTime = returnDateTime.AddYears(year).AddMonths(month).AddDays(day);

						var = var.Replace(replaceString, returnDateTime.ToString(format));
					}
				}
			}
			catch
			{
				// A failed conversion or format returns the text with earlier matches already
				// replaced and later ones untouched.
				return var;
			}

			return var;
		}

		/// <summary>
		/// February uses a fixed range regardless of year. Other months use DateTime.DaysInMonth,
		/// which throws for a month outside 1-12.
		/// </summary>
		public static Boolean IsDateOutOutOfBounds(Int32 day, Int32 month, Int32 year)
		{
			// Februar simple check
			if (month == 2)
			{
				if (day <= 0 || 30 < day)
				{
					return true;
				}

				return false;
			}

			if (day <= 0 || DateTime.DaysInMonth(year, month) < day)
			{
				return true;
			}

			return false;
		}
	}
}
