/*
 * Plugs the dashboard into the host client through ModuleAdapter overrides: it declares the event
 * filter, permission tree, menus, user tables, fields and schedule UDO, then starts the dashboard
 * in PostStartup. Startup goes ahead only for relevant users with the cockpit disabled and a
 * reachable database. It then initializes the shell and starts a ten-minute timer that persists
 * the widget layout. Item and menu events on the main menu (form type "169"), form type "821" and
 * menu "1030" reposition, hide or show the dashboard area. Layout and user settings are also saved
 * when menus are removed, the language changes or the main menu closes. All of this goes through
 * one static B1ClientAreaController, so static helpers can reach it without a Module instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.UI;
using SBO.UI.Events;
using SBO.Enviroment;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using B1Dashboard.Model;
using B1Dashboard.View;
using B1Dashboard.Control;
using B1Dashboard.IXVONIX;
using B1Dashboard.View.Widgets.FlowWidget.Control;
using SBO.DI.Metadata;
using System.Threading.Tasks;
using System.Reflection;
using System.Threading;
using SBO.Feedback.Control;
using BoEventTypes = SAPbouiCOM.BoEventTypes;
using BoUTBTableType = SAPbobsCOM.BoUTBTableType;

namespace B1Dashboard {
    /// <summary>
    /// Menu unique IDs used both when the menus are added in SetupMenuItems and when MenuUID is
    /// matched in EventMenu, so each value must stay the same in both places.
    /// </summary>
    public class MenuItems {
        public const string DashboardHeader = "GARRINEX_DB";
        public const string DashboardEdit = "GARRINEX_DBEDIT";
        public const string DashboardScheduler = "GARRINEX_SCHEDULER";
    }

    public class Module : ModuleAdapter {
        /// <summary>
        /// Static so the static helpers (SaveDashboardLayout, SaveUserSettingsNow,
        /// ReloadDashboards, PlaceWorkArea) can use it; each Module constructor replaces it with a
        /// new controller.
        /// </summary>
        private static B1ClientAreaController _b1ClientAreaController;
        /// <summary>
        /// Created at most once, in PostStartup; as a Windows Forms timer its Tick runs on the UI
        /// thread.
        /// </summary>
        private System.Windows.Forms.Timer _saveDashTimer;

        public Module(AddonData addonData) : base(addonData) {
            _b1ClientAreaController = new B1ClientAreaController();
        }

        /// <summary>
        /// These pairs match what EventItem handles: resize and unload of the main menu "169", and
        /// load and unload of form type "821".
        /// </summary>
        public override AddonEventFilter SetupEventFilter() {
            EventFilter.Add(BoEventTypes.et_FORM_RESIZE, "169");
            EventFilter.Add(BoEventTypes.et_FORM_UNLOAD, "169");
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, "821");
            EventFilter.Add(BoEventTypes.et_FORM_UNLOAD, "821");

            return EventFilter;
        }

        public override PermissionTree SetupUserPermissionTree() {
            // The root entry groups four sub-entries; "GARRINEX_DBEDIT" equals
            // MenuItems.DashboardEdit, "GARRINEX_ADDWIDGET" is the dead-form ID below, and
            // "GARRINEX_SCHEDULE" is the UDO code registered in SetupUDO.
            return new PermissionTree(null, new PermissionEntry("GARRINEX_B1DASH", Translation.B1Dashboard, string.Empty, true, new[] {
                new PermissionEntry("GARRINEX_ADDWID", Translation.AddWidget, "GARRINEX_ADDWIDGET"),
                new PermissionEntry("GARRINEX_SETTINGS", Translation.Settings, "GARRINEX_SETTINGS"),
                new PermissionEntry("GARRINEX_DEDITOR", Translation.DashboardEditor, "GARRINEX_DBEDIT"),
                new PermissionEntry("GARRINEX_SCHEDULER", Translation.DashboardScheduler, "GARRINEX_SCHEDULE"),
            }));
        }

        public override void SetupMenuItems() {
            base.SetupMenuItems();

            // The header is created first so both items are added beneath it.
            var header = Addon.AddonData.AddonMenuItemHeader.AddMenuHeader(MenuItems.DashboardHeader, Translation.B1Dashboard);
            header.AddMenuItem(MenuItems.DashboardEdit, Translation.DashboardEditor);
            header.AddMenuItem(MenuItems.DashboardScheduler, Translation.DashboardScheduler);
        }

        public override void RemoveMenuItems() {
            base.RemoveMenuItems();

            // Saving is skipped when the GARRINEX_CONFIG table is absent.
            if (UserDefinedTables.ExistTable("GARRINEX_CONFIG")) {
                SaveDashboardLayout();
            }
        }

        public override void SetupUDO(ref bool metadataChanges) {
            var searchFields = new UserDefinedObjectsSearchFields {
                {"DocEntry", "Number"},
                {"U_BOY_NAME", "Name"}
            };
            // Search fields map DocEntry and U_BOY_NAME; the second is the BOY_NAME field added to
            // GARRINEX_SCHEDULES in SetupFields.
            UserDefinedObjects.AddDocumentUdo("GARRINEX_SCHEDULE", "B1 Dashboard: Schedule", "GARRINEX_SCHEDULES", false, false, true, false, false, searchFields, ref metadataChanges);
        }

        /// <summary>
        /// Persists the current widget layout under the current username, but only when the
        /// controller exists, its client area exists and IsLoaded is true; otherwise it does
        /// nothing. It is called from RemoveMenuItems and from each ten-minute timer tick.
        /// </summary>
        public static void SaveDashboardLayout() {
            if (_b1ClientAreaController != null && _b1ClientAreaController.B1ClientArea != null && _b1ClientAreaController.IsLoaded) {
                var model = _b1ClientAreaController.GetPersistModel();

                //Persist this change 
                var controller = new WidgetAreaViewController(Shared.Control.UsernameController.GetUsername());
                controller.Save(model);
            }
        }

        public override void SetupLanguage() {
            // Only acts once the dashboard is loaded; it re-places the work area from the main
            // menu's current visibility, left and width, then saves settings.
            if (_b1ClientAreaController != null && _b1ClientAreaController.IsLoaded) {
                var form = new MainMenuController().GetMainMenu();
                PlaceWorkArea(form.Visible, form.Left, form.Width);
                SaveUserSettingsNow();
            }
        }

        /// <summary>
        /// The add-widget action reads B1ClientArea.WidgetArea when the lambda runs, so the shell
        /// must be initialized by then.
        /// </summary>
        public override List<DeadFormAction> SetupDebugDeadFormActions() {
            return new List<DeadFormAction> {
                new DeadFormAction("GARRINEX_ADDWIDGET", form => new AddNewWidgetForm(_b1ClientAreaController.B1ClientArea.WidgetArea)),
                new DeadFormAction(MenuItems.DashboardEdit, form => new Shared.View.DashboardManagementForm())
            };
        }

        /// <summary>
        /// Save user settings
        /// </summary>
        public static void SaveUserSettingsNow() {
            // Reads the stored setting, overwrites only the two startup flags and writes it back,
            // so other fields keep their stored values. Exceptions go to the handler instead of
            // reaching callers such as SetupLanguage or the background task in EventItem.
            try {
                var controller = new UserSettingsController(Shared.Control.UsernameController.GetUsername());
                var setting = controller.GetUserSetting();

                //Widget area
                if (_b1ClientAreaController != null) {
                    // Without a controller the stored widget-area flag is left unchanged.
                    setting.ShowWidgetAreaOnStartup = _b1ClientAreaController.IsWidgetAreaVisible;
                }

                //Main menu
                var mainForm = SBO.UI.B1Form.GetFirstFormOfType("169");
                // A missing main menu form is saved as not shown.
                if (mainForm != null) {
                    setting.ShowMainMenuOnStartup = mainForm.Visible;
                } else {
                    setting.ShowMainMenuOnStartup = false;
                }

                controller.SaveUserSetting(setting);
            } catch (Exception ex) {
                UnhandledExceptionController.HandleException(ex);
            }
        }

        /// <summary>
        /// Delegates to the base first, then handles main-menu resize and close and form "821" load
        /// and close.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm) {
            base.EventItem(pVal, eventForm);
            switch (pVal.FormTypeEx) {
                case "169": {
                    // A resize makes the work area follow the main menu's current visibility, left
                    // and width.
                    if (pVal.IsFormResized(eventForm)) {
                        var form = new MainMenuController().GetMainMenu();
                        PlaceWorkArea(form.Visible, form.Left, form.Width);
                    } else if (pVal.IsFormClosed() && pVal.InnerEvent == false) {
                        // Runs on a Task so the event handler returns at once. The task polls
                        // every 10 ms until the main menu's Visible is false, so PlaceWorkArea
                        // then receives false for mainMenuVisible. Settings are saved afterwards,
                        // even when GetMainMenu returned null. Only events with InnerEvent false
                        // start this.
                        Task.Factory.StartNew(() => {
                            try {
                                var form = new MainMenuController().GetMainMenu();

                                if (form != null) {
                                    //Wait for the main menu to close, and all its resources to free up, 
                                    //then replace it with our changes
                                    while (form.Visible) {
                                        System.Threading.Thread.Sleep(10);
                                    }

                                    PlaceWorkArea(form.Visible, form.Left, form.Width);
                                }

                                SaveUserSettingsNow();
                            }
                            catch (Exception ex)
                            {
                                //Workaround for when system close - don't show message
                                if (!ex.Message.Contains("Form - Invalid Form")) Addon.ShowError(ex);
                            }
                        });
                    }

                    break;
                }
                case "821":
                {
                    // The dashboard area is hidden while a form of type "821" loads and shown
                    // again when it closes.
                    if (pVal.IsFormLoading())
                    {
                        _b1ClientAreaController?.HideDashboardArea();
                    }
                    else if (pVal.IsFormClosed())
                    {
                        _b1ClientAreaController?.ShowDashboardArea();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Thin forwarder to the static controller; callers supply the main menu geometry they want
        /// the work area laid out against.
        /// </summary>
        internal static void PlaceWorkArea(bool mainMenuVisible, int mainMenuLeft, int mainMenuWidth) {
            _b1ClientAreaController.PlaceWorkArea(mainMenuVisible, mainMenuLeft, mainMenuWidth);
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm) {
            base.EventMenu(pVal, eventForm);

            // Menu "1030" is handled twice: before the action the work area is placed as if the
            // main menu were hidden, and after it as if it were visible, both using the menu's
            // current left and width.
            switch (pVal.MenuUID) {
                case "1030": {
                    var mainForm = new MainMenuController().GetMainMenu();
                    if (pVal.BeforeAction) {
                        PlaceWorkArea(false, mainForm.Left, mainForm.Width);
                    } else {
                        PlaceWorkArea(true, mainForm.Left, mainForm.Width);
                    }

                    break;
                }
                case MenuItems.DashboardEdit:
                {
                    // Forms open only on the before-action pass and only if the database check
                    // passes; otherwise the check's own prompts are shown and nothing opens.
                    if (pVal.BeforeAction && CheckThatDbInformationHasBeenProvided()) {
                        new Shared.View.DashboardManagementForm();
                    }

                    break;
                }
                case MenuItems.DashboardScheduler: {
                    if (pVal.BeforeAction && CheckThatDbInformationHasBeenProvided()) {
                        new DashboardSchedulerForm();
                    }

                    break;
                }
            }
        }

        public override void PostStartup() {
            // Order matters: HANA connections return before anything is set up. Then come the
            // user-relevance check from config, the cockpit check and the database check. Only
            // then is the default dashboard added, the shell initialized and the default common
            // functions created.
            base.PostStartup();

            if (Addon.IsHanaConnection) {
                return;
            }

            var config = new ConfigurationController().GetConfig();

            //Check if this user has access to use the dashboard
            if (Shared.Control.UserController.IsRelevantForUser(UserInformation.CurrentUser.Username, config.Users, config.UserSetting)) {
                if (UserInformation.CurrentUser.HasCockpitEnabled) {
                    Notification.MessageBox(Translation.DashboardCanOnlyRunWhileSapSCockpitIsDisabledToolsCockpitEnableMyCockpit);
                } else {
                    if (CheckThatDbInformationHasBeenProvided()) {
                        //Add default dashboard on initial startup
                        new Shared.Control.DashboardDatabaseController().AddDefaultDashboardOnStartup();

                        _b1ClientAreaController.InitializeShell();

                        new DefaultCommonFunctionController().CreateDefaultCommonFunctionsIfNeededforUser();

                        // The null check keeps a second PostStartup call from creating another
                        // timer and doubling the saves.
                        if (_saveDashTimer == null) {
                            _saveDashTimer = new System.Windows.Forms.Timer {
                                Interval = (int) TimeSpan.FromMinutes(10).TotalMilliseconds
                            };
                            _saveDashTimer.Tick += SaveDashTimerTick;
                            _saveDashTimer.Start();
                        }
                    }
                }
            }
        }

        private void SaveDashTimerTick(object sender, EventArgs e) {
            SaveDashboardLayout();
        }

        /// <summary>
        /// Asks DatabaseInformationController whether the stored credentials connect. On failure it
        /// shows a prompt, opens the credentials form, tells the user to restart the add-on and
        /// returns false, so callers skip their work. The dashboard is not started in the same
        /// session after credentials are entered.
        /// </summary>
        private static bool CheckThatDbInformationHasBeenProvided() {
            var canConnect = DatabaseInformationController.CanConnect(DatabaseInformationController.GetDatabaseInformation());
            if (!canConnect.CanConnect) {
                Notification.MessageBox(Translation.B1DashboardPleaseProvideDatabaseCredentials);
                DatabaseInformationInternalForm.OpenForm();
                Notification.MessageBox(Translation.PleaseRestartTheAddonAfterProvidingTheDatabaseCredentials);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Five tables have no object; GARRINEX_SCHEDULES is a document table because SetupUDO
        /// registers the GARRINEX_SCHEDULE document UDO on it.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges) {
            base.SetupTables(ref metadataChanges);

            UserDefinedTables.Add("GARRINEX_CONFIG", "B1 Dashboard: Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("GARRINEX_DASHBOARD", "B1 Dashboard: View", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("GARRINEX_WIDGET", "B1 Dashboard: Widgets", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("GARRINEX_WIDGETDATA", "B1 Dashboard: Widget data", BoUTBTableType.bott_NoObject, ref metadataChanges);
            // Table names are limited to 19 characters (UserDefinedTables.CheckInput throws beyond that).
            UserDefinedTables.Add("GARRINEX_USERSET", "B1 Dashboard: User setting", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("GARRINEX_SCHEDULES", "B1 Dashboard: Schedules", BoUTBTableType.bott_Document, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges) {
            base.SetupFields(ref metadataChanges);

            // Shared length for the titles, identifiers, parent keys and subject fields below.
            const int name_length = 254;

            #region Config
            UserDefinedFields.AddText("GARRINEX_CONFIG", "BOY_USR", "Users", ref metadataChanges);
            // The default value is UserSetting.Global converted to its integer text. Because the
            // field is one character long, that value must stay between 0 and 9.
            UserDefinedFields.AddAlphaRegular("GARRINEX_CONFIG", "BOY_USRS", "User settings", 1, Convert.ToInt32(Shared.Model.UserSetting.Global).ToString(), true, ref metadataChanges);
            #endregion

            #region Dashboards
            UserDefinedFields.AddAlphaRegular("GARRINEX_DASHBOARD", "BOY_NAME", "Title", name_length, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("GARRINEX_DASHBOARD", "BOY_USERNAME", "Username", 25, ref metadataChanges);
            UserDefinedFields.AddNumeric("GARRINEX_DASHBOARD", "BOY_SORTORDER", "Sort Order", ref metadataChanges);
            UserDefinedFields.AddNumeric("GARRINEX_DASHBOARD", "BOY_REFRESH", "Refresh rate", 3, ref metadataChanges);
            #endregion

            #region Widgets
            UserDefinedFields.AddAlphaRegular("GARRINEX_WIDGET", "BOY_PARENT", "Parent", name_length, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("GARRINEX_WIDGET", "BOY_IDENTIFIER", "Identifier", name_length, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("GARRINEX_WIDGET", "BOY_WIDGIDENTIFIER", "Widget Identifier", name_length, ref metadataChanges);
            UserDefinedFields.AddNumeric("GARRINEX_WIDGET", "BOY_WIDGETTYPE", "Type", ref metadataChanges);
            #endregion

            #region Widget data
            // Each widget-data row has a key, a type number and a separate column for each value
            // kind: text, int, decimal, date and bool.
            UserDefinedFields.AddAlphaRegular("GARRINEX_WIDGETDATA", "BOY_PARENT", "Parent", name_length, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("GARRINEX_WIDGETDATA", "BOY_KEY", "Key", name_length, ref metadataChanges);
            UserDefinedFields.AddNumeric("GARRINEX_WIDGETDATA", "BOY_DATATYPE", "Type", ref metadataChanges);
            UserDefinedFields.AddText("GARRINEX_WIDGETDATA", "BOY_STRING", "String data", ref metadataChanges);
            UserDefinedFields.AddNumeric("GARRINEX_WIDGETDATA", "BOY_INT", "Int data", ref metadataChanges);
            UserDefinedFields.AddQuantity("GARRINEX_WIDGETDATA", "BOY_DECIMAL", "Decimal data", ref metadataChanges);
            UserDefinedFields.AddDate("GARRINEX_WIDGETDATA", "BOY_DATETIME", "Date data", ref metadataChanges);
            // Bool data is stored as one character, like the other one-character flags in this
            // method.
            UserDefinedFields.AddAlphaRegular("GARRINEX_WIDGETDATA", "BOY_BOOL", "Bool data", 1, ref metadataChanges);
            #endregion

            #region User setting
            UserDefinedFields.AddAlphaRegular("GARRINEX_USERSET", "BOY_USERNAME", "Username", 25, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("GARRINEX_USERSET", "BOY_SHOWDBONSTART", "Show W on start", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("GARRINEX_USERSET", "BOY_SHOWMAINMENU", "Show menu on start", 1, ref metadataChanges);
            #endregion

            #region Schedule
            UserDefinedFields.AddAlphaRegular("GARRINEX_SCHEDULES", "BOY_NAME", "Name", name_length, ref metadataChanges);
            UserDefinedFields.AddText("GARRINEX_SCHEDULES", "BOY_DASHBOARDS", "Dashboards", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("GARRINEX_SCHEDULES", "BOY_CONFID", "Conf id", 100, ref metadataChanges);
            UserDefinedFields.AddText("GARRINEX_SCHEDULES", "BOY_RECIPIENTS", "Recipients", ref metadataChanges);
            // New schedules default to "Y" in the Active field.
            UserDefinedFields.AddAlphaRegular("GARRINEX_SCHEDULES", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("GARRINEX_SCHEDULES", "BOY_ACTION", "Action", 2, ref metadataChanges);
            UserDefinedFields.AddNumeric("GARRINEX_SCHEDULES", "BOY_TYPE", "Type", 2, ref metadataChanges);
            UserDefinedFields.AddText("GARRINEX_SCHEDULES", "BOY_FOLDER", "Folder", ref metadataChanges);
            UserDefinedFields.AddText("GARRINEX_SCHEDULES", "BOY_BODY", "Body", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("GARRINEX_SCHEDULES", "BOY_SUBJECT", "Subject", name_length, ref metadataChanges);
            #endregion
        }

        /// <summary>
        /// Uses the static controller directly, so a Module must have been constructed first.
        /// </summary>
        public static void ReloadDashboards() {
            _b1ClientAreaController.Reload();
        }

        /// <summary>
        /// The base handles shutdown first, then the dashboard area is hidden.
        /// </summary>
        public override void EventShutdown(bool fullShutdown) {
            base.EventShutdown(fullShutdown);
            _b1ClientAreaController.HideDashboardArea();
        }

        public override FeedbackModule ReportFeedback() {
            // Feedback is built entirely by the module's own FeedbackController.
            var controller = new B1Dashboard.Control.FeedbackController();
            return controller.GetFeedback();
        }
    }
}
