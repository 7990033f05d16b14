/*
 * Runs a time-registration entry form in the SAP Business One client. The form is built once or
 * reloaded from its saved XML layout, then opened in one of three ways: blank, for an existing
 * entry, or prefilled from a calling week sheet. Menu, right-click, form-data and item events for
 * this form type are routed through the handlers below. The chosen task drives most state: it
 * fills the customer and task names kept in form-only user data sources, and it decides which
 * billable and transport fields are visible. Access rules gate opening, browsing and editing: the
 * entry must be the user's own, the user a listed manager, or the task's owner when configuration
 * allows it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using Shared.Control;
using LRF = B1TimeTask.LRF;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1TimeTask.View
{
    /// <summary>
    /// Handlers call the base adapter first and do most of their work only when the event's form
    /// type equals FormType. The shortcut menu, the log-instance setup and the auto-number hooks
    /// run for events of any form.
    /// </summary>
    public class RegistrationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Form type id. DesignForm also uses it as the key for loading the saved XML layout, and
        /// each handler compares it with the event form's type.
        /// </summary>
        public const string FormType = "BOY_38_TIMEREG";

        public RegistrationForm(AddonData addonData)
            : base(addonData)
        {
            DefinedFormType = FormType;
        }

        #region Designer stuff

        /// <summary>
        /// Item ids of the choose-from-lists, grouped in pairs. The customer pair both use "2" and
        /// the task pair both use "BOY_38_TASK". SetValidBusinessPartners and SetValidTasks always
        /// give both lists of a pair the same conditions.
        /// </summary>
        private struct ChooseFromList
        {
            public const string CustomerId = "BOY_14";
            public const string CustomerName = "BOY_15";
            public const string TaskId = "BOY_16";
            public const string TaskName = "BOY_17";
        }

        private struct EditText
        {
            public const string CustomerCode = "BOY_8";
            /// <summary>
            /// Despite its name, this item is bound to the DocNum column, and the form browses by
            /// it.
            /// </summary>
            public const string DocEntry = "BOY_8a";
            public const string CustomerName = "BOY_9";
            public const string Date = "BOY_10";
            public const string Hours = "BOY_11";
            public const string BillableHours = "BOY_11a";
            public const string TaskDocEntry = "BOY_12";
            public const string TaskName = "BOY_13";
            /// <summary>
            /// Hidden field bound to U_BOY_EMPFK. The LogAs combo is bound to the same column, so
            /// the combo and this field read and write one value.
            /// </summary>
            public const string EmployeeId = "BOY_13a";
            /// <summary>
            /// Bound to U_BOY_INV. EventFormData treats the text "Y" as invoiced.
            /// </summary>
            public const string IsInvoiced = "BOY_13b";
            public const string TransportUnit = "BOY_32";
            public const string TransportTime = "BOY_33";
            public const string BillableTransportUnit = "BOY_34";
            public const string BillableTransportTime = "BOY_35";
        }

        private struct TextArea
        {
            public const string InternalComment = "BOY_18";
            public const string ExternalComment = "BOY_19";
        }

        private struct LinkedButton
        {
            public const string BusinessPartner = "BOY_25";
            public const string Task = "BOY_26";
        }

        private struct ComboBox
        {
            public const string LogAs = "BOY_37";
        }

        private struct StaticText
        {
            public const string Task = "BOY_1";
            public const string DocEntry = "BOY_1a";
            public const string Customer = "BOY_2";
            public const string Date = "BOY_3";
            public const string Hours = "BOY_4";
            public const string InternalComment = "BOY_5";
            public const string ExternalComment = "BOY_6";
            public const string Used = "BOY_28";
            public const string Billable = "BOY_29";
            public const string TransportUnit = "BOY_30";
            public const string TransportTime = "BOY_31";
            public const string LogAs = "BOY_36";
        }

        /// <summary>
        /// Form-only values, not saved with the entry. They hold the customer code and name and the
        /// task name shown next to the code fields, the date saved when the date field gains focus,
        /// the unique id of a calling week sheet, and the number last loaded by SetNextNumber.
        /// </summary>
        private struct UserDatasource
        {
            public const string CardName = "BOY_20";
            public const string CardCode = "BOY_21";
            public const string TaskName = "BOY_23";
            public const string DateOld = "BOY_24";
            public const string CallingFormId = "BOY_25a";
            public const string LastLoadedDocEntry = "BOY_27";
        }

        /// <summary>
        /// Returns the form built from the saved layout when GetFromXml finds one for FormType.
        /// Otherwise it creates every item in code, lays them out and calls SaveToXML, so later
        /// calls take the first path. Because of that, layout changes below have no effect while
        /// GetFromXml still returns a form.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // User data sources and choose-from-lists are declared in the initializer so the
                // items added below can bind to them by id.
                form = new B1Form(LRF.Translation.TimeRegistration, FormType, BoFormBorderStyle.fbs_Fixed, 300, 315, "BOY_38_TIME_REG", true)
                           {
                               UserDatasources =
                                   {
                                       { UserDatasource.DateOld, BoDataType.dt_DATE },
                                       { UserDatasource.CardCode, BoDataType.dt_SHORT_TEXT, 15 },
                                       { UserDatasource.CardName, BoDataType.dt_SHORT_TEXT, 100 },
                                       { UserDatasource.CallingFormId, BoDataType.dt_SHORT_TEXT, 100 },
                                       { UserDatasource.TaskName, BoDataType.dt_SHORT_TEXT, 100 },
                                       { UserDatasource.LastLoadedDocEntry, BoDataType.dt_LONG_NUMBER }
                                   },
                               ChooseFromLists =
                                   {
                                       { ChooseFromList.CustomerName, "2", false },
                                       { ChooseFromList.CustomerId, "2" },
                                       { ChooseFromList.TaskId, "BOY_38_TASK", false },
                                       { ChooseFromList.TaskName, "BOY_38_TASK", false }
                                   }
                           };

                var staticTaskNumber = form.StaticTexts.Add(StaticText.DocEntry, SboTranslation.Number, 100);
                var staticBpCode = form.StaticTexts.Add(StaticText.Customer, SboTranslation.Customer, 100);
                var staticTask = form.StaticTexts.Add(StaticText.Task, LRF.Translation.Task, 100);
                var staticDate = form.StaticTexts.Add(StaticText.Date, SboTranslation.Date, 100);
                var staticHours = form.StaticTexts.Add(StaticText.Hours, LRF.Translation.Hours, 100);
                var staticTransportUnits = form.StaticTexts.Add(StaticText.TransportUnit, LRF.Translation.TransportationUnit, 100);
                // Transport and billable items start hidden. ShowHideRegistrationData shows them
                // according to the task's settings, and MakeFormReadyForEntry shows billable hours
                // for a new entry.
                staticTransportUnits.Visible = false;
                var staticTransportTime = form.StaticTexts.Add(StaticText.TransportTime, LRF.Translation.TransportationTime, 100);
                staticTransportTime.Visible = false;
                var staticInternalRemark = form.StaticTexts.Add(StaticText.InternalComment, LRF.Translation.InternalRemark, 100);
                var staticExternalRemark = form.StaticTexts.Add(StaticText.ExternalComment, LRF.Translation.ExternalRemark, 100);
                var staticUsed = form.StaticTexts.Add(StaticText.Used, LRF.Translation.Used, 72);
                var staticBillable = form.StaticTexts.Add(StaticText.Billable, LRF.Translation.Billable, 72);
                staticBillable.Visible = false;
                var staticLogAs = form.StaticTexts.Add(StaticText.LogAs, LRF.Translation.LogAs, 35);

                // Backed by DocNum of @BOY_38_TIMEREG_EX. In find mode it holds the search value,
                // typed by the user or written by SetNextNumber and OpenForm.
                var editDocEntry = form.EditTexts.Add(EditText.DocEntry, LRF.Translation.RegistrationNumber, "@BOY_38_TIMEREG_EX", "DocNum", 150);
                // Customer code and name are bound to user data sources, not to table columns, so
                // these fields are not saved with the entry. SetTaskRelatedFields and
                // PrepareBpAndTaskData rebuild them from the task.
                var editBpCode = form.EditTexts.Add(EditText.CustomerCode, SboTranslation.BpCode, UserDatasource.CardCode, 49);
                editBpCode.SetChooseFromList(ChooseFromList.CustomerId, "CardCode");
                var editBpName = form.EditTexts.Add(EditText.CustomerName, SboTranslation.Customer, UserDatasource.CardName, 100);
                editBpName.SetChooseFromList(ChooseFromList.CustomerName, "CardName");
                // The task number is stored in U_BOY_TASKFK. Its choose-from-list returns
                // DocEntry, while the name field beside it returns U_BOY_NAME. A pick in either
                // list ends in HandleTaskSelected.
                var editTaskDocEntry = form.EditTexts.Add(EditText.TaskDocEntry, LRF.Translation.Task, "@BOY_38_TIMEREG_EX", "U_BOY_TASKFK", 49);
                editTaskDocEntry.SetChooseFromList(ChooseFromList.TaskId, "DocEntry");
                var editTaskName = form.EditTexts.Add(EditText.TaskName, LRF.Translation.Task, UserDatasource.TaskName, 100);
                editTaskName.SetChooseFromList(ChooseFromList.TaskName, "U_BOY_NAME");
                var editDate = form.EditTexts.Add(EditText.Date, SboTranslation.Date, "@BOY_38_TIMEREG_EX", "U_BOY_DT", 150);
                var editHours = form.EditTexts.Add(EditText.Hours, LRF.Translation.Hours, "@BOY_38_TIMEREG_EX", "U_BOY_HOURS", 72);
                editHours.RightJustified = true;
                var editBillableHours = form.EditTexts.Add(EditText.BillableHours, LRF.Translation.HoursToBeBilled, "@BOY_38_TIMEREG_EX", "U_BOY_INV_HOURS", 72);
                editBillableHours.RightJustified = true;
                editBillableHours.Visible = false;
                var editTransportationUnit = form.EditTexts.Add(EditText.TransportUnit, LRF.Translation.TransportationUnit, "@BOY_38_TIMEREG_EX", "U_BOY_TRANS", 72);
                editTransportationUnit.RightJustified = true;
                editTransportationUnit.Visible = false;
                var editTransportationTime = form.EditTexts.Add(EditText.TransportTime, LRF.Translation.TransportationTime, "@BOY_38_TIMEREG_EX", "U_BOY_TRANSTIME", 72);
                editTransportationTime.RightJustified = true;
                editTransportationTime.Visible = false;
                var editBillableTransportUnit = form.EditTexts.Add(EditText.BillableTransportUnit, LRF.Translation.BillableTransportationUnit, "@BOY_38_TIMEREG_EX", "U_BOY_BTRANS", 72);
                editBillableTransportUnit.RightJustified = true;
                editBillableTransportUnit.Visible = false;
                var editBillableTransportTime = form.EditTexts.Add(EditText.BillableTransportTime, LRF.Translation.BillableTransportationTime, "@BOY_38_TIMEREG_EX", "U_BOY_BTRANSTIME", 72);
                editBillableTransportTime.RightJustified = true;
                editBillableTransportTime.Visible = false;
                // Kept hidden; it shares U_BOY_EMPFK with the LogAs combo added below.
                var editEmployeeId = form.EditTexts.Add(EditText.EmployeeId, "Employee id", "@BOY_38_TIMEREG_EX", "U_BOY_EMPFK");
                editEmployeeId.Visible = false;

                // The invoiced field stays visible. SetFieldsEnabledStatus clicks it to move focus
                // away from the fields it toggles.
                var editIsInvoiced = form.EditTexts.Add(EditText.IsInvoiced, "Is invoiced", "@BOY_38_TIMEREG_EX", "U_BOY_INV", 5);

                var editExternalRemark = form.EditTexts.AddTextArea(TextArea.ExternalComment, LRF.Translation.ExternalRemark, "@BOY_38_TIMEREG_EX", "U_BOY_EXTCOM_EX", 150, 50, true);
                var editInternalRemark = form.EditTexts.AddTextArea(TextArea.InternalComment, LRF.Translation.InternalRemark, "@BOY_38_TIMEREG_EX", "U_BOY_INTCOM_EX", 150, 50, true);

                // The LogAs combo writes the same U_BOY_EMPFK column. Where the combo is enabled
                // (see OpenForm), choosing an employee changes whom the entry is logged for.
                var comboLogAs = form.ComboBoxes.Add(ComboBox.LogAs, true, "@BOY_38_TIMEREG_EX", "U_BOY_EMPFK", 90);

                form.LinkedButtons.Add(LinkedButton.BusinessPartner, EditText.CustomerCode, BoLinkedObject.lf_BusinessPartner);
                // The task link has no standard linked object, so EventItem opens TaskForm itself
                // when this button is pressed.
                form.LinkedButtons.Add(LinkedButton.Task, EditText.TaskDocEntry, BoLinkedObject.lf_None);

                staticTaskNumber.Move(5, 5);
                editIsInvoiced.Left -= 10;
                // Label and field pairs are placed first. Then the billable and transport items
                // are chained below and to the right of their used counterparts, and finally the
                // remarks are placed below the transport time row.
                form.PlaceItems(2, true, staticTaskNumber, editDocEntry, staticBpCode, editBpCode, staticTask, editTaskDocEntry,
                                staticDate, editDate, staticHours, editHours);
                staticUsed.PlaceBelow(editDate);
                staticBillable.PlaceRightTo(staticUsed, 5);
                staticHours.PlaceBelow(staticDate, 15);
                editHours.PlaceRightTo(staticHours);
                editBillableHours.PlaceRightTo(editHours, 5);
                staticTransportUnits.PlaceBelow(staticHours);
                editTransportationUnit.PlaceRightTo(staticTransportUnits);
                editBillableTransportUnit.PlaceRightTo(editTransportationUnit, 5);
                staticTransportTime.PlaceBelow(staticTransportUnits);
                editTransportationTime.PlaceRightTo(staticTransportTime);
                editBillableTransportTime.PlaceRightTo(editTransportationTime, 5);
                editBpName.PlaceRightTo(editBpCode, 1);
                editTaskName.PlaceRightTo(editTaskDocEntry, 1);
                staticExternalRemark.PlaceBelow(staticTransportTime, 5);

                form.PlaceItems(2, false, 15, 40, staticExternalRemark, editExternalRemark, staticInternalRemark, editInternalRemark);

                // Each link button follows the field it was created for: the customer code or the
                // task number.
                editBpCode.LinkToLinkButton(LinkedButton.BusinessPartner);
                editTaskDocEntry.LinkToLinkButton(LinkedButton.Task);

                staticLogAs.PlaceRightTo("2", 5);
                comboLogAs.PlaceRightTo(staticLogAs, 5);

                // The tab order includes the fields that start hidden, each used value followed by
                // its billable value, then remarks and the LogAs combo.
                form.SetTabOrder(new[] { EditText.CustomerCode, EditText.CustomerName, EditText.TaskDocEntry, EditText.TaskName, EditText.Date, EditText.Hours, EditText.BillableHours, EditText.TransportUnit, EditText.BillableTransportUnit, EditText.TransportTime, EditText.BillableTransportTime, TextArea.ExternalComment, TextArea.InternalComment, ComboBox.LogAs });

                // Browsing uses the DocNum-bound field. For non-managers, EventMenu replaces
                // first, last, next and previous with SetNextNumber.
                form.BrowseBy = EditText.DocEntry;
                form.AddSupportForHebrewLanguage();
                // Once saved, GetFromXml returns this layout on the next call and this whole block
                // is skipped.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Before the right-click menu opens on an uninvoiced entry in OK mode, adds one Goto
        /// entry. It adds "approve" when U_BOY_APP_EMP is false and "revert approval" when it is
        /// true. In the after-action event, or outside OK mode, both entries are removed. An
        /// invoiced entry in OK mode gets neither entry, and nothing is removed in that case.
        /// </summary>
        private static void AddRightClickMenuEntries(B1RightClickEvent pVal, B1Form eventForm)
        {
            if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
            {
                var invoiced = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsBoolean("U_BOY_INV");

                if (!invoiced)
                {
                    var approved = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsBoolean("U_BOY_APP_EMP");

                    if (!approved)
                    {
                        // The menu ids added here are the ones EventMenu checks for when the entry
                        // is chosen.
                        B1MenuItem.TopmenuSections.Goto.AddMenuItem("BOY_38_APP_TR", LRF.Translation.ApproveThisRegistration);
                    }
                    else
                    {
                        B1MenuItem.TopmenuSections.Goto.AddMenuItem("BOY_38_REV_APP", LRF.Translation.RevertApprovalOfThisRegistration);
                    }
                }
            }
            else
            {
                // Both ids are removed whether or not they were added.
                B1MenuItem.RemoveMenuItem("BOY_38_APP_TR");
                B1MenuItem.RemoveMenuItem("BOY_38_REV_APP");
            }
        }

        /// <summary>
        /// Exposes the item id of the DocNum-bound field. This class uses it when reading or
        /// writing the entry number.
        /// </summary>
        public static string DocEntryEditText
        {
            get { return EditText.DocEntry; }
        }

        #endregion

        #region Event handlers

        #region Menu

        /// <summary>
        /// The BOY_38_TIME_SHORT shortcut opens a blank form from any form. For this form type
        /// only, the handler also prepares Add mode, runs the approve and revert entries, replaces
        /// record navigation for non-managers and guards removal. SetupAutoNumberControl runs at
        /// the end of every menu event.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            // The form is opened in the before-action event. BubbleEvent is left unchanged, so the
            // menu's own action still runs.
            if (pVal.MenuUID == "BOY_38_TIME_SHORT" && pVal.BeforeAction)
            {
                OpenForm();
            }

            if (eventForm.TypeEx == FormType)
            {
                // Menu 1282 switches the form to Add mode; once it has run (after action) the
                // fields are reset and the current employee is set as the one the entry is
                // logged for. Find mode (1281) is left with empty search fields.
                if (pVal.MenuUID == "1282")
                {
                    if (!pVal.BeforeAction)
                    {
                        MakeFormReadyForEntry(eventForm);
                    }
                }

                if (pVal.BeforeAction)
                {
                    // These are the custom ids from AddRightClickMenuEntries: true approves the
                    // entry and false reverts the approval.
                    if (pVal.MenuUID == "BOY_38_APP_TR")
                    {
                        ApproveUnapproveTimeRegistration(eventForm, true);
                    }
                    else if (pVal.MenuUID == "BOY_38_REV_APP")
                    {
                        ApproveUnapproveTimeRegistration(eventForm, false);
                    }
                    else if (pVal.MenuUID == "1290")
                    {
                        // The ids 1290, 1291, 1288 and 1289 map to first, last, next and previous.
                        // When SetNextNumber returns true (a non-manager), it has handled
                        // navigation itself, so the default action is cancelled. For managers it
                        // returns false and the client's own browsing runs.
                        if (SetNextNumber(eventForm, MenuDirection.FirstDataRecord))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (pVal.MenuUID == "1291")
                    {
                        if (SetNextNumber(eventForm, MenuDirection.LastDataRecord))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (pVal.MenuUID == "1288")
                    {
                        if (SetNextNumber(eventForm, MenuDirection.NextDataRecord))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (pVal.MenuUID == "1289")
                    {
                        if (SetNextNumber(eventForm, MenuDirection.PreviousDataRecord))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                    else if (pVal.MenuUID == "1283")
                    {
                        // Removal is blocked with an error when U_BOY_INV is set. Otherwise the
                        // user must confirm, and answering no cancels the removal.
                        if (eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsBoolean("U_BOY_INV"))
                        {
                            pVal.BubbleEvent = false;
                            Notification.StatusbarError(LRF.Translation.YouCannotRemoveATimeRegistrationThatHaveBeenClosed);
                        }
                        else if (!Notification.Prompt(LRF.Translation.AreYouSureYouWantToDeleteThisEntry))
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                }
            }

            // Runs for every menu event, including the shortcut and events of other forms, after
            // the handling above.
            pVal.SetupAutoNumberControl(eventForm, FormType, EditText.CustomerName);
        }

        /// <summary>
        /// Resets the form for a new entry. It sets the plain title, clears task, customer, remarks
        /// and hours, sets today's date and makes the current employee the one the entry is logged
        /// for. Billable hours become visible until a chosen task hides them again.
        /// </summary>
        private static void MakeFormReadyForEntry(B1Form eventForm)
        {
            eventForm.Title = LRF.Translation.TimeRegistration;

            ClearFields(eventForm);

            eventForm.EditTexts[EditText.EmployeeId].SetDatasourceValue(EmployeeController.CurrentEmployee.Id);
            eventForm.EditTexts[EditText.BillableHours].Visible = true;
        }

        /// <summary>
        /// Lets non-managers move only between entries of the employee in the form's hidden
        /// employee field. For a listed manager it returns false without doing anything, so the
        /// caller keeps the default navigation; otherwise it returns true. Example: the form shows
        /// 12 and the controller returns 15 for Next. The form switches to find mode, 15 is written
        /// into the number field, and OK is pressed to load it. With Stay, or when the controller
        /// returns the current number, nothing is reloaded.
        /// </summary>
        private static bool SetNextNumber(B1Form eventForm, MenuDirection menuDirection)
        {
            var employeeId = eventForm.EditTexts[EditText.EmployeeId].GetDataSourceValueAsInteger();
            var configuration = ConfigurationController.GetConfiguration();
            var managers = configuration.Managers;

            // An empty managers setting means no user counts as a manager.
            if (!string.IsNullOrEmpty(managers) && UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managers))
            {
                return false;
            }

            // The current number is read from the DocNum-bound field; next and previous are
            // computed relative to it.
            var docEntry = eventForm.EditTexts[EditText.DocEntry].ValueAsInteger;
            int newDocEntry;

            switch (menuDirection)
            {
                case MenuDirection.FirstDataRecord:
                    newDocEntry = RegistrationController.GetFirstDocEntryForEmployee(employeeId);
                    break;
                case MenuDirection.LastDataRecord:
                    newDocEntry = RegistrationController.GetLastDocEntryForEmployee(employeeId);
                    break;
                case MenuDirection.NextDataRecord:
                    newDocEntry = RegistrationController.GetNextDataRecord(docEntry, employeeId);
                    break;
                case MenuDirection.PreviousDataRecord:
                    newDocEntry = RegistrationController.GetPreviousDataRecord(docEntry, employeeId);
                    break;
                case MenuDirection.Stay:
                    newDocEntry = docEntry;
                    break;
                default:
                    // Any direction not listed throws ArgumentOutOfRangeException.
                    throw new ArgumentOutOfRangeException("menuDirection");
            }

            // Loading follows the same path as a user: find mode, number, then OK. The form is
            // frozen meanwhile, and UnFreeze is in finally so it runs even if a step throws.
            if (newDocEntry != docEntry)
            {
                try
                {
                    eventForm.Freeze();
                    if (eventForm.Mode != BoFormMode.fm_FIND_MODE)
                    {
                        // 1281 is the find-mode menu (see EventMenu). It is activated only when
                        // the form is in another mode.
                        B1MenuItem.ActivateMenuItem("1281");
                    }

                    var data = eventForm.EditTexts[EditText.DocEntry];
                    data.ValueAsInteger = newDocEntry;

                    var okButton = eventForm.Buttons["1"]; // OK
                    okButton.Click();
                }
                finally
                {
                    eventForm.UnFreeze();
                }

                // Records the number now shown in LastLoadedDocEntry and puts the cursor in Hours.
                eventForm.UserDatasources[UserDatasource.LastLoadedDocEntry].ValueAsInteger = eventForm.EditTexts[DocEntryEditText].ValueAsInteger;
                eventForm.EditTexts[EditText.Hours].Focus();
            }

            return true;
        }

        #endregion

        #region RightClick

        /// <summary>
        /// Approval entries are added or removed only for right-click events on this form type, so
        /// the removal branch in AddRightClickMenuEntries does not run for other forms.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == FormType)
            {
                AddRightClickMenuEntries(pVal, eventForm);
            }
        }

        #endregion

        #region FormData

        /// <summary>
        /// After a successful load, this handler decides whether the current user may edit the
        /// entry and moves users without access on to another record. It also sets field visibility
        /// for the task and a title showing approved or closed. Before an add, it fills in a
        /// missing employee, checks task and hours, applies automatic or prompted approval, and
        /// refreshes a calling week sheet.
        /// </summary>
        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsDataLoad() && pVal.ActionSuccess)
                {
                    // The employee the loaded entry belongs to, read from the hidden U_BOY_EMPFK
                    // field.
                    var employeeId = eventForm.EditTexts[EditText.EmployeeId].ValueAsInteger;
                    var configuration = ConfigurationController.GetConfiguration();
                    var managers = configuration.Managers;

                    var isManager = !string.IsNullOrEmpty(managers) && UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managers);

                    var invoiced = eventForm.EditTexts[EditText.IsInvoiced].ValueAsString == "Y";

                    // The task of the loaded entry. Its owner is read below only when owner access
                    // is switched on, because the || and && conditions stop evaluating early.
                    var task = TaskController.GetTaskByDocEntry(eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger);
                    var currentEmployee = EmployeeController.CurrentEmployee;

                    // The entry may be worked on when it is the current employee's own, the user
                    // is a manager, or owner access is on and the current employee owns the task.
                    // An invoiced entry stays read-only even then.
                    if (employeeId == currentEmployee.Id
                        || isManager
                        || (configuration.OwnerCanSeeAllRegistrationsForTask && task.Owner.Id == currentEmployee.Id))
                    {
                        if (!invoiced)
                        {
                            SetFieldsEnabledStatus(eventForm, true);

                            // With Stay the target number equals the current one, so this call
                            // never reloads; for a manager it returns early anyway.
                            SetNextNumber(eventForm, MenuDirection.Stay);
                        }
                        else
                        {
                            SetFieldsEnabledStatus(eventForm, false);
                        }

                        // Runs for every permitted user, invoiced or not, so customer and task
                        // names also show on locked entries.
                        SetTaskRelatedFields(eventForm);
                    }
                    else
                    {
                        // A manager always passes the check above, so only non-managers reach this
                        // branch. Fields are re-enabled, and SetNextNumber loads the next entry of
                        // the employee in the hidden field.
                        SetFieldsEnabledStatus(eventForm, true);

                        SetNextNumber(eventForm, MenuDirection.NextDataRecord);
                    }

                    var taskDocEntry = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;

                    // Task number 0 means no task, and visibility is then left as it is.
                    if (taskDocEntry != 0)
                    {
                        ShowHideRegistrationData(eventForm, taskDocEntry);
                    }

                    #region Status bar title

                    // Invoiced always shows Closed. Otherwise an approved entry shows Approved and
                    // an unapproved one shows the plain title.
                    if (eventForm.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsBoolean("U_BOY_APP_EMP"))
                    {
                        eventForm.Title = string.Format("{0} ({1})", LRF.Translation.TimeRegistration, invoiced ? LRF.Translation.Closed : LRF.Translation.Approved);
                    }
                    else
                    {
                        // ReSharper disable FormatStringProblem
                        eventForm.Title = invoiced ? string.Format("{0} ({1})", LRF.Translation.TimeRegistration, LRF.Translation.Closed) : LRF.Translation.TimeRegistration;
                        // ReSharper restore FormatStringProblem
                    }

                    #endregion
                }
                else if (pVal.IsDataAdd() && pVal.BeforeAction)
                {
                    // editCustomerCode refers to the hidden employee field here. The current
                    // employee is written into it only while it still holds 0.
                    var editCustomerCode = eventForm.EditTexts[EditText.EmployeeId];

                    if (editCustomerCode.GetDataSourceValueAsInteger() == 0) // ie. here just for safety
                    {
                        editCustomerCode.SetDatasourceValue(EmployeeController.CurrentEmployee.Id);
                    }

                    var taskDocEntry = eventForm.EditTexts[EditText.TaskDocEntry].GetDataSourceValueAsInteger();

                    // A task number of 0 or below means no task was chosen, and the add is
                    // cancelled with a status bar error.
                    if (taskDocEntry <= 0)
                    {
                        Notification.StatusbarError(LRF.Translation.NoTaskHasBeenSelected);
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        var task = TaskController.GetTaskByDocEntry(taskDocEntry);
                        // The entry's date is read now for the day-approval check further down.
                        var timeRegistrationDate = eventForm.EditTexts[EditText.Date].GetDataSourceValueAsDateTime();

                        var hours = eventForm.EditTexts[EditText.Hours].GetDataSourceValueAsDouble();

                        // Hours must be above zero unless the task's connected object type is
                        // "17". Example: 0 hours on such a task passes, while 0 hours on any other
                        // task cancels the add.
                        if (task.ConnectedObject.ConnectedObjectType != "17" && hours <= 0.0)
                        {
                            Notification.StatusbarError(LRF.Translation.HoursMustBeGreaterThanZero);
                            pVal.BubbleEvent = false;
                        }

                        if (pVal.BubbleEvent)
                        {
                            var data = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"];

                            // Automatic approval from the configuration takes precedence.
                            // Otherwise, when this entry's day is already approved for its
                            // employee, the user picks Yes to approve, No to leave it unapproved
                            // with a reminder, or Cancel to stop the add.
                            if (ConfigurationController.GetConfiguration().AutomaticalApproval)
                            {
                                data.SetValue("U_BOY_APP_EMP", true);
                            }
                            else if (ApprovalController.IsDayApproved(eventForm.EditTexts[EditText.EmployeeId].ValueAsInteger, timeRegistrationDate).Approved)
                            {
                                var result = Notification.Prompt(LRF.Translation.TheDayYouAreAddingAnEntryForHaveAlreadyBeenApprovedShouldThisRegistrationAutomaticallyBeMarkedAsApproved,
                                                  SboTranslation.Yes, SboTranslation.No, SboTranslation.Cancel, MessageBoxButton.First);

                                // Yes, No and Cancel map to First, Second and Third in the order
                                // passed to Prompt.
                                switch (result)
                                {
                                    case MessageBoxButton.First:
                                        data.SetValue("U_BOY_APP_EMP", true);
                                        Notification.StatusbarWarning(LRF.Translation.EntryAutomaticallyApproved);
                                        break;
                                    case MessageBoxButton.Second:
                                        Notification.StatusbarWarning(LRF.Translation.EntryNotAutomaticallyApprovedPleaseRememberToApproveItLater);
                                        break;
                                    case MessageBoxButton.Third:
                                        // Returning here also skips UpdateCallingForm.
                                        pVal.BubbleEvent = false;
                                        return;
                                }
                            }
                        }
                    }

                    // The calling week sheet is refreshed only while the add is still going ahead.
                    if (pVal.BubbleEvent)
                    {
                        UpdateCallingForm(eventForm);
                    }
                }
            }
        }

        #endregion

        #region Item

        /// <summary>
        /// Routes item events for this form type through one else-if chain, so only the first
        /// matching branch runs. Choose-from-list picks fill customer or task data. OK presses
        /// validate the entry or refresh a caller, and validated hours and transport values are
        /// copied into empty billable fields. Date focus protects the date value, find-mode OK
        /// narrows searches, and focus on a customer or task field restricts both lists.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Runs for every item event before the form type check. SetupDefaultValues and
            // OpenAdditionalActions are passed to it as callbacks.
            pVal.SetupLogInstanceOpen(FormType, "BOY_38_TIME_REG", eventForm, SetupDefaultValues, OpenAdditionalActions);

            if (pVal.FormTypeEx == FormType)
            {
                if (pVal.IsChooseFromList(EditText.CustomerCode, ChooseFromList.CustomerId))
                {
                    ChooseBusinessPartner(pVal, eventForm);

                    // A pick on a loaded, unchanged entry switches the form to update mode so the
                    // change can be saved with OK.
                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsChooseFromList(EditText.TaskDocEntry, ChooseFromList.TaskId))
                {
                    HandleTaskSelected(pVal, eventForm);

                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsChooseFromList(EditText.TaskName, ChooseFromList.TaskName))
                {
                    HandleTaskSelected(pVal, eventForm);

                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsChooseFromList(EditText.CustomerName, ChooseFromList.CustomerName))
                {
                    ChooseBusinessPartner(pVal, eventForm);

                    if (eventForm.Mode == BoFormMode.fm_OK_MODE)
                    {
                        eventForm.SwitchToUpdate();
                    }
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.ei_ITEM_PRESSED_BEFORE))
                {
                    // The calling week sheet is refreshed from the before-event, that is, before
                    // the update is written.
                    UpdateCallingForm(eventForm);
                }
                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ei_ITEM_PRESSED_BEFORE))
                {
                    // Runs the same task and hours checks as the add branch in EventFormData, but
                    // on the button press.
                    var taskDocEntry = eventForm.EditTexts[EditText.TaskDocEntry].GetDataSourceValueAsInteger();

                    if (taskDocEntry <= 0)
                    {
                        Notification.StatusbarError(LRF.Translation.NoTaskHasBeenSelected);
                        pVal.BubbleEvent = false;
                    }
                    else
                    {
                        var task = TaskController.GetTaskByDocEntry(taskDocEntry);

                        var hours = eventForm.EditTexts[EditText.Hours].GetDataSourceValueAsDouble();

                        if (task.ConnectedObject.ConnectedObjectType != "17" && hours <= 0.0)
                        {
                            Notification.StatusbarError(LRF.Translation.HoursMustBeGreaterThanZero);
                            pVal.BubbleEvent = false;
                        }
                    }
                }

                #region Link buttons

                else if (pVal.IsItemPressed(LinkedButton.Task))
                {
                    // Opens the task form for the number in the task field. The link button was
                    // added with lf_None, so nothing else opens it.
                    var taskDocEntry = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;
                    TaskForm.OpenForm(taskDocEntry);
                }

                #endregion

                #region Autocompletion of billable hours and transportaion units

                else if (pVal.IsValidate(EditText.Hours) && pVal.ItemChanged)
                {
                    // These handlers run only when the value really changed. Each copies the value
                    // into the matching billable field if that field is visible and still 0.
                    HandleHoursChanged(eventForm);
                }
                else if (pVal.IsValidate(EditText.TransportUnit) && pVal.ItemChanged)
                {
                    HandleTranportUnitChanged(eventForm);
                }
                else if (pVal.IsValidate(EditText.TransportTime) && pVal.ItemChanged)
                {
                    HandleTransportTimeChanged(eventForm);
                }

                #endregion

                #region Keep/autocomplete date

                else if (pVal.EventType == BoEventTypes.et_GOT_FOCUS && pVal.ItemUID == EditText.Date)
                {
                    // Remembers the date the field held when it gained focus, so a cleared date
                    // can be restored on validation.
                    eventForm.UserDatasources[UserDatasource.DateOld].ValueAsDateTime = eventForm.EditTexts[EditText.Date].GetDataSourceValueAsDateTime();
                }
                else if (pVal.IsValidate(EditText.Date))
                {
                    // DateTime.MinValue stands for an empty date, and the remembered value is put
                    // back. Example: the field held today, the user deletes it and leaves the
                    // field, and today is written back.
                    if (eventForm.EditTexts[EditText.Date].ValueAsDateTime == DateTime.MinValue)
                    {
                        var lastDateUsed = eventForm.UserDatasources[UserDatasource.DateOld].ValueAsDateTime;
                        eventForm.EditTexts[EditText.Date].SetDatasourceValue(lastDateUsed);
                    }
                }

                #endregion

                #region OK

                else if (pVal.IsItemPressed("1", BoFormMode.fm_ADD_MODE, EventState.ei_ITEM_PRESSED_AFTER))
                {
                    // After a successful add, the form is reset for the next entry and the cursor
                    // goes to the customer name.
                    MakeFormReadyForEntry(eventForm);
                    eventForm.EditTexts[EditText.CustomerName].Click();
                }

                #endregion

                #region Customer

                #region Search

                else if (pVal.IsItemPressed("1", BoFormMode.fm_FIND_MODE, EventState.ei_ITEM_PRESSED_BEFORE))
                {
                    // The find-mode search uses the number field. For non-managers, * becomes %
                    // and the search is limited to the current employee; if nothing matches, a
                    // search with % alone is run. More than one hit opens RegistrationChooserForm
                    // for this form and cancels the find. A single hit, a manager or an empty
                    // search text leaves the default find to run.
                    var searchText = eventForm.EditTexts[DocEntryEditText].ValueAsString;

                    if (!string.IsNullOrEmpty(searchText))
                    {
                        var configuration = ConfigurationController.GetConfiguration();
                        var managers = configuration.Managers;

                        var isManager = !string.IsNullOrEmpty(managers) && UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managers);

                        if (!isManager)
                        {
                            var docEntries = RegistrationController.SearchForTimeRegistrations(searchText.Replace('*', '%'), EmployeeController.CurrentEmployee.Id);

                            if (docEntries.Count == 0)
                            {
                                // looks like a user is searching without specifying anything, just load the last document
                                docEntries = RegistrationController.SearchForTimeRegistrations("%", EmployeeController.CurrentEmployee.Id);
                            }

                            if (docEntries.Count > 1)
                            {
                                RegistrationChooserForm.OpenForm(docEntries, 0, DateTime.MinValue, eventForm.UniqueID, eventForm.TypeEx);
                                pVal.BubbleEvent = false;
                            }
                        }
                    }
                }

                #endregion

                #region BP related

                else if (pVal.ActionSuccess && pVal.EventType == BoEventTypes.et_GOT_FOCUS && (
                                               pVal.ItemUID == EditText.CustomerCode || pVal.ItemUID == EditText.CustomerName ||
                                               pVal.ItemUID == EditText.TaskDocEntry || pVal.ItemUID == EditText.TaskName))
                {
                    // Both lists are refreshed whenever one of the four fields gains focus,
                    // because the lists depend on the employee and customer currently on the form.
                    SetValidBusinessPartners(eventForm);
                    SetValidTasks(eventForm);
                }
                else if (pVal.IsComboSelect(ComboBox.LogAs))
                {
                    ChooseANewLogAs(eventForm);
                }

                #endregion

                #endregion
            }

            // Runs for every item event, also of other forms, after the routing above.
            pVal.SetNextAutoNumberOnActionSucess(FormType, EditText.CustomerName);
        }

        /// <summary>
        /// Callback given to SetupLogInstanceOpen. It rebuilds the customer and task name user data
        /// sources from the task and, when a task is set, adjusts field visibility.
        /// </summary>
        private void OpenAdditionalActions(B1Form eventForm, LogInstanceOpenEventArgs e)
        {
            SetTaskRelatedFields(eventForm);

            var taskDocEntry = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;

            if (taskDocEntry != 0)
            {
                ShowHideRegistrationData(eventForm, taskDocEntry);
            }
        }

        /// <summary>
        /// Runs after a LogAs selection. When a task is set but is not among the task ids the
        /// chosen employee has for the current customer, customer, task name and task number are
        /// cleared with a warning. Example: task 40 is set and the employee's ids are 12 and 17, so
        /// All(x != 40) is true and the task is removed. If 40 were in the list, nothing would
        /// change.
        /// </summary>
        private void ChooseANewLogAs(B1Form eventForm)
        {
            // We have chosen another employee. If the selected task is not valid then clear the choosen task
            var employeeId = eventForm.ComboBoxes[ComboBox.LogAs].Selected.ValueAsInteger;
            var selectedTask = eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger;

            if (selectedTask != 0)
            {
                var customerCode = eventForm.UserDatasources[UserDatasource.CardCode].ValueAsString;
                // The lookup uses the employee just chosen in the combo and the customer code
                // currently in the user data source.
                var employeeTaskDocEntries = TaskController.GetTaskIds(employeeId, customerCode);
                var taskIsOkForSelectedUser = employeeTaskDocEntries.All(x => x != selectedTask);

                if (taskIsOkForSelectedUser)
                {
                    Notification.StatusbarWarning(LRF.Translation.SelectedEmployeeDoesNotHaveAccessToSelectedTaskSoItIsTakenAway);

                    // The task name field shows the TaskName user data source, so clearing that
                    // source empties the field as well.
                    eventForm.UserDatasources[UserDatasource.CardCode].ValueAsString = string.Empty;
                    eventForm.UserDatasources[UserDatasource.CardName].ValueAsString = string.Empty;
                    eventForm.UserDatasources[UserDatasource.TaskName].ValueAsString = string.Empty;
                    eventForm.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(string.Empty);
                }
            }
        }

        /// <summary>
        /// Refreshes a calling week sheet when its id was stored when the form was opened; forms
        /// opened without one skip this step. The refresh runs on a new thread, so this method does
        /// not wait for it.
        /// </summary>
        private static void UpdateCallingForm(B1Form eventForm)
        {
            var callingFormId = eventForm.UserDatasources[UserDatasource.CallingFormId].ValueAsString;

            if (!string.IsNullOrEmpty(callingFormId))
            {
                // The week sheet form is looked up on the current thread; only
                // WeekSheetForm.Refresh runs on the new one.
                var weekSheet = B1Form.GetForm(callingFormId);

                var thread = new System.Threading.Thread(() =>
                {
                    WeekSheetForm.Refresh(weekSheet);
                });
                thread.Start();
            }
        }

        private static void ApproveUnapproveTimeRegistration(B1Form eventForm, bool status)
        {
            var docEntry = eventForm.EditTexts[DocEntryEditText].ValueAsInteger;
            ApprovalController.ApproveTimeRegistration(docEntry, status);

            var data = eventForm.DBDatasources["@BOY_38_TIMEREG_EX"];
            // The condition is DocEntry equal to the entry number as text.
            data.Query(new B1Conditions("DocEntry", docEntry.ToString()));

            eventForm.Title = status ? string.Format("{0} ({1})", LRF.Translation.TimeRegistration, LRF.Translation.Approved) : LRF.Translation.TimeRegistration;

            eventForm.Update();
        }

        /// <summary>
        /// Enables or disables every editable field together; the invoiced and number fields are
        /// left as they are. The invoiced field is clicked first, moving focus onto it, so focus
        /// does not stay on a field being disabled.
        /// </summary>
        private static void SetFieldsEnabledStatus(B1Form eventForm, bool status)
        {
            eventForm.EditTexts[EditText.IsInvoiced].Click();

            eventForm.EditTexts[EditText.CustomerCode].Enabled = status;
            eventForm.EditTexts[EditText.CustomerName].Enabled = status;
            eventForm.EditTexts[EditText.Date].Enabled = status;
            eventForm.EditTexts[EditText.EmployeeId].Enabled = status;
            eventForm.EditTexts[EditText.Hours].Enabled = status;
            eventForm.EditTexts[EditText.BillableHours].Enabled = status;
            eventForm.EditTexts[EditText.TaskDocEntry].Enabled = status;
            eventForm.EditTexts[EditText.TaskName].Enabled = status;
            eventForm.EditTexts[TextArea.ExternalComment].Enabled = status;
            eventForm.EditTexts[TextArea.InternalComment].Enabled = status;
            eventForm.EditTexts[EditText.TransportTime].Enabled = status;
            eventForm.EditTexts[EditText.TransportUnit].Enabled = status;
            eventForm.EditTexts[EditText.BillableTransportTime].Enabled = status;
            eventForm.EditTexts[EditText.BillableTransportUnit].Enabled = status;
        }

        /// <summary>
        /// Example: hours set to 3.5 while billable hours is visible and 0 gives billable hours of
        /// 3.5. A billable value already at 2 is kept, and nothing is copied while the task hides
        /// the field.
        /// </summary>
        private static void HandleHoursChanged(B1Form eventForm)
        {
            var editBillable = eventForm.EditTexts[EditText.BillableHours];

            if (editBillable.Visible && editBillable.GetDataSourceValueAsDouble() == 0)
            {
                var hours = eventForm.EditTexts[EditText.Hours].GetDataSourceValueAsDouble();
                editBillable.SetDatasourceValue(hours);
            }
        }

        /// <summary>
        /// Same rule for transport units: the used value is copied into the billable one only while
        /// that field is visible and 0.
        /// </summary>
        private static void HandleTranportUnitChanged(B1Form eventForm)
        {
            var editBillable = eventForm.EditTexts[EditText.BillableTransportUnit];

            if (editBillable.Visible && editBillable.GetDataSourceValueAsDouble() == 0)
            {
                var hours = eventForm.EditTexts[EditText.TransportUnit].GetDataSourceValueAsDouble();
                editBillable.SetDatasourceValue(hours);
            }
        }

        /// <summary>
        /// Same rule for transport time: the used value is copied into the billable one only while
        /// that field is visible and 0.
        /// </summary>
        private static void HandleTransportTimeChanged(B1Form eventForm)
        {
            var editBillable = eventForm.EditTexts[EditText.BillableTransportTime];

            if (editBillable.Visible && editBillable.GetDataSourceValueAsDouble() == 0)
            {
                var hours = eventForm.EditTexts[EditText.TransportTime].GetDataSourceValueAsDouble();
                editBillable.SetDatasourceValue(hours);
            }
        }

        /// <summary>
        /// Shared by both customer choose-from-lists; code and name come from row 0 of the
        /// selection. The task number and name are cleared because SetValidTasks filters tasks by
        /// customer. The new customer is then stored in the user data sources behind the customer
        /// fields.
        /// </summary>
        private static void ChooseBusinessPartner(B1ItemEvent pVal, B1Form eventForm)
        {
            var bpCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);

            var bpName = pVal.SelectedObjects.GetValueAsString("CardName", 0);

            eventForm.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(string.Empty);
            eventForm.EditTexts[EditText.TaskName].SetDatasourceValue(string.Empty);

            eventForm.UserDatasources[UserDatasource.CardCode].ValueAsString = bpCode;
            eventForm.UserDatasources[UserDatasource.CardName].ValueAsString = bpName;
        }

        #endregion

        #endregion

        /// <summary>
        /// Clears the fields of a new entry. The number field, employee, billable and transport
        /// values are left as they are; hours become 0 and the date becomes today.
        /// </summary>
        private static void ClearFields(B1Form form)
        {
            var emptyString = string.Empty;

            form.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(emptyString);
            form.EditTexts[EditText.TaskName].SetDatasourceValue(emptyString);

            form.EditTexts[EditText.CustomerCode].SetDatasourceValue(emptyString);
            form.EditTexts[EditText.CustomerName].SetDatasourceValue(emptyString);

            form.EditTexts[TextArea.ExternalComment].SetDatasourceValue(emptyString);
            form.EditTexts[TextArea.InternalComment].SetDatasourceValue(emptyString);

            form.EditTexts[EditText.Hours].SetDatasourceValue(0);
            form.EditTexts[EditText.Date].SetDatasourceValue(DateTime.Today);
        }

        #region Helper methods
        /// <summary>
        /// Shared by both task choose-from-lists. It stores the picked name and number, sets
        /// visibility, fills customer and task name from the task, and enables the edit fields.
        /// Order matters: PrepareBpAndTaskData reads the task number written just before it.
        /// </summary>
        private static void HandleTaskSelected(B1ItemEvent pVal, B1Form eventForm)
        {
            var taskName = pVal.SelectedObjects.GetValueAsString("U_BOY_NAME", 0);
            // Name and number both come from row 0, so they always describe the same task.
            var taskDocEntry = pVal.SelectedObjects.GetValueAsInteger("DocEntry", 0);

            eventForm.UserDatasources[UserDatasource.TaskName].ValueAsString = taskName;
            eventForm.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(taskDocEntry);

            ShowHideRegistrationData(eventForm, taskDocEntry);

            PrepareBpAndTaskData(eventForm);

            SetEnabledStatus(eventForm, true);
        }

        /// <summary>
        /// Show/Hide colums related to registration
        /// </summary>
        /// <param name="eventForm"></param>
        private static void ShowHideRegistrationData(B1Form eventForm, int taskDocEntry)
        {
            // Billable hours show unless the task is not billable. Transport unit and time show
            // when their registration is not No, and their billable fields only for
            // YesAndIncludeInBilling. The Billable label shows when any billable field does.
            // Example: a non-billable task with unit registration YesAndIncludeInBilling and time
            // registration No shows the unit, its billable field and the label.
            var task = TaskController.GetTaskByDocEntry(taskDocEntry);

            var showHours = task.BillingType != BillingType.NotBillable;
            eventForm.EditTexts[EditText.BillableHours].Visible = showHours;

            var showTransportationUnit = task.TransportRegistration != TransportRegistration.No;
            eventForm.EditTexts[EditText.TransportUnit].Visible = showTransportationUnit;
            eventForm.StaticTexts[StaticText.TransportUnit].Visible = showTransportationUnit;

            var showBillableTransportationUnit = task.TransportRegistration == TransportRegistration.YesAndIncludeInBilling;
            eventForm.EditTexts[EditText.BillableTransportUnit].Visible = showBillableTransportationUnit;

            var showTransportationTime = task.TransportTimeRegistration != TransportTimeRegistration.No;
            eventForm.EditTexts[EditText.TransportTime].Visible = showTransportationTime;
            eventForm.StaticTexts[StaticText.TransportTime].Visible = showTransportationTime;

            var showBillableTransportationTime = task.TransportTimeRegistration == TransportTimeRegistration.YesAndIncludeInBilling;
            eventForm.EditTexts[EditText.BillableTransportTime].Visible = showBillableTransportationTime;

            eventForm.StaticTexts[StaticText.Billable].Visible = showBillableTransportationUnit || showBillableTransportationTime || showHours;
        }

        /// <summary>
        /// Fills customer name, customer code and task name from the task in the task field.
        /// Billable hours are shown unless the task is not billable, the same rule as in
        /// ShowHideRegistrationData.
        /// </summary>
        private static void PrepareBpAndTaskData(B1Form eventForm)
        {
            // The task is read from the task field, so callers must write the task number before
            // calling.
            var task = TaskController.GetTaskByDocEntry(eventForm.EditTexts[EditText.TaskDocEntry].ValueAsInteger);

            eventForm.EditTexts[EditText.CustomerName].SetDatasourceValue(task.ConnectedObject.CardName);
            eventForm.EditTexts[EditText.CustomerCode].SetDatasourceValue(task.ConnectedObject.CardCode);
            eventForm.EditTexts[EditText.TaskName].SetDatasourceValue(task.Name);

            var hours = task.BillingType != BillingType.NotBillable;
            eventForm.EditTexts[EditText.BillableHours].Visible = hours;
        }

        #region Open Form

        /// <summary>
        /// Open a time registration form in new registration mode
        /// </summary>
        private static void OpenForm()
        {
            // Number 0 skips the permission check and the find step, giving a blank entry with no
            // calling form.
            OpenForm(0, string.Empty);
        }

        /// <summary>
        /// Limits both customer choose-from-lists to card codes used in tasks of the employee in
        /// U_BOY_EMPFK. If there are none, both lists get a condition on an empty card code and an
        /// error is shown.
        /// </summary>
        private static void SetValidBusinessPartners(B1Form form)
        {
            var cfl1 = form.ChooseFromLists[ChooseFromList.CustomerId];
            var cfl2 = form.ChooseFromLists[ChooseFromList.CustomerName];
            // The employee comes from the table data source, which the LogAs combo and the hidden
            // employee field also write.
            var employeeId = form.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsInteger("U_BOY_EMPFK");

            if (form.EditTexts[EditText.Date].ValueAsDateTime == DateTime.MinValue) // We have set a date so the query will work
            {
                form.EditTexts[EditText.Date].SetDatasourceValue(DateTime.Today);
            }

            var cardCodes = TaskController.GetCardCodesUsedInTasks(employeeId);

            if (cardCodes.Count > 0)
            {
                var conditions = new B1Conditions("CardCode", cardCodes);

                cfl1.SetConditions(conditions);
                cfl2.SetConditions(conditions);
            }
            else
            {
                var conditions = new B1Conditions("CardCode", "");

                cfl1.SetConditions(conditions);
                cfl2.SetConditions(conditions);

                Notification.StatusbarError(LRF.Translation.NoTasksHaveBeenCreated);
            }
        }

        /// <summary>
        /// Limits both task choose-from-lists to the tasks of the employee for the customer in the
        /// CardCode user data source. If there are none, both lists are limited to DocEntry 0 and
        /// an error is shown. The task number and name are also cleared, since the current task
        /// cannot be one of the found tasks.
        /// </summary>
        private static void SetValidTasks(B1Form form)
        {
            var cfl1 = form.ChooseFromLists[ChooseFromList.TaskId];
            var cfl2 = form.ChooseFromLists[ChooseFromList.TaskName];
            var employeeId = form.DBDatasources["@BOY_38_TIMEREG_EX"].GetValueAsInteger("U_BOY_EMPFK");
            // The customer filter comes from the CardCode user data source, filled by
            // ChooseBusinessPartner or from the task.
            var customerCode = form.UserDatasources[UserDatasource.CardCode].ValueAsString;

            var docEntries = TaskController.GetTaskIds(employeeId, customerCode);

            if (docEntries.Count > 0)
            {
                // Each task number is converted to text for the condition list.
                var conditions = new B1Conditions("DocEntry", docEntries.Select(x => x.ToString()).ToList());

                cfl1.SetConditions(conditions);
                cfl2.SetConditions(conditions);
            }
            else
            {
                var editId = form.EditTexts[EditText.TaskDocEntry];
                var editTask = form.EditTexts[EditText.TaskName];
                var conditions = new B1Conditions("DocEntry", "0");

                cfl1.SetConditions(conditions);
                cfl2.SetConditions(conditions);

                editId.SetDatasourceValue(string.Empty);
                editTask.SetDatasourceValue(string.Empty);

                Notification.StatusbarError(LRF.Translation.NoTasksFoundForCustomer);
            }
        }

        /// <summary>
        /// Copies the task name and the task's customer into the user data sources. A task number
        /// of 0 or below leaves them unchanged.
        /// </summary>
        private static void SetTaskRelatedFields(B1Form form)
        {
            var taskDocEntry = form.EditTexts[EditText.TaskDocEntry].GetDataSourceValueAsInteger();

            if (taskDocEntry > 0)
            {
                var task = TaskController.GetTaskByDocEntry(taskDocEntry);

                form.UserDatasources[UserDatasource.TaskName].ValueAsString = task.Name;
                form.UserDatasources[UserDatasource.CardCode].ValueAsString = task.ConnectedObject.CardCode;
                form.UserDatasources[UserDatasource.CardName].ValueAsString = task.ConnectedObject.CardName;
            }
        }

        /// <summary>
        /// Narrower than SetFieldsEnabledStatus: only hours, billable hours, remarks and date.
        /// HandleTaskSelected uses it after a task is picked.
        /// </summary>
        private static void SetEnabledStatus(B1Form eventForm, bool enabled)
        {
            eventForm.EditTexts[EditText.Hours].Enabled = enabled;
            eventForm.EditTexts[EditText.BillableHours].Enabled = enabled;
            eventForm.EditTexts[TextArea.InternalComment].Enabled = enabled;
            eventForm.EditTexts[TextArea.ExternalComment].Enabled = enabled;
            eventForm.EditTexts[EditText.Date].Enabled = enabled;
        }

        #endregion

        #endregion

        #region Help Support

        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            // Set after the base call, so this topic id is the value left on e.
            e.TopicId = "TimeRegistration";
        }

        #endregion

        #region OpenForm

        /// <summary>
        /// Prepare a <code>TimeRegistrationForm</code> with information from a <code>WeekSheetForm</code>.
        /// </summary>
        /// <param name="taskId">The selected task in the <code>WeekSheetForm</code></param>
        /// <param name="date">The selected date in the <code>WeekSheetForm</code></param>
        /// <param name="callingFormId">A reference to the <code>WeekSheetForm</code></param>
        public static void OpenForm(int taskId, DateTime date, string callingFormId)
        {
            B1Form form;

            // CurrentEmployee is read only to see whether it throws. If it does, the user gets a
            // message with the user name and the exception text, and no form is opened.
            try
            {
                var currentEmployee = EmployeeController.CurrentEmployee;
            }
            catch (Exception ex)
            {
                Notification.MessageBox(string.Format(LRF.Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, UserInformation.CurrentUser.Username, ex.Message));
                return;
            }

            form = DesignForm();

            try
            {
                form.Freeze();

                var comboLogAs = form.ComboBoxes[ComboBox.LogAs];
                // The combo's valid values map each employee id, as text, to the full name.
                // ToDictionary throws if two employees share an id.
                var employees = EmployeeController.GetEmployees().ToDictionary(x => x.Id.ToString(), y => y.FullName);

                comboLogAs.SetValidValues(employees);
                // The combo is disabled in OK mode for everyone, and in every mode for
                // non-managers. Only managers can pick another employee, and only outside OK mode.
                comboLogAs.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                // The hidden employee starts as the current employee, so a non-manager, with the
                // combo disabled, logs for themself.
                form.EditTexts[EditText.EmployeeId].SetDatasourceValue(EmployeeController.CurrentEmployee.Id);

                var managers = ConfigurationController.GetConfiguration().Managers;

                // Only managers can log time for other users
                if (string.IsNullOrEmpty(managers) || !UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managers))
                {
                    comboLogAs.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                }

                // In this overload the auto-number hook is tied to the customer name field.
                form.SetNextAutoNumber(EditText.CustomerName);

                // The number field is disabled in every mode. Task, date and number are then
                // enabled in find mode only, the fields a search may use.
                form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.DocEntry);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.TaskDocEntry, EditText.Date, EditText.DocEntry);

                // Task and date are the ones passed in by the caller.
                form.EditTexts[EditText.TaskDocEntry].SetDatasourceValue(taskId);
                form.EditTexts[EditText.Date].SetDatasourceValue(date);

                // Visibility and customer data follow the passed task straight away, without a
                // choose-from-list pick.
                ShowHideRegistrationData(form, taskId);
                PrepareBpAndTaskData(form);

                // Stored so UpdateCallingForm can later find the week sheet by this id.
                form.UserDatasources[UserDatasource.CallingFormId].ValueAsString = callingFormId;
            }
            finally
            {
                form.UnFreeze();
            }

            form.EditTexts[EditText.Hours].Focus(); // otherwise the form is not activated in Add Mode when a calling form is defined 

            form.Update();
        }

        /// <summary>
        /// Open a new instance of the form by simulating the operations that has to happend from the user interface
        /// </summary>
        /// <param name="docEntry"></param>
        /// <param name="callingFormId"></param>
        public static void OpenForm(int docEntry, string callingFormId)
        {
            B1Form form;

            try
            {
                var currentEmployee = EmployeeController.CurrentEmployee;
            }
            catch (Exception ex)
            {
                Notification.MessageBox(string.Format(LRF.Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, UserInformation.CurrentUser.Username, ex.Message));
                return;
            }

            // Check if the logged in user has the permission to see and maybe change the registration
            if (docEntry != 0 && !CheckIfLoggedInUserIsAllowedToSeeRegistration(docEntry))
            {
                // A denied user gets a status bar error, and no form is built.
                Notification.StatusbarError(LRF.Translation.YouDoNotHavePermissionToSeeThisRegistration);
                return;
            }

            form = DesignForm();

            try
            {
                form.Freeze();

                // Fills the employee combo and sets the current employee before the mode-based
                // enable rules are applied.
                SetupDefaultValues(form);

                var comboLogAs = form.ComboBoxes[ComboBox.LogAs];
                comboLogAs.SetEnabledStatus(BoAutoFormMode.afm_Ok, false);

                var managers = ConfigurationController.GetConfiguration().Managers;

                // Only managers can log time for other users
                if (string.IsNullOrEmpty(managers) || !UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, managers))
                {
                    comboLogAs.SetEnabledStatus(BoAutoFormMode.afm_All, false);
                }

                // Unlike the week-sheet overload, this one ties the auto-number hook to the date
                // field.
                form.SetNextAutoNumber(EditText.Date);

                form.MassSetEnabledStatus(BoAutoFormMode.afm_All, false, EditText.DocEntry);
                form.MassSetEnabledStatus(BoAutoFormMode.afm_Find, true, EditText.TaskDocEntry, EditText.Date, EditText.DocEntry);

                // A new entry defaults to today; a loaded entry replaces the date below.
                form.EditTexts[EditText.Date].SetDatasourceValue(DateTime.Today);

                form.UserDatasources[UserDatasource.CallingFormId].ValueAsString = callingFormId;

                form.Update();
            }
            finally
            {
                form.UnFreeze();
            }

            form.EditTexts[EditText.CustomerName].Focus(); // otherwise the form is not activated in Add Mode when a calling form is defined

            // For an existing entry the form goes to find mode, the number is written and OK loads
            // it. Task-related user data sources and visibility are set afterwards, because those
            // sources are not bound to the table and are not filled by the load.
            if (docEntry != 0)
            {
                form.Mode = BoFormMode.fm_FIND_MODE;
                form.EditTexts[DocEntryEditText].ValueAsInteger = docEntry;
                form.Buttons["1"].Click();

                SetTaskRelatedFields(form);

                var taskDocEntry = form.EditTexts[EditText.TaskDocEntry].ValueAsInteger;

                if (taskDocEntry != 0)
                {
                    ShowHideRegistrationData(form, taskDocEntry);
                }
            }
        }

        /// <summary>
        /// Returns true for the current employee's own entry. For another employee's entry it
        /// returns true only for a listed manager, or when owner access is on and the current
        /// employee owns the entry's task. Example: owner access on, task owner 7, current employee
        /// 7, entry of employee 9: allowed. With owner access off the same entry is denied.
        /// </summary>
        private static bool CheckIfLoggedInUserIsAllowedToSeeRegistration(int docEntry)
        {
            var retVal = true;

            var employee = EmployeeController.CurrentEmployee;
            // The registration is loaded first to read its employee and, when needed, its task's
            // owner.
            var registration = RegistrationController.GetEntry(docEntry);

            if (registration.Employee.Id != employee.Id)
            {
                var configuration = ConfigurationController.GetConfiguration();
                var isManager = false;

                if (!string.IsNullOrEmpty(configuration.Managers))
                {
                    isManager = UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, configuration.Managers);
                }

                if (!isManager)
                {
                    // A non-manager is denied unless owner access is on and the current employee
                    // owns the entry's task.
                    if (!configuration.OwnerCanSeeAllRegistrationsForTask
                        || (configuration.OwnerCanSeeAllRegistrationsForTask && registration.Task.Owner.Id != employee.Id))
                    {
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Callback for SetupLogInstanceOpen, also called by OpenForm. It sets the hidden employee
        /// to the current one and fills the LogAs combo with the employees from GetEmployees,
        /// mapping id text to full name.
        /// </summary>
        private static void SetupDefaultValues(B1Form f)
        {
            var employees = EmployeeController.GetEmployees().ToDictionary(x => x.Id.ToString(), y => y.FullName);

            f.EditTexts[EditText.EmployeeId].SetDatasourceValue(EmployeeController.CurrentEmployee.Id);
            f.ComboBoxes[ComboBox.LogAs].SetValidValues(employees);
        }

        #endregion
    }
}
