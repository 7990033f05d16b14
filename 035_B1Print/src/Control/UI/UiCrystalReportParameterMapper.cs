/*
 * Builds the name-to-value dictionary of Crystal Report parameters for a form event. Each
 * parameter's configured value is compared case-insensitively with a few keywords: object ID, doc
 * key, table name, table name without its first character, and a null marker. Any other value goes
 * through the UI keyword chain (doc-number adjustment, dynamic form data, special SQL replacement)
 * and is passed as a string. ReplaceUiKeywords and the two FillSpecial helpers write into the same
 * result dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Elderix.Utilities;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.ID;
using SBO.Logging;
using SBO.UI;

namespace B1Print.Control.UI
{
    public static class UiCrystalReportParameterMapper
    {
        public static Dictionary<string, object> MapParameters(B1Form eventForm, IEnumerable<CrystalReportDefinitionParameter> parameters, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry("B1P&D: UiMapParameters - Begin", ExtendedLogCategory.Debug);

            var result = new Dictionary<string, object>();

            // The Where is evaluated lazily while looping, so ContainsKey sees entries added by
            // earlier iterations. A later parameter with an already-mapped name is therefore
            // skipped instead of making Add throw.
            foreach (var parameter in parameters.Where(parameter => !result.ContainsKey(parameter.ParameterName)))
            {
                // ParameterValue must not be null.
                var upperCaseParameterValue = parameter.ParameterValue.ToUpperInvariant();

                switch (upperCaseParameterValue)
                {
                    case "OBJECTID@":
                        FillSpecialParameterObjectId(eventForm, parameter, result, eventParameters);
                        break;
                    case "DOCKEY@":
                        // When the form carries an object key, the doc key is resolved from form
                        // type and key. A null result adds no entry, so a later parameter with the
                        // same name can still be mapped.
                        if (!String.IsNullOrEmpty(eventParameters.FormDataObjectKey))
                        {
                            object docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm.TypeEx, eventParameters.FormDataObjectKey);
                            if (docKey != null)
                                result.Add(parameter.ParameterName, docKey);
                        }
                        else
                        {
                            // Without an object key, the value comes from the custom mass-delivery
                            // setting or from the form itself.
                            FillSpecialParameterDocKey(parameter, result, eventForm, eventParameters);
                        }
                        break;
                    case "$[BOY_TABLE]":
                        result.Add(parameter.ParameterName, Table.GetFromFormType(eventForm.TypeEx));
                        break;
                    case "$[BOY_TABLE_IDENTIFIER]":
                        // EXAMPLE: '@BOY_PRINT'
                        string tableIdentifier = Table.GetFromFormType(eventForm.TypeEx);

                        // EXAMPLE: 'BOY_PRINT'
                        if (!String.IsNullOrEmpty(tableIdentifier) && tableIdentifier.Length > 1)
                            tableIdentifier = tableIdentifier.Remove(0, 1);

                        // For example, '@BOY_PRINT' is passed as 'BOY_PRINT'. A null, empty or
                        // one-character table name is passed unchanged.
                        result.Add(parameter.ParameterName, tableIdentifier);
                        break;
                    case "$[NULL]":
                        // Passes an explicit null value for the parameter.
                        result.Add(parameter.ParameterName, null);
                        break;
                    default:
                        // Non-keyword values keep their original casing, because the raw
                        // ParameterValue is used rather than the upper-cased copy.
                        string value = parameter.ParameterValue;
                        value = ReplaceUiKeywords(eventForm, eventParameters.FormDataObjectKey, value);

                        result.Add(parameter.ParameterName, value);
                        break;
                }
            }

            Log.WriteExtendedDefaultLogEntry("B1P&D: UiMapParameters - End", ExtendedLogCategory.Debug);

            return result;
        }

        /// <summary>
        /// Each step works on the output of the previous one. Doc-number patterns are fixed first,
        /// then remaining form references are filled, and special SQL replacement runs last on the
        /// already substituted text.
        /// </summary>
        private static string ReplaceUiKeywords(B1Form eventForm, string formDataObjectKey, string value)
        {
            value = UiKeywordMapper.AdjustDocNumInAddSituations(eventForm, formDataObjectKey, value);
            value = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, value, DynamicItemDataOutputStyle.Value, formDataObjectKey);
            value = B1DynamicSyntax.HandleSpecialSqlReplacement(value);
            return value;
        }

        /// <summary>
        /// Custom reports take their doc key from the configured CustomDocKeyUi text after keyword
        /// replacement. Other reports read the doc key from the form and add it even when it is
        /// null.
        /// </summary>
        private static void FillSpecialParameterDocKey(CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, B1Form eventForm, EventParameters eventParameters)
        {
            if (eventParameters.ReportConfiguration.Type.IsCustom)
            {
                var parameterValue = parameter.ParameterValue;
                parameterValue = ReplaceUiKeywords(eventForm, eventParameters.FormDataObjectKey, eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomDocKeyUi);

                result.Add(parameter.ParameterName, parameterValue);
            }
            else
            {
                var crystalReportDocKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm);
                result.Add(parameter.ParameterName, crystalReportDocKey);
            }
        }

        /// <summary>
        /// Custom reports always get the fixed object ID "BOY_CUST"; others look it up by form
        /// type.
        /// </summary>
        private static void FillSpecialParameterObjectId(B1Form eventForm, CrystalReportDefinitionParameter parameter, Dictionary<string, object> result, EventParameters eventParameters)
        {
            if (eventParameters.ReportConfiguration.Type.IsCustom)
            {
                result.Add(parameter.ParameterName, "BOY_CUST");
            }
            else
            {
                var crystalReportObjectId = B1CrystalReportKeywords.GetCrystalReportObjectId(eventForm.TypeEx);
                result.Add(parameter.ParameterName, crystalReportObjectId);
            }
        }
    }
}
