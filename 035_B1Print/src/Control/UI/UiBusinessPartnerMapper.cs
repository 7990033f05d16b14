/*
 * Resolves the business partner code, language id and contact person code for the document shown
 * on a form. There are two sources. When the event's report configuration type is custom,
 * configured keyword templates are filled from the form's data and parsed. Otherwise the form's
 * TypeEx picks a data source name and field from fixed tables, and the value is read from the
 * form's DB data sources. An unknown form type yields a business partner model with a null code,
 * or a null contact code, rather than an error.
 */
using System;
using System.Collections.Generic;
using Elderix.Utilities;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.UI;

namespace B1Print.Control.UI
{
    public static class UiBusinessPartnerMapper
    {
        /// <summary>
        /// eventParameters may be null, in which case only the form-type tables are used. The
        /// returned model carries the card code and, when one was resolved, a language id.
        /// </summary>
        public static BusinessPartnerModel GetBpModel(B1Form eventForm, EventParameters eventParameters = null)
        {
            // Custom report types bypass the form-type tables entirely, so they also work on forms
            // that have no entry in the lookups below.
            if (eventParameters != null && eventParameters.ReportConfiguration.Type.IsCustom)
            {
                // The keyword templates from the custom mass-delivery settings are filled with the
                // form's current data as plain text. The result is taken as the card code without
                // further checks.
                var cardCode = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomBpCodeUi, DynamicItemDataOutputStyle.Text);
                var langIdString = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomLangIdUi, DynamicItemDataOutputStyle.Text);
                int? langId = null;
                int newLangId;
                // A language text that is empty or not an integer leaves langId null. For example,
                // "3" gives 3, while "" or "EN" gives null.
                if (!string.IsNullOrEmpty(langIdString) && int.TryParse(langIdString, out newLangId))
                    langId = newLangId;
                return new BusinessPartnerModel(cardCode, langId);
            }

            var type = eventForm.TypeEx;

            // Keys are form TypeEx values, and each maps to the data source holding the partner
            // code and the field within it. Several form types share a data source, and a few use
            // a field name other than CardCode.
            var cardCodeLookup = new Dictionary<string, MapperElement>
            {
                {"140", new MapperElement("ODLN", "CardCode")},
                {"65300", new MapperElement("ODPI", "CardCode")}, 
                {"65308", new MapperElement("ODPI", "CardCode")}, 
                {"133", new MapperElement("OINV", "CardCode")}, 
                {"60090", new MapperElement("OINV", "CardCode")}, 
                {"139", new MapperElement("ORDR", "CardCode")}, 
                {"149", new MapperElement("OQUT", "CardCode")}, 
                {"60091", new MapperElement("OINV", "CardCode")}, 
                {"180", new MapperElement("ORDN", "CardCode")}, 
                {"179", new MapperElement("ORIN", "CardCode")}, 
                {"181", new MapperElement("ORPC", "CardCode")}, 
                {"65301", new MapperElement("ODPO", "CardCode")}, 
                {"65309", new MapperElement("ODPO", "CardCode")}, 
                {"143", new MapperElement("OPDN", "CardCode")}, 
                {"182", new MapperElement("ORPD", "CardCode")}, 
                {"141", new MapperElement("OPCH", "CardCode")}, 
                {"142", new MapperElement("OPOR", "CardCode")}, 
                {"540000988", new MapperElement("OPQT", "CardCode")}, 
                {"60092", new MapperElement("OPCH", "CardCode")}, 
                {"992", new MapperElement("OALC", "CardCode")}, 
                {"134", new MapperElement("OCRD", "CardCode")}, 
                {"320", new MapperElement("OOPR", "CardCode")}, 
                {"651", new MapperElement("OCLG", "CardCode")}, 
                {"170", new MapperElement("ORCT", "CardCode")}, 
                {"426", new MapperElement("OVPM", "CardCode")}, 
                {"60110", new MapperElement("OSCL", "customer")}, 
                {"60150", new MapperElement("OINS", "customer")}, 
                {"60126", new MapperElement("OCTR", "cstmrCode")}, 
                {"65211", new MapperElement("OWOR", "CardCode")},
                {"940", new MapperElement("OWTR", "CardCode")},
                {"1250000940", new MapperElement("OWTQ", "CardCode")},
            };

            // This table covers fewer form types than the card-code table. Types found only in the
            // card-code table get their language from the partner record instead, in the else
            // branch below.
            var langCodeLookup = new Dictionary<string, MapperElement>
            {
                {"140", new MapperElement("ODLN", "LangCode")},
                {"65300", new MapperElement("ODPI", "LangCode")}, 
                {"65308", new MapperElement("ODPI", "LangCode")}, 
                {"133", new MapperElement("OINV", "LangCode")}, 
                {"60090", new MapperElement("OINV", "LangCode")}, 
                {"139", new MapperElement("ORDR", "LangCode")}, 
                {"149", new MapperElement("OQUT", "LangCode")}, 
                {"60091", new MapperElement("OINV", "LangCode")}, 
                {"180", new MapperElement("ORDN", "LangCode")}, 
                {"179", new MapperElement("ORIN", "LangCode")}, 
                {"181", new MapperElement("ORPC", "LangCode")}, 
                {"65301", new MapperElement("ODPO", "LangCode")}, 
                {"65309", new MapperElement("ODPO", "LangCode")}, 
                {"143", new MapperElement("OPDN", "LangCode")}, 
                {"182", new MapperElement("ORPD", "LangCode")}, 
                {"141", new MapperElement("OPCH", "LangCode")}, 
                {"142", new MapperElement("OPOR", "LangCode")}, 
                {"540000988", new MapperElement("OPQT", "LangCode")}, 
                {"60092", new MapperElement("OPCH", "LangCode")}, 
            };

