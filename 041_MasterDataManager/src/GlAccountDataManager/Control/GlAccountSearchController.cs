/*
 * Finds the postable G/L accounts beneath a chosen account, or beneath every root account when
 * none is given, and returns them as grid rows. Each row has the raw code, a separator-formatted
 * code and a name. One path does the tree walk in a single recursive SQL query. The other loads
 * flat account lists and walks the tree in memory through Find and the nested Account class. Both
 * paths build the formatted number the same way: they join the ten segments with a marker string,
 * replace the marker with the company separator, and trim separators off the end.
 */
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using MasterDataManager.GlAccountDataManager.Model;
using SBO.DataAccess;

namespace MasterDataManager.GlAccountDataManager.Control
{
    public static class GlAccountSearchController
    {
        /// <summary>
        /// Marker placed between segment columns in SQL and later replaced by the company's ActSep
        /// value; it must not occur inside real segment text.
        /// </summary>
        private const string AccountSeperatorKeyword = "_ELDERIX_ACCOUNT_SEPERATOR_KEYWORD_";

        /// <summary>
        /// The condition must be a SQL fragment that starts with WHERE, because it is appended as
        /// raw text and followed directly by an AND clause.
        /// </summary>
        public static List<GlAccountGridObject> SearchGlAccountsByLevel(string targetLevel, string condition)
        {
            if (string.IsNullOrEmpty(condition) == true)
            {
                // A no-op WHERE keeps the following "AND ..." line syntactically valid when the
                // caller gives no filter.
                condition = "WHERE 1=1";
            }

            var sq = new SqlBuilder();
            sq.AppendFormat("WITH AccountCte AS");
            sq.AppendFormat("(");       
            sq.AppendFormat("SELECT");
            sq.AppendFormat("T0.AcctCode,");
            sq.AppendFormat("T0.AcctName,");
            sq.AppendFormat("T0.Postable,");
            sq.AppendFormat("1 AS LevelFromToFind");
            sq.AppendFormat("FROM OACT T0");
            sq.AppendFormat("LEFT OUTER JOIN OACT T1 ON T0.FatherNum=T1.AcctCode");
            // Anchor rows are the target account itself, or every root account when @LevelAccount
            // is NULL; LevelFromToFind starts at 1 for them.
            sq.AppendFormat("WHERE (T0.AcctCode=@LevelAccount OR (@LevelAccount IS NULL AND T0.FatherNum IS NULL))");
            sq.AppendFormat("UNION ALL");
            sq.AppendFormat("SELECT");
            sq.AppendFormat("TS1.AcctCode, ");       
            sq.AppendFormat("TS1.AcctName,");
            sq.AppendFormat("TS1.Postable, ");
            sq.AppendFormat("TS0.LevelFromToFind+1");
            sq.AppendFormat("FROM AccountCte TS0");
            sq.AppendFormat("INNER JOIN OACT TS1 ON TS0.AcctCode=TS1.FatherNum");
            // At depth 1 the children's FatherNum equals the target, and deeper rows pass through
            // LevelFromToFind>1, so the recursion takes in every descendant of the anchor rows.
            sq.AppendFormat("WHERE (TS1.FatherNum=@LevelAccount OR @LevelAccount IS NULL OR TS0.LevelFromToFind>1)");
            sq.AppendFormat(")");

            sq.AppendFormat("SELECT");
            sq.AppendFormat("OACT.AcctCode,");
            // ActSep is read from the first OADM row and repeated on every result row, so each row
            // can be formatted on its own.
            sq.AppendFormat("(SELECT TOP 1 ActSep FROM OADM) AS ActSep,");
            sq.AppendFormat("ISNULL(Segment_0,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_1,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_2,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_3,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_4,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_5,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_6,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_7,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_8,'')+'{0}'+", AccountSeperatorKeyword);
            sq.AppendFormat("ISNULL(Segment_9,'') AS AccountSegmented,");
            sq.AppendFormat("OACT.AcctName");
            sq.AppendFormat("FROM OACT");
            // The caller's filter applies only to the outer OACT select, not to the recursive tree
            // walk.
            sq.AppendFormat(condition);
            // Only postable accounts in the found subtree are returned; non-postable ones serve
            // just as links in the walk.
            sq.AppendFormat("AND OACT.AcctCode IN (SELECT AcctCode FROM AccountCte WHERE Postable = 'Y')");

            IDataLayerCommand cmd = new DataLayerCommand(sq.ToString());
            cmd.AddParameter("@LevelAccount", targetLevel);
            var grid = new List<GlAccountGridObject>();

            using (var r = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(cmd))
            {
                foreach (var row in r.Rows)
                {
                    var accountNumber = row.GetValueAsString("AcctCode");
                    var actSep = row.GetValueAsString("ActSep");
                    // Example with ActSep "-", Segment_0 "100", Segment_1 "01" and the rest empty:
                    // markers become "100-01--------", and TrimEnd drops the trailing separators
                    // to give "100-01".
                    var accountNumberFormatted = row.GetValueAsString("AccountSegmented").Replace(AccountSeperatorKeyword, actSep).TrimEnd(actSep.ToCharArray());

                    // When every segment is empty, only separators remain and trimming leaves "",
                    // so the plain account code is shown instead.
                    if (string.IsNullOrEmpty(accountNumberFormatted))
                    {
                        accountNumberFormatted = accountNumber;
                    }

                    grid.Add(new GlAccountGridObject(accountNumber, accountNumberFormatted, row.GetValueAsString("AcctName")));
                }
            }

            return grid;
        }

