/*
 * Drives an SAP Business One add-on form that edits report configurations: a header with
 * description, category, type, number and flags, plus a matrix whose rows each name a Crystal
 * report definition and one action code per output kind. DesignForm builds the layout in code only
 * when B1Form.GetFromXml returns nothing and then saves it as XML; OpenForm loads that form, fills
 * the category values and sets which items are enabled in each form mode. EventMenu and EventItem
 * route menu and item events, and EventFormData validates before add or update and refreshes the
 * cached configurations and event filter after a successful add, update or delete. The type
 * combo's valid values depend on the chosen category, so GetTypesFromCategory runs again whenever
 * the category changes or data loads. HandleCustomCategory then shows either the report selection
 * button or the mass delivery link, depending on whether the category is "CUSTOM".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Print.Control;
using B1Print.Control.ImportExport;
using B1Print.IXVONIX;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using UniversalFunctions.Control;
using UniversalFunctions.Model;
using PrintTranslation = B1Print.IXVONIX.Translation;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1Print.View
{
	/// <summary>
	/// Form adapter for report configurations. All handlers filter on FormType before acting, so
	/// events from other forms pass through after the base handlers and the shared helpers have
	/// run.
	/// </summary>
	public class ReportConfigurationForm : ModuleFormAdapter
	{
	    #region Struct - Button, CheckBox, ChooseFromList, ComboBox, EditText, LinkedButton, Matrix, StaticText
	    /// <summary>
	    /// Item UIDs of the form's buttons; DesignForm creates them and EventItem dispatches on
	    /// them through IsItemPressed.
	    /// </summary>
	    public struct Button
	    {
	        public const string AddReport = "BOY_17";
	        public const string RemoveReport = "BOY_18";
	        public const string Export = "BOY_19";
	        public const string Import = "BOY_20";
	        public const string ReportSelection = "BOY_22";
	        public const string SetAsDefault = "BOY_34";
	    }

	    private struct CheckBox
	    {
	        public const string Active = "BOY_23";
	        public const string Default = "BOY_24";
	        public const string ShowOnRightClick = "BOY_37";
	    }

	    /// <summary>
	    /// UIDs of the choose-from-list objects registered in DesignForm: the Crystal one reads
	    /// from BOY_85_REPORTDEF and every action one reads from BOY_85_REPORTACTION.
	    /// </summary>
	    private struct ChooseFromList
	    {
            public const string CrystalReportDefinition = "BOY_10";
	        public const string PrintAction = "BOY_11";
	        public const string PrintPreviewAction = "BOY_12";
	        public const string AddAction = "BOY_13";
	        public const string EmailAction = "BOY_14";
	        public const string PdfAction = "BOY_15";
            public const string WordAction = "BOY_34";
            public const string ExcelAction = "BOY_35";
            public const string DocumentPrintingAction = "BOY_16";
            public const string SmsAction = "BOY_41";
            public const string FaxAction = "BOY_42";
        }

	    /// <summary>
	    /// Header combo UIDs: Category is bound to U_BOY_CATEGORY and Type to U_BOY_TYPE, and
	    /// Type's valid values are rebuilt from the current category.
	    /// </summary>
	    public struct ComboBox
	    {
	        public const string Category = "BOY_8";
            public const string Type = "BOY_9";
	    }

	    /// <summary>
	    /// Header edit text UIDs: Number is bound to DocNum and is also the form's BrowseBy item;
	    /// Description is bound to U_BOY_DESC.
	    /// </summary>
	    public struct EditText
	    {
	        public const string Description = "BOY_6";
            public const string Number = "BOY_7";
	    }

	    /// <summary>
	    /// Linked button attached to the type combo; HandleCustomCategory shows it only for the
	    /// "CUSTOM" category.
	    /// </summary>
	    private struct LinkedButton
	    {
	        public const string MassDelivery = "BOY_38";
	    }

	    public struct Matrix
	    {
            public struct ReportsToUse
            {
                public const string Uid = "BOY_25";

                public struct Columns
                {
                    /// <summary>
                    /// Row number column bound to VisOrder; EventItem stops users from selecting
                    /// this column.
                    /// </summary>
                    public const string Hash = "BOY_26";
                    public const string CrystalReportDefinition = "BOY_27";
                    public const string PrintAction = "BOY_28";
                    public const string PrintPreviewAction = "BOY_29";
                    public const string AddAction = "BOY_30";
                    public const string EmailAction = "BOY_31";
                    public const string PdfAction = "BOY_32";
                    public const string DocumentPrintingAction = "BOY_33";
                    public const string WordAction = "BOY_35";
                    public const string ExcelAction = "BOY_36";
                    public const string SmsAction = "BOY_39";
                    public const string FaxAction = "BOY_40";
                }
            }
	    }

	    /// <summary>
	    /// UIDs of the labels placed in front of the header fields.
	    /// </summary>
	    private struct StaticText
	    {
            public const string Category = "BOY_1";
            public const string Type = "BOY_2";
	        public const string Description = "BOY_3";
            public const string Number = "BOY_4";
	    }
	    #endregion

        /// <summary>
        /// Form type used as DefinedFormType, as the XML layout name and as the TypeEx filter in
        /// every handler.
        /// </summary>
        public const string FormType = "BOY_85_REP_CONFIG";

        /// <summary>
        /// Registers the adapter for FormType so the base class can link events to this form type.
        /// </summary>
        public ReportConfigurationForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Handles menu events. Every branch except the opening menu first checks that the active
        /// form is of this type, and most act only before or only after the action, as the
        /// conditions show.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            // Runs for every menu event, before any form type or menu UID check below.
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Description);

            switch (pVal.MenuUID)
            {
                // The add-on's own menu entry opens the form in the before-action phase and does
                // not check the active form type.
                case "BOY_85_REPORT_CONFIG" :
                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
                // A new record starts with one blank report line and the description focused;
                // Duplicate is disabled because there is nothing saved to copy yet.
                case MenuUid.AddNew :
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_ADD_MODE)
                    {
                        eventForm.EditTexts[EditText.Description].Focus();
                        eventForm.EnableMenu(MenuUid.Duplicate,false);
                        AddLineWhenInAddMode(eventForm);
                    }
                    break;
                // In find mode the type values are cleared, since they belong to whichever
                // category was shown before.
                case MenuUid.Find :
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_FIND_MODE)
                    {
                        eventForm.ComboBoxes[ComboBox.Type].Clear();
                        eventForm.EnableMenu(MenuUid.Duplicate,false);
                    }
                    break;
                // Guards the removal of the shown configuration. Three checks run in order, each
                // only while BubbleEvent is still true: use by a schedule, any open report
                // selection form, then user confirmation together with use in a macro. Setting
                // BubbleEvent to false cancels the menu action.
                case "1283" :
                    if (eventForm.TypeEx == FormType && pVal.BeforeAction)
                    {
                        // Schedules store the configuration as a string, so the number is compared
                        // in its datasource string form.
                        Model.CompanySchedule schedule = CompanyScheduleController.GetSchedules().FirstOrDefault(x => x.ReportConfiguration == eventForm.EditTexts[EditText.Number].GetDataSourceValueAsString());
                        // Checking BubbleEvent first leaves any earlier veto in place and stops
                        // later checks from showing a second message.
                        if (pVal.BubbleEvent && schedule != null)
                        {
                            Notification.MessageBox(string.Format(Translation.ThisConfigurationIsUsedByAScheduleWithTheName0TheConfigurationCannotBeDeletedUntilItIsNoLongerInUse, schedule.Name));
                            pVal.BubbleEvent = false;
                        }
                        // Any open form of type BOY_85_REP_SEL blocks removal, no matter which
                        // configuration it shows.
                        if (pVal.BubbleEvent && B1Form.GetFormsOfType("BOY_85_REP_SEL").Length == 0)
                        {
                            if (Notification.Prompt(Translation.AreYouSureYouWishToRemoveTheSelectedConfiguration + " - " + Translation.ThisWillAlsoRemoveAnyLayoutSelections))
                            {
                                Dictionary<string, Configuration> configurations = ConfigurationController.GetConfigurationsOfType(UniversalFunctions.UniversalFunctionTypes.Macro);
                                int reportConfigNum = eventForm.EditTexts[EditText.Number].ValueAsInteger;
                                // For configuration 12 the pattern is "B1P&D(12|". The trailing
                                // "|" keeps it from matching a macro for configuration 123, whose
                                // text holds "B1P&D(123|".
                                string macroCommand = "B1P&D(" + reportConfigNum + "|";
                                Configuration configuration = configurations.Values.FirstOrDefault(x => x.Macro.Macro.Contains(macroCommand));
                                if (configuration == null)
                                {
                                    // Layout selections of this configuration are removed here, in
                                    // the before-action phase, once the user has confirmed and no
                                    // macro refers to it.
                                    ReportSelectionController.RemoveSelectionsForReportConfiguration(reportConfigNum);
                                }
                                else
                                {
                                    // The status message names the code of the first macro
                                    // configuration found to contain the pattern.
                                    Notification.StatusbarError(Translation.CouldNotDeleteReportConfigurationAsItIsUsedByUniversalFunction, configuration.Code);
                                    pVal.BubbleEvent = false;
                                }
                            }
                            else
                            {
                                // User declined the confirmation prompt, so the removal is
                                // cancelled.
                                pVal.BubbleEvent = false;
                            }
                        }
                        else if (pVal.BubbleEvent)
                        {
                            // There are forms of type report selection, which means that the form cannot be deleted
                            pVal.BubbleEvent = false;
                            // Shown only when no earlier check in this branch has already
                            // cancelled the event.
                            Notification.MessageBox(Translation.YouCannotRemoveReportConfigWhileASelectionIsOpen);
                        }

                    }
                    break;
                // After a duplicate, the controller copies the lines and type into the form. The
                // copy then gets the next auto number, Duplicate is disabled again, and the
                // custom-category controls are refreshed from the copied category.
                case MenuUid.Duplicate :
                    if (eventForm.TypeEx == FormType && !pVal.BeforeAction)
                    {
                        ReportConfigurationImportExportController manager = new ReportConfigurationImportExportController();
                        manager.Duplicate(eventForm, Matrix.ReportsToUse.Uid, ComboBox.Type);
                        eventForm.EnableMenu(MenuUid.Duplicate, false);
                        eventForm.SetNextAutoNumber();
                        HandleCustomCategory(eventForm);
                    }
                    break;
            }
        }

        private static void AddLineWhenInAddMode(B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.ReportsToUse.Uid];
            matrix.Data.Add(false, eventForm.DBDatasources["@BOY_85_REP_CONFIGL"],true,true);
        }

	    /// <summary>
	    /// Handles item events. The base handler and the two shared helpers run for every form
	    /// type, and the rest only for this form. The else-if chain acts on at most one branch per
	    /// event, so the order of the checks matters.
	    /// </summary>
	    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
	    {
	        base.EventItem(pVal, eventForm);
            // Keeps the row number column from being selected.
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.Hash);
	        // SetupValidValues and LogInstanceOpenAdditionalActions are passed as callbacks for
	        // when the form is opened through the log instance for this form type.
	        pVal.SetupLogInstanceOpen(FormType, "BOY_85_REPORTCONFIG", eventForm, SetupValidValues, LogInstanceOpenAdditionalActions);

            if (pVal.FormTypeEx != FormType) return;

	        // Item "1" is the form's main OK/Add/Update button. In add or update mode its
	        // before-action validates, and a false result cancels the save.
	        if (pVal.IsItemPressed("1", EventState.BeforeAction))
	        {
                if (pVal.IsFormModeAdd || pVal.IsFormModeUpdate)
	            {
                    pVal.BubbleEvent = ValidateForm(eventForm);
	                // The default flag is pushed to the other configurations only once validation
	                // has passed. Returning here skips every later branch for this event.
	                if (pVal.BubbleEvent && eventForm.CheckBoxes[CheckBox.Default].GetDataSourceValueAsString() == "Y")
	                {
	                    UpdateDefaultOnConfigurations(pVal, eventForm);
	                }
	                return;
	            }
	        }
	        // After a successful add the form is still in add mode, so a blank line and the next
	        // number are prepared for the next record.
	        if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.AfterActionSuccess))
	        {
	            AddLineWhenInAddMode(eventForm);
                eventForm.SetNextAutoNumber(EditText.Description);
	        }
            else if (pVal.IsItemPressed(Button.AddReport))
	        {
                AddLine(pVal, eventForm);
	        }
	        else if (pVal.IsItemPressed(Button.Export))
	        {
                Export(eventForm);
	        }
	        else if (pVal.IsItemPressed(Button.Import))
	        {
                Import(eventForm);
	        }
            else if (pVal.IsItemPressed(Button.RemoveReport))
	        {
                RemoveLine(pVal, eventForm);
	        }
	        else if (pVal.IsItemPressed(Button.SetAsDefault))
	        {
                MarkConfigurationAsDefault(eventForm);
	        }
            else if (pVal.IsItemPressed(Button.ReportSelection))
            {
                ReportSelectionForm.OpenForm(null);
            }
	        else if (pVal.IsComboSelect(ComboBox.Category))
	        {
                // Both when setting data in any mode and when user selects from combo in edit (not in add)
                GetTypesFromCategory(eventForm);
                // Read after GetTypesFromCategory has reloaded the values, so Count and index 0
                // refer to the new category's types.
                B1ComboBox typeCombo = eventForm.ComboBoxes[ComboBox.Type];
                if (eventForm.Mode == BoFormMode.fm_ADD_MODE)
	            {
	                // User selects a category in add mode, select first type in this category
	                if (typeCombo.ValidValues.Count > 0)
	                {
                        // Index 0 is the first type returned for the category; with no types the
                        // combo is left empty.
                        typeCombo.SelectByIndex(0);
	                }
	            }
	            else
	            {
                    // User selects a category in edit mode
                    // Make sure type is cleared if this is the custom category to easy combo box handling
                    HandleCustomCategory(eventForm);
                    // Clearing the type after HandleCustomCategory means a category change in edit
                    // mode never keeps a type that belongs to the old category.
                    typeCombo.SetDatasourceValue(string.Empty);
	            }
	        }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.AddAction, ChooseFromList.AddAction))
	        {
	            // Each choose-from-list branch below writes the chosen row's "Code" into the cell
	            // that opened the list. The branches differ only in the column and list UID pair
	            // they match.
	            SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
	        }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.CrystalReportDefinition, ChooseFromList.CrystalReportDefinition))
            {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.DocumentPrintingAction, ChooseFromList.DocumentPrintingAction))
	        {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.EmailAction, ChooseFromList.EmailAction))
	        {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.PdfAction, ChooseFromList.PdfAction))
	        {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.PrintAction, ChooseFromList.PrintAction))
	        {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.PrintPreviewAction, ChooseFromList.PrintPreviewAction))
	        {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.WordAction, ChooseFromList.WordAction))
            {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.ExcelAction, ChooseFromList.ExcelAction))
            {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.SmsAction, ChooseFromList.SmsAction))
            {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsChooseFromList(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.FaxAction, ChooseFromList.FaxAction))
            {
                SetColumnChooseFromList(pVal, eventForm, pVal.SelectedObjects.GetValueAsString("Code"));
            }
            else if (pVal.IsColumnLinkedButtonPressed(Matrix.ReportsToUse.Uid, Matrix.ReportsToUse.Columns.CrystalReportDefinition))
            {
                // The Crystal column's link opens the report definition named by that cell's
                // value.
                new ReportDefinitionForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
            }
            else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_MATRIX_LINK_PRESSED && pVal.ItemUID == Matrix.ReportsToUse.Uid
                && (pVal.ColUID == Matrix.ReportsToUse.Columns.AddAction || pVal.ColUID == Matrix.ReportsToUse.Columns.DocumentPrintingAction
                || pVal.ColUID == Matrix.ReportsToUse.Columns.EmailAction || pVal.ColUID == Matrix.ReportsToUse.Columns.PdfAction
                || pVal.ColUID == Matrix.ReportsToUse.Columns.PrintAction || pVal.ColUID == Matrix.ReportsToUse.Columns.PrintPreviewAction
                || pVal.ColUID == Matrix.ReportsToUse.Columns.WordAction || pVal.ColUID == Matrix.ReportsToUse.Columns.ExcelAction
                || pVal.ColUID == Matrix.ReportsToUse.Columns.SmsAction || pVal.ColUID == Matrix.ReportsToUse.Columns.FaxAction))
	        {
	            // A link in any action column opens the report action named by that cell's value,
	            // in the before-action phase.
	            ReportActionForm.OpenForm(eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsString(pVal.Row));
	        }
            // These are used to handle the fact that when choose from list is opened by going to column cell and pressing F4 the form being 
            // opened is some B1 native dialog. When opening by clicking normal form UID is the source form type and so ChooseFromList can 
            // be used instead but here choose from list is the native form and uid required is related to the column
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.CrystalReportDefinition && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
                && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.CrystalReportDefinition)
            {
                // Records the form, matrix, column and row the list was opened from in a static
                // slot of HandleNewButtonOnChooseFromListFormController, which holds one target at
                // a time.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
            }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.AddAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
                && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.AddAction)
	        {
                // Same target record as for the Crystal column, here for the add action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
	        }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.DocumentPrintingAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
                && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.DocumentPrintingAction)
	        {
                // Same target record, for the document printing action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
	        }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.EmailAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
                && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.EmailAction)
	        {
                // Same target record, for the email action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
	        }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.PdfAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
                && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.PdfAction)
	        {
                // Same target record, for the PDF action column.
                HandleNewButtonOnChooseFromListFormController.TargetData=new TargetData(eventForm.UniqueID,pVal.ItemUID,pVal.ColUID,pVal.Row);
	        }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.PrintAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
                && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.PrintAction)
	        {
                // Same target record, for the print action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
	        }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.PrintPreviewAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
                && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.PrintPreviewAction)
	        {
                // Same target record, for the print preview action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
	        }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.WordAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
               && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.WordAction)
            {
                // Same target record, for the Word action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
            }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.ExcelAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
               && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.ExcelAction)
            {
                // Same target record, for the Excel action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
            }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.SmsAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
               && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.SmsAction)
            {
                // Same target record, for the SMS action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
            }
            else if (pVal.BeforeAction && pVal.ChooseFromListUID == ChooseFromList.FaxAction && pVal.EventType == BoEventTypes.et_CHOOSE_FROM_LIST
               && pVal.ItemUID == Matrix.ReportsToUse.Uid && pVal.ColUID == Matrix.ReportsToUse.Columns.FaxAction)
            {
                // Same target record, for the fax action column.
                HandleNewButtonOnChooseFromListFormController.TargetData = new TargetData(eventForm.UniqueID, pVal.ItemUID, pVal.ColUID, pVal.Row);
            }
            else if (pVal.IsItemPressed(LinkedButton.MassDelivery))
            {
                // Reached only when no earlier branch matched this event.
                OpenMassDelivery(eventForm);
            }
	    }

	    /// <summary>
	    /// Callback for log instance opens: rebuilds the type values for the loaded category and
	    /// then sets the custom-category controls.
	    /// </summary>
	    private void LogInstanceOpenAdditionalActions(B1Form eventForm, LogInstanceOpenEventArgs e)
	    {
            GetTypesFromCategory(eventForm);
            HandleCustomCategory(eventForm);
	    }

	    /// <summary>
	    /// Only acts for the "CUSTOM" category, where the type value is passed as the mass delivery
	    /// configuration to open; for other categories the click does nothing.
	    /// </summary>
	    private static void OpenMassDelivery(B1Form eventForm)
	    {
            if (eventForm.ComboBoxes[ComboBox.Category].GetDataSourceValueAsString() == "CUSTOM")
            {
                MassDeliveryConfigurationForm.OpenForm(eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsString());
            }
	    }

        /// <summary>
        /// Passes the configuration number, its type and whether the form is updating an existing
        /// record, so the controller can mark this configuration as the default.
        /// </summary>
        private static void UpdateDefaultOnConfigurations(B1ItemEvent pVal, B1Form eventForm)
        {
            string type = eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsString();
            ReportConfigurationController.SetConfigurationAsDefault(eventForm.EditTexts[EditText.Number].GetDataSourceValueAsInteger(),type,pVal.IsFormModeUpdate);
        }

        /// <summary>
        /// Sets the default flag and saves at once: OK mode is first switched to update mode so the
        /// Update call has changes to write.
        /// </summary>
        private static void MarkConfigurationAsDefault(B1Form eventForm)
        {
            eventForm.CheckBoxes[CheckBox.Default].SetDatasourceValue(true);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
            eventForm.Update();
        }

        /// <summary>
        /// Collects every missing item into one status bar message and returns false if any was
        /// found. For example, an empty category and an empty matrix give "[category label] [at
        /// least one report label]" after the "missing data" prefix.
        /// </summary>
        private static bool ValidateForm(B1Form eventForm)
        {
            bool result = true;
            System.Text.StringBuilder resultSb = new System.Text.StringBuilder();

            string category = eventForm.ComboBoxes[ComboBox.Category].GetDataSourceValueAsString();
            // Values are read from the datasources, so a value only typed into a control but not
            // yet in the datasource counts as empty.
            if (category == string.Empty)
            {
                resultSb.AppendFormat("[{0}] ", SboTranslation.Category);
            }
            string type = eventForm.ComboBoxes[ComboBox.Type].GetDataSourceValueAsString();
            if (type == string.Empty)
            {
                resultSb.AppendFormat("[{0}] ", SboTranslation.Type);
            }
            string description = eventForm.EditTexts[EditText.Description].GetDataSourceValueAsString();
            if (description == string.Empty)
            {
                resultSb.AppendFormat("[{0}] ", SboTranslation.Description);
            }

            
            // Only for new "CUSTOM" configurations: a mass delivery code already used as the type
            // of another custom configuration is rejected. Updates of existing records skip this
            // check.
            if (eventForm.Mode == BoFormMode.fm_ADD_MODE && category == "CUSTOM" && ReportConfigurationController.GetCustomReportConfigurations().Any(x => x.Type.CustomMassDelivery.Code == type))
            {
                resultSb.AppendFormat("[{0}] ", Translation.TheCustomMassDeliveryIsAlreadyInUse);
            }

            B1Matrix matrix = eventForm.Matrixes[Matrix.ReportsToUse.Uid];
            // A configuration with no lines is rejected.
            if (matrix.RowCount == 0)
            {
                resultSb.AppendFormat("[{0}] ", Translation.AtLeastOneReportIsNeeded);
            }
            
            // Matrix rows are 1-based. The loop stops at the first row without a Crystal report,
            // so that message appears only once however many rows are empty.
            for (int i = 1; i <= matrix.RowCount; i++)
            {
                if (string.IsNullOrEmpty(matrix.Columns[Matrix.ReportsToUse.Columns.CrystalReportDefinition].GetValueAsString(i)))
                {
                    resultSb.AppendFormat("[{0}] ", Translation.AllLinesNeedACrystalReport);
                    break;
                }
            }

            // Any text in the builder means at least one check failed.
            if (resultSb.Length > 0)
            {
                result = false;
                Notification.StatusbarError(Translation.TheFollowingDataIsMissing + ": " + resultSb);
            }

            return result;
        }

	    /// <summary>
	    /// Handles data events for this form type: validates before add or update, reloads
	    /// dependent combo values after a load, and refreshes shared state after a successful write
	    /// or delete.
	    /// </summary>
	    public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
	    {
	        base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx != FormType) return;

	        // Validation runs here as well as on the item "1" press, so a save started another
	        // way, such as while closing the form, is also checked.
	        if (pVal.IsDataAdd() || pVal.IsDataUpdate())
	        {
	            if (pVal.BeforeAction)
	            {
                    pVal.BubbleEvent = ValidateForm(eventForm);
	                if (!pVal.BubbleEvent)
	                {
                        Notification.MessageBox(Translation.CouldNotSaveDuringCloseSinceDataIsNotValid);
	                }
	                // Returning skips the load and refresh handling for this before-action event.
	                return;
	            }
	        }
	        if (pVal.IsDataLoad() && pVal.ActionSuccess)
	        {
                // Make sure types etc. are up to date for the concrete category
                GetTypesFromCategory(eventForm);
                // Only a loaded record can be duplicated, so Duplicate is enabled here and
                // disabled in add and find mode.
                eventForm.EnableMenu(MenuUid.Duplicate, true);
                // Row header numbers are renumbered from the loaded VisOrder values.
                eventForm.Matrixes[Matrix.ReportsToUse.Uid].UpdateRowHeaderNumbers(SBO.UI.FormItems.UpdateRowHeaderNumbersReasonForUpdate.VisOrderChanged);
	            HandleCustomCategory(eventForm);
	        }
	        else if (pVal.IsDataUpdate() || pVal.IsDataDelete() || pVal.IsDataAdd())
	        {
	            // Only successful writes refresh the cached configurations and event filter, so
	            // other code sees the new, changed or removed configuration.
	            if (pVal.ActionSuccess)
	            {
	                ReportConfigurationController.RefreshCachedConfigurations();
	                Addon.SetupEventFilter();
	            }
	        }
        }

        /// <summary>
        /// Custom configurations use a mass delivery link instead of report selection, so exactly
        /// one of the two controls is visible after each call.
        /// </summary>
        private static void HandleCustomCategory(B1Form eventForm)
        {
            if (eventForm.ComboBoxes[ComboBox.Category].GetDataSourceValueAsString() == "CUSTOM")
            {
                eventForm.Buttons[Button.ReportSelection].Visible = false;
                eventForm.LinkedButtons[LinkedButton.MassDelivery].Visible = true;
                return;
            }
            eventForm.Buttons[Button.ReportSelection].Visible = true;
            eventForm.LinkedButtons[LinkedButton.MassDelivery].Visible = false;
        }

        /// <summary>
        /// Rebuilds the type combo's valid values from the current category while the form is
        /// frozen. In find mode the category is read from the combo's selected value, and otherwise
        /// from the datasource.
        /// </summary>
        private static void GetTypesFromCategory(B1Form eventForm)
        {
            using (eventForm.Freeze())
            {
                B1ComboBox category = eventForm.ComboBoxes[ComboBox.Category];
                string categoryValue = eventForm.Mode == BoFormMode.fm_FIND_MODE ? category.SelectedValue : category.GetDataSourceValueAsString();

                B1ComboBox type = eventForm.ComboBoxes[ComboBox.Type];
                // Old values are removed first so no type of the previous category stays
                // selectable.
                type.Clear();

                Dictionary<string, string> types = CategoryAndTypeController.GetTypesAsValidValuesFromCategory(categoryValue);
                type.SetValidValues(types);

                // The prompt appears only when the category is "CUSTOM" and has no types;
                // accepting it opens the mass delivery configuration form with the argument shown.
                if (types.Count == 0 && categoryValue == "CUSTOM" && Notification.Prompt(Translation.ThereAreNoMassDeliveryConfigurationsOfTypeCustom))
                {
                    MassDeliveryConfigurationForm.OpenForm(null, "00000036");
                }
            }
        }

        /// <summary>
        /// Copies one row from the matrix into its datasource, sets the chosen value in the column,
        /// and writes the row back, so the other cells typed in that row are kept. An OK-mode form
        /// is then switched to update so the change can be saved.
        /// </summary>
        private static void SetColumnChooseFromList(B1ItemEvent pVal, B1Form eventForm, string chooseFromListValue)
        {
            B1Matrix matrix = eventForm.Matrixes[pVal.ItemUID];
            matrix.GetLineData(pVal.Row);
            matrix.Columns[pVal.ColUID].SetDatasourceValue(chooseFromListValue);
            matrix.SetLineData(pVal.Row);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Adds a line to the lines datasource, reloads the matrix from it so the new row shows,
        /// and puts the cursor in the Crystal column of the last row.
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.ReportsToUse.Uid];
            matrix.Data.Add(pVal, eventForm.DBDatasources["@BOY_85_REP_CONFIGL"], true, true);
            matrix.LoadFromDataSource();
            matrix.Columns[Matrix.ReportsToUse.Columns.CrystalReportDefinition].Focus(matrix.RowCount);
        }

        /// <summary>
        /// Asks for confirmation first. The matrix helper then removes the selected rows from the
        /// lines datasource and shows the "no line selected" message when there is no selection.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine) == false)
            {
                return;
            }
            else
            {
                B1Matrix matrix = eventForm.Matrixes[Matrix.ReportsToUse.Uid];
                matrix.Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_85_REP_CONFIGL"], true, SboTranslation.NoLineSelected, true);
            }
        }

	    /// <summary>
	    /// Used by the menu entry; opens the form without loading a record.
	    /// </summary>
	    private static void OpenForm()
	    {
	        OpenForm(null);
	    }

	    /// <summary>
	    /// Opens the form. With a number it switches to find mode, enters the number and clicks
	    /// item "1" to load that configuration; otherwise the form stays in the mode it was created
	    /// in.
	    /// </summary>
	    public static void OpenForm(int? docNum)
	    {
            B1Form form = DesignForm();
	        using (form.Freeze())
	        {
                form.AddEnviromentInformationToTitle();
	            // A fresh form in add mode needs its first blank line, just as after the AddNew
	            // menu.
	            if (form.Mode == BoFormMode.fm_ADD_MODE)
	            {
                    AddLineWhenInAddMode(form);
	            }
                SetupValidValues(form);
	            // The type combo shows value and description, as the category combo does after
	            // SetupValidValues.
	            form.ComboBoxes[ComboBox.Type].ExpandType = BoExpandType.et_ValueDescription;
                form.SetNextAutoNumber(EditText.Description);
                // Adding, removing and default buttons are disabled in find mode, where there is
                // no record to change.
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, false, Button.AddReport, Button.RemoveReport, Button.SetAsDefault);
                // In add mode the number comes from auto numbering and the default flag can only
                // be set through the Set as default button.
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Add, false, EditText.Number, CheckBox.Default);
                // In OK mode the number, category, type and default flag are locked, so a saved
                // configuration keeps its category and type.
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Ok, false, EditText.Number, ComboBox.Category, ComboBox.Type, CheckBox.Default);

                // The SMS column stays visible only for the IL and PA database localizations.
                if ((Addon.CurrentDatabaseLocalization != "IL") && (Addon.CurrentDatabaseLocalization != "PA"))
                {
                    form.Matrixes[Matrix.ReportsToUse.Uid].Columns[Matrix.ReportsToUse.Columns.SmsAction].Visible = false;
                }
                if (docNum.HasValue)
	            {
	                form.SwitchToFind();
	                form.EditTexts[EditText.Number].ValueAsInteger = docNum.Value;
                    // Clicking "1" in find mode runs the search for the entered number.
                    form.Buttons["1"].Click();
	            }
	        }

	    }

        /// <summary>
        /// Fills the category combo with value and description pairs; the type combo is filled
        /// later from the chosen category.
        /// </summary>
        private static void SetupValidValues(B1Form f)
        {
            B1ComboBox category = f.ComboBoxes[ComboBox.Category];
            category.ExpandType = BoExpandType.et_ValueDescription;
            category.SetValidValues(CategoryAndTypeController.GetCategoriesAsValidValues());
        }

	    private static B1Form DesignForm()
	    {
            B1Form f = B1Form.GetFromXml(FormType);
	        if (f == null)
	        {
	            f = new B1Form(Translation.ReportConfiguration, FormType, BoFormBorderStyle.fbs_Fixed, 890, 280, "BOY_85_REPORTCONFIG",true);
	            // Every action list reads from the same BOY_85_REPORTACTION object; only the
	            // Crystal list reads from BOY_85_REPORTDEF.
	            f.ChooseFromLists.Add(ChooseFromList.DocumentPrintingAction, "BOY_85_REPORTACTION",false);
	            f.ChooseFromLists.Add(ChooseFromList.AddAction, "BOY_85_REPORTACTION",false);
	            f.ChooseFromLists.Add(ChooseFromList.EmailAction, "BOY_85_REPORTACTION");
	            f.ChooseFromLists.Add(ChooseFromList.PdfAction, "BOY_85_REPORTACTION");
	            f.ChooseFromLists.Add(ChooseFromList.PrintAction, "BOY_85_REPORTACTION");
                f.ChooseFromLists.Add(ChooseFromList.PrintPreviewAction, "BOY_85_REPORTACTION");
                f.ChooseFromLists.Add(ChooseFromList.WordAction, "BOY_85_REPORTACTION");
                f.ChooseFromLists.Add(ChooseFromList.ExcelAction, "BOY_85_REPORTACTION");
	            f.ChooseFromLists.Add(ChooseFromList.CrystalReportDefinition, "BOY_85_REPORTDEF");
                f.ChooseFromLists.Add(ChooseFromList.SmsAction, "BOY_85_REPORTACTION");
                f.ChooseFromLists.Add(ChooseFromList.FaxAction, "BOY_85_REPORTACTION");


                // User StaticTexts
                B1StaticText categoryLabel = f.StaticTexts.Add(StaticText.Category, SboTranslation.Category, 50);
                B1StaticText descriptionLabel = f.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 60);
	            B1StaticText numberLabel = f.StaticTexts.Add(StaticText.Number, SboTranslation.Number, 50);
                B1StaticText typeLabel = f.StaticTexts.Add(StaticText.Type, SboTranslation.Type, 40);

                // User EditTexts
                B1EditText descriptionEditText = f.EditTexts.Add(EditText.Description, SboTranslation.Description, "@BOY_85_REP_CONFIG", "U_BOY_DESC", 227);
				// Number is bound to DocNum and is later made the BrowseBy item.
				B1EditText numberEditText = f.EditTexts.Add(EditText.Number, SboTranslation.Number, "@BOY_85_REP_CONFIG", "DocNum", 30);
                numberEditText.RightJustified = true;
                // User ComboBoxes
                B1ComboBox categoryComboBox = f.ComboBoxes.Add(ComboBox.Category, true, "@BOY_85_REP_CONFIG", "U_BOY_CATEGORY", 150);
                B1ComboBox typeComboBox = f.ComboBoxes.Add(ComboBox.Type, true, "@BOY_85_REP_CONFIG", "U_BOY_TYPE", 150);
                
                // User Buttons
                B1Button addButton=f.Buttons.Add(Button.AddReport, SboTranslation.Add);
                B1Button exportButton = f.Buttons.AddBottomRight(Button.Export, SboTranslation.Export);
                B1Button importButton = f.Buttons.Add(Button.Import, SboTranslation.Import);
                B1Button removeButton=f.Buttons.Add(Button.RemoveReport, SboTranslation.Remove);
                B1Button reportSelectionButton = f.Buttons.Add(Button.ReportSelection, Translation.ReportSelection, 150);
                B1Button setAsDefaultButton = f.Buttons.Add(Button.SetAsDefault, SboTranslation.SetAsDefault, 100);

                // User CheckBoxes
                B1CheckBox boxActive = f.CheckBoxes.Add(CheckBox.Active, SboTranslation.Active, "@BOY_85_REP_CONFIG", "U_BOY_ACTIVE");
                B1CheckBox boxDefault = f.CheckBoxes.Add(CheckBox.Default, SboTranslation.Default, "@BOY_85_REP_CONFIG", "U_BOY_DEFAULT");
                B1CheckBox isShownOnRightClick = f.CheckBoxes.Add(CheckBox.ShowOnRightClick, "Show on right-click", "@BOY_85_REP_CONFIG", "U_BOY_SHOW", 130);
                
                // User LinkedButtons
                B1LinkedButton linkedButtonMassDelivery = f.LinkedButtons.Add(LinkedButton.MassDelivery, ComboBox.Type, BoLinkedObject.lf_None);

                // User Matrix
                B1Matrix reportsToUseMatrix = f.Matrixes.Add(Matrix.ReportsToUse.Uid, 770, 165, BoMatrixSelect.ms_Auto);
                // The matrix row number comes from the line's VisOrder.
                reportsToUseMatrix.Columns.AddEditText(Matrix.ReportsToUse.Columns.Hash, "#", 25, false, true, "@BOY_85_REP_CONFIGL", "VisOrder");
                // Every linked column below uses the same pattern: bound to a U_BOY_* field of the
                // line table and tied to its list through the "Code" alias, which is the value the
                // choose-from-list branches in EventItem write back.
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.CrystalReportDefinition, SboTranslation.CrystalReport, 80, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_CRYSTAL", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.CrystalReportDefinition, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.PrintAction, PrintTranslation.PrintButton, 73, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_PRINT", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.PrintAction, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.PrintPreviewAction, PrintTranslation.PrintPreviewButton, 110, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_PREVIEW", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.PrintPreviewAction, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.AddAction, PrintTranslation.Addbutton, 73, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_ADD", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.AddAction, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.EmailAction, PrintTranslation.EmailButton, 80, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_EMAIL", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.EmailAction, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.PdfAction, PrintTranslation.PdfButton, 70, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_PDF", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.PdfAction, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.WordAction, PrintTranslation.WordButton, 70, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_WORD", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.WordAction, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.ExcelAction, PrintTranslation.ExcelButton, 70, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_EXCEL", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.ExcelAction, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.SmsAction, PrintTranslation.SMSbutton, 70, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_SMS", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.SmsAction, "Code");
                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.FaxAction, PrintTranslation.FaxButton, 70, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_FAX", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.FaxAction, "Code");

                reportsToUseMatrix.Columns.AddLinkedButton(Matrix.ReportsToUse.Columns.DocumentPrintingAction, PrintTranslation.DocumentPrinting, 100, true, true, "@BOY_85_REP_CONFIGL", "U_BOY_DOCPRINT", BoLinkedObject.lf_None).SetChooseFromList(ChooseFromList.DocumentPrintingAction, "Code");
                
                // Positions
                descriptionLabel.Move(5, 5);
                descriptionEditText.PlaceRightTo(descriptionLabel);
                categoryLabel.PlaceRightTo(descriptionEditText);
                categoryComboBox.PlaceRightTo(categoryLabel);
                typeLabel.PlaceRightTo(categoryComboBox);
                typeComboBox.PlaceRightTo(typeLabel);
                numberLabel.PlaceRightTo(typeComboBox);
                numberEditText.PlaceRightTo(numberLabel);


                // The mass delivery link is attached to the type combo, so it points at the chosen
                // type value.
                typeComboBox.LinkToLinkButton(linkedButtonMassDelivery);
                // The matrix sits 10 below the header row, with the add and remove buttons placed
                // next to it.
                reportsToUseMatrix.PlaceBelow(descriptionLabel, 10);
	            reportsToUseMatrix.PlaceRelatedButtons(addButton, removeButton);
                // The three check boxes are placed in a row above the standard "1" button.
                boxActive.PlaceAboveEx("1",5);
                isShownOnRightClick.PlaceRightTo(boxActive);
                boxDefault.PlaceRightTo(isShownOnRightClick);
                // The bottom-right buttons are chained leftwards from Export: Import, Report
                // selection, then Set as default.
                importButton.PlaceLeftTo(exportButton);
                reportSelectionButton.PlaceLeftTo(importButton);
                setAsDefaultButton.PlaceLeftTo(reportSelectionButton);

                // Record navigation and find use the Number field.
                f.BrowseBy = EditText.Number;
                f.AddSupportForHebrewLanguage();
                // Saving the layout lets the next DesignForm call return it from GetFromXml.
                f.SaveToXML();
	        }
	        
	        
	        return f;
	    }

	    /// <summary>
	    /// Offers single or multiple import. "One" reads one XML file into this form as a new
	    /// record, "Multiple" opens the import/export form, and Cancel matches no case and does
	    /// nothing.
	    /// </summary>
	    private static void Import(B1Form eventForm)
	    {
	        MessageBoxButton button = Notification.Prompt(SboTranslation.ImportOneOrMultipleConfigurations, SboTranslation.One, SboTranslation.Multiple, SboTranslation.Cancel);
	        switch (button)
	        {
	            case MessageBoxButton.First:
	                string fileName = SBO.UI.Dialogs.OpenFileDialog.ChooseFile(SBO.UI.Dialogs.CommonDialogFilterTypes.Xml);
	                if (!string.IsNullOrEmpty(fileName))
	                {
	                    try
	                    {
	                        // The import fills a new record, so a form not in add mode is first
	                        // moved there through the AddNew menu.
	                        if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
	                        {
                                B1MenuItem.ActivateMenuItem(MenuUid.AddNew);
                            }
                            ReportConfigurationImportExportController manager = new ReportConfigurationImportExportController();
                            manager.ImportFromXml(fileName, eventForm, Matrix.ReportsToUse.Uid, ComboBox.Type);
                            Notification.StatusbarSuccess(SboTranslation.ImportComplete);
                            // The usage counter rises only after an import without an exception; a
                            // failure shows its message in the status bar.
                            Module.Feedback.NumberOfSingleReportConfigurationImport++;
                        }
                        catch (Exception ex)
                        {
                            Notification.StatusbarError(ex.Message);
                        }
                    }
	                break;
                case MessageBoxButton.Second:
	                ReportConfigurationImportExportForm.OpenForm(ReportConfigurationImportExportForm.Panelevel.Import);
	                break;
	        }
	    }

	    /// <summary>
	    /// Single export is offered only for a saved record in OK or update mode. In any other mode
	    /// the multiple export form opens at once.
	    /// </summary>
	    private static void Export(B1Form eventForm)
	    {
	        if ((eventForm.Mode == BoFormMode.fm_UPDATE_MODE) || (eventForm.Mode == BoFormMode.fm_OK_MODE))
	        {
	            MessageBoxButton button = Notification.Prompt(SboTranslation.ExportThisOrMultipleConfigurations, SboTranslation.This, SboTranslation.Multiple, SboTranslation.Cancel);
	            switch (button)
	            {
	                case MessageBoxButton.First:
	                    // Builds "number - description" and replaces each character that is
	                    // invalid in a file name, so "12 - Invoice: EU" becomes "12 - Invoice_
	                    // EU".
	                    string fileName = string.Format("{0} - {1}", eventForm.EditTexts[EditText.Number].ValueAsString, eventForm.EditTexts[EditText.Description].ValueAsString);
	                    foreach (char chr in System.IO.Path.GetInvalidFileNameChars())
	                    {
	                        fileName = fileName.Replace(chr, '_');
	                    }
                        // The suggested name is only a default; the user can pick another name or
                        // cancel, and cancel returns an empty name.
                        string choosenFileName = SBO.UI.Dialogs.SaveFileDialog.ChooseFile(new System.Windows.Forms.SaveFileDialog { RestoreDirectory = true, Filter = SBO.UI.Dialogs.CommonDialogFunctions.GetFilter(SBO.UI.Dialogs.CommonDialogFilterTypes.Xml), FileName = fileName });
	                    if (!string.IsNullOrEmpty(choosenFileName))
	                    {
	                        try
	                        {
                                ReportConfigurationImportExportController manager = new ReportConfigurationImportExportController();
                                manager.ExportToXml(eventForm, choosenFileName);
	                            Notification.StatusbarSuccess(SboTranslation.ExportComplete);
	                            // The usage counter rises only after a successful export.
	                            Module.Feedback.NumberOfSingleReportConfigurationExports++;
                            }
	                        catch (Exception ex)
	                        {
	                            Notification.StatusbarError(ex.Message);
	                        }
	                    }
	                    break;
	                case MessageBoxButton.Second:
	                    ExportMultiple();
	                    break;
	            }
	        }
	        else
	        {
	            ExportMultiple();
	        }
	    }

        private static void ExportMultiple()
        {
            // Cannot set event filter in choose from list forms
            Addon.SetupEventFilter();
            // Opens the import/export form on its export panel.
            ReportConfigurationImportExportForm.OpenForm(ReportConfigurationImportExportForm.Panelevel.Export);
        }

        #region Into B1 base - help
	    /// <summary>
	    /// Points the help action at the report configuration help topic after the base handler has
	    /// run.
	    /// </summary>
	    public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
	    {
	        base.ShowHelp(eventForm, e);
	        e.TopicId = "B1PrintReportConfiguration";
	    }
        #endregion

    }
}
