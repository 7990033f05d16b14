/*
 * Adds a record to the error log user table, gathering the form's object id, document key,
 * identifying number, business partner, report configuration and report action. AddErrorLogEntry
 * does the work inside one try block. Exceptions raised while building or saving the entry are
 * written to the default log and do not reach the caller. The private helpers pick the identifying
 * values from the form's data sources by form type.
 */
using System;
using B1Print.Control.UI;
using B1Print.Model;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using SBO.Logging;
using SBO.UI;


namespace B1Print.Control.UI
{
    public static class UiErrorLogController
    {
        /// <summary>
        /// Returns early without adding a record for custom configuration types and for type code
        /// "00000035". reportAction may be null, in which case the action type is NotDefined and
        /// its code empty.
        /// </summary>
        public static void AddErrorLogEntry(ReportAction reportAction, string notes, B1Form eventForm, EventParameters eventParameters)
        {
            try
            {
                Log.WriteExtendedDefaultLogEntry("B1P&D: UiAddErrorLogEntry - Begin", ExtendedLogCategory.Debug);

                if (eventParameters.ReportConfiguration.Type.IsCustom || eventParameters.ReportConfiguration.Type.Code=="00000035")
                {
                    return;
                }

                // These helpers throw when the form type cannot be mapped. The catch below turns
                // that into a log line instead of a record.
                string objectId = GetObjectIdFromFormAndTable(eventForm);
                string entry = GetEntryFromFormAndExternalPrintdata(eventForm);
                string id = GetIdFromFormAndExternalPrintdata(eventForm);
                BusinessPartnerModel bpModel = UiBusinessPartnerMapper.GetBpModel(eventForm, eventParameters);

                string reportConfigurationDescription = eventParameters.ReportConfiguration.Description;
                string reportConfigurationId = eventParameters.ReportConfiguration.DocEntry.ToString();

                var reportActionType = ReportActionType.NotDefined;
                var reportActionId = string.Empty;
                if (reportAction != null)
                {
                    reportActionType = reportAction.Type;
                    reportActionId = reportAction.Code;
                }

                // Stamped with today's date, the current clock time and the current user's
                // internal key.
                var errorLogEntry = new ErrorLogEntry(null, null, DateTime.Today, new B1Time(DateTime.Now), UserInformation.CurrentUser.InternalKey, reportActionType, objectId, entry, id, notes, bpModel.BpCode, reportConfigurationDescription, reportConfigurationId, reportActionId);

                DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.AddRecord(errorLogEntry, UserTableAddOption.Default);
                Log.WriteExtendedDefaultLogEntry("B1P&D: UiAddErrorLogEntry - End", ExtendedLogCategory.Debug);

            }
            catch (Exception ex)
            {
                Log.WriteDefaultLogEntry(ex.ToString(),LogEntryType.Error);
            }
        }

        private static string GetEntryFromFormAndExternalPrintdata(B1Form eventForm)
        {
            return B1CrystalReportKeywords.GetCrystalReportDocKey(eventForm).ToString();
        }

        /// <summary>
        /// An unlisted form type yields null from GetDocNumFromEventForm, and calling ToString on
        /// it throws, which AddErrorLogEntry catches and logs.
        /// </summary>
        private static string GetIdFromFormAndExternalPrintdata(B1Form eventForm)
        {
            return GetDocNumFromEventForm(eventForm).ToString();
        }

        /// <summary>
        /// Returns the identifying value of the form's record. For sales and purchase documents
        /// this is the DocNum of the header table; otherwise it is a key field chosen by form type.
        /// The result is an int for most types but a string for form types 150, 672 and 134, hence
        /// the object return type. Unknown types give null.
        /// </summary>
        private static object GetDocNumFromEventForm(B1Form eventForm)
        {
            string formType = eventForm.TypeEx;
            if (FormType.IsSalesOrPurchaseDocument(formType))
            {
                string tableName = Table.GetFromFormType(formType);
                // Form types the table lookup does not know raise an exception rather than
                // returning null.
                if (tableName == null)
                {
                    throw new Exception("Error getting tablename from method GetTableNameFromFormType (Formtype " + formType + " is not yet implemented)");
                }
                return eventForm.DBDatasources[tableName].GetValueAsInteger("DocNum");
            }
            switch (formType)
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

                // Both form types read the same table; UiFormTypeController maps 60020 to 85 as
                // well.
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

        /// <summary>
        /// Throws when no object id is known for the form type, naming the form in the message.
        /// </summary>
        private static string GetObjectIdFromFormAndTable(B1Form eventForm)
        {
            object objectId = B1CrystalReportKeywords.GetCrystalReportObjectId(eventForm.TypeEx);
            if (objectId == null)
            {
                throw new Exception(string.Format("Could not get ObjectId from {0} (GetObjectIdFromFormAndTable)", eventForm));
            }
            return objectId.ToString();
        }
    }
}
