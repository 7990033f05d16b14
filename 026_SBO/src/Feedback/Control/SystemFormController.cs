/*
 * Treats a form type as a system form exactly when it is an unsigned decimal number that fits in
 * Int32.
 */
using System;
using System.Globalization;

namespace SBO.Feedback.Control
{
	public static class SystemFormController
	{
		public static bool IsSystemForm(string formType)
		{
			int result;
			// NumberStyles.None rejects signs and spaces: "139" gives true, while "-139", " 139"
			// and null give false.
			return Int32.TryParse(formType, NumberStyles.None, CultureInfo.InvariantCulture, out result);
		}
	}
}
