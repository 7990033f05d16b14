using System;
using System.Globalization;
using B1Print.Model;
using Elderix.Utilities;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.ID;

namespace B1Print.Control.DI
{
    /// <summary>
    ///     Helper methods for External Form Printing
    /// </summary>
    public static class ExternalFormPrintingController
    {
        /// <summary>
        ///     Corrects non-asn1-standard formtype to be changed to standard formtypes in this particular case
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <returns></returns>
        public static string CorrectFormTypeForExternalPrinting(string formType, ExternalFormPrintingData externalFormPrintingData)
        {
            // Document printing keeps the event form type if the table gives no form type.
            if (IsFormTypeDocumentPrinting(formType))
            {
                formType = GetFormTypeFromTable(formType, externalFormPrintingData);
            }
            else if (IsFormTypeAccountBalancePreviewPrinting(formType))
            {
                // Account balance preview is treated as account balance printing for field
                // lookups.
                formType = "BOY_85_ACCTBAL";
            }
            else if (IsFormTypePickListGenerationWizard(formType))
            {
                formType = "85";
            }

            return formType;
        }

        /// <summary>
        ///     Tries to get the FormTypeEx from external printdata, if unavailable it returns the default keyword
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <returns></returns>
        public static string GetFormTypeFromTable(string formType, ExternalFormPrintingData externalFormPrintingData)
        {
            // With no printing data, or a table that maps to no form type, the incoming form type
            // is returned unchanged.
            if (externalFormPrintingData != null)
            {
                var transformedFormType = FormType.GetFromTable(externalFormPrintingData.Table);
                if (!string.IsNullOrEmpty(transformedFormType))
                {
                    formType = transformedFormType;
                }
            }
            return formType;
        }

        /// <summary>
        ///     Returns whether the formTypeEx belongs to document printing
        /// </summary>
        /// <param name="formType"></param>
        /// <returns></returns>
        public static bool IsFormTypeDocumentPrinting(string formType)
        {
            // The pick list wizard form type counts as document printing too, so callers checking
            // document printing first also catch it.
            return (formType == "191" || formType == "BOY_85_CDPRINT" || formType == "BOY_85_CDPPF" ||
                    IsFormTypePickListGenerationWizard(formType));
        }

