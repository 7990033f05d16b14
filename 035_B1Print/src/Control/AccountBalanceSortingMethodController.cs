/*
 * Builds the option list for choosing how an account balance is sorted, pairing each enum member's
 * numeric value, written as a string, with its translated label.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using B1Print.Model;

namespace B1Print.Control
{
	public static class AccountBalanceSortingMethodController
	{
		public static Dictionary<string, string> GetAsValidValues()
		{
			// A new dictionary is built on each call. The keys are the enum members' numbers in
			// digit form, formatted with the invariant culture so they never vary with the user's
			// locale settings.
			return new Dictionary<string, string>
			{
				{ Convert.ToInt32(AccountBalanceSortingMethod.ByBalanceAsc).ToString(CultureInfo.InvariantCulture), LRF.Translation.ByBalanceAsc },
				{ Convert.ToInt32(AccountBalanceSortingMethod.ByBalanceDesc).ToString(CultureInfo.InvariantCulture), LRF.Translation.ByBalanceDesc },
				{ Convert.ToInt32(AccountBalanceSortingMethod.ByCardCodeAsc).ToString(CultureInfo.InvariantCulture), LRF.Translation.ByCardCodeAsc },
				{ Convert.ToInt32(AccountBalanceSortingMethod.ByCardCodeDesc).ToString(CultureInfo.InvariantCulture), LRF.Translation.ByCardCodeDesc },
				{ Convert.ToInt32(AccountBalanceSortingMethod.ByCardNameAsc).ToString(CultureInfo.InvariantCulture), LRF.Translation.ByCardNameAsc },
				{ Convert.ToInt32(AccountBalanceSortingMethod.ByCardNameDesc).ToString(CultureInfo.InvariantCulture), LRF.Translation.ByCardNameDesc },
			};
		}
	}
}
