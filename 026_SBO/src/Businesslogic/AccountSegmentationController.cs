/*
 * Builds a GL account's segmented display string from its account code. One query reads the
 * company separator from OADM and joins the account's ten OACT segments with a placeholder
 * keyword. The placeholder is then replaced with the separator, or with nothing, and trailing
 * separator characters are trimmed. An account whose segments are all empty yields its plain code,
 * and an unknown code yields an empty string.
 */
using System;
using System.Text;
using System.Runtime.CompilerServices;
using SBO.DataAccess;

namespace SBO.Businesslogic
{
    public static class AccountSegmentationController
    {
		/// <summary>
		/// Placeholder joined between segments in SQL and replaced after reading; any occurrence
		/// inside segment data would be replaced too.
		/// </summary>
		private const string Core_Keyword_AccountSeperator = "_ELDERIX_ACCOUNT_SEPERATOR_KEYWORD_";

		/// <summary>
		/// Builds a GL account string with configured seperator from an GL account code
		/// </summary>
		/// <param name="accountCode">GL account code</param>
		/// <param name="addSeperator">True, if seperator should be added between segments (eg. "0.1.")</param>
		/// <returns>GL account code in segment format</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetAccountSegmentsByCode(string accountCode, bool addSeperator)
		{
			var sql = new StringBuilder();
			sql.AppendFormat(" SELECT ");
			sql.AppendFormat(" (SELECT TOP 1 ActSep FROM OADM) AS ActSep,");
			// ISNULL turns a missing segment into '' so the concatenation does not become NULL.
			// Segments "0", "1" and eight NULLs give "0" + K + "1" + K + K + ... with nine
			// keywords in all.
			sql.AppendFormat(" ISNULL(Segment_0,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_1,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_2,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_3,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_4,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_5,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_6,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_7,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_8,'')+'{0}'+", Core_Keyword_AccountSeperator);
			sql.AppendFormat(" ISNULL(Segment_9,'') AS Account");
			sql.AppendFormat(" FROM OACT ");
			// The code is bound as a parameter, not formatted into the SQL text.
			sql.AppendFormat(" WHERE AcctCode = @Code");

			var dataLayerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();
			var cmd = new DataLayerCommand(sql.ToString());
			cmd.AddParameter("@Code", accountCode);

			using (var rs = dataLayerInstance.GetRecord(cmd, QueryParsingOptions.None))
			{
				if (rs.HasRow)
				{
					// The subquery yields the first OADM separator on every row, so it is read
					// alongside the account.
					var seperator = rs.GetValueAsString("ActSep");
					var accountSegments = rs.GetValueAsString("Account");

					string retval;

					// With separator "." the example gives "0.1........", and TrimEnd drops the
					// trailing dots to leave "0.1". Without separators it gives "01", and trailing
					// characters that occur in the separator are still trimmed from the last
					// segment.
					if (addSeperator == true)
						retval = accountSegments.Replace(Core_Keyword_AccountSeperator, seperator).TrimEnd(seperator.ToCharArray());
					else
						retval = accountSegments.Replace(Core_Keyword_AccountSeperator, string.Empty).TrimEnd(seperator.ToCharArray());

					// If every segment was empty, retval is empty and the caller gets its own
					// accountCode back.
					if (!String.IsNullOrEmpty(retval))
						return retval;

					return accountCode;
				}
			}

			// Reached only when no OACT row matches the code.
			return string.Empty;
		}
    }
}