        /// <summary>
        ///     Method used for transforming the email string from user input into a valid email
        /// </summary>
        /// <param name="formType"></param>
        /// <param name="input"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <returns></returns>
        public static string TransformDynamicSyntax(
            string formType, string input, ExternalFormPrintingData externalFormPrintingData)
        {
            // At a first we do a found check to see if known keywords are in the string
            input = TransformSpecialCompanyKeywords(input);

            // This value is inserted directly into the WHERE clause of the lookup queries, so text
            // keys are quoted and numeric entries are not.
            string primaryFieldValue;
            switch (externalFormPrintingData.ExternalPrintSource)
            {
                case ExternalPrintSource.DocumentPrinting:
                    var table = externalFormPrintingData.Table;

                    // Item trees use the item code as key instead of a numeric document entry.
                    if (table == "OITT")
                    {
                        primaryFieldValue = QuoteSqlValue(externalFormPrintingData.DocumentData.ItemCode);
                    }
                    else
                    {
                        // A numeric entry goes in unquoted, for example 1234 gives WHERE key =
                        // 1234.
                        primaryFieldValue = externalFormPrintingData.DocumentData.DocEntry.ToString();
                    }
                    break;
                case ExternalPrintSource.AccountBalancePrinting:
                    primaryFieldValue = QuoteSqlValue(externalFormPrintingData.BpCardCode);
                    break;
                case ExternalPrintSource.DunningWizard:
                    primaryFieldValue = QuoteSqlValue(externalFormPrintingData.BpCardCode);
                    break;
                case ExternalPrintSource.CustomPrinting:
                    primaryFieldValue = QuoteSqlValue(externalFormPrintingData.CustomPrintingData.DocKey);
                    break;
                case ExternalPrintSource.InternalPrinting:
                    // Internal printing has no record, so an empty quoted literal is compared.
                    primaryFieldValue = $"''";
                    break;
                default:
                    // Any source not listed here stops the whole transformation.
                    throw new ArgumentOutOfRangeException();
            }

            var itemMatches = B1DynamicSyntax.GetItemPatternMatches(input);
            foreach (var itemMatch in itemMatches)
            {
                // Only support item pattern matches with item UIDs since it's dependent on a form being open
                if (!string.IsNullOrEmpty(itemMatch.ItemUid))
                {
                    // Custom printing resolves item fields through its own table mapping rather
                    // than the standard form mapping.
                    if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
                    {
                        var mapping = UiInformationFromFieldController.GetDatabaseFieldInformationFromUi(
                            formType, itemMatch.ItemUid, externalFormPrintingData.Table);
                        if (mapping != null)
                        {
                            input = TransformDynamicSyntaxReplaceValueCustom(input, mapping.Table, mapping.Field,
                                primaryFieldValue,
                                externalFormPrintingData.CustomPrintingData.PrimaryFieldUid, itemMatch.OriginalPattern,
                                itemMatch.ReplaceType);
                        }
                    }
                    else
                    {
                        var mapping = UiItemToDatabaseFieldMapper.GetDatabaseFieldInformationFromUi(formType, itemMatch.ItemUid);
                        if (mapping != null)
                        {
                            var table = Table.GetFromFormType(formType);
                            var tablePrimaryColumn = TableFields.GetPrimaryKeyFromTable(table);

                            // A pattern whose item has no mapping is left in the text as it was.
                            input = TransformDynamicSyntaxReplaceValue(input, table,
                                tablePrimaryColumn,
                                mapping.Field, primaryFieldValue, itemMatch.OriginalPattern, itemMatch.ReplaceType);
                        }
                    }
                }
            }

            // Datasource matches are read after item replacement, so they are taken from the
            // already substituted text.
            var datasourceMatches = B1DynamicSyntax.GetDatasourceMatches(input);
            foreach (var datasourceMatch in datasourceMatches)
            {
                if (externalFormPrintingData.ExternalPrintSource == ExternalPrintSource.CustomPrinting)
                {
                    var table = externalFormPrintingData.CustomPrintingData.Table;
                    var primaryFieldUid = externalFormPrintingData.CustomPrintingData.PrimaryFieldUid;
                    input = TransformDynamicSyntaxReplaceValue(input, table, primaryFieldUid,
                        datasourceMatch.FieldUid, primaryFieldValue, datasourceMatch.OriginalPattern,
                        datasourceMatch.ReplaceType);
                }
                else
                {
                    var table = Table.GetFromFormType(formType);
                    // Outside custom printing, only datasource patterns naming the form's own
                    // table are replaced; others stay in the text.
                    if (datasourceMatch.TableUid == table)
                    {
                        if (!string.IsNullOrEmpty(datasourceMatch.FieldUid))
                        {
                            input = TransformDynamicSyntaxReplaceValue(input, table, TableFields.GetPrimaryKeyFromTable(table),
                                datasourceMatch.FieldUid, primaryFieldValue, datasourceMatch.OriginalPattern, datasourceMatch.ReplaceType);
                        }
                    }
                }
            }

            // Special SQL replacement runs after all field values are filled in, then email
            // keywords are replaced last.
            input = B1DynamicSyntax.HandleSpecialSqlReplacement(input);
            return EmailKeywordMapperController.ReplaceEmailKeywords(input);
        }

