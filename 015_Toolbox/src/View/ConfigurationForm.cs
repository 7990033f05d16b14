/*
 * Builds and runs the add-on's configuration window. DesignForm assembles every tab and control
 * once, binds them to fields of the @BOY_TOOLBOX_CONFIG table, and stores the design as XML.
 * OpenForm then loads the record whose Code is Setup, fills the values known only at open time and
 * the user-defined window grid, and selects a starting tab. EventItem routes tab clicks, account
 * picks, grid double-clicks, validation and button presses by item id. The update button saves the
 * bound record through UpdateConfiguration and the grid rows through
 * SaveUserDefinedWindowSettings. Account fields keep the raw code in the table and a formatted
 * copy in user datasources, so both are always written together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SAPbouiCOM;
using SBO;
using SBO.QuariFen;
using SBO.Businesslogic;
using static SBO.DI.B1BusinessObjects;
using SBO.Enviroment;
using SBO.UI;
using static SBO.UI.B1Conditions;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.Dialogs;
using SBO.UI.FormItems;
using Shared;
using Shared.Model;
using Toolbox.Control;
using Toolbox.Model;
using BoFormItemTypes = SAPbouiCOM.BoFormItemTypes;
using BoLinkedObject = SAPbouiCOM.BoLinkedObject;
using CommonDialogFilterTypes = SBO.UI.Dialogs.CommonDialogFilterTypes;
using Config = Toolbox.Model.Config;
using HelpEventArgs = SBO.QuariFen.Model.HelpEventArgs;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace Toolbox.View
{
    using LRF = Toolbox.LRF.Translation;
    using ValidValues = SBO.UI.Collections.ValidValues;

    /// <summary>
    /// Form adapter for the configuration window. The form's datasources, data table and controls
    /// hold all of its state, and every helper is static and works only on the B1Form passed to it.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id. It is also the menu UID that opens the form, the key for the stored XML
        /// design and the value EventItem checks before any handler runs.
        /// </summary>
        public const string FormType = "BOY_TOOLBOX_CONFIG";

        #region Nested type: Button

        /// <summary>
        /// Item ids of the push buttons. EventItem tells buttons apart only by these strings, so
        /// each one must stay unique on the form.
        /// </summary>
        private struct Button
        {
            #region Account configuration
            /// <summary>
            /// Import and Export are added at the bottom of the form rather than to a pane, and
            /// they read or write the whole form through ImportExportController.
            /// </summary>
            public const string Import = "BOY_65";
            public const string Export = "BOY_66";
            #endregion

            #region Documents
            /// <summary>
            /// The two document buttons open SelectTypesForm. Each passes its own stored selection
            /// field, U_BOY_GTNSS or U_BOY_GTNPS.
            /// </summary>
            public const string SalesDocuments = "BOY_71";
            public const string PurchaseDocuments = "BOY_72";
            #endregion

            #region Business Partner
            /// <summary>
            /// Opens AutoCodeConfigurationForm for business partners. AutoItemCodeAdvanced shares
            /// the same EventItem branch and differs only in the AutoCodeConfigTypes value it
            /// passes.
            /// </summary>
            public const string AutoBpCodeAdvanced = "BOY_80";
            #endregion

            #region Item master data
            public const string AutoItemCodeAdvanced = "BOY_81";
            #endregion
            #region Usability
            /// <summary>
            /// Opens SelectTypesForm in LineSearch mode with the stored U_BOY_LINESEARCHFT value.
            /// </summary>
            public const string LineSearch = "BOY_B1";
            #endregion
        }
        #endregion

        #region Nested type: Checkbox

        internal struct Checkbox
        {
            #region Businesspartners
            public const string UseAutoZipCode = "BOY_3";
            public const string UseUpdateOpenItems = "BOY_4";
            public const string UsePaymentMeansConfigIn = "BOY_5";
            public const string UsePaymentMeansConfigOut = "BOY_21";
            public const string UseGoToNewArtikel = "BOY_6";
            public const string UseCtrlToTriggerGoToNewItem = "BOY_7";
            public const string UseGoToNewBp = "BOY_8";
            public const string UseCtrlToTriggerGoToNewFp = "BOY_9";
            #endregion

            #region items
            public const string UseAutoBpCodes = "BOY_14";
            public const string UseAutoArtikelCodes = "BOY_15";
            public const string UseOpenWebsites = "BOY_19";
            public const string UseSalesToPurchaseDimensions = "BOY_22";
            public const string UsePwGenerator = "BOY_23";
            public const string UseAlternativeEnter = "BOY_24";
            public const string UseAlternativeEnterOnJournal = "BOY_33";
            public const string ShowPwButton = "BOY_28";
            public const string ShowWebsiteButton = "BOY_29";
            #endregion

            #region Documents
            /// <summary>
            /// Placed first in the Documents pane, with the LineSearch button to its right.
            /// </summary>
            public const string UseLineSearch = "BOY_34";
            public const string UseDefaultJournalSeries = "BOY_35";
            public const string UseBpFlags = "BOY_41";
            public const string UseDocFlags = "BOY_42";
            /// <summary>
            /// Read when the record is saved: if this box is ticked and the template edit text is
            /// blank, the user must confirm before the update goes ahead.
            /// </summary>
            public const string UseJournalRemarkSystem = "BOY_43";
            #endregion

            #region Documents
            public const string UseAddressCopySystem = "BOY_46";
            #endregion

            #region Financials
            public const string UseChartOfAccountPrint = "BOY_47";
            #endregion

            #region Usability
            public const string UseEmailButton = "BOY_48";
            public const string UseUpdatePaymentTerms = "BOY_49";
            public const string UseValidFederalTaxIdCheck = "BOY_50";
            public const string UseStartInNameDoc = "BOY_51";
            public const string UseStartInNameBp = "BOY_52";
            public const string UseStartInDescriptionItm = "BOY_53";
            public const string UseStartInNameBank = "BOY_54";
            public const string UseHideFromListBp = "BOY_55";
            public const string UseShowOnlyCurrentUserBps = "BOY_67";
            public const string UseHideFromListItem = "BOY_56";
            #endregion

            #region HR
            public const string UseHideFromListEmployee = "BOY_57";
            #endregion

            #region Banking
            public const string UseAutomaticTransferSumIn = "BOY_58";
            public const string UseAutomaticTransferSumOut = "BOY_59";
            #endregion

            #region Documents
            public const string UseGoToNewPurchase = "BOY_68";
            public const string UseGotoNewSales = "BOY_69";
            #endregion
            #region Usability
            public const string UseQueryEnchancer = "BOY_70";
            public const string UseMandatoryContactPerson = "BOY_73";
            public const string UseMandatoryBill = "BOY_75";
            public const string UseMandatoryShip = "BOY_76";
            #endregion

            #region Documents
            public const string UseOpenCloseRemarks = "BOY_79";
            #endregion

            #region Items
            public const string UseAdvancedEditor = "BOY_82";
            #endregion

            #region Usability
            public const string UseArrowKeyNavigation = "BOY_90";
            public const string UseBlockUndo = "BOY_91";
            /// <summary>
            /// DesignForm moves this box off screen when SboVersion reports that enhanced license
            /// administration isn't supported.
            /// </summary>
            public const string UseEnhancedLicenseAdministation = "BOY_CK1";
            public const string KeepOpenFollowUpActivity = "BOY_CK2";

            public const string ShowNumberOfAttachments = "BOY_CK3";
            public const string DisableDocumentAddressFields = "BOY_CK4";
            public const string UseHelpSystem = "BOY_CK5";
            /// <summary>
            /// This box and ItemShowOpenReleatedEntries each get a help button in their own pane.
            /// </summary>
            public const string BpShowOpenReleatedEntries = "BOY_CK6";
            public const string ItemShowOpenReleatedEntries = "BOY_CK7";
            #endregion
        }

        #endregion

        #region Nested type: ChooseFromList

        /// <summary>
        /// Choose-from-list ids for G/L accounts. Each list is attached to the matching account
        /// edit text, and both lists use the CommonConditions.Accounts condition set.
        /// </summary>
        private struct ChooseFromList
        {
            public const string DefaultPaymentAccountIn = "BOY_31";
            public const string DefaultPaymentAccountOut = "BOY_32";
        }
        #endregion

        #region Nested type: Combobox

        /// <summary>
        /// Combo box ids. Each combo is bound to a config field, and OpenForm sets every one of
        /// them to show both value and description.
        /// </summary>
        private struct Combobox
        {
            public const string DefaultPaymentTabIn = "BOY_17";
            public const string DefaultPaymentTabOut = "BOY_20";
            /// <summary>
            /// Created empty in DesignForm. OpenForm fills it with the journal entry series from
            /// ValidValuesHelper.
            /// </summary>
            public const string JournalSeries = "BOY_36";

            #region Usability
            public const string DefaultMainMenuFolder = "BOY_39";
            public const string DefaultFormSettingFolder = "BOY_40";
            #endregion

            /// <summary>
            /// The three mandatory-field combos offer the same two values, W and E.
            /// </summary>
            public const string MandatoryContactPerson = "BOY_74";
            public const string MandatoryBillType = "BOY_77";
            public const string MandatoryShipType = "BOY_78";
            /// <summary>
            /// Its keys are integer values of ClosePreviousActivityKey written as strings.
            /// </summary>
            public const string ClosePreviousActivityOption = "BOY_CB1";
        }
        #endregion

        /// <summary>
        /// Ids of the form data table behind the user-defined windows grid.
        /// </summary>
        internal struct DataTable
        {
            #region Nested type: UserDefined

            public struct UserDefined
            {
                public const string Uid = "BOY_83";

                #region Nested type: Column

                /// <summary>
                /// Column ids and sizes: Include and UserSettings hold one character each, Title
                /// holds 20, Description 250, and Users is a 254-length text column. UserSettings
                /// uses 0 for include users and 1 for exclude users, as
                /// FormatGridUserDefinedWindows labels them.
                /// </summary>
                public struct Column
                {
                    public const string Include = "BOY_84";
                    public const string Title = "BOY_85";
                    public const string Description = "BOY_86";
                    public const string Users = "BOY_87";
                    public const string UserSettings = "BOY_88";
                }

                #endregion
            }

            #endregion
        }

        #region Nested type: EditText

        /// <summary>
        /// Edit text ids. The two account fields are bound to user datasources rather than to the
        /// config table. PwLenght is bound to U_BOY_PWL and JournalRemarkTemplate to U_BOY_JRS.
        /// </summary>
        public struct EditText
        {
            #region Account configuration
            public const string DefaultPaymentAccountIn = "BOY_18";
            public const string DefaultPaymentAccountOut = "BOY_25";
            #endregion

            #region Business Partner
            public const string PwLenght = "BOY_30";
            #endregion

            #region Financials
            public const string JournalRemarkTemplate = "BOY_45";
            #endregion
        }
        #endregion

        #region Nested type: Folders

        /// <summary>
        /// Each tab folder id is FolderPrefix, an underscore and a Panelevels value; for example,
        /// BOY_13 and Usablity (7) give BOY_13_7. EventItem and OpenForm rebuild ids the same way,
        /// so the three places must stay in step.
        /// </summary>
        private struct Folders
        {
            public const string FolderPrefix = "BOY_13";
        }
        #endregion

        #region Nested type: Grid

        /// <summary>
        /// The grid on the UserDefinedWindows pane, fed by the UserDefined data table.
        /// </summary>
        private struct Grid
        {
            public const string UserDefined = "BOY_89";
        }
        #endregion

        #region Nested type: LinkedButton

        /// <summary>
        /// Linked buttons next to the two account fields. They use the lf_GLAccounts linked object.
        /// </summary>
        private struct LinkedButton
        {
            public const string KontoIn = "BOY_2";
            public const string KontoOut = "BOY_27";
        }
        #endregion

        #region Nested type: Panelevels

        /// <summary>
        /// Pane numbers. Each value serves both as a form PaneLevel and as a folder id suffix, and
        /// ShowHelp maps each one to a help topic. A new tab therefore needs a value here, an entry
        /// in DesignForm's folder list, a branch in EventItem and a case in ShowHelp.
        /// </summary>
        public struct Panelevels
        {
            public const int BusinessPartners = 1;
            public const int Items = 2;
            public const int Documents = 3;
            public const int Finacials = 4;
            public const int Banking = 5;
            public const int HumanRessources = 6;
            public const int Usablity = 7;
            public const int UserDefinedWindows = 8;
        }
        #endregion

        #region Nested type: Rectangle

        /// <summary>
        /// A one-pixel-wide rectangle used as a divider in the Business Partners pane.
        /// </summary>
        private struct Rectangle
        {
            public const string BpDevider = "BOY_R1";
        }
        #endregion

        #region Nested type: StaticText

        /// <summary>
        /// Label ids. DesignForm links each label to the control placed right of it.
        /// </summary>
        private struct StaticText
        {
            #region Account configuration
            public const string AccountIn = "BOY_1";
            public const string AccountOut = "BOY_26";
            #endregion

            #region Business Partner
            public const string PwLenght = "BOY_31";
            #endregion

            #region Usability
            public const string DefaultMainMenuFolder = "BOY_37";
            public const string DefaultFormSettingFolder = "BOY_38";
            #endregion

            #region Financials
            public const string JournalRemarkTemplate = "BOY_44";
            #endregion

            #region Usability
            public const string ClosePreviousActivityOption = "BOY_S1";
            #endregion
        }
        #endregion

        #region Nested type: Userdatasource

        /// <summary>
        /// User datasources, 254-character short text, that hold the formatted account shown in the
        /// two account edit texts. The config table keeps the raw code.
        /// </summary>
        private struct Userdatasource
        {
            public const string BankAccountIn = "BOY_U1";
            public const string BankAccountOut = "BOY_U2";
        }
        #endregion

        /// <summary>
        /// Sets DefinedFormType on the base adapter to FormType.
        /// </summary>
        public ConfigurationForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Dispatches item events for this form. The base handler runs first for every form type.
        /// The branches are tested in order and each one returns after handling, so at most one of
        /// them acts per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The override also receives events from other forms; only FormType is handled here.
            if (pVal.FormTypeEx == FormType)
            {
                #region Item Pressed

                // Handles the standard update button only in update mode and before the action; an
                // empty journal remark template with the remark system switched on asks for
                // confirmation, and declining stops the save.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
                {
                    string journalRemark = eventForm.EditTexts[EditText.JournalRemarkTemplate].ValueAsString;
                    bool journalRemarkEnabled = eventForm.CheckBoxes[Checkbox.UseJournalRemarkSystem].Checked;
                    // The prompt is the last operand, and && stops early, so the question appears
                    // only when the template is blank and the remark system is ticked. Declining
                    // clears BubbleEvent, which stops the standard update.
                    if (journalRemark == string.Empty && journalRemarkEnabled && !Notification.Prompt(LRF.NoJournalRemarkWasFilledOutAreYouSureYouWantToContinue))
                    {
                        pVal.BubbleEvent = false;
                    }

                    if (pVal.BubbleEvent)
                    {
                        // UpdateConfiguration can clear BubbleEvent too, when a default account
                        // code is not found, and that cancels the standard update as well.
                        UpdateConfiguration(pVal, eventForm);
                    }

                    // The grid rows are not bound to the config table, so their permissions are
                    // written here through UserDefinedWindowController.
                    SaveUserDefinedWindowSettings(eventForm);
                    return;
                }

                // Tab folders switch the pane after the click has been handled. The id is the
                // prefix, an underscore and the level; for example, BOY_13_7 for Usability.
                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + Panelevels.Usablity, EventState.afterAction))
                {
                    eventForm.PaneLevel = Panelevels.Usablity;
                    return;
                }

                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + Panelevels.BusinessPartners, EventState.afterAction))
                {
                    eventForm.PaneLevel = Panelevels.BusinessPartners;
                    return;
                }

                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + Panelevels.Items, EventState.afterAction))
                {
                    eventForm.PaneLevel = Panelevels.Items;
                    return;
                }

                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + Panelevels.Finacials, EventState.afterAction))
                {
                    eventForm.PaneLevel = Panelevels.Finacials;
                    return;
                }

                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + Panelevels.Banking, EventState.afterAction))
                {
                    eventForm.PaneLevel = Panelevels.Banking;
                    return;
                }

                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + Panelevels.HumanRessources, EventState.afterAction))
                {
                    eventForm.PaneLevel = Panelevels.HumanRessources;
                    return;
                }

                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + Panelevels.Documents, EventState.afterAction))
                {
                    eventForm.PaneLevel = Panelevels.Documents;
                    return;
                }

                if (pVal.IsItemPressed(Folders.FolderPrefix + "_" + Panelevels.UserDefinedWindows, EventState.afterAction))
                {
                    eventForm.PaneLevel = Panelevels.UserDefinedWindows;
                    return;
                }

                // Fires when an account is picked for the incoming account field. The handler
                // writes the pick into both the table and the display field.
                if (pVal.IsChooseFromList(EditText.DefaultPaymentAccountIn, ChooseFromList.DefaultPaymentAccountIn))
                {
                    SetConfigurationAccountInValue(pVal, eventForm);
                    return;
                }

                if (pVal.IsChooseFromList(EditText.DefaultPaymentAccountOut, ChooseFromList.DefaultPaymentAccountOut))
                {
                    SetConfigurationAccountOutValue(pVal, eventForm);
                    return;
                }

                // Both advanced buttons share this branch. The four current auto-code fields are
                // read from the bound record, and IsItemPressed is tested again to choose Bp or
                // Item for the form being opened.
                if (pVal.IsItemPressed(Button.AutoBpCodeAdvanced) || pVal.IsItemPressed(Button.AutoItemCodeAdvanced))
                {
                    string bpSboPrefix = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_SBPC");
                    string bpSboLenght = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_SBPL");
                    string bpSboSuffix = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_SBPS");
                    string bpSboItem = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_SIM");
                    AutoCodeConfigurationForm.OpenForm(eventForm.UniqueID, pVal.IsItemPressed(Button.AutoBpCodeAdvanced) ? AutoCodeConfigTypes.Bp : AutoCodeConfigTypes.Item, bpSboPrefix, bpSboLenght, bpSboSuffix, bpSboItem);
                    return;
                }

                // Passes the open form to ExportToXml, so the file gets what the form currently
                // holds. A cancelled dialog returns an empty path, and then nothing is exported.
                if (pVal.IsItemPressed(Button.Export))
                {
                    try
                    {
                        string filePath = SaveFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            new ImportExportController().ExportToXml(eventForm, filePath);
                            Notification.StatusbarSuccess("Export complete");
                        }
                    }
                    catch (Exception exception)
                    {
                        // Any exception is shown in a message box and not rethrown, and the
                        // handler still returns normally.
                        Notification.MessageBox("Error during export (" + exception.Message + ")");
                    }

                    return;
                }

                if (pVal.IsItemPressed(Button.Import))
                {
                    try
                    {
                        string filePath = OpenFileDialog.ChooseFile(CommonDialogFilterTypes.Xml);
                        if (!string.IsNullOrEmpty(filePath))
                        {
                            // Import writes the file's values into the form. Switching from OK to
                            // Update mode afterwards lets the standard button save them, because
                            // its handler acts only in update mode.
                            new ImportExportController().ImportFromXml(filePath, eventForm);
                            Notification.StatusbarSuccess("Import complete");
                            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                            {
                                eventForm.SwitchToUpdate();
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Notification.MessageBox("Error during import (" + exception.Message + ")");
                    }

                    return;
                }

                if (pVal.IsItemPressed(Button.SalesDocuments))
                {
                    // Passes the stored selection of document types, together with this form's
                    // UniqueID, to the selection form.
                    SelectTypesForm.OpenForm(eventForm.UniqueID, DisplayTypeEnum.SalesDocuments, eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_GTNSS"));
                    return;
                }

                if (pVal.IsItemPressed(Button.PurchaseDocuments))
                {
                    SelectTypesForm.OpenForm(eventForm.UniqueID, DisplayTypeEnum.PurchaseDocument, eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_GTNPS"));
                    return;
                }

                if (pVal.IsItemPressed(Button.LineSearch))
                {
                    SelectTypesForm.OpenForm(eventForm.UniqueID, DisplayTypeEnum.LineSearch, eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].GetValueAsString("U_BOY_LINESEARCHFT"));
                    return;
                }

                #endregion

                #region Double Click

                // Only a double-click in the Users column of the grid opens the user picker. Row
                // -1 is skipped because it isn't a data row.
                if (pVal.IsDoubleClick(Grid.UserDefined, EventState.afterAction) && pVal.ColUID == DataTable.UserDefined.Column.Users && pVal.Row != -1)
                {
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_GRID, pVal.ItemUID, pVal.ColUID, pVal.Row);
                    return;
                }

                #endregion

                #region Validate

                if (pVal.IsValidate(EditText.PwLenght))
                {
                    // An out-of-range length is rejected inside ValidatePasswordLenght by clearing
                    // BubbleEvent.
                    ValidatePasswordLenght(pVal, eventForm);
                    return;
                }

                #endregion
            }
        }

        /// <summary>
        /// Accepts lengths from 1 to 32 inclusive. For example, 8 passes, while 0 or 33 clears
        /// BubbleEvent so the validation fails, and an error appears in the status bar.
        /// </summary>
        private static void ValidatePasswordLenght(B1ItemEvent pVal, B1Form eventForm)
        {
            int pwLenght = eventForm.EditTexts[EditText.PwLenght].ValueAsInteger;
            if (pwLenght < 1 || pwLenght > 32)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(LRF.TheDefinedLenghtOfPasswordsIsInvalidChars);
            }
        }

        /// <summary>
        /// Opens the form before the action when the chosen menu's UID equals FormType. OpenForm's
        /// default starts on the Business Partners tab.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form f)
        {
            base.EventMenu(pVal, f);

            if (pVal.MenuUID == FormType && pVal.BeforeAction)
            {
                OpenForm();
            }
        }

        /// <summary>
        /// Returns the form built from the stored XML when GetFromXml finds a design. Otherwise it
        /// builds every pane, binding and control in code and ends with SaveToXML, so later calls
        /// take the first path. Layout changes here take effect only for forms built without stored
        /// XML.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form eventForm = B1Form.GetFromXml(FormType);
            if (eventForm == null)
            {
                // A fixed-border form of 620 by 460. The bound table and the two user datasources
                // are added first because the controls below bind to them.
                eventForm = new B1Form(LRF.ToolboxConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 620, 460, true);
                eventForm.DBDatasources.Add("@BOY_TOOLBOX_CONFIG");
                eventForm.UserDatasources.Add(Userdatasource.BankAccountIn, BoDataType.dt_SHORT_TEXT, 254);
                eventForm.UserDatasources.Add(Userdatasource.BankAccountOut, BoDataType.dt_SHORT_TEXT, 254);

                // Both account lists use the same arguments and the CommonConditions.Accounts
                // conditions; the edit texts attach to them further down.
                eventForm.ChooseFromLists.Add(ChooseFromList.DefaultPaymentAccountIn, "1", false, CommonConditions.Accounts);
                eventForm.ChooseFromLists.Add(ChooseFromList.DefaultPaymentAccountOut, "1", false, CommonConditions.Accounts);

                // The keys are Panelevels values. AddRangeEx builds one folder per entry, and
                // EventItem and OpenForm look the folders up as FolderPrefix_key.
                Dictionary<int, string> folderList = new Dictionary<int, string>
                                                         {
                                                             {Panelevels.BusinessPartners, LRF.BusinessPartnersWithShortcut}, 
                                                             {Panelevels.Items, LRF.ItemsWithShortcut},
                                                             {Panelevels.Documents, LRF.DocumentsWithShortcut},
                                                             {Panelevels.Banking, LRF.BankingWithShortcut},
                                                             {Panelevels.Finacials, LRF.FinancialsWithShortcut},
                                                             {Panelevels.HumanRessources, LRF.HumanResourcesWithShortcut},
                                                             {Panelevels.Usablity, LRF.UsabilityWithShortcut},
                                                             {Panelevels.UserDefinedWindows, LRF.UserDefinedWindowsWithShortcut}
                                                         };

                eventForm.Folders.AddRangeEx(Folders.FolderPrefix, folderList, 595, 365, 5, 5);

                #region UserDefined DataTable and grid

                // These columns feed the grid. FormatGridUserDefinedWindows later reads Include as
                // a check box column and UserSettings as a combo column.
                var dataTable = eventForm.DataTables.Add(DataTable.UserDefined.Uid);
                dataTable.Columns.Add(DataTable.UserDefined.Column.Include, BoFieldsType.ft_AlphaNumeric, 1);
                dataTable.Columns.Add(DataTable.UserDefined.Column.Title, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.UserDefined.Column.Description, BoFieldsType.ft_AlphaNumeric, 250);
                dataTable.Columns.Add(DataTable.UserDefined.Column.Users, BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.UserDefined.Column.UserSettings, BoFieldsType.ft_AlphaNumeric, 1);

                // Grid of 580 by 350 on the UserDefinedWindows pane, with row selection turned
                // off.
                B1Grid grid = eventForm.Grids.AddToPane(Panelevels.UserDefinedWindows, Grid.UserDefined, dataTable, 580, 350, BoMatrixSelect.ms_None);

                #endregion

                // Labels for combos and edit texts. Each one is placed and linked to its control
                // in the placement section.
                B1StaticText accountIn = eventForm.StaticTexts.AddToPane(Panelevels.Banking, StaticText.AccountIn, LRF.TransferAccount, 100);
                B1StaticText accountOut = eventForm.StaticTexts.AddToPane(Panelevels.Banking, StaticText.AccountOut, LRF.CashAccount, 100);
                B1StaticText pwLenght =
                    eventForm.StaticTexts.AddToPane(Panelevels.BusinessPartners, StaticText.PwLenght, LRF.PasswordLenght, 110);
                B1StaticText mainMenuFolder =
                    eventForm.StaticTexts.AddToPane(Panelevels.Usablity, StaticText.DefaultMainMenuFolder,
                                                    LRF.DefaultMainmenuFolder, 150);
                B1StaticText formSettingFolder =
                    eventForm.StaticTexts.AddToPane(Panelevels.Usablity, StaticText.DefaultFormSettingFolder,
                                                    LRF.DefaultFormsettingsFolder, 150);
                B1StaticText journalRemarkTemplate =
                    eventForm.StaticTexts.AddToPane(Panelevels.Documents, StaticText.JournalRemarkTemplate,
                                                    SboTranslation.Template, 70);

                B1StaticText closePreviousActivityOption =
                    eventForm.StaticTexts.AddToPane(Panelevels.Usablity, StaticText.ClosePreviousActivityOption,
                                                    LRF.ClosePreviousActivityOption, 150);

                #region CheckBoxes

                // Each check box is tied to one field of @BOY_TOOLBOX_CONFIG. OpenForm's query
                // loads that field, and the update button saves it through the configuration
                // record.
                B1CheckBox autoArtikelCodes = eventForm.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseAutoArtikelCodes, LRF.AutomaticNumbers, "@BOY_TOOLBOX_CONFIG", "U_BOY_AART", 190);
                B1CheckBox autoBpCodes = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseAutoBpCodes, LRF.AutomaticNumbers, "@BOY_TOOLBOX_CONFIG", "U_BOY_AFP", 190);
                // The country codes are added to the translated caption as plain text.
                B1CheckBox autoCityNames = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseAutoZipCode, LRF.AutoCityNames + " [DK, NO, FI, CZ, SK]", "@BOY_TOOLBOX_CONFIG", "U_BOY_ZIP", 260);
                B1CheckBox ctrlActivateBp = eventForm.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseCtrlToTriggerGoToNewItem, LRF.CtrlToActivate, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTAC", 110);
                B1CheckBox ctrlActivateFp = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseCtrlToTriggerGoToNewFp, LRF.CtrlToActivate, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTFC", 110);
                B1CheckBox goToNewBp = eventForm.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseGoToNewArtikel, LRF.GoToNew, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTA", 260);
                B1CheckBox goToNewFp = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseGoToNewBp, LRF.GoToNew, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTF", 260);
                B1CheckBox paymentMeansCfgIn = eventForm.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UsePaymentMeansConfigIn, LRF.PaymentMeansConfigIn, "@BOY_TOOLBOX_CONFIG", "U_BOY_BETM", 260);
                B1CheckBox paymentMeansCfgOut = eventForm.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UsePaymentMeansConfigOut, LRF.PaymentMeansConfigOut, "@BOY_TOOLBOX_CONFIG", "U_BOY_UBET", 260);
                B1CheckBox updateOpenItems = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseUpdateOpenItems, LRF.OpenItemsUpdateButton, "@BOY_TOOLBOX_CONFIG", "U_BOY_OPEN", 260);
                B1CheckBox openWebsites = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseOpenWebsites, LRF.ActivationOfWebsiteCtrlDblClick, "@BOY_TOOLBOX_CONFIG", "U_BOY_WEB", 260);
                B1CheckBox sto = eventForm.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseSalesToPurchaseDimensions, LRF.TransferItemDimensions, "@BOY_TOOLBOX_CONFIG", "U_BOY_STP", 260);
                B1CheckBox pwGenerator = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UsePwGenerator, LRF.UsePasswordGenerator, "@BOY_TOOLBOX_CONFIG", "U_BOY_PW", 260);
                B1CheckBox alternativeEnter = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseAlternativeEnter, LRF.EnterLastLineCtrlEnterAdd, "@BOY_TOOLBOX_CONFIG", "U_BOY_ENT", 260);
                B1CheckBox alternativeEnterJournal = eventForm.CheckBoxes.AddToPane(Panelevels.Finacials, Checkbox.UseAlternativeEnterOnJournal, LRF.EnterLastLineCtrlEnterAdd, "@BOY_TOOLBOX_CONFIG", "U_BOY_ENTJ", 270);
                B1CheckBox showPwButton = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.ShowPwButton, LRF.ShowButton, "@BOY_TOOLBOX_CONFIG", "U_BOY_PWB", 90);
                B1CheckBox showWebsiteButton = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.ShowWebsiteButton, LRF.ShowButton, "@BOY_TOOLBOX_CONFIG", "U_BOY_WEBB", 90);
                B1CheckBox lineSearch = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseLineSearch, LRF.UseLineSearch, "@BOY_TOOLBOX_CONFIG", "U_BOY_LINE", 190);
                B1CheckBox journalSeries = eventForm.CheckBoxes.AddToPane(Panelevels.Finacials, Checkbox.UseDefaultJournalSeries, LRF.UseDefaultJournalEntrySeries, "@BOY_TOOLBOX_CONFIG", "U_BOY_DJES", 260);
                B1CheckBox bpFlags = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseBpFlags, LRF.UseFlags, "@BOY_TOOLBOX_CONFIG", "U_BOY_BPFL", 260);
                B1CheckBox docFlags = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseDocFlags, LRF.UseFlags, "@BOY_TOOLBOX_CONFIG", "U_BOY_DOFL", 260);
                B1CheckBox mandatoryConPerson = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseMandatoryContactPerson, LRF.UseMandatoryContactPerson, "@BOY_TOOLBOX_CONFIG", "U_BOY_UMCP", 190);
                B1CheckBox mandatoryBill = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseMandatoryBill, LRF.UseMandatoryBillTo, "@BOY_TOOLBOX_CONFIG", "U_BOY_UMBT", 190);
                B1CheckBox mandatoryShip = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseMandatoryShip, LRF.UseMandatoryShipTo, "@BOY_TOOLBOX_CONFIG", "U_BOY_UMST", 190);
                B1CheckBox journalSystem = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseJournalRemarkSystem, LRF.UseJournalRemarkSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_JR", 260);
                B1CheckBox addressSystem = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseAddressCopySystem, LRF.UseAddressCopySystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_AD", 260);
                B1CheckBox chartOfAccount = eventForm.CheckBoxes.AddToPane(Panelevels.Finacials, Checkbox.UseChartOfAccountPrint, LRF.UseChartOfAccountPrint, "@BOY_TOOLBOX_CONFIG", "U_BOY_COAP", 260);
                B1CheckBox emailButton = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseEmailButton, LRF.UseEmailButton, "@BOY_TOOLBOX_CONFIG", "U_BOY_EMB", 260);
                B1CheckBox updatePaymentTerms = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseUpdatePaymentTerms, LRF.UseOptionToUpdatePaymentTermsOnSalesOrders, "@BOY_TOOLBOX_CONFIG", "U_BOY_UPT", 260);
                B1CheckBox validFederalTaxCheck = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseValidFederalTaxIdCheck, LRF.UseValidFederalTaxIdCheckEuOnly, "@BOY_TOOLBOX_CONFIG", "U_BOY_VFC", 260);
                B1CheckBox startIndName = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseStartInNameBp, LRF.StartInName, "@BOY_TOOLBOX_CONFIG", "U_BOY_SINB", 260);
                B1CheckBox startIndNameDoc = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseStartInNameDoc, LRF.StartInName, "@BOY_TOOLBOX_CONFIG", "U_BOY_SIND", 260);
                B1CheckBox startIndDescItm = eventForm.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseStartInDescriptionItm, LRF.StartInDescription, "@BOY_TOOLBOX_CONFIG", "U_BOY_SIDI", 260);
                B1CheckBox startIndNameBank = eventForm.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UseStartInNameBank, LRF.StartInName, "@BOY_TOOLBOX_CONFIG", "U_BOY_SINK", 260);
                B1CheckBox hideFromListBp = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseHideFromListBp, LRF.UseHideFromListSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_HIDB", 260);
                B1CheckBox showCurrentUserBpsOnly = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.UseShowOnlyCurrentUserBps, LRF.UseShowOnlyCurrentUserBpsSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_SOBP", 260);
                B1CheckBox hideFromListItem = eventForm.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.UseHideFromListItem, LRF.UseHideFromListSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_HIDI", 260);
                B1CheckBox hideFromListEmployee = eventForm.CheckBoxes.AddToPane(Panelevels.HumanRessources, Checkbox.UseHideFromListEmployee, LRF.UseHideFromListSystem, "@BOY_TOOLBOX_CONFIG", "U_BOY_HIDE", 260);
                B1CheckBox autoSumHours = eventForm.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UseAutomaticTransferSumIn, LRF.UseAutomaticTransferSum, "@BOY_TOOLBOX_CONFIG", "U_BOY_ATSI", 150);
                B1CheckBox autoSumCash = eventForm.CheckBoxes.AddToPane(Panelevels.Banking, Checkbox.UseAutomaticTransferSumOut, LRF.UseAutomaticTransferSum, "@BOY_TOOLBOX_CONFIG", "U_BOY_ATSO", 150);
                B1CheckBox goToNewSalesDoc = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseGotoNewSales, LRF.GoToNewSalesDocuments, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTNS", 190);
                B1CheckBox goToNewPurchaseDoc = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseGoToNewPurchase, LRF.GoToNewPurchaseDocuments, "@BOY_TOOLBOX_CONFIG", "U_BOY_GTNP", 190);
                B1CheckBox useQueryEnhancer = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.UseQueryEnchancer, LRF.UseQueryEnhancer, "@BOY_TOOLBOX_CONFIG", "U_BOY_UQE", 260);
                B1CheckBox useShowOpeningnClosingRemarks = eventForm.CheckBoxes.AddToPane(Panelevels.Documents, Checkbox.UseOpenCloseRemarks, LRF.UseOpeningAndClosingRemarksIcon, "@BOY_TOOLBOX_CONFIG", "U_BOY_UOCR", 260);
                B1CheckBox advancedNotes = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.UseAdvancedEditor, LRF.UseAdvancedEditor, "@BOY_TOOLBOX_CONFIG", "U_BOY_UAE", 260);
                B1CheckBox arrowNavigation = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.UseArrowKeyNavigation, LRF.UseArrowKeyNavigationOnPrompts, "@BOY_TOOLBOX_CONFIG", "U_BOY_UAKN", 260);
                B1CheckBox blockUndo = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.UseBlockUndo, LRF.BlockActivateUndoOnB1upForms, "@BOY_TOOLBOX_CONFIG", "U_BOY_BLOCKUNDO", 260);
                B1CheckBox useEnhancedLicensing = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.UseEnhancedLicenseAdministation, LRF.UseEnhancedLicenseAdministration, "@BOY_TOOLBOX_CONFIG", "U_BOY_ELICENSE", 260);
                B1CheckBox keepFollowupActivityWindow = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.KeepOpenFollowUpActivity, LRF.KeepFollowupActivityWindowOpen, "@BOY_TOOLBOX_CONFIG", "U_BOY_OPENFOL", 260);
                B1CheckBox showNumberOfAttachments = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.ShowNumberOfAttachments, LRF.ShowNumberOfAttachments, "@BOY_TOOLBOX_CONFIG", "U_BOY_NUMATTACH", 260);
                B1CheckBox disableDocumentAddressFields = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.DisableDocumentAddressFields, "Disable Document address fields", "@BOY_TOOLBOX_CONFIG", "U_BOY_DISDOCADD", 260);
                B1CheckBox useHelpInformation = eventForm.CheckBoxes.AddToPane(Panelevels.Usablity, Checkbox.UseHelpSystem, "Use Help Information", "@BOY_TOOLBOX_CONFIG", "U_BOY_USEHELPSYSTEM", 260);
                B1CheckBox showRelatedOnLeftClickBp = eventForm.CheckBoxes.AddToPane(Panelevels.BusinessPartners, Checkbox.BpShowOpenReleatedEntries, LRF.ShowOpenRelatedEntriesWhenInactive, "@BOY_TOOLBOX_CONFIG", "U_BOY_BPSORE", 215);
                B1CheckBox showRelatedOnLeftClickItm = eventForm.CheckBoxes.AddToPane(Panelevels.Items, Checkbox.ItemShowOpenReleatedEntries, LRF.ShowOpenRelatedEntriesWhenInactive, "@BOY_TOOLBOX_CONFIG", "U_BOY_ITSORE", 215);
                #endregion

                #region EditTexts

                // The account fields are bound to user datasources, not to config fields. A pick
                // from the list therefore goes through SetConfigurationAccountInValue or
                // SetConfigurationAccountOutValue, which write the raw AcctCode into U_BOY_BACT or
                // U_BOY_OACT.
                B1EditText bankAccountIn = eventForm.EditTexts.AddToPane(Panelevels.Banking, EditText.DefaultPaymentAccountIn, SboTranslation.Account, Userdatasource.BankAccountIn, 180);
                bankAccountIn.SetChooseFromList(ChooseFromList.DefaultPaymentAccountIn, "AcctCode");

                B1EditText bankAccountOut = eventForm.EditTexts.AddToPane(Panelevels.Banking, EditText.DefaultPaymentAccountOut, SboTranslation.Account, Userdatasource.BankAccountOut, 180);
                bankAccountOut.SetChooseFromList(ChooseFromList.DefaultPaymentAccountOut, "AcctCode");

                // pwLength is the edit text, and pwLenght above is its label. Both names are used
                // in the placement section.
                B1EditText pwLength = eventForm.EditTexts.AddToPane(Panelevels.BusinessPartners, EditText.PwLenght, LRF.PasswordLenght, "@BOY_TOOLBOX_CONFIG", "U_BOY_PWL", 30);
                B1EditText journalTemplate = eventForm.EditTexts.AddToPane(Panelevels.Documents, EditText.JournalRemarkTemplate, SboTranslation.Template, "@BOY_TOOLBOX_CONFIG", "U_BOY_JRS", 250);

                #endregion

                #region LinkedButtons

                // Each linked button points at an account edit text and opens the G/L account
                // entered there.
                B1LinkedButton kontoIn = eventForm.LinkedButtons.AddToPane(Panelevels.Banking, LinkedButton.KontoIn, EditText.DefaultPaymentAccountIn, BoLinkedObject.lf_GLAccounts);
                B1LinkedButton kontoOut = eventForm.LinkedButtons.AddToPane(Panelevels.Banking, LinkedButton.KontoOut, EditText.DefaultPaymentAccountOut, BoLinkedObject.lf_GLAccounts);

                #endregion

                #region Buttons

                // Small ellipsis buttons of 20 by 14. Each is placed right of the check box whose
                // extra settings it opens.
                B1Button buttonGoToNewSales = eventForm.Buttons.AddToPane(Panelevels.Documents, Button.SalesDocuments, "...", 20, 14);
                B1Button buttonGoToNewPurchase = eventForm.Buttons.AddToPane(Panelevels.Documents, Button.PurchaseDocuments, "...", 20, 14);
                B1Button buttonAutoBpCodeAdvanced = eventForm.Buttons.AddToPane(Panelevels.BusinessPartners, Button.AutoBpCodeAdvanced, "...", 20, 14);
                B1Button buttonAutoItemCodeAdvanced = eventForm.Buttons.AddToPane(Panelevels.Items, Button.AutoItemCodeAdvanced, "...", 20, 14);
                B1Button buttonLineSearch = eventForm.Buttons.AddToPane(Panelevels.Documents, Button.LineSearch, "...", 20, 14);

                #endregion

                #region Rectangles

                B1Rectangle rectangleDocs = eventForm.Rectangles.AddToPane(Panelevels.BusinessPartners, Rectangle.BpDevider, 1, 365);

                #endregion

                #region ComboBoxes

                #region Valid Values

                // Payment tab values shared by the incoming and outgoing combos. OpenForm adds one
                // more value to each combo under the BR localization.
                ValidValues checkTransfer = new ValidValues
                                                {
                                                    {"3", LRF.Check},
                                                    {"4", LRF.Transfer},
                                                    {"5", LRF.Creditcard},
                                                    {"6", LRF.Cash}
                                                };

                #endregion

                B1ComboBox defaultIncomingPaymentTab = eventForm.ComboBoxes.AddToPane(Panelevels.Banking, Combobox.DefaultPaymentTabIn, checkTransfer, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_BTAB");
                B1ComboBox defaultOutgoingPaymentTab = eventForm.ComboBoxes.AddToPane(Panelevels.Banking, Combobox.DefaultPaymentTabOut, checkTransfer, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_UTAB");

                // Has no values at design time; OpenForm fills it on every open.
                B1ComboBox defaultSeries = eventForm.ComboBoxes.AddToPane(Panelevels.Finacials, Combobox.JournalSeries, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_JES");

                // One-letter keys stored in U_BOY_DMF, each with a caption.
                ValidValues folderValues = new ValidValues
                                               {
                                                   {"M", LRF.Modules},
                                                   {"D", LRF.DragAndRelate},
                                                   {"U", LRF.UserMenu},
                                                   {"C", "Cockpit > My Cockpit"},
                                                   {"O", "Cockpit > Modules"},
                                                   {"R", "Cockpit > Drag & Relate"}
                                               };

                B1ComboBox defaultMainMenuFolder = eventForm.ComboBoxes.AddToPane(Panelevels.Usablity, Combobox.DefaultMainMenuFolder, folderValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_DMF", 150);

                ValidValues formSettingValues = new ValidValues
                                                    {
                                                        {"D", SboTranslation.Document},
                                                        {"R", LRF.RowFormat},
                                                        {"T", LRF.TableFormat}
                                                    };

                B1ComboBox defaultFormSetting = eventForm.ComboBoxes.AddToPane(Panelevels.Usablity, Combobox.DefaultFormSettingFolder, formSettingValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_DFF", 150);

                // Keys are the enum's integer values written as strings, so the stored field holds
                // a number that matches ClosePreviousActivityKey.
                ValidValues closePreviousActivityValues = new ValidValues
                                                              {
                                                                  {Convert.ToInt32(ClosePreviousActivityKey.Default).ToString(), SboTranslation.Default},
                                                                  {Convert.ToInt32(ClosePreviousActivityKey.Prompt).ToString(), LRF.Prompt},
                                                                  {Convert.ToInt32(ClosePreviousActivityKey.Always).ToString(), LRF.Always}
                                                              };

                B1ComboBox closePreviousActivity = eventForm.ComboBoxes.AddToPane(Panelevels.Usablity, Combobox.ClosePreviousActivityOption, closePreviousActivityValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_CLOSEPREV", 150);

                #region Mandatory Bp
                // The same W and E pair is built separately for each of the three mandatory
                // combos.
                ValidValues mandatoryValues = new ValidValues
                                                  {
                                                      {"W", SboTranslation.Warning},
                                                      {"E", SboTranslation.Error}
                                                  };

                B1ComboBox mandatoryContactPerson = eventForm.ComboBoxes.AddToPane(Panelevels.BusinessPartners, Combobox.MandatoryContactPerson, mandatoryValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_MCPT",  100);

                ValidValues mandatoryBillValues = new ValidValues
                                                      {
                                                          {"W", SboTranslation.Warning},
                                                          {"E", SboTranslation.Error}
                                                      };

                B1ComboBox mandatoryBillTo = eventForm.ComboBoxes.AddToPane(Panelevels.BusinessPartners, Combobox.MandatoryBillType, mandatoryBillValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_MBTT", 100);

                ValidValues mandatoryShipValues = new ValidValues
                                                      {
                                                          {"W", SboTranslation.Warning},
                                                          {"E", SboTranslation.Error}
                                                      };

                B1ComboBox mandatoryShipTo = eventForm.ComboBoxes.AddToPane(Panelevels.BusinessPartners, Combobox.MandatoryShipType, mandatoryShipValues, true, "@BOY_TOOLBOX_CONFIG", "U_BOY_MBST", 100);
                #endregion

                #endregion

                #region Placement

                #region Bp

                // Each pane's first control is moved to 15,35 to anchor the pane. The PlaceItems,
                // PlaceBelow and PlaceRightTo calls then position the rest relative to controls
                // already placed, so the order of these calls matters.
                autoBpCodes.Move(15, 35);

                eventForm.PlaceItems(1, false, 1, 5, autoBpCodes, autoCityNames, addressSystem, emailButton, updatePaymentTerms, validFederalTaxCheck, startIndName, hideFromListBp, showCurrentUserBpsOnly, mandatoryConPerson, mandatoryBill, mandatoryShip, bpFlags);

                // The go-to-new group starts 5 below the last box of the first group.
                goToNewFp.PlaceBelow(bpFlags, 5);
                eventForm.PlaceItems(1, false, 1, 20, goToNewFp, openWebsites, pwGenerator);


                buttonAutoBpCodeAdvanced.PlaceRightTo(autoBpCodes);

                // The show-button boxes sit under their feature box and are pushed 20 to the
                // right.
                showWebsiteButton.PlaceBelow(openWebsites);
                showWebsiteButton.Move(20, 0);

                showPwButton.PlaceBelow(pwGenerator);
                showPwButton.Move(20, 0);

                // The length label goes right of the show-password box, and the edit text goes
                // right of the label.
                pwLenght.PlaceRightTo(showPwButton);
                pwLength.PlaceRightTo(pwLenght);
                pwLenght.LinkTo(pwLength);

                ctrlActivateFp.PlaceBelow(goToNewFp);
                ctrlActivateFp.Move(20, 0);

                // Each mandatory combo sits right of its check box.
                mandatoryContactPerson.PlaceRightTo(mandatoryConPerson);
                mandatoryBillTo.PlaceRightTo(mandatoryBill);
                mandatoryShipTo.PlaceRightTo(mandatoryShip);

                autoBpCodes.LinkTo(buttonAutoBpCodeAdvanced);

                mandatoryConPerson.LinkTo(mandatoryContactPerson);
                mandatoryBill.LinkTo(mandatoryBillTo);
                mandatoryShip.LinkTo(mandatoryShipTo);

                showRelatedOnLeftClickBp.PlaceRightTo(buttonAutoBpCodeAdvanced, 100);

                // Top is set after PlaceRightTo so that the divider starts at 23 whatever row the
                // bill-to combo is on.
                rectangleDocs.PlaceRightTo(mandatoryBillTo);
                rectangleDocs.Top = 23;

                #endregion

                #region Item

                autoArtikelCodes.Move(15, 35);

                eventForm.PlaceItems(1, false, 1, 5, autoArtikelCodes, startIndDescItm, hideFromListItem, sto, showRelatedOnLeftClickItm);

                // goToNewBp holds the Items pane's UseGoToNewArtikel box; it goes 5 below the last
                // box of the first group.
                goToNewBp.PlaceBelow(showRelatedOnLeftClickItm, 5);
                eventForm.PlaceItems(1, false, 1, 20, goToNewBp);

                buttonAutoItemCodeAdvanced.PlaceRightTo(autoArtikelCodes);


                // ctrlActivateBp, the UseCtrlToTriggerGoToNewItem box, sits under goToNewBp and is
                // indented 20.
                ctrlActivateBp.PlaceBelow(goToNewBp);
                ctrlActivateBp.Move(20, 0);

                autoArtikelCodes.LinkTo(buttonAutoItemCodeAdvanced);

                #endregion

                #region Documents

                lineSearch.Move(15, 35);

                eventForm.PlaceItems(1, false, 1, 5, lineSearch, alternativeEnter, updateOpenItems, startIndNameDoc, useShowOpeningnClosingRemarks, docFlags, goToNewSalesDoc, goToNewPurchaseDoc);

                // The journal remark box follows the document boxes, and its template label and
                // edit text are indented under it.
                journalSystem.PlaceBelow(goToNewPurchaseDoc, 5);
                journalRemarkTemplate.PlaceBelow(journalSystem);
                journalRemarkTemplate.Move(20, 0);

                journalTemplate.PlaceRightTo(journalRemarkTemplate);

                // Each ellipsis button sits right of the check box it belongs to.
                buttonGoToNewSales.PlaceRightTo(goToNewSalesDoc);
                buttonGoToNewPurchase.PlaceRightTo(goToNewPurchaseDoc);
                buttonLineSearch.PlaceRightTo(lineSearch);

                goToNewPurchaseDoc.LinkTo(buttonGoToNewPurchase);
                goToNewSalesDoc.LinkTo(buttonGoToNewSales);
                lineSearch.LinkTo(buttonLineSearch);
                journalRemarkTemplate.LinkTo(journalTemplate);

                #endregion

                #region Financials

                alternativeEnterJournal.Move(15, 35);

                eventForm.PlaceItems(1, false, 1, 5, alternativeEnterJournal, chartOfAccount);

                // The series box starts 5 below the chart-of-accounts box, and the series combo is
                // indented under it.
                journalSeries.PlaceBelow(chartOfAccount, 5);

                eventForm.PlaceItems(1, false, 1, 20, journalSeries);

                defaultSeries.PlaceBelow(journalSeries);
                defaultSeries.Move(20, 0);

                #endregion

                #region Banking

                // Banking pane: each payment box gets a tab combo under it, and the account label
                // and edit text to the right of that combo.
                paymentMeansCfgIn.Move(15, 35);

                eventForm.PlaceItems(1, false, 1, 20, paymentMeansCfgIn, paymentMeansCfgOut);

                defaultIncomingPaymentTab.PlaceBelow(paymentMeansCfgIn);
                defaultIncomingPaymentTab.Move(20, 0);

                accountIn.PlaceRightTo(defaultIncomingPaymentTab, 5);
                bankAccountIn.PlaceRightTo(accountIn);

                defaultOutgoingPaymentTab.PlaceBelow(paymentMeansCfgOut);
                defaultOutgoingPaymentTab.Move(20, 0);

                accountOut.PlaceRightTo(defaultOutgoingPaymentTab, 5);
                bankAccountOut.PlaceRightTo(accountOut);
                // The transfer-sum boxes sit right of the account edit texts.
                autoSumHours.PlaceRightTo(bankAccountIn);
                autoSumCash.PlaceRightTo(bankAccountOut);
                // The bank start-in-name box goes 20 below the outgoing payment box.
                startIndNameBank.PlaceBelow(paymentMeansCfgOut, 20);

                accountIn.LinkTo(bankAccountIn);
                // LinkToLinkButton ties each account edit text to the linked button created above.
                bankAccountIn.LinkToLinkButton(kontoIn);
                accountOut.LinkTo(bankAccountOut);
                bankAccountOut.LinkToLinkButton(kontoOut);


                #endregion

                #region Human Resources

                hideFromListEmployee.Move(15, 35);
                // Human Resources holds a single box.
                eventForm.PlaceItems(1, false, hideFromListEmployee);

                #endregion

                #region Usability

                useQueryEnhancer.Move(15, 35);
                // The three labels come last in the list, and their combos are placed right of
                // them below.
                eventForm.PlaceItems(1, false, 1, 5, useQueryEnhancer, advancedNotes, blockUndo, arrowNavigation, useEnhancedLicensing, showNumberOfAttachments, disableDocumentAddressFields, useHelpInformation, mainMenuFolder, formSettingFolder, closePreviousActivityOption);

                defaultMainMenuFolder.PlaceRightTo(mainMenuFolder);
                defaultFormSetting.PlaceRightTo(formSettingFolder);
                closePreviousActivity.PlaceRightTo(closePreviousActivityOption);

                mainMenuFolder.LinkTo(defaultMainMenuFolder);
                formSettingFolder.LinkTo(defaultFormSetting);
                closePreviousActivityOption.LinkTo(closePreviousActivity);

                // The follow-up box sits right of the close-previous-activity combo.
                keepFollowupActivityWindow.PlaceRightTo(closePreviousActivity, 5);

                // Moving the box off screen, rather than leaving it out, keeps its id and binding
                // on the form.
                if (!SboVersion.IsEnhancedLicenseAdministrationSupported())
                {
                    useEnhancedLicensing.MoveOffScreen();
                }

                #endregion

                #region User Defined Windows

                // Import is placed by Export's id, so Export must be added before PlaceLeftTo
                // runs.
                B1Button buttonImport = eventForm.Buttons.Add(Button.Import, SboTranslation.Import);
                eventForm.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);

                buttonImport.PlaceLeftTo(Button.Export);

                // Help buttons are added next to the journal template and the two open-entries
                // check boxes.
                eventForm.Buttons.AddHelpButtonToPane(Panelevels.Documents, EditText.JournalRemarkTemplate, false);
                eventForm.Buttons.AddHelpButtonToPane(Panelevels.BusinessPartners, Checkbox.BpShowOpenReleatedEntries, false);
                eventForm.Buttons.AddHelpButtonToPane(Panelevels.Items, Checkbox.ItemShowOpenReleatedEntries, false);
                #endregion

                #region Service Layer corrections

                // When Addon.IsHanaConnection is true, both automatic numbering boxes and their
                // advanced buttons are moved off screen. They stay on the form with their
                // bindings.
                if (Addon.IsHanaConnection)
                {
                    autoArtikelCodes.MoveOffScreen();
                    buttonAutoBpCodeAdvanced.MoveOffScreen();
                    autoBpCodes.MoveOffScreen();
                    buttonAutoItemCodeAdvanced.MoveOffScreen();
                }

                #endregion

                #endregion

                // The grid is anchored at 15,35 like the first control of every other pane.
                grid.Move(15, 35);

                eventForm.AddSupportForHebrewLanguage();
                // Stores the finished design so GetFromXml finds it next time. This runs only on
                // the build path.
                eventForm.SaveToXML();
            }

            return eventForm;
        }

        /// <summary>
        /// Freezes the form while it loads, and the finally block unfreezes it even if loading
        /// throws. startingPanelevel must be a Panelevels value because it selects a folder by id;
        /// the default opens Business Partners.
        /// </summary>
        internal static void OpenForm(int startingPanelevel = Panelevels.BusinessPartners)
        {
            B1Form eventForm = DesignForm();
            try
            {
                eventForm.Freeze();
                // Puts environment information into the form title.
                eventForm.AddEnviromentInformationToTitle();

                B1DBDatasource configuration = eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"];
                // Loads the configuration row whose Code is Setup. After this query, every bound
                // control shows that row's fields.
                configuration.Query(new B1Conditions("Code", "Setup"));

                // These are the raw codes stored in the table. The fields shown on screen get a
                // converted copy.
                string accountIn = configuration.GetValueAsString("U_BOY_BACT");
                string accountOut = configuration.GetValueAsString("U_BOY_OACT");

                // Each stored code goes through GetAccountSegmentsByCode with true, and the result
                // is what the account edit text shows.
                eventForm.UserDatasources[Userdatasource.BankAccountIn].ValueAsString = AccountSegmentationController.GetAccountSegmentsByCode(accountIn, true);
                eventForm.UserDatasources[Userdatasource.BankAccountOut].ValueAsString = AccountSegmentationController.GetAccountSegmentsByCode(accountOut, true);

                #region Series

                // A blank entry keyed -1 is put in front of the real series, so the user can
                // choose no series. series is passed by ref, which lets the helper replace the
                // dictionary.
                Dictionary<string, string> series = ValidValuesHelper.Common.JournalEntrySeries;
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", string.Empty), ref series);

                // Values are set here rather than in DesignForm, so they are not part of the
                // stored XML design.
                B1ComboBox journalSeries = eventForm.ComboBoxes[Combobox.JournalSeries];
                journalSeries.ExpandType = BoExpandType.et_ValueDescription;
                journalSeries.SetValidValues(series);

                #endregion

                #region Misc

                // Set on every open, together with the values that are only known at open time.
                eventForm.ComboBoxes[Combobox.MandatoryBillType].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[Combobox.MandatoryContactPerson].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[Combobox.MandatoryShipType].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[Combobox.DefaultFormSettingFolder].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[Combobox.DefaultMainMenuFolder].ExpandType = BoExpandType.et_ValueDescription;
                eventForm.ComboBoxes[Combobox.ClosePreviousActivityOption].ExpandType = BoExpandType.et_ValueDescription;

                #endregion

                #region PaymentType

                #region In

                B1ComboBox paymentTypeIn = eventForm.ComboBoxes[Combobox.DefaultPaymentTabIn];


                // The extra value is added after DesignForm, so it is not part of the stored
                // design and is checked on each open against the current database localization.
                if (Addon.CurrentDatabaseLocalization == "BR")
                {
                    paymentTypeIn.ValidValues.Add("113", SboTranslation.BillOfExchange);
                }

                paymentTypeIn.ExpandType = BoExpandType.et_ValueDescription;

                #endregion

                #region Out

                B1ComboBox paymentTypeOut = eventForm.ComboBoxes[Combobox.DefaultPaymentTabOut];

                if (Addon.CurrentDatabaseLocalization == "BR")
                {
                    paymentTypeOut.ValidValues.Add("113", SboTranslation.BillOfExchange);
                }

                paymentTypeOut.ExpandType = BoExpandType.et_ValueDescription;

                #endregion

                #endregion

                // PopulateUserDefinedWindows creates one row per user table with default values.
                // PopulateUserDefinedWindowsPermissions must run after it because it only edits
                // rows whose Title already exists.
                PopulateUserDefinedWindows(eventForm);
                PopulateUserDefinedWindowsPermissions(eventForm);

                eventForm.Update();

                // Clicking the folder selects the starting tab. The default 1 builds BOY_13_1.
                eventForm.Folders[Folders.FolderPrefix + "_" + startingPanelevel].Click();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }


        /// <summary>
        /// Takes the AcctCode of the first selected row; when it is empty, nothing changes. The raw
        /// code goes into U_BOY_OACT, and the formatted copy goes into the display datasource. In
        /// OK mode the form is switched to Update so the standard button's handler, which needs
        /// update mode, will save the change.
        /// </summary>
        private static void SetConfigurationAccountOutValue(B1ItemEvent pVal, B1Form eventForm)
        {
            string value = pVal.SelectedObjects.GetValueAsString("AcctCode", 0);
            if (value != string.Empty)
            {
                eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].SetValue("U_BOY_OACT", value);
                
                // Update user datasources
                eventForm.UserDatasources[Userdatasource.BankAccountOut].ValueAsString = AccountSegmentationController.GetAccountSegmentsByCode(value, true);

                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
        }

        /// <summary>
        /// Same steps as SetConfigurationAccountOutValue, but for the incoming account: U_BOY_BACT
        /// and the BankAccountIn datasource.
        /// </summary>
        private static void SetConfigurationAccountInValue(B1ItemEvent pVal, B1Form eventForm)
        {
            string value = pVal.SelectedObjects.GetValueAsString("AcctCode", 0);
            if (value != string.Empty)
            {
                eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"].SetValue("U_BOY_BACT", value);

                // Update user datasources
                eventForm.UserDatasources[Userdatasource.BankAccountIn].ValueAsString = AccountSegmentationController.GetAccountSegmentsByCode(value, true);

                if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    eventForm.SwitchToUpdate();
                }
            }
        }

        /// <summary>
        /// Builds a Config from the current bound record and checks both default accounts. A code
        /// that is set but not found by ChartOfAccounts.Exist clears BubbleEvent and skips the
        /// save. Both checks always run, so both errors can show, followed by the general error. An
        /// account left blank skips its check.
        /// </summary>
        private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            var configuration = B1DBDatasource.ObjectGenerator<Config>.GetCurrentRecord(eventForm.DBDatasources["@BOY_TOOLBOX_CONFIG"]);
            bool updateCfg = true;

            if (configuration.Banking.PaymentMeansInDefaultAccount != string.Empty && !ChartOfAccounts.Exist(configuration.Banking.PaymentMeansInDefaultAccount))
            {
                Notification.StatusbarError(LRF.GlAccountDefinedForIncomingPaymentTransfersWasNotFound);

                pVal.BubbleEvent = false;
                updateCfg = false;
            }

            if (configuration.Banking.PaymentMeansOutDefaultAccount != string.Empty && !ChartOfAccounts.Exist(configuration.Banking.PaymentMeansOutDefaultAccount))
            {
                Notification.StatusbarError(LRF.GlAccountDefinedForOutgoingPaymentCashWasNotFound);

                pVal.BubbleEvent = false;
                updateCfg = false;
            }

            if (updateCfg)
            {
                ConfigurationController.UpdateConfiguration(configuration);
            }
            else
            {
                // %s is replaced by the form type; for example, the message names
                // BOY_TOOLBOX_CONFIG.
                Notification.StatusbarError(LRF.ErrorDuringUpdateOfConfiguration.Replace("%s", FormType));
            }
        }

        /// <summary>
        /// Sets captions, editability and combo values on the grid after its table is filled. Title
        /// and Description become read-only, while Include, Users and UserSettings stay editable.
        /// The try/finally makes sure UnFreeze runs even if a column lookup throws.
        /// </summary>
        private static void FormatGridUserDefinedWindows(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                B1Grid grid = eventForm.Grids[Grid.UserDefined];

                grid.CheckBoxColumns[DataTable.UserDefined.Column.Include].TitleObject.Caption = LRF.Restrict;

                B1GridColumnEditText title = grid.EditTextColumns[DataTable.UserDefined.Column.Title];
                title.TitleObject.Caption = LRF.Title;
                title.Editable = false;

                B1GridColumnEditText description = grid.EditTextColumns[DataTable.UserDefined.Column.Description];
                description.TitleObject.Caption = LRF.Description;
                description.Editable = false;

                grid.EditTextColumns[DataTable.UserDefined.Column.Users].TitleObject.Caption = LRF.Users;

                B1GridColumnComboBox userSettings = grid.ComboBoxColumns[DataTable.UserDefined.Column.UserSettings];
                userSettings.TitleObject.Caption = LRF.UserSettings;
                // The combo shows the description, so users see Include users or Exclude users and
                // not 0 or 1.
                userSettings.DisplayType = BoComboDisplayType.cdt_Description;
                Dictionary<string, string> cbValues = new Dictionary<string, string>
                                                          {
                                                              {"0", LRF.IncludeUsers},
                                                              {"1", LRF.ExcludeUsers}
                                                          };
                userSettings.SetValidValues(cbValues);

                // Columns are resized after every caption is set, so the widths fit the final
                // titles.
                grid.AutoResizeColumns();
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Adds all rows in one call from the dictionary count, then fills them in dictionary order
        /// using rowCount as the row index. Each row starts unticked (N), with no users and setting
        /// 1, which FormatGridUserDefinedWindows labels Exclude users. Formatting runs last, after
        /// the values exist.
        /// </summary>
        private static void PopulateUserDefinedWindows(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.UserDefined.Uid];

            Dictionary<string, string> userDefinedWindows = ValidValuesHelper.Common.UserTablesWithoutUdoTables;
            dataTable.Rows.Add(userDefinedWindows.Count);

            int rowCount = 0;
            foreach (KeyValuePair<string, string> window in userDefinedWindows)
            {
                dataTable.SetValue(DataTable.UserDefined.Column.Include, rowCount, "N");
                dataTable.SetValue(DataTable.UserDefined.Column.Title, rowCount, window.Key);
                dataTable.SetValue(DataTable.UserDefined.Column.Description, rowCount, window.Value);
                dataTable.SetValue(DataTable.UserDefined.Column.Users, rowCount, string.Empty);
                dataTable.SetValue(DataTable.UserDefined.Column.UserSettings, rowCount, "1");
                rowCount++;
            }

            FormatGridUserDefinedWindows(eventForm);
        }


        /// <summary>
        /// Collects only the ticked rows (Include is Y); unticked rows are left out of the list
        /// sent to UpdateUserDefinedWindowsPermissions. UserSettings is read as an integer and cast
        /// to UserSetting, so 0 and 1 map by enum value. UserDefinedWindowsPermissionControllerEx
        /// is called after the update.
        /// </summary>
        private static void SaveUserDefinedWindowSettings(B1Form eventForm)
        {
            List<ConfigUserDefinedWindows> changeList = new List<ConfigUserDefinedWindows>();

            B1DataTable dataTable = eventForm.DataTables[DataTable.UserDefined.Uid];
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                if (dataTable.GetValueAsString(DataTable.UserDefined.Column.Include, i) == "Y")
                {
                    string title = dataTable.GetValueAsString(DataTable.UserDefined.Column.Title, i);
                    string users = dataTable.GetValueAsString(DataTable.UserDefined.Column.Users, i);
                    UserSetting userSetting = (UserSetting) dataTable.GetValueAsInteger(DataTable.UserDefined.Column.UserSettings, i);
                    changeList.Add(new ConfigUserDefinedWindows(title, users, userSetting));
                }
            }

            UserDefinedWindowController.UpdateUserDefinedWindowsPermissions(changeList);
            UserDefinedWindowController.UserDefinedWindowsPermissionControllerEx();
        }

        /// <summary>
        /// For each stored permission, every row with an equal title is ticked and gets that
        /// permission's users and setting. A permission whose title has no row is ignored. The work
        /// is rows times permissions comparisons, and rows without a permission keep
        /// PopulateUserDefinedWindows' defaults.
        /// </summary>
        private static void PopulateUserDefinedWindowsPermissions(B1Form eventForm)
        {
            B1DataTable dataTable = eventForm.DataTables[DataTable.UserDefined.Uid];

            List<ConfigUserDefinedWindows> list = UserDefinedWindowController.GetPermissions();
            foreach (ConfigUserDefinedWindows value in list)
            {
                for (int i = 0; i < dataTable.Rows.Count; i++)
                {
                    if (dataTable.GetValueAsString(DataTable.UserDefined.Column.Title, i) == value.Title)
                    {
                        dataTable.SetValue(DataTable.UserDefined.Column.Include, i, "Y");
                        dataTable.SetValue(DataTable.UserDefined.Column.Users, i, value.Users);
                        dataTable.SetValue(DataTable.UserDefined.Column.UserSettings, i, value.UserSetting);
                    }
                }
            }
        }

        #region Help

        /// <summary>
        /// The base method runs first. The switch then sets TopicId for each of the eight
        /// Panelevels values, so any other PaneLevel keeps whatever the base set.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            #region Base Form Actions
            base.ShowHelp(eventForm, e);
            #endregion

            switch (eventForm.PaneLevel)
            {
                #region Business Partner

                case Panelevels.BusinessPartners:
                    e.TopicId = "ToolboxBusinessPartnersTab";
                    break;

                #endregion

                #region Banking

                case Panelevels.Banking:
                    e.TopicId = "ToolboxBankingTab";
                    break;

                #endregion

                #region Documents

                case Panelevels.Documents:
                    e.TopicId = "ToolboxDocumentsTab";
                    break;

                #endregion

                #region Financials

                case Panelevels.Finacials:
                    e.TopicId = "ToolboxFinancialsTab";
                    break;

                #endregion

                #region Human ressources

                case Panelevels.HumanRessources:
                    e.TopicId = "ToolboxHumanResourcesTab";
                    break;

                #endregion

                #region Items

                case Panelevels.Items:
                    e.TopicId = "ToolboxItemMasterDataTab";
                    break;

                #endregion

                #region Usability

                case Panelevels.Usablity:
                    e.TopicId = "ToolboxUsabilityTab";
                    break;

                #endregion

                #region User Defined Windows

                case Panelevels.UserDefinedWindows:
                    e.TopicId = "ToolboxUserDefinedWindows";
                    break;

                #endregion
            }
        }

        #endregion
    }
}
