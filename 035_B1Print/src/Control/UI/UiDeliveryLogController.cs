/*
 * Writes one delivery log record for a report action run from a form into a user table.
 * AddDeliveryLogEntry picks the document type, document number, document key and business partner
 * from the form according to the report configuration type. It then stores them together with the
 * date, time, current user, and the report's name and internal id. The private helpers read these
 * document values from the form's data sources by form type. They throw when the form type has no
 * object id, or when a sales or purchase form has no table.
 */
using System;
using SBO;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using SBO.Logging;
using SBO.UI;
using B1Print.Model;
using B1Print.IXVONIX;
using B1Print.Control.UI;

namespace B1Print.Control.UI
{
    public static class UiDeliveryLogController
    {
        /// <summary>
        /// eventParameters must not be null, since its report configuration is read on every path.
        /// </summary>
        public static void AddDeliveryLogEntry(ReportAction reportAction, string notes, B1Form eventForm, EventParameters eventParameters)
        {
            Log.WriteExtendedDefaultLogEntry("B1P&D: UiAddDeliveryLogEntry - Begin");

            string docType;
            string docEntry = string.Empty;
            string docNum = string.Empty;
            var bpModel = new BusinessPartnerModel(string.Empty);

            // For this configuration type, the document number, key and partner code stay empty.
            // The configuration's own type code is stored as the document type.
            if (eventParameters.ReportConfiguration.Type.Code == "00000035")
            {
                docType = "00000035";
            }
            else if (eventParameters.ReportConfiguration.Type.IsCustom)
            {
                // Custom types are stored under a fixed type code instead of an object id derived
                // from the form type. The document values and partner still come from the form.
                docType = "00000036";
                docNum = GetIdFromFormAndExternalPrintdata(eventForm);
                docEntry = GetEntryFromFormAndExternalPrintdata(eventForm);
                bpModel = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            }
            else
            {
                // Throws if the form type has no object id, so no record is written for such
                // forms.
                docType = GetObjectIdFromFormAndTable(eventForm);
                docNum = GetIdFromFormAndExternalPrintdata(eventForm);
                docEntry = GetEntryFromFormAndExternalPrintdata(eventForm);
                bpModel = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);
            }

            var reportName = eventParameters.ReportConfiguration.Description;
            var internalReportId = eventParameters.ReportConfiguration.DocEntry.ToString();

            // Date and time are stored separately: today's date, and a B1Time built from the
            // current clock time.
            var b1DevLogUt = new DeliveryLogEntry(null, null, DateTime.Today, new B1Time(DateTime.Now), UserInformation.CurrentUser.InternalKey, reportAction.Type, docType, docEntry, docNum, notes, bpModel.BpCode, reportName, internalReportId, reportAction.Code);

            // The record is added using the code supplied with the entry rather than one generated
            // by the table.
            DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.AddRecord(b1DevLogUt, UserTableAddOption.e_UseCodeFromCaller);

            Log.WriteExtendedDefaultLogEntry("B1P&D: UiAddDeliveryLogEntry - End");
        }

        private static string GetEntryFromFormAndExternalPrintdata(B1Form eventForm)
        {
            var outvalue = B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm);
            // A null key gives a null entry value rather than an exception.
            return outvalue?.ToString();
        }

        private static string GetIdFromFormAndExternalPrintdata(B1Form eventForm)
        {
            var outvalue = GetDocNumFromEventForm(eventForm);
            return outvalue?.ToString();
        }

        /// <summary>
        /// Returns the form's document identifier, which is an int or a string depending on the
        /// form type, or null for form types not listed.
        /// </summary>
        private static object GetDocNumFromEventForm(B1Form eventForm)
        {
            var type = eventForm.TypeEx;
            // Sales and purchase forms share one path: it finds the header table from the form
            // type and reads DocNum from it.
            if (FormType.IsSalesOrPurchaseDocument(type))
            {
                var tableName = Table.GetFromFormType(type);

                if (tableName != null)
                {
                    return eventForm.DBDatasources[tableName].GetValueAsInteger("DocNum");
                }
                
                throw new Exception("Error getting tablename from method GetTableNameFromFormType (Formtype " + type + " is not yet implemented)");
            }

            // Some form types return a non-numeric key instead, such as "150" reading ItemCode and
            // "134" reading CardCode. Several form types share a table, for example "392" and
            // "390".
            switch (type)
            {
                case "170": 
                    return eventForm.DBDatasources["ORCT"].GetValueAsInteger("DocNum");
                case "426": 
                    return eventForm.DBDatasources["OVPM"].GetValueAsInteger("DocNum");
                case "392":
                case "390":
                    return eventForm.DBDatasources["OJDT"].GetValueAsInteger("DocNum");
                case "60100":
                    return eventForm.DBDatasources["OHEM"].GetValueAsInteger("empID");
                case "150":
                    return eventForm.DBDatasources["OITM"].GetValueAsString("ItemCode");
                case "940":
                    return eventForm.DBDatasources["OWTR"].GetValueAsInteger("DocNum");
                case "1250000940":
                    return eventForm.DBDatasources["OWTQ"].GetValueAsInteger("DocNum");
                case "85":
                case "60020":
                    return eventForm.DBDatasources["OPKL"].GetValueAsInteger("AbsEntry");
                case "65201":
                    return eventForm.DBDatasources["OFCT"].GetValueAsInteger("Code");
                case "672":
                    return eventForm.DBDatasources["OITT"].GetValueAsString("Code");
                case "65213":
                case "720":
                    return eventForm.DBDatasources["OIGE"].GetValueAsInteger("DocNum");
                case "65211":
                    return eventForm.DBDatasources["OWOR"].GetValueAsInteger("DocNum");
                case "721":
                case "65214":
                    return eventForm.DBDatasources["OIGN"].GetValueAsInteger("DocNum");
                case "992":
                    return eventForm.DBDatasources["OIPF"].GetValueAsInteger("DocNum");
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
                default:
                    return null;
            }
        }

        private static string GetObjectIdFromFormAndTable(B1Form eventForm)
        {
            var outvalue = B1CrystalReportKeywords.GetCrystalReportObjectId(eventForm.TypeEx);

            if (outvalue == null)
            {
                // The message includes the form object's string form, not its TypeEx.
                throw new Exception(string.Format("Could not get ObjectId from {0} (GetObjectIdFromFormAndTable)", eventForm));
            }

            return outvalue.ToString();
        }
    }
}
