/*
 * Runs the license administration window of an SAP Business One add-on. It shows the current
 * license's details and two grids of users with an Assigned checkbox: one for the main product and
 * one for a component picked from a combo box. OpenForm is the entry point: it builds or reloads
 * the layout, fills the user datasources from Addon.License, loads both grids through
 * UserAssignmentController, and either shows or hides the component pane. EventItem then handles
 * the user's actions: checkbox clicks keep the "currently assigned" counters in step and stop them
 * passing the license limit, the OK button in update mode checks both totals and saves, the folder
 * tabs switch the pane level, and the combo reloads the component grid. The item, datasource and
 * data table IDs in the nested structs and literals are shared by the design, fill and event code,
 * so they must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBOLicense;

namespace SBO.QuariFen.View
{
    /// <summary>
    /// Handles item events for the form type FormType and provides static helpers that design, fill
    /// and format the form.
    /// </summary>
    public class LicenseForm : ModuleFormAdapter
    {
        /// <summary>
        /// Used as the layout key for GetFromXml, when creating the form, and to filter item events
        /// in EventItem.
        /// </summary>
        public const string FormType = "BOY_SBO_LICENSE";

        public LicenseForm(AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// The base handler runs first. DisableGridColumnSelect runs for every event with this form
        /// type passed in, before the FormTypeEx check. All other branches run only for this form,
        /// and only the first matching branch runs.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableGridColumnSelect(FormType, Grid.AssignedUsers);

            if (pVal.FormTypeEx == FormType)
            {
                // Runs before the click takes effect, so the data table still holds the checkbox
                // value being left. Row -1 is excluded because it is not a data row.
                if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_CLICK && pVal.ItemUID == Grid.AssignedUsers && pVal.ColUID == DataTable.AssignedUsers.Columns.Assigned && pVal.Row != -1)
                {
                    UpdateAssignedUserCount(pVal, eventForm);
                }
                else if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_CLICK && pVal.ItemUID == Grid.ComponentAssignedUsers && pVal.ColUID == DataTable.ComponentAssignedUsers.Columns.Assigned && pVal.Row != -1)
                {
                    UpdateAssignedComponentCount(pVal, eventForm);
                }
                else if (pVal.IsItemPressed("1", EventState.BeforeAction) && pVal.IsFormModeUpdate)
                {
                    UpdateAssignments(pVal, eventForm);
                }
                else if (pVal.IsItemPressed(Folder.FolderPrefix + "_" + (int) LicenseFolder.LicenseData))
                {
                    eventForm.PaneLevel = (int) LicenseFolder.LicenseData;
                }
                else if (pVal.IsItemPressed(Folder.FolderPrefix + "_" + (int) LicenseFolder.ComponentLicenseData))
                {
                    eventForm.PaneLevel = (int) LicenseFolder.ComponentLicenseData;
                }
                else if (pVal.IsComboSelect("BOY_37", EventState.BeforeAction))
                {
                    if (eventForm.Mode == BoFormMode.fm_UPDATE_MODE)
                    {
                        if (Notification.Prompt(SboTranslation.SaveChangesBeforeChanging))
                        {
                            eventForm.Buttons["1"].Click();
                        }
                        else
                        {
                            pVal.BubbleEvent = false;
                        }
                    }
                }
                else if (pVal.IsComboSelect("BOY_37"))
                {
                    DisplayComponentData(eventForm);
                }
            }
        }

        /// <summary>
        /// Tab IDs are made by joining this prefix, "_" and a LicenseFolder value.
        /// </summary>
        public struct Folder
        {
            public const string FolderPrefix = "BOY_27";
        }

        public struct Grid
        {
            public const string AssignedUsers = "BOY_15";
            public const string ComponentAssignedUsers = "BOY_29";
        }

        /// <summary>
        /// IDs of the two form data tables that back the grids, each with a user column and an
        /// Assigned column that holds "Y" or "N".
        /// </summary>
        private struct DataTable
        {
            public struct AssignedUsers
            {
                public const string Uid = "BOY_16";

                public struct Columns
                {
                    public const string User = "BOY_16a";
                    public const string Assigned = "BOY_16b";
                }
            }

            public struct ComponentAssignedUsers
            {
                public const string Uid = "BOY_35";

                public struct Columns
                {
                    public const string User = "BOY_35a";
                    public const string Assigned = "BOY_35b";
                }
            }
        }

        /// <summary>
        /// Reads both grids into UserAssignmentCollections and checks each count against its limit.
        /// Example: BOY_21 is 5 and six main rows are "Y"; the status bar shows an error,
        /// BubbleEvent is set to false, nothing is written and the form stays in update mode. Only
        /// when both totals fit are both collections saved, the license check rerun and a restart
        /// message shown.
        /// </summary>
        private static void UpdateAssignments(B1ItemEvent pVal, B1Form eventForm)
        {
            var productIdentifier = eventForm.UserDatasources["BOY_17"].ValueAsString;
            if (productIdentifier != Addon.AddonData.ProductIdentifier)
            {
                // Don't want to comb through legacy addon assignments, ever.
                return;
            }

            var assignment = new UserAssignmentCollection();

            // Filled from license.NumberOfUsers in OpenForm.
            var maxUsers = eventForm.UserDatasources["BOY_21"].ValueAsInteger;

            var dataTable = eventForm.DataTables[DataTable.AssignedUsers.Uid];
            for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
            {
                // Only an exact "Y" counts as assigned; any other value, including empty, becomes
                // false.
                bool assigned = dataTable.GetValueAsString(DataTable.AssignedUsers.Columns.Assigned, rowIndex) == "Y";
                string userCode = dataTable.GetValueAsString(DataTable.AssignedUsers.Columns.User, rowIndex);
                assignment.Add(new UserAssignment(userCode, assigned));

            }

            var assignmentComponents = new UserAssignmentCollection();

            var componentIdentifier = eventForm.UserDatasources["BOY_38"].ValueAsString;
            var componentMaxUsers = eventForm.UserDatasources["BOY_33"].ValueAsInteger;
            
            // With no component selected the component collection stays empty, so its count of 0
            // passes the limit check whenever BOY_33 is zero or more.
            if (!string.IsNullOrEmpty(componentIdentifier))
            {
                dataTable = eventForm.DataTables[DataTable.ComponentAssignedUsers.Uid];
                for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
                {
                    bool assigned = dataTable.GetValueAsString(DataTable.ComponentAssignedUsers.Columns.Assigned, rowIndex) == "Y";
                    string userCode = dataTable.GetValueAsString(DataTable.ComponentAssignedUsers.Columns.User, rowIndex);
                    assignmentComponents.Add(new UserAssignment(userCode, assigned));

                }
            }

            // The main total and the component total must both be within their limits, or neither
            // collection is written.
            if(assignment.GetAssigmentCount() > maxUsers || assignmentComponents.GetAssigmentCount() > componentMaxUsers)
            {
                Notification.StatusbarError(SboTranslation.MoreUsersAreAssignedToThanTheValidNumberOfUsers);
                pVal.BubbleEvent = false;
            }
            else
            {
                UserAssignmentController.UpdateUserAssignments(productIdentifier, assignment);
                UserAssignmentController.UpdateUserAssignments(componentIdentifier, assignmentComponents);

                // The null-conditional means the check runs only when LicenseSystemCheck returns a
                // delegate.
                Addon.LicenseSystemCheck()?.Invoke();

                Notification.MessageBox(SboTranslation.LicenseAssignmentsUpdatedPleaseRestart);
            }
        }

        /// <summary>
        /// Counts the rows currently "Y", which still includes the clicked row's old state.
        /// Unchecking lowers the count by one. Checking is refused when the count has already
        /// reached BOY_21; BubbleEvent is set to false, so the checkbox does not toggle. Example:
        /// limit 3, three assigned, click an unchecked row: error, and the count stays 3. Click a
        /// checked row instead: the count becomes 2.
        /// </summary>
        private static void UpdateAssignedUserCount(B1ItemEvent pVal, B1Form eventForm)
        {
            var maxUsers = eventForm.UserDatasources["BOY_21"].ValueAsInteger;
            var assignedUsers = GetAssignedUsers(eventForm);

            string modification = eventForm.DataTables[DataTable.AssignedUsers.Uid].GetValueAsString(DataTable.AssignedUsers.Columns.Assigned, pVal.Row);
            if (modification == "Y")
            {
                assignedUsers -= 1;
            }
            else
            {
                if (assignedUsers >= maxUsers)
                {
                    Notification.StatusbarError(SboTranslation.AllLicensesAreAlreadyAssigned);
                    pVal.BubbleEvent = false;
                }
                else
                {
                    assignedUsers += 1;
                }
            }

            // Written in every branch. In the refused case it rewrites the unchanged recount,
            // which also resyncs the counter with the grid.
            eventForm.UserDatasources["BOY_22"].ValueAsInteger = assignedUsers;
        }

        /// <summary>
        /// Counts main grid rows whose Assigned value is exactly "Y"; an empty table gives 0.
        /// </summary>
        private static int GetAssignedUsers(B1Form eventForm)
        {
            int count = 0;
            var dataTable = eventForm.DataTables[DataTable.AssignedUsers.Uid];
            for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
            {
                string modification = dataTable.GetValueAsString(DataTable.AssignedUsers.Columns.Assigned, rowIndex);
                if (modification == "Y")
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Same count as GetAssignedUsers, but over the component grid's data table.
        /// </summary>
        private static int GetAssignedComponentUsers(B1Form eventForm)
        {
            int count = 0;
            var dataTable = eventForm.DataTables[DataTable.ComponentAssignedUsers.Uid];
            for (int rowIndex = 0; rowIndex < dataTable.Rows.Count; rowIndex++)
            {
                string modification = dataTable.GetValueAsString(DataTable.ComponentAssignedUsers.Columns.Assigned, rowIndex);
                if (modification == "Y")
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Mirrors UpdateAssignedUserCount for the component grid. The limit comes from BOY_33 and
        /// the result goes to BOY_34.
        /// </summary>
        private static void UpdateAssignedComponentCount(B1ItemEvent pVal, B1Form eventForm)
        {
            var maxUsers = eventForm.UserDatasources["BOY_33"].ValueAsInteger;
            var assignedUsers = GetAssignedComponentUsers(eventForm);

            string modification = eventForm.DataTables[DataTable.ComponentAssignedUsers.Uid].GetValueAsString(DataTable.ComponentAssignedUsers.Columns.Assigned, pVal.Row);
            if (modification == "Y")
            {
                assignedUsers -= 1;
            }
            else
            {
                if (assignedUsers >= maxUsers)
                {
                    Notification.StatusbarError(SboTranslation.AllLicensesAreAlreadyAssigned);
                    pVal.BubbleEvent = false;
                }
                else
                {
                    assignedUsers += 1;
                }
            }

            eventForm.UserDatasources["BOY_34"].ValueAsInteger = assignedUsers;
        }

        /// <summary>
        /// Tries the saved XML layout first. Only when GetFromXml returns null does this build
        /// every datasource, table, item and pane, then call SaveToXML. So edits here take effect
        /// only on a call where no layout is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(SboTranslation.LicenseAdministration, FormType, BoFormBorderStyle.fbs_Floating, 370, 545, true);
                // BOY_45 is sized 254, which matches the truncation of the install ID in OpenForm.
                form.UserDatasources.Add("BOY_17", BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add("BOY_45", BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add("BOY_50", BoDataType.dt_DATE);
                form.UserDatasources.Add("BOY_22", BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add("BOY_26", BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add("BOY_21", BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add("BOY_19", BoDataType.dt_DATE);
                form.UserDatasources.Add("BOY_20", BoDataType.dt_DATE);
                form.UserDatasources.Add("BOY_33", BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add("BOY_34", BoDataType.dt_LONG_NUMBER);
                form.UserDatasources.Add("BOY_38", BoDataType.dt_SHORT_TEXT, 100);
                form.UserDatasources.Add("BOY_43", BoDataType.dt_DATE);
                form.UserDatasources.Add("BOY_44", BoDataType.dt_DATE);

                // The main table's user column holds 50 characters and the component table's holds
                // 25. Both Assigned columns hold one character, "Y" or "N".
                var dataTable = form.DataTables.Add(DataTable.AssignedUsers.Uid);
                dataTable.Columns.Add(DataTable.AssignedUsers.Columns.User, BoFieldsType.ft_AlphaNumeric, 50);
                dataTable.Columns.Add(DataTable.AssignedUsers.Columns.Assigned, BoFieldsType.ft_AlphaNumeric, 1);

                var subDataTable = form.DataTables.Add(DataTable.ComponentAssignedUsers.Uid);
                subDataTable.Columns.Add(DataTable.ComponentAssignedUsers.Columns.User, BoFieldsType.ft_AlphaNumeric, 25);
                subDataTable.Columns.Add(DataTable.ComponentAssignedUsers.Columns.Assigned, BoFieldsType.ft_AlphaNumeric, 1);

                // Static text items
                var productIdentifierText = form.StaticTexts.Add("BOY_1", SboTranslation.ProductIdentifier, 150);
                var mainInstallText = form.StaticTexts.Add("BOY_46", SboTranslation.InstallNo, 150);
                var minMaxVersionText = form.StaticTexts.Add("BOY_24", SboTranslation.MaxAllowedVersion, 150);
                var mainValidFromText = form.StaticTexts.Add("BOY_3", SboTranslation.ValidFrom, 150);
                var mainValidToText = form.StaticTexts.Add("BOY_4", SboTranslation.ValidTo, 150);
                var lastUpdatedText = form.StaticTexts.Add("BOY_48", SboTranslation.LastCheckedDate, 150);

                // Edit text items
                var productIdentifierCombo = form.ComboBoxes.Add("BOY_9", true, "BOY_17", 170);
                // Header fields are display only; all values are set by code in OpenForm.
                productIdentifierCombo.Enabled = false;
                var mainInstallEdit = form.EditTexts.Add(EditText.CustomerIdentifier, SboTranslation.InstallNo, "BOY_45", 170);
                mainInstallEdit.Enabled = false;
                var mainLastCheckedEdit = form.EditTexts.Add(EditText.LastUpdated, SboTranslation.LastCheckedDate, "BOY_50", 170);
                mainLastCheckedEdit.Enabled = false;
                var minMaxVersionEdit = form.EditTexts.Add(EditText.AllowedVersion, SboTranslation.MaxAllowedVersion, "BOY_26", 170);
                minMaxVersionEdit.Enabled = false;
                var mainValidFromEdit = form.EditTexts.Add(EditText.ValidFrom, SboTranslation.ValidFrom, "BOY_19", 170);
                mainValidFromEdit.Enabled = false;
                var mainValidToEdit = form.EditTexts.Add(EditText.ValidTo, SboTranslation.ValidTo, "BOY_20", 170);
                mainValidToEdit.Enabled = false;

                // Folders
                var folderOptions = new Dictionary<int, string> { { (int) LicenseFolder.LicenseData, SboTranslation.MainUserAssignment }, { (int) LicenseFolder.ComponentLicenseData, SboTranslation.ComponentUserAssignment } };
                // Folder keys are LicenseFolder values, which are also the pane numbers passed to
                // AddToPane and assigned to PaneLevel in EventItem.
                form.Folders.AddRangeEx(Folder.FolderPrefix, folderOptions, width: 345, height: 375, left: 5, top: 105);

                // first folder pane
                var maxUsersText = form.StaticTexts.AddToPane((int) LicenseFolder.LicenseData, "BOY_5", SboTranslation.MaxUsers, 150);
                var currentlyAssignedUsersText = form.StaticTexts.AddToPane((int) LicenseFolder.LicenseData, "BOY_7", SboTranslation.CurrentlyAssignedUsers, 150);
                var maxUsersEdit = form.EditTexts.AddToPane((int) LicenseFolder.LicenseData, EditText.MaxUsers, SboTranslation.MaxUsers, "BOY_21", 170);
                maxUsersEdit.Enabled = false;

                var currentlyAssignedEdit = form.EditTexts.AddToPane((int) LicenseFolder.LicenseData, EditText.CurrentlyAssignedUsers, SboTranslation.CurrentlyAssignedUsers, "BOY_22", 170);
                currentlyAssignedEdit.Enabled = false;

                // Bound to the AssignedUsers data table, which starts empty; DisplayUserData adds
                // its rows.
                var grid = form.Grids.AddToPane((int) LicenseFolder.LicenseData, Grid.AssignedUsers, dataTable, 330, 310);

                // second folder pane
                var componentPrompt = form.StaticTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, "BOY_28", SboTranslation.NoAdditionalComponents, 120);
                var componentText = form.StaticTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, "BOY_36", SboTranslation.Component, 150);
                var componentMaxUsersText = form.StaticTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, "BOY_30", SboTranslation.MaxUsers, 150);
                var componentValidFromText = form.StaticTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, "BOY_39", SboTranslation.ValidFrom, 150);
                var componentValidToText = form.StaticTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, "BOY_40", SboTranslation.ValidTo, 150);
                var componentCurrentlyAssignedUsersText = form.StaticTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, "BOY_31", SboTranslation.CurrentlyAssignedUsers, 150);
                var componentMaxUsersEdit = form.EditTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, EditText.ComponentMaxUsers, SboTranslation.MaxUsers, "BOY_33", 170);
                componentMaxUsersEdit.Enabled = false;
                var componentCurrentlyAssignedEdit = form.EditTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, EditText.ComponentCurrentlyAssignedUsers, SboTranslation.CurrentlyAssignedUsers, "BOY_34", 170);
                componentCurrentlyAssignedEdit.Enabled = false;
                var componentValidFromEdit = form.EditTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, EditText.ComponentValidFrom, SboTranslation.ValidFrom, "BOY_43", 170);
                componentValidFromEdit.Enabled = false;
                var componentValidToEdit = form.EditTexts.AddToPane((int) LicenseFolder.ComponentLicenseData, EditText.ComponentValidTo, SboTranslation.ValidTo, "BOY_44", 170);
                componentValidToEdit.Enabled = false;
                var componentCombo = form.ComboBoxes.AddToPane((int) LicenseFolder.ComponentLicenseData, "BOY_37", true, "BOY_38", 170);
                // Picking a component therefore does not put the form into update mode. Only grid
                // edits do, which is what the prompt in EventItem checks for.
                componentCombo.AffectsFormMode = false;

                var componentGrid = form.Grids.AddToPane((int) LicenseFolder.ComponentLicenseData, Grid.ComponentAssignedUsers, subDataTable, 330, 265);

                // Only the first item of each group is moved explicitly; the rest are laid out by
                // PlaceItems in list order.
                productIdentifierText.Move(5, 5);
                form.PlaceItems(2, true, productIdentifierText, productIdentifierCombo, mainInstallText, mainInstallEdit, lastUpdatedText, mainLastCheckedEdit, mainValidFromText, mainValidFromEdit, mainValidToText, mainValidToEdit, minMaxVersionText, minMaxVersionEdit);

                // Things on pane 1
                maxUsersText.Move(10, 130);
                form.PlaceItems(2, true, maxUsersText, maxUsersEdit, currentlyAssignedUsersText, currentlyAssignedEdit);
                grid.PlaceBelow(currentlyAssignedUsersText);

                // Things on pane 2
                componentPrompt.Move(130, 125);
                componentText.Move(10, 130);
                form.PlaceItems(2, true, componentText, componentCombo, componentMaxUsersText, componentMaxUsersEdit, componentCurrentlyAssignedUsersText, componentCurrentlyAssignedEdit, componentValidFromText, componentValidFromEdit, componentValidToText, componentValidToEdit);
                componentGrid.PlaceBelow(componentValidToText);

                // Help buttons are attached to the version, valid-to and last-checked fields by
                // their item IDs.
                form.Buttons.AddHelpButton(EditText.AllowedVersion, true);
                form.Buttons.AddHelpButton(EditText.ValidTo, true);
                form.Buttons.AddHelpButton(EditText.LastUpdated, true);
                form.AddSupportForHebrewLanguage();
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Opens on the main pane with no component selected.
        /// </summary>
        public static void OpenForm()
        {
            OpenForm(null);
        }

        /// <summary>
        /// Refuses to open over a modal window. With a temporary license it only shows a message
        /// box and builds no form. When componentIdentifier is given, it finishes on the component
        /// pane with that component selected.
        /// </summary>
        public static void OpenForm(string componentIdentifier)
        {
            if (B1Form.ActiveForm.Modal)
            {
                // We can't open the license form while a modal window opened by Add-on is opened
                // Also, in SAP 9.0 and earlier, opening a non-modal window from a modal window causes the new window to open on top of the modal window, so we shouldn't try.
                Notification.StatusbarError(
                    $"Could not open license administration form at the time since active window is modal. Please close it and manually go to Administration > Add-ons > {Addon.AddonData.AddonHumanName} > License administration");
                return;
            }

            var license = Addon.License;
            if (license.IsLicenseTemporary)
            {
                Notification.MessageBox(SboTranslation.LicenseIsStillBeingEvaluated);
            }
            else
            {
                var form = DesignForm();
                // The product combo gets one valid value, the current license's product. So BOY_17
                // matches it, which the guard in UpdateAssignments needs.
                var validProductIdentifiers = new Dictionary<string, string> { { license.ProductIdentifier, license.ProductName } };
                form.ComboBoxes["BOY_9"].SetValidValues(validProductIdentifiers);
                form.UserDatasources["BOY_17"].ValueAsString = license.ProductIdentifier;
                
                // The installation and system IDs are joined with "_" and cut to the 254-character
                // datasource size. Example: 250 + 1 + 10 = 261 characters, of which the first 254
                // are kept.
                var installId = Addon.CurrentInstallationId + "_" + Addon.CurrentSystemId;
                if (installId.Length > 254)
                {
                    installId = installId.Substring(0, 254);
                }
                
                form.UserDatasources["BOY_45"].ValueAsString = installId;
                form.UserDatasources["BOY_21"].ValueAsInteger = license.NumberOfUsers;
                // With no version, the dates are the license validity. With a version, the labels
                // switch to maintenance and the dates come from AdditionalData. The version shows
                // its first three parts plus ".*", for example "2.5.1.*".
                if (license.Version == null)
                {
                    form.UserDatasources["BOY_26"].ValueAsString = SboTranslation.NoRestrictions;
                    form.UserDatasources["BOY_19"].ValueAsDateTime = license.ValidFrom;
                    form.UserDatasources["BOY_20"].ValueAsDateTime = license.ValidTo;
                }
                else
                {
                    form.UserDatasources["BOY_26"].ValueAsString = license.Version.ToString(3) + ".*";
                    form.StaticTexts["BOY_3"].Caption = SboTranslation.MaintenanceFrom;
                    form.StaticTexts["BOY_4"].Caption = SboTranslation.MaintenanceTo;
                    form.UserDatasources["BOY_19"].ValueAsDateTime = license.AdditionalData.MaintenanceFrom;
                    form.UserDatasources["BOY_20"].ValueAsDateTime = license.AdditionalData.MaintenanceTo;
                }

                form.UserDatasources["BOY_50"].ValueAsDateTime = LicenseChecker.GetLastUpdatedFromServer(license.ProductIdentifier);

                lock (new object())
                {
                    // Filling happens while the form is frozen and is shown on UnFreeze.
                    form.Freeze();
                    DisplayUserData(form, license.ProductIdentifier);
                    FormatMainComponentGrid(form);
                    FormatSubComponentGrid(form);
                    // The main tab is clicked first so the form opens on the main pane unless a
                    // component is asked for.
                    form.Folders[Folder.FolderPrefix + "_" + (int) LicenseFolder.LicenseData].Click();
                    // Components show the combo and its fields; without components only the "no
                    // additional components" prompt stays on the second pane.
                    if (license.Components.Count > 0)
                    {
                        DisplayComponents(license, form);
                    }
                    else
                    {
                        HideComponentData(form);
                    }

                    // The component pane is selected and the combo set to the given key, then
                    // DisplayComponentData loads that component's grid.
                    if (!string.IsNullOrEmpty(componentIdentifier))
                    {
                        form.Folders[Folder.FolderPrefix + "_" + (int) LicenseFolder.ComponentLicenseData].Click();
                        form.ComboBoxes["BOY_37"].SelectByValue(componentIdentifier);
                        DisplayComponentData(form);
                    }

                    form.UnFreeze();
                }
            }
        }

        /// <summary>
        /// Reads the selected component key from BOY_38. If the key is empty or not among the
        /// license components, it returns before touching the form, so the pane keeps its old
        /// contents. Otherwise it fills the limit and dates, colours them, reloads the grid and
        /// sets the counter BOY_34.
        /// </summary>
        private static void DisplayComponentData(B1Form eventForm)
        {
            var componentIdentifier = eventForm.UserDatasources["BOY_38"].ValueAsString;
            if (!Addon.License.Components.ContainsKey(componentIdentifier))
            {
                return;
            }

            eventForm.Freeze();
            var component = Addon.License.Components[componentIdentifier];
            eventForm.UserDatasources["BOY_33"].ValueAsInteger = component.NumberOfUsers;
            eventForm.UserDatasources["BOY_43"].ValueAsDateTime = component.ValidFrom;
            eventForm.UserDatasources["BOY_44"].ValueAsDateTime = component.ValidTo;

            // Red only when ValidTo is before today. A ValidTo of today stays black, and yesterday
            // turns red.
            var mutedValidityColor = component.ValidTo < DateTime.Today ? Color.Red : Color.Black;
            eventForm.EditTexts[EditText.ComponentValidFrom].ForeColorEx = mutedValidityColor;
            eventForm.EditTexts[EditText.ComponentValidTo].ForeColorEx = mutedValidityColor;

            // The component is refreshed before its assignments are read, and the assignments are
            // read under the component's own product identifier.
            UserAssignmentController.Refresh(component.ProductIdentifier);
            var users = UserAssignmentController.GetUserAssignments(component.ProductIdentifier);
            var dataTable = eventForm.DataTables[DataTable.ComponentAssignedUsers.Uid];
            // This runs again each time the selection changes. Without the clear, rows from the
            // previous component would remain above the new ones.
            dataTable.Rows.Clear();
            dataTable.Rows.Add(users.Count);
            for (int i = 0; i < users.Count; i++)
            {
                var user = users[i];
                dataTable.SetValue(DataTable.ComponentAssignedUsers.Columns.User, i, user.Username);
                dataTable.SetValue(DataTable.ComponentAssignedUsers.Columns.Assigned, i, user.Assigned ? "Y" : "N");
            }

            // The counter is taken from the loaded collection, so it matches the grid just filled.
            eventForm.UserDatasources["BOY_34"].ValueAsInteger = users.GetAssigmentCount();
            eventForm.UnFreeze();
        }
        
        /// <summary>
        /// Item IDs of the edit texts. They are used when designing the form, by the help buttons
        /// and when colouring the component validity fields.
        /// </summary>
        internal struct EditText
        {
            public const string ValidFrom = "BOY_11";
            public const string ValidTo = "BOY_12";
            public const string MaxUsers = "BOY_13";
            public const string ComponentMaxUsers = "BOY_32";
            public const string CurrentlyAssignedUsers = "BOY_14";
            public const string ComponentCurrentlyAssignedUsers = "BOY_33";
            public const string AllowedVersion = "BOY_25";
            public const string ComponentValidFrom = "BOY_41";
            public const string ComponentValidTo = "BOY_42";
            public const string CustomerIdentifier = "BOY_47";
            public const string LastUpdated = "BOY_49";
        }

        /// <summary>
        /// Moves every component item and the component grid to Top -2000, out of view, and leaves
        /// the prompt BOY_28 on the second pane. OpenForm calls this when the license has no
        /// components.
        /// </summary>
        private static void HideComponentData(B1Form f)
        {
            f.Items["BOY_36"].Top = -2000;
            f.Items["BOY_31"].Top = -2000;
            f.Items["BOY_39"].Top = -2000;
            f.Items["BOY_40"].Top = -2000;
            f.Items["BOY_30"].Top = -2000;
            f.Items["BOY_37"].Top = -2000;
            f.Items["BOY_33"].Top = -2000;
            f.Items["BOY_32"].Top = -2000;
            f.Items["BOY_41"].Top = -2000;
            f.Items["BOY_42"].Top = -2000;
            f.Items["BOY_29"].Top = -2000;
        }

        /// <summary>
        /// Moves the prompt out of view and fills the combo with component key to product name, so
        /// BOY_38 receives the key that DisplayComponentData looks up. The expand type is set only
        /// where the running version supports it.
        /// </summary>
        private static void DisplayComponents(License license, B1Form f)
        {
            f.Items["BOY_28"].Top = -2000;
            var dict = license.Components.ToDictionary(x => x.Key, y => y.Value.ProductName);

            var combo = f.ComboBoxes["BOY_37"];
            combo.SetValidValues(dict);

            if (SboVersion.IsComboboxExpandTypeSupported()) combo.ExpandType = BoExpandType.et_ValueDescription;
        }

        /// <summary>
        /// Refreshes and reads the product's assignments, adds one row per user, writes them from
        /// index 0 and sets counter BOY_22 from the collection's count. Called once per OpenForm,
        /// before any checkbox event can change the counter.
        /// </summary>
        private static void DisplayUserData(B1Form f, string productIdentifier)
        {
            UserAssignmentController.Refresh(productIdentifier);
            var users = UserAssignmentController.GetUserAssignments(productIdentifier);
            var dataTable = f.DataTables[DataTable.AssignedUsers.Uid];
            dataTable.Rows.Add(users.Count);
            for (int i = 0; i < users.Count; i++)
            {
                var user = users[i];
                dataTable.SetValue(DataTable.AssignedUsers.Columns.User, i, user.Username);
                dataTable.SetValue(DataTable.AssignedUsers.Columns.Assigned, i, user.Assigned ? "Y" : "N");
            }

            f.UserDatasources["BOY_22"].ValueAsInteger = users.GetAssigmentCount();
        }

        /// <summary>
        /// The user column is read-only, 215 wide; the Assigned checkbox column is 75 wide. Only
        /// the checkbox can be edited, and EventItem intercepts its clicks.
        /// </summary>
        private static void FormatMainComponentGrid(B1Form f)
        {
            var grid = f.Grids[Grid.AssignedUsers];

            var userColumn = grid.EditTextColumns[DataTable.AssignedUsers.Columns.User];
            userColumn.SetInfo(215, SboTranslation.User);
            userColumn.Editable = false;

            var assignedColumn = grid.CheckBoxColumns[DataTable.AssignedUsers.Columns.Assigned];
            assignedColumn.SetInfo(75, SboTranslation.Assigned);
        }
        
        /// <summary>
        /// Same column setup as FormatMainComponentGrid, for the component grid.
        /// </summary>
        private static void FormatSubComponentGrid(B1Form f)
        {
            var grid = f.Grids[Grid.ComponentAssignedUsers];

            var userColumn = grid.EditTextColumns[DataTable.ComponentAssignedUsers.Columns.User];
            
            userColumn.SetInfo(215, SboTranslation.User);
            userColumn.Editable = false;

            var assignedColumn = grid.CheckBoxColumns[DataTable.ComponentAssignedUsers.Columns.Assigned];
            assignedColumn.SetInfo(75, SboTranslation.Assigned);
        }
    }
}
