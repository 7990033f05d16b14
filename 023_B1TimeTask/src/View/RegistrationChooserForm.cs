/*
 * Dialog that lists several time registrations for the user to pick one and hands the choice back
 * to the form that opened it. OpenForm loads the saved form design from XML or builds and saves
 * it. It then loads each doc entry through RegistrationController into a data table, stores the
 * task id, date and calling form UID in user data sources, and formats the grid. The event
 * handlers are static and receive only the form, so all state between opening and later clicks
 * lives in those user data sources. A row-header click records the chosen doc entry. OK then
 * passes it to a calling week sheet or registration form. New opens a blank registration for the
 * stored task and date, and the linked arrow in a row opens that registration directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.DataAccess;
using SBO.QuariFen.Model;
using SAPbouiCOM;
using B1TimeTask.Control;
using B1TimeTask.LRF;

namespace B1TimeTask.View
{
    public class RegistrationChooserForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used to load or create the design, to label the form instance, and to filter item events
        /// to this dialog.
        /// </summary>
        public const string FormType = "BOY_TIME_CHOOSE";

        #region Data structure

        private struct Button
        {
            public const string NewTimeReg = "BOY_3";
        }

        private struct DataTable
        {
            public const string Uid = "BOY_1";

            /// <summary>
            /// Column UIDs of the data table that backs the grid. The same strings serve as grid
            /// column keys in FormatGrid and EventItem.
            /// </summary>
            public struct Fields
            {
                public const string TimeRegId = "BOY_1a";
                public const string TimeRegCustomerId = "BOY_1b";
                public const string TimeRegCustomerName = "BOY_1c";
                public const string ExternalRemark = "BOY_1d";
                public const string Hours = "BOY_1e";
                public const string InvoiceHours = "BOY_1f";
                public const string InternalRemark = "BOY_1g";
            }
        }

        private struct Grid
        {
            public const string Uid = "BOY_2";
        }

        private struct UserDataSource
        {
            public const string SelectedDocEntry = "BOY_4";
            public const string SelectedTaskId = "BOY_5";
            public const string SelectedDate = "BOY_6";
            public const string CallingFormId = "BOY_7";
            public const string RegistrationEntryType = "BOY_8";
        }

        #endregion

        #region Constructor
        public RegistrationChooserForm(AddonData addonData) : base(addonData)
        {
            DefinedFormType = FormType;
        }
        #endregion

        #region Events

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // This is called on every item event before the form-type check, with this dialog's
            // type and grid passed in.
            pVal.DisableGridColumnSelect(FormType, Grid.Uid, "RowsHeader");

            if (pVal.FormTypeEx == FormType)
            {
                // Choose time reg
                if (pVal.IsItemPressed(SboButton.Ok, EventState.BeforeAction))
                {
                    // One time registration was chosen
                    var selectedDocEntry = eventForm.UserDatasources[UserDataSource.SelectedDocEntry].ValueAsInteger;
                    
                    // Zero means no row header was clicked since the form opened, so OK just
                    // closes the dialog.
                    if (selectedDocEntry != 0)
                    {
                        // Find the calling form                         
                        var callingFormId = eventForm.UserDatasources[UserDataSource.CallingFormId].ValueAsString;
                        // The lookup gives nothing when the calling form is closed. When the dialog is opened
                        // from a linked button, the stored ID is empty.
                        B1Form callingForm;
                        // The out parameter stays null when no open form matches the stored ID,
                        // and both branches below then skip.
                        B1Form.IsFormOpen(callingFormId, false, out callingForm);

                        // It is only possible to continue from week or time reg form
                        if (callingForm != null && callingForm.TypeEx == WeekSheetForm.FormType)
                        {
                            // From a week sheet, a registration form is opened for the chosen
                            // entry, with the week sheet's ID passed on as its caller.
                            RegistrationForm.OpenForm(selectedDocEntry, callingFormId);
                        }
                        else if (callingForm != null && callingForm.TypeEx == RegistrationForm.FormType)
                        {
                            // Restore the selected time reg and press OK
                            callingForm.EditTexts[RegistrationForm.DocEntryEditText].ValueAsInteger = selectedDocEntry;
                            // From a registration form, the chosen doc entry is written into its
                            // DocEntry edit text and its OK button is clicked, so that form
                            // continues with the selection.
                            callingForm.Buttons[SboButton.Ok].Click();
                        }
                    }

                    // Close the registration chooser
                    eventForm.Close();
                    return;
                }

                // Make sure that one grid row is selected
                if (pVal.IsItemPressed(Grid.Uid, "RowsHeader"))
                {
                    // Row -1 is skipped. The grid row is mapped through GetDataTableRowIndex
                    // because the visible grid row index need not equal the data table row.
                    if (pVal.Row != -1)
                    {
                        var grid = eventForm.Grids[Grid.Uid];
                        var dtRow = grid.GetDataTableRowIndex(pVal.Row);
                        eventForm.UserDatasources[UserDataSource.SelectedDocEntry].ValueAsInteger = eventForm.DataTables[DataTable.Uid].GetValueAsInteger(DataTable.Fields.TimeRegId, dtRow);
                    }
                    return;
                }

                // New time reg
                if (pVal.IsItemPressed(Button.NewTimeReg))
                {
                    // Task id, date and caller come from the values OpenForm stored, so the new
                    // registration opens for the same context as the list.
                    var taskId = eventForm.UserDatasources[UserDataSource.SelectedTaskId].ValueAsInteger;
                    var date = eventForm.UserDatasources[UserDataSource.SelectedDate].ValueAsDateTime;
                    var callingFormId = eventForm.UserDatasources[UserDataSource.CallingFormId].ValueAsString;
                    RegistrationForm.OpenForm(taskId, date, callingFormId);
                    eventForm.Close();                    
                    return;
                }

                // Open up date time registration
                if (pVal.IsColumnLinkedButtonPressed(Grid.Uid, DataTable.Fields.TimeRegId))
                {
                    var grid = eventForm.Grids[Grid.Uid];
                    var selectedRowIndex = grid.GetDataTableRowIndex(pVal.Row);
                    // An empty calling form ID is passed, so the opened registration has no caller
                    // to return to. Cancelling bubbling stops the column's own linked object type
                    // from opening as well.
                    RegistrationForm.OpenForm(grid.DataTable.GetValueAsInteger(DataTable.Fields.TimeRegId, selectedRowIndex), string.Empty);
                    pVal.BubbleEvent = false;
                    return;
                }
            }
        }

        #endregion

        #region Open form

        /// <summary>
        /// docEntries are numeric strings, one grid row each. formType is the caller's form type
        /// and only decides whether New is shown.
        /// </summary>
        public static void OpenForm(IEnumerable<string> docEntries, int taskId, DateTime date, string callingFormId, string formType)
        {
            // Design form if needed
            var b1Form = DesignForm();

            try
            {
                // Freeze form since huge design change
                b1Form.Freeze();

                // Set all the data
                SetData(b1Form, docEntries);

                // Set the user datasources
                b1Form.UserDatasources[UserDataSource.SelectedDate].ValueAsDateTime = date;
                b1Form.UserDatasources[UserDataSource.SelectedTaskId].ValueAsInteger = taskId;
                b1Form.UserDatasources[UserDataSource.CallingFormId].ValueAsString = callingFormId;

                // Set grid name columns
                FormatGrid(b1Form);            

                // It should only be possible to create new entry from the week form
                if (formType == RegistrationForm.FormType)
                {
                    // Callers of the registration form type get no New button; every other caller
                    // type keeps it.
                    b1Form.Buttons[Button.NewTimeReg].Visible = false;
                }
            }
            finally
            {
                // Unfreeze form
                b1Form.UnFreeze();
            }
        }

        #endregion

        #region Grid formatting

        /// <summary>
        /// Disabling the grid makes it read-only, but row-header clicks and linked arrows still
        /// raise the events handled in EventItem. Both customer columns get the same caption.
        /// </summary>
        private static void FormatGrid(B1Form b1Form)
        {
            var grid = b1Form.Grids[Grid.Uid];

            // The grid is read only
            grid.Enabled = false;

            grid.EditTextColumns[DataTable.Fields.TimeRegId].TitleObject.Caption = SboTranslation.Number;
            // This gives the id column its linked arrow, whose press EventItem takes over.
            grid.EditTextColumns[DataTable.Fields.TimeRegId].LinkedObjectType = "143";
            grid.EditTextColumns[DataTable.Fields.TimeRegCustomerId].TitleObject.Caption = SboTranslation.Customer;
            grid.EditTextColumns[DataTable.Fields.TimeRegCustomerName].TitleObject.Caption = SboTranslation.Customer;
            grid.EditTextColumns[DataTable.Fields.ExternalRemark].TitleObject.Caption = Translation.ExternalRemark;
            grid.EditTextColumns[DataTable.Fields.InvoiceHours].TitleObject.Caption = Translation.HoursToBeBilled;
            grid.EditTextColumns[DataTable.Fields.Hours].TitleObject.Caption = Translation.Hours;
            grid.EditTextColumns[DataTable.Fields.InternalRemark].TitleObject.Caption = Translation.InternalRemark;
            grid.AutoResizeColumns();
        }

        #endregion

        #region Data setting

        /// <summary>
        /// All rows are added in one call and then filled by index; three registrations give rows
        /// 0, 1 and 2 in list order.
        /// </summary>
        private static void SetData(B1Form b1Form, IEnumerable<string> registrationDocEntries)
        {
            // Get all the registrations
            var registrations = GetTimeRegistrations(registrationDocEntries);

            // Set the registrations in the datatable
            var dataTable = b1Form.DataTables[DataTable.Uid];

            // Add rows
            dataTable.Rows.Add(registrations.Count);

            var dataTableIndex = 0;
            foreach (var registration in registrations)
            {
                dataTable.SetValue(DataTable.Fields.TimeRegId, dataTableIndex, registration.DocEntry);
                dataTable.SetValue(DataTable.Fields.TimeRegCustomerId, dataTableIndex, registration.Task.ConnectedObject.CardCode);
                dataTable.SetValue(DataTable.Fields.TimeRegCustomerName, dataTableIndex, registration.Task.ConnectedObject.CardName);
                dataTable.SetValue(DataTable.Fields.ExternalRemark, dataTableIndex, registration.ExternalRemarks);
                dataTable.SetValue(DataTable.Fields.InvoiceHours, dataTableIndex, registration.BillableHours);
                dataTable.SetValue(DataTable.Fields.Hours, dataTableIndex, registration.Hours);
                dataTable.SetValue(DataTable.Fields.InternalRemark, dataTableIndex, registration.InternalRemark);
                dataTableIndex++;
            }
        }

        /// <summary>
        /// Order and duplicates are kept, so repeated doc entries give repeated rows.
        /// Convert.ToInt32 throws FormatException for a non-numeric string and returns 0 for null.
        /// </summary>
        private static List<Model.Registration> GetTimeRegistrations(IEnumerable<string> registrationDocEntries)
        {
            // Convert to int and get the registrations
            return registrationDocEntries
                .Select(docEntry => RegistrationController.GetEntry(Convert.ToInt32(docEntry)))
                .ToList();
        }

        #endregion

        #region Design form

        /// <summary>
        /// GetFromXml returns null when no design has been saved for this form type. The first call
        /// builds the layout and saves it with SaveToXML, and later calls load it from there.
        /// </summary>
        private static B1Form DesignForm()
        {
            var b1Form = B1Form.GetFromXml(FormType);
            if (b1Form == null)
            {
                // Design from deosn't exist
                b1Form = new B1Form(Translation.ChooseRegistration, FormType, BoFormBorderStyle.fbs_Floating, 700, 500, true);

                // Time registration user data source
                b1Form.UserDatasources.Add(UserDataSource.SelectedDocEntry, BoDataType.dt_LONG_NUMBER);
                b1Form.UserDatasources.Add(UserDataSource.SelectedDate, BoDataType.dt_DATE);
                b1Form.UserDatasources.Add(UserDataSource.SelectedTaskId, BoDataType.dt_LONG_NUMBER);
                // Text data sources need an explicit length, here 254 characters; the number and
                // date sources do not.
                b1Form.UserDatasources.Add(UserDataSource.CallingFormId, BoDataType.dt_SHORT_TEXT, 254);
                b1Form.UserDatasources.Add(UserDataSource.RegistrationEntryType, BoDataType.dt_SHORT_TEXT, 254);

                // Add table
                var dataTable = b1Form.DataTables.Add(DataTable.Uid);
                dataTable.Columns.Add(DataTable.Fields.TimeRegId, BoFieldsType.ft_Integer, 254);
                dataTable.Columns.Add(DataTable.Fields.TimeRegCustomerId, BoFieldsType.ft_AlphaNumeric, 20);
                dataTable.Columns.Add(DataTable.Fields.TimeRegCustomerName, BoFieldsType.ft_AlphaNumeric, 100);
                dataTable.Columns.Add(DataTable.Fields.ExternalRemark, BoFieldsType.ft_Text, 254);
                dataTable.Columns.Add(DataTable.Fields.InvoiceHours, BoFieldsType.ft_Float, 254);
                dataTable.Columns.Add(DataTable.Fields.Hours, BoFieldsType.ft_Float, 254);
                dataTable.Columns.Add(DataTable.Fields.InternalRemark, BoFieldsType.ft_Text, 254);

                // Add grid
                var grid = b1Form.Grids.Add(Grid.Uid, dataTable, 670, 400, BoMatrixSelect.ms_Auto);
                grid.Move(5, 5);

                // Add new registration button
                var newTimeRegButton = b1Form.Buttons.Add(Button.NewTimeReg, SboTranslation.New);
                // Placed 15 units right of the standard Cancel button, which the form constructor
                // is expected to provide.
                newTimeRegButton.PlaceRightTo(SboButton.Cancel, 15);

                b1Form.AddSupportForHebrewLanguage();
                b1Form.SaveToXML();
            }

            return b1Form;
        }

        #endregion

        #region Help

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            // Points the help request at a fixed topic after the base handler has run.
            e.TopicId = "GridOverview";
        }

        #endregion
    }
}
