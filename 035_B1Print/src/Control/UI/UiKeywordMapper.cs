/*
 * Replaces keywords in template text with values from the open form and the company.
 * ReplaceKeywords runs a fixed pipeline: system keywords and DOCKEY@ first, then doc-number
 * adjustment, dynamic form data, document keywords for sales and purchase forms, special SQL
 * replacement and SQL transformation, and e-mail keywords last. AdjustDocNumInAddSituations is
 * public and also used by the report parameter and e-mail mappers. It rewrites doc-number
 * references with the number looked up from the key of the object just added.
 */
using System;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Linq;
using B1Print.Model;
using SAPbobsCOM;
using SBO.Businesslogic;
using static SBO.DI.B1BusinessObjects;
using SBO.ID;
using SBO.UI;

namespace B1Print.Control.UI
{
    public static class UiKeywordMapper
    {
        /// <summary>
        /// culture is passed on as the language code for the object-name replacement.
        /// eventParameters is read only when the text contains DOCKEY@ and no object key is given,
        /// and must then be non-null.
        /// </summary>
        public static string ReplaceKeywords(B1Form eventForm, string result, string formDataObjectKey, int? culture = null, EventParameters eventParameters = null)
        {
            // Special keywords
            result = ReplaceSpecialKeywords(eventForm, result, culture, formDataObjectKey, eventParameters);

            // Runs before the dynamic data step, so doc-number patterns already hold the looked-up
            // number instead of being filled from the form.
            result = AdjustDocNumInAddSituations(eventForm, formDataObjectKey, result);
            result = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, result, DynamicItemDataOutputStyle.Value, formDataObjectKey);
            
            if (FormType.IsSalesOrPurchaseDocument(eventForm.TypeEx))
            {
                var table = Table.GetFromFormType(eventForm.TypeEx);
                if (table != null)
                {
                    // DocEntry and CardCode are read from the header datasource of the form's
                    // table and drive the document-specific replacements.
                    var docKey = eventForm.DBDatasources[table].GetValueAsInteger("DocEntry");
                    var objectType = ObjectType.GetFromTable(table);
                    var cardCode = eventForm.DBDatasources[table].GetValueAsString("CardCode");

                    result = DocumentKeywordMapper.ReplaceSpecialDocumentKeywords(result, table, docKey);
                    result = AlsaNiaKeywordMapper.ReplaceSpecialKeywords(result, docKey, objectType, cardCode);
                }
            }

            // Make sure all keyword have been transformed at this point
            result = B1DynamicSyntax.HandleSpecialSqlReplacement(result);
            // The transformation runs after all substitutions, so it sees the fully expanded text.
            result = DocumentSqlTransformer.TransfromSql(result);
            
            // Last step, attempt to replace special email keywords
            result = EmailKeywordMapperController.ReplaceEmailKeywords(result);

            // Done
            return result;
        }

