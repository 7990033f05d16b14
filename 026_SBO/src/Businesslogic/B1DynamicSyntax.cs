/*
 * Expands the placeholder syntax used in configurable text. It finds item tokens written as
 * $[$item.col.type] or $[$item.col.type.row] and datasource tokens written as $[table.field] or
 * $[table.field.type], and returns one match object per hit. Each match holds the token's parts
 * and a ReplaceType taken from its type name. Strings prefixed with SQL: are run as a query, and a
 * column's database type can be mapped to a ReplaceType. The nested SpecialKeywords methods each
 * swap one fixed token, such as $[USER] or $[BRANCH], for a value read from the UI or DI
 * connection, company settings or a query, and return the text unchanged when that token is
 * absent, so callers can chain them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Net.Security;
using System.Runtime.Serialization.Json;
using System.Web;

using SBO.QuariFen;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using System.Windows.Forms;
using System.Globalization;
using SBO.DataAccess;
using SBO.Businesslogic;

namespace SBO.Businesslogic
{
    public static class B1DynamicSyntax
    {
        /// <summary>
        /// Collects item tokens in both the three-part and the four-part form. The list holds all
        /// three-part hits first, then all four-part hits, each group in text order. A four-part
        /// token such as $[$7.1.NUMBER.2] fails the first pattern because a ']' must follow the
        /// type, so only the second pattern finds it, with row "2".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<ItemMatch> GetItemPatternMatches(string input)
        {
            var matches = new List<ItemMatch>();
            // Three-part form: the empty row group gives these matches an empty row string. In
            // every group the leading '.' accepts any one character, so each part needs at least
            // one character.
            matches.AddRange(GetItemPatternMatches(input, @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\](?<row>)"));
            // Four-part form: unlike the other parts, the row part may also contain '-'.
            matches.AddRange(GetItemPatternMatches(input, @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\.(?<row>.[a-zA-Z0-9_-]*)]"));

            return matches;
        }

        /// <summary>
        /// Runs one pattern without regard to case. Each hit becomes an ItemMatch built from the
        /// whole token text, the item, the column, the ReplaceType mapped from the upper-cased type
        /// and the upper-cased row.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<ItemMatch> GetItemPatternMatches(string input, string pattern)
        {
            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
            // ToList runs the regex here, when the method is called, rather than later when the
            // caller enumerates the result.
            var matches = regex.Matches(input)
                                .Cast<Match>()
                                .Select(match => new ItemMatch(match.Value, match.Groups["item"].Value, match.Groups["col"].Value, GetUsedReplaceType(match.Groups["type"].Value.ToUpperInvariant()), match.Groups["row"].Value.ToUpperInvariant()))
                                .ToList();
            return matches;
        }

        /// <summary>
        /// Collects datasource tokens, with two-part hits first and three-part hits after them. A
        /// two-part token such as $[tbl.fld] has an empty type, which maps to ReplaceType.Unknown.
        /// A token such as $[tbl.fld.NUMBER] maps to ReplaceType.Number.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<DatasourceMatch> GetDatasourceMatches(string input)
        {
            var matches = new List<DatasourceMatch>();
            // The empty type group gives two-part tokens an empty type string.
            matches.AddRange(GetDatasourceMatches(input, @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\](?<type>)"));
            matches.AddRange(GetDatasourceMatches(input, @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]"));

            return matches;
        }

        /// <summary>
        /// Works the same way as the item variant. Note that DatasourceMatch takes the field before
        /// the table, then the full token text, then the mapped type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<DatasourceMatch> GetDatasourceMatches(string input, string pattern)
        {
            var regex = new Regex(pattern, RegexOptions.IgnoreCase);
            var matches = regex.Matches(input)
                                .Cast<Match>()
                                .Select(match => new DatasourceMatch(match.Groups["field"].Value, match.Groups["table"].Value, match.Value, GetUsedReplaceType(match.Groups["type"].Value.ToUpperInvariant())))
                                .ToList();
            return matches;
        }

        /// <summary>
        /// Maps a type name to a ReplaceType. Callers already pass it upper-cased, and it is
        /// upper-cased again here, so the switch ignores case whoever calls it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ReplaceType GetUsedReplaceType(string matchedType) 
        {
            switch (matchedType.ToUpperInvariant())
            {
                // An absent type part arrives as an empty string and means that no type was given.
                case "":
                    return ReplaceType.Unknown;
                case "CURRENCY":
                    return ReplaceType.Currency;
                case "NUMBER":
                    return ReplaceType.Number;
                case "DATE":
                    return ReplaceType.Date;
                // Any other name, for example TEXT or a misspelt NUMBR, falls back to String
                // rather than failing.
                default:
                    return ReplaceType.String;
            }
        }

        /// <summary>
        /// Returns the input unchanged unless it starts with SQL: in any letter case. In that case
        /// the text after the four-character prefix is run through the data layer, and the
        /// resulting string replaces the whole input. For example, "sql:SELECT 1" runs "SELECT 1".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string HandleSpecialSqlReplacement(string input)
        {
            if (IsSqlPrefixed(input))
            {
                input = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(input.Substring(4), QueryParsingOptions.SkipQueryParsing);
            }
            return input;
        }

        /// <summary>
        /// The input is upper-cased before the prefix check, so "Sql:" and "sql:" count as prefixed
        /// too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSqlPrefixed(string input)
        {
            return input.ToUpperInvariant().StartsWith("SQL:");
        }

        /// <summary>
        /// Looks up the column's data_type in information_schema.columns by table and column name,
        /// then maps it to a ReplaceType.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ReplaceType GetTypeOfField(string table, string field)
        {
            // The table and column names are sent as parameters rather than formatted into the SQL
            // text.
            var query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("data_type ");
            query.AppendFormat("FROM information_schema.columns ");
            query.AppendFormat("WHERE table_name = @table ");
            query.AppendFormat("AND column_name = @field ");

            var command = new B1RecordsetCommand(query, QueryParsingOptions.None);
            command.AddParameter("@table", table);
            command.AddParameter("@field", field);

            // Upper-casing lets the switch match whatever letter case the database reports for
            // data_type.
            string type = command.ExecuteAndGetStringValue().ToUpperInvariant();
            switch (type)
            {
                case "CHAR":
                case "NVARCHAR":
                case "NTEXT":
                    return ReplaceType.String;

                case "INT":
                case "NUMERIC":
                case "SMALLINT":
                    return ReplaceType.Number;

                case "DATETIME":
                    return ReplaceType.Date;

                // Any type not listed above, for example decimal, varchar or date, gives Unknown.
                default:
                    return ReplaceType.Unknown;
            }
        }

        /// <summary>
        /// Holds one static method per fixed token. Each method checks for its token first and only
        /// then reads the replacement value, so connection, form or database lookups happen only
        /// when the token is present. Matching ignores case, so $[user] is replaced just like
        /// $[USER].
        /// </summary>
        public struct SpecialKeywords
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceObjectName(string formType, string input)
            {
                if (Regex.IsMatch(input, @"\$\[OBJECTNAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[OBJECTNAME\]", UI.Connection.SboApplication.ResourceData.GetFormInfo(formType).Title, RegexOptions.IgnoreCase);
                return input;
            }

            /// <summary>
            /// This pattern needs OBJECTNAME_BP followed by ']', so this method and
            /// ReplaceObjectName never replace each other's token. A null langCode falls back to
            /// English inside TranslationHelper.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceObjectNameForBusinessPartnerLanguage(string formType, string input, int? langCode)
            {
                if (Regex.IsMatch(input, @"\$\[OBJECTNAME_BP\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[OBJECTNAME_BP\]", TranslationHelper.GetObjectNameFromFormTypeAndLangCode(formType, langCode), RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceUser(string input)
            {
                // The InternalKey of the current user is inserted; ReplaceUserName supplies the
                // UserName instead.
                if (Regex.IsMatch(input, @"\$\[USER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[USER\]", UserInformation.CurrentUser.InternalKey.ToString(), RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplacePeriod(string input)
            {
                // The period is formatted with the invariant culture, so its text does not depend
                // on local settings.
                if (Regex.IsMatch(input, @"\$\[PERIOD\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[PERIOD\]", UI.Connection.SboApplication.Company.CurrentPeriod.ToString(CultureInfo.InvariantCulture), RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceUserName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[USERNAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[USERNAME\]", DI.Connection.SboCompany.UserName, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceDatabaseName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[DATABASENAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[DATABASENAME\]", DI.Connection.SboCompany.CompanyDB, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceLocalization(string input)
            {
                if (Regex.IsMatch(input, @"\$\[LOCALIZATION\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[LOCALIZATION\]", Addon.CurrentDatabaseLocalization, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceCompanyName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[COMPANYNAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[COMPANYNAME\]", DI.Connection.SboCompany.CompanyName, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceServerName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SERVERNAME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[SERVERNAME\]", DI.Connection.SboCompany.Server, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceServerDate(string input)
            {
                // ServerDate and ServerTime are inserted as the strings the UI company returns,
                // with no reformatting.
                if (Regex.IsMatch(input, @"\$\[SERVERDATE\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[SERVERDATE\]", UI.Connection.SboApplication.Company.ServerDate, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceTimestamp(string input)
            {
                // Uses local time as 18 digits, running from the year down to ten-thousandths of a
                // second. Two calls within the same ten-thousandth of a second give the same text.
                if (Regex.IsMatch(input, @"\$\[TIMESTAMP\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[TIMESTAMP\]", DateTime.Now.ToString("yyyyMMddHHmmssffff"), RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceServerTime(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SERVERTIME\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[SERVERTIME\]", UI.Connection.SboApplication.Company.ServerTime, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceSystemId(string input)
            {
                if (Regex.IsMatch(input, @"\$\[SYSTEMID\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[SYSTEMID\]", Addon.CurrentSystemId, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceInstallationId(string input)
            {
                if (Regex.IsMatch(input, @"\$\[INSTALLATIONID\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[INSTALLATIONID\]", Addon.CurrentInstallationId, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceAttactmentFolder(string input)
            {
                // The folder paths come from B1CompanyInfo.GetCompanyInfo, which is called only
                // when the token is present. The same holds for the Word, Bitmap, Excel, Extension
                // and XML folder methods below.
                if (Regex.IsMatch(input, @"\$\[ATTACHMENT_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[ATTACHMENT_FOLDER\]", Businesslogic.B1CompanyInfo.GetCompanyInfo().Paths.Attachments, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceWordFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[WORD_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[WORD_FOLDER\]", Businesslogic.B1CompanyInfo.GetCompanyInfo().Paths.Word, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceBitmapFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[BITMAP_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[BITMAP_FOLDER\]", Businesslogic.B1CompanyInfo.GetCompanyInfo().Paths.Bitmap, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceExcelFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[EXCEL_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[EXCEL_FOLDER\]", Businesslogic.B1CompanyInfo.GetCompanyInfo().Paths.Excel, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceExtensionFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[EXTENSION_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[EXTENSION_FOLDER\]", Businesslogic.B1CompanyInfo.GetCompanyInfo().Paths.Extension, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceXmlFolder(string input)
            {
                if (Regex.IsMatch(input, @"\$\[XML_FOLDER\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[XML_FOLDER\]", Businesslogic.B1CompanyInfo.GetCompanyInfo().Paths.Xml, RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceRow(string input, int row)
            {
                if (Regex.IsMatch(input, @"\$\[ROW\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[ROW\]", row.ToString(), RegexOptions.IgnoreCase);
                return input;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceCurrentPanelevel(int currentPanelevel, string input)
            {
                if (Regex.IsMatch(input, @"\$\[CURRENT_PANE\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[CURRENT_PANE\]", currentPanelevel.ToString(), RegexOptions.IgnoreCase);
                return input;
            }

            /// <summary>
            /// The language enum is inserted as its numeric value, not as its name.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceCurrentLanguage(SAPbouiCOM.BoLanguages currentLanguage, string input)
            {
                if (Regex.IsMatch(input, @"\$\[CURRENT_LANGUAGE\]", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"\$\[CURRENT_LANGUAGE\]", (Convert.ToInt32(currentLanguage)).ToString(), RegexOptions.IgnoreCase);
                return input;
            }
                 
            /// <summary>
            /// Unlike the other methods, this one matches the bare text SCHEMA@, with no $[ ]
            /// around it, in any case. For example, "schema@.tbl" becomes the company database name
            /// followed by ".tbl".
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceSchemaCrystalSyntax(string input)
            {
                if (Regex.IsMatch(input, @"SCHEMA@", RegexOptions.IgnoreCase))
                    input = Regex.Replace(input, @"SCHEMA@", DI.Connection.SboCompany.CompanyDB, RegexOptions.IgnoreCase);
                return input;
            }

            /// <summary>
            /// Replaces $[BRANCH] with the BPLId that OBPL holds for the branch name read from the
            /// open form. When the lookup yields null or empty text, "-1" is inserted instead, so
            /// the token never becomes empty.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceCurrentBranch(string input)
            {
                if (Regex.IsMatch(input, @"\$\[BRANCH\]", RegexOptions.IgnoreCase))
                {
                    var branchName = GetBranchName();
                    var command = new DataLayerCommand(@"SELECT BPLId AS Code FROM OBPL WHERE BPLName = @BPLName");
                    command.AddParameter("@BPLName", branchName);
                    // This query goes through the data layer with QueryParsingOptions.None, unlike
                    // HandleSpecialSqlReplacement, which skips parsing.
                    var value = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(command, QueryParsingOptions.None);
                    value = !string.IsNullOrEmpty(value) ? value : "-1"; // If no branch was found, return dummy value
                    input = Regex.Replace(input, @"\$\[BRANCH\]", value, RegexOptions.IgnoreCase);
                }
                return input;
            }

            /// <summary>
            /// Reads the branch caption from one of two forms, chosen by whether the user has the
            /// cockpit enabled, and keeps only the text after the last ':'. When there is no ':',
            /// LastIndexOf gives -1, so the whole caption is kept.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            private static string GetBranchName()
            {
                string branchName;
                if (UserInformation.CurrentUser.HasCockpitEnabled)
                {
                    var value = UI.B1Form.GetFirstFormOfType("1174000000").GetItem("1210000020").ItemValue;
                    var index = value.LastIndexOf(':');
                    branchName = value.Substring(index + 1);
                    // A single trailing '.' is dropped before trimming. For example, " Main."
                    // becomes "Main".
                    branchName = branchName.EndsWith(".") ? branchName.Substring(0, branchName.Length - 1).Trim() : branchName.Trim();
                }
                else
                {
                    // This caption gets no trailing-dot handling; only whitespace is trimmed.
                    var value = UI.B1Form.GetFirstFormOfType("169").GetItem("7").ItemValue;
                    var index = value.LastIndexOf(':');
                    branchName = value.Substring(index + 1).Trim();
                }
                return branchName;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            public static string ReplaceCurrentBranchName(string input)
            {
                if (Regex.IsMatch(input, @"\$\[BRANCH_NAME\]", RegexOptions.IgnoreCase))
                {
                    var branchName = GetBranchName();
                    // An empty or null name is replaced by a not-found message instead of leaving
                    // the token blank.
                    branchName = !string.IsNullOrEmpty(branchName) ? branchName : string.Format("Branch '{0}' was not found", branchName);
                    input = Regex.Replace(input, @"\$\[BRANCH_NAME\]", branchName, RegexOptions.IgnoreCase);
                }
                return input;
            }
        }
    }
}
