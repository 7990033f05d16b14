/*
 * Shows a small SAP Business One form for editing one employee's remote-access user, password and
 * role, and saves it when button 1 is pressed in update mode. OpenForm builds or loads the layout
 * through DesignForm, stores the employee id and the opener's unique id in hidden user
 * datasources, fills the role combo and loads the current values from
 * EmployeeRemoteAccessController. EventItem routes the save press to UpdateData, which validates
 * the input, writes through the controller, closes this form and makes the parent form reload the
 * employee. The user datasources are the only state that links opening to saving.
 */
using SAPbouiCOM;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using System;
using System.Runtime.CompilerServices;
using SBO.QuariFen.Control;
using SBO.QuariFen.Model;
using SBO.QuariFen.LRF;
using static SBO.QuariFen.LRF.SboTranslation;

namespace SBO.QuariFen.View
{
    public class EmployeeRemoteAccessForm : ModuleFormAdapter
    {
        #region Constants

        public const string FormType = "BOY_SBO_RASF";

        #endregion
        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public EmployeeRemoteAccessForm(AddonData addonData)
            : base(addonData)
        {
        }

        #endregion
        #region Form Events

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Only the press of button 1 before the action, in update mode, on this form type is
            // handled; every other event goes no further than the base class.
            if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.BeforeAction))
            {
                UpdateData(eventForm, pVal);
            }
        }
        #endregion

        #region Form Event Functions
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void UpdateData(B1Form eventForm, B1ItemEvent pVal)
        {
            // All values are read back from user datasources, not from the controls; BOY_U4 holds
            // the employee id set by OpenForm and has no visible item.
            int employeeId = eventForm.UserDatasources["BOY_U4"].ValueAsInteger;
            // BOY_U3 holds the combo's selected value as an integer, which is cast straight to the
            // role enum.
            EmployeeRemoteAccess employeeRemoteAccess = new EmployeeRemoteAccess(eventForm.UserDatasources["BOY_U1"].ValueAsString, eventForm.UserDatasources["BOY_U2"].ValueAsString, (EmployeeRemoterAccessRole)eventForm.UserDatasources["BOY_U3"].ValueAsInteger);

            // An empty user or password stops the save: an error appears in the status bar, focus
            // moves to the field at fault, and BubbleEvent false cancels the built-in handling of
            // the press.
            if (string.IsNullOrEmpty(employeeRemoteAccess.User))
            {
                Notification.StatusbarError(SboTranslation.UserCantBeEmpty);
                eventForm.EditTexts["BOY_E1"].Focus();
                pVal.BubbleEvent = false;
                return;
            }

            // An unchanged password field still holds the placeholder written by OpenForm, so it
            // is not empty and passes this check.
            if (string.IsNullOrEmpty(employeeRemoteAccess.Pass))
            {
                Notification.StatusbarError(SboTranslation.PasswordCantBeEmpty);
                eventForm.EditTexts["BOY_E2"].Focus();
                pVal.BubbleEvent = false;
                return;
            }

            try
            {
                EmployeeRemoteAccessController.UpdateEmployeeData(employeeId, employeeRemoteAccess);
                // BubbleEvent is cleared on success as well, so the form's own update handling
                // never runs; saving is left entirely to the controller call above.
                pVal.BubbleEvent = false;

                // The parent id is read before Close, while this form and its datasources still
                // exist.
                string parentUniqueId = eventForm.UserDatasources["BOY_U5"].ValueAsString;

                eventForm.Close();

                B1Form parentForm;
                // The parent may have been closed in the meantime; the reload runs only if
                // IsFormOpen finds it.
                if (B1Form.IsFormOpen(parentUniqueId, false, out parentForm))
                {
                    // Puts the parent into find mode, enters the employee ID and presses button
                    // "1", so the parent reloads that employee.
                    parentForm.Freeze();
                    parentForm.SwitchToFind();
                    parentForm.EditTexts["33"].ValueAsInteger = employeeId;
                    parentForm.Buttons["1"].Click();
                    parentForm.UnFreeze();
                }

                Notification.StatusbarSuccess(SboTranslation.RemoteAccessSaved);
            }
            catch (Exception ex)
            {
                // If the controller throws, Close is never reached and the form stays open with
                // the entered values; the full exception goes to the log and only its message to
                // the status bar.
                pVal.BubbleEvent = false;
                Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Error);
                Notification.StatusbarError(ex.Message);
            }
        }
        #endregion
        #region Form Open and Create

        /// <summary>
        /// parentUniqueId names the form that is switched to find mode and reloaded after a
        /// successful save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OpenForm(int employeeId, string parentUniqueId)
        {
            //Open form
            var form = DesignForm();
            try
            {
                // Freeze stops redrawing while the form is filled; the finally block unfreezes it
                // even if loading the data throws.
                form.Freeze();
                form.Centrer();
                form.AddEnviromentInformationToTitle();

                //Set datasources
                form.UserDatasources["BOY_U4"].ValueAsInteger = employeeId;
                // Both ids go into hidden datasources so that UpdateData can recover them from the
                // event form alone.
                form.UserDatasources["BOY_U5"].ValueAsString = parentUniqueId;

                //Set valid values
                form.ComboBoxes["BOY_CB1"].SetValidValues(EmployeeRemoteAccessController.GetRolesAsValidValues());

                //Get data and display
                EmployeeRemoteAccess employeeRemoteAccess = EmployeeRemoteAccessController.GetEmployeeData(employeeId);
                form.UserDatasources["BOY_U1"].ValueAsString = employeeRemoteAccess.User;

                // An empty stored password leaves BOY_U2 blank, so saving without typing a
                // password then fails the check in UpdateData.
                if (!string.IsNullOrEmpty(employeeRemoteAccess.Pass))
                {
                    //Set dummy value, so the actual password isn't displayed
                    form.UserDatasources["BOY_U2"].ValueAsString = "DUMMY_%#¤%1";
                }

                // The role enum is stored as its integer value, matching the cast back to the enum
                // in UpdateData.
                form.UserDatasources["BOY_U3"].ValueAsInteger = Convert.ToInt32(employeeRemoteAccess.Role);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static B1Form DesignForm()
        {
            // A layout saved earlier by SaveToXML is reused, and the items below are built only
            // when no stored layout exists.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(RemoteAccessSetup, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 350, 130, true);

                // These datasource ids must match the ones read in OpenForm and UpdateData; BOY_U4
                // holds the employee id and BOY_U5 the parent form's unique id.
                form.UserDatasources.Add("BOY_U4", BoDataType.dt_SHORT_NUMBER, 11);
                form.UserDatasources.Add("BOY_U2", BoDataType.dt_SHORT_TEXT, 50);
                form.UserDatasources.Add("BOY_U3", BoDataType.dt_LONG_NUMBER, 11);
                form.UserDatasources.Add("BOY_U1", BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add("BOY_U5", BoDataType.dt_SHORT_TEXT, 254);

                //Create items
                var lbl1 = form.StaticTexts.Add("BOY_S1", User, 100);
                var lbl2 = form.StaticTexts.Add("BOY_S2", Password, 100);
                var lbl3 = form.StaticTexts.Add("BOY_S3", Role, 100);

                var cb1 = form.EditTexts.Add("BOY_E1", User, "BOY_U1", 200);

                var cb2 = form.EditTexts.Add("BOY_E2", Password, "BOY_U2", 200);
                // Masks whatever the field holds, including the placeholder text.
                cb2.IsPassword = true;
                var cb3 = form.ComboBoxes.Add("BOY_CB1", true, "BOY_U3", 200);
                

                //Place items
                lbl1.Move(5, 5);
                form.PlaceItems(2, true, lbl1, cb1, lbl2, cb2, lbl3, cb3);
                // Tabbing runs user, password, role and skips the labels.
                form.SetTabOrder(cb1, cb2, cb3);

                form.AddSupportForHebrewLanguage();
                // Saving the layout lets later opens take the GetFromXml path and skip this whole
                // block.
                form.SaveToXML();
            }

            return form;
        }
        #endregion
    }
}
