/*
 * Turns a mass delivery configuration into a SQL Server or SAP HANA query, then turns the rows
 * that query returns into print entries. A configuration type is mapped back to a form type
 * through GetConfigurationTypes. The form type is mapped to a table and its key columns through
 * GetTableAndFieldFromFormType, and those names, together with the run options, drive
 * GetSqlFromConfiguration or GetSqlFromConfigurationHana. CreateExternalFormPrintingData then
 * reads the aliases those builders write (DocEntry, DocNum, CardCode, BoMItemCode) to build one
 * ExternalFormPrintingData per row. The only shared state is the cached combobox dictionary, which
 * is filled on first use and kept for as long as the static class lives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.Control.DI;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using SBO.Logging;

namespace B1Print.Control
{
    /// <summary>
    /// Class with helper methods to mass delivery console and mass delivery execution
    /// </summary>
    public static class MassDeliveryHelperController
    {
        /// <summary>
        /// Sentinel table name for form type "-1", which configuration type "00000035" maps to. It
        /// never reaches a FROM clause, because both SQL builders return a one-row dummy query for
        /// that configuration before any table lookup. CreateExternalFormPrintingData only compares
        /// against it to decide that a row becomes an internal print entry.
        /// </summary>
        private const string InteralDocumentTable = "InteralDocument";

        /// <summary>
        /// Combobox values keyed by configuration type. GetConfigurationTypesAsValidValues builds
        /// this once and afterwards returns it unchanged; it is null until that first call. Nothing
        /// here clears it, so the form titles and the purchase quotation support check are read
        /// only once.
        /// </summary>
        static Dictionary<string, string> _cachedValidValues;

        /// <summary>
        /// Creates external form printing data collection of documents that need to be printed
        /// </summary>
        /// <param name="includDocumentAlreadyHandled">Include document that posted to log table, filter value from console</param>
        /// <param name="selectedConfiguration">Selected configuration for the print</param>
        /// <param name="re">Data reader to add documents to handle from printing</param>
        /// <param name="reportEvent">Report event</param>
        /// <returns>External print data collection</returns>
        public static List<ExternalFormPrintingData> CreateExternalFormPrintingData(bool includDocumentAlreadyHandled, MassDelivery selectedConfiguration, IDataLayerReader re, ReportEvent reportEvent)
        {
            var retVal = new List<ExternalFormPrintingData>();
            // The configuration type is resolved once for the whole reader, so every row goes down
            // the same branch of the switch below. An unknown configuration type therefore fails
            // before the first row is read.
            var tableAndField = MassDeliveryHelperController.GetTableAndFieldFromDocumentType(selectedConfiguration.ConfigurationType);
            // Computed once before the loop. The flag is true only when the base configuration
            // enables bank-in integration and at least one report configuration exists for the
            // account balance form type. It is then handed unchanged to HandelBankInIntegration
            // for every business partner row.
            var useBankInIntegration = BaseConfigurationController.GetBaseConfiguration().UseBankInIntegration && ReportConfigurationController.HasConfigurations("BOY_85_ACCTBAL", reportEvent);

            // Every branch adds exactly one entry, so the result has as many entries as the reader
            // has rows, and no row is skipped.
            foreach (IDataLayerReaderRow r in re.Rows)
            {
                // Reset for each row. It stays empty for internal and BOM rows and for tables
                // whose mapping has no card code column, and that empty value is what the print
                // entry receives.
                string cardCode = string.Empty;
                string tableName = tableAndField.Table;
                switch (tableName)
                {
                    // Internal configuration. Each row, normally the single row of the dummy
                    // query, yields one internal print entry with no table, card code, language or
                    // document key, and no column of the row is read.
                    case InteralDocumentTable:
                        {
                            var data = new ExternalFormPrintingData(ExternalPrintSource.InternalPrinting, string.Empty, string.Empty, null, new DocumentData(string.Empty));
                            retVal.Add(data);
                            break;
                        }

                    // BOM rows carry no document number. The item code comes from the BoMItemCode
                    // alias that both SQL builders always select for form type "672", and cardCode
                    // is still empty at this point.
                    case "OITT":
                        {
                            string bomItemCode = r.GetValueAsString("BoMItemCode");
                            var data = new ExternalFormPrintingData(ExternalPrintSource.DocumentPrinting, tableAndField.Table, cardCode, null, new DocumentData(bomItemCode));
                            retVal.Add(data);
                            break;
                        }

                    case "OCRD":
                        {
                            // Account balance rows. CardCode can be read here because the OCRD
                            // mapping in GetTableAndFieldFromFormType defines a card code column,
                            // so the builders select it.
                            cardCode = r.GetValueAsString("CardCode");
                            int? languageCode = null;
                            // The language is looked up only when the company has multi-language
                            // support; otherwise it is passed on as null.
                            if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                            {
                                languageCode = LanguageController.GetLanguageFromBpCode(cardCode);
                            }

                            // Placeholder account balance data created before the bank-in step, so
                            // that the entry has extra data even when that step throws.
                            var extraData = new AccountBalanceData("<<BANKIN INTEGRATION IS NOT ACTIVE IN BASE CONFIG>>", null);
                            var bp = new BusinessPartnerModel(cardCode, languageCode);
                            try
                            {
                                // Fixed run options: every date argument is DateTime.MinValue and
                                // the age method is Due. The remaining arguments are passed as
                                // they stand.
                                var options = new AccountBalanceRunOptions(DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, DateTime.MinValue, AccountBalanceAgeMethod.Due, false, -1);
                                AccountBalanceController.HandelBankInIntegration(useBankInIntegration, extraData, bp, options);
                            }
                            catch (Exception e)
                            {
                                // A failure for one partner is only logged with its code and the
                                // exception text. The loop goes on, and the partner is still added
                                // with whatever extraData holds at that point.
                                Log.WriteDefaultLogEntry(string.Format("Could not update BankInformation for {0} - {1}", bp.BpCode, e));
                            }

                            // Account balance entries always name table OCRD, whatever the mapping
                            // table was called.
                            var data = new ExternalFormPrintingData(ExternalPrintSource.AccountBalancePrinting, "OCRD", cardCode, languageCode, extraData);
                            retVal.Add(data);
                            break;
                        }

                    default:
                        {
                            // DocEntry and DocNum can always be read on this path, because both
                            // builders select those aliases, either as the mapped column or as the
                            // constant 0 when the mapping has none.
                            int docEntry = r.GetValueAsInteger("DocEntry");
                            int docNum = r.GetValueAsInteger("DocNum");
                            int? lanuageCode = null;

                            // CardCode is read only when the mapping has a card code column. That
                            // is exactly the case in which the builders select T0.<column> AS
                            // CardCode, so the check must stay aligned with the SQL builders.
                            if (!string.IsNullOrEmpty(tableAndField.CardCode))
                            {
                                cardCode = r.GetValueAsString("CardCode");
                            }

                            if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                            {
                                // Sales and purchase documents have their language read by table
                                // and DocEntry. Other forms use the business partner's language,
                                // looked up with a card code that is empty when the table has no
                                // card code column.
                                if (FormType.IsSalesOrPurchaseDocument(FormType.GetFromTable(tableAndField.Table)))
                                {
                                    lanuageCode = LanguageController.GetLanguageFromDocument(tableAndField.Table, docEntry);
                                }
                                else
                                {
                                    lanuageCode = LanguageController.GetLanguageFromBpCode(cardCode);
                                }
                            }
                            var data = new ExternalFormPrintingData(ExternalPrintSource.DocumentPrinting, tableAndField.Table, cardCode, lanuageCode, new DocumentData(docEntry, docNum));
                            retVal.Add(data);
                        }

                        break;
                }
            }

            // Entries come out in the order re.Rows yields the rows.
            return retVal;
        }

        /// <summary>
        /// Creates Sql from configuration data
        /// </summary>
        /// <param name="customDocumentPrinting">customDocumentPrinting configuration</param>
        /// <param name="executeMassDeliveryParams">Execute mass delivery parameters</param>
        /// <returns>Sql to run from mass delivery config</returns>
        public static string GetSqlFromConfiguration(MassDelivery customDocumentPrinting, ExecuteMassDeliveryParams executeMassDeliveryParams)
        {
            // Configuration "00000035" is the one mapped to the internal form type "-1". A single
            // dummy row is enough, because CreateExternalFormPrintingData turns each row into one
            // internal entry and reads no columns from it.
            if (customDocumentPrinting.ConfigurationType == "00000035")
            {
                return "SELECT TOP 1 'Dummy' AS 'Dummy'";
            }

            // Reverse lookup from configuration type to form type. The configuration values are
            // distinct, so at most one key matches; an unknown type gives a null key, which is
            // then handed to GetTableAndFieldFromFormType.
            string formType = GetConfigurationTypes().FirstOrDefault(x => x.Value == customDocumentPrinting.ConfigurationType).Key;
            var data = GetTableAndFieldFromFormType(formType);

            // Object id as written to the delivery log. It is used further down to exclude entries
            // that were already handled for this object.
            string objectId = GetObjectIdFromFormAndTable(formType, data.Table);

            // Every fragment written before DocNum ends in ", ", and DocNum closes the select list
            // without a comma, so any new column must go before DocNum. Example with the standard
            // document mapping, no preview and no extra columns: SELECT DISTINCT T0.DocEntry AS
            // DocEntry, T0.CardCode AS CardCode, T0.DocNum AS DocNum FROM <table> T0 ...
            var str = new StringBuilder();
            str.AppendFormat("SELECT ");

            // DISTINCT is written unless the configuration sets IgnoreDistinct, so identical
            // result rows are otherwise returned only once.
            if (!customDocumentPrinting.IgnoreDistinct)
            {
                str.AppendFormat("DISTINCT ");
            }

            // A table without a key column still returns a DocEntry column with value 0. This lets
            // CreateExternalFormPrintingData read DocEntry as an integer for every row.
            if (!string.IsNullOrEmpty(data.DocEntry))
            {
                str.AppendFormat("T0.{0} AS DocEntry, ", data.DocEntry);
            }
            else
            {
                str.AppendFormat("0 AS DocEntry, ");
            }

            // CardCode is selected only when the mapping defines it, matching the same test in
            // CreateExternalFormPrintingData.
            if (!string.IsNullOrEmpty(data.CardCode))
            {
                str.AppendFormat("T0.{0} AS CardCode, ", data.CardCode);
            }

            // Extra display columns for the preview form. AddPreviewSql ends each of them with a
            // comma, so DocNum can follow.
            if (executeMassDeliveryParams.OpenPreviewForm)
            {
                MassDeliveryHelperController.AddPreviewSql(data, str, formType);
            }

            // BOM columns are written for form type "672" whether or not a preview is open,
            // because CreateExternalFormPrintingData reads BoMItemCode from every BOM row.
            if (formType == "672")
            {
                str.AppendFormat("T0.{0} AS BoMItemCode, ", "Code");
                str.AppendFormat("(SELECT TS0.ItemName FROM OITM TS0 WHERE TS0.ItemCode = T0.{0}) AS BoMItemName, ", "Code");
                str.AppendFormat("T0.{0} AS BoMType, ", "TreeType");
            }

            // DocNum closes the select list. Like DocEntry, it falls back to the constant 0, so
            // the alias always exists.
            if (!string.IsNullOrEmpty(data.DocNum))
            {
                str.AppendFormat("T0.{0} AS DocNum ", data.DocNum);
            }
            else
            {
                str.AppendFormat("0 AS DocNum ");
            }

            // Configured extra columns go after DocNum, each preceded by the comma that
            // AddAdditionalFields writes.
            AddAdditionalFields(customDocumentPrinting, str);

            // SqlWhere is placed right after the table alias, so it may carry its own WHERE
            // clause. It is upper-cased below without a null check, so it must not be null.
            str.AppendFormat("FROM {0} T0 {1}", data.Table, customDocumentPrinting.SqlWhere);
            // Every later filter begins with " AND ". So when SqlWhere contains no WHERE, a
            // neutral WHERE 1 = 1 is added. For example, an empty SqlWhere gives "FROM <table> T0
            // WHERE 1 = 1  AND T0.Printed = 'N'".
            if (!customDocumentPrinting.SqlWhere.ToUpperInvariant().Contains("WHERE"))
            {
                str.AppendFormat(" WHERE 1 = 1 ");
            }

            // Status filters follow each table's own columns. Sales and purchase documents use
            // Printed, DocStatus and CANCELED; the other form types below use their own status
            // column and open value.
            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.Printed = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    str.AppendFormat(" AND T0.DocStatus = 'O'");
                }

                if (executeMassDeliveryParams.ExcludeCanceled)
                {
                    str.AppendFormat(" AND T0.CANCELED = 'N'");
                }

                // The isIns flag narrows these form types further: "133" and "60090" keep rows
                // with 'N', and "60091" keeps rows with 'Y'.
                if (formType == "133" || formType == "60090")
                {
                    str.AppendFormat(" AND T0.isIns = 'N'");
                }

                if (formType == "60091")
                {
                    str.AppendFormat(" AND T0.isIns = 'Y'");
                }
            }
            else if (formType == "85")
            {
                // Pick lists: the open-only option keeps every status except 'C', rather than
                // matching a single open value.
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.Printed = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    str.AppendFormat(" AND T0.Status <> 'C'");  // 'criteria e 'Closed' in 85.js   
                }
            }
            else if (formType == "940" || formType == "1250000940" || formType == "720" || formType == "721")
            {
                // These form types share the Printed and DocStatus = 'O' filters, but
                // ExcludeCanceled is not applied to them.
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.Printed = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    str.AppendFormat(" AND T0.DocStatus = 'O'");  // 'criteria e 'Closed' in 940/720/721.js   
                }
            }
            else if (formType == "65211")
            {
                // Form type "65211" treats Status 'R' as its open state when the open-only option
                // is set.
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.Printed = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    str.AppendFormat(" AND T0.Status = 'R'");  // 'criteria e 'Closed' in 65211.js   
                }
            }
            else if (formType == "BOY_85_ACCTBAL")
            {
                // The business partner range, group, property and zero-balance options are turned
                // into a condition string by AccountBalanceController and appended as is. No
                // Printed or status filter applies to business partners.
                string where = AccountBalanceController.GetSqlCondition(executeMassDeliveryParams.BpFrom, executeMassDeliveryParams.BpTo, executeMassDeliveryParams.BpGroup, executeMassDeliveryParams.BpProperties, executeMassDeliveryParams.BpPropertiesAndOr, executeMassDeliveryParams.BpPropertiesIgnore, executeMassDeliveryParams.BpIncludeBpsWithZeroBalance);
                str.AppendFormat(" {0} ", where);
            }
            else if (formType == "170" || formType == "426")
            {
                // Payment forms filter only on Printed; the open-only and exclude-cancelled
                // options have no effect here.
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.Printed = 'N'");
                }
            }

            // DateTime.MinValue means no lower bound. The date is written as an invariant-culture
            // yyyyMMdd literal, so the user's culture does not change it. The column comes from
            // GetPostingDateFieldName, which throws for form types it does not list, so setting a
            // date range for such a form makes query building fail.
            if (executeMassDeliveryParams.FromDate != DateTime.MinValue)
            {
                str.AppendFormat(" AND T0.{0} >= '{1}'", GetPostingDateFieldName(formType), executeMassDeliveryParams.FromDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            }

            // Same rule for the upper bound; both bounds are inclusive.
            if (executeMassDeliveryParams.ToDate != DateTime.MinValue)
            {
                str.AppendFormat(" AND T0.{0} <= '{1}'", GetPostingDateFieldName(formType), executeMassDeliveryParams.ToDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            }

            // A value of 0 means no bound. The range applies to the DocNum column of the mapping;
            // for example, 100 and 200 give T0.DocNum >= 100 AND T0.DocNum <= 200 for standard
            // documents.
            if (executeMassDeliveryParams.InternalNumberFrom != 0)
            {
                str.AppendFormat(" AND T0.{0} >= {1}", data.DocNum, executeMassDeliveryParams.InternalNumberFrom);
            }

            if (executeMassDeliveryParams.InternalNumberTo != 0)
            {
                str.AppendFormat(" AND T0.{0} <= {1}", data.DocNum, executeMassDeliveryParams.InternalNumberTo);
            }

            // Unless already handled documents are included, a row is skipped when its key appears
            // in the delivery log for this object id with an action other than 1. Keys logged only
            // with action 1 stay selectable.
            if (!executeMassDeliveryParams.IncludDocumentAlreadyHandled)
            {
                // Without a DocEntry column, the constant '0' is compared instead. The clause then
                // excludes either every row or none, depending on whether the log holds entry 0
                // for this object id.
                string docEntry = !string.IsNullOrEmpty(data.DocEntry) ? "T0." + data.DocEntry : "'0'";

                // add subquery to check that its not already posted to the log file
                str.AppendFormat(" AND {0} NOT IN ", docEntry);
                str.AppendFormat("("); // open parentes
                str.AppendFormat("    SELECT");
                str.AppendFormat("    TS0.U_{0}", "BOY_ENTRY");
                str.AppendFormat("    FROM [@{0}] TS0", "BOY_85_DEL_LOG");
                str.AppendFormat("    WHERE TS0.U_{0} <> {1}", "BOY_ACTION", 1);
                str.AppendFormat("    AND TS0.U_{0} = '{1}'", "BOY_OBJECTID", objectId);
                str.AppendFormat(")"); // close parentes
            }

            // The order text is appended verbatim after a space, so it must contain the full ORDER
            // BY clause itself.
            if (!string.IsNullOrEmpty(customDocumentPrinting.SqlOrderBy))
            {
                str.AppendFormat(" " + customDocumentPrinting.SqlOrderBy);
            }

            return str.ToString();
        }

        /// <summary>
        /// Appends the comma-separated AdditionalColumns after DocNum. Blank entries are dropped
        /// and each name is trimmed. For example, " T0.DocTotal, ,T0.DocDate" becomes ",
        /// T0.DocTotal, T0.DocDate ", with a leading comma to follow DocNum and a trailing space
        /// before FROM. Nothing is written when no names remain.
        /// </summary>
        private static void AddAdditionalFields(MassDelivery customDocumentPrinting, StringBuilder stringbuilder)
        {
            if (!string.IsNullOrWhiteSpace(customDocumentPrinting.AdditionalColumns))
            {
                var columns = customDocumentPrinting.AdditionalColumns.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => x.Trim()).ToList();
                if (columns.Count > 0)
                {
                    stringbuilder.AppendFormat(", ");
                    var columnsText = string.Join(", ", columns.ToArray());
                    stringbuilder.AppendFormat(columnsText);
                    stringbuilder.AppendFormat(" ");
                }
            }
        }

        /// <summary>
        /// creates Hana sql from configuration data
        /// </summary>
        /// <param name="customDocumentPrinting">customDocumentPrinting configuration</param>
        /// <param name="executeMassDeliveryParams">Execute mass delivery parameters</param>
        /// <returns>Sql to run from mass delivery config</returns>
        public static string GetSqlFromConfigurationHana(MassDelivery customDocumentPrinting, ExecuteMassDeliveryParams executeMassDeliveryParams)
        {
            if (customDocumentPrinting.ConfigurationType == "00000035")
            {
                // Same single dummy row for the internal configuration. HANA needs a FROM clause,
                // so its one-row DUMMY table is used.
                return "SELECT TOP 1 'Dummy' AS \"Dummy\" FROM DUMMY";
            }

            string formType = GetConfigurationTypes().FirstOrDefault(x => x.Value == customDocumentPrinting.ConfigurationType).Key;
            var data = GetTableAndFieldFromFormType(formType);

            string objectId = GetObjectIdFromFormAndTable(formType, data.Table);

            // Builds the same select list and filters as GetSqlFromConfiguration, but with
            // double-quoted identifiers. A change to one builder normally needs the same change in
            // the other, so that both databases select the same rows and aliases.
            var str = new StringBuilder();
            // Unlike the SQL Server builder, DISTINCT is always written here, and IgnoreDistinct
            // is not read.
            str.AppendFormat("SELECT DISTINCT ");

            if (!string.IsNullOrEmpty(data.DocEntry))
            {
                // Table and column names are quoted so HANA keeps their case. The aliases such as
                // DocEntry stay unquoted, as in the SQL Server builder.
                str.AppendFormat("T0.\"{0}\" AS DocEntry, ", data.DocEntry);
            }
            else
            {
                str.AppendFormat("0 AS DocEntry, ");
            }

            if (!string.IsNullOrEmpty(data.CardCode))
            {
                str.AppendFormat("T0.\"{0}\" AS CardCode, ", data.CardCode);
            }

            if (executeMassDeliveryParams.OpenPreviewForm)
            {
                // Same preview columns as on SQL Server, produced by the HANA variant so the
                // quoting matches.
                AddPreviewSqlHana(data, str, formType);
            }

            if (formType == "672")
            {
                str.AppendFormat("T0.\"{0}\" AS BoMItemCode, ", "Code");
                str.AppendFormat("(SELECT TS0.\"ItemName\" FROM \"OITM\" TS0 WHERE TS0.\"ItemCode\" = T0.\"{0}\") AS BoMItemName, ", "Code");
                str.AppendFormat("T0.\"{0}\" AS BoMType, ", "TreeType");
            }

            if (!string.IsNullOrEmpty(data.DocNum))
            {
                str.AppendFormat(" T0.\"{0}\" AS DocNum ", data.DocNum);
            }
            else
            {
                str.AppendFormat(" 0 AS DocNum ");
            }

            AddAdditionalFields(customDocumentPrinting, str);

            // The table name is quoted; SqlWhere follows it unchanged and, as in the SQL Server
            // builder, must not be null.
            str.AppendFormat("FROM \"{0}\" T0 {1}", data.Table, customDocumentPrinting.SqlWhere);

            if (!customDocumentPrinting.SqlWhere.ToUpperInvariant().Contains("WHERE"))
            {
                str.AppendFormat(" WHERE 1 = 1 ");
            }

            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.\"Printed\" = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    str.AppendFormat(" AND T0.\"DocStatus\" = 'O'");
                }

                if (executeMassDeliveryParams.ExcludeCanceled)
                {
                    str.AppendFormat(" AND T0.\"CANCELED\" = 'N'");
                }

                if (formType == "133" || formType == "60090")
                {
                    str.AppendFormat(" AND T0.\"isIns\" = 'N'");
                }

                if (formType == "60091")
                {
                    str.AppendFormat(" AND T0.\"isIns\" = 'Y'");
                }
            }
            else if (formType == "85")
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.\"Printed\" = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    str.AppendFormat(" AND T0.\"Status\" <> 'C'");  // 'criteria e 'Closed' in 85.js   
                }
            }
            else if (formType == "940" || formType == "1250000940" || formType == "720" || formType == "721")
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.\"Printed\" = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    str.AppendFormat(" AND T0.\"DocStatus\" = 'O'");  // 'criteria e 'Closed' in 940/720/721.js   
                }
            }
            else if (formType == "65211")
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.\"Printed\" = 'N'");
                }

                if (executeMassDeliveryParams.OpenDocumentsOnly)
                {
                    str.AppendFormat(" AND T0.\"Status\" = 'R'");  // 'criteria e 'Closed' in 65211.js   
                }
            }
            else if (formType == "BOY_85_ACCTBAL")
            {
                // Uses the HANA variant of the account balance condition, so its quoting matches
                // the rest of this query.
                string where = AccountBalanceController.GetSqlConditionHana(executeMassDeliveryParams.BpFrom, executeMassDeliveryParams.BpTo, executeMassDeliveryParams.BpGroup, executeMassDeliveryParams.BpProperties, executeMassDeliveryParams.BpPropertiesAndOr, executeMassDeliveryParams.BpPropertiesIgnore, executeMassDeliveryParams.BpIncludeBpsWithZeroBalance);
                str.AppendFormat(" {0} ", where);
            }
            else if (formType == "170" || formType == "426")
            {
                if (!executeMassDeliveryParams.IncludeDocumentsAlreadyPrinted)
                {
                    str.AppendFormat(" AND T0.\"Printed\" = 'N'");
                }
            }

            // Same inclusive yyyyMMdd bounds as the SQL Server builder, with the same
            // GetPostingDateFieldName limits on which form types accept a date range.
            if (executeMassDeliveryParams.FromDate != DateTime.MinValue)
            {
                str.AppendFormat(" AND T0.\"{0}\" >= '{1}'", GetPostingDateFieldName(formType), executeMassDeliveryParams.FromDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            }

            if (executeMassDeliveryParams.ToDate != DateTime.MinValue)
            {
                str.AppendFormat(" AND T0.\"{0}\" <= '{1}'", GetPostingDateFieldName(formType), executeMassDeliveryParams.ToDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture));
            }

            if (executeMassDeliveryParams.InternalNumberFrom != 0)
            {
                str.AppendFormat(" AND T0.\"{0}\" >= {1}", data.DocNum, executeMassDeliveryParams.InternalNumberFrom);
            }

            if (executeMassDeliveryParams.InternalNumberTo != 0)
            {
                str.AppendFormat(" AND T0.\"{0}\" <= {1}", data.DocNum, executeMassDeliveryParams.InternalNumberTo);
            }

            if (!executeMassDeliveryParams.IncludDocumentAlreadyHandled)
            {
                // The key is double-quoted, or replaced by the literal '0' when the table has no
                // key, with the same all-or-none effect as in the SQL Server builder.
                string docEntry = !string.IsNullOrEmpty(data.DocEntry) ? "T0.\"" + data.DocEntry + "\"" : "'0'";

                // add subquery to check that its not already posted to the log file
                str.AppendFormat(" AND CAST({0} AS NVARCHAR(50)) NOT IN ", docEntry);
                str.AppendFormat("("); // open parentes
                str.AppendFormat("    SELECT");
                str.AppendFormat("    TS0.\"U_{0}\"", "BOY_ENTRY");
                str.AppendFormat("    FROM \"@{0}\" TS0", "BOY_85_DEL_LOG");
                str.AppendFormat("    WHERE TS0.\"U_{0}\" <> {1}", "BOY_ACTION", 1);
                str.AppendFormat("    AND TS0.\"U_{0}\" = '{1}'", "BOY_OBJECTID", objectId);

                str.AppendFormat(")"); // close parentes
            }

            // order by
            if (!string.IsNullOrEmpty(customDocumentPrinting.SqlOrderBy))
            {
                str.AppendFormat(" " + customDocumentPrinting.SqlOrderBy);
            }

            return str.ToString();
        }

        /// <summary>
        /// Contailer for Print params.
        /// Needed for preview run
        /// </summary>
        public class TableAndField
        {
            /// <summary>
            /// Column names for one form type's table. An empty string means the table has no such
            /// column, and the SQL builders test each name with IsNullOrEmpty before selecting it.
            /// All values are set only through the constructor.
            /// </summary>
            public string Table { get; private set; }
            public string DocEntry { get; private set; }
            public string DocNum { get; private set; }
            public string CardCode { get; private set; }
            public string CardName { get; private set; }
            /// <summary>
            /// Only the BOM mapping sets this, to "Code"; every other mapping leaves it empty.
            /// </summary>
            public string ItemCode { get; private set; }

            /// <summary>
            /// Initializes a new instance of the <see cref="TableAndField"/> class.
            /// </summary>
            /// <param name="table">Table name</param>
            /// <param name="docEntry">Document entry</param>
            /// <param name="docNum">Document number</param>
            /// <param name="cardCode">Card code</param>
            /// <param name="cardName">Card name</param>
            /// <param name="itemCode">Item code</param>
            public TableAndField(
                string table,
                string docEntry,
                string docNum,
                string cardCode,
                string cardName,
                string itemCode)
            {
                this.Table = table;
                this.DocEntry = docEntry;
                this.DocNum = docNum;
                this.CardCode = cardCode;
                this.CardName = cardName;
                this.ItemCode = itemCode;
            }
        }

        /// <summary>
        /// Adds display columns for the preview form between CardCode and DocNum, and every
        /// fragment ends in ", " because DocNum always follows. First comes the mapped CardName,
        /// then dates and total for sales, purchase and payment forms, then the form-specific
        /// fields from the switch.
        /// </summary>
        private static void AddPreviewSql(TableAndField data, StringBuilder str, string formType)
        {
            // AP credit memo (formType 170) has Attachment and not CardName  -> Transaction number of form. 178 
            // Eg. Select distinct T0.DocEntry, T0.CardCode,T0.DocDate, T0.DocDueDate, T0.CardName,T0.DocTotal, Attachment AS "DocNum" from OPCH T0

            if (!string.IsNullOrEmpty(data.CardName) && formType != "651") // formType 651 has CardName but in subquerie instead
            {
                // Cases ("651") are left out by the condition above because the switch adds
                // CardName through a subquery, and a second CardName alias would otherwise be
                // written.
                str.AppendFormat("T0.{0} AS CardName, ", data.CardName);
            }

            // Sales, purchase and payment forms get DocDate, DocDueDate and DocTotal here. The
            // switch below adds further columns only for form types that have a case.
            if (FormType.IsSalesOrPurchaseDocument(formType) || MassDeliveryHelperController.IsIncommingOrOutgoingPayments(formType)) // is document type -> Some of them expanded
            {
                str.AppendFormat("T0.{0}, ", "DocDate");
                str.AppendFormat("T0.{0}, ", "DocDueDate");
                str.AppendFormat("T0.{0}, ", "DocTotal");
            }

            switch (formType)
            {
                case "320": // Opportunities: OpportNam (bug in standard, here it's called Name)
                    str.AppendFormat("T0.{0}, ", "Name");
                    str.AppendFormat("T0.{0}, ", "OpenDate");
                    break;
                case "60110": // Service call: probleminstID(bug in standard, here it's called subject)     
                    str.AppendFormat("T0.{0}, ", "subject");
                    break;
                case "60126": // Service contract: contractInst(bug in standard, here it's called Descriptio, Attachment is ctrtInst )  
                    str.AppendFormat("T0.{0}, ", "Descriptio");
                    break;
                case "60120": // Activities: Converted from Call list in this example,  Activity number is in  SltCode field, in SAP called Activity
                    str.AppendFormat("T0.{0}, ", "Subject");
                    str.AppendFormat("T0.{0}, ", "Symptom");
                    break;
                case "651": // Cases: the card name is read with a subquery
                    // The partner name is fetched from OCRD by the row's CardCode. A code with no
                    // matching partner gives NULL for this column.
                    str.AppendFormat("(SELECT TS0.CardName FROM OCRD TS0 WHERE TS0.CardCode = T0.CardCode) AS CardName, ");
                    str.AppendFormat("T0.{0}, ", "Details");
                    break;
                case "85": // Picking: Bug in standard, Tilldato is called by cloumnname PickDate. Pick list name is in a seperated table OPKL.
                    str.AppendFormat("T0.{0}, ", "PickDate");
                    str.AppendFormat("T0.{0}, ", "Name");
                    str.AppendFormat("T0.{0}, ", "Status");
                    break;
                case "940":
                case "1250000940":
                case "720":
                case "721":
                    // For these form types the dates come from this case, and no total column is
                    // added.
                    str.AppendFormat("T0.{0}, ", "DocDate");
                    str.AppendFormat("T0.{0}, ", "DocDueDate");
                    break;
                case "65211": // Posting period closing: Standard checks 'fiscalYear' but if started with 2013 the FiscalYear is 2014, post from is PostDate not DocDate
                    str.AppendFormat("T0.{0}, ", "DocNum");
                    str.AppendFormat("T0.{0}, ", "PostDate");
                    break;
                case "672": // BOM: Attachment is the a complex value, here it's  TreeType. Itemname (bug in standard), here it's called ITEMNAMET, Itemcode is placed in attachment, here placed in Code 
                    str.AppendFormat("T0.{0} AS BoMItemCode, ", "Code");
                    str.AppendFormat("(SELECT TS0.ItemName FROM OITM TS0 WHERE TS0.ItemCode = T0.{0}) AS BoMItemName, ", "Code");
                    str.AppendFormat("T0.{0} AS BoMType, ", "TreeType");
                    break;
                // Form types without a case get only the common columns written above.
                default:
                    // other cases added when implemeted
                    break;
            }
        }

        /// <summary>
        /// HANA counterpart of AddPreviewSql, with the same columns per form type and quoted
        /// identifiers. Keep both methods in step so the preview shows the same columns on either
        /// database.
        /// </summary>
        private static void AddPreviewSqlHana(TableAndField data, StringBuilder str, string formType)
        {
            // AP credit memo (formType 170) has Attachment and not CardName  -> Transaction number of form. 178 
            // Eg. Select distinct T0.DocEntry, T0.CardCode,T0.DocDate, T0.DocDueDate, T0.CardName,T0.DocTotal, Attachment AS "DocNum" from OPCH T0

            if (!string.IsNullOrEmpty(data.CardName) && formType != "651") // formType 651 has CardName but in subquerie instead
            {
                str.AppendFormat("T0.\"{0}\" AS CardName, ", data.CardName);
            }

            if (FormType.IsSalesOrPurchaseDocument(formType) || MassDeliveryHelperController.IsIncommingOrOutgoingPayments(formType)) // is document type -> Some of them expanded
            {
                str.AppendFormat("T0.\"{0}\", ", "DocDate");
                str.AppendFormat("T0.\"{0}\", ", "DocDueDate");
                str.AppendFormat("T0.\"{0}\", ", "DocTotal");
            }

            switch (formType)
            {
                case "320": // Opportunities: OpportNam (bug in standard, here it's called Name)
                    str.AppendFormat("T0.\"{0}\", ", "Name");
                    str.AppendFormat("T0.\"{0}\", ", "OpenDate");
                    break;
                case "60110": // Service call: probleminstID(bug in standard, here it's called subject)     
                    str.AppendFormat("T0.\"{0}\", ", "subject");
                    break;
                case "60126": // Service contract: contractInst(bug in standard, here it's called Descriptio, Attachment is ctrtInst )  
                    str.AppendFormat("T0.\"{0}\", ", "Descriptio");
                    break;
                case "60120": // Activities: Converted from Call list in this example,  Activity number is in  SltCode field, in SAP called Activity
                    str.AppendFormat("T0.\"{0}\", ", "Subject");
                    str.AppendFormat("T0.\"{0}\", ", "Symptom");
                    break;
                case "651": // Cases: the card name is read with a subquery
                    // Same CardName subquery for cases, written with HANA quoting.
                    str.AppendFormat("(SELECT TS0.\"CardName\" FROM \"OCRD\" TS0 WHERE TS0.\"CardCode\" = T0.\"CardCode\") AS CardName, ");
                    str.AppendFormat("T0.\"{0}\", ", "Details");
                    break;
                case "85": // Picking: Bug in standard, Tilldato is called by cloumnname PickDate. Pick list name is in a seperated table OPKL.
                    str.AppendFormat("T0.\"{0}\", ", "PickDate");
                    str.AppendFormat("T0.\"{0}\", ", "Name");
                    str.AppendFormat("T0.\"{0}\", ", "Status");
                    break;
                case "940":
                case "1250000940":
                case "720":
                case "721":
                    str.AppendFormat("T0.\"{0}\", ", "DocDate");
                    str.AppendFormat("T0.\"{0}\", ", "DocDueDate");
                    break;
                case "65211": // Posting period closing: Standard checks 'fiscalYear' but if started with 2013 the FiscalYear is 2014, post from is PostDate not DocDate
                    str.AppendFormat("T0.\"{0}\", ", "DocNum");
                    str.AppendFormat("T0.\"{0}\", ", "PostDate");
                    break;
                case "672": // BOM: Attachment is the a complex value, here it's  TreeType. Itemname (bug in standard), here it's called ITEMNAMET, Itemcode is placed in attachment, here placed in Code 
                    str.AppendFormat("T0.\"{0}\" AS BoMItemCode, ", "Code");
                    str.AppendFormat("(SELECT TS0.\"ItemName\" FROM \"OITM\" TS0 WHERE TS0.\"ItemCode\" = T0.\"{0}\") AS BoMItemName, ", "Code");
                    str.AppendFormat("T0.\"{0}\" AS BoMType, ", "TreeType");
                    break;
                default:
                    // other cases added when implemeted
                    break;
            }
        }

        /// <summary>
        /// Gets form type from configuration
        /// </summary>
        /// <param name="documentType">Configuration to get formtype from</param>
        /// <returns>Form type</returns>
        public static string GetFormTypeFromConfigurationType(string documentType)
        {
            // Returns null for an unknown configuration type, because FirstOrDefault then yields a
            // default pair whose string Key is null.
            return GetConfigurationTypes().FirstOrDefault(x => x.Value == documentType).Key;
        }

        /// <summary>
        /// Gets dictionary of configurations
        /// Key = formType, Value = Configurationtype
        /// </summary>
        /// <returns>Configurations</returns>
        public static Dictionary<string, string> GetConfigurationTypes()
        {
            // Builds a fresh dictionary on each call, keyed by form type, with the stored
            // configuration type as the value. Every value is distinct, which keeps the reverse
            // lookups by value unambiguous. The keys "-1", "BOY_85_ACCTBAL" and "BOY_CUST" are the
            // internal, account balance and custom entries, as GetConfigurationTypesAsValidValues
            // shows.
            var retVal = new Dictionary<string, string>();

            retVal.Add("149", "00000000"); // Quotation
            retVal.Add("139", "00000001"); // Sales Order 
            retVal.Add("140", "00000002");// Delivery
            retVal.Add("180", "00000003");// Returns
            retVal.Add("65300", "00000004");// Marketing Documents/AR Invoice
            retVal.Add("65308", "00000005");// Marketing Documents/AR Credit Memo
            retVal.Add("133", "00000006");// A/R Invoice
            retVal.Add("60090", "00000007");// A/R Invoice + Payments
            retVal.Add("60091", "00000008");// Invoice Down Payment
            retVal.Add("179", "00000009");// A/R Credit Memo

            // The purchase quotation entry exists only when SboVersion reports support. Without
            // it, configuration type "00000027" does not resolve to any form type.
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                retVal.Add("540000988", "00000027"); //PurchaseQuotation 
            }

            retVal.Add("142", "00000010"); // Purchase Order 
            retVal.Add("143", "00000011"); // Good Receipt PO
            retVal.Add("182", "00000012"); // Returns
            retVal.Add("65301", "00000013"); // Purchasing/AP Invoice
            retVal.Add("65309", "00000014"); // Purchasing/AP Credit Memo
            retVal.Add("141", "00000015"); // A/P Invoice
            retVal.Add("60092", "00000016"); // A/P Invoice + Payments
            retVal.Add("181", "00000017"); // A/P Credit Memo
            retVal.Add("60110", "00000019");  //call
            retVal.Add("60150", "00000020");// insInst
            retVal.Add("60126", "00000021");// prbmInst
            retVal.Add("60120", "00000022");// callPrfmInsts
            retVal.Add("651", "00000023");// casInst
            retVal.Add("320", "00000024"); // Opportunity
            retVal.Add("170", "00000025");// Incoming
            retVal.Add("426", "00000026");// Outgoing
            retVal.Add("85", "00000029");
            retVal.Add("940", "00000032");
            retVal.Add("1250000940", "00000037");
            retVal.Add("720", "00000034");
            retVal.Add("721", "00000033");
            retVal.Add("672", "00000030");
            retVal.Add("65211", "00000031");
            retVal.Add("BOY_85_ACCTBAL", "00000018");
            retVal.Add("-1", "00000035");
            retVal.Add("BOY_CUST", "00000036");

            return retVal;
        }

        /// <summary>
        /// Gets valid values for econfigurations (not needed when strings translations is implemented in AddOns, but looks more user friendly)
        /// </summary>
        /// <returns>Dictionary of valid values for combobox</returns>
        public static Dictionary<string, string> GetConfigurationTypesAsValidValues()
        {
            // After the first call the same dictionary instance is returned every time, so a
            // caller that changes it changes it for every later caller.
            if (_cachedValidValues != null)
            {
                return _cachedValidValues;
            }

            _cachedValidValues = new Dictionary<string, string>();
            foreach (var o in GetConfigurationTypes())
            {
                string formType = o.Key;
                string configurationType = o.Value;
                // The three special keys get translated names; every other entry takes the title
                // of its form from the SBO resource data.
                switch (formType)
                {
                    case "BOY_85_ACCTBAL":
                        _cachedValidValues.Add(configurationType, Translation.AccountBalance);
                        break;

                    case "BOY_CUST":
                        _cachedValidValues.Add(configurationType, Translation.Custom);
                        break;

                    case "-1":
                        _cachedValidValues.Add(configurationType, Translation.Internal);
                        break;

                    case "60090":
                        // Form "60090" uses its form title with the payments text appended, unless
                        // the title already contains that text. For example, a title without it
                        // gets " + " and the payments text added.
                        string title = SBO.UI.Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;
                        if (!title.Contains(Translation.Payments))
                        {
                            title += " + " + Translation.Payments;
                        }

                        _cachedValidValues.Add(configurationType, title);
                        break;

                    default:
                        _cachedValidValues.Add(configurationType, SBO.UI.Connection.SboApplication.ResourceData.GetFormInfo(formType).Title);
                        break;
                }
            }

            return _cachedValidValues;
        }

        /// <summary>
        /// Gets a value indicating whether given form is incomming or outgoing payment
        /// </summary>
        /// <param name="formType">Form type to test</param>
        /// <returns>true/false</returns>
        public static bool IsIncommingOrOutgoingPayments(string formType)
        {
            // These two form types are the ones that AddPreviewSql treats like documents for dates
            // and totals.
            return formType == "170" || formType == "426";
        }

        /// <summary>
        /// Get the posting date field for selected form type
        /// The posting date field are used to validate From/To date in Execute Mass Delivery Form
        /// </summary>
        /// <param name="formType">Form type to get prosting date field for</param>
        /// <returns>Posting date field</returns>
        private static string GetPostingDateFieldName(string formType)
        {
            // All sales and purchase documents filter on DocDate, and the switch covers the
            // remaining listed forms. Any other form type throws, so a From/To date set for it
            // makes query building fail with the form type in the message.
            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                return "DocDate";
            }

            switch (formType)
            {
                case "170":
                case "426": // Incomming/Outgoing
                    return "DocDate";
                case "320": // Opportunity
                    return "OpenDate";
                case "60110": // Service call
                case "60150": // Service contract (insInst)
                    return "createDate";
                case "60126": // Problem (prbmInst)
                    return "StartDate";
                case "60120": // Activities  
                    return "DateCreate";
                case "651": // Cases
                    return "CntctDate";
                case "65211": // posting period closing
                    return "PostDate";
                case "85": // Pick list
                    return "PickDate";
                case "940":
                case "1250000940":
                case "720":
                case "721":
                    return "DocDate";
                default:
                    throw new Exception("Error getting DateField from method GetPostingDateFieldName (Formtype " + formType + " is not yet implemented)");
            }
        }

        /// <summary>
        /// Get the TableAndField object by select configuration, TableAndField object is selected pr. configuration
        /// The object contains Table, DocEntry, DocNum, CardCode and CardName data to get data from
        /// </summary>
        /// <param name="documentType">Configuration to get TableAndField object from</param>
        /// <returns>Selected TableAndField object</returns>
        public static TableAndField GetTableAndFieldFromDocumentType(string documentType)
        {
            // An unknown configuration type gives a null form type here, which is passed on
            // unchanged to the form type lookup.
            string formType = GetConfigurationTypes().FirstOrDefault(x => x.Value == documentType).Key;
            return GetTableAndFieldFromFormType(formType);
        }

        /// <summary>
        /// Gets object id from selected form ant table
        /// </summary>
        /// <param name="eventFormType">Form type to get id from</param>
        /// <param name="table">Table to get id from</param>
        /// <returns>Table and field</returns>
        public static string GetObjectIdFromFormAndTable(string eventFormType, string table)
        {
            // The order of the checks decides the id. Document and account balance forms use the
            // object type of their table, and dunning and internal forms use fixed ids. Anything
            // else falls back to the Crystal report object id of the form type. The result is
            // matched against BOY_OBJECTID in the delivery log subquery of both SQL builders.
            string formType = eventFormType;
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType) || ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType))
            {
                return ObjectType.GetFromTable(table);
            }
            else if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
            {
                return "BOY_DUN";
            }
            else if (ExternalFormPrintingController.IsFormTypeInternal(formType))
            {
                return "BOY_INT";
            }

            return B1CrystalReportKeywords.GetCrystalReportObjectId(formType).ToString();
        }

        /// <summary>
        /// Gets table and field names from form type
        /// </summary>
        /// <param name="formType">Form type to find table and field names for</param>
        /// <returns>Initialized table and field object</returns>
        public static TableAndField GetTableAndFieldFromFormType(string formType)
        {
            string tableName;

            // Account balance and internal form types are resolved here without
            // Table.GetFromFormType; the internal one gets the sentinel table name.
            if (formType == "BOY_85_ACCTBAL")
            {
                tableName = "OCRD";
            }
            else if (formType == "-1")
            {
                tableName = InteralDocumentTable;
            }
            else
            {
                tableName = Table.GetFromFormType(formType);
            }

            // A form type without a table mapping fails here, with its value in the message.
            if (tableName == null)
            {
                throw new Exception("Error getting tablename from method GetTableAndFieldFromFormType (Formtype '" + formType + "' is not yet implemented)");
            }

            // Every sales or purchase document shares the standard DocEntry, DocNum, CardCode and
            // CardName column names, with no item code.
            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                return new TableAndField(tableName, "DocEntry", "DocNum", "CardCode", "CardName", string.Empty);
            }

            string docEntry;
            string docNum;
            string cardCode;
            string cardName;
            string itemCode;

            // Other tables use their own key and partner columns. Where DocEntry and DocNum name
            // the same column, both the log check and the number range work on that one key. An
            // empty string marks a column the table lacks, which the builders replace with 0 or
            // leave out.
            switch (formType)
            {
                case "170":
                case "426":  // Incomming/outgoing
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;
                case "320":// Opportunity
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "OpprId";
                    docEntry = "OpprId";
                    itemCode = string.Empty;
                    break;
                case "60150": // Service contract (insInst)
                    cardName = "custmrName";
                    cardCode = "customer";
                    docNum = "insID";
                    docEntry = "insID";
                    itemCode = string.Empty;
                    break;
                case "60110":  // Service call (call)
                    cardName = "custmrName";
                    cardCode = "customer";
                    docNum = "callID";
                    docEntry = "callID";
                    itemCode = string.Empty;
                    break;
                case "60126": // Problem (prbmInst)
                    cardName = "CstmrName";
                    cardCode = "CstmrCode";
                    docNum = "ContractID";
                    docEntry = "ContractID";
                    itemCode = string.Empty;
                    break;
                case "60120":// Activities  
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = "SltCode";
                    docEntry = "SltCode";
                    itemCode = string.Empty;
                    break;
                case "651":// Cases
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "ClgCode";
                    docEntry = "ClgCode";
                    itemCode = string.Empty;
                    break;
                case "85":// Picking
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = "AbsEntry";
                    docEntry = "AbsEntry";
                    itemCode = string.Empty;
                    break;
                // BOM rows have no numeric key, so DocEntry and DocNum become 0 in the query. Rows
                // are told apart by the Code column that the builders select as BoMItemCode.
                case "672":// BOM
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = string.Empty;
                    docEntry = string.Empty;
                    itemCode = "Code";
                    break;
                case "65211":  // posting period closing
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;

                case "940":
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;
                case "1250000940":
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;
                case "720":
                case "721":
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = "DocNum";
                    docEntry = "DocEntry";
                    itemCode = string.Empty;
                    break;
                // Account balance rows are business partners, so only card code and name are
                // mapped. The log check therefore compares the literal '0' for them.
                case "BOY_85_ACCTBAL":
                    cardName = "CardName";
                    cardCode = "CardCode";
                    docNum = string.Empty;
                    docEntry = string.Empty;
                    itemCode = string.Empty;
                    break;
                // The internal entry maps no columns; its rows come only from the dummy query.
                case "-1":
                    cardName = string.Empty;
                    cardCode = string.Empty;
                    docNum = string.Empty;
                    docEntry = string.Empty;
                    itemCode = string.Empty;
                    break;

                // Any other form type is rejected here, even when the table lookup above found a
                // table for it.
                default:
                    // other cases added when implemeted
                    throw new Exception(string.Format("Error getting DocEntry, DocNum, CardCode from method GetTableAndFieldFromFormType (Formtype {0} is not yet implemented)", formType));
            }

            return new TableAndField(tableName, docEntry, docNum, cardCode, cardName, itemCode);
        }
    }
}
