/*
 * Runs a first-start setup wizard inside the Business One client. It lets the user pick which
 * document and screen types get default report configurations, set a shared folder, and choose
 * default actions for adding documents, account balance, mass delivery and dunning. OpenForm
 * builds the form (or loads a stored design through DesignForm), fills defaults from the base
 * configuration, and ticks and disables the boxes whose type already has a configuration.
 * EventItem routes button presses; OK reads the form into a StartupWizard, validates it and, after
 * confirmation, writes default data through StartupWizardController and updates the base
 * configuration. All state lives in the form's user data sources, addressed by the UID constants
 * in the nested structs at the end, so every helper is static and works on the B1Form passed in.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using B1Print.Control;
using B1Print.IXVONIX;
using B1Print.Model;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Dialogs;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

#endregion

namespace B1Print.View
{
    /// <summary>
    /// Starup wizard allow the user to do settings for the most common used reports.
    /// </summary>
    public class StartupWizardForm : ModuleFormAdapter
    {
        #region Properties

        /// <summary>
        /// Used in three places that must agree: DefinedFormType in the constructor, the FormTypeEx
        /// filter in EventItem, and the GetFromXml lookup and B1Form creation in DesignForm. If the
        /// created form's type differed from this value, EventItem would return early for every
        /// event from it.
        /// </summary>
        public const string FormType = "BOY_85_SWIZARD";
      
        #endregion
        
        #region Constructors

        /// <summary>
        /// The instance holds no wizard state of its own; it only tells the base adapter which form
        /// type it serves, while OpenForm and the other helpers are static.
        /// </summary>
        public StartupWizardForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #endregion
        
        #region Public

        /// <summary>
        /// Handles form item events
        /// If the <paramref name="pVal"/>.BeforeAction is false then do the real action.
        /// </summary>
        /// <param name="pVal">Information about the event.</param>
        /// <param name="eventForm">Current form.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Override event with own code, do not remove, else your own code never get called
            base.EventItem(pVal, eventForm);

            // Check that the event is triggered from the correct form
            if (pVal.FormTypeEx != FormType) return;

            // Help was pressed.
            if (pVal.IsItemPressed(Button.Help))
            {
                // Show manual.
                B1MenuItem.ActivateMenuItem("275");
            }

            // No thx, close startup wizard
            else if (pVal.IsItemPressed(Button.DoNotUseWizard))
            {
                // Prompt returns true only on confirmation; declining leaves the wizard open and
                // the base configuration unchanged.
                if (Notification.Prompt(Translation.AreYouSureYouWishToCancelTheWizard))
                {
                    // Persists ShowStartupWizard = false before closing, so no report
                    // configurations are created and the wizard is not offered again through that
                    // flag.
                    CancelUseOfStartupWizard(eventForm);
                }
            }
            else if (pVal.IsItemPressed(Button.SetDatabaseInformation))
            {
                // The database form is opened without waiting on its outcome; the flag on the next
                // line is what ValidateData later checks.
                DatabaseInformationInternalForm.OpenForm();
                // Set as soon as the button is pressed, so pressing it once is enough to satisfy
                // the database check in ValidateData, whatever the user does in the opened form.
                // GetStartupWizardData compares this value to exactly "Y".
                eventForm.UserDatasources[Userdatasources.SetDatabaseInformation].ValueAsString = "Y";
            }

            // Run wizard
            else if (pVal.IsItemPressed(Button.Ok))
            {
                // Reads, validates, asks for confirmation and applies in one call; on a failed
                // check or a declined prompt the wizard stays open so the user can correct the
                // entries.
                ValidateAndApplyWizardData(eventForm);
            }

            // Shared folder browser
            else if (pVal.IsItemPressed(Button.Options.SharedFolderBrowser))
            {
                // Choose shared folder
                string sharedFolder = FolderBrowserDialog.ChooseFolder();

                // A null or empty result, such as a cancelled dialog, keeps the folder already
                // shown.
                if (!string.IsNullOrEmpty(sharedFolder))
                {
                    // Written to the data source bound to the edit text, so the field shows the
                    // new path and GetStartupWizardData reads it back from the same source.
                    eventForm.UserDatasources[Userdatasources.Options.SharedFolderLocation].ValueAsString = sharedFolder;
                }
            }
        }

        /// <summary>
        /// Handles form Menu events.
        /// If the <paramref name="pVal"/>.BeforeAction is true then do the real action.
        /// </summary>
        /// <param name="pVal">Information about the event.</param>
        /// <param name="eventForm">Current form.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // Override event with own code, do not remove, else your own code never get called
            base.EventMenu(pVal, eventForm);

            // Open from menu item
            if (pVal.BeforeAction && pVal.MenuUID == "BOY_85_Wizard")
            {
                // Only handled in the BeforeAction phase. OpenForm may still return without
                // showing anything when ModalFormIsActive reports a modal form.
                OpenForm();
            }
        }

        #endregion
        #region Private

        /// <summary>
        /// Validates the form data and applies it when the user confirms.
        /// </summary>
        private static void ValidateAndApplyWizardData(B1Form eventForm)
        {
            // Get form data
            StartupWizard startupWizardData = GetStartupWizardData(eventForm);

            // Validate form
            if (ValidateData(startupWizardData) && Notification.Prompt(Translation.AreYouSureYouWishToApplyTheWizardsData))
            {
                // The steps run in order and each one that completes stays done if a later one
                // throws. WizardRuns is incremented first, so a failed run is still counted. Close
                // comes after UpdateBaseConfiguration, so on an exception the wizard stays open,
                // the error text goes to a message box and the full exception to the log. The
                // cache refresh comes last, after AddDefaultData has created the new
                // configurations.
                try
                {
                    // Increment number of times used
                    Module.Feedback.WizardRuns++;
                    // Add wizard data
                    StartupWizardController.AddDefaultData(startupWizardData.TypeUidsToUse, startupWizardData.SharedFolder, startupWizardData.DefaultAddAction);

                    // Get base configuration    
                    BaseConfiguration baseConfiguration = BaseConfigurationController.GetBaseConfiguration();
                    // Default account balance action
                    baseConfiguration.DefaultAccountBalanceAction = startupWizardData.DefaultAccountbalanceAction;
                    // Shared folder
                    baseConfiguration.SharedFolder = startupWizardData.SharedFolder;
                    // Use startup wizard.
                    baseConfiguration.ShowStartupWizard = false;
                    // Default mass delivery action.
                    baseConfiguration.DefaultMassDeliveryAction = startupWizardData.DefaultMassDeliveryAction;
                    // Default dunning wizard action.
                    baseConfiguration.DefaultDunningWizardyAction = startupWizardData.DefaultDunningWizardyAction;                   

                    // Update base configuration
                    BaseConfigurationController.UpdateBaseConfiguration(baseConfiguration);

                    // Close startup wizard                  
                    eventForm.Close();

                    // Wizard completed
                    Notification.MessageBox(Translation.WizardCompletedPleaseVerifyConfigurations);

                    // Refresh cache
                    ReportConfigurationController.RefreshCachedConfigurations();
                }
                catch (Exception exception)
                {
                    // Wizard error
                    Notification.MessageBox(string.Format(Translation.ErrorRunningWizard, exception.Message));

                    // Error in B1 Print and Delivery Wizard run
                    Log.WriteDefaultLogEntry("Error in B1 Print and Delivery Wizard run: " + exception, LogEntryType.Error);
                }
            }
        }

        /// <summary>
        /// Validates startup wizard data
        /// </summary>
        /// <param name="startupWizardData">Wizard data</param>
        /// <returns>Validation true/false</returns>
        private static bool ValidateData(StartupWizard startupWizardData)
        {
            // Validation 
            string validateInformation = string.Empty;

            // Check if database information has been checked
            if (startupWizardData.HaveDatabaseInformationBeenChecked == false)
            {
                // Each failed check appends a bracketed message, so all problems appear together
                // in one status bar line, for example "[database message] [folder message] ".
                validateInformation += string.Format("[{0}] ", Translation.PleaseCheckDatabaseInformationBeforeProceeding);
            }

            // Check shared folder
            if (string.IsNullOrEmpty(startupWizardData.SharedFolder)) 
            {
                // A null or empty folder also fails the rooted check below, because
                // Path.IsPathRooted returns false for null or empty input, so an empty field
                // yields two bracketed messages.
                validateInformation += string.Format("[{0}] ", Translation.NoSharedFolderDefined);
            }

            // Check for valid shared folder path
            if (Path.IsPathRooted(startupWizardData.SharedFolder) == false)
            {
                // Shared folder is not valid
                validateInformation += string.Format("[{0}] ", Translation.SharedFolderIsNotValid);
            }

            // Check for information
            if (string.IsNullOrEmpty(validateInformation) == false)
            {
                // Missing information
                Notification.StatusbarError(Translation.TheFollowingDataIsMissing + ": " + validateInformation);
                // Returning false stops ValidateAndApplyWizardData before its confirmation prompt.
                return false;
            }

            // Reached only when none of the three checks appended text. The rooted check is purely
            // syntactic: "C:\Reports" and "\\server\share" pass, "Reports\Crystal" fails, and the
            // folder is not checked for existence here.
            return true;
        }
                
        /// <summary>
        /// If a configuration already exists, then format type is already checked and disabled.
        /// </summary>
        private static void DisableExistingConfigurations(B1Form eventForm)
        {
            // Get existing configurations
            ReportConfigurationCollection configurationCollection = ReportConfigurationController.GetConfigurations();

            // Each call pairs a check box data source, the check box UID and a configuration type
            // code. GetStartupWizardData pairs the same check boxes with the same codes, so a new
            // type has to be added to both lists, to DesignForm and to the UID structs.
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesQuotation,
                CheckBox.Options.WorkWithSalesQuotation, "00000000");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesOrder,
                CheckBox.Options.WorkWithSalesOrder, "00000001");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesDelivery,
                CheckBox.Options.WorkWithSalesDelivery, "00000002");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesReturn,
                CheckBox.Options.WorkWithSalesReturn, "00000003");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesInvoice,
                CheckBox.Options.WorkWithSalesInvoice, "00000006");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesInvoiceAndPayments,
                CheckBox.Options.WorkWithSalesInvoiceAndPayments, "00000007");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesCreditMemo,
                CheckBox.Options.WorkWithSalesCreditMemo, "00000009");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesDownPaymentRequest,
                CheckBox.Options.WorkWithSalesDownPaymentRequest, "00000005");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesDownPaymentInvoice,
                CheckBox.Options.WorkWithSalesDownPaymentInvoice, "00000004");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesReserveInvoice,
                CheckBox.Options.WorkWithSalesReserveInvoice, "00000008");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseOrder,
                CheckBox.Options.WorkWithPurchaseOrder, "00000010");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseGoodsReceiptPo,
                CheckBox.Options.WorkWithPurchaseGoodsReceiptPo, "00000011");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseGoodsReturn,
                CheckBox.Options.WorkWithPurchaseGoodsReturn, "00000012");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseDownPaymentRequest,
                CheckBox.Options.WorkWithPurchaseDownPaymentRequest, "00000013");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseDownPaymentInvoice,
                CheckBox.Options.WorkWithPurchaseDownPaymentInvoice, "00000013");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseInvoice,
                CheckBox.Options.WorkWithPurchaseInvoice, "00000015");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseCreditMemo,
                CheckBox.Options.WorkWithPurchaseCreditMemo, "00000017");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseReserveInvoice,
                CheckBox.Options.WorkWithPurchaseReserveInvoice, "00000016");
            // Unlike GetStartupWizardData, this call is not gated by SboVersion; on versions
            // without purchase quotations the box is hidden by OpenForm, but a matching
            // configuration would still tick and disable it.
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPurchaseQuotation,
                CheckBox.Options.WorkWithPurchaseQuotation, "00000027");
            // Account balance and dunning wizard are not document forms, but they follow the same
            // rule: a configuration with the code ticks and locks the box.
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithOtherAccountBalance,
                CheckBox.Options.WorkWithOtherAccountBalance, "00000018");

            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithOtherDunningWizard,
               CheckBox.Options.WorkWithOtherDunningWizard, "00000028");
           
            // The remaining calls cover banking, activities, inventory, production, sales
            // opportunities and service, in the same pairing scheme as the sales and purchase
            // calls above.
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithBankingIn,
                CheckBox.Options.WorkWithBankingIn, "00000025");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithBankingOut,
                CheckBox.Options.WorkWithBankingOut, "00000026");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithActivity,
                CheckBox.Options.WorkWithActivity, "00000023");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithPicklist,
                CheckBox.Options.WorkWithPicklist, "00000029");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithInventoryTransfer,
                CheckBox.Options.WorkWithInventoryTransfer, "00000032");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithInventoryTransferRequest,
                CheckBox.Options.WorkWithInventoryTransferRequest, "00000037");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithInventoryGoodsIssue,
                CheckBox.Options.WorkWithInventoryGoodsIssue, "00000034");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithInventoryGoodsReceipt,
                CheckBox.Options.WorkWithInventoryGoodsReceipt, "00000033");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithBom,
                CheckBox.Options.WorkWithBom, "00000030");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithProductionOrder,
                CheckBox.Options.WorkWithProductionOrder, "00000031");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSalesOpportunity,
                CheckBox.Options.WorkWithSalesOpportunity, "00000024");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithServiceCall,
                CheckBox.Options.WorkWithServiceCall, "00000019");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithCustomerEquipmentCard,
                CheckBox.Options.WorkWithCustomerEquipmentCard, "00000020");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithServiceContract,
                CheckBox.Options.WorkWithServiceContract, "00000021");
            CheckAndDisableCheckBox(configurationCollection, eventForm, Userdatasources.Options.WorkWithSolutionsKnowledgeBase,
                CheckBox.Options.WorkWithSolutionsKnowledgeBase, "00000022");
        }

        /// <summary>
        /// Gets startup wizard data
        /// </summary>
        /// <returns>Wizard data</returns>
        private static StartupWizard GetStartupWizardData(B1Form eventForm)
        {
            // Form types to use
            List<String> formTypesToUse = new List<string>();
           
            // Only boxes that are both enabled and ticked add their code, so types already
            // configured (ticked and disabled by DisableExistingConfigurations) are not sent to
            // AddDefaultData again. Codes are appended in call order, and duplicates are not
            // removed.
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesQuotation, "00000000");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesOrder, "00000001");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesDelivery, "00000002");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesReturn, "00000003");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesInvoice, "00000006");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesInvoiceAndPayments, "00000007");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesCreditMemo, "00000009");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesDownPaymentRequest, "00000005");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesDownPaymentInvoice, "00000004");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesReserveInvoice, "00000008");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseOrder, "00000010");
           
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseGoodsReceiptPo, "00000011");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseGoodsReturn, "00000012");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseDownPaymentRequest, "00000013");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseDownPaymentInvoice, "00000013");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseInvoice, "00000015");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseCreditMemo, "00000017");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseReserveInvoice, "00000016");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithOtherAccountBalance, "00000018");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithOtherDunningWizard, "00000028");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithBankingIn, "00000025");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithBankingOut, "00000026");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithActivity, "00000023");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPicklist, "00000029");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithInventoryTransfer, "00000032");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithInventoryTransferRequest, "00000037");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithInventoryGoodsIssue, "00000034");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithInventoryGoodsReceipt, "00000033");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithBom, "00000030");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithProductionOrder, "00000031");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSalesOpportunity, "00000024");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithServiceCall, "00000019");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithCustomerEquipmentCard, "00000020");
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithServiceContract, "00000021");
            // Last type read without a version check. In the StartupWizard built below, the combo
            // values are cast directly from integers to ReportActionType and ReportEvent; the
            // dunning combo's "-1" choice is therefore passed on as a ReportEvent with value -1.
            CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithSolutionsKnowledgeBase, "00000022");
            // Only add when feature is supported
            if (SboVersion.IsPurchaseQuotationSupported())
            {
                // Only on versions that support purchase quotations is this box read at all,
                // matching the check box that OpenForm hides otherwise.
                CheckIfFormTypeIsIncluded(eventForm, formTypesToUse, CheckBox.Options.WorkWithPurchaseQuotation, "00000027");
            }
            // Return wizard data
            return new StartupWizard(eventForm.UserDatasources[Userdatasources.SetDatabaseInformation].ValueAsString == "Y",
                eventForm.UserDatasources[Userdatasources.Options.SharedFolderLocation].ValueAsString,
                (ReportActionType)eventForm.UserDatasources[Userdatasources.Options.DefaultAddAction].ValueAsInteger, 
                (ReportEvent)eventForm.UserDatasources[Userdatasources.Options.DefaultAccountBalanceAction].ValueAsInteger,
                formTypesToUse,
                (ReportEvent)eventForm.UserDatasources[Userdatasources.Options.DefaultMassDeliveryAction].ValueAsInteger,
                (ReportEvent)eventForm.UserDatasources[Userdatasources.Options.DefaultDunningAction].ValueAsInteger);
        }
     
        /// <summary>
        /// The wizards set data datasource values.
        /// </summary>        
        private static void CheckAndDisableCheckBox(ReportConfigurationCollection reportConfigurationCollection, B1Form eventForm, string userdataSource, string checkBoxUid, string formType)
        {
            // Scans every configuration for each check box and does not stop at the first match,
            // so DisableExistingConfigurations costs (number of boxes) × (number of
            // configurations) comparisons. The collection is enumerated as int-keyed pairs, and
            // only the values are used.
            foreach (KeyValuePair<int, ReportConfiguration> item in reportConfigurationCollection)
            {
                // Matches on the configuration's type code only; any configuration with that code
                // counts, whatever its other settings.
                if (item.Value.Type.Code == formType)
                {
                    // Ticks the box through its data source before disabling it, so the user sees
                    // existing types as already selected. Repeated matches just set "Y" again.
                    eventForm.UserDatasources[userdataSource].ValueAsString = "Y";
                    // Disabled through the generic Items collection; CheckIfFormTypeIsIncluded
                    // later reads Enabled through CheckBoxes to skip these boxes.
                    eventForm.Items[checkBoxUid].Enabled = false;
                }
            }
        }

        /// <summary>
        /// Appends formType to the shared list when the box qualifies; the list is the one
        /// GetStartupWizardData passes into the StartupWizard.
        /// </summary>
        private static void CheckIfFormTypeIsIncluded(B1Form eventForm, List<string> formTypesToUse, string checkBoxUid, string formType)
        {
            // Looks up the check box by UID; the value is read from its bound data source rather
            // than from the UI item.
            B1CheckBox checkBox = eventForm.CheckBoxes[checkBoxUid];
            // Both conditions are needed: "Y" alone would also match disabled boxes ticked for
            // existing configurations. Any other value, such as "N" or empty, leaves the type out.
            if (checkBox.Enabled && checkBox.GetDataSourceValueAsString() == "Y") formTypesToUse.Add(formType);
        }
    
        #endregion

        #region Actions

        /// <summary>
        /// Changes only ShowStartupWizard; shared folder and default actions in the base
        /// configuration are written back as they were read.
        /// </summary>
        private static void CancelUseOfStartupWizard(B1Form eventForm)
        {
            // Get base configuration    
            BaseConfiguration baseConfiguration = BaseConfigurationController.GetBaseConfiguration();
            // Do not show the startup wizard again
            baseConfiguration.ShowStartupWizard = false;
            // Update base configuration
            BaseConfigurationController.UpdateBaseConfiguration(baseConfiguration);
        
            // Close startup wizard                  
            eventForm.Close();
        }

        #endregion
        
        #region Design

        /// <summary>
        /// Guards OpenForm so the wizard is not put on screen while another modal form is active.
        /// </summary>
        private static bool ModalFormIsActive()
        {
            // The active form lookup can throw, for example when no form is active, so it is
            // wrapped.
            try
            {
                // Returns the modal flag of whichever form is currently active.
                return B1Form.ActiveForm.Modal;
            }
            catch (Exception e)
            {
                // On failure the check logs a warning and reports a modal form, so the wizard is
                // not opened rather than risking a clash with one.
                Log.WriteDefaultLogEntry(string.Format("Error checking for modal form in B1P&D Startup wizard ({0})", e.Message), LogEntryType.Warning);

                // Fallback error.
                return true;
            }
        }

        /// <summary>
        /// Opens the form.
        /// </summary>
        public static void OpenForm()
        {
            // Check that no modal forms are running, then the startup wizard can not be shown.
            if (ModalFormIsActive()) return;

            // Design form
            B1Form eventForm = DesignForm();

            // Freeze is disposed at the end of the using block, even on an exception, so all setup
            // below is applied to a frozen form and shown together.
            using (eventForm.Freeze())
            {
                // Welcome text background
                eventForm.StaticTexts[StaticText.Welcome].BackColorEx = Color.White;
                // Reset on every open, because DesignForm may return a previously stored form; the
                // connection check further down may then mark it as checked.
                eventForm.UserDatasources[Userdatasources.SetDatabaseInformation].ValueAsString = "N";

                // Set default path
                string sharedFolder;
                // The same base configuration also supplies the defaults for the account balance,
                // mass delivery and dunning combos below.
                BaseConfiguration baseConfiguration = BaseConfigurationController.GetBaseConfiguration();
                // A saved shared folder always takes precedence over a derived one.
                if (string.IsNullOrEmpty(baseConfiguration.SharedFolder) == false)
                {
                    sharedFolder = baseConfiguration.SharedFolder;
                }
                else if (Addon.IsHanaConnection == false)
                {
                    // Without a HANA connection the default is derived from the company
                    // attachments path.
                    string sharedFolderRoot = B1CompanyInfo.GetCompanyInfo().Paths.Attachments;
                    // Adds exactly one trailing separator before the subfolder: "C:\Attach"
                    // becomes "C:\Attach\", "C:\Attach\" stays as is, and the next line gives
                    // "C:\Attach\Crystal Reports".
                    sharedFolder = (sharedFolderRoot.EndsWith("\\") == false) ? sharedFolderRoot + "\\" : sharedFolderRoot;
                    sharedFolder += "Crystal Reports";
                }
                else
                {
                    // With HANA and no saved folder the field starts empty, so ValidateData
                    // rejects the wizard until the user enters or browses to a rooted path.
                    sharedFolder = string.Empty;
                }
                // Set through the data source so GetStartupWizardData sees the default even if the
                // user never edits the field.
                eventForm.EditTexts[EditText.Options.SharedFolderLocation].SetDatasourceValue(sharedFolder);

                ///////////////////////////////////////////////////////////////////////////////////////////////////
                // Valid values
                ///////////////////////////////////////////////////////////////////////////////////////////////////
                // Default action when adding a document
                B1ComboBox defaultAddAction = eventForm.ComboBoxes[ComboBox.Options.DefaultAddAction];
                // Value-description mode shows the translated text, while the stored value is the
                // enum's integer as a string.
                defaultAddAction.ExpandType = BoExpandType.et_ValueDescription;
                // Keys are the integer values of ReportActionType as strings; GetStartupWizardData
                // reads them back with ValueAsInteger and casts to the same enum, so the keys must
                // stay integer strings.
                Dictionary<string, string> defaultAddActionValidValues = new Dictionary<string, string>    
                {
                    {    Convert.ToInt32(ReportActionType.NotDefined).ToString(), Translation.DoNotReactToAddingDocuments },
                    {    Convert.ToInt32(ReportActionType.ShowReport).ToString(), Translation.ShowReport },
                    {    Convert.ToInt32(ReportActionType.PrintReport).ToString(), Translation.PrintReport },
                    {    Convert.ToInt32(ReportActionType.EmailReport).ToString(), Translation.EmailReport },
                    {    Convert.ToInt32(ReportActionType.SaveReport).ToString(), Translation.SaveReport }
                };
                // The add action default set below is always NotDefined; the base configuration's
                // value is not read for it.
                defaultAddAction.SetValidValues(defaultAddActionValidValues);
                // Default action for account balance                
                B1ComboBox defaultAccountBalanceAction = eventForm.ComboBoxes[ComboBox.Options.DefaultAccountBalanceAction];
                // The three ReportEvent combos are switched to descriptions here and get their
                // value lists below.
                defaultAccountBalanceAction.ExpandType = BoExpandType.et_ValueDescription;
                // Default action for mass delivery               
                B1ComboBox defaultMassDeliveryAction = eventForm.ComboBoxes[ComboBox.Options.DefaultMassDeliveryAction];
                // Mass delivery shares the account balance value list set below.
                defaultMassDeliveryAction.ExpandType = BoExpandType.et_ValueDescription;
                // Default action for dunning wizard
                B1ComboBox defaultDunningAction = eventForm.ComboBoxes[ComboBox.Options.DefaultDunningAction];
                // The dunning combo gets its own list with an extra entry.
                defaultDunningAction.ExpandType = BoExpandType.et_ValueDescription;
                // Default action values
                Dictionary<string, string> defaultAccountBalanceActionValidValues = new Dictionary<string, string>    
                {
                    {    Convert.ToInt32(ReportEvent.EmailButton).ToString(), SboTranslation.Email },
                    {    Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), Translation.PrintPreview },
                    {    Convert.ToInt32(ReportEvent.PrintButton).ToString(), SboTranslation.Print },
                    {    Convert.ToInt32(ReportEvent.PdfButton).ToString(), Translation.SaveAsFile }
                };
                // The same dictionary feeds the account balance and mass delivery combos, so both
                // offer the same four choices and the same keys.
                defaultAccountBalanceAction.SetValidValues(defaultAccountBalanceActionValidValues);
                // Mass delivery
                defaultMassDeliveryAction.SetValidValues(defaultAccountBalanceActionValidValues);
                // Dunning wizard
                Dictionary<string, string> defaultDunningActionValidValues = new Dictionary<string, string>    
                {
                    {    "-1", Translation.DoNothing },
                    {    Convert.ToInt32(ReportEvent.EmailButton).ToString(), SboTranslation.Email },
                    {    Convert.ToInt32(ReportEvent.PrintPreviewButton).ToString(), Translation.PrintPreview },
                    {    Convert.ToInt32(ReportEvent.PrintButton).ToString(), SboTranslation.Print },
                    {    Convert.ToInt32(ReportEvent.PdfButton).ToString(), Translation.SaveAsFile }
                };
                // The dunning list adds a literal "-1" entry before the four ReportEvent entries;
                // it is the only key here not produced from a ReportEvent member.
                defaultDunningAction.SetValidValues(defaultDunningActionValidValues);

                ///////////////////////////////////////////////////////////////////////////////////////////////////
                // Default values
                ///////////////////////////////////////////////////////////////////////////////////////////////////

                // Should new documents be printed by default
                defaultAddAction.SetDatasourceValue(Convert.ToInt32(ReportActionType.NotDefined));
                // Default account balance
                defaultAccountBalanceAction.SetDatasourceValue(Convert.ToInt32(baseConfiguration.DefaultAccountBalanceAction));
                // Mass delivery
                defaultMassDeliveryAction.SetDatasourceValue(Convert.ToInt32(baseConfiguration.DefaultMassDeliveryAction));
                // Dunning wizard
                defaultDunningAction.SetDatasourceValue(Convert.ToInt32(baseConfiguration.DefaultDunningWizardyAction));

                // In the SAP Business One version where purchase quotations is not supported, then hide the checkbox.
                if (!SboVersion.IsPurchaseQuotationSupported())
                {
                    // Hidden rather than removed, so the item still exists for
                    // DisableExistingConfigurations; GetStartupWizardData skips reading it on
                    // these versions.
                    eventForm.CheckBoxes[CheckBox.Options.WorkWithPurchaseQuotation].Visible = false;
                }

                // Check connection
                bool canConnect = DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation()).CanConnect;
                // A working connection pre-marks the database information as checked, so the user
                // does not have to press the database button first.
                if (canConnect)
                {
                    // Set through ValueAsBoolean while the rest of the code writes and compares
                    // "Y"; after this, DisableExistingConfigurations runs as the last step inside
                    // the frozen block.
                    eventForm.UserDatasources[Userdatasources.SetDatabaseInformation].ValueAsBoolean = true;
                }

                // Disable configurations that already exist.
                DisableExistingConfigurations(eventForm);
            }

        }
       
        /// <summary>
        /// Designs the form.
        /// </summary>
        /// <returns>The designed form</returns>
        private static B1Form DesignForm()
        {
            // A non-null result is returned as is at the end, skipping the whole build block; only
            // a null result triggers the design code.
            B1Form eventForm = B1Form.GetFromXml(FormType);

            // Everything below runs only when no stored form was found, so changes to this layout
            // code show only in that case.
            if (eventForm == null)
            {
                // Create new form
                eventForm = new B1Form(Translation.B1PrintStartupWizard, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 820, 550, false);
                // The header picture is 820 wide like the form itself and 70 high; the welcome
                // title is later moved to y 25, inside that band.
                eventForm.PictureBoxes.Add(Picturebox.Header, Addon.AddonData.GetAddonResourceFolder() + "\\wizard_header.bmp", 820, 70);

                // Temp controls
                eventForm.UserDatasources.Add(Userdatasources.Options.DefaultAccountBalanceAction, BoDataType.dt_LONG_NUMBER, 11);
                // Combo sources are long numbers of length 11, enough for any int enum value as
                // well as the "-1" dunning choice.
                eventForm.UserDatasources.Add(Userdatasources.Options.DefaultMassDeliveryAction, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasources.Options.DefaultDunningAction, BoDataType.dt_LONG_NUMBER, 11);
                eventForm.UserDatasources.Add(Userdatasources.Options.DefaultAddAction, BoDataType.dt_LONG_NUMBER, 11);

                // Controls
                eventForm.UserDatasources.Add(Userdatasources.Options.SharedFolderLocation, BoDataType.dt_SHORT_TEXT, 254);
                // Check boxes
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesDownPaymentInvoice, BoDataType.dt_SHORT_TEXT, 1);
                // One-character text sources hold "Y" or "N" for the check boxes, the values
                // compared in CheckIfFormTypeIsIncluded and set by CheckAndDisableCheckBox.
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesDelivery, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesDownPaymentRequest, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesCreditMemo, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesInvoice, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesInvoiceAndPayments, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesOrder, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesQuotation, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesReturn, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesReserveInvoice, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseDownPaymentInvoice, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseDownPaymentRequest, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseCreditMemo, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseGoodsReceiptPo, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseGoodsReturn, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseInvoice, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseOrder, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseReserveInvoice, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithOtherAccountBalance, BoDataType.dt_SHORT_TEXT, 1);
                // The database flag uses the same one-character text type, matching the "Y"/"N"
                // writes in EventItem and OpenForm.
                eventForm.UserDatasources.Add(Userdatasources.SetDatabaseInformation, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPurchaseQuotation, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithOtherDunningWizard, BoDataType.dt_SHORT_TEXT, 1);

                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithBankingIn, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithBankingOut, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithActivity, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithPicklist, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithInventoryTransfer, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithInventoryTransferRequest, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithInventoryGoodsIssue, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithInventoryGoodsReceipt, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithBom, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithProductionOrder, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSalesOpportunity, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithServiceCall, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithCustomerEquipmentCard, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithServiceContract, BoDataType.dt_SHORT_TEXT, 1);
                eventForm.UserDatasources.Add(Userdatasources.Options.WorkWithSolutionsKnowledgeBase, BoDataType.dt_SHORT_TEXT, 1);

                // Static texts               
                B1StaticText welcome1 = eventForm.StaticTexts.Add(StaticText.Welcome1, Translation.StartupWizardWelcome1, eventForm.Width - 20);
                // Both welcome texts take the form width minus 20, 800 for the 820 wide form;
                // welcome2 is later placed below welcome1.
                B1StaticText welcome2 = eventForm.StaticTexts.Add(StaticText.Welcome2, Translation.StartupWizardWelcome2, eventForm.Width - 20);
                // Buttons
                eventForm.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
                // Cancel has no branch in EventItem, so unlike DoNotUseWizard it does not change
                // ShowStartupWizard.
                eventForm.Buttons.AddCancel();
                // The bottom-right button anchors the button row; the two buttons added next are
                // chained to its left.
                eventForm.Buttons.AddBottomRight(Button.DoNotUseWizard, Translation.DoNotUseWizard, 200);
                // 150 wide to fit the translated label; positioned by PlaceLeftTo below rather
                // than by coordinates.
                B1Button buttonSetDatabaseInformation = eventForm.Buttons.Add(Button.SetDatabaseInformation, Translation.SetDatabaseInformation, 150);
                // Help keeps the default width; pressing it is handled in EventItem through a menu
                // item.
                B1Button buttonHelp = eventForm.Buttons.Add(Button.Help, SboTranslation.Help);
                // Placement order matters: SetDatabaseInformation is placed first so Help can be
                // placed relative to it, giving Help, SetDatabaseInformation, DoNotUseWizard from
                // left to right.
                buttonSetDatabaseInformation.PlaceLeftTo(Button.DoNotUseWizard);
                buttonHelp.PlaceLeftTo(buttonSetDatabaseInformation);
                
                // Button and static text
                B1StaticText welcome = eventForm.StaticTexts.Add(StaticText.Welcome, Translation.WelcomeToTheB1PrintAndDeliveryWizard, 500);
                // Larger bold title; the height of 20 is set explicitly along with the font size
                // of 14.
                welcome.FontSize = 14;
                welcome.Height = 20;
                welcome.TextStyle = BoTextStyle.ts_BOLD;

                // Labels for the folder field and the four combos; the 230 width of the combo
                // labels leaves room for longer translations.
                B1StaticText sharedFolderLocation = eventForm.StaticTexts.Add(StaticText.Options.SharedFolderLocation, Translation.SharedFolderLocation, 120);
                B1StaticText defaultAddAtion = eventForm.StaticTexts.Add(StaticText.Options.DefaultAddAction, Translation.DefaultAddAction, 230);
                B1StaticText defaultAccountBalanceAtion = eventForm.StaticTexts.Add(StaticText.Options.DefaultAccountBalanceAction, Translation.DefaultAccountBalanceAction, 230);
                B1StaticText defaultMassDeliveryActionAction = eventForm.StaticTexts.Add(StaticText.Options.DefaultMassDeliveryAction, Translation.DefaultMassDeliveryAction, 230);
                B1StaticText defaultDunningWizardActionAction = eventForm.StaticTexts.Add(StaticText.Options.DefaultDunningWizardAction, Translation.DefaultDunningWizardAction, 230);

                // Category headers
                B1StaticText banking = eventForm.StaticTexts.Add(StaticText.Options.Banking, Translation.Banking, 200);
                // Category headers are bold and 200 wide; they are shifted left by 5 after
                // placement so they stand out from their boxes.
                banking.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText businessPartners = eventForm.StaticTexts.Add(StaticText.Options.BusinessPartners, Translation.BusinessPartners, 200);
                businessPartners.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText inventory = eventForm.StaticTexts.Add(StaticText.Options.Inventory, Translation.Inventory, 200);
                inventory.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText other = eventForm.StaticTexts.Add(StaticText.Options.Other, Translation.CategoryOther, 200);
                other.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText production = eventForm.StaticTexts.Add(StaticText.Options.Production, Translation.Production, 200);
                production.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText purchase = eventForm.StaticTexts.Add(StaticText.Options.Purchase, Translation.PurchasingAP, 200);
                purchase.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText sales = eventForm.StaticTexts.Add(StaticText.Options.Sales, Translation.SalesAR, 200);
                sales.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText salesOpportunities = eventForm.StaticTexts.Add(StaticText.Options.SalesOpp, Translation.SalesOpportunities, 200);
                salesOpportunities.TextStyle = BoTextStyle.ts_BOLD;
                B1StaticText service = eventForm.StaticTexts.Add(StaticText.Options.Service, Translation.Service, 200);
                service.TextStyle = BoTextStyle.ts_BOLD;
              

                // EditText               
                B1EditText sharedFolderLocationText = eventForm.EditTexts.Add(EditText.Options.SharedFolderLocation,
                    Translation.SharedFolderLocation, Userdatasources.Options.SharedFolderLocation, 600);
                // Small "..." browse button, 25 by 14, placed 2 to the right of the folder field;
                // its press opens the folder dialog in EventItem.
                B1Button sharedFolderLocationButton = eventForm.Buttons.Add(Button.Options.SharedFolderBrowser,
                    "...", 25, 14);                

                // Combo boxes
                B1ComboBox defaultAddActionCombobox = eventForm.ComboBoxes.Add(ComboBox.Options.DefaultAddAction, true, Userdatasources.Options.DefaultAddAction, 200);
                // Each combo is bound to its long-number data source, which is what
                // GetStartupWizardData reads.
                B1ComboBox defaultAccountBalanceActionCombobox = eventForm.ComboBoxes.Add(ComboBox.Options.DefaultAccountBalanceAction, true, Userdatasources.Options.DefaultAccountBalanceAction, 200);
                B1ComboBox defaultMassDeliveryActionCombobox = eventForm.ComboBoxes.Add(ComboBox.Options.DefaultMassDeliveryAction, true, Userdatasources.Options.DefaultMassDeliveryAction, 200);
                B1ComboBox defaultDunningWizardActionCombobox = eventForm.ComboBoxes.Add(ComboBox.Options.DefaultDunningAction, true, Userdatasources.Options.DefaultDunningAction, 200);

                // Check boxes Sales
                B1CheckBox scm = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesCreditMemo, Translation.CategorySales + " > " + GetFormTypeDescription("179"), Userdatasources.Options.WorkWithSalesCreditMemo, 200);
                // Sales and purchase labels combine a category with the client's own form title
                // from GetFormTypeDescription, so they follow the client's language.
                B1CheckBox sd = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesDelivery, Translation.CategorySales + " > " + GetFormTypeDescription("140"), Userdatasources.Options.WorkWithSalesDelivery, 200);
                B1CheckBox sdpi = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesDownPaymentInvoice, Translation.CategorySales + " > " + GetFormTypeDescription("65300"), Userdatasources.Options.WorkWithSalesDownPaymentInvoice, 200);
                B1CheckBox sdpr = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesDownPaymentRequest, Translation.CategorySales + " > " + GetFormTypeDescription("65308"), Userdatasources.Options.WorkWithSalesDownPaymentRequest, 200);
                B1CheckBox si = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesInvoice, Translation.CategorySales + " > " + GetFormTypeDescription("133"), Userdatasources.Options.WorkWithSalesInvoice, 200);
                // This label adds the translated payments text to the form title, matching the
                // combined invoice and payments option.
                B1CheckBox sip = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesInvoiceAndPayments, Translation.CategorySales + " > " + GetFormTypeDescription("60090") + " + " + Translation.Payments, Userdatasources.Options.WorkWithSalesInvoiceAndPayments, 200);
                B1CheckBox so = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesOrder, Translation.CategorySales + " > " + GetFormTypeDescription("139"), Userdatasources.Options.WorkWithSalesOrder, 200);
                B1CheckBox sq = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesQuotation, Translation.CategorySales + " > " + GetFormTypeDescription("149"), Userdatasources.Options.WorkWithSalesQuotation, 200);
                B1CheckBox sri = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesReserveInvoice, Translation.CategorySales + " > " + GetFormTypeDescription("60091"), Userdatasources.Options.WorkWithSalesReserveInvoice, 200);
                B1CheckBox src = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesReturn, Translation.CategorySales + " > " + GetFormTypeDescription("180"), Userdatasources.Options.WorkWithSalesReturn, 200);
                // Check boxes Purchase
                B1CheckBox pcm = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseCreditMemo, Translation.CategoryPurchase + " > " + GetFormTypeDescription("181"), Userdatasources.Options.WorkWithPurchaseCreditMemo, 200);
                // Purchase boxes use the same label scheme with the purchase category.
                B1CheckBox pdpi = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseDownPaymentInvoice, Translation.CategoryPurchase + " > " + GetFormTypeDescription("65301"), Userdatasources.Options.WorkWithPurchaseDownPaymentInvoice, 200);
                B1CheckBox pdpr = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseDownPaymentRequest, Translation.CategoryPurchase + " > " + GetFormTypeDescription("65309"), Userdatasources.Options.WorkWithPurchaseDownPaymentRequest, 200);
                B1CheckBox pgrpo = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseGoodsReceiptPo, Translation.CategoryPurchase + " > " + GetFormTypeDescription("143"), Userdatasources.Options.WorkWithPurchaseGoodsReceiptPo, 200);
                B1CheckBox pgr = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseGoodsReturn, Translation.CategoryPurchase + " > " + GetFormTypeDescription("182"), Userdatasources.Options.WorkWithPurchaseGoodsReturn, 200);
                B1CheckBox pi = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseInvoice, Translation.CategoryPurchase + " > " + GetFormTypeDescription("141"), Userdatasources.Options.WorkWithPurchaseInvoice, 200);
                B1CheckBox po = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseOrder, Translation.CategoryPurchase + " > " + GetFormTypeDescription("142"), Userdatasources.Options.WorkWithPurchaseOrder, 200);
                B1CheckBox pri = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseReserveInvoice, Translation.CategoryPurchase + " > " + GetFormTypeDescription("60092"), Userdatasources.Options.WorkWithPurchaseReserveInvoice, 200);

                // Check boxes
                B1CheckBox owaab = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithOtherAccountBalance, Translation.CategoryOther + " > " + Translation.AccountBalance, Userdatasources.Options.WorkWithOtherAccountBalance, 200);
                // Account balance and dunning have no form title lookup; their labels come from
                // translations only.
                B1CheckBox owdunningWizard = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithOtherDunningWizard, Translation.CategoryOther + " > " + Translation.DunningWizard, Userdatasources.Options.WorkWithOtherDunningWizard, 200);

                // Banking through service boxes also use translated labels, with their category in
                // front.
                B1CheckBox bai = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithBankingIn, Translation.Banking + " > " + Translation.IncommingPayments, Userdatasources.Options.WorkWithBankingIn, 200);
                B1CheckBox bao = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithBankingOut, Translation.Banking + " > " + Translation.OutgoingPayments, Userdatasources.Options.WorkWithBankingOut, 200);
                
                B1CheckBox baActivity = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithActivity, Translation.BusinessPartners + " > " + Translation.Activity, Userdatasources.Options.WorkWithActivity, 200);
                B1CheckBox invPicklist = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPicklist, Translation.Inventory + " > " + Translation.Picklist, Userdatasources.Options.WorkWithPicklist, 200);
                B1CheckBox invInventoryTransfer = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithInventoryTransfer, Translation.Inventory + " > " + SboTranslation.InventoryTransfer, Userdatasources.Options.WorkWithInventoryTransfer, 200);
                // The only box 205 wide instead of 200, presumably for a longer label.
                B1CheckBox invInventoryTransferRequest = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithInventoryTransferRequest, Translation.Inventory + " > " + Translation.InventoryTransferRequest, Userdatasources.Options.WorkWithInventoryTransferRequest, 205);
                B1CheckBox invInventoryGoodsIssue = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithInventoryGoodsIssue, Translation.Inventory + " > " + SboTranslation.GoodsIssue, Userdatasources.Options.WorkWithInventoryGoodsIssue, 200);
                B1CheckBox invInventoryGoodsReceipt = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithInventoryGoodsReceipt, Translation.Inventory + " > " + SboTranslation.GoodsReceipt, Userdatasources.Options.WorkWithInventoryGoodsReceipt, 200);
                B1CheckBox pBom = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithBom, Translation.Production + " > " + Translation.BillOfMaterials, Userdatasources.Options.WorkWithBom, 200);
                B1CheckBox invProdOrder = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithProductionOrder, Translation.Production + " > " + Translation.ProductionOrder, Userdatasources.Options.WorkWithProductionOrder, 200);
                B1CheckBox salesOpportunity = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSalesOpportunity, Translation.SalesOpportunities + " > " + Translation.SalesOpportunity, Userdatasources.Options.WorkWithSalesOpportunity, 200);
                B1CheckBox service2 = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithServiceCall, Translation.Service + " > " + Translation.ServiceCall, Userdatasources.Options.WorkWithServiceCall, 200);
                B1CheckBox service3 = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithCustomerEquipmentCard, Translation.Service + " > " + Translation.CustomerEquipmentCard, Userdatasources.Options.WorkWithCustomerEquipmentCard, 200);
                B1CheckBox service4 = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithServiceContract, Translation.Service + " > " + Translation.ServiceContract, Userdatasources.Options.WorkWithServiceContract, 200);
                B1CheckBox service5 = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithSolutionsKnowledgeBase, Translation.Service + " > " + Translation.SolutionsKnowledgeBase, Userdatasources.Options.WorkWithSolutionsKnowledgeBase, 200);

                // Fallback label when the version lacks purchase quotations; OpenForm hides this
                // box on such versions anyway.
                string purchaseQuotationText = "[Quotation Not Supported]";
                if (SboVersion.IsPurchaseQuotationSupported())
                {
                    // The form title lookup is only made on versions that support purchase
                    // quotations.
                    purchaseQuotationText = GetFormTypeDescription("540000988");
                }
                // Added last but placed second in the purchase column by the PlaceItems call
                // below.
                B1CheckBox po2 = eventForm.CheckBoxes.Add(CheckBox.Options.WorkWithPurchaseQuotation, Translation.CategoryPurchase + " > " + purchaseQuotationText, Userdatasources.Options.WorkWithPurchaseQuotation, 200);

                // Placing controls
                welcome.Move(140, 25);
                // The layout forms three columns: sales and purchase on the left, opportunities
                // through production in the middle, service and other on the right.
                welcome1.Move(5, 75);
                // Second welcome line directly under the first.
                welcome2.PlaceBelow(welcome1);
                // The folder row starts at y 115, below the welcome texts.
                sharedFolderLocation.Move(5, 115);
                // Field and browse button follow the label to the right, the button with a gap of
                // 2.
                sharedFolderLocationText.PlaceRightTo(sharedFolderLocation);
                sharedFolderLocationButton.PlaceRightTo(sharedFolderLocationText, 2);
                // The sales header goes 10 below the folder label and is then shifted right by 10;
                // with the later shift of -5 it ends 5 to the right of where PlaceBelow put it.
                sales.PlaceBelow(sharedFolderLocation, 10);
                sales.Move(10, 0);
                // sq is placed first so the PlaceItems call can line up the other sales boxes
                // after it in argument order.
                sq.PlaceBelow(sales);
                // The argument order sets the screen order of the sales boxes; sri ends up last,
                // which the purchase header then uses as its anchor.
                eventForm.PlaceItems(1, false, sq, so, sd, src, si, sip, scm, sdpr, sdpi, sri);
                // Gap of 5 separates the purchase group from the sales group.
                purchase.PlaceBelow(sri, 5);
                // The purchase quotation box po2 comes directly after the header, so its slot is
                // reserved even where OpenForm hides it.
                eventForm.PlaceItems(1, false, purchase, po2, po, pgrpo, pgr, pdpr, pdpi, pi, pcm, pri);
                // The middle column starts 50 to the right of the sales header.
                salesOpportunities.PlaceRightTo(sales, 50);
                salesOpportunity.PlaceBelow(salesOpportunities);
                // Each header in the middle column sits 5 below the last box of the previous
                // group.
                businessPartners.PlaceBelow(salesOpportunity, 5);
                baActivity.PlaceBelow(businessPartners);
                banking.PlaceBelow(baActivity, 5);
                bai.PlaceBelow(banking);
                bao.PlaceBelow(bai);
                // Inventory group order: pick list, goods receipt, goods issue, transfer, transfer
                // request.
                inventory.PlaceBelow(bao, 5);
                invPicklist.PlaceBelow(inventory);
                invInventoryGoodsReceipt.PlaceBelow(invPicklist);
                invInventoryGoodsIssue.PlaceBelow(invInventoryGoodsReceipt);
                invInventoryTransfer.PlaceBelow(invInventoryGoodsIssue);
                invInventoryTransferRequest.PlaceBelow(invInventoryTransfer);
                // Production ends the middle column with BOM and production order.
                production.PlaceBelow(invInventoryTransferRequest, 5);
                pBom.PlaceBelow(production);
                invProdOrder.PlaceBelow(pBom);
                // The right column starts 50 to the right of the opportunities header.
                service.PlaceRightTo(salesOpportunities, 50);
                service2.PlaceBelow(service);
                service3.PlaceBelow(service2);
                service4.PlaceBelow(service3);
                service5.PlaceBelow(service4);
                // Other goes below the last service box with a gap of 5 and holds account balance
                // and dunning.
                other.PlaceBelow(service5, 5);
                owaab.PlaceBelow(other);
                owdunningWizard.PlaceBelow(owaab);

                // The default action block starts 15 below the production order box, the last item
                // of the middle column.
                defaultAddAtion.PlaceBelow(invProdOrder, 15);
                // Items are passed as label and combo pairs, in the order add action, account
                // balance, mass delivery, dunning.
                eventForm.PlaceItems(2, true, defaultAddAtion, defaultAddActionCombobox, defaultAccountBalanceAtion, defaultAccountBalanceActionCombobox, defaultMassDeliveryActionAction, defaultMassDeliveryActionCombobox, defaultDunningWizardActionAction, defaultDunningWizardActionCombobox);

                // Add extra indent to some controls
                banking.Move(-5, 0);
                // Headers are shifted after their boxes were placed relative to them, so only the
                // headers move and end up 5 to the left of their boxes.
                businessPartners.Move(-5, 0);
                inventory.Move(-5, 0);
                other.Move(-5, 0);
                production.Move(-5, 0);
                purchase.Move(-5, 0);
                salesOpportunities.Move(-5, 0);
                sales.Move(-5, 0);
                // Service is the last of the nine category headers to be shifted.
                service.Move(-5, 0);

                // Support for Hebrew language
                eventForm.AddSupportForHebrewLanguage();

                // Saves the finished design, and runs only on the path where GetFromXml returned
                // null.
                eventForm.SaveToXML();
            }

            // Returns either the form from GetFromXml or the one just built; OpenForm then fills
            // in values the same way for both.
            return eventForm;
        }

        /// <summary>
        /// Gets translated formtype description
        /// </summary>
        /// <param name="formtype">Formtype</param>
        /// <returns>Form title</returns>
        private static string GetFormTypeDescription(string formtype)
        {
            // Asks the client's resource data for the form's title, so labels use the logged-in
            // user's language; it depends on the client knowing that form type.
            return Connection.SboApplication.ResourceData.GetFormInfo(formtype).Title;
        }

        #endregion

        #region Override

        /// <summary>
        /// Shows help.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            // The base handler runs first so the topic set next is not replaced by it.
            base.ShowHelp(eventForm, e);
            // Points the help request at the wizard's own topic.
            e.TopicId = "B1PrintStartupWizard";
        }

        #endregion
     
        #region Class

        #region Controls

        #region Buttons

        /// <summary>
        /// Item UIDs for the buttons, used both when creating them in DesignForm and in the
        /// IsItemPressed checks in EventItem.
        /// </summary>
        private struct Button
        {
            public const string Ok = "BOY_50";
            public const string Help = "BOY_51";
            public const string DoNotUseWizard = "BOY_52";
            public const string SetDatabaseInformation = "BOY_89";

            #region Options

            /// <summary>
            /// Grouped under Options like the other option-related UIDs; this one is the folder
            /// browse button.
            /// </summary>
            public struct Options
            {
                public const string SharedFolderBrowser = "BOY_53";
            }

            #endregion
        }

        #endregion

        #region CheckBox

        /// <summary>
        /// Check box UIDs; each one is bound in DesignForm to the Userdatasources.Options entry of
        /// the same name and, in the two helper lists, paired with a configuration type code.
        /// </summary>
        private struct CheckBox
        {
            #region Options

            public struct Options
            {
                public const string WorkWithSalesQuotation = "BOY_31";
                public const string WorkWithSalesOrder = "BOY_32";
                public const string WorkWithSalesDelivery = "BOY_33";
                public const string WorkWithSalesReturn = "BOY_34";
                public const string WorkWithSalesInvoice = "BOY_35";
                public const string WorkWithSalesInvoiceAndPayments = "BOY_36";
                public const string WorkWithSalesCreditMemo = "BOY_37";
                public const string WorkWithSalesDownPaymentRequest = "BOY_38";
                public const string WorkWithSalesDownPaymentInvoice = "BOY_39";
                public const string WorkWithSalesReserveInvoice = "BOY_40";
                public const string WorkWithPurchaseOrder = "BOY_41";
                public const string WorkWithPurchaseGoodsReceiptPo = "BOY_42";
                public const string WorkWithPurchaseGoodsReturn = "BOY_43";
                public const string WorkWithPurchaseDownPaymentRequest = "BOY_44";
                public const string WorkWithPurchaseDownPaymentInvoice = "BOY_45";
                public const string WorkWithPurchaseInvoice = "BOY_46";
                public const string WorkWithPurchaseCreditMemo = "BOY_47";
                public const string WorkWithPurchaseReserveInvoice = "BOY_48";
                public const string WorkWithOtherAccountBalance = "BOY_49";
                public const string WorkWithPurchaseQuotation = "BOY_90";
                public const string WorkWithOtherDunningWizard = "BOY_114";
                public const string WorkWithBankingIn = "BOY_C1";
                public const string WorkWithBankingOut = "BOY_C2";
                public const string WorkWithActivity = "BOY_C3";
                public const string WorkWithPicklist = "BOY_C4";
                public const string WorkWithInventoryTransfer = "BOY_C13";
                public const string WorkWithInventoryTransferRequest = "BOY_C16";
                public const string WorkWithInventoryGoodsIssue = "BOY_C14";
                public const string WorkWithInventoryGoodsReceipt = "BOY_C15";
                public const string WorkWithBom = "BOY_C5";
                public const string WorkWithProductionOrder = "BOY_C6";
                public const string WorkWithSalesOpportunity = "BOY_C7";
                public const string WorkWithServiceCall = "BOY_C8";
                public const string WorkWithCustomerEquipmentCard = "BOY_C9";
                public const string WorkWithServiceContract = "BOY_C10";
                public const string WorkWithSolutionsKnowledgeBase = "BOY_C11";
            }

            #endregion
        }

        #endregion

        #region Comboboxes

        /// <summary>
        /// Combo UIDs; each combo is bound in DesignForm to the Userdatasources.Options entry with
        /// the matching name.
        /// </summary>
        private struct ComboBox
        {
            #region Options

            public struct Options
            {
                public const string DefaultAddAction = "BOY_25";
                public const string DefaultAccountBalanceAction = "BOY_26";
                public const string DefaultMassDeliveryAction = "BOY_93";
                public const string DefaultDunningAction = "BOY_94";
            }

            #endregion
        }

        #endregion

        #region Edittext

        /// <summary>
        /// UID of the shared folder edit text, which OpenForm fills through its data source.
        /// </summary>
        private struct EditText
        {
            #region Options

            public struct Options
            {
                public const string SharedFolderLocation = "BOY_16";
            }

            #endregion
        }

        #endregion

        #region Picturebox

        /// <summary>
        /// UID of the header picture added in DesignForm.
        /// </summary>
        private struct Picturebox
        {
            public const string Header = "BOY_PB1";
        }

        #endregion

        #region Static text

        /// <summary>
        /// Static text UIDs; Welcome is the large title, Welcome1 and Welcome2 the two explanation
        /// lines below it.
        /// </summary>
        private struct StaticText
        {
            public const string Welcome1 = "BOY_1";
            public const string Welcome2 = "BOY_2";
            public const string Welcome = "BOY_S10";

            #region Options

            public struct Options
            {
                public const string SharedFolderLocation = "BOY_4";
                public const string DefaultAddAction = "BOY_6";
                public const string DefaultAccountBalanceAction = "BOY_7";
                public const string DefaultMassDeliveryAction = "BOY_91";
                public const string DefaultDunningWizardAction = "BOY_92";
                public const string Banking = "BOY_S1";
                public const string BusinessPartners = "BOY_S2";
                public const string Inventory = "BOY_S3";
                public const string Other = "BOY_S4";
                public const string Production = "BOY_S5";
                public const string Purchase = "BOY_S6";
                public const string Sales = "BOY_S7";
                public const string SalesOpp = "BOY_S8";
                public const string Service = "BOY_S9";
            }

            #endregion
        }

        #endregion

        #region Userdatasources

        /// <summary>
        /// Names of the form's user data sources, which hold all wizard state: "Y"/"N" for check
        /// boxes and the database flag, integers for combos, up to 254 characters for the folder.
        /// </summary>
        private struct Userdatasources
        {
            /// <summary>
            /// Database-checked flag, written by EventItem and OpenForm and read by
            /// GetStartupWizardData.
            /// </summary>
            public const string SetDatabaseInformation = "BOY_90";

            #region Options

            public struct Options
            {
                public const string SharedFolderLocation = "BOY_55";
                public const string WorkWithSalesQuotation = "BOY_70";
                public const string WorkWithSalesOrder = "BOY_71";
                public const string WorkWithSalesDelivery = "BOY_72";
                public const string WorkWithSalesReturn = "BOY_73";
                public const string WorkWithSalesInvoice = "BOY_74";
                public const string WorkWithSalesInvoiceAndPayments = "BOY_75";
                public const string WorkWithSalesCreditMemo = "BOY_76";
                public const string WorkWithSalesDownPaymentRequest = "BOY_77";
                public const string WorkWithSalesDownPaymentInvoice = "BOY_78";
                public const string WorkWithSalesReserveInvoice = "BOY_79";
                public const string WorkWithPurchaseOrder = "BOY_80";
                public const string WorkWithPurchaseGoodsReceiptPo = "BOY_81";
                public const string WorkWithPurchaseGoodsReturn = "BOY_82";
                public const string WorkWithPurchaseDownPaymentRequest = "BOY_83";
                public const string WorkWithPurchaseDownPaymentInvoice = "BOY_84";
                public const string WorkWithPurchaseInvoice = "BOY_85";
                public const string WorkWithPurchaseCreditMemo = "BOY_86";
                public const string WorkWithPurchaseReserveInvoice = "BOY_87";
                public const string WorkWithOtherAccountBalance = "BOY_88";
                public const string WorkWithPurchaseQuotation = "BOY_89";
                public const string DefaultAddAction = "BOY_64";
                public const string DefaultAccountBalanceAction = "BOY_65";
                public const string DefaultMassDeliveryAction = "BOY_95";
                public const string DefaultDunningAction = "BOY_96";
                public const string WorkWithOtherDunningWizard = "BOY_113";
                public const string WorkWithBankingIn = "BOY_U1";
                public const string WorkWithBankingOut = "BOY_U2";
                public const string WorkWithActivity = "BOY_U3";
                public const string WorkWithPicklist = "BOY_U4";
                public const string WorkWithInventoryTransfer = "BOY_U12";
                public const string WorkWithInventoryTransferRequest = "BOY_U16";
                public const string WorkWithInventoryGoodsIssue = "BOY_U14";
                public const string WorkWithInventoryGoodsReceipt = "BOY_U15";
                public const string WorkWithBom = "BOY_U5";
                public const string WorkWithProductionOrder = "BOY_U6";
                public const string WorkWithSalesOpportunity = "BOY_U7";
                public const string WorkWithServiceCall = "BOY_U8";
                public const string WorkWithCustomerEquipmentCard = "BOY_U9";
                public const string WorkWithServiceContract = "BOY_U10";
                public const string WorkWithSolutionsKnowledgeBase = "BOY_U11";
            }

            #endregion
        }

        #endregion

        #endregion
        #endregion
    }
}
