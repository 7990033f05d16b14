/*
 * Writes one error-log record to a user table for a failed report action. The record's object id,
 * entry, readable id and business partner are all derived from the event form type and the
 * printing data. Report description and doc entry come from the event parameters, and action type
 * and code from the report action, with defaults when either is null. Every exception inside,
 * including an unrecognised form type, is caught and written to the default log. A logging failure
 * therefore never reaches the caller.
 */
using System;
using B1Print.IXVONIX;
using B1Print.Model;
using Elderix.Utilities;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using SBO.Logging;

namespace B1Print.Control.DI
{
    public static class DiErrorLogController
    {
        /// <summary>
        /// With a null reportAction, the type is NotDefined and the code is empty. With null
        /// eventParameters, the report description and doc entry stay null. Nothing is written for
        /// custom report types or for the one fixed type code checked below.
        /// </summary>
        public static void AddErrorLogEntry(string eventFormType, ReportAction reportAction, string notes, ExternalFormPrintingData externalFormPrintingData, EventParameters eventParameters)
        {
            try
            {
                if (eventParameters != null && (eventParameters.ReportConfiguration.Type.IsCustom || eventParameters.ReportConfiguration.Type.Code == "00000035"))
                {
                    return;
                }
                // Object id is resolved first and has a fallback branch. The entry and id lookups
                // after it throw for a form type they do not recognise, which lands in the catch
                // below, so no record is added.
                string entryObjectId = GetObjectIdFromFormAndTable(eventFormType, externalFormPrintingData);
                string entry = GetEntryFromFormAndExternalPrintdata(eventFormType, externalFormPrintingData);
                string entryId = GetIdFromFormAndExternalPrintdata(eventFormType, externalFormPrintingData);
                var bpModel = DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData);
                string reportDescription = null;
                if (eventParameters != null)
                {
                    reportDescription = eventParameters.ReportConfiguration.Description;
                }
                string reportdocEntry = null;
                if (eventParameters != null)
                {
                    reportdocEntry = eventParameters.ReportConfiguration.DocEntry.ToString();
                }
                ReportActionType reportActionType = ReportActionType.NotDefined;
                string reportActionCode = string.Empty;
                if (reportAction != null)
                {
                    reportActionType = reportAction.Type;
                    reportActionCode = reportAction.Code;
                }

                // The date uses DateTime.Today and the time is stored apart as a B1Time built from
                // DateTime.Now. The user is the current user's internal key.
                ErrorLogEntry errorLogEntry = new ErrorLogEntry(null,
                                                                           null,
                                                                           DateTime.Today,
                                                                           new B1Time(DateTime.Now),
                                                                           UserInformation.CurrentUser.
                                                                               InternalKey,
                                                                           reportActionType,
                                                                           entryObjectId,
                                                                           entry,
                                                                           entryId,
                                                                           notes,
                                                                           bpModel.BpCode,
                                                                           reportDescription,
                                                                           reportdocEntry,
                                                                           reportActionCode);

                // The add option makes the table's DocEntry the primary key of the new record.
                DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.AddRecord(errorLogEntry, UserTableAddOption.SetPrimaryKeyToDocEntry);

            }
            catch (Exception ex)
            {
                // Swallowed after logging, so a failed log write does not interrupt the email loop
                // that calls this.
                Log.WriteDefaultLogEntry(ex.ToString());
            }
        }

        /// <summary>
        /// Picks the technical entry key by testing the form type in order, and the first match
        /// wins. Documents give their DocEntry, account balance and its preview give the BP card
        /// code, dunning gives the wizard id and internal gives the translated Internal label.
        /// </summary>
        private static string GetEntryFromFormAndExternalPrintdata(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            string compareObject = eventFormType;
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(compareObject))
                return externalFormPrintingData.DocumentData.DocEntry.ToString();
            if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(compareObject) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(compareObject))
                return externalFormPrintingData.BpCardCode;
            if (ExternalFormPrintingController.IsFormTypeDunningWizard(compareObject))
                return externalFormPrintingData.DunningWizardData.WizardId.ToString();
            if (ExternalFormPrintingController.IsFormTypeInternal(compareObject))
                return Translation.Internal;
            throw new Exception("FormType not found as valid External Source");
        }

        /// <summary>
        /// Mirrors the entry lookup but returns a readable id. For example, documents give DocNum
        /// instead of DocEntry, and the dunning wizard name is shortened with a limit of 50.
        /// </summary>
        private static string GetIdFromFormAndExternalPrintdata(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            string compareObject = eventFormType;
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(compareObject))
                return externalFormPrintingData.DocumentData.DocNum.ToString();
            if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(compareObject) || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(compareObject))
                return externalFormPrintingData.BpCardCode;
            if (ExternalFormPrintingController.IsFormTypeDunningWizard(compareObject))
                return externalFormPrintingData.DunningWizardData.WizardName.ShortenString(50);
            if (ExternalFormPrintingController.IsFormTypeInternal(compareObject))
                return Translation.Internal;
            throw new Exception("FormType not found as valid External Source");
        }

        /// <summary>
        /// Table-based forms map their printing data's table to an object type. Dunning and
        /// internal forms get fixed codes. Any other form type is resolved through the Crystal
        /// report keywords, so this lookup has no throwing branch of its own.
        /// </summary>
        private static string GetObjectIdFromFormAndTable(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            string formType = eventFormType;
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType)
                || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType)
                || ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType)
                || ExternalFormPrintingController.IsFormTypePickListGenerationWizard(formType))
                return ObjectType.GetFromTable(externalFormPrintingData.Table);
            if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
                return "BOY_DUN";
            if (ExternalFormPrintingController.IsFormTypeInternal(formType))
                return "BOY_INT";
            return SBO.Businesslogic.B1CrystalReportKeywords.GetCrystalReportObjectId(formType).ToString();
        }
    }

}