        /// <summary>
        /// Acts only when the object key resolves to a doc key and the form type maps to an object
        /// type. Payments and service calls use their own lookups, contacts, opportunities and pick
        /// lists are left unchanged, and every other type is treated as a marketing document.
        /// </summary>
        public static string AdjustDocNumInAddSituations(B1Form eventForm, string formDataObjectKey, string value)
        {
            // ONLY IN ADD MODE
            if (!String.IsNullOrEmpty(formDataObjectKey))
            {
                object docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm.TypeEx, formDataObjectKey);
                if (docKey != null)
                {
                    var objectType = ObjectType.GetFromFormType(eventForm.TypeEx);
                    if (!String.IsNullOrEmpty(objectType))
                    {
                        // The object-type string is parsed as an integer, so a non-numeric value
                        // throws FormatException.
                        var boObjectType = (BoObjectTypes)Convert.ToInt32(objectType);
                        switch (boObjectType)
                        {
                            case BoObjectTypes.oIncomingPayments:
                            case BoObjectTypes.oVendorPayments:
                                value = AdjustNumberForPayments(value, docKey, boObjectType);
                                break;
                            case BoObjectTypes.oServiceCalls:
                                value = AdjustNumberForServiceCalls(value, docKey);
                                break;
                            case BoObjectTypes.oContacts:
                            case BoObjectTypes.oSalesOpportunities:
                            case BoObjectTypes.oPickLists:
                                break;
                            default:
                                value = AdjustNumberForDocuments(value, docKey, boObjectType);
                                break;
                        }
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Looks up the DocNum for the entry, then replaces every item pattern for item "8" and
        /// every datasource pattern on field DocNum (any case) with that number. For example, if
        /// entry 120 has DocNum 45, each such pattern becomes "45". Aggregate threads the text
        /// through each Replace, and Replace swaps all occurrences.
        /// </summary>
        private static string AdjustNumberForDocuments(string value, object docKey, BoObjectTypes type)
        {
            int docNum = SBO.DI.B1BusinessObjects.Documents.GetDocNumberFromDocEntry(type, docKey.ToString());
            value = B1DynamicSyntax.GetItemPatternMatches(value).Where(itemMatch => itemMatch.ItemUid == "8").Aggregate(value, (current, itemMatch) => current.Replace(itemMatch.OriginalPattern, docNum.ToString()));
            value = B1DynamicSyntax.GetDatasourceMatches(value).Where(datasourceMatch => datasourceMatch.FieldUid.ToUpperInvariant() == "DOCNUM").Aggregate(value, (current, datasourceMatch) => current.Replace(datasourceMatch.OriginalPattern, docNum.ToString()));
            return value;
        }

        /// <summary>
        /// Same substitution for service calls. The key is converted to int, and item "3" is
        /// targeted.
        /// </summary>
        private static string AdjustNumberForServiceCalls(string value, object docKey)
        {
            var docNum = SBO.DI.B1BusinessObjects.ServiceCalls.GetDocNumberFromDocEntry(Convert.ToInt32(docKey));
            value = B1DynamicSyntax.GetItemPatternMatches(value).Where(itemMatch => itemMatch.ItemUid == "3" || itemMatch.ItemUid == "3").Aggregate(value, (current, itemMatch) => current.Replace(itemMatch.OriginalPattern, docNum.ToString()));
            value = B1DynamicSyntax.GetDatasourceMatches(value).Where(datasourceMatch => datasourceMatch.FieldUid.ToUpperInvariant() == "DOCNUM").Aggregate(value, (current, datasourceMatch) => current.Replace(datasourceMatch.OriginalPattern, docNum.ToString()));
            return value;
        }

        /// <summary>
        /// Same substitution for incoming and vendor payments, keyed by payment type and targeting
        /// item "3".
        /// </summary>
        private static string AdjustNumberForPayments(string value, object docKey, BoObjectTypes type)
        {
            int docNum = SBO.DI.B1BusinessObjects.Payments.GetDocNumberFromDocEntry(type, docKey.ToString());
            value = B1DynamicSyntax.GetItemPatternMatches(value).Where(itemMatch => itemMatch.ItemUid == "3" || itemMatch.ItemUid == "3").Aggregate(value, (current, itemMatch) => current.Replace(itemMatch.OriginalPattern, docNum.ToString()));
            value = B1DynamicSyntax.GetDatasourceMatches(value).Where(datasourceMatch => datasourceMatch.FieldUid.ToUpperInvariant() == "DOCNUM").Aggregate(value, (current, datasourceMatch) => current.Replace(datasourceMatch.OriginalPattern, docNum.ToString()));
            return value;
        }

        /// <summary>
        /// Each replacement works on the previous one's output. langCode affects only the first,
        /// language-dependent object name, and DOCKEY@ is handled last.
        /// </summary>
        private static string ReplaceSpecialKeywords(B1Form eventForm, string result, int? langCode, string formDataObjectKey, EventParameters parameter)
        {
            result = B1DynamicSyntax.SpecialKeywords.ReplaceObjectNameForBusinessPartnerLanguage(eventForm.TypeEx, result, langCode);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceObjectName(eventForm.TypeEx, result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceCompanyName(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceDatabaseName(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceInstallationId(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceLocalization(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplacePeriod(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceServerDate(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceServerName(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceServerTime(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceSystemId(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceUser(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceUserName(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceAttactmentFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceBitmapFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceExcelFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceExtensionFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceWordFolder(result);
            result = B1DynamicSyntax.SpecialKeywords.ReplaceXmlFolder(result);
            result = ReplaceSpecialKeyword(result, eventForm, formDataObjectKey, parameter);
 
            // Done!
            return result;
        }

        /// <summary>
        /// Replaces DOCKEY@ in any case with the doc key. The key comes from the object key if
        /// given, otherwise from the custom setting or the form. If the lookup yields null, the
        /// text keeps DOCKEY@.
        /// </summary>
        private static string ReplaceSpecialKeyword(string input, B1Form eventForm, string formDataObjectKey, EventParameters eventParameters)
        {
            if (Regex.IsMatch(input, "DOCKEY@", RegexOptions.IgnoreCase))
            {
                if (!String.IsNullOrEmpty(formDataObjectKey))
                {
                    object docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm.TypeEx, formDataObjectKey);
                    if (docKey != null)
                    {
                        input = Regex.Replace(input, "DOCKEY@", docKey.ToString(), RegexOptions.IgnoreCase);
                    }
                }
                else
                {
                    // eventParameters and its ReportConfiguration must be non-null on this path.
                    if (eventParameters.ReportConfiguration.Type.IsCustom)
                    {
                        input = Regex.Replace(input, "DOCKEY@", eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomDocKeyUi.ToString(CultureInfo.InvariantCulture), RegexOptions.IgnoreCase);
                    }
                    else
                    {
                        object docKey = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm);
                        if (docKey != null)
                        {
                            input = Regex.Replace(input, "DOCKEY@", docKey.ToString(), RegexOptions.IgnoreCase);
                        }
                    }
                }
            }

            return input;
        }
    }
}
