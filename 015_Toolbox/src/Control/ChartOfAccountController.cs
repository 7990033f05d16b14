/*
 * Reads every row of the OACT account table and turns each one into an Account, keeping the
 * query's Levels-then-GrpLine order. When a segmented chart of accounts is requested, the code
 * shown for each account is rebuilt from the ten segment columns. The SQL joins the segments with
 * a placeholder keyword, and C# then swaps that keyword for the company's separator from OADM and
 * trims the trailing separators. If every segment is empty, the plain AcctCode is used instead.
 */
using System.Collections.Generic;

using Elderix.Utilities;

using SBO.DataAccess;

using Toolbox.Model;

namespace Toolbox.Control
{
    static class ChartOfAccountController
    {
        /// <summary>
        /// Pass true to get segment-built account codes, or false to get the raw AcctCode of each
        /// row.
        /// </summary>
        public static IEnumerable<Account> GetAccounts(bool segmentedCoA)
        {
            List<Account> toReturn = new List<Account>();

            SqlBuilder builder = new SqlBuilder();
            builder.AppendFormat("SELECT ");
            // The single OADM separator is repeated on every row by this subquery, but only the
            // first row's value is read.
            builder.AppendFormat("(SELECT TOP 1 ActSep FROM OADM) AS ActSep,");
            // ISNULL keeps a missing segment from turning the whole concatenation into NULL, so
            // unused segments add only an empty string plus the placeholder.
            builder.AppendFormat("ISNULL(Segment_0,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_1,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_2,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_3,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_4,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_5,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_6,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_7,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_8,'')+'{0}'+",
                                 StringHelper.AccountSeperatorKeyword);
            builder.AppendFormat("ISNULL(Segment_9,'') AS AccountSegmented,");
            builder.AppendFormat("AcctCode, ");
            builder.AppendFormat("AcctName, ");
            builder.AppendFormat("Postable, ");
            builder.AppendFormat("FatherNum, ");
            builder.AppendFormat("ActCurr, ");
            builder.AppendFormat("OverCode, ");
            builder.AppendFormat("Project,");
            builder.AppendFormat("DfltVat, ");
            builder.AppendFormat("LocManTran, ");
            builder.AppendFormat("Finanse, ");
            builder.AppendFormat("ActType ");
            builder.AppendFormat("FROM OACT ");
            // Lower levels come first, then group line, and the returned list keeps this order.
            builder.AppendFormat("ORDER BY Levels, GrpLine");

            IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(builder.ToString());
            try
            {
                // Filled from the first row that needs it and reused for all later rows.
                string actSeperator = null;
                foreach (var row in reader.Rows)
                {
                    string acctCode;
                    string name = row.GetValueAsString("AcctName");
                    // Accounts with Postable 'N' are marked as header (title) accounts.
                    bool header = (row.GetValueAsString("Postable") == "N");
                    string fatherNum = row.GetValueAsString("FatherNum");
                    string currency = row.GetValueAsString("ActCurr");
                    string overCode = row.GetValueAsString("OverCode");
                    string project = row.GetValueAsString("Project");
                    string defaultVATgroup = row.GetValueAsString("DfltVat");
                    bool localManTran = (row.GetValueAsString("LocManTran") == "Y");
                    bool finanse = (row.GetValueAsString("Finanse") == "Y");
                    string actType = row.GetValueAsString("ActType");

                    if (segmentedCoA)
                    {
                        if (actSeperator == null)
                            actSeperator = row.GetValueAsString("ActSep");

                        // Example with separator '-': segments '100' and '20' with the rest NULL
                        // give '100{K}20{K}{K}...', which becomes '100-20--------' after Replace
                        // and '100-20' after TrimEnd. TrimEnd removes trailing characters that
                        // appear in the separator string.
                        acctCode = row.GetValueAsString("AccountSegmented").Replace(StringHelper.AccountSeperatorKeyword, actSeperator).TrimEnd(actSeperator.ToCharArray());

                        // When all ten segments are empty, the trimmed result is empty, so the
                        // code falls back to AcctCode.
                        if(string.IsNullOrEmpty(acctCode))
                        {
                            acctCode = row.GetValueAsString("AcctCode");
                        }
                    }
                    else
                    {
                        acctCode = row.GetValueAsString("AcctCode");
                    }

                    toReturn.Add(new Account(acctCode, name, header, fatherNum, currency, overCode,
                        project, defaultVATgroup, finanse, localManTran, actType));
                }
            }
            finally
            {
                // Closes the reader even when building an Account throws.
                reader.Close();
            }

            return toReturn;
        }
    }
}
