/*
 * Adds a time-task tab to the employee master data form, with a work week template field
 * (choose-from-list plus link button), a vehicle identification number field and a button that
 * opens remote access setup. EventItem builds that tab when the form loads and then routes folder
 * clicks, choose-from-list results, link-button presses and the remote access button to their
 * handlers. EventFormData refreshes the employee cache after a successful add, update or delete.
 * EventMenu cancels Remove while the employee still has registrations or tasks. The item IDs in
 * the nested structs are used both when the items are created and when events are matched, so both
 * must change together.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using System;

namespace B1TimeTask.View
{
    public class EmployeeMasterDataForm : ModuleFormAdapter
    {
        #region Data structure

        internal struct Button
        {
            public const string SetupRemoteAccess = "BOY_38_8";
        }

        private struct ChooseFromList
        {
            public const string WorkWeekTemplate = "BOY_38_2";
        }

        internal struct EditText
        {
            public const string WorkWeekTemplate = "BOY_38_4";
            public const string VehicleIdentificationNumber = "BOY_38_5";
        }

        internal struct Folder
        {
            public const string TimeTaskFolder = "BOY_38_1";
        }

        internal struct LinkedButton
        {
            public const string WorkWeekTemplate = "BOY_38_3";
        }

        private struct PaneLevel
        {
            /// <summary>
            /// Setting the form to this level shows the time-task tab, because DesignForm adds
            /// every new item to this same pane level.
            /// </summary>
            public const int TimeTaskPane = 20;
        }

        private struct StaticText
        {
            public const string WorkWeekTemplate = "BOY_38_6";
            public const string VehicleIdentificationNumber = "BOY_38_7";
        }
        #endregion

        #region Events

        /// <summary>
        /// Every branch returns after handling its case, so a single event triggers at most one
        /// action, and the design step on load never falls through to the other checks.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only handle if it is the employee form
            if (pVal.FormTypeEx == SBO.ID.FormType.HumanResources.EmployeeMasterData)
            {
                // Design when form is loaded first time
                if (pVal.IsFormLoading())
                {
                    DesignForm(eventForm);
                    return;
                }

                // Goto setting pane when pressed
                if (pVal.IsItemPressed(Folder.TimeTaskFolder))
                {
                    // This assignment alone switches tabs; the items become visible because they
                    // were added with this pane level.
                    eventForm.PaneLevel = PaneLevel.TimeTaskPane;
                    return;
                }

                // Set the selected work week template
                if (pVal.IsChooseFromList(EditText.WorkWeekTemplate, ChooseFromList.WorkWeekTemplate))
                {
                    HandleWorkWeekSelected(pVal, eventForm);
                    return;
                }

                // Open the work week template instead of the default linked object
                if (pVal.IsItemPressed(LinkedButton.WorkWeekTemplate, EventState.BeforeAction))
                {
                    // The template id is read from the edit text as an integer. Setting
                    // BubbleEvent to false in the before-action phase stops the default linked
                    // object from DesignForm from opening.
                    WorkWeekTemplateForm.OpenForm(eventForm.EditTexts[EditText.WorkWeekTemplate].ValueAsInteger);
                    pVal.BubbleEvent = false;
                    return;
                }

                // Open remote access form
                if (pVal.IsItemPressed(Button.SetupRemoteAccess, EventState.BeforeAction))
                {
                    // This runs in the before-action phase and leaves BubbleEvent untouched, so
                    // the press itself still goes through.
                    OpenRemoteAccess(eventForm);
                    return;
                }
            }
        }

        /// <summary>
        /// The remote access form receives the employee value from item "33" and this form's
        /// UniqueID, which lets it refer back to the calling employee form.
        /// </summary>
        private static void OpenRemoteAccess(B1Form eventForm)
        {
            // Remote access can only be setup in ok mode
            if (eventForm.Mode != BoFormMode.fm_OK_MODE)
            {
                Notification.StatusbarError(Translation.RemoteAccessCanOnlyBeSetUpInOkMode);
            }
            else
            {
                // Open form
                EmployeeRemoteAccessForm.OpenForm(eventForm.EditTexts["33"].ValueAsInteger, eventForm.UniqueID);
            }
        }

        public override void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
        {
            base.EventFormData(pVal, eventForm);

            // Failed saves are ignored so the cache is only rebuilt once the data has actually
            // changed.
            if (pVal.ActionSuccess)
            {
                if (pVal.IsDataAdd() || pVal.IsDataUpdate() || pVal.IsDataDelete())
                {
                    if (pVal.FormTypeEx == SBO.ID.FormType.HumanResources.EmployeeMasterData)
                    {
                        // Refresh cache when ever needed
                        EmployeeController.RefreshCache();
                    }
                }
            }
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            var menuUid = pVal.MenuUID;
            
            // Delete was pressed
            if (menuUid == MenuUID.Generic.Remove && pVal.BeforeAction && eventForm.TypeEx == SBO.ID.FormType.HumanResources.EmployeeMasterData)
            {
                CheckForUsageOfEmployee(eventForm, pVal);
            }
        }

        /// <summary>
        /// Both lookups always run, even when the first one already returns true. If either is
        /// true, the error is shown and BubbleEvent is set to false, which cancels the pending
        /// Remove.
        /// </summary>
        private static void CheckForUsageOfEmployee(B1Form eventForm, B1MenuEvent pVal)
        {
            var employeeId = eventForm.EditTexts["33"].ValueAsInteger;
            var hasRegistrations = RegistrationController.HasEmployeeRegistrations(employeeId);
            var hasTasks = TaskController.IsEmployeeOnTasks(employeeId);

            // Check if any of the two conditions are fullfilled
            if (hasRegistrations || hasTasks)
            {
                Notification.StatusbarError(Translation.CannotRemoveThisEmployeeAsItIsUsedByB1TimeTask);
                pVal.BubbleEvent = false;
            }
        }

        #endregion

        #region Work week selected

        private static void HandleWorkWeekSelected(B1ItemEvent pVal, B1Form eventForm)
        {
            try
            {
                // Only the DocEntry of the first selected row (index 0) is taken. It is written as
                // a string into the edit text bound to U_BOY_38_WWT.
                var workWeekTemplateId = pVal.SelectedObjects.GetValueAsString("DocEntry", 0);
                eventForm.EditTexts[EditText.WorkWeekTemplate].ValueAsString = workWeekTemplateId;
            }
            catch (Exception)
            {
                // Nothing was selected and the form is not in add mode
                if (eventForm.Mode != BoFormMode.fm_ADD_MODE)
                {
                    // Any exception from reading the selection ends up here; only outside add mode
                    // is the form switched to update mode.
                    eventForm.SwitchToUpdate();
                }
            }
        }

        #endregion

        #region Design form
        /// <summary>
        /// The design runs inside try/finally so the form is unfrozen even when adding an item
        /// throws.
        /// </summary>
        private static void DesignForm(B1Form eventForm)
        {
            try
            {
                // Freeze
                eventForm.Freeze();             

                // Choose from list for the work week template
                eventForm.ChooseFromLists.Add(ChooseFromList.WorkWeekTemplate, "BOY_38_WORKWEEKTMPL", false);

                // Create pane
                var timeTaskPane = eventForm.Folders.Add(Folder.TimeTaskFolder, Translation.B1TimeTask, "26");      
                // The tab is placed 100 units left of the form's right edge; a form 800 wide puts
                // it at Left 700.
                timeTaskPane.Left = eventForm.Width - 100;

                var workWeekLabel = eventForm.StaticTexts.AddToPane(PaneLevel.TimeTaskPane, StaticText.WorkWeekTemplate, Translation.WorkWeekTemplate, 150);
                eventForm.StaticTexts.AddToPane(PaneLevel.TimeTaskPane, StaticText.VehicleIdentificationNumber, Translation.VehicleIdentificationNumber, 150);

                // Both edit texts are bound to OHEM user fields, so their values are saved
                // together with the employee record.
                var vinEditText = eventForm.EditTexts.AddToPane(PaneLevel.TimeTaskPane, EditText.VehicleIdentificationNumber, Translation.VehicleIdentificationNumber, "OHEM", "U_BOY_38_VIN", 150);
                var workWeekEditText = eventForm.EditTexts.AddToPane(PaneLevel.TimeTaskPane, EditText.WorkWeekTemplate, Translation.WorkWeekTemplate, "OHEM", "U_BOY_38_WWT", 150);
                workWeekEditText.SetChooseFromList(ChooseFromList.WorkWeekTemplate, "DocEntry");

                // The link button is wired to the work week edit text, but its default target
                // never opens because EventItem cancels the press and opens WorkWeekTemplateForm
                // instead.
                eventForm.LinkedButtons.AddToPane(PaneLevel.TimeTaskPane, LinkedButton.WorkWeekTemplate, EditText.WorkWeekTemplate, BoLinkedObject.lf_GLAccounts);

                // Setup remote access here
                var setupRemoteAccessButton = eventForm.Buttons.AddToPane(PaneLevel.TimeTaskPane, Button.SetupRemoteAccess, Translation.SetupRemoteAccess, 150);

                // Place items
                var top = eventForm.Height - 200;
                // The label is moved first to x 10 and y form height minus 200 (500 high gives
                // 300). PlaceItems is then given the four items, label before field, in two
                // columns.
                workWeekLabel.Move(10, top);
                eventForm.PlaceItems(2, true, StaticText.WorkWeekTemplate, EditText.WorkWeekTemplate,StaticText.VehicleIdentificationNumber, EditText.VehicleIdentificationNumber);
                
                // Anchor remote access button under the vehicle identification number
                setupRemoteAccessButton.PlaceBelow(vinEditText, 10);

                // This runs only after both the edit text and the link button exist.
                workWeekEditText.LinkToLinkButton(LinkedButton.WorkWeekTemplate);
            }
            finally
            {
                // Unfreeze
                eventForm.UnFreeze();
            }
        }
        #endregion

        #region Constructor
        public EmployeeMasterDataForm(AddonData addonData) : base(addonData)
        {

        }
        #endregion
    }
}
