/*
 * Maintains task records in an SAP Business One add-on through one form, bound to the @BOY_38_TASK
 * header table and the @BOY_38_ALLOC_EMP employee-allocation table. DesignForm either loads the
 * saved XML layout or builds it and saves it. The form-data, menu and item overrides then route
 * each event to a small set of helpers: HandleBillingTypeChanged, SetVisibility, ShowHideCardCode,
 * OpenCloseTaskEditablility and SetAllocatedHoursTotal. These recompute derived user-datasource
 * values and show, hide or enable fields from the connection type, billing type and task status.
 * Before a save, the header values are gathered into a Task for TaskController.ValidateTask. After
 * add, update or delete, the task cache is refreshed, and an add started from a sales order line
 * writes the new task id back to that line.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using SAPbouiCOM;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1TimeTask.View
{
    /// <summary>
    /// The form class holds no instance state of its own: every handler is static and works only on
    /// the B1Form passed in, so all shared state lives in the form's DB datasources, user
    /// datasources and item values. That is why helpers re-read datasource values instead of
    /// caching them between events.
    /// </summary>
    public class TaskForm: ModuleFormAdapter
    {

        /// <summary>
        /// Serves as the form type, as the menu UID that opens the form (see EventMenu), as the XML
        /// key in DesignForm and as the log instance name, so changing it affects all four.
        /// </summary>
        public const string FormType = "BOY_38_TASK";

        /// <summary>
        /// Registers the form type with the adapter base so that events carrying this FormTypeEx
        /// reach the overrides below.
        /// </summary>
        public TaskForm(AddonData addonData)
            : base(addonData)
        {
            // The base class needs DefinedFormType to recognise this form.
            DefinedFormType = FormType;
        }

        /// <summary>
        /// Item UIDs of the edit fields. All these UID structs share one item namespace on the form
        /// (EnableDisableFields looks up edit texts, combos, matrix and buttons in the same Items
        /// collection), so a new UID must not repeat one already used here.
        /// </summary>
        private struct EditText
        {
            /// <summary>
            /// The field named DocEntry is bound to the DocNum column in DesignForm and is the
            /// form's BrowseBy item.
            /// </summary>
            public const string DocEntry = "BOY_22";
            public const string Name = "BOY_23";
            /// <summary>
            /// Bound to the ConnectedObjectDisplayValue user datasource, not to the stored id; the
            /// stored id lives in U_BOY_CONNOBJID.
            /// </summary>
            public const string ConnectedObjectId = "BOY_24";
            public const string Budget = "BOY_25";
            public const string Description = "BOY_26";
            public const string StartDate = "BOY_27";
            public const string EndDate = "BOY_28";
            public const string ProfitCentre1 = "BOY_29";
            public const string ProfitCentre2 = "BOY_82";
            public const string ProfitCentre3 = "BOY_83";
            public const string ProfitCentre4 = "BOY_84";
            public const string ProfitCentre5 = "BOY_85";
            public const string HourlyRateItem = "BOY_30";
            public const string Project = "BOY_31";
            public const string AllocatedHours = "BOY_32";
            public const string CardCode = "BOY_33";
            public const string CardName = "BOY_34";

            /// <summary>
            /// Price field for tasks not connected to a sales order; the sales-order variant below
            /// sits at the same position and only one of the two is shown.
            /// </summary>
            public const string FixedPriceForBp = "BOY_35";
            public const string InvoicedAmount = "BOY_36";

            /// <summary>
            /// Bound to a user datasource and filled from the sales order line totals by
            /// HandleBillingTypeChanged; it is never written to the task table.
            /// </summary>
            public const string FixedPriceForSalesOrder = "BOY_69";
            
            public const string TransportUnitItemCode = "BOY_72";
            public const string TransportTimeItemCode = "BOY_73";
        }

        /// <summary>
        /// UIDs of the caption labels. CanRegisterHours and CanBeBilled are status lines whose text
        /// and colour OpenCloseTaskEditablility sets; the others are field captions.
        /// </summary>
        private struct StaticText
        {
            public const string Name = "BOY_1";
            public const string ConnectedObjectType = "BOY_2";
            public const string ConnectedObject = "BOY_3";
            public const string Budget = "BOY_4";
            public const string AllocatedEmployees = "BOY_5";
            public const string Description = "BOY_6";
            public const string DocEntry = "BOY_7";
            public const string Date = "BOY_8";
            public const string ExpectedBillingDate = "BOY_9";
            public const string ProfitCentre1 = "BOY_10";
            public const string ProfitCentre2 = "BOY_86";
            public const string ProfitCentre3 = "BOY_87";
            public const string ProfitCentre4 = "BOY_88";
            public const string ProfitCentre5 = "BOY_89";
            public const string Item = "BOY_11";
            public const string AllocatedHours = "BOY_12";
            public const string Project = "BOY_13";
            public const string TaskType = "BOY_14";
            public const string InternalRemark = "BOY_15";
            public const string ExternalRemark = "BOY_16";
            public const string BillingType = "BOY_17";
            public const string BillingFormat = "BOY_18";
            public const string FixedPrice = "BOY_19";
            public const string TaskStatus = "BOY_20";
            public const string InvoicedAmount = "BOY_21";
            public const string Customer = "BOY_61";
            public const string CustomerName = "BOY_62";
            public const string CanRegisterHours = "BOY_64";
            public const string CanBeBilled = "BOY_65";
            public const string AllowTransportUnitRegistration = "BOY_74";
            public const string AllowTransportTimeRegistration = "BOY_75";
            public const string TransportUnitItem = "BOY_76";
            public const string TransportTimeItem = "BOY_77";
            public const string Owner = "BOY_94";
        }

        private struct Matrix
        {
            public struct AllocatedEmployees
            {
                public const string Uid = "BOY_37";
                public struct Columns
                {
                    /// <summary>
                    /// Row-number column bound to VisOrder; EventItem disables column selection on
                    /// it, and after a data load its header numbers are refreshed.
                    /// </summary>
                    public const string Hash = "BOY_37a";
                    /// <summary>
                    /// Linked-button column holding the employee id; ValidateAllocatedEmployees
                    /// uses it as the key for duplicate detection.
                    /// </summary>
                    public const string EmployeeId = "BOY_37b";
                    /// <summary>
                    /// Hours per employee; SetAllocatedHoursTotal sums this column into the
                    /// AllocatedHours user datasource.
                    /// </summary>
                    public const string Hours = "BOY_37c";
                    public const string EmployeeName = "BOY_37d";
                }
            }
        }

        /// <summary>
        /// The add and remove buttons of the employee matrix; both are placed next to the matrix by
        /// PlaceRelatedButtons and are disabled together with the rest of the editable fields when
        /// the status makes the task read-only.
        /// </summary>
        private struct Buttons
        {
            public const string AddEmployee = "BOY_52";
            public const string RemoveEmployee = "BOY_53";
        }

        /// <summary>
        /// Form-only values that are not columns of the task table; they are recomputed on load,
        /// add and find and must be cleared explicitly because they are not tied to the browsed
        /// record.
        /// </summary>
        private struct UserDatasource
        {
            public const string AllocatedHours = "BOY_54";
            /// <summary>
            /// Non-zero only when OpenForm was called with sales order data; after a successful add
            /// it is read once to write the task id back and then reset to 0.
            /// </summary>
            public const string SalesOrderDocEntry = "BOY_55";
            /// <summary>
            /// Also read by HandleBillingTypeChanged: when set, only that one sales order line is
            /// used; when empty, all lines linked to this task are used.
            /// </summary>
            public const string SalesOrderLineNum = "BOY_56";
            /// <summary>
            /// Holds a formatted price string (amount plus currency), not a number, which is why it
            /// is a 254-character text datasource.
            /// </summary>
            public const string BilledAmount = "BOY_57";
            /// <summary>
            /// Display text for the connected object; it has to be recomputed from U_BOY_CONNOBJID
            /// after every load because it is not stored with the task.
            /// </summary>
            public const string ConnectedObjectDisplayValue = "BOY_60";
            public const string FixedPriceForSalesOrder = "BOY_66";
            public const string FixedPriceCurrencyForSalesOrder = "BOY_67";
        }

        /// <summary>
        /// UIDs of the choose-from-lists. Each edit field is linked to one of them in DesignForm,
        /// except the connected-object field, which SetConnectedObjectType switches between the
        /// business-partner list and the sales-order list.
        /// </summary>
        private struct ChooseFromList
        {
            public const string ConnectedObjectBusinessPartner = "BOY_40";
            public const string ConnectedObjectSalesOrder = "BOY_41";
            public const string EmployeeCode = "BOY_42";
            public const string Item = "BOY_43";
            public const string Project = "BOY_44";
            public const string ProfitCentre1 = "BOY_45";
            public const string ProfitCentre2 = "BOY_90";
            public const string ProfitCentre3 = "BOY_91";
            public const string ProfitCentre4 = "BOY_92";
            public const string ProfitCentre5 = "BOY_93";
            public const string TransportUnitItemCode = "BOY_78";
            public const string TransportTimeItemCode = "BOY_79";
        }

        private struct ComboBox
        {
            public const string BillingType = "BOY_46";
            public const string BillingFormat = "BOY_47";
            public const string ConnectedObjectType = "BOY_48";
            public const string TaskType = "BOY_49";
            /// <summary>
            /// Currency of the stored fixed price (U_BOY_CURR); ValidateForm reads it to build the
            /// task's fixed price.
            /// </summary>
            public const string FixedPriceCurrencyForBp = "BOY_50";
            public const string TaskStatus = "BOY_51";

            public const string FixedPriceCurrencyForSalesOrder = "BOY_68";

            public const string TransportUnitRegistration = "BOY_70";
            public const string TransportTimeRegistration = "BOY_71";

            /// <summary>
            /// Owner combo, filled by SetupDefaultValues with the employees plus a leading "-1"
            /// entry for no owner.
            /// </summary>
            public const string Owner = "BOY_95";
        }

        /// <summary>
        /// Multi-line remark fields, created with AddTextArea and counted among the editable
        /// fields.
        /// </summary>
        private struct TextArea
        {
            public const string InternalRemark = "BOY_58";
            public const string ExternalRemark = "BOY_59";
        }

        /// <summary>
        /// UIDs of the linked buttons. The connected-object button's linked object type is switched
        /// at runtime by SetConnectedObjectType; the others keep the type given in DesignForm.
        /// </summary>
        private struct LinkedButton
        {
            public const string ConnectedObject = "BOY_38";
            public const string HourlyRateItem = "BOY_39";
            public const string CardCode = "BOY_63";
            public const string TransportRegistrationItemCode = "BOY_80";
            public const string TransportTimeRegistrationItemCode = "BOY_81";
        }

        /// <summary>
        /// Reacts to successful data events of this form only. A load restores every derived value
        /// and layout choice for the loaded record. An add may write the task id to a sales order
        /// line and then refreshes the task cache, an update refreshes the cache, and a delete
        /// clears the display value and refreshes the cache.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);
            if (pVal.FormTypeEx == FormType)
            {
                // Runs only after a load has succeeded, because the helpers below read the freshly
                // loaded datasource values.
                if (pVal.IsDataLoad() && pVal.ActionSuccess && !pVal.BeforeAction)
                {
                    try
                    {
                        // Freezing the form keeps the many visibility and value changes below from
                        // redrawing one by one; the finally block makes sure the form is unfrozen
                        // even if a helper throws.
                        eventForm.Freeze();
                        SetAllocatedHoursTotal(eventForm);
                        SetBilledAmount(eventForm);
                        // Must run before HandleBillingTypeChanged so that the connected-object
                        // display value and choose-from-list match the loaded record.
                        SetConnectedObjectType(eventForm);
                        // Passing false keeps the stored task status; with true the configured
                        // default status for the billing type would overwrite it.
                        HandleBillingTypeChanged(eventForm, applyDefaultValues: false);
                        string connectedObjectType = eventForm.ComboBoxes[ComboBox.ConnectedObjectType].GetDataSourceValueAsString();
                        // Connection type "17" is the sales-order type, as ChooseSalesOrder shows;
                        // for it the profit centre, project and billing format fields are hidden.
                        SetVisibility(eventForm, connectedObjectType != "17");
                        // Must come after the status combo has its loaded value, since editability
                        // and the two status captions are derived from it.
                        OpenCloseTaskEditablility(eventForm);
                        // ShowHideCardCode throws for any connection type other than "", "2" or
                        // "17", so a loaded record with another type stops here.
                        ShowHideCardCode(eventForm, connectedObjectType);
                        eventForm.Matrixes[Matrix.AllocatedEmployees.Uid].UpdateRowHeaderNumbers(
                            UpdateRowHeaderNumbersReasonForUpdate.AddOrRemoveOrMoveRow);
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
                else if (pVal.IsDataAdd() && pVal.ActionSuccess)
                {
                    // The task id is read from the DocEntry edit after the add has succeeded, so
                    // it already holds the number just assigned.
                    int salesOrderDocEntry = eventForm.UserDatasources[UserDatasource.SalesOrderDocEntry].ValueAsInteger;
                    int taskId = eventForm.EditTexts[EditText.DocEntry].ValueAsInteger;
                    // Zero means the form was not opened from a sales order line, and no line is
                    // touched.
                    if (salesOrderDocEntry != 0)
                    {
                        int lineNum = eventForm.UserDatasources[UserDatasource.SalesOrderLineNum].ValueAsInteger;
                        SalesOrderController.UpdateTaskIdOnSalesOrderLine(salesOrderDocEntry, lineNum, taskId);
                        // Reset so that a later add in the same form instance does not write the
                        // id to the same line again.
                        eventForm.UserDatasources[UserDatasource.SalesOrderDocEntry].ValueAsInteger = 0;
                    }

                    // The cache is refreshed after every successful add, update and delete so
                    // other parts of the add-on see the change.
                    TaskController.RefreshCache();
                }
                else if (pVal.IsDataUpdate() && pVal.ActionSuccess)
                {
                    TaskController.RefreshCache();
                }
                else if (pVal.IsDataDelete() && pVal.ActionSuccess)
                {
                    // The display value lives in a user datasource that the delete does not clear,
                    // so without this the old connection text would stay on screen.
                    ClearConnectedObjectDisplayValue(eventForm);
                    TaskController.RefreshCache();
                }
            }
        }

        /// <summary>
        /// Derives read-only state from the task status. The status code in the combo datasource is
        /// mapped to a TaskStatus, whose CanRegisterHours and CanBeBilled flags set the two green
        /// or maroon info captions and whose TaskIsEditable flag enables or disables the listed
        /// fields. The optional warning is requested only when the user changes the status combo.
        /// </summary>
        private static void OpenCloseTaskEditablility(B1Form eventForm, bool warnIfUnInvoicedRegistrations = false)
        {
            string taskStatus = eventForm.ComboBoxes[ComboBox.TaskStatus].GetDataSourceValueAsString();
            BillingType billingType = (BillingType) eventForm.ComboBoxes[ComboBox.BillingType]
                                                             .GetDataSourceValueAsInteger();
            // The combo holds only the status code; the flags that drive everything below come
            // from TaskStatusController.
            TaskStatus status = TaskStatusController.GetTaskStatusFromCode(taskStatus);

            // A count is looked up only when the task is billable, the new status excludes it from
            // billing and the caller asked for the warning; loads and saves never show the message
            // box.
            if (billingType != BillingType.NotBillable && !status.CanBeBilled && warnIfUnInvoicedRegistrations)
            {
                int unInvoicedRegistrations =
                    RegistrationController.GetNumberOfInvoicedRegistrationsForTask(
                        eventForm.EditTexts[EditText.DocEntry].ValueAsInteger);
                // A count of 0 shows nothing; any positive count is shown in one message box.
                if (unInvoicedRegistrations > 0)
                    Notification.MessageBox($"Warning. There are {unInvoicedRegistrations} un-invoiced registrations on this task.");
            }

            B1StaticText infoCanRegisterHours = eventForm.StaticTexts[StaticText.CanRegisterHours];
            if (status.CanRegisterHours)
            {
                infoCanRegisterHours.Caption = Translation.UsersCanRegisterTimeOnThisTask;
                infoCanRegisterHours.ForeColorEx = System.Drawing.Color.DarkGreen;
            }
            else
            {
                infoCanRegisterHours.Caption = Translation.UsersCanNotRegisterTimeOnThisTask;
                infoCanRegisterHours.ForeColorEx = System.Drawing.Color.Maroon;
            }
            B1StaticText infoCanBeBilled = eventForm.StaticTexts[StaticText.CanBeBilled];
            if (status.CanBeBilled)
            {
                infoCanBeBilled.Caption = Translation.TaskWillBeIncludedInBillingProcess;
                infoCanBeBilled.ForeColorEx = System.Drawing.Color.DarkGreen;
            }
            else
            {
                infoCanBeBilled.Caption = Translation.TaskWillNotBeIncludedInBillingProcess;
                infoCanBeBilled.ForeColorEx = System.Drawing.Color.Maroon;
            }

            // Items missing from this list, such as the connection type, connected object, card
            // code, card name and invoiced amount, are governed by the per-mode rules set in
            // OpenForm instead, so a newly added editable field has to be added here to follow the
            // task status.
            EnableDisableFields(status.TaskIsEditable, eventForm,
                                ComboBox.BillingType,
                                ComboBox.Owner,
                                EditText.Budget,
                                EditText.Description,
                                EditText.EndDate,
                                TextArea.ExternalRemark,
                                EditText.FixedPriceForBp,
                                ComboBox.FixedPriceCurrencyForBp,
                                TextArea.InternalRemark,
                                ComboBox.BillingFormat,
                                EditText.HourlyRateItem,
                                EditText.Name,
                                EditText.ProfitCentre1,
                                EditText.ProfitCentre2,
                                EditText.ProfitCentre3,
                                EditText.ProfitCentre4,
                                EditText.ProfitCentre5,
                                EditText.Project,
                                EditText.StartDate,
                                ComboBox.TaskType,
                                Matrix.AllocatedEmployees.Uid,
                                Buttons.AddEmployee,
                                Buttons.RemoveEmployee,
                                EditText.TransportTimeItemCode,
                                EditText.TransportUnitItemCode,
                                ComboBox.TransportUnitRegistration,
                                ComboBox.TransportTimeRegistration);
        }

        /// <summary>
        /// Sets Enabled on every UID through the generic Items collection, so any item type can be
        /// passed; every UID must exist on the form.
        /// </summary>
        private static void EnableDisableFields(bool enabled, B1Form eventForm, params string[] fields)
        {
            foreach (string field in fields)
            {
                eventForm.Items[field].Enabled = enabled;
            }
        }

        /// <summary>
        /// Handles menu events for opening the form, switching to add or find mode and removing a
        /// record; the auto-number setup runs first for every menu event that reaches this
        /// override.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // Keeps the auto-numbered name field in step with the menu action, for example giving
            // a new number when add mode starts.
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.Name);

            // The menu entry whose UID equals FormType opens a fresh task form; it is handled
            // before the action.
            if (pVal.MenuUID == FormType && pVal.BeforeAction)
            {
                OpenForm();
            }
            else if (eventForm.TypeEx == FormType && pVal.MenuUID == "1282" && !pVal.BeforeAction)
            {
                // add record
                SwitchToAddMode(eventForm);
            }
            else if (eventForm.TypeEx == FormType && pVal.MenuUID == "1281" && !pVal.BeforeAction)
            {
                // find mode
                SwitchToFindMode(eventForm);
            }
            else if (eventForm.TypeEx == FormType && pVal.MenuUID == "1283" && pVal.BeforeAction) //remove record
            {   
                // Handled before the action so that setting BubbleEvent to false can still cancel
                // the removal.
                CheckAndConfirmRemovalOfTask(pVal, eventForm);
            }
        }

        /// <summary>
        /// Prepares the form for a search: recomputes the hours total, resets price and item
        /// visibility, clears the display value and both status captions and shows the card code so
        /// it can be searched on.
        /// </summary>
        private static void SwitchToFindMode(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                SetAllocatedHoursTotal(eventForm);
                HandleBillingTypeChanged(eventForm, applyDefaultValues: false);
                ClearConnectedObjectDisplayValue(eventForm);
                // An empty connection type takes the same branch as "17", so the card code field
                // and its linked button become visible in find mode.
                ShowHideCardCode(eventForm, string.Empty);
                eventForm.StaticTexts[StaticText.CanBeBilled].Caption = string.Empty;
                eventForm.StaticTexts[StaticText.CanRegisterHours].Caption = string.Empty;

                // User datasources are not tied to a record, so they are blanked here to keep
                // values of the previously shown record off the search screen.
                eventForm.UserDatasources[UserDatasource.FixedPriceCurrencyForSalesOrder].ValueAsString = string.Empty;
                eventForm.UserDatasources[UserDatasource.BilledAmount].ValueAsString = string.Empty;
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Prepares a blank task after the add-record menu: the hours total is recomputed, price
        /// fields are reset and MakeFormReadyForNewEntry fills the configured defaults before the
        /// display value is cleared.
        /// </summary>
        private static void SwitchToAddMode(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                SetAllocatedHoursTotal(eventForm);
                HandleBillingTypeChanged(eventForm, applyDefaultValues: false);
                // Also runs ChangeConnectionType when a default connection type is configured,
                // which can change visibility again.
                MakeFormReadyForNewEntry(eventForm);
                ClearConnectedObjectDisplayValue(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Allows a delete only for tasks without time registrations and only after the user
        /// confirms; in every other case BubbleEvent is set to false so the delete does not go
        /// ahead.
        /// </summary>
        private static void CheckAndConfirmRemovalOfTask(B1MenuEvent pVal, B1Form eventForm)
        {
            // The check uses the id shown in the DocEntry edit, so it applies to the record
            // currently displayed.
            bool canRemove = RegistrationController.TaskHasTimeRegistrations(eventForm.EditTexts[EditText.DocEntry].ValueAsInteger) == false;
            if (canRemove)
            {
                bool yes = Notification.Prompt(Translation.AreYouSureYouWantToDeleteThisTask);
                if (yes)
                {
                    // On confirmation the derived fields are refreshed before the delete
                    // continues; the display value and cache are handled after success in
                    // EventFormData.
                    SetAllocatedHoursTotal(eventForm);
                    HandleBillingTypeChanged(eventForm, applyDefaultValues: false);
                }
                else
                {
                    pVal.BubbleEvent = false;
                }
            }
            else
            {
                Notification.StatusbarError(Translation.TaskCannotBeDeletedDueToTimeRegistrations);
                pVal.BubbleEvent = false;
            }
        }

        private static void ClearConnectedObjectDisplayValue(B1Form eventForm)
        {
            eventForm.UserDatasources[UserDatasource.ConnectedObjectDisplayValue].ValueAsString = string.Empty;
        }


        /// <summary>
        /// Every item event first passes through the base class and three generic helpers:
        /// auto-number after add, blocking selection of the row-number column, and applying
        /// SetupDefaultValues when a logged instance opens. The switch then dispatches on the form
        /// type. Within this form the checks form one else-if chain, so at most one handler runs
        /// per event and the order of the branches decides which one wins.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.Name);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.AllocatedEmployees.Uid, Matrix.AllocatedEmployees.Columns.Hash);
            // SetupDefaultValues is passed as a callback, so combo valid values and profit-centre
            // captions are also set up on that path, not only in OpenForm.
            pVal.SetupLogInstanceOpen(FormType, FormType, eventForm, SetupDefaultValues);

            switch (pVal.FormTypeEx)
            {
                // Every handler in this case receives the same pVal, and several of them cancel
                // the event by setting BubbleEvent to false.
                case FormType:
                    {
                        //add new employee
                        if (pVal.IsItemPressed(Buttons.AddEmployee))
                        {
                            AddEmployee(eventForm, pVal);
                        }
                        //remove employee
                        else if (pVal.IsItemPressed(Buttons.RemoveEmployee))
                        {
                            RemoveEmployee(eventForm, pVal);
                        }
                        //emplpoyee CFL
                        else if (pVal.IsChooseFromList(Matrix.AllocatedEmployees.Uid,
                                                       Matrix.AllocatedEmployees.Columns.EmployeeId,
                                                       ChooseFromList.EmployeeCode))
                        {
                            ChooseEmployee(pVal, eventForm);
                        }
                        //connectedObject BusinessPartner CFL
                        else if (pVal.IsChooseFromList(EditText.ConnectedObjectId,
                                                       ChooseFromList.ConnectedObjectBusinessPartner) &&
                                 !pVal.IsFormModeFind)
                        {
                            ChooseBusinessPartner(pVal, eventForm);
                        }
                        //connected object Sales Order CFL
                        else if (pVal.IsChooseFromList(EditText.ConnectedObjectId,
                                                       ChooseFromList.ConnectedObjectSalesOrder))
                        {
                            ChooseSalesOrder(pVal, eventForm);
                        }
                        //ProfitCentre1 CFL
                        else if (pVal.IsChooseFromList(EditText.ProfitCentre1,
                                                       ChooseFromList.ProfitCentre1))
                        {
                            ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre1);
                        }
                        // ProfitCentre2 CFL
                        else if (pVal.IsChooseFromList(EditText.ProfitCentre2,
                                                       ChooseFromList.ProfitCentre2))
                        {
                            ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre2);
                        }
                        // ProfitCentre3 CFL
                        else if (pVal.IsChooseFromList(EditText.ProfitCentre3, 
                                                       ChooseFromList.ProfitCentre3))
                        {
                            ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre3);
                        }
                        // ProfitCentre4 CFL
                        else if (pVal.IsChooseFromList(EditText.ProfitCentre4, 
                                                       ChooseFromList.ProfitCentre4))
                        {
                            ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre4);
                        }
                        // ProfitCentre5 CFL
                        else if (pVal.IsChooseFromList(EditText.ProfitCentre5, 
                                                       ChooseFromList.ProfitCentre5))
                        {
                            ChooseProfitCentres(pVal, eventForm, EditText.ProfitCentre5);
                        }
                        //Project CFL
                        else if (pVal.IsChooseFromList(EditText.Project,
                                                       ChooseFromList.Project))
                        {
                            ChooseProject(pVal, eventForm);
                        }
                        //Item CFL
                        else if (pVal.IsChooseFromList(EditText.HourlyRateItem,
                                                       ChooseFromList.Item))
                        {
                            // The item list attached to the hourly rate field; like the other
                            // single-value lists it copies the first selected code and moves an
                            // OK-mode form into update mode.
                            ChooseTimeItem(pVal, eventForm);
                        }
                        //TransportRegistrationItem CFL
                        else if (pVal.IsChooseFromList(EditText.TransportUnitItemCode,
                                                       ChooseFromList.TransportUnitItemCode))
                        {
                            ChooseTransportUnitItem(pVal, eventForm);
                        }
                        //TransportTimeRegistrationItem CFL
                        else if (pVal.IsChooseFromList(EditText.TransportTimeItemCode,
                                                       ChooseFromList.TransportTimeItemCode))
                        {
                            ChooseTransportTimeItem(pVal, eventForm);
                        }
                        else if (pVal.IsValidate(Matrix.AllocatedEmployees.Uid, Matrix.AllocatedEmployees.Columns.Hours))
                        {
                            ValidateEnteredHoursForAllocatedEmployee(pVal, eventForm);
                        }
                        else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.AfterActionSuccess))
                        {
                            //add record
                            ClearScreenAfterAdd(eventForm);
                        }
                        else if (pVal.IsItemPressed("1", BoFormMode.fm_OK_MODE, EventState.AfterActionSuccess))
                        {
                            OpenCloseTaskEditablility(eventForm);
                        }
                        else if (pVal.IsItemPressed("1", EventState.BeforeAction))
                        {
                            if (eventForm.Mode == BoFormMode.fm_ADD_MODE || eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                            {
                                ValidateForm(pVal, eventForm);
                            }
                        }
                        else if (pVal.IsComboSelect(ComboBox.ConnectedObjectType)
                                 && pVal.ItemChanged)
                        {
                            ChangeConnectionType(eventForm);
                        }
                        else if (pVal.IsComboSelect(ComboBox.BillingType) && pVal.ItemChanged)
                        {
                            //handle billing type changed
                            HandleBillingTypeChanged(eventForm, applyDefaultValues: true);
                        }
                        else if (pVal.GotFocus(EditText.ConnectedObjectId))
                        {
                            SetConnectedObjectType(eventForm);
                        }
                        else if (pVal.IsComboSelect(ComboBox.TaskStatus, EventState.AfterAction) && !pVal.IsFormModeFind)
                        {
                            OpenCloseTaskEditablility(eventForm, warnIfUnInvoicedRegistrations: true);
                        }
                        else if (pVal.IsItemPressed(LinkedButton.ConnectedObject, EventState.BeforeAction))
                        {
                            PressObjectTypeLinkedButton(pVal, eventForm);
                        }
                        else if (pVal.IsValidate(EditText.Budget))
                        {
                            CheckForNegativeValue(eventForm,pVal);
                        }
                        else if (pVal.IsValidate(EditText.FixedPriceForBp))
                        {
                            CheckForNegativeValue(eventForm, pVal);
                        }


                        break;
                    }
                // A different form type, "9999", whose first DB datasource is the task table:
                // choosing a row opens it in this task form instead of the default handling.
                case "9999":
                    {
                        // && binds tighter than ||, so the row check applies only to the
                        // double-click on matrix "7"; pressing button "1" is handled whatever row
                        // is current.
                        if (pVal.IsItemPressed("1", EventState.BeforeAction) ||
                            pVal.IsDoubleClick("7", EventState.BeforeAction) && pVal.Row != 0)
                        {
                            // All three conditions must hold: checkbox "11" ticked, at least one
                            // DB datasource, and the first one being @BOY_38_TASK.
                            if (eventForm.CheckBoxes["11"].Checked && eventForm.DBDatasources.Count > 0 && eventForm.DBDatasources[0].TableName == "@BOY_38_TASK")
                            {
                                B1Matrix matrix = eventForm.Matrixes["7"];
                                // -1 means no row is selected, and the event then continues
                                // unchanged.
                                int row = matrix.GetNextSelectedRow();
                                if (row != -1)
                                {
                                    int? docEntry = null;
                                    // Reads the DocNum column first and falls back to DocEntry;
                                    // any exception from either read is swallowed, and if neither
                                    // column can be read docEntry stays null and the default
                                    // handling continues.
                                    try
                                    {
                                        docEntry = matrix.Columns["DocNum"].GetValueAsInteger(row);
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            docEntry = matrix.Columns["DocEntry"].GetValueAsInteger(row);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    if (docEntry.HasValue)
                                    {
                                        // Cancelling the original action stops the default
                                        // handling, and the number read is passed to OpenForm as
                                        // the task id.
                                        pVal.BubbleEvent = false;
                                        OpenForm(docEntry.Value);
                                    }
                                }
                            }
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Reads the value through the datasource of the item that raised the validate event, so
        /// one method serves both budget and fixed price. Only values below zero are rejected, and
        /// zero passes; rejecting sets BubbleEvent to false and shows a status-bar error.
        /// </summary>
        private static void CheckForNegativeValue(B1Form eventForm, B1ItemEvent pVal)
        {// checks whether numeric value is negative and alerts whenever wrong
            if (eventForm.EditTexts[pVal.ItemUID].GetDataSourceValueAsDouble() < 0)
            {
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.NotAllowToHaveANegativeValue);
            }
        }

        /// <summary>
        /// Reads the validated cell by the event's item, column and row. A negative value cancels
        /// the validation and shows an error. Otherwise every row is summed again; for example 2.5
        /// and 4 hours on two rows give an allocated total of 6.5.
        /// </summary>
        private static void ValidateEnteredHoursForAllocatedEmployee(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.Matrixes[pVal.ItemUID].Columns[pVal.ColUID].GetValueAsDouble(pVal.Row) < 0)
            {
                Notification.StatusbarError("Negative hours are is not allowed");
                pVal.BubbleEvent = false;
            }
            else
            {
                SetAllocatedHoursTotal(eventForm);
            }
        }

        /// <summary>
        /// For a sales-order connection ("17") the stored id is opened through the application's
        /// OpenForm and the default link action is cancelled; for any other type the linked
        /// button's own object type, set by SetConnectedObjectType, is left to act.
        /// </summary>
        private static void PressObjectTypeLinkedButton(B1ItemEvent pVal, B1Form eventForm)
        {
            var docDataSource = eventForm.DBDatasources["@BOY_38_TASK"];
            string objectType = docDataSource.GetValueAsString("U_BOY_CONNOBJ");

            if (objectType == "17")
            {
                string id = docDataSource.GetValueAsString("U_BOY_CONNOBJID");
                Connection.SboApplication.OpenForm(objectType, id);
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Resets everything tied to the old connection before the new type is applied: the shown
        /// id, the stored id and the business partner code and name. For the sales-order type it
        /// also sets U_BOY_INV_FORM to 2, the same field the billing format combo is bound to.
        /// Visibility and the card-code layout then follow the new type. Called from the combo
        /// handler and from MakeFormReadyForNewEntry.
        /// </summary>
        private static void ChangeConnectionType(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                eventForm.EditTexts[EditText.ConnectedObjectId].SetDatasourceValue(String.Empty);
                var docDataSource = eventForm.DBDatasources["@BOY_38_TASK"];
                docDataSource.SetValue("U_BOY_CONNOBJID", String.Empty);
                docDataSource.SetValue("U_BOY_BP_C", String.Empty);
                docDataSource.SetValue("U_BOY_BP_N", String.Empty);
                string connectedObjectType = eventForm.ComboBoxes[ComboBox.ConnectedObjectType].GetDataSourceValueAsString();
                if (connectedObjectType == "17")
                {
                    docDataSource.SetValue("U_BOY_INV_FORM", 2);
                }

                SetVisibility(eventForm, connectedObjectType != "17");
                ShowHideCardCode(eventForm, connectedObjectType);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Lays out the customer fields by connection type. For "" and "17" the card code and its
        /// link are shown below the connected object with the name below that. For "2" the code is
        /// hidden and the name moves up directly below the connected object. Any other value throws
        /// ArgumentOutOfRangeException, so a new connection type needs a case here.
        /// </summary>
        private static void ShowHideCardCode(B1Form eventForm, string connectionType)
        {
            var cardCode = eventForm.EditTexts[EditText.CardCode];
            var cardName = eventForm.EditTexts[EditText.CardName];   
            var infoButton = eventForm.LinkedButtons[LinkedButton.CardCode];

            switch (connectionType)
            {
                case "":
                case "17":
                    infoButton.Visible = true;
                    cardCode.Visible = true;
                    // PlaceBelow repositions the items, so the layout changes each time this runs
                    // and not only their visibility.
                    cardCode.PlaceBelow(EditText.ConnectedObjectId);
                    cardName.PlaceBelow(cardCode);
                    break;
                case "2":
                    infoButton.Visible = false;
                    cardCode.Visible = false;
                    cardName.PlaceBelow(EditText.ConnectedObjectId);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("connectionType", $"Unknown connection type: {connectionType}");
            }
        }

        /// <summary>
        /// Runs after a successful add while the form is still in add mode: totals and billed
        /// amount are recomputed from the now empty record, and the configured defaults are applied
        /// again.
        /// </summary>
        private static void ClearScreenAfterAdd(B1Form eventForm)
        {
            SetAllocatedHoursTotal(eventForm);
            SetBilledAmount(eventForm);
            MakeFormReadyForNewEntry(eventForm);
            ClearConnectedObjectDisplayValue(eventForm);
        }

        /// <summary>
        /// Uses only the first selected row; its DocEntry is resolved through the controller as a
        /// sales-order ("17") connected object and copied into the form.
        /// </summary>
        private static void ChooseSalesOrder(B1ItemEvent pVal, B1Form eventForm)
        {
            string docEntry = pVal.SelectedObjects.GetValueAsString("DocEntry", 0);
            IConnectedObject connectedObject =
                ConnectedObjectController.GetConnectedObject("17", docEntry);

            SetConnectedObjectFields(connectedObject, eventForm);
        }

        /// <summary>
        /// Uses only the first selected row; its CardCode is resolved as a business-partner ("2")
        /// connected object and copied into the form.
        /// </summary>
        private static void ChooseBusinessPartner(B1ItemEvent pVal, B1Form eventForm)
        {
            string cardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            IConnectedObject connectedObject =
                ConnectedObjectController.GetConnectedObject("2", cardCode);

            SetConnectedObjectFields(connectedObject, eventForm);
        }

        /// <summary>
        /// Called with false for sales-order connections. Profit centre 1, project, the hourly-rate
        /// linked button and billing format are always toggled. Dimensions 2–5 are toggled only
        /// when multi-dimension cost accounting is on and the dimension is active, so inactive
        /// dimensions stay hidden as SetupDefaultValues left them.
        /// </summary>
        private static void SetVisibility(B1Form eventForm, bool visible)
        {
            eventForm.StaticTexts[StaticText.ProfitCentre1].Visible = visible;

            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension2().Active)
                {
                    eventForm.StaticTexts[StaticText.ProfitCentre2].Visible = visible;
                    eventForm.EditTexts[EditText.ProfitCentre2].Visible = visible;
                }
                if (CostAccountingHelper.Dimension3().Active)
                {
                    eventForm.StaticTexts[StaticText.ProfitCentre3].Visible = visible;
                    eventForm.EditTexts[EditText.ProfitCentre3].Visible = visible;
                }
                if (CostAccountingHelper.Dimension4().Active)
                {
                    eventForm.StaticTexts[StaticText.ProfitCentre4].Visible = visible;
                    eventForm.EditTexts[EditText.ProfitCentre4].Visible = visible;
                }
                if (CostAccountingHelper.Dimension5().Active)
                {
                    eventForm.StaticTexts[StaticText.ProfitCentre5].Visible = visible;
                    eventForm.EditTexts[EditText.ProfitCentre5].Visible = visible;
                }
            }

            eventForm.StaticTexts[StaticText.Project].Visible = visible;
            eventForm.EditTexts[EditText.ProfitCentre1].Visible = visible;
            eventForm.EditTexts[EditText.Project].Visible = visible;
            eventForm.LinkedButtons[LinkedButton.HourlyRateItem].Visible = visible;
            eventForm.StaticTexts[StaticText.BillingFormat].Visible = visible;
            eventForm.ComboBoxes[ComboBox.BillingFormat].Visible = visible;
        }

        /// <summary>
        /// Shows the price and item fields that fit the billing type and connection type. It first
        /// hides all eight price and item controls so every call starts from the same state, then
        /// re-shows the ones the chosen case needs. With applyDefaultValues true it also sets the
        /// task status from the configured default for that billing type, if one is configured.
        /// </summary>
        private static void HandleBillingTypeChanged(B1Form eventForm, bool applyDefaultValues)
        {
            B1StaticText fixedPriceTextForBp = eventForm.StaticTexts[StaticText.FixedPrice];
            B1StaticText hourlyRateItemText = eventForm.StaticTexts[StaticText.Item];

            B1ComboBox fixedPriceCurrencyComboBoxForBp = eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForBp];
            B1EditText fixedPriceEditText = eventForm.EditTexts[EditText.FixedPriceForBp];
            B1EditText hourlyRateItemEditText = eventForm.EditTexts[EditText.HourlyRateItem];
            B1ComboBox fixedPriceCurrencyComboBoxForSalesOrder = eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForSalesOrder];
            B1EditText fixedPriceEditTextForSalesOrder = eventForm.EditTexts[EditText.FixedPriceForSalesOrder];
            B1LinkedButton hourlyRateItemLinkedButton = eventForm.LinkedButtons[LinkedButton.HourlyRateItem];

            fixedPriceCurrencyComboBoxForBp.Visible = false;
            fixedPriceEditText.Visible = false;
            fixedPriceTextForBp.Visible = false;
            fixedPriceCurrencyComboBoxForSalesOrder.Visible = false;
            fixedPriceEditTextForSalesOrder.Visible = false;
            hourlyRateItemEditText.Visible = false;
            hourlyRateItemText.Visible = false;
            hourlyRateItemLinkedButton.Visible = false;

            // The configuration is read on each call, so changes to it apply without reopening the
            // form.
            Configuration configuration = ConfigurationController.GetConfiguration();

            var dataSource = eventForm.DBDatasources["@BOY_38_TASK"];
            BillingType billingType =
                (BillingType) eventForm.ComboBoxes[ComboBox.BillingType].GetDataSourceValueAsInteger();
            // The task's DocEntry selects which sales order lines are linked to this task in
            // GetTaskLines.
            int docEntry = dataSource.GetValueAsInteger("DocEntry");

            var taskLines = new List<SalesOrderLine>();
            var connectedObjectType = eventForm.ComboBoxes[ComboBox.ConnectedObjectType].GetDataSourceValueAsString();
            // Sales order lines are looked up only for the sales-order connection type; for other
            // types the list stays empty.
            if (connectedObjectType == "17")
            {
                int salesOrderEntry = dataSource.GetValueAsInteger("U_BOY_CONNOBJID");
                // LineNum is set only when OpenForm received sales order data; then that single
                // line is used instead of the lines linked to the task.
                string lineNum = eventForm.UserDatasources[UserDatasource.SalesOrderLineNum].ValueAsString;
                if (string.IsNullOrEmpty(lineNum))
                {
                    taskLines = SalesOrderController.GetTaskLines(salesOrderEntry, docEntry).ToList();
                }
                else
                {
                    // The stored value is text, so it is converted to int before the line is
                    // fetched.
                    taskLines.Add(SalesOrderController.GetLine(salesOrderEntry, Convert.ToInt32(lineNum)));
                }
            }

            // The message also appears on load and mode switches, since those call this method
            // too, whenever a billable sales-order task has no matching line.
            if (connectedObjectType == "17" &&
                taskLines.Count == 0 &&
                billingType != BillingType.NotBillable)
            {
                Notification.MessageBox(Translation.ThisTaskIsNotConnectedToASalesOrderLine);
            }

            switch (billingType)
            {
                case BillingType.FixedPrice:
                    {
                        // For a sales-order connection the price comes from the order and is shown
                        // in the read-only sales-order fields instead of the editable
                        // business-partner price.
                        if (connectedObjectType == "17")
                        {
                            fixedPriceTextForBp.Visible = true;
                            fixedPriceCurrencyComboBoxForSalesOrder.Visible = true;
                            fixedPriceEditTextForSalesOrder.Visible = true;

                            if (taskLines.Count() > 0)
                            {
                                // The price is the sum of the line totals and the currency is the
                                // first line's header currency; for example totals of 100 and 250
                                // give a fixed price of 350.
                                fixedPriceEditTextForSalesOrder.SetDatasourceValue(taskLines.Sum(x => x.Total));

                                fixedPriceCurrencyComboBoxForSalesOrder.SetDatasourceValue(taskLines.First().HeaderCurrency);
                            }
                            else
                            {
                                // With no lines the sales-order price is zeroed, its currency
                                // cleared and the billing type combo set to value 3.
                                fixedPriceEditTextForSalesOrder.SetDatasourceValue(0d);
                                fixedPriceCurrencyComboBoxForSalesOrder.SetDatasourceValue(String.Empty);
                                eventForm.ComboBoxes[ComboBox.BillingType].SelectByValue(3);
                            }
                        }
                        else
                        {
                            // For other connections the editable price with its currency and the
                            // hourly rate item are shown together.
                            fixedPriceCurrencyComboBoxForBp.Visible = true;
                            fixedPriceEditText.Visible = true;
                            fixedPriceTextForBp.Visible = true;
                            hourlyRateItemEditText.Visible = true;
                            hourlyRateItemText.Visible = true;
                            hourlyRateItemLinkedButton.Visible = true;
                        }

                        if (applyDefaultValues && !String.IsNullOrEmpty(configuration.DefaultTaskStatusFixedPrice))
                        {
                            eventForm.ComboBoxes[ComboBox.TaskStatus].SelectByValue(configuration.DefaultTaskStatusFixedPrice);
                        }


                        break;
                    }
                case BillingType.HourlyRate:
                    {
                        if (connectedObjectType != "17")
                        {
                            hourlyRateItemEditText.Visible = true;
                            hourlyRateItemText.Visible = true;
                            hourlyRateItemLinkedButton.Visible = true;
                        }
                        // Hourly billing always zeroes the business-partner fixed price, so an
                        // amount entered earlier under fixed price is not kept.
                        fixedPriceEditText.SetDatasourceValue(0d);

                        // The same fallback to billing type value 3 as in the fixed-price case
                        // when a sales-order task has no lines.
                        if (connectedObjectType == "17" && taskLines.Count == 0)
                        {
                            eventForm.ComboBoxes[ComboBox.BillingType].SelectByValue(3);
                        }

                        if (applyDefaultValues && !String.IsNullOrEmpty(configuration.DefaultTaskStatusForHourlyRate))
                        {
                            eventForm.ComboBoxes[ComboBox.TaskStatus].SelectByValue(configuration.DefaultTaskStatusForHourlyRate);
                        }

                        break;
                    }
                case BillingType.NotBillable:
                    {
                        // Not-billable tasks, and any unlisted billing type below, also get a zero
                        // fixed price.
                        fixedPriceEditText.SetDatasourceValue(0d);

                        if (applyDefaultValues && !String.IsNullOrEmpty(configuration.DefaultTaskStatusNotBillable))
                        {
                            eventForm.ComboBoxes[ComboBox.TaskStatus].SelectByValue(configuration.DefaultTaskStatusNotBillable);
                        }

                        break;
                    }
                default:
                    {
                        fixedPriceEditText.SetDatasourceValue(0d);
                        break;
                    }
            }
        }

        /// <summary>
        /// Configures the connected-object field from the stored type. For "2" the business-partner
        /// list keyed on CardCode and the business-partner link are used; for "17" the sales-order
        /// list keyed on DocNum and the order link. Any other value, including empty, warns and
        /// clicks the type combo. If an id is stored, its display text is looked up and written to
        /// the user datasource the edit is bound to.
        /// </summary>
        private static void SetConnectedObjectType(B1Form eventForm)
        {
            var docDataSource = eventForm.DBDatasources["@BOY_38_TASK"];
            string connObjType = docDataSource.GetValueAsString("U_BOY_CONNOBJ");

            B1ComboBox connObjTypeCombo = eventForm.ComboBoxes[ComboBox.ConnectedObjectType];
            B1LinkedButton connObjTypeLinkButton = eventForm.LinkedButtons[LinkedButton.ConnectedObject];
            B1EditText connectedObjectIdEdit = eventForm.EditTexts[EditText.ConnectedObjectId];

            switch (connObjType)
            {
                case "2":
                    connectedObjectIdEdit.SetChooseFromList(ChooseFromList.ConnectedObjectBusinessPartner, "CardCode");
                    connObjTypeLinkButton.LinkedObject = BoLinkedObject.lf_BusinessPartner;
                    break;
                case "17":
                    connObjTypeLinkButton.LinkedObject = BoLinkedObject.lf_Order;
                    connectedObjectIdEdit.SetChooseFromList(ChooseFromList.ConnectedObjectSalesOrder, "DocNum");
                    break;
                default:
                    Notification.StatusbarWarning(Translation.PleaseSelectConnectionTypeFirst);
                    // Clicking the combo moves the user to it, so a connection type is chosen
                    // before an object.
                    connObjTypeCombo.Click();
                    break;
            }

            string connObjId = docDataSource.GetValueAsString("U_BOY_CONNOBJID");
            // With no stored id the display value is left unchanged; callers that need it empty
            // clear it themselves.
            if (!String.IsNullOrEmpty(connObjId))
            {
                string connObjDisplay =
                    ConnectedObjectController.GetConnectedObject(connObjType, connObjId).DisplayValue;
                eventForm.UserDatasources[UserDatasource.ConnectedObjectDisplayValue].ValueAsString =
                    connObjDisplay;
            }
        }

        /// <summary>
        /// Rejects the save when an employee appears more than once; otherwise builds a Task from
        /// the header datasource and lets TaskController.ValidateTask decide. Either failure shows
        /// a status-bar error and sets BubbleEvent to false.
        /// </summary>
        private static void ValidateForm(B1ItemEvent pVal, B1Form eventForm)
        {
            List<string> doubleEmployees = ValidateAllocatedEmployees(eventForm);
            if (doubleEmployees.Count == 0)
            {
                var docDatasource = eventForm.DBDatasources["@BOY_38_TASK"];
                int docEntry = docDatasource.GetValueAsInteger("DocEntry");
                string name = docDatasource.GetValueAsString("U_BOY_NAME");

                DateTime startDate = docDatasource.GetValueAsDateTime("U_BOY_ST_DT");
                string cType = docDatasource.GetValueAsString("U_BOY_CONNOBJ");
                string cObj = docDatasource.GetValueAsString("U_BOY_CONNOBJID");
                // Stays null when no connected object id is stored; the task is then validated
                // without a connection.
                IConnectedObject connectedObject = null;
                if (!String.IsNullOrEmpty(cObj))
                {
                    connectedObject = ConnectedObjectController.GetConnectedObject(cType, cObj);
                }

                string item = docDatasource.GetValueAsString("U_BOY_ITM");
                BillingType billType = (BillingType) docDatasource.GetValueAsInteger("U_BOY_BILLT");
                BillingFormatType invType = (BillingFormatType) docDatasource.GetValueAsInteger("U_BOY_INV_FORM");
                string desc = docDatasource.GetValueAsString("U_BOY_DESC");
                DateTime endDate = docDatasource.GetValueAsDateTime("U_BOY_END_DT");
                double hours = docDatasource.GetValueAsDouble("U_BOY_HOURS");
                string prct = docDatasource.GetValueAsString("U_BOY_PRFC");
                string prct2 = docDatasource.GetValueAsString("U_BOY_PRFC2");
                string prct3 = docDatasource.GetValueAsString("U_BOY_PRFC3");
                string prct4 = docDatasource.GetValueAsString("U_BOY_PRFC4");
                string prct5 = docDatasource.GetValueAsString("U_BOY_PRFC5");
                string proj = docDatasource.GetValueAsString("U_BOY_PROJ");
                
                string type = docDatasource.GetValueAsString("U_BOY_TASK_TYPE");
                // Stays null when no task type code is set.
                TaskType taskType = null;
                if (!String.IsNullOrEmpty(type))
                {
                    taskType = TaskTypeController.GetTaskTypeByCode(type);
                }
                string intRem = docDatasource.GetValueAsString("U_BOY_INT_REM");
                string extRem = docDatasource.GetValueAsString("U_BOY_EXT_REM");

                double cur = docDatasource.GetValueAsDouble("U_BOY_FIXED");
                // The fixed price is built from U_BOY_FIXED and the currency code in U_BOY_CURR.
                B1Price fixP = new B1Price(new B1Currency(docDatasource.GetValueAsString("U_BOY_CURR")), cur);

                TaskStatus stat =
                    TaskStatusController.GetTaskStatusFromCode(docDatasource.GetValueAsString("U_BOY_STAT"));

                B1Price invPrice;
                try
                {
                    invPrice = eventForm.EditTexts[EditText.InvoicedAmount].ValueAsB1Price;
                }
                catch (ArgumentException)
                {
                    //SBO control sends empty value if the price is zero
                    invPrice = new B1Price(Currencies.GetLocalCurrency(), 0);
                }

                // The two transport settings are stored as integers and cast to their enums.
                TransportRegistration transportReg = (TransportRegistration)
                    docDatasource.GetValueAsInteger("U_BOY_USETR");
                string transportRegItemCode = docDatasource.GetValueAsString("U_BOY_USETRIC");
                TransportTimeRegistration transportTimeReg = (TransportTimeRegistration)
                    docDatasource.GetValueAsInteger("U_BOY_USETTR");
                string transportTimeRegItemCode = docDatasource.GetValueAsString("U_BOY_USETTRIC");
                // The owner id comes from the owner combo, whose valid values include "-1" for no
                // owner, added in SetupDefaultValues.
                TaskOwner owner = TaskOwnerController.GetOwnerFromId(docDatasource.GetValueAsInteger("U_BOY_OWNER"));

                // The task is built with an empty allocated-employee list; the only employee rule
                // checked here is the duplicate check above.
                string message =
                    TaskController.ValidateTask(new Task(docEntry, name, desc, startDate, endDate, hours,
                                                         connectedObject, item, null, prct, prct2, prct3, prct4, prct5, proj,
                                                         taskType, intRem, extRem, billType, invType, fixP, invPrice,
                                                         stat, new List<AllocatedEmployee>(), transportReg,
                                                         transportRegItemCode, transportTimeReg, transportTimeRegItemCode, owner));
                // An empty or null message means the task passed validation and the save goes
                // ahead.
                if (!String.IsNullOrEmpty(message))
                {
                    Notification.StatusbarError(message);
                    pVal.BubbleEvent = false;
                }
            }
            else
            {
                // The error lists the header text, then each duplicate name on its own line, then
                // the request to remove duplicates.
                StringBuilder message = new StringBuilder();
                message.AppendLine(Translation.TheFollowingEmployeesHaveBeenSelectedMoreThanOnce);
                foreach (string doubleEmployee in doubleEmployees)
                {
                    message.AppendLine(doubleEmployee);
                }
                message.AppendLine(Translation.PleaseRemoveDuplicates);
                Notification.StatusbarError(message.ToString());
                pVal.BubbleEvent = false;
            }
        }

        /// <summary>
        /// Loads each matrix row into the datasource with GetLineData and keys a dictionary by
        /// employee id; Dictionary.Add throws ArgumentException on a repeated key, and the name of
        /// that row is collected. For ids 5, 7, 5 the result holds one name (the third row's); an
        /// id occurring three times adds two entries. An empty matrix returns an empty list.
        /// </summary>
        private static List<string> ValidateAllocatedEmployees(B1Form eventForm)
        {
            B1Matrix employees = eventForm.Matrixes[Matrix.AllocatedEmployees.Uid];
            B1Column nameColumn = employees.Columns[Matrix.AllocatedEmployees.Columns.EmployeeName];
            B1Column codeColumn = employees.Columns[Matrix.AllocatedEmployees.Columns.EmployeeId];

            List<string> doubleEmployees = new List<string>();

            Dictionary<int, string> employeesFound = new Dictionary<int, string>();
            for (int row = 1; row <= employees.RowCount; row++)
            {
                employees.GetLineData(row);
                int code = codeColumn.GetDataSourceValueAsInteger();
                string fullname = nameColumn.GetDataSourceValueAsString();
                try
                {
                    employeesFound.Add(code, fullname);
                }
                catch (ArgumentException)
                {
                    doubleEmployees.Add(fullname);
                }
            }

            return doubleEmployees;
        }

        /// <summary>
        /// Copies the first selected item code into the hourly rate item field. A form in OK mode
        /// is switched to update mode so the change counts as an edit and can be saved; the four
        /// choose handlers below follow the same pattern.
        /// </summary>
        private static void ChooseTimeItem(B1ItemEvent pVal, B1Form eventForm)
        {
            string itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            eventForm.EditTexts[EditText.HourlyRateItem].SetDatasourceValue(itemCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Same pattern as ChooseTimeItem, writing the item code to the transport unit item field.
        /// </summary>
        private static void ChooseTransportUnitItem(B1ItemEvent pVal, B1Form eventForm)
        {
            string itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            eventForm.EditTexts[EditText.TransportUnitItemCode].SetDatasourceValue(itemCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Same pattern as ChooseTimeItem, writing the item code to the transport time item field.
        /// </summary>
        private static void ChooseTransportTimeItem(B1ItemEvent pVal, B1Form eventForm)
        {
            string itemCode = pVal.SelectedObjects.GetValueAsString("ItemCode", 0);
            eventForm.EditTexts[EditText.TransportTimeItemCode].SetDatasourceValue(itemCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Copies the selected PrjCode into the project field.
        /// </summary>
        private static void ChooseProject(B1ItemEvent pVal, B1Form eventForm)
        {
            string itemCode = pVal.SelectedObjects.GetValueAsString("PrjCode", 0);
            eventForm.EditTexts[EditText.Project].SetDatasourceValue(itemCode);
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// One handler for all five profit centre fields; the caller passes the edit UID, and the
        /// selected OcrCode is written there.
        /// </summary>
        private static void ChooseProfitCentres(B1ItemEvent pVal, B1Form eventForm, string profitCenterEditUid)
        {
            string itemCode = pVal.SelectedObjects.GetValueAsString("OcrCode", 0);
            eventForm.EditTexts[profitCenterEditUid].SetDatasourceValue(itemCode);

            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        /// <summary>
        /// Stores the object's Id in the table column, shows its DisplayValue in the
        /// user-datasource-bound edit and copies the customer code and name into the business
        /// partner fields.
        /// </summary>
        private static void SetConnectedObjectFields(IConnectedObject obj, B1Form eventForm)
        {
            eventForm.DBDatasources["@BOY_38_TASK"].SetValue("U_BOY_CONNOBJID", obj.Id);
            eventForm.EditTexts[EditText.ConnectedObjectId].SetDatasourceValue(obj.DisplayValue);
            eventForm.EditTexts[EditText.CardCode].SetDatasourceValue(obj.CardCode);
            eventForm.EditTexts[EditText.CardName].SetDatasourceValue(obj.CardName);
        }

        /// <summary>
        /// Fills employee rows from a choose-from-list that may return several employees. The first
        /// selection fills the row that raised the event; each further selection appends a row
        /// through AddEmployee, and the returned value plus one is used as that row. Each row is
        /// loaded with GetLineData, the id and "first last" name are set in the datasource and
        /// written back with SetLineData.
        /// </summary>
        private static void ChooseEmployee(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix allocatedEmployees = eventForm.Matrixes[Matrix.AllocatedEmployees.Uid];
            B1Column empID = allocatedEmployees.Columns[Matrix.AllocatedEmployees.Columns.EmployeeId];
            B1Column empName = allocatedEmployees.Columns[Matrix.AllocatedEmployees.Columns.EmployeeName];
            int row = pVal.Row;
            for (int i = 0; i < pVal.SelectedObjects.Rows.Count; i++)
            {
                if (i > 0)
                {
                    row = AddEmployee(eventForm, pVal) + 1;
                }
                // Each selected row supplies empID, firstName and lastName; the name column stores
                // them joined by one space.
                string id = pVal.SelectedObjects.GetValueAsString("empID", i);
                string first = pVal.SelectedObjects.GetValueAsString("firstName", i);
                string last = pVal.SelectedObjects.GetValueAsString("lastName", i);

                // set the line data in the datasource, after it has been filled with the
                // add row in the matrix
                allocatedEmployees.GetLineData(row);
                empID.SetDatasourceValue(id);
                empName.SetDatasourceValue(first + " " + last);

                // force update of the line data
                allocatedEmployees.SetLineData(row);
            }

            // As in the single-value handlers, an OK-mode form is moved to update mode so the new
            // rows can be saved.
            if (eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                eventForm.SwitchToUpdate();
            }
        }

        private static int AddEmployee(B1Form form, B1ItemEvent pVal)
        {
            var aEmp = form.Matrixes[Matrix.AllocatedEmployees.Uid];
            return aEmp.Data.Add(pVal, form.DBDatasources["@BOY_38_ALLOC_EMP"], true, Matrix.AllocatedEmployees.Columns.EmployeeId, true);   
        }

        /// <summary>
        /// Loads each row into the datasource and adds its hours, then stores the total in the
        /// AllocatedHours user datasource; an empty matrix gives 0, and rows of 1.5, 2 and 4 give
        /// 7.5.
        /// </summary>
        private static void SetAllocatedHoursTotal(B1Form form)
        {
            B1Matrix employees = form.Matrixes[Matrix.AllocatedEmployees.Uid];
            double total = 0;
            B1Column hColumn = employees.Columns[Matrix.AllocatedEmployees.Columns.Hours];
            for (int row = 1; row <= employees.RowCount; row++)
            {
                employees.GetLineData(row);
                total += hColumn.GetDataSourceValueAsDouble();
            }

            form.UserDatasources[UserDatasource.AllocatedHours].ValueAsDouble = total;
        }

        /// <summary>
        /// Removes the selected row through the matrix Data helper, which shows the
        /// no-line-selected message when nothing is selected; the total is recomputed only when a
        /// row was actually removed.
        /// </summary>
        private static void RemoveEmployee(B1Form eventForm, B1ItemEvent pVal)
        {
            B1Matrix employees = eventForm.Matrixes[Matrix.AllocatedEmployees.Uid];
            bool removed = employees.Data.RemoveSelected(pVal, eventForm.DBDatasources["@BOY_38_ALLOC_EMP"], true, SboTranslation.NoLineSelected, true);
            if (removed)
            {
                SetAllocatedHoursTotal(eventForm);
            }
        }



        /// <summary>
        /// Opens a task form, either blank for a new task or, with taskId, searching for that task.
        /// </summary>
        public static void OpenForm(int? taskId = null)
        {
            OpenForm(null, null, null, null, null, taskId);
        }

        /// <summary>
        /// Builds or loads the form, then sets per-mode enabled states, valid values and the
        /// employee list filter. With taskId it enters find mode with that id filled in; otherwise
        /// it prepares a new entry. When all four sales order arguments have values, the task is
        /// pre-filled from that order line and the line is remembered for the write-back after add.
        /// The form is unfrozen in finally and updated at the end.
        /// </summary>
        public static void OpenForm(int? salesOrderDocEntry, int? lineNum, DateTime? deliveryDate, double? quantity, string description, int? taskId = null)
        {
            B1Form form = DesignForm();
            try
            {
                form.Freeze();
                // Fills the name field with the next auto number before any defaults are applied.
                form.SetNextAutoNumber(EditText.Name);

                // The first call disables these items in every mode; the two calls after it enable
                // subsets for add and find mode, so the connection type and connected object can
                // be changed only while adding and the computed fields only serve as search
                // criteria.
                form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.AllocatedHours, EditText.ConnectedObjectId, ComboBox.ConnectedObjectType, EditText.CardCode, EditText.CardName, EditText.InvoicedAmount, EditText.FixedPriceForSalesOrder, ComboBox.FixedPriceCurrencyForSalesOrder);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Add, true, EditText.ConnectedObjectId, ComboBox.ConnectedObjectType);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.AllocatedHours, EditText.CardCode, EditText.CardName, ComboBox.ConnectedObjectType, EditText.InvoicedAmount);
                var editDocEntry = form.EditTexts[EditText.DocEntry];
                // The DocEntry edit holds the task number and is not editable in OK or add mode.
                editDocEntry.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);
                editDocEntry.SetEnabledStatus(BoAutoFormMode.afm_Add, false);

                SetupDefaultValues(form);
                IEnumerable<Employee> employees = EmployeeController.GetEmployees();
                // Restricts the employee list to the ids returned by
                // EmployeeController.GetEmployees.
                form.ChooseFromLists[ChooseFromList.EmployeeCode].SetConditions(
                    new B1Conditions("EmpId", employees.Select(x => x.Id.ToString()).ToList()));
                if (taskId.HasValue)
                {
                    // The id is entered as a search value with the form in find mode and focus on
                    // button "1".
                    form.Mode = BoFormMode.fm_FIND_MODE;
                    editDocEntry.ValueAsInteger = taskId.Value;
                    form.Buttons["1"].Focus();

                    // jump through some hoops to allow setting price even when it is invisible
                    if (form.ComboBoxes[ComboBox.BillingType].GetDataSourceValueAsInteger() == 2)
                    {
                        form.ComboBoxes[ComboBox.FixedPriceCurrencyForBp].Visible = true;
                        form.StaticTexts[StaticText.FixedPrice].Visible = true;
                        form.EditTexts[EditText.FixedPriceForBp].Visible = true;
                    }

                    string connectedObjectType = form.ComboBoxes[ComboBox.ConnectedObjectType].GetDataSourceValueAsString();
                    // Visibility follows the connection type the combo holds at this point.
                    SetVisibility(form, connectedObjectType != "17");

                    SetBilledAmount(form);

                }
                else
                {
                    // Without a task id the form starts as a new entry with configured defaults.
                    MakeFormReadyForNewEntry(form);
                    form.Update();
                }

                // Sales order pre-filling happens only when every one of the four values is given;
                // description may be null.
                if (salesOrderDocEntry.HasValue && lineNum.HasValue && deliveryDate.HasValue && quantity.HasValue)
                {
                    form.UserDatasources[UserDatasource.SalesOrderDocEntry].ValueAsInteger = salesOrderDocEntry.Value;
                    form.UserDatasources[UserDatasource.SalesOrderLineNum].ValueAsInteger = lineNum.Value;


                    // The sales order is resolved as a "17" connected object, and its id, type and
                    // customer are stored on the task.
                    IConnectedObject connectedObject = ConnectedObjectController.GetConnectedObject("17", salesOrderDocEntry.ToString());
                    var task = form.DBDatasources["@BOY_38_TASK"];
                    task.SetValue("U_BOY_CONNOBJID", connectedObject.Id);
                    task.SetValue("U_BOY_CONNOBJ", connectedObject.ConnectedObjectType);
                    task.SetValue("U_BOY_BP_C", connectedObject.CardCode);
                    task.SetValue("U_BOY_BP_N", connectedObject.CardName);
                    // The delivery date becomes the expected billing date, today the start date,
                    // and the quantity the budget hours.
                    task.SetValue("U_BOY_END_DT", deliveryDate.Value);
                    task.SetValue("U_BOY_ST_DT", DateTime.Today);
                    task.SetValue("U_BOY_STAT", TaskStatusController.GetDefaultOpenTaskStatus().Code);
                    task.SetValue("U_BOY_HOURS", quantity.Value);
                    task.SetValue("U_BOY_NAME", description);

                    // Sets the sales-order choose-from-list and display value for the pre-filled
                    // connection; the profit centre and project fields are hidden as for any
                    // sales-order task.
                    SetConnectedObjectType(form);
                    SetVisibility(form, false);
                }
            }
            finally
            {
                form.UnFreeze();
            }
            // Update is called after unfreezing so the final state is drawn once.
            form.Update();

        }

        /// <summary>
        /// Sets the combo valid values, then configures the profit-centre fields from cost
        /// accounting: fields 2–5 are hidden first and each active dimension is shown again with
        /// its description as caption. Finally the owner combo is filled with every employee plus a
        /// leading no-owner entry. Also used as the callback for SetupLogInstanceOpen.
        /// </summary>
        private static void SetupDefaultValues(B1Form eventForm)
        {
            SetValidValuesOnComboboxes(eventForm);

            // Hide the captions of profit centres 2-5
            B1StaticText profitStaticDim1 = eventForm.StaticTexts[StaticText.ProfitCentre1];
            B1StaticText profitStaticDim2 = eventForm.StaticTexts[StaticText.ProfitCentre2];
            B1StaticText profitStaticDim3 = eventForm.StaticTexts[StaticText.ProfitCentre3];
            B1StaticText profitStaticDim4 = eventForm.StaticTexts[StaticText.ProfitCentre4];
            B1StaticText profitStaticDim5 = eventForm.StaticTexts[StaticText.ProfitCentre5];

            profitStaticDim2.Visible = false;
            profitStaticDim3.Visible = false;
            profitStaticDim4.Visible = false;
            profitStaticDim5.Visible = false;

            // Hide the fields of profit centres 2-5
            B1EditText profitCentre1 = eventForm.EditTexts[EditText.ProfitCentre1];
            B1EditText profitCentre2 = eventForm.EditTexts[EditText.ProfitCentre2];
            B1EditText profitCentre3 = eventForm.EditTexts[EditText.ProfitCentre3];
            B1EditText profitCentre4 = eventForm.EditTexts[EditText.ProfitCentre4];
            B1EditText profitCentre5 = eventForm.EditTexts[EditText.ProfitCentre5];
            profitCentre2.Visible = false;
            profitCentre3.Visible = false;
            profitCentre4.Visible = false;
            profitCentre5.Visible = false;


            // name the profit centres according to the cost accounting dimensions
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                // Dimension 1's field is only re-shown here, never hidden by this method, so it
                // keeps whatever visibility it already had when multi-dimension accounting is off.
                if (CostAccountingHelper.Dimension1().Active)
                {
                    profitStaticDim1.Caption = CostAccountingHelper.Dimension1().Description;
                    profitStaticDim1.Visible = true;
                    profitCentre1.Visible = true;
                }
                if (CostAccountingHelper.Dimension2().Active)
                {
                    profitStaticDim2.Caption = CostAccountingHelper.Dimension2().Description;
                    profitStaticDim2.Visible = true;
                    profitCentre2.Visible = true;
                }
                if (CostAccountingHelper.Dimension3().Active)
                {
                    profitStaticDim3.Caption = CostAccountingHelper.Dimension3().Description;
                    profitStaticDim3.Visible = true;
                    profitCentre3.Visible = true;
                }
                if (CostAccountingHelper.Dimension4().Active)
                {
                    profitStaticDim4.Caption = CostAccountingHelper.Dimension4().Description;
                    profitStaticDim4.Visible = true;
                    profitCentre4.Visible = true;
                }
                if (CostAccountingHelper.Dimension5().Active)
                {
                    profitStaticDim5.Caption = CostAccountingHelper.Dimension5().Description;
                    profitStaticDim5.Visible = true;
                    profitCentre5.Visible = true;
                }
            }

            // Employee ids become the combo values and full names the descriptions; ToDictionary
            // throws if two employees share an id.
            Dictionary<string, string> employees = EmployeeController.GetEmployees().ToDictionary(x => x.Id.ToString(), y => y.FullName);
            // The "-1" entry is placed in front, so it comes before all employees in the list.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("-1", Translation.NoOwner), ref employees);

            B1ComboBox ownersCombo = eventForm.ComboBoxes[ComboBox.Owner];
            ownersCombo.ExpandType = BoExpandType.et_ValueDescription;
            ownersCombo.SetValidValues(employees);
        }

        /// <summary>
        /// Fills the combos whose values come from controllers and sets value-description display;
        /// billing type and billing format only get their expand type here, because their valid
        /// values are set once in DesignForm.
        /// </summary>
        private static void SetValidValuesOnComboboxes(B1Form eventForm)
        {
            B1ComboBox taskTypeComboBox = eventForm.ComboBoxes[ComboBox.TaskType];
            taskTypeComboBox.ExpandType = BoExpandType.et_ValueDescription;
            taskTypeComboBox.SetValidValues(TaskTypeController.GetTaskTypesAsValidValues());

            B1ComboBox connectedType = eventForm.ComboBoxes[ComboBox.ConnectedObjectType];
            connectedType.ExpandType = BoExpandType.et_ValueDescription;
            connectedType.SetValidValues(ConnectedObjectController.GetConnectedObjectsAsValidValues());

            // The business-partner and sales-order currency combos share the same currency list.
            eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForBp].SetValidValues(ValidValuesHelper.Common.Currencies);
            eventForm.ComboBoxes[ComboBox.FixedPriceCurrencyForSalesOrder].SetValidValues(ValidValuesHelper.Common.Currencies);

            B1ComboBox taskStatus = eventForm.ComboBoxes[ComboBox.TaskStatus];
            taskStatus.ExpandType = BoExpandType.et_ValueDescription;
            taskStatus.SetValidValues(TaskStatusController.GetTaskStatusesAsValidValues());

            B1ComboBox transportReg = eventForm.ComboBoxes[ComboBox.TransportTimeRegistration];
            transportReg.ExpandType = BoExpandType.et_ValueDescription;
            transportReg.SetValidValues(TransportTimeRegistrationController.GetTransportTimeRegistrationOptionsAsValidValues());

            B1ComboBox transportUnitRegistration = eventForm.ComboBoxes[ComboBox.TransportUnitRegistration];
            transportUnitRegistration.ExpandType = BoExpandType.et_ValueDescription;
            transportUnitRegistration.SetValidValues(TransportRegistrationController.GetTransportRegistrationOptionsAsValidValues());

            B1ComboBox billType = eventForm.ComboBoxes[ComboBox.BillingType];
            billType.ExpandType = BoExpandType.et_ValueDescription;

            B1ComboBox billFormat = eventForm.ComboBoxes[ComboBox.BillingFormat];
            billFormat.ExpandType = BoExpandType.et_ValueDescription;
        }

        /// <summary>
        /// Applies the defaults of a new task: open status, today's start date, zero billed amount
        /// in local currency, empty status captions and card-code layout. Then it applies each
        /// configured default that is set. OpenCloseTaskEditablility runs after the status is set,
        /// so the fields are enabled according to the default open status.
        /// </summary>
        private static void MakeFormReadyForNewEntry(B1Form eventForm)
        {
            eventForm.ComboBoxes[ComboBox.TaskStatus].SetDatasourceValue(TaskStatusController.GetDefaultOpenTaskStatus().Code);
            eventForm.EditTexts[EditText.StartDate].SetDatasourceValue(DateTime.Today);

            // The billed amount is stored as formatted text, here a zero price in the local
            // currency.
            eventForm.UserDatasources[UserDatasource.BilledAmount].ValueAsString = new B1Price(Currencies.GetLocalCurrency(), 0).ToString();
            eventForm.UserDatasources[UserDatasource.FixedPriceForSalesOrder].ValueAsDouble = 0; //Fixed price on sales order

            eventForm.StaticTexts[StaticText.CanRegisterHours].Caption = string.Empty; //information about hours registeration
            eventForm.StaticTexts[StaticText.CanBeBilled].Caption = string.Empty; //information about billing status

            // An empty connection type shows the card code fields, as in find mode.
            ShowHideCardCode(eventForm, string.Empty);

            OpenCloseTaskEditablility(eventForm);

            // Set default values from configuration
            var dataSource = eventForm.DBDatasources["@BOY_38_TASK"];
            Configuration conf = ConfigurationController.GetConfiguration();
            if (!String.IsNullOrEmpty(conf.DefaultTimeItem))
            {
                dataSource.SetValue("U_BOY_ITM", conf.DefaultTimeItem);
            }
            // A value of No counts as not configured and leaves the field untouched; the same
            // applies to the transport unit setting.
            if (conf.DefaultTransportTimeReg != TransportTimeRegistration.No)
            {
                dataSource.SetValue("U_BOY_USETTR", (int)conf.DefaultTransportTimeReg);
            }
            if (conf.DefaultTransportUnitReg != TransportRegistration.No)
            {
                dataSource.SetValue("U_BOY_USETR", (int)conf.DefaultTransportUnitReg);
            }
            if (!String.IsNullOrEmpty(conf.DefaultProfitCenter1))
            {
                dataSource.SetValue("U_BOY_PRFC", conf.DefaultProfitCenter1);
            }
            // Default profit centres 2–5 are applied only for dimensions that are active under
            // multi-dimension cost accounting; profit centre 1 is applied whenever it is
            // configured.
            if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
            {
                if (CostAccountingHelper.Dimension2().Active)
                {
                    if (!String.IsNullOrEmpty(conf.DefaultProfitCenter2))
                    {
                        dataSource.SetValue("U_BOY_PRFC2", conf.DefaultProfitCenter2);
                    }
                }
                if (CostAccountingHelper.Dimension3().Active)
                {
                    if (!String.IsNullOrEmpty(conf.DefaultProfitCenter3))
                    {
                        dataSource.SetValue("U_BOY_PRFC3", conf.DefaultProfitCenter3);
                    }
                }
                if (CostAccountingHelper.Dimension4().Active)
                {
                    if (!String.IsNullOrEmpty(conf.DefaultProfitCenter4))
                    {
                        dataSource.SetValue("U_BOY_PRFC4", conf.DefaultProfitCenter4);
                    }
                }
                if (CostAccountingHelper.Dimension5().Active)
                {
                    if (!String.IsNullOrEmpty(conf.DefaultProfitCenter5))
                    {
                        dataSource.SetValue("U_BOY_PRFC5", conf.DefaultProfitCenter5);
                    }
                }
            }
            if (!String.IsNullOrEmpty(conf.DefaultTransportTimeRegItem))
            {
                dataSource.SetValue("U_BOY_USETTRIC", conf.DefaultTransportTimeRegItem);
            }
            if (!String.IsNullOrEmpty(conf.DefaultTransportUnitRegItem))
            {
                dataSource.SetValue("U_BOY_USETRIC", conf.DefaultTransportUnitRegItem);
            }
            if (!String.IsNullOrEmpty(conf.DefaultProject))
            {
                dataSource.SetValue("U_BOY_PROJ", conf.DefaultProject);
            }
            if (!String.IsNullOrEmpty(conf.DefaultTaskType))
            {
                dataSource.SetValue("U_BOY_TASK_TYPE", conf.DefaultTaskType);
            }
            // A billing format of 0 counts as not configured.
            if ((int) conf.DefaultBillingFormat != 0)
            {
                dataSource.SetValue("U_BOY_INV_FORM", (int) conf.DefaultBillingFormat);
            }
            // The current user becomes owner only when linked to an employee; otherwise the owner
            // is left as is.
            if (EmployeeController.IsCurrentUserLinkedToAnEmployee())
            {
                dataSource.SetValue("U_BOY_OWNER", EmployeeController.CurrentEmployee.Id);
            }
            // A configured default connection type is applied through ChangeConnectionType, which
            // clears the connection fields and adjusts the layout, and focus then moves to the
            // name field.
            if (!String.IsNullOrEmpty(conf.DefaultConnectionType))
            {
                eventForm.ComboBoxes[ComboBox.ConnectedObjectType].SetDatasourceValue(conf.DefaultConnectionType);
                ChangeConnectionType(eventForm);
                eventForm.EditTexts[EditText.Name].Focus();
            }
            
        }

        /// <summary>
        /// Combines the stored invoiced amount and its currency code into a formatted price for the
        /// read-only billed-amount field.
        /// </summary>
        private static void SetBilledAmount(B1Form form)
        {
            var dataSource = form.DBDatasources["@BOY_38_TASK"];
            double billedAmount = dataSource.GetValueAsDouble("U_BOY_INV_AM");
            string currencyCode = dataSource.GetValueAsString("U_BOY_INV_AM_C");

            form.UserDatasources[UserDatasource.BilledAmount].ValueAsString = new B1Price(new B1Currency(currencyCode), billedAmount).ToString();
        }

        /// <summary>
        /// Returns the saved layout when B1Form.GetFromXml finds one. Otherwise it builds the whole
        /// form: user datasources, choose-from-lists, labels, combos, edits, the employee matrix,
        /// buttons, linked buttons, positions and tab order. It then saves the result, so later
        /// opens come from the saved XML and layout changes made here take effect only when no
        /// saved layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.Task,
                                  FormType, BoFormBorderStyle.fbs_Fixed, 610, 480, FormType, true);

                // Types and sizes of the form-only values; the display value holds 20 characters
                // and the sales-order currency 3.
                form.UserDatasources.Add(UserDatasource.AllocatedHours, BoDataType.dt_SUM);
                form.UserDatasources.Add(UserDatasource.SalesOrderDocEntry, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDatasource.SalesOrderLineNum, BoDataType.dt_SHORT_NUMBER);
                form.UserDatasources.Add(UserDatasource.BilledAmount, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(UserDatasource.ConnectedObjectDisplayValue, BoDataType.dt_SHORT_TEXT, 20);
                form.UserDatasources.Add(UserDatasource.FixedPriceForSalesOrder, BoDataType.dt_PRICE);
                form.UserDatasources.Add(UserDatasource.FixedPriceCurrencyForSalesOrder, BoDataType.dt_SHORT_TEXT, 3);

                // Choose from list
                form.ChooseFromLists.Add(ChooseFromList.EmployeeCode, "171", true); // employee
                // The business-partner list is limited to customers and leads.
                form.ChooseFromLists.Add(ChooseFromList.ConnectedObjectBusinessPartner, "2", // business partner
                                         false, B1Conditions.CommonConditions.BpOnlyCustomersAndLeads);

                form.ChooseFromLists.Add(ChooseFromList.ConnectedObjectSalesOrder, "17"); // sales order

                // The item lists for the hourly rate and both transport items all use the
                // sales-items condition.
                form.ChooseFromLists.Add(ChooseFromList.Item, "4",
                                         false, B1Conditions.CommonConditions.ItemsSales);

                form.ChooseFromLists.Add(ChooseFromList.TransportUnitItemCode, "4", false, B1Conditions.CommonConditions.ItemsSales);
                form.ChooseFromLists.Add(ChooseFromList.TransportTimeItemCode, "4", false, B1Conditions.CommonConditions.ItemsSales);

                // Only when the application supports multiple costing codes does each profit
                // centre list filter on its own dimension code and active centres; otherwise all
                // five lists share the same unfiltered source.
                if (SBO.Enviroment.SboVersion.IsMultipleCostingCodesSupported())
                {
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre1, "62",
                                             false, new B1Conditions(new ConditionPairs { { "DimCode", "1" }, { "Active", "Y" } }, true));
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre2, "62",
                                             false, new B1Conditions(new ConditionPairs { { "DimCode", "2" }, { "Active", "Y" } }, true));
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre3, "62",
                                             false, new B1Conditions(new ConditionPairs { { "DimCode", "3" }, { "Active", "Y" } }, true));
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre4, "62",
                                             false, new B1Conditions(new ConditionPairs { { "DimCode", "4" }, { "Active", "Y" } }, true));
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre5, "62",
                                             false, new B1Conditions(new ConditionPairs { { "DimCode", "5" }, { "Active", "Y" } }, true));
                }
                else
                {
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre1, "62", false);
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre2, "62", false);
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre3, "62", false);
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre4, "62", false);
                    form.ChooseFromLists.Add(ChooseFromList.ProfitCentre5, "62", false);
                }

                form.ChooseFromLists.Add(ChooseFromList.Project, "63");

                // Labels are 120 wide; the two status lines below are 280 wide and
                // right-justified.
                B1StaticText nameText = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 120);
                B1StaticText descText = form.StaticTexts.Add(StaticText.Description, SboTranslation.Description, 120);
                B1StaticText connObjTypeText = form.StaticTexts.Add(StaticText.ConnectedObjectType, Translation.ConnectionType, 120);
                B1StaticText connObjText = form.StaticTexts.Add(StaticText.ConnectedObject, Translation.Connection, 120);
                B1StaticText budgetText = form.StaticTexts.Add(StaticText.Budget, Translation.BudgetHours, 120);
                B1StaticText empText = form.StaticTexts.Add(StaticText.AllocatedEmployees, SboTranslation.Employees, 120);
                B1StaticText docEntryText = form.StaticTexts.Add(StaticText.DocEntry, Translation.TaskId, 120);
                B1StaticText startDateText = form.StaticTexts.Add(StaticText.Date, SboTranslation.Date, 120);
                B1StaticText endDateText = form.StaticTexts.Add(StaticText.ExpectedBillingDate, Translation.ExpectedBillingDate, 120);
                B1StaticText allocatedHoursText = form.StaticTexts.Add(StaticText.AllocatedHours, Translation.AllocatedHours, 120);
                B1StaticText hourlyRateItemText = form.StaticTexts.Add(StaticText.Item, SboTranslation.Item, 120);
                B1StaticText ProfitCentreText = form.StaticTexts.Add(StaticText.ProfitCentre1, SboTranslation.ProfitCenter, 120);
                B1StaticText ProfitCentre2Text = form.StaticTexts.Add(StaticText.ProfitCentre2, string.Empty, 120);
                B1StaticText ProfitCentre3Text = form.StaticTexts.Add(StaticText.ProfitCentre3, string.Empty, 120);
                B1StaticText ProfitCentre4Text = form.StaticTexts.Add(StaticText.ProfitCentre4, string.Empty, 120);
                B1StaticText ProfitCentre5Text = form.StaticTexts.Add(StaticText.ProfitCentre5, string.Empty, 120);
                B1StaticText projText = form.StaticTexts.Add(StaticText.Project, SboTranslation.Project, 120);
                B1StaticText taskTypeText = form.StaticTexts.Add(StaticText.TaskType, Translation.TaskType, 120);
                B1StaticText billTypeText = form.StaticTexts.Add(StaticText.BillingType, Translation.BillingType, 120);
                B1StaticText billFormat = form.StaticTexts.Add(StaticText.BillingFormat, Translation.BillingFormat, 120);
                B1StaticText fixPriceText = form.StaticTexts.Add(StaticText.FixedPrice, Translation.FixedPrice, 120);
                B1StaticText bpCard = form.StaticTexts.Add(StaticText.Customer, SboTranslation.Customer, 120);
                B1StaticText bpCardName = form.StaticTexts.Add(StaticText.CustomerName, string.Empty, 120);
                // The fixed price label starts hidden; HandleBillingTypeChanged shows it when
                // needed.
                fixPriceText.Visible = false;
                B1StaticText staTaskStatus = form.StaticTexts.Add(StaticText.TaskStatus, Translation.TaskStatus, 120);
                B1StaticText staInvoicedAmount = form.StaticTexts.Add(StaticText.InvoicedAmount, Translation.BilledAmount, 120);
                B1StaticText intRemText = form.StaticTexts.Add(StaticText.InternalRemark, Translation.InternalRemark, 120);
                B1StaticText extRemText = form.StaticTexts.Add(StaticText.ExternalRemark, Translation.ExternalRemark, 120);

                B1StaticText canRegisterHoursText = form.StaticTexts.Add(StaticText.CanRegisterHours, string.Empty, 280);
                B1StaticText canBeBilledText = form.StaticTexts.Add(StaticText.CanBeBilled, string.Empty, 280);
                B1StaticText ownerText = form.StaticTexts.Add(StaticText.Owner, SboTranslation.Owner, 120);
                canBeBilledText.RightJustified = true;
                canRegisterHoursText.RightJustified = true;

                B1StaticText transportTimeItemText = form.StaticTexts.Add(StaticText.TransportTimeItem, Translation.TransportTimeItem, 120);
                B1StaticText transportUnitItemText = form.StaticTexts.Add(StaticText.TransportUnitItem, Translation.TransportUnitItem, 120);
                B1StaticText allowTransportUnitText = form.StaticTexts.Add(StaticText.AllowTransportUnitRegistration, Translation.TransportUnitRegistration, 120);
                B1StaticText allowTransportTimeText = form.StaticTexts.Add(StaticText.AllowTransportTimeRegistration, Translation.TransportTimeRegistration, 120);

                // COMBOBOXES
                string tableName = "@BOY_38_TASK";
                // Each combo is bound to its column of @BOY_38_TASK; the sales-order currency
                // combo is bound to its user datasource instead.
                B1ComboBox connObjTypeCombo = form.ComboBoxes.Add(ComboBox.ConnectedObjectType, true, tableName, "U_BOY_CONNOBJ", 145);
                B1ComboBox taskTypeCombo = form.ComboBoxes.Add(ComboBox.TaskType, true, tableName, "U_BOY_TASK_TYPE", 145);
                B1ComboBox taskStatus = form.ComboBoxes.Add(ComboBox.TaskStatus, true, tableName, "U_BOY_STAT", 145);
                B1ComboBox fixedPriceCurBpCombo = form.ComboBoxes.Add(ComboBox.FixedPriceCurrencyForBp, false, tableName, "U_BOY_CURR", 35);
                fixedPriceCurBpCombo.Visible = false;

                B1ComboBox fixedPriceCurSalesOrder = form.ComboBoxes.Add(ComboBox.FixedPriceCurrencyForSalesOrder, false, UserDatasource.FixedPriceCurrencyForSalesOrder, 35);
                fixedPriceCurSalesOrder.Visible = false;

                // Billing type and billing format values are set only here, when the form is built
                // from scratch.
                B1ComboBox billType = form.ComboBoxes.Add(ComboBox.BillingType, true, tableName, "U_BOY_BILLT", 145);
                Dictionary<string, string> billingtypes = BillingTypeController.GetBilligTypesAsValidValues();
                billType.SetValidValues(billingtypes);

                B1ComboBox billFormatCombo = form.ComboBoxes.Add(ComboBox.BillingFormat, true, tableName, "U_BOY_INV_FORM", 145);
                Dictionary<string, string> billformats = InvoiceFormatTypeController.GetInvoiceFormatTypesAsValidValues();
                billFormatCombo.SetValidValues(billformats);

                B1ComboBox ownersCombo = form.ComboBoxes.Add(ComboBox.Owner, true, tableName, "U_BOY_OWNER", 145);

                // TEXTBOXES
                B1EditText editName = form.EditTexts.Add(EditText.Name, SboTranslation.Name,
                                                       tableName, "U_BOY_NAME", 145);

                // The task id field is bound to DocNum and is the field OpenForm and the browse-by
                // setting use.
                B1EditText editDocEntry = form.EditTexts.Add(EditText.DocEntry, Translation.TaskId,
                                                       tableName, "DocNum", 145);

                // Bound to the display-value user datasource and starting with the
                // business-partner list; SetConnectedObjectType switches the list when a
                // sales-order type is used.
                B1EditText editConnectedObject = form.EditTexts.Add(EditText.ConnectedObjectId,
                                                                  Translation.ConnectedObjectId,
                                                                  UserDatasource.ConnectedObjectDisplayValue,
                                                                  145);
                editConnectedObject.SetChooseFromList(ChooseFromList.ConnectedObjectBusinessPartner, "CardCode");

                B1EditText budget = form.EditTexts.Add(EditText.Budget, Translation.BudgetHours, tableName, "U_BOY_HOURS", 145);
                budget.RightJustified = true;

                // The description is a 280 by 50 text area bound to U_BOY_DESC.
                B1EditText descript = form.EditTexts.AddTextArea(EditText.Description,
                                                               SboTranslation.Description,
                                                               tableName, "U_BOY_DESC", 280, 50, true);

                B1EditText startDate = form.EditTexts.Add(EditText.StartDate, Translation.StartDate, tableName, "U_BOY_ST_DT", 145);
                B1EditText endDate = form.EditTexts.Add(EditText.EndDate, Translation.ExpectedBillingDate, tableName, "U_BOY_END_DT", 145);
                B1EditText hourlyRateItem = form.EditTexts.Add(EditText.HourlyRateItem, SboTranslation.Item, tableName, "U_BOY_ITM", 145);

                B1EditText allocatedHours = form.EditTexts.Add(EditText.AllocatedHours, Translation.AllocatedHours, UserDatasource.AllocatedHours, 145);
                allocatedHours.RightJustified = true;

                B1EditText profitCentre = form.EditTexts.Add(EditText.ProfitCentre1, string.Empty, tableName, "U_BOY_PRFC", 145);
                B1EditText profitCentre2 = form.EditTexts.Add(EditText.ProfitCentre2, string.Empty, tableName, "U_BOY_PRFC2", 145);
                B1EditText profitCentre3 = form.EditTexts.Add(EditText.ProfitCentre3, string.Empty, tableName, "U_BOY_PRFC3", 145);
                B1EditText profitCentre4 = form.EditTexts.Add(EditText.ProfitCentre4, string.Empty, tableName, "U_BOY_PRFC4", 145);
                B1EditText profitCentre5 = form.EditTexts.Add(EditText.ProfitCentre5, string.Empty, tableName, "U_BOY_PRFC5", 145);
                B1EditText proj = form.EditTexts.Add(EditText.Project, SboTranslation.Project, tableName, "U_BOY_PROJ", 145);

                B1EditText bpCode = form.EditTexts.Add(EditText.CardCode, SboTranslation.BpCode, tableName, "U_BOY_BP_C", 145);
                B1EditText bpName = form.EditTexts.Add(EditText.CardName, SboTranslation.Customer, tableName, "U_BOY_BP_N", 145);

                // Both fixed price edits are 109 wide, leaving room for the currency combo placed
                // right next to them.
                B1EditText fixedPriceEditTextForBp = form.EditTexts.Add(EditText.FixedPriceForBp, Translation.FixedPrice,
                                tableName, "U_BOY_FIXED", 109);
                fixedPriceEditTextForBp.RightJustified = true;

                B1EditText fixedPriceEditTextForSalesOrder = form.EditTexts.Add(EditText.FixedPriceForSalesOrder, Translation.FixedPrice,
                                UserDatasource.FixedPriceForSalesOrder, 109);
                fixedPriceEditTextForSalesOrder.RightJustified = true;

                // The billed amount is shown from the formatted user datasource and is disabled,
                // as are other computed fields through OpenForm.
                B1EditText invoicedAmount = form.EditTexts.Add(EditText.InvoicedAmount,
                                                             Translation.BilledAmount,
                                                             UserDatasource.BilledAmount,
                                                             145);
                invoicedAmount.Enabled = false;
                invoicedAmount.RightJustified = true; //currentcy symbol junps otherwise

                fixedPriceEditTextForBp.Visible = false;
                fixedPriceEditTextForSalesOrder.Visible = false;

                hourlyRateItem.SetChooseFromList(ChooseFromList.Item, "ItemCode");
                proj.SetChooseFromList(ChooseFromList.Project, "PrjCode");
                profitCentre.SetChooseFromList(ChooseFromList.ProfitCentre1, "OcrCode");
                profitCentre2.SetChooseFromList(ChooseFromList.ProfitCentre2, "OcrCode");
                profitCentre3.SetChooseFromList(ChooseFromList.ProfitCentre3, "OcrCode");
                profitCentre4.SetChooseFromList(ChooseFromList.ProfitCentre4, "OcrCode");
                profitCentre5.SetChooseFromList(ChooseFromList.ProfitCentre5, "OcrCode");

                //transport registration
                B1ComboBox transportUnitReg = form.ComboBoxes.Add(ComboBox.TransportUnitRegistration, true, tableName, "U_BOY_USETR", 145);
                B1ComboBox transportTimeReg = form.ComboBoxes.Add(ComboBox.TransportTimeRegistration, true, tableName, "U_BOY_USETTR", 145);
                B1EditText transportUnitItm = form.EditTexts.Add(EditText.TransportUnitItemCode, Translation.TransportRegistrationItemcode, tableName, "U_BOY_USETRIC", 145);
                transportUnitItm.SetChooseFromList(ChooseFromList.TransportUnitItemCode, "ItemCode");
                B1EditText transportTimeItm = form.EditTexts.Add(EditText.TransportTimeItemCode, Translation.TransportTimeRegistrationItemcode, tableName, "U_BOY_USETTRIC", 145);
                transportTimeItm.SetChooseFromList(ChooseFromList.TransportTimeItemCode, "ItemCode");

                // Single-selection matrix; every column is bound to @BOY_38_ALLOC_EMP, and only
                // the employee id and hours columns get true as their fourth argument.
                B1Matrix employees = form.Matrixes.Add(Matrix.AllocatedEmployees.Uid, 510, 100, BoMatrixSelect.ms_Single);
                employees.Columns.AddEditText(Matrix.AllocatedEmployees.Columns.Hash, "#", 20, false, true, "@BOY_38_ALLOC_EMP", "VisOrder");

                // The employee id column opens employees as a linked object and uses the employee
                // list keyed on empid.
                employees.Columns.AddLinkedButton(Matrix.AllocatedEmployees.Columns.EmployeeId, Translation.EmpId, 66, 
                    true, true, "@BOY_38_ALLOC_EMP", "U_BOY_EMPID", 
                    BoLinkedObject.lf_Employee).SetChooseFromList(ChooseFromList.EmployeeCode, "empid");

                employees.Columns.AddEditText(Matrix.AllocatedEmployees.Columns.EmployeeName, SboTranslation.Name, 305, false, true, "@BOY_38_ALLOC_EMP", "U_BOY_NAME");
                employees.Columns.AddEditText(Matrix.AllocatedEmployees.Columns.Hours, Translation.Hours, 100, true, true, "@BOY_38_ALLOC_EMP", "U_BOY_HOURS").RightJustified = true;

                B1Button addEmployee = form.Buttons.Add(Buttons.AddEmployee, SboTranslation.Add, 50);
                B1Button removeEmployee = form.Buttons.Add(Buttons.RemoveEmployee, SboTranslation.Remove, 50);

                form.LinkedButtons.Add(LinkedButton.ConnectedObject, EditText.ConnectedObjectId,
                                       BoLinkedObject.lf_BusinessPartner);
                form.LinkedButtons.Add(LinkedButton.HourlyRateItem, EditText.HourlyRateItem, BoLinkedObject.lf_Items);
                form.LinkedButtons.Add(LinkedButton.CardCode, EditText.CardCode, BoLinkedObject.lf_BusinessPartner);
                form.LinkedButtons.Add(LinkedButton.TransportRegistrationItemCode, EditText.TransportUnitItemCode, BoLinkedObject.lf_Items);
                form.LinkedButtons.Add(LinkedButton.TransportTimeRegistrationItemCode, EditText.TransportTimeItemCode, BoLinkedObject.lf_Items);
                B1EditText internalRem = form.EditTexts.AddTextArea(TextArea.InternalRemark,
                                                                  Translation.InternalRemark,
                                                                  tableName, "U_BOY_INT_REM", 145, 28, true);

                B1EditText externalRem = form.EditTexts.AddTextArea(TextArea.ExternalRemark,
                                                                  Translation.ExternalRemark,
                                                                  tableName, "U_BOY_EXT_REM", 145, 28, true);

                //Adjust positions
                nameText.Left = 5;
                nameText.Top = 5;
                // Left column of label and field pairs, in display order.
                form.PlaceItems(2, true,
                                nameText,
                                editName,
                                connObjTypeText,
                                connObjTypeCombo,
                                connObjText,
                                editConnectedObject,
                                bpCard,
                                bpCode,
                                bpCardName,
                                bpName,
                                budgetText,
                                budget,
                                allocatedHoursText,
                                allocatedHours,
                                billTypeText,
                                billType,
                                fixPriceText,
                                fixedPriceEditTextForBp,
                                hourlyRateItemText,
                                hourlyRateItem,
                                allowTransportUnitText,
                                transportUnitReg,
                                transportUnitItemText,
                                transportUnitItm,
                                allowTransportTimeText,
                                transportTimeReg,
                                transportTimeItemText,
                                transportTimeItm,
                                billFormat,
                                billFormatCombo);

                // The sales-order price edit sits exactly on top of the business-partner one;
                // HandleBillingTypeChanged keeps at most one of them visible.
                fixedPriceEditTextForSalesOrder.Top = fixedPriceEditTextForBp.Top;
                fixedPriceEditTextForSalesOrder.Left = fixedPriceEditTextForBp.Left;

                fixedPriceCurBpCombo.PlaceRightTo(fixedPriceEditTextForBp, 1);
                fixedPriceCurSalesOrder.PlaceRightTo(fixedPriceEditTextForSalesOrder, 1);

                // The right column starts to the right of the name field.
                docEntryText.PlaceRightTo(editName);
                form.PlaceItems(2, true,
                                docEntryText,
                                editDocEntry,
                                startDateText,
                                startDate,
                                endDateText,
                                endDate,
                                ownerText,
                                ownersCombo,
                                staInvoicedAmount,
                                invoicedAmount,
                                taskTypeText,
                                taskTypeCombo,
                                projText,
                                proj,
                                ProfitCentreText,
                                profitCentre,
                                ProfitCentre2Text,
                                profitCentre2,
                                ProfitCentre3Text,
                                profitCentre3,
                                ProfitCentre4Text,
                                profitCentre4,
                                ProfitCentre5Text,
                                profitCentre5,
                                intRemText,
                                internalRem);

                // Offset by the text area height minus 13 so the next label clears the multi-line
                // remark field; the same offset is used below the external remark.
                extRemText.PlaceBelow(intRemText, internalRem.Height - 13);
                externalRem.PlaceRightTo(extRemText);

                staTaskStatus.PlaceBelow(extRemText, externalRem.Height - 13);
                taskStatus.PlaceRightTo(staTaskStatus);

                // The two status captions sit under the task status combo.
                canRegisterHoursText.PlaceBelow(staTaskStatus);
                canBeBilledText.PlaceBelow(canRegisterHoursText);

                // Description and the employee matrix go below the left column, under the billing
                // format label.
                descText.PlaceBelow(billFormat);
                descript.PlaceBelow(descText);
                empText.PlaceBelow(descript);

                employees.PlaceBelow(empText);

                // The add and remove buttons are placed next to the matrix.
                employees.PlaceRelatedButtons(3, addEmployee, removeEmployee);

                // Each edit is attached to its linked button so the arrow opens the referenced
                // object.
                editConnectedObject.LinkToLinkButton(LinkedButton.ConnectedObject);
                hourlyRateItem.LinkToLinkButton(LinkedButton.HourlyRateItem);
                bpCode.LinkToLinkButton(LinkedButton.CardCode);
                transportUnitItm.LinkToLinkButton(LinkedButton.TransportRegistrationItemCode);
                transportTimeItm.LinkToLinkButton(LinkedButton.TransportTimeRegistrationItemCode);

                // Linking the labels to their fields ties them together on the form.
                descText.LinkTo(billFormat);
                descript.LinkTo(descText);
                empText.LinkTo(descript);

                staTaskStatus.LinkTo(extRemText);
                taskStatus.LinkTo(staTaskStatus);
                canRegisterHoursText.LinkTo(staTaskStatus);
                canBeBilledText.LinkTo(staTaskStatus);

                //Configure tab order
                form.SetTabOrder(
                                editName,
                                connObjTypeCombo,
                                editConnectedObject,
                                bpCode,
                                bpName,
                                budget,
                                allocatedHours,
                                billType,
                                fixedPriceEditTextForBp,
                                fixedPriceEditTextForSalesOrder,
                                fixedPriceCurBpCombo,
                                fixedPriceCurSalesOrder,
                                hourlyRateItem,
                                transportUnitReg,
                                transportUnitItm,
                                transportTimeReg,
                                transportTimeItm,
                                billFormatCombo,
                                editDocEntry,
                                startDate,
                                endDate,
                                ownersCombo,
                                invoicedAmount,
                                taskTypeCombo,
                                proj,
                                profitCentre,
                                profitCentre2,
                                profitCentre3,
                                profitCentre4,
                                profitCentre5,
                                internalRem,
                                externalRem,
                                taskStatus,
                                descript);

                //Setting the "Browse By" Property
                form.BrowseBy = EditText.DocEntry;

                form.AddSupportForHebrewLanguage();

                // Saved so the next GetFromXml call finds this layout and skips the build.
                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Keeps the base help handling and then sets the topic to "Task".
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);
            e.TopicId = "Task";
        }
    }
}
