/*
 * Loads every universal function configuration from the BOY_41_FUNCTIONS user table and its line
 * tables, and keeps the result in a static, case-insensitive-by-convention dictionary keyed by
 * upper-invariant code. GetConfigurations fills the cache on first use and Refresh replaces it;
 * both go through GetFromDatabase. GetFromDatabase reads the header rows first, creating one
 * Configuration per code with only the section for its function type built. It then runs one query
 * per line table and attaches each line row to the matching header's section. Lookups, filtering
 * by function type, the next free code and a translated type description are served from this
 * cache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using SBO.Businesslogic;
using Shared.Control;
using UniversalFunctions.Functions.ContentCreator.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Control
{
    /// <summary>
    /// Static holder for the configuration cache and its loaders; all state lives in the single
    /// static dictionary, so every caller in the process sees the same data.
    /// </summary>
    public static class ConfigurationController
    {
        #region Cache

        /// <summary>
        /// Null until the first GetConfigurations or Refresh completes; afterwards it holds one
        /// entry per header row, keyed by the row's Code upper-cased with the invariant culture.
        /// </summary>
        private static Dictionary<string, Configuration> _cachedConfigurations;

        /// <summary>
        /// Lets callers check whether a load has already happened without triggering one.
        /// </summary>
        public static bool IsCached
        {
            // Stays false if the first load threw, because the field is only assigned after
            // GetFromDatabase returns.
            get { return _cachedConfigurations != null; }
        }

        #endregion

        #region Get

        /// <summary>
        /// Looks up one configuration by code, loading the cache first if needed; the code is
        /// upper-cased so "uf-1" and "UF-1" find the same entry.
        /// </summary>
        public static Configuration GetConfiguration(string code)
        {
            // May hit the database when the cache is still empty.
            Dictionary<string, Configuration> configurations = GetConfigurations();
            // A missing code returns null rather than throwing; a null code throws
            // NullReferenceException from ToUpperInvariant before any lookup.
            if (!configurations.ContainsKey(code.ToUpperInvariant())) return null;

            // Upper-cased again here; the key must match the upper-invariant form that
            // GetHeadersFromDatabase stored.
            return configurations[code.ToUpperInvariant()];
        }

        /// <summary>
        /// Returns the cached configurations whose Function text, read as an integer, equals the
        /// requested pane-level type, in a newly built dictionary with the same keys.
        /// </summary>
        public static Dictionary<string, Configuration> GetConfigurationsOfType(int panelevelType)
        {
            // Entries with a null or empty Function are dropped before conversion, because
            // Convert.ToInt32 turns a null string into 0 and would match a request for type 0; a
            // Function that is not numeric makes Convert.ToInt32 throw FormatException for the
            // whole call.
            Dictionary<string, Configuration> results = GetConfigurations()
                                                            .Where(x => !string.IsNullOrEmpty(x.Value.Function) &&
                                                                        Convert.ToInt32(x.Value.Function) == panelevelType)
                                                            .ToDictionary(x => x.Key, y => y.Value);

            // An empty dictionary is returned when nothing matches; callers never get null here.
            return results;
        }

        /// <summary>
        /// Lazy accessor: the first call loads from the database and stores the result, later calls
        /// return the same dictionary instance until Refresh replaces it.
        /// </summary>
        public static Dictionary<string, Configuration> GetConfigurations()
        {
            // If GetFromDatabase throws, the assignment does not happen, the field stays null and
            // the next call tries to load again.
            return _cachedConfigurations ?? (_cachedConfigurations = GetFromDatabase());
        }

        /// <summary>
        /// Reloads unconditionally and swaps in a new dictionary; code still holding the old
        /// dictionary keeps seeing the old data, and if the reload throws the previous cache is
        /// kept.
        /// </summary>
        public static void Refresh()
        {
            // The old dictionary is not cleared or changed, only the field reference is replaced.
            _cachedConfigurations = GetFromDatabase();
        }

        #region Helpers

        /// <summary>
        /// Builds a fresh dictionary from the database; the header query must run before any line
        /// query because the line loaders read the codes to query from this dictionary and attach
        /// rows to the objects the header pass created.
        /// </summary>
        private static Dictionary<string, Configuration> GetFromDatabase()
        {
            // Filled in place by every loader below; nothing is returned from them.
            Dictionary<string, Configuration> result = new Dictionary<string, Configuration>();
            // One data layer instance is obtained and shared by all eight queries of this load.
            var dataLayerInstance = SBO.DataAccess.DataLayerHelper.GetBestPossibleDataLayerInstance();

            // Creates every Configuration entry; if this step added nothing, each following loader
            // finds no codes and returns without querying.
            GetHeadersFromDatabase(result, dataLayerInstance);
            // Adds parameter rows to the Crystal Report sections created for pane level 7.
            GetCrystalReportParametersFromDatabase(result, dataLayerInstance);
            // Adds value lines to the must-have-specific-value sections created for pane level 1.
            GetMustHaveSpecificLinesFromDatabase(result, dataLayerInstance);
            // The two line-loop loaders both use pane level 9; this one fills the SQL condition's
            // line actions, the next one fills the final results.
            GetLineLoopSqlConditionsFromDatabase(result, dataLayerInstance);
            // Runs after the SQL-condition loader, but the two touch different lists of the same
            // LineLoop, so their order between each other does not change the outcome.
            GetLineLoopFinalResultsFromDatabase(result, dataLayerInstance);
            // Fills the content creator lines of pane level 4 configurations.
            GetContentCreatorLinesFromDatabase(result, dataLayerInstance);
            // Fills the body lines of the file exporter sections created for pane level 10.
            GetFileExporterLinesFromDatabase(result, dataLayerInstance);
            // Fills the dashboard parameters of pane level 12 configurations.
            GetDashboardLinesFromDatabase(result, dataLayerInstance);

            // Any exception from a loader propagates, so a partly filled dictionary is never
            // returned to GetConfigurations or Refresh.
            return result;
        }

        /// <summary>
        /// Builds the list used inside a SQL IN clause: every key whose Function equals the given
        /// string, each passed through PrepareAsSqlValue and wrapped as an N-prefixed literal.
        /// </summary>
        private static string GetCodesFromFunctionType(Dictionary<string, Configuration> result, string functionType)
        {
            // For two matching keys A and B this aggregates to N'a',N'b', where a and b are the
            // PrepareAsSqlValue output of each key; the N prefix makes the literals Unicode
            // strings in T-SQL.
            string codes = result.Where(configuration => configuration.Value.Function == functionType)
                                 .Aggregate(string.Empty, (current, configuration) => current + "N'" + configuration.Key.PrepareAsSqlValue() + "',");

            // Drops the single trailing comma left by the aggregate, so the list above ends in
            // N'b' rather than N'b',.
            if (codes.EndsWith(",")) codes = codes.Remove((codes.Length - 1));
            // An empty string means no configuration of that type exists; every caller checks this
            // and skips its query so no IN () clause is ever sent.
            return codes;
        }

        /// <summary>
        /// Reads table BOY_41_FUNC_L06 for the file exporter configurations and appends each row as
        /// a body line with its key, data and type.
        /// </summary>
        private static void GetFileExporterLinesFromDatabase(Dictionary<string, Configuration> result, SBO.DataAccess.DataLayerInstance dataLayerInstance)
        {
            // Only codes already loaded as pane level 10 are queried, so line rows of other codes
            // are never fetched.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(10));
            // Returning here avoids issuing a query with an empty IN list.
            if (string.IsNullOrEmpty(codes)) return;

            // Each AppendFormat adds one fragment; the trailing space or comma in each fragment is
            // what separates the columns and clauses in the final statement.
            SqlBuilder fileExporterLineSql = new SqlBuilder();
            fileExporterLineSql.AppendFormat("SELECT ");
            fileExporterLineSql.AppendFormat("Code, ");
            fileExporterLineSql.AppendFormat("U_{0}, ", "BOY_FE_KEY");
            fileExporterLineSql.AppendFormat("U_{0}, ", "BOY_FE_DATA");
            fileExporterLineSql.AppendFormat("U_{0} ", "BOY_FE_TYPE");
            fileExporterLineSql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L06");
            // The IN list comes from GetCodesFromFunctionType and is inserted as text, not as
            // parameters.
            fileExporterLineSql.AppendFormat("WHERE Code IN ({0})", codes);

            // The reader is closed in the finally block even when building a body line throws.
            SBO.DataAccess.IDataLayerReader reader = dataLayerInstance.GetRecords(fileExporterLineSql.ToString());
            try
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows)
                {
                    // Upper-cased to match the dictionary keys, which are stored in
                    // upper-invariant form regardless of how Code is cased in the line table.
                    string code = row.GetValueAsString("Code").ToUpperInvariant();
                    // Rows whose code has no header entry, or whose header did not build a file
                    // exporter section, are skipped instead of throwing.
                    if (!result.ContainsKey(code) || result[code].FileExporter == null) continue;

                    // The integer type column is cast to ConfigurationFileExporterDataTypes
                    // without a range check; an integer the enum does not define still produces a
                    // value and no exception.
                    result[code].FileExporter.BodyLines.Add(new ConfigurationFileExporterBodyLines(row.GetValueAsString("U_BOY_FE_KEY"),
                                                                                                    row.GetValueAsString("U_BOY_FE_DATA"),
                                                                                                    (ConfigurationFileExporterDataTypes)(row.GetValueAsInteger("U_BOY_FE_TYPE"))));
                }
            }
            finally
            {
                // Closing here runs whether the loop finished or threw.
                reader.Close();
            }
        }

        /// <summary>
        /// Reads table BOY_41_FUNC_L02 and adds one content creator line per row to the pane level
        /// 4 configurations, mapping each column to the matching constructor argument.
        /// </summary>
        private static void GetContentCreatorLinesFromDatabase(Dictionary<string, Configuration> result, SBO.DataAccess.DataLayerInstance dataLayerInstance)
        {
            // Same filtering as the other loaders: only codes whose Function is the pane level 4
            // string are queried.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(4));
            if (string.IsNullOrEmpty(codes)) return;      

            // The column order in this SELECT does not have to match the constructor order, since
            // every value is later read by column name.
            SqlBuilder lineSql = new SqlBuilder();
            lineSql.AppendFormat("SELECT ");
            lineSql.AppendFormat("Code, ");
            lineSql.AppendFormat("U_{0}, ", "BOY_ACT");
            lineSql.AppendFormat("U_{0}, ", "BOY_BFLD");
            lineSql.AppendFormat("U_{0}, ", "BOY_BTBL");
            lineSql.AppendFormat("U_{0}, ", "BOY_DESC");
            lineSql.AppendFormat("U_{0}, ", "BOY_EAD");
            lineSql.AppendFormat("U_{0}, ", "BOY_EFI");
            lineSql.AppendFormat("U_{0}, ", "BOY_EOK");
            lineSql.AppendFormat("U_{0}, ", "BOY_FPN");
            lineSql.AppendFormat("U_{0}, ", "BOY_HGT");
            lineSql.AppendFormat("U_{0}, ", "BOY_LFT");
            lineSql.AppendFormat("U_{0}, ", "BOY_TOP");
            lineSql.AppendFormat("U_{0}, ", "BOY_TPN");
            lineSql.AppendFormat("U_{0}, ", "BOY_TYP");
            lineSql.AppendFormat("U_{0}, ", "BOY_UID");
            lineSql.AppendFormat("U_{0}, ", "BOY_WDT");
            lineSql.AppendFormat("U_{0}, ", "BOY_VV");
            lineSql.AppendFormat("U_{0}, ", "BOY_AFM");
            lineSql.AppendFormat("U_{0}, ", "BOY_RJ");
            lineSql.AppendFormat("U_{0}, ", "BOY_SZ");
            lineSql.AppendFormat("U_{0}, ", "BOY_TS");
            lineSql.AppendFormat("U_{0}, ", "BOY_FC");
            lineSql.AppendFormat("U_{0}, ", "BOY_BC");
            lineSql.AppendFormat("U_{0}, ", "BOY_FS");
            lineSql.AppendFormat("U_{0}, ", "BOY_LO");
            lineSql.AppendFormat("U_{0}, ", "BOY_LT");
            lineSql.AppendFormat("U_{0}, ", "BOY_GW");
            lineSql.AppendFormat("U_{0}, ", "BOY_VOFF");
            lineSql.AppendFormat("U_{0}, ", "BOY_VON");
            // The last column has no trailing comma so the FROM clause follows cleanly.
            lineSql.AppendFormat("U_{0} ", "BOY_ISPASS");
            lineSql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L02");
            lineSql.AppendFormat("WHERE Code IN ({0})", codes);

            // Reader lifetime is handled with try/finally below, matching the other loaders except
            // the dashboard one.
            SBO.DataAccess.IDataLayerReader reader = dataLayerInstance.GetRecords(lineSql.ToString());
            try {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows) {
                    // Line codes are normalised to the upper-invariant key form used by
                    // GetHeadersFromDatabase.
                    string code = row.GetValueAsString("Code").ToUpperInvariant();
                    // Skips rows without a matching header or without a content creator section,
                    // which happens when the header's Function is not the pane level 4 string.
                    if (!result.ContainsKey(code) || result[code].ContentCreator == null) continue;

                    // Flag columns count as true only when the text is exactly "Y"; "y", "N",
                    // empty or null all become false. Integer columns are cast straight to
                    // ItemType, BoTextStyle and BoLinkedObject without validation.
                    result[code].ContentCreator.Lines.Add(new ConfigurationContentCreatorLine(
                                                              row.GetValueAsString("U_BOY_ACT") == "Y",
                                                              row.GetValueAsString("U_BOY_BFLD"),
                                                              row.GetValueAsString("U_BOY_BTBL"),
                                                              row.GetValueAsString("U_BOY_DESC"),
                                                              row.GetValueAsString("U_BOY_EAD") == "Y",
                                                              row.GetValueAsString("U_BOY_EFI") == "Y",
                                                              row.GetValueAsString("U_BOY_EOK") == "Y",
                                                              row.GetValueAsInteger("U_BOY_FPN"),
                                                              row.GetValueAsInteger("U_BOY_HGT"),
                                                              row.GetValueAsInteger("U_BOY_LFT"),
                                                              row.GetValueAsInteger("U_BOY_TOP"),
                                                              row.GetValueAsInteger("U_BOY_TPN"),
                                                              (ItemType)row.GetValueAsInteger("U_BOY_TYP"),
                                                              row.GetValueAsString("U_BOY_UID"),
                                                              row.GetValueAsInteger("U_BOY_WDT"),
                                                              row.GetValueAsString("U_BOY_VV"),
                                                              row.GetValueAsString("U_BOY_AFM") == "Y",
                                                              row.GetValueAsString("U_BOY_RJ") == "Y",
                                                              row.GetValueAsString("U_BOY_SZ") == "Y",
                                                              (SAPbouiCOM.BoTextStyle)row.GetValueAsInteger("U_BOY_TS"),
                                                              row.GetValueAsInteger("U_BOY_FC"),
                                                              row.GetValueAsInteger("U_BOY_BC"),
                                                              row.GetValueAsInteger("U_BOY_FS"),
                                                              (SAPbouiCOM.BoLinkedObject)row.GetValueAsInteger("U_BOY_LO"),
                                                              row.GetValueAsString("U_BOY_LT"),
                                                              row.GetValueAsString("U_BOY_GW"),
                                                              row.GetValueAsString("U_BOY_VOFF"),
                                                              row.GetValueAsString("U_BOY_VON"),
                                                              row.GetValueAsString("U_BOY_ISPASS") == "Y"));
                }
            } finally {
                // Always closes the reader, including when a row fails to convert.
                reader.Close();
            }
        }

        /// <summary>
        /// Reads table BOY_41_FUNC_L05 and appends each row as a final result of the line loop
        /// configurations of pane level 9.
        /// </summary>
        private static void GetLineLoopFinalResultsFromDatabase(Dictionary<string, Configuration> result, SBO.DataAccess.DataLayerInstance dataLayerInstance)
        {
            // Uses the same pane level 9 filter as GetLineLoopSqlConditionsFromDatabase; both
            // depend on the LineLoop object built by the header pass.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(9));
            // No line-loop configurations means no query at all.
            if (string.IsNullOrEmpty(codes)) return;            

            SqlBuilder lineLoopFinalResultLineSql = new SqlBuilder();
            lineLoopFinalResultLineSql.AppendFormat("SELECT ");
            lineLoopFinalResultLineSql.AppendFormat("Code, ");
            lineLoopFinalResultLineSql.AppendFormat("U_{0}, ", "BOY_LL_FRC");
            lineLoopFinalResultLineSql.AppendFormat("U_{0}, ", "BOY_LL_FRCCV");
            lineLoopFinalResultLineSql.AppendFormat("U_{0}, ", "BOY_LL_FRCT");
            lineLoopFinalResultLineSql.AppendFormat("U_{0}, ", "BOY_LL_FRCVT");
            lineLoopFinalResultLineSql.AppendFormat("U_{0} ", "BOY_LL_FRUF");
            lineLoopFinalResultLineSql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L05");
            lineLoopFinalResultLineSql.AppendFormat("WHERE Code IN ({0})", codes);

            // Closed in the finally block below.
            SBO.DataAccess.IDataLayerReader reader = dataLayerInstance.GetRecords(lineLoopFinalResultLineSql.ToString());
            try {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows) {
                    // Upper-cased so that line rows written with a different case still reach
                    // their header.
                    string code = row.GetValueAsString("Code").ToUpperInvariant();
                    // Rows are ignored when the header is missing or its LineLoop was not built.
                    if (!result.ContainsKey(code) || result[code].LineLoop == null) continue;

                    // Three integer columns are cast to the final result condition, compare type
                    // and compare value type enums; the compare value and the universal function
                    // code are passed as text.
                    result[code].LineLoop.FinalResults.Add(new ConfigurationLineLoopFinalResult((ConfigurationLineLoopFinalResultCondition)row.GetValueAsInteger("U_BOY_LL_FRC"),
                                                                                              row.GetValueAsString("U_BOY_LL_FRCCV"),
                                                                                              (ConfigurationLineLoopFinalResultCompareType)row.GetValueAsInteger("U_BOY_LL_FRCT"),
                                                                                              (ConfigurationLineLoopFinalResultCompareValueType)row.GetValueAsInteger("U_BOY_LL_FRCVT"),
                                                                                              row.GetValueAsString("U_BOY_LL_FRUF")));
                }
            } finally {
                // Runs on both normal completion and exceptions.
                reader.Close();
            }
        }

        /// <summary>
        /// Reads table BOY_41_FUNC_L04 and turns each row into a line action of the line loop's SQL
        /// condition, each carrying its own universal function pair and final result.
        /// </summary>
        private static void GetLineLoopSqlConditionsFromDatabase(Dictionary<string, Configuration> result, SBO.DataAccess.DataLayerInstance dataLayerInstance)
        {
            // Pane level 9 again, the same set of codes as the final-result loader.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(9));
            if (string.IsNullOrEmpty(codes)) return;

            SqlBuilder lineLoopLineSql = new SqlBuilder();
            lineLoopLineSql.AppendFormat("SELECT ");
            lineLoopLineSql.AppendFormat("Code, ");
            lineLoopLineSql.AppendFormat("U_{0}, ", "BOY_LL_FRVEX");
            lineLoopLineSql.AppendFormat("U_{0}, ", "BOY_LL_FRT");
            lineLoopLineSql.AppendFormat("U_{0}, ", "BOY_LL_FPUF");
            lineLoopLineSql.AppendFormat("U_{0}, ", "BOY_LL_LUF");
            lineLoopLineSql.AppendFormat("U_{0}, ", "BOY_LL_RES");
            lineLoopLineSql.AppendFormat("U_{0} ", "BOY_LL_BL");
            lineLoopLineSql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L04");
            lineLoopLineSql.AppendFormat("WHERE Code IN ({0})", codes);

            // The reader is closed in the finally block.
            SBO.DataAccess.IDataLayerReader reader = dataLayerInstance.GetRecords(lineLoopLineSql.ToString());
            try
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows)
                {
                    // Normalised to the upper-invariant dictionary key.
                    string code = row.GetValueAsString("Code").ToUpperInvariant();
                    // Skips rows without a header entry or without a LineLoop section.
                    if (!result.ContainsKey(code) || result[code].LineLoop == null) continue;

                    // The final result pairs a value expression with a type cast from the FRT
                    // integer column; undefined integers are kept as they are.
                    ConfigurationLineLoopActionFinalResult finalResult = new ConfigurationLineLoopActionFinalResult(row.GetValueAsString("U_BOY_LL_FRVEX"),
                                                                                                                    (ConfigurationLineLoopActionFinalResultType)
                                                                                                                    row.GetValueAsInteger("U_BOY_LL_FRT"));
                    // Holds the two universal function codes read from the FPUF and LUF columns,
                    // passed in that order.
                    ConfigurationLineLoopActionUniversalFunction universalFunction = new ConfigurationLineLoopActionUniversalFunction(row.GetValueAsString("U_BOY_LL_FPUF"),
                                                                                                                                     row.GetValueAsString("U_BOY_LL_LUF"));

                    // Appended to the SqlCondition list that GetHeadersFromDatabase created empty;
                    // rows are added in the order the reader returns them, and the query has no
                    // ORDER BY.
                    result[code].LineLoop.SqlCondition.LineActions.Add(new ConfigurationLineLoopAction(row.GetValueAsString("U_BOY_LL_RES"),
                                                                                                       row.GetValueAsString("U_BOY_LL_BL") == "Y",
                                                                                                       universalFunction,
                                                                                                       finalResult));
                }
            }
            finally
            {
                // Always executed, also when a cast or constructor throws.
                reader.Close();
            }
        }

        /// <summary>
        /// Reads table BOY_41_FUNC_L01 and adds one value line per row to the
        /// must-have-specific-value sections of pane level 1.
        /// </summary>
        private static void GetMustHaveSpecificLinesFromDatabase(Dictionary<string, Configuration> result, SBO.DataAccess.DataLayerInstance dataLayerInstance)
        {
            // Only codes whose Function is the pane level 1 string are included.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(1));
            if (string.IsNullOrEmpty(codes)) return;

            SqlBuilder mhsvLineSql = new SqlBuilder();
            mhsvLineSql.AppendFormat("SELECT ");
            mhsvLineSql.AppendFormat("Code, ");
            mhsvLineSql.AppendFormat("U_{0}, ", "BOY_ITM");
            mhsvLineSql.AppendFormat("U_{0}, ", "BOY_COL");
            mhsvLineSql.AppendFormat("U_{0}, ", "BOY_DESC");
            mhsvLineSql.AppendFormat("U_{0}, ", "BOY_ILL");
            mhsvLineSql.AppendFormat("U_{0}, ", "BOY_VV");
            mhsvLineSql.AppendFormat("U_{0}, ", "BOY_ETV");
            mhsvLineSql.AppendFormat("U_{0} ", "BOY_VTYP");
            mhsvLineSql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L01");
            mhsvLineSql.AppendFormat("WHERE Code IN ({0})", codes);

            // Closed in the finally block below.
            SBO.DataAccess.IDataLayerReader reader = dataLayerInstance.GetRecords(mhsvLineSql.ToString());
            try
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows)
                {
                    // Same upper-invariant normalisation as the other loaders.
                    string code = row.GetValueAsString("Code").ToUpperInvariant();
                    // Rows with no header or no MustHaveSpecificValue section are ignored.
                    if (!result.ContainsKey(code) || result[code].MustHaveSpecificValue == null) continue;

                    // The ILL flag is true only for the exact text "Y"; VTYP is cast to
                    // DynamicItemDataFormatType without range checking.
                    result[code].MustHaveSpecificValue.Lines.Add(new ConfigurationMustHaveSpecificValueLine(row.GetValueAsString("U_BOY_ITM"),
                                                                                    row.GetValueAsString("U_BOY_COL"),
                                                                                    row.GetValueAsString("U_BOY_DESC"),
                                                                                    row.GetValueAsString("U_BOY_ILL") == "Y",
                                                                                    row.GetValueAsString("U_BOY_VV"),
                                                                                    row.GetValueAsString("U_BOY_ETV"),
                                                                                    (DynamicItemDataFormatType)row.GetValueAsInteger("U_BOY_VTYP")));
                }
            }
            finally
            {
                // Runs whether or not the loop completed.
                reader.Close();
            }
        }

        /// <summary>
        /// Reads table BOY_41_FUNC_L03 and adds name/value parameter pairs to the Crystal Report
        /// sections of pane level 7.
        /// </summary>
        private static void GetCrystalReportParametersFromDatabase(Dictionary<string, Configuration> result, SBO.DataAccess.DataLayerInstance dataLayerInstance)
        {
            // Pane level 7 is the same string the header pass uses to build CrystalReport.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(7));
            if (string.IsNullOrEmpty(codes)) return;

            SqlBuilder crLineSql = new SqlBuilder();
            crLineSql.AppendFormat("SELECT ");
            crLineSql.AppendFormat("Code, ");
            crLineSql.AppendFormat("U_{0}, ", "BOY_PAR");
            crLineSql.AppendFormat("U_{0} ", "BOY_VAL");
            crLineSql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L03");
            crLineSql.AppendFormat("WHERE Code IN ({0})", codes);

            // Closed in the finally block below.
            SBO.DataAccess.IDataLayerReader reader = dataLayerInstance.GetRecords(crLineSql.ToString());
            try
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows)
                {
                    // Upper-cased to find the header entry.
                    string code = row.GetValueAsString("Code").ToUpperInvariant();
                    // Skips rows without a Crystal Report section to add to.
                    if (!result.ContainsKey(code) || result[code].CrystalReport == null) continue;

                    // The third constructor argument is always string.Empty for parameters loaded
                    // here.
                    result[code].CrystalReport.Parameters.Add(new ConfigurationCrystalReportParameter(row.GetValueAsString("U_BOY_PAR"),
                                                                                                      row.GetValueAsString("U_BOY_VAL"), string.Empty));
                }
            }
            finally
            {
                // Executes on success and on failure.
                reader.Close();
            }
        }

        /// <summary>
        /// Reads table BOY_41_FUNC_L07 and adds parameter name/value pairs to the dashboard
        /// sections of pane level 12.
        /// </summary>
        private static void GetDashboardLinesFromDatabase(Dictionary<string, Configuration> result, SBO.DataAccess.DataLayerInstance dataLayerInstance)
        {
            // Pane level 12 must match the string the header pass used to build Dashboard.
            string codes = GetCodesFromFunctionType(result, Module.GetPaneLevelAsString(12));
            if (string.IsNullOrEmpty(codes)) return;

            SqlBuilder drLineSql = new SqlBuilder();
            drLineSql.AppendFormat("SELECT ");
            drLineSql.AppendFormat("Code, ");
            drLineSql.AppendFormat("U_{0}, ", "BOY_PAR");
            drLineSql.AppendFormat("U_{0} ", "BOY_VAL");
            drLineSql.AppendFormat("FROM [@{0}] ", "BOY_41_FUNC_L07");
            drLineSql.AppendFormat("WHERE Code IN ({0})", codes);

            // The using block disposes the reader when the block exits, normally or by exception,
            // instead of the explicit Close used by the other loaders.
            using (SBO.DataAccess.IDataLayerReader reader = dataLayerInstance.GetRecords(drLineSql.ToString()))
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows)
                {
                    // Normalised to the upper-invariant key.
                    string code = row.GetValueAsString("Code").ToUpperInvariant();
                    // Rows whose header is absent or has no Dashboard section are skipped.
                    if (!result.ContainsKey(code) || result[code].Dashboard == null) continue;

                    // As with Crystal Report parameters, the third argument is always string.Empty
                    // here.
                    result[code].Dashboard.Parameters.Add(new ConfigurationDashboardParameter(
                                                              row.GetValueAsString("U_BOY_PAR"),
                                                              row.GetValueAsString("U_BOY_VAL"),
                                                              string.Empty));
                }
            }
        }

        /// <summary>
        /// Reads every row of BOY_41_FUNCTIONS and adds one Configuration per row; only the section
        /// matching the row's Function is constructed, with empty line lists that the later loaders
        /// fill.
        /// </summary>
        private static void GetHeadersFromDatabase(IDictionary<string, Configuration> result, SBO.DataAccess.DataLayerInstance dataLayerInstance)
        {
            // The statement has no WHERE clause, so all header rows are loaded regardless of
            // function type.
            SqlBuilder builder = new SqlBuilder();
            builder.AppendFormat("SELECT ");
            builder.AppendFormat("Code, ");
            builder.AppendFormat("Name, ");
            builder.AppendFormat("U_{0}, ", "BOY_RMKS");
            builder.AppendFormat("U_{0}, ", "BOY_CATE");
            builder.AppendFormat("U_{0}, ", "BOY_FUNC");
            builder.AppendFormat("U_{0}, ", "BOY_MSG");
            builder.AppendFormat("U_{0}, ", "BOY_MSGT");
            builder.AppendFormat("U_{0}, ", "BOY_MSGB");
            builder.AppendFormat("U_{0}, ", "BOY_FILEEX");
            builder.AppendFormat("U_{0}, ", "BOY_ARGSEX");
            builder.AppendFormat("U_{0}, ", "BOY_WDIR");
            builder.AppendFormat("U_{0}, ", "BOY_STY");
            builder.AppendFormat("U_{0}, ", "BOY_SQL");
            builder.AppendFormat("U_{0}, ", "BOY_HGT");
            builder.AppendFormat("U_{0}, ", "BOY_WDT");
            builder.AppendFormat("U_{0}, ", "BOY_CL");
            builder.AppendFormat("U_{0}, ", "BOY_SCL");
            builder.AppendFormat("U_{0}, ", "BOY_TIT");
            builder.AppendFormat("U_{0}, ", "BOY_STA");
            builder.AppendFormat("U_{0}, ", "BOY_FOREX");
            builder.AppendFormat("U_{0}, ", "BOY_SQLVAREX");
            builder.AppendFormat("U_{0}, ", "BOY_REFR");
            builder.AppendFormat("U_{0}, ", "BOY_SSDTEX");
            builder.AppendFormat("U_{0}, ", "BOY_ARSEC");
            builder.AppendFormat("U_{0}, ", "BOY_FT_SUFFIX");
            builder.AppendFormat("U_{0}, ", "BOY_FIXCOLCNT");
            builder.AppendFormat("U_{0}, ", "BOY_BANDEDROWCOL");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP1");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP2");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP3");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP4");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP5");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP6");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP7");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP8");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP9");
            builder.AppendFormat("U_{0}, ", "BOY_REPGRP10");
            builder.AppendFormat("U_{0}, ", "BOY_GRIDORCHART");
            builder.AppendFormat("U_{0}, ", "BOY_SQLVARTI");
            builder.AppendFormat("U_{0}, ", "BOY_SQL_LAYOUT");
            builder.AppendFormat("U_{0}, ", "BOY_FCISCB");
            builder.AppendFormat("U_{0}, ", "BOY_SQL_ROWHEAD");
            builder.AppendFormat("U_{0}, ", "BOY_MCRO");
            builder.AppendFormat("U_{0}, ", "BOY_MCRODEBUG");
            builder.AppendFormat("U_{0}, ", "BOY_CCRENMODE");
            builder.AppendFormat("U_{0}, ", "BOY_CRFILE");
            builder.AppendFormat("U_{0}, ", "BOY_CRACTOR");
            builder.AppendFormat("U_{0}, ", "BOY_CRACTPR");
            builder.AppendFormat("U_{0}, ", "BOY_CRACTSR");
            builder.AppendFormat("U_{0}, ", "BOY_CRSAVEFILEFOR");
            builder.AppendFormat("U_{0}, ", "BOY_CRPRINTER");
            builder.AppendFormat("U_{0}, ", "BOY_CRSAVEFILE");
            builder.AppendFormat("U_{0}, ", "BOY_CRBLOCK");
            builder.AppendFormat("U_{0}, ", "BOY_CRDS");
            builder.AppendFormat("U_{0}, ", "BOY_CUSTDS");
            builder.AppendFormat("U_{0}, ", "BOY_CRNUMCPEX");
            builder.AppendFormat("U_{0}, ", "BOY_OCRAG");
            builder.AppendFormat("U_{0}, ", "BOY_VIEWER");
            builder.AppendFormat("U_{0}, ", "BOY_CRYSVAR");
            builder.AppendFormat("U_{0}, ", "BOY_CRYVARTI");
            builder.AppendFormat("U_{0}, ", "BOY_DYCO");
            builder.AppendFormat("U_{0}, ", "BOY_DYCOL");
            builder.AppendFormat("U_{0}, ", "BOY_DYCOR");
            builder.AppendFormat("U_{0}, ", "BOY_DYCOU");
            builder.AppendFormat("U_{0}, ", "BOY_LL_NCFRV");
            builder.AppendFormat("U_{0}, ", "BOY_LL_NCFRT");
            builder.AppendFormat("U_{0}, ", "BOY_LL_NCFPUF");
            builder.AppendFormat("U_{0}, ", "BOY_LL_NCLUF");
            builder.AppendFormat("U_{0}, ", "BOY_LL_SCSQL");
            builder.AppendFormat("U_{0}, ", "BOY_LL_IUID");
            builder.AppendFormat("U_{0}, ", "BOY_LL_ILL");
            builder.AppendFormat("U_{0}, ", "BOY_LL_ITLST");
            builder.AppendFormat("U_{0}, ", "BOY_LL_DIR");
            builder.AppendFormat("U_{0}, ", "BOY_LL_CT");
            builder.AppendFormat("U_{0}, ", "BOY_LL_FDLL");
            builder.AppendFormat("U_{0}, ", "BOY_FE_HEADERDATAS");
            builder.AppendFormat("U_{0}, ", "BOY_FE_HEADERDATAC");
            builder.AppendFormat("U_{0}, ", "BOY_FE_BODYDATAS");
            builder.AppendFormat("U_{0}, ", "BOY_FE_BODYDATAC");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FOOTERDATAS");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FOOTERDATAC");
            builder.AppendFormat("U_{0}, ", "BOY_FE_HTEMPLATE");
            builder.AppendFormat("U_{0}, ", "BOY_FE_BTEMPLATE");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FTEMPLATE");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FILENAME");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FILETYPE");
            builder.AppendFormat("U_{0}, ", "BOY_FE_ENCODING");
            builder.AppendFormat("U_{0}, ", "BOY_FE_OPENDOC");
            builder.AppendFormat("U_{0}, ", "BOY_FE_ADDBREAK");
            builder.AppendFormat("U_{0}, ", "BOY_FE_EXPORTTYPE");
            builder.AppendFormat("U_{0}, ", "BOY_FE_MAHC");
            builder.AppendFormat("U_{0}, ", "BOY_FE_MAHS");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FORNGS");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FORNDS");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FORNDD");
            builder.AppendFormat("U_{0}, ", "BOY_FE_CODER");
            builder.AppendFormat("U_{0}, ", "BOY_FE_FORDTF");
            builder.AppendFormat("U_{0}, ", "BOY_FE_LOG");
            builder.AppendFormat("U_{0}, ", "BOY_FI_GUIDOFCO");
            builder.AppendFormat("U_{0}, ", "BOY_FI_WORK");
            builder.AppendFormat("U_{0}, ", "BOY_FI_SUCCESS");
            builder.AppendFormat("U_{0}, ", "BOY_FI_ERROR");
            builder.AppendFormat("U_{0}, ", "BOY_FI_LOG");
            builder.AppendFormat("U_{0}, ", "BOY_FI_FFILTER");
            builder.AppendFormat("U_{0}, ", "BOY_FI_CODEREF");
            builder.AppendFormat("U_{0}, ", "BOY_DASHBOARD");
            // Title, status, width and height columns appear a second time in the column list;
            // both the SQL report and the dashboard read them by the same names.
            builder.AppendFormat("U_{0}, ", "BOY_TIT");
            builder.AppendFormat("U_{0}, ", "BOY_STA");
            builder.AppendFormat("U_{0}, ", "BOY_WDT");
            builder.AppendFormat("U_{0}, ", "BOY_HGT");
            builder.AppendFormat("U_{0}, ", "BOY_SHOWDB");
            builder.AppendFormat("U_{0}, ", "BOY_SAVEDB");
            builder.AppendFormat("U_{0}, ", "BOY_DBFP");
            builder.AppendFormat("U_{0}, ", "BOY_DBFT");
            builder.AppendFormat("U_{0} ", "BOY_OSDB");
            // This is the last fragment; no filter follows.
            builder.AppendFormat("FROM [@{0}] ", "BOY_41_FUNCTIONS");

            // The reader is closed in the finally block.
            SBO.DataAccess.IDataLayerReader reader = dataLayerInstance.GetRecords(builder.ToString());
            try
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in reader.Rows)
                {
                    // Kept in its original case here and upper-cased only when the entry is
                    // stored.
                    string code = row.GetValueAsString("Code");
                    string name = row.GetValueAsString("Name");
                    string remarks = row.GetValueAsString("U_BOY_RMKS");
                    string category = row.GetValueAsString("U_BOY_CATE");
                    // Compared as text with each GetPaneLevelAsString value below; a Function that
                    // matches none of them leaves every section null.
                    string function = row.GetValueAsString("U_BOY_FUNC");

                    // All sections start as null so that a Configuration carries only the section
                    // for its own function; the line loaders rely on null to skip rows of other
                    // types.
                    ConfigurationMessage messageToBeShown = null;
                    ConfigurationSqlReport sqlReport = null;
                    ConfigurationExternalLauncher externalLauncher = null;
                    ConfigurationMacro macro = null;
                    ConfigurationCrystalReport crystalReport = null;
                    ConfigurationDynamicCode dynamicCode = null;
                    ConfigurationLineLoop lineLoop = null;
                    ConfigurationMustHaveSpecificValue mhsv = null;
                    ConfigurationContentCreator contentCreator = null;
                    ConfigurationFileExporter fileExporter = null;
                    ConfigurationFileImporter fileImporter = null;
                    ConfigurationDashboard dashboard = null;

                    // Built with an empty list; GetMustHaveSpecificLinesFromDatabase adds the
                    // lines afterwards.
                    if (function == Module.GetPaneLevelAsString(1))
                        mhsv = new ConfigurationMustHaveSpecificValue(new List<ConfigurationMustHaveSpecificValueLine>());

                    // The third message argument is true only when MSGB holds exactly "Y".
                    if (function == Module.GetPaneLevelAsString(2))
                        messageToBeShown = new ConfigurationMessage(row.GetValueAsString("U_BOY_MSG"),
                                                                    row.GetValueAsString("U_BOY_MSGT"),
                                                                    row.GetValueAsString("U_BOY_MSGB") == "Y");

                    // All four external launcher values are taken as raw text.
                    if (function == Module.GetPaneLevelAsString(5))
                        externalLauncher = new ConfigurationExternalLauncher(row.GetValueAsString("U_BOY_FILEEX"),
                                                                             row.GetValueAsString("U_BOY_ARGSEX"),
                                                                             row.GetValueAsString("U_BOY_WDIR"),
                                                                             row.GetValueAsString("U_BOY_STY"));

                    // The only section that reads columns with GetValueAsBoolean for many of its
                    // flags instead of comparing with "Y"; REFR and GRIDORCHART integers are cast
                    // to the SqlReport model enums unchecked.
                    if (function == Module.GetPaneLevelAsString(3))
                        sqlReport = new ConfigurationSqlReport(row.GetValueAsString("U_BOY_SQL"),
                                                               row.GetValueAsInteger("U_BOY_HGT"),
                                                               row.GetValueAsInteger("U_BOY_WDT"),
                                                               row.GetValueAsInteger("U_BOY_CL"),
                                                               row.GetValueAsString("U_BOY_SCL") == "Y",
                                                               row.GetValueAsString("U_BOY_TIT"),
                                                               row.GetValueAsString("U_BOY_STA"),
                                                               row.GetValueAsString("U_BOY_FOREX"),
                                                               row.GetValueAsString("U_BOY_SQLVAREX"),
                                                               (UniversalFunctions.Functions.SqlReport.Model.RefreshOption)
                                                               row.GetValueAsInteger("U_BOY_REFR"),
                                                               row.GetValueAsString("U_BOY_SSDTEX"),
                                                               row.GetValueAsInteger("U_BOY_ARSEC"),
                                                               row.GetValueAsString("U_BOY_FT_SUFFIX"),
                                                               row.GetValueAsInteger("U_BOY_FIXCOLCNT"),
                                                               row.GetValueAsBoolean("U_BOY_FCISCB"),
                                                               row.GetValueAsBoolean("U_BOY_BANDEDROWCOL"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP1"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP2"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP3"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP4"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP5"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP6"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP7"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP8"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP9"),
                                                               row.GetValueAsBoolean("U_BOY_REPGRP10"),
                                                               (UniversalFunctions.Functions.SqlReport.Model.SqlReportViewType)
                                                               row.GetValueAsInteger("U_BOY_GRIDORCHART"),
                                                               row.GetValueAsString("U_BOY_SQL_LAYOUT"),
                                                               row.GetValueAsString("U_BOY_SQLVARTI"),
                                                               row.GetValueAsBoolean("U_BOY_SQL_ROWHEAD"));

                    // The line list starts empty and GetContentCreatorLinesFromDatabase fills it;
                    // the render mode integer is cast without validation.
                    if (function == Module.GetPaneLevelAsString(4))
                        contentCreator = new ConfigurationContentCreator(new List<ConfigurationContentCreatorLine>(),
                                                                         (UniversalFunctions.Functions.ContentCreator.Model.RenderMode)
                                                                         row.GetValueAsInteger("U_BOY_CCRENMODE"));

                    // Pane level 11 has no line table in this class, so the file importer is
                    // complete after this step.
                    if (function == Module.GetPaneLevelAsString(11))
                        fileImporter = new ConfigurationFileImporter(row.GetValueAsString("U_BOY_FI_GUIDOFCO"),
                                                                     row.GetValueAsString("U_BOY_FI_WORK"),
                                                                     row.GetValueAsString("U_BOY_FI_SUCCESS"),
                                                                     row.GetValueAsString("U_BOY_FI_ERROR"),
                                                                     row.GetValueAsString("U_BOY_FI_LOG"),
                                                                     row.GetValueAsString("U_BOY_FI_FFILTER"),
                                                                     row.GetValueAsString("U_BOY_FI_CODEREF"));

                    // The body line list starts empty and GetFileExporterLinesFromDatabase adds to
                    // it; note that MAHS is passed before MAHC although they are selected in the
                    // opposite order, which has no effect because columns are read by name.
                    if (function == Module.GetPaneLevelAsString(10))
                        fileExporter = new ConfigurationFileExporter(
                                                row.GetValueAsString("U_BOY_FE_HEADERDATAS"),
                                                row.GetValueAsString("U_BOY_FE_HEADERDATAC"),
                                                row.GetValueAsString("U_BOY_FE_BODYDATAS"),
                                                row.GetValueAsString("U_BOY_FE_BODYDATAC"),
                                                row.GetValueAsString("U_BOY_FE_FOOTERDATAS"),
                                                row.GetValueAsString("U_BOY_FE_FOOTERDATAC"),
                                                row.GetValueAsString("U_BOY_FE_HTEMPLATE"),
                                                row.GetValueAsString("U_BOY_FE_BTEMPLATE"),
                                                row.GetValueAsString("U_BOY_FE_FTEMPLATE"),
                                                row.GetValueAsString("U_BOY_FE_MAHS"),
                                                row.GetValueAsString("U_BOY_FE_MAHC"),
                                                row.GetValueAsString("U_BOY_FE_FORNGS"),
                                                row.GetValueAsString("U_BOY_FE_FORNDS"),
                                                row.GetValueAsInteger("U_BOY_FE_FORNDD"),
                                                row.GetValueAsString("U_BOY_FE_FORDTF"),
                                                (ConfigurationFileExporterType) row.GetValueAsInteger("U_BOY_FE_EXPORTTYPE"),
                                                row.GetValueAsString("U_BOY_FE_FILENAME"),
                                                row.GetValueAsString("U_BOY_FE_ENCODING"),
                                                (ConfigurationFileExporterFileType) row.GetValueAsInteger("U_BOY_FE_FILETYPE"),
                                                row.GetValueAsString("U_BOY_FE_OPENDOC") == "Y",
                                                row.GetValueAsString("U_BOY_FE_ADDBREAK") == "Y",
                                                row.GetValueAsString("U_BOY_FE_CODER"),
                                                row.GetValueAsString("U_BOY_FE_LOG"),
                                                new List<ConfigurationFileExporterBodyLines>());

                    // The debug flag is read with GetValueAsBoolean.
                    if (function == Module.GetPaneLevelAsString(6))
                        macro = new ConfigurationMacro(row.GetValueAsString("U_BOY_MCRO"), row.GetValueAsBoolean("U_BOY_MCRODEBUG"));

                    // Three action flags and the block flag are true only for exact "Y"; the
                    // parameter list starts empty and GetCrystalReportParametersFromDatabase fills
                    // it.
                    if (function == Module.GetPaneLevelAsString(7))
                        crystalReport = new ConfigurationCrystalReport(row.GetValueAsString("U_BOY_CRFILE"),
                                                                       row.GetValueAsString("U_BOY_CRACTOR") == "Y",
                                                                       row.GetValueAsString("U_BOY_CRACTPR") == "Y",
                                                                       row.GetValueAsString("U_BOY_CRACTSR") == "Y",
                                                                       (UniversalFunctions.Functions.CrystalReport.Model.CrystalReportSaveFormat)
                                                                       row.GetValueAsInteger("U_BOY_CRSAVEFILEFOR"),
                                                                       row.GetValueAsString("U_BOY_CRPRINTER"),
                                                                       row.GetValueAsString("U_BOY_CRSAVEFILE"),
                                                                       row.GetValueAsString("U_BOY_CRBLOCK") == "Y",
                                                                       (UniversalFunctions.Functions.CrystalReport.Model.CrystalReportDatabaseSource)
                                                                       row.GetValueAsInteger("U_BOY_CRDS"),
                                                                       row.GetValueAsString("U_BOY_CRNUMCPEX"),
                                                                       row.GetValueAsBoolean("U_BOY_OCRAG"),
                                                                       new List<ConfigurationCrystalReportParameter>(),
                                                                       (UniversalFunctions.Functions.CrystalReport.Model.ReportViewerType)
                                                                       row.GetValueAsInteger("U_BOY_VIEWER"),
                                                                       row.GetValueAsString("U_BOY_CRYSVAR"),
                                                                       row.GetValueAsString("U_BOY_CRYVARTI"),
                                                                       row.GetValueAsString("U_BOY_CUSTDS"));

                    // The language column is cast to ProgrammingLanguage without a range check.
                    if (function == Module.GetPaneLevelAsString(8))
                        dynamicCode = new ConfigurationDynamicCode(row.GetValueAsString("U_BOY_DYCO"),
                                                                   (UniversalFunctions.Functions.DynamicCode.Model.ProgrammingLanguage)
                                                                   row.GetValueAsInteger("U_BOY_DYCOL"),
                                                                   row.GetValueAsString("U_BOY_DYCOR"),
                                                                   row.GetValueAsString("U_BOY_DYCOU"));

                    // The line loop needs three parts built first: the no-condition action, an SQL
                    // condition with an empty action list, and an empty final-result list.
                    if (function == Module.GetPaneLevelAsString(9))
                    {
                        // The no-condition final result uses the NC columns, separate from the
                        // per-line final results in BOY_41_FUNC_L04.
                        ConfigurationLineLoopActionFinalResult noConditionFinalResult = new ConfigurationLineLoopActionFinalResult(
                            row.GetValueAsString("U_BOY_LL_NCFRV"),
                            (ConfigurationLineLoopActionFinalResultType)row.GetValueAsInteger("U_BOY_LL_NCFRT"));
                        // The no-condition universal function pair, in the same FPUF then LUF
                        // order as the line actions.
                        ConfigurationLineLoopActionUniversalFunction noConditionLoopActionUniversalFunction =
                            new ConfigurationLineLoopActionUniversalFunction(row.GetValueAsString("U_BOY_LL_NCFPUF"),
                                                                             row.GetValueAsString("U_BOY_LL_NCLUF"));
                        // The single no-condition action gets an empty string and false in the
                        // positions that the line actions fill from the RES and BL columns.
                        ConfigurationLineLoopNoCondition noCondition =
                            new ConfigurationLineLoopNoCondition(new ConfigurationLineLoopAction(string.Empty, false, noConditionLoopActionUniversalFunction,
                                                                                                 noConditionFinalResult));
                        // Its action list is filled later by GetLineLoopSqlConditionsFromDatabase.
                        ConfigurationLineLoopSqlCondition sqlCondition =
                            new ConfigurationLineLoopSqlCondition(row.GetValueAsString("U_BOY_LL_SCSQL"),
                                                                  new List<ConfigurationLineLoopAction>());

                        // The final-result list passed here is the one
                        // GetLineLoopFinalResultsFromDatabase adds to.
                        lineLoop =
                            new ConfigurationLineLoop(row.GetValueAsString("U_BOY_LL_IUID"),
                                                      row.GetValueAsString("U_BOY_LL_ILL") == "Y",
                                                      row.GetValueAsString("U_BOY_LL_ITLST") == "Y",
                                                      (ConfigurationLineLoopDirection)
                                                      row.GetValueAsInteger("U_BOY_LL_DIR"),
                                                      (ConfigurationLineLoopConditionType)
                                                      row.GetValueAsInteger("U_BOY_LL_CT"), noCondition, sqlCondition,
                                                      new List<ConfigurationLineLoopFinalResult>(),
                                                      row.GetValueAsString("U_BOY_LL_FDLL") == "Y");
                    }

                    // Reads the same title, status, height and width columns as the SQL report;
                    // the parameter list starts empty for GetDashboardLinesFromDatabase.
                    if (function == Module.GetPaneLevelAsString(12))
                        dashboard = new ConfigurationDashboard(row.GetValueAsString("U_BOY_DASHBOARD"),
                                                               row.GetValueAsString("U_BOY_TIT"),
                                                               row.GetValueAsString("U_BOY_STA"),
                                                               row.GetValueAsInteger("U_BOY_HGT"),
                                                               row.GetValueAsInteger("U_BOY_WDT"),
                                                               new List<ConfigurationDashboardParameter>(),
                                                               row.GetValueAsBoolean("U_BOY_SHOWDB"),
                                                               row.GetValueAsBoolean("U_BOY_SAVEDB"),
                                                               row.GetValueAsString("U_BOY_DBFP"),
                                                               (Shared.Model.B1DashboardSaveFormat) row.GetValueAsInteger("U_BOY_DBFT"),
                                                               row.GetValueAsBoolean("U_BOY_OSDB"));

                    // Dictionary.Add throws ArgumentException on a repeated key, so two header
                    // codes that differ only in letter case abort the whole load; the finally
                    // block still closes the reader.
                    result.Add(code.ToUpperInvariant(),
                               new Configuration(code.ToUpperInvariant(),
                                                 name, remarks, function, messageToBeShown, sqlReport, externalLauncher, macro,
                                                 crystalReport, dynamicCode, lineLoop, mhsv, contentCreator, fileExporter, fileImporter, dashboard,
                                                 category));

                }
            }
            finally
            {
                // Closes the reader whether the loop finished or threw.
                reader.Close();
            }
        }

        /// <summary>
        /// Delegates the choice of a new code to SuggestNewMasterDataUdoController with this table
        /// and the "UF-" prefix; the optional reserved codes are passed through unchanged, null by
        /// default.
        /// </summary>
        public static string GetNextCode(List<string> alreadyReservedCodes = null)
        {
            // Works on the table name directly and does not consult or change the cache.
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_41_FUNCTIONS", "UF-", alreadyReservedCodes);
        }

        /// <summary>
        /// Maps the configuration's Function, read as an integer, to a translated type name; a null
        /// Function converts to 0 and gets the default text, while non-numeric text makes
        /// Convert.ToInt32 throw FormatException.
        /// </summary>
        public static string GetFunctionTypeDescription(Configuration configuration)
        {
            switch (Convert.ToInt32(configuration.Function))
            {
                case 4:
                    // Types 1 to 9 and 12 have a case; 10 and 11 have none and fall through to the
                    // default text.
                    return LRF.Translation.ContentCreator;
                case 5:
                    return LRF.Translation.ExternalLauncher;
                case 6:
                    return LRF.Translation.Macro;
                case 2:
                    return SBO.QuariFen.LRF.SboTranslation.Message;
                case 1:
                    return LRF.Translation.MustHaveSpecificValue;
                case 3:
                    return LRF.Translation.SqlReport;
                case 7:
                    return SBO.QuariFen.LRF.SboTranslation.CrystalReport;
                case 9:
                    return LRF.Translation.LineLoop;
                case 8:
                    return LRF.Translation.DynamicCode;
                case 12:
                    return LRF.Translation.Dashboard;
                default:
                    // Returned for any number without a case, including 0, 10 and 11; this text is
                    // not translated.
                    return "UNKNOWN UNIVERSAL FUNCTION TYPE";
            }
        }

        #endregion

        #endregion
    }
}
