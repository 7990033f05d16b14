/*
 * Reads Crystal report definitions and their parameter lines from two user tables, checks codes
 * and references, and inserts new definitions through the user object. GetCrystalReportDefinitions
 * builds one definition per header row with no parameters. AddParameterData then loads every
 * parameter line in one query and attaches the matching lines to each definition.
 * AddReportDefinitionToUdo only inserts and never updates an existing code. The delete check looks
 * at the configuration line table, which refers to definitions by code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Model;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;
using Shared.Control;

namespace B1Print.Control
{
    public static class CrystalReportDefinitionController
    {
        /// <summary>
        /// Get all the report definitions from the database
        /// </summary>
        /// <returns>Dictionary of CrystalReportDefinition by code</returns>
        public static Dictionary<string, CrystalReportDefinition> GetCrystalReportDefinitions()
        {
            // Keyed by Code with the default case-sensitive comparer, so Add throws
            // ArgumentException if two rows share a code.
            var result = new Dictionary<string, CrystalReportDefinition>();

            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("[Code], ");
            query.AppendFormat("[Name], ");
            query.AppendFormat("[U_{0}], ", "BOY_REMARKS");
            query.AppendFormat("[U_{0}], ", "BOY_FILE");
            query.AppendFormat("[U_{0}], ", "BOY_SOURCE");
            query.AppendFormat("[U_{0}] ", "BOY_CSOURCE");
            query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_DEF");

            var reportConfigurationReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString());
            // The reader is closed in finally, so it is released even when a row fails to convert
            // or a duplicate code throws.
            try
            {
                foreach (var reportConfigurationRow in reportConfigurationReader.Rows)
                {
                    string code = reportConfigurationRow.GetValueAsString("Code");
                    string name = reportConfigurationRow.GetValueAsString("Name");
                    string remarks = reportConfigurationRow.GetValueAsString("U_BOY_REMARKS");
                    string crystalReportPath = reportConfigurationRow.GetValueAsString("U_BOY_FILE");
                    // The stored integer is cast straight to the enum, and a value with no
                    // matching member still casts without error.
                    ReportDatasource reportDatasource = (ReportDatasource)reportConfigurationRow.GetValueAsInteger("U_BOY_SOURCE");
                    string customReportDataSource = reportConfigurationRow.GetValueAsString("U_BOY_CSOURCE");

                // Parameters start as null here and are filled afterwards by AddParameterData.
                result.Add(code, 
                        new CrystalReportDefinition(code,
                            name,
                            remarks,
                            crystalReportPath,
                            reportDatasource,
                            null,
                            customReportDataSource));
                }
            }
            finally
            {
                reportConfigurationReader.Close();
            }

            // Runs after the reader is closed and every definition exists, because it attaches
            // lines by looking up keys in result.
            AddParameterData(result);

            return result;
        }

        /// <summary> Check if the code has already been used in the crystal reports table </summary>
        public static bool Exist(string code)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("T0.Code "); 
            query.AppendFormat("FROM [@{0}] T0 ", "BOY_85_REP_DEF");
            // Single quotes are doubled, so a code A'B becomes A''B inside the N'' literal, and a
            // null code is searched as an empty string.
            query.AppendFormat("WHERE T0.Code = N'{0}'", (code ?? string.Empty).Replace("'", "''"));
            // True when the query returns a non-empty Code, meaning at least one row matched.
            return (!string.IsNullOrEmpty(DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(query.ToString())));
        }

        /// <summary>
        ///  Creates the CrystalReportDefinition when it does not exist yet
        /// </summary>
        public static void AddReportDefinitionToUdo(CrystalReportDefinition definition)
        {
            B1UserObjectMasterData b1Doc = new B1UserObjectMasterData("BOY_85_REPORTDEF");
            // A record that already has this code is left unchanged, so repeated calls add nothing
            // and edits are not saved here.
            if (!b1Doc.ExistRecord(definition.Code))
            {
                b1Doc["Code"].ValueAsString = definition.Code;
                b1Doc["Name"].ValueAsString = definition.Name;
                b1Doc["U_BOY_FILE"].ValueAsString = definition.CrystalReportFilePath;
                b1Doc["U_BOY_REMARKS"].ValueAsString = definition.Remarks;
                b1Doc["U_BOY_SOURCE"].ValueAsInteger = (int)definition.ReportDataSource;
                b1Doc["U_BOY_CSOURCE"].ValueAsString = definition.CustomReportDataSource;

                B1UserObjectLineCollection lines = b1Doc.Childs["BOY_85_REP_DEF_L"].Lines;
                // Each parameter becomes one child line, and a null Parameters collection makes
                // the foreach throw NullReferenceException.
                foreach (CrystalReportDefinitionParameter line in definition.Parameters)
                {
                    B1UserObjectLine newLine = lines.Add();
                    newLine["U_BOY_PNAME"].ValueAsString = line.ParameterName;
                    newLine["U_BOY_PVALUE"].ValueAsString = line.ParameterValue;
                }
                // The header and all child lines are sent together in this single Add.
                b1Doc.Add();
            }
        }

        /// <summary> Get all parameters </summary>
        private static void AddParameterData(IDictionary<string, CrystalReportDefinition> result)
        {
            // Loads the lines of every definition in one query rather than one query per
            // definition.
            List<CrystalReportDefinitionParameter> allLines = new List<CrystalReportDefinitionParameter>();
            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("Code, ");
            query.AppendFormat("[U_{0}], ", "BOY_PNAME");
            query.AppendFormat("[U_{0}] ", "BOY_PVALUE");
            query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_DEF_L");

            var reportConfigurationReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString());
            try
            {
                foreach (var reportConfigurationRow in reportConfigurationReader.Rows)
                {
                    string reportDefinitionCode = reportConfigurationRow.GetValueAsString("Code");
                    string parameterName = reportConfigurationRow.GetValueAsString("U_BOY_PNAME");
                    string parameterValue= reportConfigurationRow.GetValueAsString("U_BOY_PVALUE");

                    allLines.Add(new CrystalReportDefinitionParameter(reportDefinitionCode, parameterName, parameterValue));
                }
            }
            finally
            {
                reportConfigurationReader.Close();
            }

            foreach (KeyValuePair<string, CrystalReportDefinition> keyValuePair in result)
            {
                string key = keyValuePair.Key;
                // Codes are compared after ToUpperInvariant, so a line with code "cr-001" attaches
                // to definition "CR-001". A definition without lines gets an empty list, not null.
                if (result.ContainsKey(key))
                    result[key].Parameters =
                        allLines.Where(x => x.Code.ToUpperInvariant() == key.ToUpperInvariant()).ToList();
            }
        }

        /// <summary>
        /// Returns true only when no configuration line has this code in its crystal column; a
        /// count of 2, for example, gives false.
        /// </summary>
        public static bool IsAllowedToDelete(string code)
        {
            StringBuilder query = new StringBuilder();
            query.AppendFormat("SELECT COUNT(*) ");
            query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_CONFIGL");
            query.AppendFormat("WHERE [U_{0}] = N'{1}'", "BOY_CRYSTAL", (code ?? string.Empty).Replace("'", "''"));
            try
            {
                int amount = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(query.ToString());
                return amount == 0;
            }
            catch (System.Exception ex)
            {
                // Any query failure is logged and treated as not allowed, so deletion is blocked
                // when the check cannot run.
                Log.WriteDefaultLogEntry(ex.Message);
                return false;
            }
        }

        /// <summary> Get the total number report definitions </summary>
        public static int GetNumberOfReportDefinitions()
        {
            // Counts every row in the header table.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT COUNT(*) FROM [@BOY_85_REP_DEF]");
        }

        /// <summary> Get the next autogenerated code </summary>
        /// <param name="alreadyReservedCodes"> Codes already reserved by the user </param>
        public static string GetNextCode(List<string> alreadyReservedCodes = null)
        {
            // Hands the header table and the "CR-" prefix to the shared generator, and passes on
            // the codes in alreadyReservedCodes.
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_85_REP_DEF", "CR-", alreadyReservedCodes);
        }
    }
}
