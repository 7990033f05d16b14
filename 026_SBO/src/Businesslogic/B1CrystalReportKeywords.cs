/*
 * Works out the key and object ID to hand a Crystal Report for a Business One form, chosen by form
 * type. One overload reads the key from the open form's DB data sources. The other parses the key
 * from a form-data event's object key string. Both return an integer or a string boxed as Object,
 * or null for form types they do not map. Sales and purchase documents are checked first with
 * FormType.IsSalesOrPurchaseDocument, and every other form type goes through a switch on literal
 * form type strings.
 */
using System;
using System.Linq;
using SBO.UI;
using SBO.UI.Events;
using SBO.ID;

namespace SBO.Businesslogic
{
    public static class B1CrystalReportKeywords
    {
        /// <summary>
        /// Reads the value the form's data source currently holds, so the named table must be a
        /// data source on that form.
        /// </summary>
        public static Object GetCrystalReportDocKey(B1Form eventForm)
        {
            string formType = eventForm.TypeEx;

            // Sales and purchase documents share one rule: the header table is looked up from the
            // form type, and its DocEntry is the key.
            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                string tableName = SBO.ID.Table.GetFromFormType(formType);

                // An unmapped document form type throws here instead of returning null, unlike an
                // unknown form type further down.
                if(tableName == null)
                {
                    throw new Exception("Error getting tablename from method GetTableNameFromFormType (Formtype '" + formType + "' is not yet implemented)");
                }

                return eventForm.DBDatasources[tableName].GetValueAsInteger("DocEntry");
            }
            else
            {
                // Each case names the table and key column for one form type. Most cases read an
                // integer, but "150", "672" and "134" read string codes. Form types that read the
                // same table share a case, for example "85" and "60020" both return AbsEntry from
                // OPKL.
                switch (formType)
                {
                    case "170":
                        return eventForm.DBDatasources["ORCT"].GetValueAsInteger("DocEntry");
                    case "426":
                        return eventForm.DBDatasources["OVPM"].GetValueAsInteger("DocEntry");
                    case "392":
                    case "390":
                        return eventForm.DBDatasources["OJDT"].GetValueAsInteger("DocEntry");
                    case "60100":
                        return eventForm.DBDatasources["OHEM"].GetValueAsInteger("empID");
                    case "150":
                        return eventForm.DBDatasources["OITM"].GetValueAsString("ItemCode");
                    case "940":
                        return eventForm.DBDatasources["OWTR"].GetValueAsInteger("DocEntry");
                    case "1250000940":
                        return eventForm.DBDatasources["OWTQ"].GetValueAsInteger("DocEntry");
                    case "85":
                    case "60020":
                        return eventForm.DBDatasources["OPKL"].GetValueAsInteger("AbsEntry");
                    case "720":
                    case "65213":
                        return eventForm.DBDatasources["OIGE"].GetValueAsInteger("DocEntry");
                    case "65201":
                        return eventForm.DBDatasources["OFCT"].GetValueAsInteger("Code");
                    case "672":
                        return eventForm.DBDatasources["OITT"].GetValueAsString("Code");
                    case "65211":
                        return eventForm.DBDatasources["OWOR"].GetValueAsInteger("DocEntry");
                    case "721":
                    case "65214":
                        return eventForm.DBDatasources["OIGN"].GetValueAsInteger("DocEntry");
                    case "992":
                        return eventForm.DBDatasources["OIPF"].GetValueAsInteger("DocEntry");
                    case "320":
                        return eventForm.DBDatasources["OOPR"].GetValueAsInteger("OpprId");
                    case "60150":
                        return eventForm.DBDatasources["OINS"].GetValueAsInteger("insID");
                    case "60110":
                        return eventForm.DBDatasources["OSCL"].GetValueAsInteger("callID");
                    case "60126":
                        return eventForm.DBDatasources["OCTR"].GetValueAsInteger("ContractID");
                    case "60120":
                        return eventForm.DBDatasources["OSLT"].GetValueAsInteger("SltCode");
                    case "134":
                        return eventForm.DBDatasources["OCRD"].GetValueAsString("CardCode");
                    case "651":
                        return eventForm.DBDatasources["OCLG"].GetValueAsInteger("ClgCode");
                }
            }

            // Reached for any form type the switch does not list, so callers must handle null.
            return null;
        }

        /// <summary>
        /// Does the same lookup without an open form: the key is parsed from the object key string
        /// of a form-data event by the matching GetObjectKeyAs method.
        /// </summary>
        public static Object GetCrystalReportDocKey(String formType, String formDataObjectKey)
        {
            // Only formDataObjectKey feeds the parsers used below; the other arguments are passed
            // as false, default or null.
            B1FormDataEvent documentData = new B1FormDataEvent(false, false, default(SAPbouiCOM.BoEventTypes), null, null, formDataObjectKey, null, false);

            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                return documentData.GetObjectKeyAsDocEntry();
            }
            else
            {
                // This switch maps fewer form types than the form-based overload: "85",
                // "1250000940", "65201" and "992" are mapped only there and return null here.
                switch (formType)
                {
                    case "134":
                        return documentData.GetObjectKeyAsCardCode();
                    case "60100":
                        return documentData.GetObjectKeyAsEmployeeId();
                    case "150":
                        return documentData.GetObjectKeyAsItemCode();
                    case "170":
                    case "426":
                    case "940":
                    case "720":
                    case "721":
                    case "65213":
                    case "65214":
                        return documentData.GetObjectKeyAsDocEntry();
                    // Both of these form types parse the key as a JdtNum instead of a DocEntry.
                    case "392":
                    case "390":
                        return documentData.GetObjectKeyAsJdtNum();
                    case "60150":
                        return documentData.GetObjectKeyAsCustomerEquipmentCardId();
                    case "65211":
                        return documentData.GetObjectKeyAsAbsoluteEntry();
                    case "60110":
                        return documentData.GetObjectKeyAsServiceCallId();
                    case "60126":
                        return documentData.GetObjectKeyAsServiceContractId();
                    case "60120":
                        return documentData.GetObjectKeyAsSolutionKnowledgeBaseId();
                    case "651":
                        return documentData.GetObjectKeyAsActivityCode();
                    case "320":
                        return documentData.GetObjectKeyAsSalesOpportunity();
                    case "60020":
                        return documentData.GetObjectKeyAsPickListId();
                    case "672":
                        return documentData.GetObjectKeyAsBillOfMaterialsProductId();
                }
            }

            // Unmapped form types fall through to null, as in the other overload.
            return null;
        }

        /// <summary>
        /// Returns whatever ObjectType.GetFromFormType gives for the form type, typed as Object
        /// like the key methods.
        /// </summary>
        public static Object GetCrystalReportObjectId(String formType)
        {
            return ObjectType.GetFromFormType(formType);
        }

    }
}