        /// <summary>
        /// This is a copy of SearchGlAccountsByLevel, but this one works with HANA
        /// 
        /// The advantage of doing this different way is equal database engine query,
        /// we need postable true to be showed in the grid and all the other records in
        /// order to build the structure.
        /// </summary>
        public static List<GlAccountGridObject> SearchGlAccountsByLevelForHana(string targetLevel, string condition)
        {
            // Non-postable accounts are loaded without the caller's filter so the full tree
            // structure is available; only the postable ones are filtered by the condition.
            var accounts = new List<Account>();
            accounts.AddRange(GetAccountsForHana(false, null));
            accounts.AddRange(GetAccountsForHana(true, condition));

            // An unknown targetLevel, or a postable target excluded by the condition, leaves this
            // null, and the result is then empty unless targetLevel is itself null.
            var sinchronizationAccount = accounts.FirstOrDefault(x => x.Code == targetLevel);

            var result = new List<Account>();
            if (sinchronizationAccount != null)
            {
                Find(sinchronizationAccount, accounts, result);
            }
            else if (targetLevel == null)
            {
                // With no target, every account without a father is a root, and all their subtrees
                // are collected into one list.
                foreach (var root in accounts.Where(x => string.IsNullOrEmpty(x.Father)).ToList())
                {
                    Find(root, accounts, result);
                }
            }

            // The walk collects non-postable links too; they are dropped here to match the SQL
            // version's Postable = 'Y' filter.
            result = result.Where(x => x.Postable).ToList();

            return result.Select(x => new GlAccountGridObject(x.Code, x.CodeFormatted, x.Name)).ToList();
        }

        /// <summary>
        /// Returns accounts of one postability with their father and level, formatted the same way
        /// as in the SQL version.
        /// </summary>
        private static List<Account> GetAccountsForHana(bool postable, string condition)
        {
            var sq = new SqlBuilder();
            sq.AppendFormat(" SELECT");
            sq.AppendFormat("\"OACT\".\"AcctCode\",");
            sq.AppendFormat("(SELECT TOP 1 \"ActSep\" FROM \"OADM\") AS ActSep,");
            sq.AppendFormat("IFNULL(\"Segment_0\",'') || '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_1\",'')|| '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_2\",'') || '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_3\",'') || '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_4\",'') || '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_5\",'') || '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_6\",'') || '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_7\",'') || '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_8\",'') || '{0}' ||", AccountSeperatorKeyword);
            sq.AppendFormat("IFNULL(\"Segment_9\",'') AS AccountSegmented,");
            sq.AppendFormat("\"OACT\".\"AcctName\",");
            sq.AppendFormat("\"OACT\".\"FatherNum\",");
            sq.AppendFormat("\"OACT\".\"Levels\"");
            sq.AppendFormat("FROM \"OACT\"");

            if (string.IsNullOrEmpty(condition))
            {
                condition = "WHERE 1=1";
            }

            sq.AppendFormat(condition);
            // The postable flag is written into the SQL as the literal 'Y' or 'N'.
            sq.AppendFormat("AND \"OACT\".\"Postable\" = '{0}'", postable ? "Y" : "N");

            var result = new List<Account>();

            // The SQL text is passed directly with the GeneralCommand parsing option rather than
            // as a DataLayerCommand, and no parameters are bound.
            using (var r = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sq.ToString(), SBO.QueryParsingOptions.GeneralCommand))
            {
                foreach (var row in r.Rows)
                {
                    var accountNumber = row.GetValueAsString("AcctCode");
                    var accountNumberFormatted = row.GetValueAsString("AccountSegmented");
                    var accountName = row.GetValueAsString("AcctName");
                    var actSep = row.GetValueAsString("ActSep");

                    var value = accountNumberFormatted.Replace(AccountSeperatorKeyword, actSep).TrimEnd(actSep.ToCharArray());

                    var fatherNum = row.GetValueAsString("FatherNum");
                    var levels = row.GetValueAsInteger("Levels");

                    if (string.IsNullOrEmpty(value))
                    {
                        value = accountNumber;
                    }

                    result.Add(new Account(accountNumber, value, accountName, fatherNum, levels, postable));
                }
            }

            return result;
        }

        /// <summary>
        /// Depth-first walk that appends top and all its descendants to result, matching children
        /// by Father == Code; it returns the same list it was given.
        /// </summary>
        internal static List<Account> Find(Account top, List<Account> all, List<Account> result)
        {
            // This linear check adds top only if it is not yet present; a child added by AddRange
            // in the parent call is not added again when its own recursion starts.
            if (result.All(x => x.Code != top.Code))
            {
                result.Add(top);
            }

            var down = all.Where(x => x.Father == top.Code).ToList();
            // Direct children are appended before their own subtrees, so a parent's children
            // appear together, followed by each child's descendants in turn.
            result.AddRange(down);

            foreach (var node in down)
            {
                Find(node, all, result);
            }

            return result;
        }

        /// <summary>
        /// This class is needed in order to build from the data the level
        /// via recurtion and object relationships we could not use the dataset
        /// </summary>
        internal class Account
        {
            public string Code { get; private set; }
            public string CodeFormatted { get; private set; }
            public string Name { get; private set; }
            public string Father { get; private set; }
            public int Level { get; set; }
            public bool Postable { get; set; }

            public Account(string code, string codeFormatted, string name, string father, int level, bool postable)
            {
                Code = code;
                CodeFormatted = codeFormatted;
                Name = name;
                Father = father;
                Level = level;
                Postable = postable;
            }

            public override string ToString()
            {
                return string.Format("Account: {0} - Name: {1} - Father: {2}", Code, Name, Father);
            }
        }
    }
}
