/*
 * Registers the right-click menu creator module with the add-on framework. It sets up a permission
 * entry with a nested configuration permission, an event filter limited to menu clicks and right
 * clicks, and a main-menu entry for the editor. It also creates a header/line pair of user tables
 * with their fields and a document object linking them. Each Setup override calls its base first
 * and then adds its own items. A click on the configuration entry opens the editor form, and
 * ReportFeedback counts stored configurations and their menus by nesting level.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using RightClickMenuCreator.Control;
using RightClickMenuCreator.LRF;
using RightClickMenuCreator.View;
using SBO.QuariFen;
using Metadata = SBO.DI.Metadata;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace RightClickMenuCreator
{
    public class Module : ModuleAdapter
    {
        public Module(AddonData addonData)
            : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        #region SetUpMethods

        public override PermissionTree SetupUserPermissionTree()
        {
            // The root has no parent; the configuration permission is nested as a child of the
            // module's own entry, one level below it in the tree.
            return new PermissionTree(null, new[]
                                                {
                                                    new PermissionEntry("BOY_B1UP_RCMC", Translation.RightClickMenuCreator, string.Empty, true,
                                                                        new [] {new PermissionEntry("BOY_B1UP_RCMC_C", SboTranslation.Configuration, "BOY_41_Config")}),
                                                });
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Only these two types are added to the inherited filter; AllSystemForms builds menus
            // from right clicks and runs them from menu clicks, so both are needed.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK);

            return EventFilter;
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // In browser access the configuration entry is not added, so the editor cannot be
            // opened from this menu there.
            if (!Addon.IsBrowserAccess())
                AddonData.AddonMenuItemHeader.AddMenuItem("BOY_I7_RCMCCONFIG", Translation.RightClickMenuCreator);
        }

        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // The header table is created as a document and the line table as document lines, and
            // AddDocumentUdo below binds them as parent and child.
            Metadata.UserDefinedTables.Add("BOY_I7_RCMCHEAD", "Right click menu creator", SAPbobsCOM.BoUTBTableType.bott_Document, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_I7_RCMCLINE", "Right click menu creator-line", SAPbobsCOM.BoUTBTableType.bott_DocumentLines, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // Header fields; the single-character flags default to "0" for IncludeUsers and "Y"
            // for Active when no value is written.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCHEAD", "BOY_FORMTYPE", "FormType", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCHEAD", "BOY_DESC", "Description", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCHEAD", "BOY_CAT", "Category", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCHEAD", "BOY_USERS", "Users", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCHEAD", "BOY_IEUSERS", "IncludeUsers", 1, 0.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCHEAD", "BOY_ACTIVE", "Active", 1, "Y", true, ref metadataChanges);

            // Line fields describe one menu entry each. BOY_FUNCTOEXE defaults to "037", which has
            // no case in AllSystemForms.PerformFunction, so a line left at that default runs
            // nothing when clicked.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_GUID", "Guid", 50, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_CAPTION", "Caption", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_ICON", "Icon", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_ADD", "Add mode", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_OK", "Ok mode", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_FIND", "Find mode", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_FUNCTIONTYPE", "Function type", 1, 1.ToString(), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_FUNCTOEXE", "Function to execute", 50, "037", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_USERS", "Users", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_IEUSERS", "IncludeUsers", 1, 0.ToString(CultureInfo.InvariantCulture), true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_RESULT", "Condition result", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_SQL", "Statement", 254, ref metadataChanges);
            // Parent has the same 50-character length as Guid; Position is the only numeric field.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_PARENT", "Parent", 50, ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_I7_RCMCLINE", "BOY_POS", "Position", ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_ACTIVEMENU", "Active", 1, "Y", true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_I7_RCMCLINE", "BOY_UNIFUNC", "Universal Function", 50, ref metadataChanges);
        }

        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // Columns offered when searching the object: document number, form type and
            // description.
            var headerFindFields = new UserDefinedObjectsSearchFields
                                 {
                                     {"DocNum", "Number"},
                                     {"U_BOY_FORMTYPE", "Form Type"},
                                     {"U_BOY_DESC", "Description"},
                                 };
                       
            // Registers the line table as the object's child, paired with a second name the same
            // way the header is paired with ABOY_I7_RCMCHEAD in the call below.
            var linesFindFields = new UserDefinedObjectsLines
                                  {
                                      {"BOY_I7_RCMCLINE", "ABOY_I7_RCMCLINE"},
                                  };

            // The boolean switches are passed by position; the header table serves as both the
            // object code and its main table.
            Metadata.UserDefinedObjects.AddDocumentUdo("BOY_I7_RCMCHEAD", "Right click Menu Creator", "BOY_I7_RCMCHEAD", false, false, true, false, false
                , headerFindFields, "ABOY_I7_RCMCHEAD", linesFindFields, ref metadataChanges);
        }

        #endregion

        #region Events

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_I7_RCMCCONFIG":
                    // Menu events arrive with BeforeAction true and then false, so opening only on
                    // the false pass gives one editor per click. The instance is not stored, so
                    // the form handles its own lifetime.
                    if (!pVal.BeforeAction)
                        new RightClickMenuCreatorForm(null);
                    break;
            }
        }
        #endregion

        #region Feedback

        public override FeedbackModule ReportFeedback()
        {
            var feedback = new FeedbackModule("BOY_I7_RCMC", "Right Click Menu Creator");

            var configurations = ConfigurationController.GetConfigurations();
            // allMenus flattens the menu lines of every configuration, and GetLevel is given this
            // whole list; level 0 is counted as level 1 in the entry names.
            var allMenus = ConfigurationController.GetConfigurations().SelectMany(x => x.Menues).ToList();
            feedback.AddEntry(new ModuleEntry("Number of configurations",configurations.Count,Operation.Ignore));
            feedback.AddEntry(new ModuleEntry("NumberOfMenus", allMenus.Count, Operation.Ignore));
            // Only levels 0 to 2 are reported, so deeper menus count toward NumberOfMenus but
            // toward no level entry. For example, five menus at levels 0, 0, 1, 2, 3 report 5, 2,
            // 1 and 1.
            feedback.AddEntry(new ModuleEntry("NumberOfMenusOnLevel1", allMenus.Count(x => x.GetLevel(allMenus) == 0), Operation.Ignore));
            feedback.AddEntry(new ModuleEntry("NumberOfMenusOnLevel2", allMenus.Count(x => x.GetLevel(allMenus) == 1), Operation.Ignore));
            feedback.AddEntry(new ModuleEntry("NumberOfMenusOnLevel3", allMenus.Count(x => x.GetLevel(allMenus) == 2), Operation.Ignore));
            return feedback;
        }
        #endregion
    }
}
