/*
 * Supplies the aging-basis options for account balances: a translated selection list keyed by each
 * method's numeric value, and the fixed text a Crystal report expects for each method.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using B1Print.IXVONIX;
using B1Print.Model;

namespace B1Print.Control
{
	public static class AgeByController
	{
		public static Dictionary<string, string> GetAsValidValues()
		{
			return new Dictionary<string, string>
			{
				{ Convert.ToInt32(AccountBalanceAgeMethod.Due).ToString(CultureInfo.InvariantCulture), Translation.DueDate },
				{ Convert.ToInt32(AccountBalanceAgeMethod.Posting).ToString(CultureInfo.InvariantCulture), Translation.PostingDate },
				{ Convert.ToInt32(AccountBalanceAgeMethod.Document).ToString(CultureInfo.InvariantCulture), Translation.DocumentDate },
			};
		}

		public static string GetCrystalValue(AccountBalanceAgeMethod method)
		{
			// Any value outside the three named members, such as an integer cast to the enum,
			// throws ArgumentOutOfRangeException instead of yielding a default text.
			switch (method)
			{
				case AccountBalanceAgeMethod.Posting:
					return "Posting";
				case AccountBalanceAgeMethod.Due:
					return "Due";
				case AccountBalanceAgeMethod.Document:
					return "Document";

				default:
					throw new ArgumentOutOfRangeException(nameof(method));
			}
		}
	}
}
