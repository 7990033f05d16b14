/*
 * Provides the addon module that lets users add their own entries to the menu structure and
 * retitle existing ones. During setup it registers which events reach the addon, creates two user
 * tables with their fields, adds a configuration menu entry and builds the configured menus. At
 * runtime every menu click is checked before the platform handles it: if the clicked UID belongs
 * to an added menu for the current user and has a function set, that universal function runs, and
 * any failure is reported in a message box. Feedback reporting reads the added and edited menu
 * counts and two static import and export counters.
 */
namespace AddAndEditMenus
{
    using System.Linq;
    using AddAndEditMenus.LRF;
    using SBO.QuariFen;
    using SBO.QuariFen.LRF;
    using SBO.Feedback.Control;
    using SBO.Feedback.Model;
    using SBO.UI.Events;

    /// <summary>
    /// AddAndEditMenus
    /// <para>
    /// Addon that allows the user to add new records to the menu-structure and to edit exsisting ones
    /// </para>
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Points help requests from this module at the shared help file instead of a
        /// module-specific one.
        /// </summary>
        public Module(AddonData addonData) : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";            
        }

        public override void EventMenu(B1MenuEvent pVal, SBO.UI.B1Form eventForm)
        {
            // The base handler runs first, so adapter-level menu handling is done before the
            // universal function check.
            base.EventMenu(pVal, eventForm);

            // Menu events arrive once before and once after the action; handling only the before
            // pass runs each configured function once per click.
            if (pVal.BeforeAction)  
            {
                ExecuteUniversalFunction(pVal, eventForm);
            }
        }

        public override SBO.Feedback.Control.FeedbackModule ReportFeedback()
        {
            FeedbackModule module = new FeedbackModule("BOY_60", "Add and edit menues");

            // Both counts are read from the controllers at report time: added menus from their
            // internal list, edited menus from the collection's Count.
            module.AddEntry(new ModuleEntry("New Menus count", Control.AddMenuController.GetAddMenus().GetInternalList().Count(), Operation.SummationLifetime));
            module.AddEntry(new ModuleEntry("Edit Menus count", Control.EditMenuController.GetEditMenus().Count, Operation.SummationLifetime));
            // These counters are static fields of the nested Feedback struct, so they are whatever
            // value they hold when the report is built.
            module.AddEntry(new ModuleEntry("Imports", Feedback.NumberOfImport, Operation.SummationLifetime));
            module.AddEntry(new ModuleEntry("Exports", Feedback.NumberOfExports, Operation.SummationLifetime));

            return module;
        }

        public override PermissionTree SetupUserPermissionTree()
        {                        
            // The root entry passes an empty string, while its child configuration entry passes
            // "BOY_60_AEM", the same id the event filters use for the configuration form.
            PermissionTree permissionTree = new PermissionTree(
                null,
                new PermissionEntry(
                    "BOY_B1UP_AEM",
                    Translation.AddAndEditMenus,
                    string.Empty,
                    true,
                    new PermissionEntry(
                        "BOY_B1UP_AEM_CONFIG",
                        SboTranslation.Configuration,
                        "BOY_60_AEM",
                        true)));
        
            return permissionTree;
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are registered without a form filter because added menus can have any
            // UID and must reach EventMenu from anywhere.
            EventFilter.Add(SBO.UI.B1EventTypes.et_MENU_CLICK);

            // All other event types are limited to the configuration form and the menu picker
            // form; right-click also passes form type "169".
            EventFilter.Add(SBO.UI.B1EventTypes.et_ITEM_PRESSED, new B1EventFilterForm("BOY_60_AEM"),
                                                                 new B1EventFilterForm("BOY_60_CMI"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_LOST_FOCUS, new B1EventFilterForm("BOY_60_AEM"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_KEY_DOWN, new B1EventFilterForm("BOY_60_AEM"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_CLICK, new B1EventFilterForm("BOY_60_AEM"),
                                                          new B1EventFilterForm("BOY_60_CMI"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_DOUBLE_CLICK, new B1EventFilterForm("BOY_60_AEM"),
                                                                 new B1EventFilterForm("BOY_60_CMI"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_CHOOSE_FROM_LIST, new B1EventFilterForm("BOY_60_AEM"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_MATRIX_LINK_PRESSED, new B1EventFilterForm("BOY_60_AEM"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_VALIDATE, new B1EventFilterForm("BOY_60_AEM"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_RIGHT_CLICK, new B1EventFilterForm("169"),
                                                                new B1EventFilterForm("BOY_60_AEM"));

            EventFilter.Add(SBO.UI.B1EventTypes.et_FORM_RESIZE, new B1EventFilterForm("BOY_60_AEM"));

            return EventFilter;
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // Both tables are registered with no object type; each Add call may set
            // metadataChanges through the ref argument.
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_60_ANM", "Add New Menus Table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_60_EEM", "Edit Existing Menus Table", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges, true);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Active defaults to "Y", and Usersettings defaults to the AllUsers enum value as
            // text, which must fit the field length of 1.
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_AC", "Active", 1, "Y", true, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_MU", "Menu Uid", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_T", "Title", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_PMU", "Parent Menu Uid", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddNumeric("BOY_60_ANM", "BOY_60_P", "Position", ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddText("BOY_60_ANM", "BOY_60_U", "Users", ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_US", "Usersettings", 1, ((int)Shared.Model.UserSetting.AllUsers).ToString(), true, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_F", "Function", 50, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_IP", "ImagePath", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_ANM", "BOY_60_CAT", "Category", 50, ref metadataChanges);

            // The edit table stores the menu UID with its original and replacement title, so a
            // title change can be matched to a menu and its old text is kept.
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_EEM", "BOY_60_MU2", "Menu Uid", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_EEM", "BOY_60_OT", "Original Title", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_EEM", "BOY_60_NT", "New Title", 254, ref metadataChanges);
            SBO.DI.Metadata.UserDefinedFields.AddAlphaRegular("BOY_60_EEM", "BOY_60_CAT", "Category", 50, ref metadataChanges);
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // In browser access the configuration menu entry is not added.
            if (!Addon.IsBrowserAccess())
            {
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_60_AAEM", Translation.AddAndEditMenus);                
            }
        }

        public override void SetupData()
        {
            base.SetupData();

            // New menus are created first, so the title pass that follows runs after the added
            // entries are in the menu structure.
            Control.MenuItemController.CreateNewMenus(true);
            Control.MenuItemController.SetNewMenuTitles();
        }


        /// <summary>
        /// Executes a universal function
        /// </summary>
        private void ExecuteUniversalFunction(B1MenuEvent pVal, SBO.UI.B1Form eventForm)
        {
            // Looks up an added menu by the clicked UID and the current user name; null means the
            // click was not on an added menu visible to this user.
            Model.AddMenu addMenu = Control.AddMenuController.GetAddMenus().IsPartOfCollection(pVal.MenuUID, SBO.Enviroment.UserInformation.CurrentUser.Username);

            // Make sure function exists
            if (addMenu == null || addMenu.Function == string.Empty)
            {
                // Without a matching menu or a function name there is nothing to run, so the click
                // is left for normal handling.
                return;
            }

            try
            {
                // Errors are caught here so that a misconfigured function produces a message and
                // the menu event still completes.
                UniversalFunctions.Module.ActivateUniversalFunction(AddonData, pVal, eventForm, addMenu.Function);
            }
            catch (System.Exception e)
            {                
                // The format receives the function name, the menu UID and a line break, and the
                // exception message is appended in parentheses.
                SBO.UI.Notification.MessageBox(string.Format(Translation.ErrorExecutingUniversalFunctionFromAddAndEditMenuWithMenuUidPleaseCheckYourConfiguration, addMenu.Function, addMenu.MenuUid, System.Environment.NewLine) + " (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Static counters shared by the whole process, starting at zero.
        /// </summary>
        internal struct Feedback
        {
            internal static int NumberOfExports = 0;
            internal static int NumberOfImport = 0;
        }
    }
}
