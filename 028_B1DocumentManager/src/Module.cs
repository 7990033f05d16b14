/*
 * Module plugs the document manager into the addon host by overriding the ModuleAdapter setup
 * hooks. These hooks declare the user-defined tables and fields, the permission tree, the event
 * filter and the menu entries. Form ids such as BOY_95_SEARCH appear in both the permission tree
 * and the event filter, so a form added in one place usually needs matching entries in the other.
 * At runtime, right-clicks add and remove attach/search entries on forms that FormDataController
 * accepts, and a failed license check takes the menus away again. ReportFeedback reports usage
 * figures from caches that are already loaded, and the static HandleNotification turns
 * notification events into status bar messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.Control.Caches;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using static Elderix.Utilities.EventHelper;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;

namespace B1DocumentManager{
    
    /// <summary>
    /// Represents this module of the addon. All project specific objects are accessed
    /// over this class.
    /// </summary>
    public class Module : ModuleAdapter {

        /// <summary>
        /// The key for the feedback observer
        /// </summary>
        public const string ProductIdentifier = "BOY_95_B1DM";

        /// <summary>
        /// Initializes a new instance of the <see cref="Module"/> class.
        /// </summary>
        /// <param name="addonData">The addon data.</param>
        public Module(AddonData addonData)
            : base(addonData) {
                // Sets the help file for this module to B1DM.chm, once the base constructor has
                // taken the addon data.
                OverwrittenHelpFileName = "B1DM.chm";
        }

        #region Overrides of ModuleAdapter

        /// <summary>
        /// Gets the information about the usage of anonymous data.
        /// </summary>
        /// <returns>
        /// A <see cref="FeedbackModule" /> object.
        /// </returns>
        public override FeedbackModule ReportFeedback() {
            // The feedback module is keyed by ProductIdentifier, the same key that heads the
            // permission tree built below.
            var module = new FeedbackModule(ProductIdentifier, "B1 Document Manager");

            // Each block reads its cache only when IsCached is true, so building feedback never
            // loads data. A cache that is not loaded adds no entries, and if none are loaded an
            // empty module is returned.
            if (FolderConfigurationController.IsCached){
                var config = FolderConfigurationController.GetConfiguration();
                module.AddEntry(new ModuleEntry("BP Use", config.BpActive));
                module.AddEntry(new ModuleEntry("Item Use", config.ItemsActive));
                // Keyword entries report how many items are in the list returned for each root
                // type, tagged with Operation.Count instead of a flag value.
                module.AddEntry(new ModuleEntry("BP Keywords",
                                                KeywordController.GetKeywords(RootType.BusinessPartner, true).
                                                    Count, Operation.Count));
                module.AddEntry(new ModuleEntry("Item Keywords",
                                                KeywordController.GetKeywords(RootType.Items, true).Count,
                                                Operation.Count));
            }
            
            // The category list is fetched once and counted twice by type. For example, three
            // business partner categories and two item categories give the entries 3 and 2;
            // categories of any other type are counted in neither.
            if (CategoryController.IsCached){
                var categorys = CategoryController.GetAllCategorysAsList();
                module.AddEntry(
                    new ModuleEntry("BP Categories", categorys.Where(c => c.Type == RootType.BusinessPartner).Count(),
                                    Operation.Count));
                module.AddEntry(new ModuleEntry("Item Categories",
                                                categorys.Where(c => c.Type == RootType.Items).Count(), Operation.Count));
            }


            // The five default-configuration flags are reported as they stand in the cached
            // configuration.
            if (DefaultConfigurationController.IsCached) {
                var config = DefaultConfigurationController.GetDefaultConfig();
                module.AddEntry(new ModuleEntry("Attach Create As Copy", config.AttachCreateAsCopy));
                module.AddEntry(new ModuleEntry("Search In Files", config.SearchInFiles));
                module.AddEntry(new ModuleEntry("Search In Documents", config.SearchInDocuments));
                module.AddEntry(new ModuleEntry("Include Closed And Frozen Data", config.IncludeClosedAndFrozenData));
                module.AddEntry(new ModuleEntry("Current User Data Only", config.CurrentUseDataOnly));
            }

            return module;
        }

        /// <summary>
        ///     Sets up the user permission tree.
        /// </summary>
        /// <returns></returns>
        public override PermissionTree SetupUserPermissionTree() {
            // The root entry is keyed by ProductIdentifier and has no form id, and each child
            // names the form id or ids it guards. The search permission covers three forms through
            // a list. These ids must match the forms in the event filter and the menu handlers, or
            // a permission will not govern the form it is meant to.
            return new PermissionTree
                       (null,
                        new PermissionEntry(ProductIdentifier, Translation.B1DocumentManager, string.Empty, true,
                                            new PermissionEntry("BOY_95_ATT", Translation.AttachDocument,
                                                                "BOY_ATTACH", true),
                                            new PermissionEntry("BOY_95_ATT_T", Translation.TemplateAdministration,
                                                                "BOY_TEMPL", true), 

            new PermissionEntry("BOY_95_DCONF", Translation.DefaultsConfiguration, "BOY_95_DEFAULT", true),
            new PermissionEntry("BOY_95_KEY", Translation.AdministerKeywords, "BOY_95_KEYS",true),
            new PermissionEntry("BOY_95_CC", Translation.AdministerCategories, "BOY_95_CCF", true), 
            new PermissionEntry("BOY_95_CONF", Translation.AdministerFolders, "BOY_95_CONFIG", true),
            new PermissionEntry("BOY_95_S", Translation.SearchDocuments,
                                                                new List<string> {"BOY_95_SEARCH",
                                                                    "BOY_95_KWF",
                                                                    "BOY_95_SISFF"}, true)));
        }

        /// <summary>
        ///     Sets up the event filter.
        /// </summary>
        /// <returns></returns>
        public override AddonEventFilter SetupEventFilter() {
            // Menu clicks are registered without a form filter, so they arrive from every form,
            // which lets the addon's menu ids respond wherever they are clicked.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);
            // For combo select, only the five listed forms pass the filter and the events of every
            // other form are dropped. A form that needs a new event type must be added to that
            // type's list here.
            EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new B1EventFilterForm("BOY_95_KEYS"), new B1EventFilterForm("BOY_TEMPL"),
                            new B1EventFilterForm("BOY_ATTACH"), new B1EventFilterForm("BOY_95_SEARCH"), new B1EventFilterForm("BOY_95_CCF"));
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new B1EventFilterForm("BOY_95_CONFIG"), new B1EventFilterForm("BOY_95_KEYS"),
                            new B1EventFilterForm("BOY_95_SEARCH"), new B1EventFilterForm("BOY_95_KWF"), new B1EventFilterForm("BOY_TEMPL"),
                            new B1EventFilterForm("BOY_ATTACH"), new B1EventFilterForm("BOY_95_SISFF"), new B1EventFilterForm("BOY_95_DEFAULT"),
                            new B1EventFilterForm("BOY_95_CCF"));
            // Right clicks are unfiltered because EventRightClick has to see the host's own
            // business forms, not only the addon's.
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK);
            EventFilter.Add(B1EventTypes.et_CLICK, new B1EventFilterForm("BOY_95_SEARCH"), new B1EventFilterForm("BOY_95_KEYS"),
                            new B1EventFilterForm("BOY_TEMPL"), new B1EventFilterForm("BOY_95_CCF"));
            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST, new B1EventFilterForm("BOY_95_SEARCH"), new B1EventFilterForm("BOY_95_KWF"),
                            new B1EventFilterForm("BOY_ATTACH"));
            EventFilter.Add(B1EventTypes.et_GOT_FOCUS, new B1EventFilterForm("BOY_95_SEARCH"), new B1EventFilterForm("BOY_95_KWF"),
                            new B1EventFilterForm("BOY_ATTACH"));
            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED, new B1EventFilterForm("BOY_95_SEARCH"));
            EventFilter.Add(B1EventTypes.et_VALIDATE, new B1EventFilterForm("BOY_ATTACH"), new B1EventFilterForm("BOY_95_SEARCH"),
                            new B1EventFilterForm("BOY_95_CCF"));
            return EventFilter;
        }

        /// <summary>
        /// Sets up the tables.
        /// </summary>
        /// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
        public override void SetupTables(ref bool metadataChanges) {
            // The base tables are set up first. metadataChanges is passed by reference through
            // every call, so any single addition that changes the database can set it for the
            // caller.
            base.SetupTables(ref metadataChanges);

            // All six tables are of the no-object type. Their names are the ids that the field
            // definitions below refer to.
            UserDefinedTables.Add("BOY_95_CONFIG", "B1DM: Folder Config", BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_95_KEYS", "B1DM: Keyword Config", BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_95_TEMPL", "B1DM:Template Config", BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_95_SEARCHBO", "B1DM: Searchable objects", BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_95_DEFAULTS", "B1DM: Defaults", BoUTBTableType.bott_NoObject, ref metadataChanges, true);
            UserDefinedTables.Add("BOY_95_CATC", "B1DM: Cate. Config", BoUTBTableType.bott_NoObject, ref metadataChanges, true);
        }

        /// <summary>
        /// Sets up the fields.
        /// </summary>
        /// <param name="metadataChanges">if set to <c>true</c> [metadata changes].</param>
        public override void SetupFields(ref bool metadataChanges) {
            // Every field names a table added in SetupTables, so those tables have to exist when
            // this runs.
            base.SetupFields(ref metadataChanges);

            // The folder configuration holds a one-character active flag and a text root folder
            // for business partners and again for items. The flags are the values ReportFeedback
            // shows as BP Use and Item Use.
            UserDefinedFields.AddAlphaRegular("BOY_95_CONFIG","BOY_BP_ACT","BP Active",1,  ref metadataChanges);
            UserDefinedFields.AddText("BOY_95_CONFIG", "BOY_BP_ROOT", "BP root folder",ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_CONFIG", "BOY_ITM_ACT", "Items Active", 1,   ref metadataChanges);
            UserDefinedFields.AddText("BOY_95_CONFIG", "BOY_ITM_ROOT", "Items root folder", ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_95_CATC", "BOY_DESC", "Description",50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_CATC", "BOY_FNAME", "Folder Name", 100,ref metadataChanges);
            // The category type is numeric with size 1. It is the value that ReportFeedback's
            // category counts split on.
            UserDefinedFields.AddNumeric("BOY_95_CATC", "BOY_TYPE", "Type",1, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_95_KEYS", "BOY_KEYWORD", "Keyword",5, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_KEYS", "BOY_ROOT", "Root type", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_KEYS", "BOY_DEF_VAL", "Default value",254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_KEYS", "BOY_DESC", "Description",100, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_95_KEYS", "BOY_KEYTYPE", "KeywordType", 11, ref metadataChanges);
            UserDefinedFields.AddText("BOY_95_KEYS", "BOY_V_VAL", "Valid values", ref metadataChanges);
            // Unlike the fields above, Favorite has an explicit default of N and an extra false
            // argument.
            UserDefinedFields.AddAlphaRegular("BOY_95_KEYS", "BOY_FAV", "Favorite",1,"N",false, ref metadataChanges);


            UserDefinedFields.AddAlphaRegular("BOY_95_TEMPL", "BOY_DEF", "Default",1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_TEMPL", "BOY_NAME", "Template name", 100,ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_TEMPL", "BOY_PATH", "File path",254, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_95_TEMPL", "BOY_ROOT", "Root type", 11, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_95_SEARCHBO", "BOY_OBJTYPE", "ObjectType", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_SEARCHBO", "BOY_USER", "User", 25, ref metadataChanges);

            // Every defaults field has an explicit default value and a true flag. The copy and
            // search switches start at Y, while the closed-data and current-user switches start at
            // N.
            UserDefinedFields.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_CAC", "Attach Create as Copy", 1,"Y",true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_SID", "Search in Documents", 1, "Y",true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_SIF", "Search in Files", 1, "Y",true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_DCBP", "Def. Business Partner", 50, "-999B",true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_DCI", "Def. Items", 50, "-999I",true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_ICAFD", "Include closed data", 1, "N",true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_95_DEFAULTS", "BOY_CUDO", "Current userdata only", 1, "N",true, ref metadataChanges);
        }

        /// <summary>
        /// Sets up the menu items.
        /// </summary>
        public override void SetupMenuItems() {
            // itemHeader starts at the addon's header. When ModuleLicenseCheck is true, a module
            // submenu BOY_95_00 is created and the five items go beneath it; otherwise they sit
            // directly under the addon header.
            base.SetupMenuItems();
            B1MenuItem itemHeader = AddonData.AddonMenuItemHeader;
            if (ModuleLicenseCheck) {
                itemHeader = itemHeader.AddMenuHeader("BOY_95_00", B1DocumentManager.LRF.Translation.B1DocumentManager);
            }
            itemHeader.AddMenuItem("BOY_95_09", Translation.DefaultsConfiguration);
            itemHeader.AddMenuItem("BOY_95_01", Translation.AdministerFolders);
            itemHeader.AddMenuItem("BOY_95_10", Translation.AdministerCategories);
            itemHeader.AddMenuItem("BOY_95_02", Translation.AdministerKeywords);
            itemHeader.AddMenuItem("BOY_95_08", Translation.AdministerTemplates);
        }

        /// <summary>
        /// Removes the menu items.
        /// </summary>
        public override void RemoveMenuItems() {
            // This mirrors SetupMenuItems: the same five ids are removed, and BOY_95_00 is removed
            // only under the same ModuleLicenseCheck condition that created it.
            base.RemoveMenuItems();
            if (ModuleLicenseCheck) {
                B1MenuItem.RemoveMenuItem("BOY_95_00");
            }
            B1MenuItem.RemoveMenuItem("BOY_95_09");
            B1MenuItem.RemoveMenuItem("BOY_95_01");
            B1MenuItem.RemoveMenuItem("BOY_95_02");
            B1MenuItem.RemoveMenuItem("BOY_95_08");
            B1MenuItem.RemoveMenuItem("BOY_95_10");
        }

        /// <summary>
        /// Events the right click.
        /// </summary>
        /// <param name="pVal">The p val.</param>
        /// <param name="eventForm">The event form.</param>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm) {
            base.EventRightClick(pVal, eventForm);
            // Only forms that FormDataController accepts get the extra entries; right-clicks
            // elsewhere are passed to the base and nothing more.
            if (FormDataController.IsFormThatCanBeSearchedAndAttachedOn(eventForm)) {
                // In the before-event, the attach and search items are added to the Data section
                // of the top menu with icons from the addon resource folder. In the after-event
                // they are removed again, so each right-click on such a form adds them anew.
                if (pVal.BeforeAction) {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_95_05", Translation.AttachDocument, AddonData.GetAddonResourceFolder() + "\\attach_documents.bmp");
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_95_03", Translation.SearchDocuments, AddonData.GetAddonResourceFolder() + "\\search_documents.bmp");
                }
                else {
                    B1MenuItem.RemoveMenuItem("BOY_95_05");
                    B1MenuItem.RemoveMenuItem("BOY_95_03");
                }
            }
        }

        /// <summary>
        /// Called after the license for this module was checked.
        /// </summary>
        /// <param name="licenseStatus">The license status.</param>
        public override void PostLicenseCheck(Status licenseStatus) {
            base.PostLicenseCheck(licenseStatus);

            // Any status other than Licensed calls RemoveMenuItems, which also runs the base
            // removal, so an unlicensed module leaves no menu entries.
            if (licenseStatus != Status.Licensed) {
                RemoveMenuItems();
            }
        }

        /// <summary>
        /// Handles notifications
        /// </summary>
        public static void HandleNotification(object sender, NotifyEventArgs args){
            // The handler is static so it can be subscribed without a Module instance. Four
            // notification types each map to one status bar call. Any other value throws
            // ArgumentOutOfRangeException, so a new NotificationType member needs its own case
            // here.
            switch (args.Type){
                case NotificationType.Error:
                    Notification.StatusbarError(args.Message);
                    break;
                case NotificationType.Warning:
                    Notification.StatusbarWarning(args.Message);
                    break;
                case NotificationType.Success:
                    Notification.StatusbarSuccess(args.Message);
                    break;
                case NotificationType.Clear:
                    Notification.StatusbarClear();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        #endregion
    }
}