        /// <summary>
        ///     Returns a string with transformed keywords relating to special company keywords
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string TransformSpecialCompanyKeywords(string input)
        {
            // These replacements need no form and run in every context.
            input = B1DynamicSyntax.SpecialKeywords.ReplaceUser(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceUserName(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceDatabaseName(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceSchemaCrystalSyntax(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceCompanyName(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceServerName(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceAttactmentFolder(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceWordFolder(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceBitmapFolder(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceExcelFolder(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceExtensionFolder(input);
            input = B1DynamicSyntax.SpecialKeywords.ReplaceXmlFolder(input);

            // Only in UI context
            if (Addon.AddonData != null && Addon.AddonData.ConnectedToUi)
            {
                // Date, time, installation and language values are only replaced when connected to
                // the UI; otherwise those keywords stay in the text.
                input = B1DynamicSyntax.SpecialKeywords.ReplaceServerDate(input);
                input = B1DynamicSyntax.SpecialKeywords.ReplaceServerTime(input);
                input = B1DynamicSyntax.SpecialKeywords.ReplaceSystemId(input);
                input = B1DynamicSyntax.SpecialKeywords.ReplaceInstallationId(input);
                input = B1DynamicSyntax.SpecialKeywords.ReplaceCurrentLanguage(Addon.CurrentRunningLanguage, input);
                input = B1DynamicSyntax.SpecialKeywords.ReplaceLocalization(input);
                input = B1DynamicSyntax.SpecialKeywords.ReplacePeriod(input);
            }

            return input;
        }

        #region Static methods

        /// <summary>
        ///     Returns the value as a quoted sql string literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string QuoteSqlValue(string value)
        {
            // Single quotes are doubled and null becomes an empty literal, for example O'Neil
            // gives 'O''Neil'.
            return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
        }

        /// <summary>
        ///     Injects a sql query that replaces a value in the given mail, and substitutes a value relating to the given parameters
        /// </summary>
        /// <param name="input"></param>
        /// <param name="table"></param>
        /// <param name="primaryFieldUid"></param>
        /// <param name="field"></param>
        /// <param name="primaryFieldValue"></param>
        /// <param name="originalPattern"></param>
        /// <param name="replaceType"></param>
        /// <returns></returns>
        private static string TransformDynamicSyntaxReplaceValue(string input, string table, string primaryFieldUid,
            string field, string primaryFieldValue, string originalPattern, ReplaceType replaceType)
        {
            // If table, field or key column is empty, no query runs and the pattern stays in the
            // text.
            if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(primaryFieldUid))
            {
                string substitutionValue;

                // Table, field and key column names go into the query text unquoted.
                var sqlStatement =
                    $"SELECT {field} FROM {table} WHERE {primaryFieldUid} = {primaryFieldValue}";

                // If it's an MsSql connection, we have to determine the type of the field
                if (replaceType == ReplaceType.Auto && !Addon.IsHanaConnection)
                {
                    // On HANA an Auto type is not resolved here and falls through to the string
                    // read.
                    replaceType = B1DynamicSyntax.GetTypeOfField(table, field);
                }

                switch (replaceType)
                {
                    case ReplaceType.Date:
                        // Dates are written as yyyy-MM-dd, for example 2 March gives "-03-02"
                        // after the year, whatever the user's culture.
                        substitutionValue =
                            DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDateTime(sqlStatement)
                                .ToString("yyyy-MM-dd");
                        break;

                    case ReplaceType.Numeric:
                    case ReplaceType.Money:
                        // Numbers use the invariant culture, so 1234.5 is written with a dot and
                        // no grouping.
                        substitutionValue =
                            DataLayerHelper.GetBestPossibleDataLayerInstance()
                                .GetValueAsDouble(sqlStatement)
                                .ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        substitutionValue =
                            DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlStatement);
                        break;
                }

                // Every occurrence of the pattern is replaced with the same value.
                input = input.Replace(originalPattern, substitutionValue);
            }

            return input;
        }

        /// <summary>
        ///     Injects a sql query that replaces a value in the given mail, and substitutes a value relating to the given parameters
        /// </summary>
        /// <param name="input"></param>
        /// <param name="table"></param>
        /// <param name="primaryFieldUid"></param>
        /// <param name="field"></param>
        /// <param name="primaryFieldValue"></param>
        /// <param name="originalPattern"></param>
        /// <param name="replaceType"></param>
        /// <returns></returns>
        private static string TransformDynamicSyntaxReplaceValueCustom(string input, string table,
            string field, string primaryFieldValue, string primaryFieldUid, string originalPattern, ReplaceType replaceType)
        {
            // The parameter order differs from the non custom variant: primary field value comes
            // before the key column name.
            if (!string.IsNullOrEmpty(table) && !string.IsNullOrEmpty(field) && !string.IsNullOrEmpty(primaryFieldUid))
            {
                string substitutionValue;


                var sqlStatement =
                    $"SELECT {field} FROM {table} WHERE {primaryFieldUid} = {primaryFieldValue}";

                // If it's an MsSql connection, we have to determine the type of the field
                if (replaceType == ReplaceType.Auto && !Addon.IsHanaConnection)
                {
                    replaceType = B1DynamicSyntax.GetTypeOfField(table, field);
                }

                switch (replaceType)
                {
                    case ReplaceType.Date:
                        substitutionValue =
                            DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsDateTime(sqlStatement)
                                .ToString("yyyy-MM-dd");
                        break;

                    case ReplaceType.Numeric:
                    case ReplaceType.Money:
                        substitutionValue =
                            DataLayerHelper.GetBestPossibleDataLayerInstance()
                                .GetValueAsDouble(sqlStatement)
                                .ToString(CultureInfo.InvariantCulture);
                        break;
                    default:
                        substitutionValue =
                            DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(sqlStatement);
                        break;
                }

                input = input.Replace(originalPattern, substitutionValue);
            }

            return input;
        }

        /// <summary>
        ///     Method checks if it's ok to ignore the execution depending on FormTypeEx
        /// </summary>
        /// <param name="formType"></param>
        /// <returns></returns>
        public static bool IsFormTypeAccountBalancePrinting(string formType)
        {
            return (formType == "BOY_85_ACCTBAL");
        }

        /// <summary>
        /// Method checks if it's picklist generation base
        /// </summary>
        /// <param name="formType"></param>
        /// <returns></returns>
        public static bool IsFormTypePickListGenerationWizard(string formType)
        {
            return (formType == "1470000152");
        }

        /// <summary>
        ///     Method checks if it's ok to ignore the execution depending on FormTypeEx
        /// </summary>
        /// <param name="formType"></param>
        /// <returns></returns>
        public static bool IsFormTypeAccountBalancePreviewPrinting(string formType)
        {
            return (formType == "BOY_95_ABPRE");
        }

        /// <summary>
        ///     Method checks if it's ok to ignore the execution depending on FormTypeEx
        /// </summary>
        /// <param name="formType"></param>
        /// <returns></returns>
        public static bool IsFormTypeDunningWizard(string formType)
        {
            return (formType == "60014");
        }

        /// <summary>
        ///     Checks if we should ignore the event for external printing
        /// </summary>
        /// <param name="formType"></param>
        /// <returns></returns>
        public static bool ShouldIgnore(string formType)
        {
            // Dunning and document printing events, including the pick list wizard, are ignored
            // for external printing.
            return IsFormTypeDunningWizard(formType) || IsFormTypeDocumentPrinting(formType);
        }

        /// <summary>
        ///     Checks if we should ignore the event for external printing
        /// </summary>
        /// <param name="typeEx"></param>
        /// <returns></returns>
        public static bool ShouldIgnoreRightClick(string typeEx)
        {
            return IsFormTypeDunningWizard(typeEx);
        }

        /// <summary>
        ///     Returns whether the form type is purely internal
        /// </summary>
        /// <param name="formType"></param>
        /// <returns></returns>
        public static bool IsFormTypeInternal(string formType)
        {
            // Internal printing is marked by this form type instead of a real form.
            return formType == "-1";
        }

        #endregion
    }
}
