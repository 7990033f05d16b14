/*
 * Builds and drives the add-on's configuration form in the SAP Business One client. DesignForm
 * returns the saved XML layout or builds one in code and saves it. OpenForm then queries the
 * @BOY_B1UP_CONFIG data source and sets the HANA restrictions, per-component license status and
 * the read-mode button. EventMenu opens the form on one of two panes. EventItem passes each item
 * press on this form type to one handler and returns after the first match. Buttons that must not
 * be seen are moved to Top -1000 or off screen, and SelectModulesOnPanelevel only changes items
 * with a positive Top.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBOLicense;
using B1Dashboard.View;
using Config.Controller;
using Config.LRF;
using Shared;

namespace Config.View
{
    /// <summary>
    /// Form adapter for the FormType form. Its EventItem, EventMenu and ShowHelp overrides each
    /// call the base implementation first and then add this form's handling. All its helpers are
    /// static except those that use instance state: the two controllers or AddonData.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// One string serves as the form type, the key DesignForm passes to GetFromXml, the menu
        /// UID EventMenu reacts to for the usability pane, and the filter in EventItem. Changing it
        /// changes all four at once.
        /// </summary>
        public const string FormType = "BOY_B1UP_CONFIG";
        /// <summary>
        /// Created once per adapter in the constructor. Used only by the Website button branch of
        /// EventItem.
        /// </summary>
        private readonly UrlLaunchController _urlLaunchController;
        /// <summary>
        /// Created once per adapter in the constructor. Used only by the Check for updates button,
        /// which passes it this adapter's AddonData.
        /// </summary>
        private readonly CheckForUpdateController _checkForUpdateController;

        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
            // DefinedFormType ties the adapter to the same FormType string that EventItem compares
            // against pVal.FormTypeEx.
            DefinedFormType = FormType;
            _urlLaunchController = new UrlLaunchController();
            _checkForUpdateController = new CheckForUpdateController();
        }

        /// <summary>
        /// Runs the base handling first, then a chain of early-return checks. Only the first
        /// matching press is handled, so each item UID should appear in just one branch. Events
        /// from other form types skip the whole chain and get only the base handling.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // Items on forms of other types can share UIDs such as "BOY_99". This check keeps
            // their presses from reaching the branches below.
            if (pVal.FormTypeEx == FormType)
            {
                // Item "1" pressed in update mode is caught in the before-action phase, so
                // Module.UpdateConfig receives the form before the client processes the press. The
                // other handlers here call SwitchToUpdate so that this branch becomes reachable
                // after they change the form.
                if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    Module.UpdateConfig(eventForm, UpdateSource.MainConfiguration);
                    return;
                }

                // The plain buttons below open separate forms or launch external targets. They do
                // not change the form's bound data.
                if (pVal.IsItemPressed(Button.Help))
                {
                    HelpAndTroubleshootingForm.OpenForm(2);
                    return;
                }

                if (pVal.IsItemPressed(Button.EventLog))
                {
                    EventLogForm.OpenForm();
                    return;
                }

                if (pVal.IsItemPressed(Button.VersionHistory))
                {
                    OpenVersionHistory();
                    return;
                }

                if (pVal.IsItemPressed(Button.Website))
                {
                    _urlLaunchController.LaunchProductWebsite();
                    return;
                }

                if (pVal.IsItemPressed(Button.SetDatabaseInformation))
                {
                    DatabaseInformationInternalForm.OpenForm();
                    return;
                }
                if (pVal.IsItemPressed(Button.FeedbackSystem))
                {
                    FeedbackForm.OpenForm();
                    return;
                }
        
                // Select All and Select None share one routine and differ only in the checked
                // state they apply to the visible pane.
                if (pVal.IsItemPressed(Button.SelectAll))
                {
                    SelectModulesOnPanelevel(eventForm, true);
                    return;
                }

                if (pVal.IsItemPressed(Button.SelectNone))
                {
                    SelectModulesOnPanelevel(eventForm, false);
                    return;
                }

                if (pVal.IsItemPressed(Button.CheckForUpdate))
                {
                    _checkForUpdateController.CheckForUpdates(AddonData);
                    return;
                }

                // Folder UIDs are built as Folder.Prefix + "_" + pane number, matching the keys
                // DesignForm gives AddRangeEx. For example, "BOY_14" and Plugins (3) give
                // "BOY_14_3". The pane is switched in the before-action phase, so the items added
                // to that pane are the ones shown.
                if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Plugins, EventState.Before))
                {
                    eventForm.PaneLevel = Panelevel.Plugins;
                    return;
                }

                if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Options, EventState.Before))
                {
                    eventForm.PaneLevel = Panelevel.Options;
                    return;
                }

                if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.B1UsabilityPackage, EventState.Before))
                {
                    eventForm.PaneLevel = Panelevel.B1UsabilityPackage;
                    return;
                }

                if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.B1ProductivityPackage, EventState.Before))
                {
                    eventForm.PaneLevel = Panelevel.B1ProductivityPackage;
                    return;
                }

                // Each Activate demo branch passes its component identifier and the UIDs of the
                // checkbox, demo button and status label in the same row, so ActivateDemo can
                // update that row on success. The identifier strings must match those in the
                // AssignLicense branches below and in OpenForm's SetStatusForComponent calls.
                if (pVal.IsItemPressed(Button.B1PrintActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_PRINT",
                        Checkbox.UseB1Print, Button.B1PrintActivateDemo, StaticText.B1PrintStatus);
                    return;
                }

                if (pVal.IsItemPressed(Button.B1DocumentManagerActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_95_B1DM",
                        Checkbox.UseB1DocumentManager, Button.B1DocumentManagerActivateDemo,
                        StaticText.B1DocumentManagerStatus);
                    return;
                }

                if (pVal.IsItemPressed(Button.B1BudgetActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_BUDGET",
                        Checkbox.UseB1Budget, Button.B1BudgetActivateDemo,
                        StaticText.B1BudgetStatus);
                    return;
                }

                if (pVal.IsItemPressed(Button.B1MailChimpActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_MAILCHIMP",
                        Checkbox.UseB1MailChimp, Button.B1MailChimpActivateDemo,
                        StaticText.B1MailChimpStatus);
                    return;
                }

                if (pVal.IsItemPressed(Button.B1TimeTaskActivateDemo))
                {
                    ActivateDemo(eventForm, "BOY_38_B1TT",
                        Checkbox.UseB1TimeTask, Button.B1TimeTaskActivateDemo,
                        StaticText.B1TimeTaskStatus);
                    return;
                }


                // Each Assign license branch uses the same component identifier as its row's demo
                // button. It also passes the button and status label that AssignLicense hides once
                // the current user is assigned.
                if (pVal.IsItemPressed(Button.B1PrintAssignLicense))
                {
                    AssignLicense(eventForm, "BOY_PRINT",
                        Button.B1PrintAssignLicense, StaticText.B1PrintStatus);
                    return;
                }

                if (pVal.IsItemPressed(Button.B1DocumentManagerAssignLicense))
                {
                    AssignLicense(eventForm, "BOY_95_B1DM",
                        Button.B1DocumentManagerAssignLicense, StaticText.B1DocumentManagerStatus);
                    return;
                }

                if (pVal.IsItemPressed(Button.B1BudgetAssignLicense))
                {
                    AssignLicense(eventForm, "BOY_BUDGET",
                        Button.B1BudgetAssignLicense, StaticText.B1BudgetStatus);
                    return;
                }

                if (pVal.IsItemPressed(Button.B1MailChimpAssignLicense))
                {
                    AssignLicense(eventForm, "BOY_MAILCHIMP",
                        Button.B1MailChimpAssignLicense, StaticText.B1MailChimpStatus);
                    return;
                }

                if (pVal.IsItemPressed(Button.B1TimeTaskAssignLicense))
                {
                    AssignLicense(eventForm, "BOY_38_B1TT",
                        Button.B1TimeTaskAssignLicense, StaticText.B1TimeTaskStatus);
                    return;
                }


                // Both user pickers open SelectUsers with the UID of an edit text. DesignForm
                // binds EditText.Users to U_BOY_AUU and EditText.AdditionalSuperUsers to
                // U_BOY_SUPERUSER.
                if (pVal.IsItemPressed(Button.SelectUsers))
                {
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.Users);
                    return;
                }
             
                if (pVal.IsItemPressed(Button.SelectAdditionalSuperUsers))
                {
                    SelectUsers.OpenForm(eventForm, BoFormItemTypes.it_EDIT, EditText.AdditionalSuperUsers);
                    return;
                }

                if (pVal.IsItemPressed(Button.PartnerInformation))
                {
                    PartnerInformationForm.OpenForm();
                    return;
                }

                if (pVal.IsItemPressed(Button.ManagePlugins))
                {
                    PluginForm.OpenForm();
                    return;
                }

                // Toggles between DI-API and ADO.NET reading. The button is off screen on HANA
                // connections and for unknown providers, so this branch is only reached when
                // SetReadModeStatus gave it a caption.
                if (pVal.IsItemPressed(Button.DataReaderMethod))
                {
                  SwitchReadMode(eventForm);
                  return;
                }

                if (pVal.IsItemPressed(Button.B1DashboardUsers))
                {
                    OpenB1DashboardUserSelection();
                    return;
                }

            }
        }

        /// <summary>
        /// Opens a new SelectStartupUsersForm on each press. OpenForm moves the button that leads
        /// here off screen on HANA connections.
        /// </summary>
        private void OpenB1DashboardUserSelection()
        {
            new SelectStartupUsersForm().OpenForm();
        }

        /// <summary>
        /// The switch is made by creating or deleting the ReadModeFile in the common directory and
        /// then refreshing the data layer instance. Refresh must run before SetReadModeStatus,
        /// because the caption is computed from the provider that GetBestPossibleDataLayerInstance
        /// returns at that moment.
        /// </summary>
        private void SwitchReadMode(B1Form eventForm)
        {
           // The controller is built for the ReadModeFile type and is only used for the file
           // operations in the cases below.
           FileOptionController fileOptionController = new FileOptionController(FileType.ReadModeFile);

           switch (DataLayerHelper.GetBestPossibleDataLayerInstance().Provider.Type)
           {
               case DataLayerProviderType.DiApi:
                   // ADO.NET is only chosen when the stored database information passes
                   // CanConnect. Otherwise the user gets a message and neither the file nor the
                   // provider changes.
                   if (DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation()).CanConnect)
                   {
                       // switch to ADO.NET
                       fileOptionController.CreateFile(FileLocation.CommonDir);

                       // Without this refresh the current data layer instance would still report
                       // DI-API, and the caption set next would not change.
                       DataLayerHelper.RefreshBestPossibleDataLayerInstance();

                       SetReadModeStatus(eventForm);
                   }
                   else
                   {
                       Notification.MessageBox("Not possible to switch to ADO.NET at the moment as you do not have correct database login information");
                   }

                   break;
               case DataLayerProviderType.AdoNet:
                   // switch to DI-API

                   fileOptionController.DeleteFile(FileLocation.CommonDir);
                   // Refreshed after the delete for the same reason as above: SetReadModeStatus
                   // reads the provider type again.
                   DataLayerHelper.RefreshBestPossibleDataLayerInstance();
               
                   SetReadModeStatus(eventForm);
               
                   break;
               // Other provider types are left alone. SetReadModeStatus moves the button off
               // screen for them, so this case cannot be reached by a press.
               default:

                   break;
           }

        }

        /// <summary>
        /// The current user is auto-assigned only when the component is in the license and its
        /// assigned user count is below NumberOfUsers. A full component, or one missing from the
        /// license, opens LicenseForm for that component instead. Example: with NumberOfUsers 5, 5
        /// assigned users lead to LicenseForm, while 4 assigned users and a current user not among
        /// them lead to the assignment.
        /// </summary>
        private static void AssignLicense(B1Form eventForm, string componentIdentifier,
          string buttonUid, string labelUid)
        {
            if (Addon.License.Components.ContainsKey(componentIdentifier))
            {
                var licenseComponent = Addon.License.Components[componentIdentifier];

                if (LicenseChecker.GetAssignedUsersCount(componentIdentifier) < licenseComponent.NumberOfUsers)
                {
                    var users = LicenseChecker.GetAssignedUsers(componentIdentifier);
                    // The current user name is compared with the assigned user list as it stands,
                    // so a user already in the list is not assigned a second time.
                    var currentUsername = Addon.CurrentUsername;

                    //check if current user is not already assigned
                    if (!users.Contains(currentUsername))
                    {
                        // After the assignment, UserAssignmentController is refreshed for the
                        // component and the delegate from LicenseSystemCheck runs; the ?. skips
                        // the call when none is returned. The row's button and status label are
                        // then hidden. SwitchToUpdate puts the form in update mode so that item
                        // "1" reaches the update branch in EventItem.
                        LicenseChecker.AutoAssignUserToValidUsers(currentUsername, componentIdentifier);
                        UserAssignmentController.Refresh(componentIdentifier);
                        Addon.LicenseSystemCheck()?.Invoke();
                        eventForm.Items[buttonUid].Visible = false;
                        eventForm.Items[labelUid].Visible = false;
                        eventForm.SwitchToUpdate();
                        return;
                    }
                }
                else
                {
                    // Component present but every user slot taken: LicenseForm is opened so the
                    // assignments can be managed there.
                    LicenseForm.OpenForm(componentIdentifier);
                    return;
                }
            }
            else
            {
                // The component is not in the license at all, so the same LicenseForm path is used
                // as for a full component.
                LicenseForm.OpenForm(componentIdentifier);
            }
        }

        /// <summary>
        /// Asks for confirmation, then requests a demo through LicenseChecker for this product and
        /// component. Each DemoActivationResult maps to a message, and only Success changes the
        /// form. A declined prompt does nothing.
        /// </summary>
        private void ActivateDemo(B1Form eventForm, string componentIdentifier, string checkboxUid,
            string activateDemoButtonUid, string statusStaticTextUid)
        {
            if (Notification.Prompt(Translation.AreYouSureYouWishToActivateYour20DayDemo))
            {
                try
                {
                    // The reference is the installation id, "_BOY_" and the system id joined
                    // together. For example, installation "A1" and system "S9" give "A1_BOY_S9".
                    var customerAndSAPReference = Addon.CurrentInstallationId + "_BOY_" + Addon.CurrentSystemId;

                    switch (LicenseChecker.ActivateComponentDemo(AddonData.ProductIdentifier, customerAndSAPReference,
                        componentIdentifier))
                    {
                        case DemoActivationResult.UnknownError:
                            Notification.MessageBox(
                                string.Format("{0} ({1}). {2}", Translation.CouldNotActivateLicense,
                                    Translation.UnknownReason, Translation.SeeEventLogForDetailedError));
                            break;
                        case DemoActivationResult.UnknownComponent:
                            Notification.MessageBox(
                                string.Format("{0} ({1}). {2}", Translation.CouldNotActivateLicense,
                                    Translation.UnknownComponent, Translation.SeeEventLogForDetailedError));
                            break;
                        case DemoActivationResult.Success:
                            // On success the row's checkbox becomes usable and ticked. The demo
                            // button moves to Top -1000, out of view and outside
                            // SelectModulesOnPanelevel's Top > 0 test. The red status label is
                            // cleared. Update mode is entered so the ticked box can be saved with
                            // item "1".
                            eventForm.CheckBoxes[checkboxUid].Enabled = true;
                            eventForm.CheckBoxes[checkboxUid].Checked = true;
                            eventForm.Buttons[activateDemoButtonUid].Top = -1000;
                            eventForm.StaticTexts[statusStaticTextUid].Caption = string.Empty;
                            eventForm.SwitchToUpdate();

                            // LicenseForm is opened for the component right after activation, and
                            // the message that follows asks the user to update and assign users.
                            LicenseForm.OpenForm(componentIdentifier);

                            Notification.MessageBox(Translation.DemoActivatedPleaseUpdateAndAssignUsers);
                            break;
                        case DemoActivationResult.ComponentAllreadyHaveALicense:
                            Notification.MessageBox(
                                string.Format("{0} ({1})", Translation.CouldNotActivateLicense,
                                    Translation.ComponentAllreadyHaveALicense));
                            break;
                        case DemoActivationResult.NoParentLicenseFound:
                            Notification.MessageBox(
                                string.Format("{0} ({1})", Translation.CouldNotActivateLicense,
                                    Translation.NoParentLicenseFound));
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                catch (Exception ex)
                {
                    Notification.MessageBox("Error activating demo for component (Please check your internet connection) " + componentIdentifier +
                                            ". (" + ex.Message + ")");
                }
            }
        }

        /// <summary>
        /// Two menu UIDs open the same form. FormType opens it on the usability pane and
        /// "BOY_B1UP_PCONFIG" on the productivity pane. Only the before-action phase opens it, so
        /// the after-action event for the same click does not open it again.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case FormType:

                    if (pVal.BeforeAction)
                    {
                        OpenForm(Panelevel.B1UsabilityPackage);
                    }

                    break;
                case "BOY_B1UP_PCONFIG":

                    if (pVal.BeforeAction)
                    {
                        OpenForm(Panelevel.B1ProductivityPackage);
                    }

                    break;
            }
        }

        /// <summary>
        /// Sets every checkbox on the visible pane to the given state inside a form freeze. The
        /// pane is read from PaneLevel, so Select All on the usability pane leaves productivity
        /// checkboxes untouched. Checkboxes with Top &lt;= 0, placed out of view, are skipped.
        /// </summary>
        private static void SelectModulesOnPanelevel(B1Form eventForm, bool select)
        {
            using (eventForm.Freeze())
            {
                int currentTabPage = eventForm.PaneLevel;

                // A long status bar warning is shown while the loop runs and is cleared at the end
                // of the method.
                Notification.StatusbarWarning(Translation.UpdatingSelectionPleaseWait, SAPbouiCOM.BoMessageTime.bmt_Long);

                // Update all checkboxes om current pane
                var numberOfItems = eventForm.Items.Count;
                // The count is read once before the loop. Only checkbox states change inside it,
                // not the item collection.
                for (var i = 0; i < numberOfItems; i++)
                {
                    var item = eventForm.Items[i];
                    // All three conditions must hold: the item is a checkbox, it belongs to the
                    // current pane, and it lies below the top edge.
                    if (item.Type == BoFormItemTypes.it_CHECK_BOX &&
                        item.FromPane == currentTabPage &&
                        item.Top > 0)
                    {
                        // Wrapping the raw item and setting Checked in the initializer is what
                        // changes the box. Because the boxes are bound to @BOY_B1UP_CONFIG
                        // columns, the change lands in the form's data.
                        var checkBox = new B1CheckBox(item.InnerItem, item.InnerForm) {Checked = select};
                    }
                }

                // Update mode is entered so the new selection can be saved through item "1".
                eventForm.SwitchToUpdate();
            }

            // Cleared after the using block has ended the freeze, not inside it.
            SBO.UI.Notification.StatusbarClear();
        }


        /// <summary>
        /// Builds the path "&lt;documentation folder&gt;\Version History.txt" and opens the file
        /// with ExternalLauncher when it exists. If it does not, the full path is put into the
        /// translated message through its format placeholder.
        /// </summary>
        private void OpenVersionHistory()
        {
            var path = String.Format("{0}\\Version History.txt", AddonData.GetAddonDocumentationFolder());

            if (File.Exists(path))
            {
                ExternalLauncher.Run(path);
            }
            else
            {
                Notification.MessageBox(String.Format(Translation.SorryVersionHistoryFileWasNotFound, path));
            }
        }

        /// <summary>
        /// The order matters. DesignForm returns the saved or new layout. The bound data source is
        /// queried so checkboxes and edit texts show stored values. All adjustments then run under
        /// one freeze. startPaneLevel is only compared with B1UsabilityPackage, so any other value
        /// opens the productivity pane.
        /// </summary>
        private static void OpenForm(int startPaneLevel)
        {
            var config = ConfigurationController.GetConfiguration();

            var form = DesignForm();

            // Without this query the bound checkboxes and edit texts would not show the stored
            // configuration row.
            form.DBDatasources["@BOY_B1UP_CONFIG"].Query();

            using (form.Freeze())
            {
                // On HANA connections the Plugins tab is hidden, so that pane cannot be selected
                // from its folder.
                if (Addon.IsHanaConnection)
                {
                    form.Folders[Folder.Prefix + "_" + Panelevel.Plugins].Visible = false;
                }

                if (Addon.IsHanaConnection)
                {
                    // On HANA connections the dashboard's user button goes off screen and the
                    // dashboard checkbox is disabled and captioned as unavailable. Width += 15
                    // gives back the 15 that DesignForm took from this checkbox to make room for
                    // that button.
                    form.Buttons[Button.B1DashboardUsers].MoveOffScreen();
                    form.CheckBoxes[Checkbox.UseB1Dashboard].Enabled = false;
                    form.CheckBoxes[Checkbox.UseB1Dashboard].Width += 15;
                    form.CheckBoxes[Checkbox.UseB1Dashboard].Caption = Translation.UseB1Dashboard + " (Unavailable)";
                }
                
               
                    // SboVersion.Raw is checked on every open, not in DesignForm, so the saved XML
                    // layout stays the same for all client versions. Below 920140 the read-only
                    // option's caption gets an asterisk, the same mark DesignForm adds to several
                    // captions.
                    if (SboVersion.Raw < 920140)
                    {
                        var cb = form.CheckBoxes[Checkbox.UseMakeItemsReadOnly];
                        cb.Caption = cb.Caption + " *";
                    }
              

                form.AddEnviromentInformationToTitle();

                // PaneLevel is set to the usability pane here and set again at the end of the
                // block to the requested pane.
                form.PaneLevel = Panelevel.B1UsabilityPackage;

                // The two no-local-modules labels are created hidden in DesignForm and made
                // visible on every open.
                form.StaticTexts[StaticText.NoLocalModules1].Visible = true;
                form.StaticTexts[StaticText.NoLocalModules2].Visible = true;

                // Show correct components and set statuses

                SetStatusForComponent(form, "BOY_PRINT", Checkbox.UseB1Print, StaticText.B1PrintStatus,
                    Button.B1PrintActivateDemo, Button.B1PrintAssignLicense);

                // Like the "BOY_PRINT" call above, there is one call per licensed component. The
                // identifier and UIDs must match the ActivateDemo and AssignLicense branches for
                // the same row in EventItem.
                SetStatusForComponent(form, "BOY_95_B1DM", Checkbox.UseB1DocumentManager,
                    StaticText.B1DocumentManagerStatus
                    , Button.B1DocumentManagerActivateDemo, Button.B1DocumentManagerAssignLicense);

                SetStatusForComponent(form, "BOY_BUDGET", Checkbox.UseB1Budget,
                    StaticText.B1BudgetStatus,
                    Button.B1BudgetActivateDemo, Button.B1BudgetAssignLicense);

                SetStatusForComponent(form, "BOY_MAILCHIMP", Checkbox.UseB1MailChimp,
                    StaticText.B1MailChimpStatus,
                    Button.B1MailChimpActivateDemo, Button.B1MailChimpAssignLicense);

                SetStatusForComponent(form, "BOY_38_B1TT", Checkbox.UseB1TimeTask,
                    StaticText.B1TimeTaskStatus,
                    Button.B1TimeTaskActivateDemo, Button.B1TimeTaskAssignLicense);

                // Runs on every open, so the read-mode caption always reflects the provider in use
                // when the form is shown.
                SetReadModeStatus(form);

                // Both the folder focus and PaneLevel are set, so the selected tab and the visible
                // pane agree.
                if (startPaneLevel == Panelevel.B1UsabilityPackage)
                {
                    form.Folders[Folder.Prefix + "_" + Panelevel.B1UsabilityPackage].Focus();
                    form.PaneLevel = Panelevel.B1UsabilityPackage;
                }
                else
                {
                    form.Folders[Folder.Prefix + "_" + Panelevel.B1ProductivityPackage].Focus();
                    form.PaneLevel = Panelevel.B1ProductivityPackage;
                }
            }
        }

        /// <summary>
        /// The caption shows the current provider, DI-API or ADO.NET. On HANA connections, or for
        /// any other provider type, the button is moved off screen so it cannot be pressed. Called
        /// both from OpenForm and after each switch in SwitchReadMode.
        /// </summary>
        private static void SetReadModeStatus(B1Form f)
        {
            // Readmode button
            B1Button b = f.Buttons[Button.DataReaderMethod];

            if (Addon.IsHanaConnection)
            {
               b.MoveOffScreen();    
              return;
            }

            // GetBestPossibleDataLayerInstance is asked again here rather than cached, so a switch
            // that has just been refreshed shows at once.
            switch (DataLayerHelper.GetBestPossibleDataLayerInstance().Provider.Type)
            {
                case DataLayerProviderType.DiApi:
                    b.Caption = "Read mode [DI-API] (Press to switch)";
                    break;
                case DataLayerProviderType.AdoNet:
                    b.Caption = "Read mode [ADO.NET] (Press to switch)";
                    break;
                default:
                    b.MoveOffScreen();
                    break;

            }
        }

        /// <summary>
        /// The defaults describe a component absent from the license: checkbox disabled, demo
        /// button shown, assign button hidden, "not active" text. Licensed: enabled, no text, both
        /// buttons hidden. User assignment active: enabled, assign button shown with the "not
        /// assigned" text. The trial, expired and invalid statuses listed: enabled, demo hidden,
        /// "demo expired" text. A status not listed keeps the defaults even when the component is
        /// present.
        /// </summary>
        private static void SetStatusForComponent(B1Form f, string componentIdentifier, string checkboxUid,
            string statusStaticTextUid
            , string demoButtonUid, string assignButtonUid)
        {
            var checkboxEnabled = false;
            var showDemoButton = true;
            var showAssignButton = false;
            var statusStaticText = Translation.ThisModuleIsNotActiveForYourCurrentLicense;

            if (Addon.License.Components.ContainsKey(componentIdentifier))
            {
                var component = Addon.License.Components[componentIdentifier];

                switch (component.Status)
                {
                    case SboLicenseStatus.LicensedComponent:
                        checkboxEnabled = true;
                        showDemoButton = false;
                        statusStaticText = string.Empty;
                        break;
                    case SboLicenseStatus.AllreadyUsingUserAssignmentOnComponent:
                        checkboxEnabled = true;
                        showDemoButton = false;
                        statusStaticText = Translation.CurrentUserIsNotAssignedALicense;
                        showAssignButton = true;
                        break;
                    // These nine statuses share one outcome. The demo is no longer offered and the
                    // user is pointed to purchasing.
                    case SboLicenseStatus.TrialLicense:
                    case SboLicenseStatus.TrialLicenseExpired:
                    case SboLicenseStatus.InvalidCustomerInformation:
                    case SboLicenseStatus.InvalidLicenseKey:
                    case SboLicenseStatus.InvalidSystemInformation:
                    case SboLicenseStatus.Upgradable:
                    case SboLicenseStatus.ClosedSystem:
                    case SboLicenseStatus.InactiveLicense:
                    case SboLicenseStatus.NoLicenseOrVersion:
                        checkboxEnabled = true;
                        showDemoButton = false;
                        statusStaticText = Translation.DemoExpiredPleaseContactYourPartnerForPurchase;
                        break;
                }
            }

            // The checkbox is enabled and the caption set on every call, so a status can switch
            // either way between opens.
            f.CheckBoxes[checkboxUid].Enabled = checkboxEnabled;
            f.StaticTexts[statusStaticTextUid].Caption = statusStaticText;

            // Hidden buttons are moved to Top -1000 rather than made invisible. The demo and
            // assign buttons of a row share one position (see DesignForm), and the cases above
            // leave at most one of them in view.
            if (!showDemoButton)
            {
                f.Buttons[demoButtonUid].Top = -1000;
            }

            if (!showAssignButton)
            {
                f.Buttons[assignButtonUid].Top = -1000;
            }
        }

        /// <summary>
        /// Returns the layout that B1Form.GetFromXml finds for FormType. Only when none is found
        /// does it build the form in code and store it with SaveToXML. Changes to the code below
        /// therefore only appear when GetFromXml returns null.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // The data source is added right after the form is created, before any checkbox,
                // edit text or option button binds to its U_ columns.
                form = new B1Form(Translation.B1UsabilityConfig, FormType, BoFormBorderStyle.fbs_Fixed, 850, 300, true);

                form.DBDatasources.Add("@BOY_B1UP_CONFIG");

                //Folders.
                var folders = new Dictionary<int, string>
                {
                    {Panelevel.B1UsabilityPackage, Translation.B1UsabilityPackage},
                    {Panelevel.B1ProductivityPackage, Translation.B1ProductivityPackage},
                    {Panelevel.Plugins, Translation.Plugins},
                    {Panelevel.Options, Translation.Options}
                };

                // Dictionary keys are pane numbers and become the suffixes of the folder UIDs
                // after Folder.Prefix and "_". OpenForm and EventItem look folders up by exactly
                // that form.
                form.Folders.AddRangeEx(Folder.Prefix, folders, 670, 210, 5, 5);

                //Description texts.

                //Panelevel 1.
                var lblB1Up = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.QuickAndEasyCustomization,
                    Translation.QuickAndEasyCustomization, 200);
                // Four bold headings group the usability pane. Each later gets a rectangle placed
                // below it in the layout section.
                lblB1Up.TextStyle = BoTextStyle.ts_BOLD;

                var lblLokalisering = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage,
                    StaticText.EnhancementModules, Translation.EnhancementModules, 200);
                lblLokalisering.TextStyle = BoTextStyle.ts_BOLD;

                var lbludvikling = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage,
                    StaticText.OnSiteDevelopment, Translation.OnSiteDevelopment, 200);
                lbludvikling.TextStyle = BoTextStyle.ts_BOLD;

                var lblLokaleFunktioner = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage,
                    StaticText.LocalizationModules, Translation.LocalizationModules, 200);
                lblLokaleFunktioner.TextStyle = BoTextStyle.ts_BOLD;

                var lblUniFunk = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage,
                    StaticText.UniversalFunctionTip1, Translation.UniversalFunctionTip1, 170);

                var lblUniFunkDel2 = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage,
                    StaticText.UniversalFunctionTip2, Translation.UniversalFunctionTip2, 170);

                // The two tip labels are grey, set apart from the black checkbox captions.
                lblUniFunk.ForeColorEx = System.Drawing.Color.Gray;
                lblUniFunkDel2.ForeColorEx = Color.Gray;

                var lblNL1 = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.NoLocalModules1,
                    Translation.NoSpecialLocalModules, 170);
                var lblNL2 = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.NoLocalModules2,
                    Translation.ForThisLocalization, 170);

                lblNL1.ForeColorEx = Color.Gray;
                lblNL2.ForeColorEx = Color.Gray;

                // Created hidden here and made visible in OpenForm, so the saved layout stores
                // them hidden.
                lblNL1.Visible = false;
                lblNL2.Visible = false;

                // Rectangles on B1UPpanelevel
                var rectBaseApp = form.Rectangles.AddToPane(Panelevel.B1UsabilityPackage, Rectangle.QuickAndEasyCustomization,
                    200, 180);

                // Rectangles are created here and positioned under their headings in the layout
                // section. They only frame the checkboxes and hold no data.
                var rectNew = form.Rectangles.AddToPane(Panelevel.B1UsabilityPackage, Rectangle.EnhancementModules, 200,
                    180);

                var rectLocalization = form.Rectangles.AddToPane(Panelevel.B1UsabilityPackage,
                    Rectangle.OnSiteDevelopment, 200, 70);

                var rectSpecialModules = form.Rectangles.AddToPane(Panelevel.B1UsabilityPackage,
                    Rectangle.LocalizationModules, 200, 92);

                // CheckBoxes.
                var cbunsttemp = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseFunctionButtons,
                    Translation.UseFunctionbuttons, "@BOY_B1UP_CONFIG", "U_BOY_FB",
                    190);
                // Each checkbox binds to one column of @BOY_B1UP_CONFIG, so OpenForm's Query loads
                // its state and item "1" in update mode saves it. What identifies an option is the
                // Checkbox constant and U_ column passed, not the local variable name.
                var cbusetools = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseItemPlacementTool,
                    Translation.UseItemPlacementTool, "@BOY_B1UP_CONFIG", "U_BOY_IPT",
                    190);
                var cbusebeskpricteg = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage,
                    Checkbox.UseMandatoryFields, Translation.UseMandatoryFields, "@BOY_B1UP_CONFIG",
                    "U_BOY_MAN", 190);
                var cbuseinvefrom = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseDefaultData,
                    Translation.UseDefaultData, "@BOY_B1UP_CONFIG", "U_BOY_DEF", 190);
                var cbuseamu = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseToolbox,
                    Translation.UseToolbox, "@BOY_B1UP_CONFIG", "U_BOY_TOOL", 190);
                var cbusesquery = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseExchangeRates,
                    Translation.UseExchangeRates, "@BOY_B1UP_CONFIG", "U_BOY_VEK", 190);
                var cbusesubscription = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseRecurringInvoices,
                    Translation.UseRecurringInvoices, "@BOY_B1UP_CONFIG", "U_BOY_ABON",
                    190);
                var cbusevaluta = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseLetterMerge,
                    Translation.UseLetterMerge + " *", "@BOY_B1UP_CONFIG", "U_BOY_LETT", 190);
                var cbushorcutter = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseTemplateSystem,
                    Translation.UseTemplateSystem, "@BOY_B1UP_CONFIG", "U_BOY_TEMP", 190);
                var cbuseworkflow = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UsePldExtensions,
                    Translation.UsePldExtensions + " *", "@BOY_B1UP_CONFIG", "U_BOY_PLIE",
                    190);
                var cbuseDensefakt = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseQuickCreate,
                    Translation.UseQuickCreate, "@BOY_B1UP_CONFIG", "U_BOY_QC", 190);
                var cbusevalidationsystem = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1ValidationSystem,
                    Translation.UseB1ValidationSystem, "@BOY_B1UP_CONFIG", "U_BOY_BVAL",
                    190);
                var cbMasterData = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMasterDataManager,
                    Translation.UseMasterDataManager + " *", "@BOY_B1UP_CONFIG",
                    "U_BOY_MDM", 190);
                var cbuscit = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseTabControl,
                    Translation.UseTabControl, "@BOY_B1UP_CONFIG", "U_BOY_TABCTRL", 190);
                var cbusesupport = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseAddAndEditMenus,
                    Translation.UseAddAndEditMenus, "@BOY_B1UP_CONFIG", "U_BOY_AAEM", 190);
                var cbB1Search = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1Search,
                    Translation.UseB1Search + " *", "@BOY_B1UP_CONFIG", "U_BOY_B1SE", 190);
                var cbria = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMakeItemsReadOnly,
                    Translation.UseMakeItemsReadOnly, "@BOY_B1UP_CONFIG", "U_BOY_READONLY",
                    190);
                var cbSuperUsers = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseRightClickMenuCreator,
                    Translation.UseRightClickMenuCreator, "@BOY_B1UP_CONFIG",
                    "U_BOY_RCMC", 190);
                // The dashboard checkbox gets a small "..." button (B1DashboardUsers) and a
                // browser-mode note label. Both are positioned near the end of this method.
                var cbusematrix = form.CheckBoxes.AddToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1Dashboard,
                    Translation.UseB1Dashboard + " *", "@BOY_B1UP_CONFIG", "U_BOY_B1DASH", 190);
                var btnBS = form.Buttons.AddToPane(Panelevel.B1UsabilityPackage, Button.B1DashboardUsers, "...", 15, 14);
                var lblRealityReads = form.StaticTexts.AddToPane(Panelevel.B1UsabilityPackage, StaticText.NotInBrowserMode,
                    Translation.UnavailableInBrowser, 130);

                //Panelevel 2.
                var lblB1Print = form.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.ProductivityModules,
                    Translation.ProductivityModules, 200);
                // The productivity pane has a single bold heading and one wide rectangle holding
                // all component rows.
                lblB1Print.TextStyle = BoTextStyle.ts_BOLD;

                // B1prints rectangle
                var rectProductivity = form.Rectangles.AddToPane(Panelevel.B1ProductivityPackage, Rectangle.ProductivityModules, 640,
                180);

                // B1print checkbox
                var cbB1p = form.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1Print,
                    Translation.UseB1PrintAndDelivery, "@BOY_B1UP_CONFIG", "U_BOY_B1PRINT", 190);
                // Each productivity row is a bound checkbox and a red status label, empty until
                // SetStatusForComponent fills it. It also has an Activate demo and an Assign
                // license button.
                var lblB1Pt = form.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1PrintStatus, "",
                    290);
                lblB1Pt.ForeColorEx = Color.Red;
                lblB1Pt.ForeColorEx = Color.Red;

                var btnB1pa = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1PrintActivateDemo,
                    Translation.ActivateDemo, 80, 14);
                var btnB1pl = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage, Button.B1PrintAssignLicense,
                    Translation.AssignLicense, 80, 14);

                // B1 Document manager checkbox
                var cbB1Man = form.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1DocumentManager,
                    Translation.UseB1DocumentManager + " *", "@BOY_B1UP_CONFIG",
                    "U_BOY_B1DM", 190);
                var lblB1ManStatus = form.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1DocumentManagerStatus, "",
                    290);
                lblB1ManStatus.ForeColorEx = Color.Red;

                var btnB1ManActivateDemo = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage,
                    Button.B1DocumentManagerActivateDemo,
                    Translation.ActivateDemo, 80, 14);
                var btnB1ManAssignLicense = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage,
                    Button.B1DocumentManagerAssignLicense,
                    Translation.AssignLicense, 80, 14);

                // B1 Budget
                var cbB1Budget = form.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1Budget,
                  Translation.UseB1Budget, "@BOY_B1UP_CONFIG", "U_BOY_B1BUDGET", 190);
                var lblB1BudgetStatus = form.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1BudgetStatus, "",
                    290);
                lblB1BudgetStatus.ForeColorEx = Color.Red;

                var btnB1BudgetActivateDemo = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage,
                    Button.B1BudgetActivateDemo,
                    Translation.ActivateDemo, 80, 14);
                var btnB1BudgetAssignLicense = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage,
                    Button.B1BudgetAssignLicense,
                    Translation.AssignLicense, 80, 14);

                // B1 MailChimp
                var cbB1MailChimp = form.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1MailChimp,
                  Translation.UseB1MailChimp, "@BOY_B1UP_CONFIG", "U_BOY_B1CHIMP", 190);
                var lblB1MailChimpStatus = form.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1MailChimpStatus, "",
                    290);
                lblB1MailChimpStatus.ForeColorEx = Color.Red;

                var btnB1MailChimpActivateDemo = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage,
                    Button.B1MailChimpActivateDemo,
                    Translation.ActivateDemo, 80, 14);
                var btnB1MailChimpAssignLicense = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage,
                    Button.B1MailChimpAssignLicense,
                    Translation.AssignLicense, 80, 14);

                // B1 Time Task
                var cbB1TimeTask = form.CheckBoxes.AddToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1TimeTask,
                  Translation.UseB1TimeTask, "@BOY_B1UP_CONFIG", "U_BOY_B1TT", 190);
                var lblB1TimeTaskStatus = form.StaticTexts.AddToPane(Panelevel.B1ProductivityPackage, StaticText.B1TimeTaskStatus, "",
                    290);
                lblB1TimeTaskStatus.ForeColorEx = Color.Red;

                var btnB1TimeTaskActivateDemo = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage,
                    Button.B1TimeTaskActivateDemo,
                    Translation.ActivateDemo, 80, 14);
                var btnB1TimeTaskAssignLicense = form.Buttons.AddToPane(Panelevel.B1ProductivityPackage,
                    Button.B1TimeTaskAssignLicense,
                    Translation.AssignLicense, 80, 14);


                //Panelevel 4.
                var lblInterval = form.StaticTexts.AddToPane(Panelevel.Options, StaticText.RefreshInterval,
                    Translation.MemoryRefreshInterval, 120);
                // The refresh interval edit text binds to U_BOY_REF, and its label is linked to it
                // in the layout section.
                var txtInterval = form.EditTexts.AddToPane(Panelevel.Options, EditText.RefreshInterval,
                    Translation.MemoryRefreshInterval, "@BOY_B1UP_CONFIG",
                    "U_BOY_REF");


                var lblUpdateUser = form.StaticTexts.AddToPane(Panelevel.Options,
                    StaticText.EnabledAupdateNotifcation, Translation.EnableUpdateAvaliableNotificationFor, 300);
                var lblUsers = form.StaticTexts.AddToPane(Panelevel.Options, StaticText.Users,
                    Translation.UsersEmptyNone, 120);
                // The update notification user list binds to U_BOY_AUU and is filled by the
                // SelectUsers button next to it.
                var txtUsers = form.EditTexts.AddToPane(Panelevel.Options, EditText.Users,
                    SboTranslation.UsersEmptyAll, "@BOY_B1UP_CONFIG"
                    , "U_BOY_AUU", 420);
                // Both option buttons bind to U_BOY_AUUS, and the second names UserInclude as its
                // group, so they form one choice.
                var optIn = form.OptionBtns.AddToPane(Panelevel.Options, RadioButton.UserInclude,
                    SboTranslation.IncludeUsers, "@BOY_B1UP_CONFIG", "U_BOY_AUUS", string.Empty);
                var optEx = form.OptionBtns.AddToPane(Panelevel.Options, RadioButton.UserExclude,
                    SboTranslation.ExcludeUsers, "@BOY_B1UP_CONFIG", "U_BOY_AUUS", RadioButton.UserInclude);
                var btnUsers = form.Buttons.AddToPane(Panelevel.Options, Button.SelectUsers, "..", 20, 14);

                var btnPartnerInformation = form.Buttons.AddToPane(Panelevel.Options, Button.PartnerInformation,
                    SboTranslation.PartnerInformation, 215);
                var btnDataReaderMethod = form.Buttons.AddToPane(Panelevel.Options, Button.DataReaderMethod,
    "", 215);


                var btnFeedbackSystem = form.Buttons.AddToPane(Panelevel.Options, Button.FeedbackSystem,
                  SboTranslation.UsabilityImprovementProgram, 215);


                var lblUsersRightClick = form.StaticTexts.AddToPane(Panelevel.Options,
                    StaticText.AdditionalSuperUsers, "Additional B1UP super users (Right-click functionality):", 450);

                var lblSuperUsers = form.StaticTexts.AddToPane(Panelevel.Options, StaticText.SuperUsers,
                    SboTranslation.Users, 120);
                var txtSuperUsers = form.EditTexts.AddToPane(Panelevel.Options, EditText.AdditionalSuperUsers,
                    SboTranslation.Users, "@BOY_B1UP_CONFIG"
                    , "U_BOY_SUPERUSER", 420);
                var btnSuperUsersAdditional = form.Buttons.AddToPane(Panelevel.Options,
                    Button.SelectAdditionalSuperUsers, "..", 20, 14);
           

                //Properties.
                optIn.Width = 90;
                optEx.Width = 90;

                // Include writes "0" and exclude writes "1" to U_BOY_AUUS. The ValOff values are
                // the opposite ones, so either button reflects the same stored value.
                optIn.ValOn = 0.ToString();
                optIn.ValOff = 1.ToString();
                optEx.ValOn = 1.ToString();
                optEx.ValOff = 0.ToString();

                //Management buttons
                var btnHelp = form.Buttons.Add(Button.Help, "&" + SboTranslation.Help, 130);
                // Unlike the AddToPane calls, these management buttons are added with Add and no
                // pane number.
                var btnWebsite = form.Buttons.Add(Button.Website, "&" + SboTranslation.WebSite, 130);
                var btnEventLog = form.Buttons.Add(Button.EventLog, "&" + Translation.EventLog, 130);
                var btnVersionHistory = form.Buttons.Add(Button.VersionHistory, "&" + Translation.VersionHistory, 130);
                var btnCheckForUpdate = form.Buttons.Add(Button.CheckForUpdate, "&" + Translation.CheckForUpdates, 130);
                var btnSynchronize = form.Buttons.AddToPane(Panelevel.Options, Button.SetDatabaseInformation,
                    Translation.SetDatabaseInformationWithShortcut, 215);
                // Select All and Select None are added to the usability pane, the pane whose
                // checkboxes they act on.
                var btnSelectAll = form.Buttons.AddToPane(Panelevel.B1UsabilityPackage, Button.SelectAll,
                    Translation.SelectAllWithShortcut, 130);
                var btnSelectNone = form.Buttons.AddToPane(Panelevel.B1UsabilityPackage, Button.SelectNone,
                    Translation.SelectNoneWithShortcut, 130);

                //Plugin management
                var lblPlugin1 = form.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation,
                    Translation.PluginsOfferAdditionalFunctionalityWrittenByElderixITASPartners, 325);
                // The plugin pane holds five information labels and the Manage plugins button.
                var lblPlugin2 = form.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation1,
                    String.Format(Translation.B1UPHostThePluginStartupProcessSoThatMultipleAddOnsAre), 325);
                var lblPlugin3 = form.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation2,
                    Translation.NoLongerRequiredThisGivesBetterPerformanceAndFasterStartup, 325);
                var lblPlugin4 = form.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation3,
                    Translation.ToLearnMoreAboutPluginsUseTheButtonOnTheRightOrContactYourSAPPartner, 400);
                var lblPlugin5 = form.StaticTexts.AddToPane(Panelevel.Plugins, StaticText.PluginInformation4,
                    Translation.PleaseNoteThatElderixITASDoesNotProvideSupportForPluginFunctionality, 405);
                var btnPlugin = form.Buttons.AddToPane(Panelevel.Plugins, Button.ManagePlugins, Translation.ManagePlugins,
                    150);

                //Layout.

                //Panelevel 1.
                lblB1Up.Move(15, 30);
                // Move sets fixed coordinates, while PlaceBelow and PlaceRightTo position an item
                // against one created earlier. Each anchor is therefore positioned before the
                // items placed against it.
                rectBaseApp.PlaceBelow(lblB1Up, 2);
                cbunsttemp.Move(lblB1Up.Left + 5, lblB1Up.Top + 20);
                // This list sets the order in which PlaceItems lays out the first column's
                // checkboxes, which differs from their creation order above.
                form.PlaceItems(Panelevel.B1UsabilityPackage, false, 0, 2, cbunsttemp, cbusetools, cbusebeskpricteg,
                    cbuseinvefrom, cbusesupport, cbuseDensefakt, cbushorcutter, cbuscit, cbuseamu, cbria, cbSuperUsers);

                lblLokalisering.PlaceRightTo(lblB1Up);
                rectNew.PlaceBelow(lblLokalisering, 2);
                cbusevaluta.Move(lblLokalisering.Left + 5, lblLokalisering.Top + 20);
                // The second usability column starts at the heading placed to the right of the
                // first one.
                form.PlaceItems(Panelevel.B1UsabilityPackage, false, 0, 2, cbusevaluta, cbB1Search, cbusesquery, cbuseworkflow,
                    cbusesubscription, cbusematrix);

                lbludvikling.PlaceRightTo(lblLokalisering);
                rectLocalization.PlaceBelow(lbludvikling, 2);
                cbusevalidationsystem.Move(lbludvikling.Left + 5, lbludvikling.Top + 20);
                form.PlaceItems(Panelevel.B1UsabilityPackage, false, 0, 2, cbusevalidationsystem, cbMasterData);
                // The tip labels follow the last checkbox of the third column. The localization
                // group heading is then placed below that column's rectangle.
                lblUniFunk.PlaceBelow(cbMasterData, 5);


                lblUniFunkDel2.PlaceBelow(lblUniFunk);
                lblLokaleFunktioner.PlaceBelow(rectLocalization);
                rectSpecialModules.PlaceBelow(lblLokaleFunktioner, 2);
                lblNL1.Move(lblLokaleFunktioner.Left + 5, lblLokaleFunktioner.Top + 20);
                lblNL2.PlaceBelow(lblNL1);



                //Panelevel 2.
                //B1"prints productivity rows
                lblB1Print.Move(15, 30);
                // The productivity rows start at the same coordinates as the usability pane's
                // first heading.
                rectProductivity.PlaceBelow(lblB1Print, 2);
                cbB1p.Move(lblB1Print.Left + 5, lblB1Print.Top + 20);
                form.PlaceItems(3, false, 5, 2, cbB1p, btnB1pa, lblB1Pt, cbB1Man, btnB1ManActivateDemo, lblB1ManStatus, cbB1Budget, btnB1BudgetActivateDemo, lblB1BudgetStatus, cbB1MailChimp, btnB1MailChimpActivateDemo, lblB1MailChimpStatus, cbB1TimeTask, btnB1TimeTaskActivateDemo, lblB1TimeTaskStatus);
                // Each Assign license button is moved onto its row's Activate demo button. The two
                // share one spot, and SetStatusForComponent decides which stays in view.
                btnB1pl.Move(btnB1pa.Left, btnB1pa.Top);

                btnB1ManAssignLicense.Move(btnB1ManActivateDemo.Left, btnB1ManActivateDemo.Top);

                btnB1BudgetAssignLicense.Move(btnB1BudgetActivateDemo.Left, btnB1BudgetActivateDemo.Top);

                btnB1MailChimpAssignLicense.Move(btnB1MailChimpActivateDemo.Left, btnB1MailChimpActivateDemo.Top);

                btnB1TimeTaskAssignLicense.Move(btnB1TimeTaskActivateDemo.Left, btnB1TimeTaskActivateDemo.Top);

                //Panelevel 3.
                lblPlugin1.Move(15, 30);
                // The plugin labels stack downward, and the Manage plugins button is fixed to
                // their right.
                lblPlugin2.PlaceBelow(lblPlugin1, 5);
                lblPlugin3.PlaceBelow(lblPlugin2);
                lblPlugin4.PlaceBelow(lblPlugin3, 5);
                lblPlugin5.PlaceBelow(lblPlugin4, 5);
                btnPlugin.Move(430, 30);

                //Panelevel 4.
                lblInterval.Move(15, 30);
                // Options pane: the refresh interval sits beside its label. The update
                // notification users, the include/exclude choice and the super user picker follow
                // below.
                txtInterval.PlaceRightTo(lblInterval);
                lblUpdateUser.PlaceBelow(lblInterval);
                lblUsers.PlaceBelow(lblUpdateUser);
                form.PlaceItems(2, true, lblUsers, txtUsers);
                btnUsers.PlaceRightTo(txtUsers, 1);
                optIn.PlaceBelow(txtUsers);
                optEx.PlaceRightTo(optIn);

                lblUsersRightClick.PlaceBelow(lblUsers, 20);
                lblSuperUsers.PlaceBelow(lblUsersRightClick);
                txtSuperUsers.PlaceRightTo(lblSuperUsers);
                btnSuperUsersAdditional.PlaceRightTo(txtSuperUsers, 1);

                // The database information, read-mode, feedback and partner buttons form two rows
                // below the super user field.
                btnSynchronize.PlaceBelow(lblSuperUsers, 20);
                btnDataReaderMethod.PlaceRightTo(btnSynchronize);
                btnFeedbackSystem.PlaceBelow(btnSynchronize);
                btnPartnerInformation.PlaceRightTo(btnFeedbackSystem);


                //Management buttons
                btnHelp.Move(690, 25);
                // The management buttons form one column starting at the top right. Select All and
                // Select None continue that column but are only on the usability pane.
                btnWebsite.PlaceBelow(btnHelp, 5);
                btnEventLog.PlaceBelow(btnWebsite, 5);
                btnVersionHistory.PlaceBelow(btnEventLog, 5);
                btnCheckForUpdate.PlaceBelow(btnVersionHistory, 5);
                btnSelectAll.PlaceBelow(btnCheckForUpdate, 5);
                btnSelectNone.PlaceBelow(btnSelectAll, 5);


                //Linkings.
                lblInterval.LinkTo(txtInterval);
                // The browser-mode note is placed below the Select None button.
                lblRealityReads.PlaceBelow(btnSelectNone, 10);

                //Buttons for opening correct helppage
                form.Buttons.AddHelpButtonToPane(Panelevel.Options, EditText.RefreshInterval);
                // One help button per configurable option. Each call names the pane and the item
                // it belongs to.
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseFunctionButtons);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseItemPlacementTool);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMandatoryFields);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseDefaultData);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseAddAndEditMenus);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseQuickCreate);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseTemplateSystem);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseTabControl);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseToolbox);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMakeItemsReadOnly);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseRightClickMenuCreator);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseLetterMerge);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1Search);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseExchangeRates);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UsePldExtensions);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseRecurringInvoices);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1ValidationSystem);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseMasterDataManager);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1UsabilityPackage, Checkbox.UseB1Dashboard);

                form.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1Print);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1DocumentManager);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1Budget);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1MailChimp);
                form.Buttons.AddHelpButtonToPane(Panelevel.B1ProductivityPackage, Checkbox.UseB1TimeTask);


                // The dashboard users button is placed against the checkbox with a -15 offset, and
                // the checkbox is narrowed by 15, so the button sits in the freed right edge.
                // OpenForm adds the 15 back on HANA, where the button is moved off screen.
                btnBS.PlaceRightTo(Checkbox.UseB1Dashboard, -15);
                cbusematrix.Width = cbusematrix.Width - 15;
                lblSuperUsers.LinkTo(txtSuperUsers);

                form.AddSupportForHebrewLanguage();
                // Once saved, later opens take the GetFromXml path and skip this whole block.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Maps the active pane to a help topic id after the base handler has run. A pane outside
        /// the four leaves TopicId as it was after base.ShowHelp.
        /// </summary>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            base.ShowHelp(eventForm, e);

            switch (eventForm.PaneLevel)
            {
                case Panelevel.B1UsabilityPackage:
                    e.TopicId = "B1UsabilityPackageTabPage";
                    break;
                case Panelevel.B1ProductivityPackage:
                    e.TopicId = "B1ProductivityPackageTabPage";
                    break;
                case Panelevel.Plugins:
                    e.TopicId = "PluginsTabPage";
                    break;
                case Panelevel.Options:
                    e.TopicId = "OtherOptions";
                    break;
            }
        }

        #region Constants

        /// <summary>
        /// Button item UIDs that EventItem matches through IsItemPressed. Each must be unique among
        /// the form's items, including the checkbox, label and rectangle UIDs below.
        /// </summary>
        private struct Button
        {
            public const string B1MailChimpActivateDemo = "BOY_119";
            public const string B1MailChimpAssignLicense = "BOY_118";
            public const string Help = "BOY_99";
            public const string Website = "BOY_98";
            public const string EventLog = "BOY_97";
            public const string VersionHistory = "BOY_96";
            public const string SetDatabaseInformation = "BOY_95";
            public const string SelectAll = "BOY_94";
            public const string SelectNone = "BOY_93";
            public const string CheckForUpdate = "BOY_92";
            public const string B1PrintActivateDemo = "BOY_33";
            public const string B1PrintAssignLicense = "BOY_48";
            public const string B1DocumentManagerActivateDemo = "BOY_46";
            public const string B1DocumentManagerAssignLicense = "BOY_47";
            public const string B1BudgetActivateDemo = "BOY_50";
            public const string B1BudgetAssignLicense = "BOY_52";
            public const string SelectUsers = "BOY_103";
            public const string PartnerInformation = "BOY_107";
            public const string FeedbackSystem = "BOY_108";
            public const string ManagePlugins = "BOY_109";
            public const string B1TimeTaskActivateDemo = "BOY_122";
            public const string B1TimeTaskAssignLicense = "BOY_123";
            public const string SelectAdditionalSuperUsers = "BOY_B1";
            public const string DataReaderMethod = "BOY_B2";
            public const string B1DashboardUsers = "BOY_B3";
            
        }

        /// <summary>
        /// Checkbox UIDs, internal so the rest of the assembly can refer to them. Each belongs to
        /// one bound checkbox created in DesignForm.
        /// </summary>
        internal struct Checkbox
        {
            public const string UseFunctionButtons = "BOY_1";
            public const string UseMandatoryFields = "BOY_2";
            public const string UseItemPlacementTool = "BOY_3";
            public const string UseExchangeRates = "BOY_4";
            public const string UseDefaultData = "BOY_5";
            public const string UseToolbox = "BOY_6";
            public const string UseRecurringInvoices = "BOY_9";
            public const string UseLetterMerge = "BOY_11";
            public const string UseTemplateSystem = "BOY_12";
            public const string UsePldExtensions = "BOY_15";
            public const string UseQuickCreate = "BOY_16";
            public const string UseB1ValidationSystem = "BOY_21";
            public const string UseTabControl = "BOY_23";
            public const string UseAddAndEditMenus = "BOY_24";
            public const string UseB1Search = "BOY_25";
            public const string UseB1Print = "BOY_32";
            public const string UseB1DocumentManager = "BOY_45";
            public const string UseMasterDataManager = "BOY_43";
            public const string UseB1Budget = "BOY_49";
            public const string UseMakeItemsReadOnly = "BOY_54";
            public const string UseB1MailChimp = "BOY_115";
            public const string UseB1TimeTask = "BOY_120";
            public const string UseRightClickMenuCreator = "BOY_CK2";
            public const string UseB1Dashboard = "BOY_CK3";

        }

        /// <summary>
        /// Edit text UIDs. Users and AdditionalSuperUsers are also passed to SelectUsers as the
        /// targets to fill.
        /// </summary>
        internal struct EditText
        {
            public const string RefreshInterval = "BOY_19";
            public const string Users = "BOY_104";
            public const string AdditionalSuperUsers = "BOY_E1";
        }

        /// <summary>
        /// Folder UIDs are this prefix, "_" and a Panelevel number.
        /// </summary>
        private struct Folder
        {
            public const string Prefix = "BOY_14";
        }

        /// <summary>
        /// Pane numbers used for PaneLevel, AddToPane, folder UID suffixes and the help topic
        /// mapping. 1 and 2 are the panes opened by the two menu entries in EventMenu.
        /// </summary>
        internal struct Panelevel
        {
            public const int B1UsabilityPackage = 1;
            public const int B1ProductivityPackage = 2;
            public const int Plugins = 3;
            public const int Options = 4;
        }

        /// <summary>
        /// UIDs of the two option buttons bound to U_BOY_AUUS.
        /// </summary>
        private struct RadioButton
        {
            public const string UserInclude = "BOY_100";
            public const string UserExclude = "BOY_101";
        }

        /// <summary>
        /// Rectangle UIDs. The rectangles only frame groups and hold no data.
        /// </summary>
        private struct Rectangle
        {
            public const string QuickAndEasyCustomization = "BOY_34";
            public const string EnhancementModules = "BOY_35";
            public const string OnSiteDevelopment = "BOY_36";
            public const string LocalizationModules = "BOY_37";
            public const string ProductivityModules = "BOY_38";
        }

        /// <summary>
        /// Static text UIDs. The component status labels are written by SetStatusForComponent,
        /// cleared by ActivateDemo and hidden by AssignLicense.
        /// </summary>
        private struct StaticText
        {
            public const string B1MailChimpStatus = "BOY_116";
            public const string RefreshInterval = "BOY_18";
            public const string NoLocalModules1 = "BOY_22";
            public const string NoLocalModules2 = "BOY_41";
            public const string QuickAndEasyCustomization = "BOY_26";
            public const string EnhancementModules = "BOY_27";
            public const string OnSiteDevelopment = "BOY_28";
            public const string LocalizationModules = "BOY_29";
            public const string UniversalFunctionTip1 = "BOY_30";
            public const string UniversalFunctionTip2 = "BOY_40";
            public const string ProductivityModules = "BOY_31";
            public const string B1PrintStatus = "BOY_42";
            public const string B1DocumentManagerStatus = "BOY_44";
            public const string B1BudgetStatus = "BOY_51";
            public const string Users = "BOY_102";
            public const string EnabledAupdateNotifcation = "BOY_106";
            public const string PluginInformation = "BOY_110";
            public const string PluginInformation1 = "BOY_111";
            public const string PluginInformation2 = "BOY_112";
            public const string PluginInformation3 = "BOY_113";
            public const string PluginInformation4 = "BOY_114";
            public const string B1TimeTaskStatus = "BOY_121";
            public const string AdditionalSuperUsers = "BOY_S1";
            public const string SuperUsers = "BOY_S2";
            public const string NotInBrowserMode = "BOY_S4";
        }

        #endregion
    }
}