            // A form type missing here produces a model with a null code, and the language tables
            // are not consulted.
            if (cardCodeLookup.ContainsKey(type))
            {
                var cardCodeLookupItem = cardCodeLookup[type];
                var cardCode = 
                    eventForm.DBDatasources[cardCodeLookupItem.Table].GetValueAsString(cardCodeLookupItem.Field);

                int? langId = null;
                
                // Language is resolved only when the company has multi-language support on.
                // Otherwise langId stays null even if the form holds a language field.
                if (B1CompanyInfo.GetCompanyInfo().MultiLanguageSupport)
                {
                    if (langCodeLookup.ContainsKey(type))
                    {
                        var langLookupItem = langCodeLookup[type];
                        langId = 
                            eventForm.DBDatasources[langLookupItem.Table].GetValueAsInteger(langLookupItem.Field);    
                    }
                    else
                    {
                        // This is the fallback for form types that have a card code but no
                        // language field, such as "134" or "170". The language is looked up from
                        // the partner code just read.
                        langId = LanguageController.GetLanguageFromBpCode(cardCode);
                    }
                }
                
                return new BusinessPartnerModel(cardCode, langId);
            }
            
            return new BusinessPartnerModel(null);
        }

        /// <summary>
        /// Returns the contact person code of the form's document, or null when it can't be
        /// determined. It works like GetBpModel: a custom report type uses a parsed keyword
        /// template, and otherwise the form type selects the data source and field.
        /// </summary>
        public static int? GetContactPersonCode(B1Form eventForm, EventParameters eventParameters)
        {          
            if (eventParameters != null && eventParameters.ReportConfiguration.Type.IsCustom)
            {
                var contactCode = DynamicItemData.ReplaceDynamicKeywordsWithData(0, eventForm, eventParameters.ReportConfiguration.Type.CustomMassDelivery.CustomContactCodeUi, DynamicItemDataOutputStyle.Text);
                int? contactCodeInt = null;
                int newContactCode;
                // Template output that is empty or non-numeric yields null. For example, "12"
                // gives 12 and "abc" gives null.
                if (!string.IsNullOrEmpty(contactCode) && int.TryParse(contactCode, out newContactCode))
                    contactCodeInt = newContactCode;
			    return contactCodeInt;
            }

            var type = eventForm.TypeEx;

            // Field names vary by form type ("CprCode", "contctCode", "contactCod", "cntctCode"),
            // so each entry names its own field. Changing a key or a field here changes which
            // value is read, with no compile-time check.
            var lookup = new Dictionary<string, MapperElement>
            {
                {"140", new MapperElement("ODLN", "CntctCode")},
                {"65300", new MapperElement("ODPI", "CntctCode")}, 
                {"65308", new MapperElement("ODPI", "CntctCode")}, 
                {"133", new MapperElement("OINV", "CntctCode")}, 
                {"60090", new MapperElement("OINV", "CntctCode")}, 
                {"139", new MapperElement("ORDR", "CntctCode")}, 
                {"149", new MapperElement("OQUT", "CntctCode")}, 
                {"60091", new MapperElement("OINV", "CntctCode")}, 
                {"180", new MapperElement("ORDN", "CntctCode")}, 
                {"179", new MapperElement("ORIN", "CntctCode")}, 
                {"181", new MapperElement("ORPC", "CntctCode")}, 
                {"65301", new MapperElement("ODPO", "CntctCode")}, 
                {"65309", new MapperElement("ODPO", "CntctCode")}, 
                {"143", new MapperElement("OPDN", "CntctCode")}, 
                {"182", new MapperElement("ORPD", "CntctCode")}, 
                {"141", new MapperElement("OPCH", "CntctCode")}, 
                {"142", new MapperElement("OPOR", "CntctCode")}, 
                {"540000988", new MapperElement("OPQT", "CntctCode")}, 
                {"60092", new MapperElement("OPCH", "CntctCode")}, 
                {"320", new MapperElement("OOPR", "CprCode")}, 
                {"651", new MapperElement("OCLG", "CntctCode")}, 
                {"170", new MapperElement("ORCT", "CntctCode")}, 
                {"426", new MapperElement("OVPM", "CntctCode")}, 
                {"940", new MapperElement("OWTR", "CntctCode")},
                {"1250000940", new MapperElement("OWTQ", "CntctCode")},
                {"60110", new MapperElement("OSCL", "contctCode")}, 
                {"60150", new MapperElement("OINS", "contactCod")}, 
                {"60126", new MapperElement("OCTR", "cntctCode")}, 
            };

            if (lookup.ContainsKey(type))
            {
                var lookupItem = lookup[type];
                return eventForm.DBDatasources[lookupItem.Table].GetValueAsInteger(lookupItem.Field);
            }
            
            return null;
        }

        /// <summary>
        /// Pairs a data source name with a field name. Both are set once in the constructor and
        /// read by the lookups above.
        /// </summary>
        private class MapperElement
        {
            public MapperElement(string table, string field)
            {
                Table = table;
                Field = field;
            }

            public string Table { get; private set; }
            public string Field { get; private set; }
        }
    }
}
