/*
 * Writes one delivery log record to a user table each time a report action runs.
 * AddDeliveryLogEntry gathers the object id, the entry and the trigger reference, taken either
 * from the custom printing data or from three private lookups keyed on the form type. It adds the
 * business partner from DiBusinessPartnerMapper, the current user, the date and time, and the
 * report configuration's description and key. The lookups check form types in the same order:
 * document printing, account balance (normal or preview), dunning wizard, then internal. The entry
 * and trigger lookups throw for any other form type, while the object id lookup falls back to a
 * Crystal report id.
 */
using System;
using B1Print.IXVONIX;
using B1Print.Model;
using Elderix.Utilities;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using UserTableAddOption = SBO.DataAccess.UserTableAddOption;

namespace B1Print.Control.DI
{
    /// <summary>
    ///     DeliveryLogController implementation for DI
    /// </summary>
    public static class DiDeliveryLogController
    {
        /// <summary>
        ///     Method adding new delivery log entry
        /// </summary>
        /// <param name="eventFormType">The FormType of the event that is currently in process</param>
        /// <param name="reportAction">Reportaction that has been executed</param>
        /// <param name="notes">Notes field for the delivery log</param>
        /// <param name="externalFormPrintingData">External form printing data containing information of event</param>
        /// <param name="eventParameters">EventParameters</param>
        public static void AddDeliveryLogEntry(string eventFormType, ReportAction reportAction, string notes,
            ExternalFormPrintingData externalFormPrintingData, EventParameters eventParameters)
        {
            // Without event parameters there is no report configuration to log against, so nothing
            // is written.
            if (eventParameters == null) return;

            string objectId;
            string entry;
            string triggerReference;

            BusinessPartnerModel businessPartnerModel;

            // Custom report types skip the form-type lookups. The entry and the trigger reference
            // both become the custom document key, and the BP model keeps the language code even
            // without multi-language support.
            if (eventParameters.ReportConfiguration.Type.IsCustom)
            {
                objectId = "00000036";
                entry = externalFormPrintingData.CustomPrintingData.DocKey;
                triggerReference = externalFormPrintingData.CustomPrintingData.DocKey;
                businessPartnerModel = new BusinessPartnerModel(externalFormPrintingData.BpCardCode, externalFormPrintingData.LangCode);
            }
            else
            {
                objectId = GetObjectIdFromFormAndTable(eventFormType, externalFormPrintingData);
                entry = GetEntryFromFormAndExternalPrintdata(eventFormType, externalFormPrintingData);
                triggerReference = GetIdFromFormAndExternalPrintdata(eventFormType, externalFormPrintingData);

                businessPartnerModel = DiBusinessPartnerMapper.GetBpModel(eventFormType, externalFormPrintingData);
            }

            // This type code overrides whichever object id was chosen above, for custom and
            // non-custom reports alike.
            if (eventParameters.ReportConfiguration.Type.Code == "00000035")
            {
                objectId = "00000035";
            }

            var printerConfigurationDescription = eventParameters.ReportConfiguration.Description;
            var reportConfigurationDocKey = eventParameters.ReportConfiguration.DocEntry.ToString();

            // Only the model's BP code is stored; its language code is not passed to the record.
            var deliveryLogEntry = new DeliveryLogEntry(null, null, DateTime.Today,
                new B1Time(DateTime.Now), UserInformation.CurrentUser.InternalKey,
                reportAction.Type, objectId, entry, triggerReference, notes,
                businessPartnerModel.BpCode, printerConfigurationDescription, reportConfigurationDocKey, reportAction.Code);

            // Each call adds its record through the user table of the best available data layer
            // instance.
            DataLayerHelper.GetBestPossibleDataLayerInstance().UserTable.AddRecord(deliveryLogEntry, UserTableAddOption.AddNewRecord);
        }

        #region Static

        /// <summary>
        ///     Method used for getting Entry value from FormTypeEx
        /// </summary>
        /// <param name="eventFormType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <returns></returns>
        private static string GetEntryFromFormAndExternalPrintdata(string eventFormType, ExternalFormPrintingData externalFormPrintingData)
        {
            var formType = eventFormType;

            // Document printing also covers the pick list generation wizard, so both log the
            // DocEntry as the entry.
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
            {
                return externalFormPrintingData.DocumentData.DocEntry.ToString();
            }

            if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType)
                || ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType))
            {
                // B1 Print External printing (account balance)

                return externalFormPrintingData.BpCardCode;
            }

            // Dunning wizard runs log the wizard id as the entry.
            if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
            {
                // Dunning wizard

                return externalFormPrintingData.DunningWizardData.WizardId.ToString();
            }

            if (ExternalFormPrintingController.IsFormTypeInternal(formType))
            {
                // Internal PRint External printing

                return Translation.Internal;
            }

            // Unknown form types throw here and abort AddDeliveryLogEntry before any record is
            // added.
            throw new Exception("FormType not found as valid External Source");
        }

        /// <summary>
        ///     Method used for getting the TriggerReference from FormTypeEx
        /// </summary>
        /// <param name="eventFormType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <returns></returns>
        private static string GetIdFromFormAndExternalPrintdata(string eventFormType,
            ExternalFormPrintingData externalFormPrintingData)
        {
            var formType = eventFormType;

            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType))
            {
                // The trigger reference uses DocNum, while the entry uses DocEntry for the same
                // document.
                return externalFormPrintingData.DocumentData.DocNum.ToString();
            }

            if (ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType) ||
                ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType))
            {
                return externalFormPrintingData.BpCardCode;
            }

            // The wizard name is cut with ShortenString(50) before it is logged.
            if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
            {
                // Dunning wizard

                return externalFormPrintingData.DunningWizardData.WizardName.ShortenString(50);
            }

            if (ExternalFormPrintingController.IsFormTypeInternal(formType))
            {
                // Internal printing

                return Translation.Internal;
            }

            throw new Exception("FormType not found as valid External Source");
        }

        /// <summary>
        ///     Method used for FormTypeEx as the ObjectId
        /// </summary>
        /// <param name="eventFormType"></param>
        /// <param name="externalFormPrintingData"></param>
        /// <returns></returns>
        private static string GetObjectIdFromFormAndTable(string eventFormType,
            ExternalFormPrintingData externalFormPrintingData)
        {
            var formType = eventFormType;

            // These events take the object id from the printing data's table via
            // ObjectType.GetFromTable.
            if (ExternalFormPrintingController.IsFormTypeDocumentPrinting(formType) ||
                ExternalFormPrintingController.IsFormTypeAccountBalancePreviewPrinting(formType) ||
                ExternalFormPrintingController.IsFormTypeAccountBalancePrinting(formType) ||
                ExternalFormPrintingController.IsFormTypePickListGenerationWizard(formType))
            {
                return SBO.ID.ObjectType.GetFromTable(externalFormPrintingData.Table);
            }

            // Dunning wizard and internal events get the fixed ids BOY_DUN and BOY_INT.
            if (ExternalFormPrintingController.IsFormTypeDunningWizard(formType))
            {
                // Dunning wizard

                return "BOY_DUN";
            }

            if (ExternalFormPrintingController.IsFormTypeInternal(formType))
            {
                return "BOY_INT";
            }

            // Any other form type does not throw here but asks B1CrystalReportKeywords for an id,
            // so this is the only one of the three lookups that accepts unknown form types.
            return B1CrystalReportKeywords.GetCrystalReportObjectId(formType).ToString();
        }

        #endregion
    }
}
