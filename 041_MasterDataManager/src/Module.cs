/*
 * Registers a master data manager module with the add-on framework: it declares the permission
 * tree, the menu entries, the event filter, the user-defined tables and fields, and a document
 * UDO, and it turns menu and right-click events into the forms of its sub-managers. The framework
 * calls the Setup overrides. The menu, table, field and UDO overrides each call the base
 * implementation first, and SetupTables must create the schedule tables before SetupUDO links
 * them. A right-click on certain document forms adds a Mass Update Lines menu entry, and its click
 * runs through EventMenu to HandleMenuPressMassCloseDocumentLines. Static helpers fill combo boxes
 * that start with a "do not change" sentinel, and toggle a checkbox column across a data table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using MasterDataManager.ActivityDataManager.View;
using MasterDataManager.AuthorizationManager.View;
using MasterDataManager.BusinessPartnerMasterDataManager.Control;
using MasterDataManager.BusinessPartnerMasterDataManager.View;
using MasterDataManager.DataManagerSchedules.View;
using MasterDataManager.DocumentDataManager.Control;
using MasterDataManager.DocumentDataManager.View;
using MasterDataManager.FormSettingManager.Model;
using MasterDataManager.FormSettingManager.View;
using MasterDataManager.FormSettingManager.Control;
using MasterDataManager.GlAccountDataManager.Control;
using MasterDataManager.GlAccountDataManager.View;
using MasterDataManager.ItemGroupMasterDataManager.Control;
using MasterDataManager.ItemGroupMasterDataManager.View;
using MasterDataManager.ItemMasterDataManager.Control;
using MasterDataManager.ItemMasterDataManager.View;
using MasterDataManager.LRF;
using MasterDataManager.MassUpdateLine.Control;
using MasterDataManager.MassUpdateLine.Model;
using MasterDataManager.MassUpdateLine.View;
using MasterDataManager.MetaDataManager.Control;
using MasterDataManager.MetaDataManager.Model;
using MasterDataManager.MetaDataManager.View;
using MasterDataManager.PaymentDataManager.Model;
using MasterDataManager.PaymentDataManager.Control;
using MasterDataManager.PaymentDataManager.View;
using MasterDataManager.ProductionDataManager.View;
using MasterDataManager.ReplaceSalesEmployee.Control;
using MasterDataManager.ReplaceSalesEmployee.Model;
using MasterDataManager.ReplaceSalesEmployee.View;
using MasterDataManager.ServiceCallDataManager.View;
using MasterDataManager.SharedMasterData.Control;
using SBO;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.Feedback.Control;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBO.DI;
using SBO.DI.Metadata;
using SAPbouiCOM;
using SAPbobsCOM;
using Metadata = SBO.DI.Metadata;

namespace MasterDataManager
{
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Passes the add-on data to the base constructor, then sets OverwrittenHelpFileName so
        /// this module uses B1UP.chm as its help file.
        /// </summary>
        public Module(AddonData addonData) : base(addonData)
        {
            OverwrittenHelpFileName = "B1UP.chm";
        }

        public override PermissionTree SetupUserPermissionTree()
        {
            // Builds a tree whose root has a null parent and a single entry with an empty ID
            // string, which holds all the child permissions. Each child pairs a permission ID and
            // a translated caption with one ID string, or with a list of two IDs for the metadata
            // and replace-sales-employee entries. The first two children both carry BOY_81_BPMDM.
            return new PermissionTree(null, new PermissionEntry("BOY_B1UP_MDM", Translation.MasterDataManager, string.Empty, false,
                    new[]
                        {
                            new PermissionEntry("BOY_B1UP_VAL_CONFIG", Translation.BusinessPartnerMasterDataManager, "BOY_81_BPMDM"),
                            new PermissionEntry("BOY_B1UP_MDM_BP", Translation.BusinessPartnerMasterDataManager, "BOY_81_BPMDM"),
                            new PermissionEntry("BOY_B1UP_MDM_DOC", Translation.DocumentMasterDataManager, "BOY_81_DOCMDM"),
                            new PermissionEntry("BOY_B1UP_MDM_EMP", Translation.EmployeeMasterDataManager, "BOY_81_EMDM"),
                            new PermissionEntry("BOY_B1UP_MDM_ITM", Translation.ItemMasterDataManager, "BOY_81_ITMMDM"),
                            new PermissionEntry("BOY_B1UP_MDM_ITG", Translation.ItemGroupDataManager, "BOY_81_ITGDM"),
                            new PermissionEntry("BOY_B1UP_MDM_GL", Translation.GlAccountDataManager, "BOY_81_GLADM"),
                            new PermissionEntry("BOY_B1UP_MDM_FS", Translation.FormSettingsManager, "BOY_81_FSM"),
                            new PermissionEntry("BOY_B1UP_MDM_AU", Translation.AuthorizationManager, "BOY_81_AM"),
                            new PermissionEntry("BOY_B1UP_MDM_MDM", Translation.MetadataManager,new List<string>{"BOY_81_MDMFE","BOY_81_MDMFI"}),
                            new PermissionEntry("BOY_B1UP_MDM_RSE", Translation.ReplaceSalesEmployee,new List<string>{ "BOY_81_RSEF","BOY_81_URSEF" }),
                            new PermissionEntry("BOY_B1UP_MDM_PAY", Translation.PaymentManager, "BOY_81_PM"),
                            new PermissionEntry("BOY_B1UP_MDM_ACT", Translation.ActivityDataManager, "BOY_81_ACTDM"),
                            new PermissionEntry("BOY_B1UP_MDM_PRD", Translation.ProductionDataManager, "BOY_81_PRDDM"),
                            new PermissionEntry("BOY_B1UP_MDM_SCL", Translation.ServiceCallDataManager, "BOY_81_SCLDM"),
                            new PermissionEntry("BOY_B1UP_MDM_SCH", Translation.Scheduler, "BOY_81_DMSCH"),
                            new PermissionEntry("BOY_B1UP_MDM_MUL", Translation.MassUpdateLines, "BOY_81_MUPL")
                        }));
        }

        public override FeedbackModule ReportFeedback()
        {
            // Feedback collection is left entirely to the shared controller held in
            // _feedbackController.
            return _feedbackController.CollectFeedback();
        }

        /// <summary>
        /// Created once per Module instance and reused by every ReportFeedback call.
        /// </summary>
        private readonly SharedMasterData.Control.FeedbackController _feedbackController = new SharedMasterData.Control.FeedbackController();

        /// <summary>
        /// Sentinel for "do not change this field" in integer-valued combo boxes.
        /// PopulateComboBoxAsInteger and PopulateComboBoxSpecialIgnoreYesNo put it first and select
        /// it, so code that reads these combos must treat -999 as "skip".
        /// </summary>
        public const int IgnoreValueInteger = -999;
        /// <summary>
        /// The string counterpart of IgnoreValueInteger, used by PopulateComboBoxAsString as the
        /// selected "do not change" entry.
        /// </summary>
        public const string IgnoreValueString = "X";

        public override void SetupMenuItems()
        {
            // The base menus are created first, so the header below is added to the
            // AddonMenuItemHeader that the base set up.
            base.SetupMenuItems();

            // Every sub-manager entry hangs under the BOY_81_UTIL header, so RemoveMenuItems can
            // remove them all by removing that one UID. EventMenu in this class opens forms for
            // seven of these UIDs: MDM, ACTDM, PRODM, SERDM, BPMDM, ITGMDM and DMSCHED.
            SBO.UI.B1MenuItem mdmItm = AddonData.AddonMenuItemHeader.AddMenuHeader("BOY_81_UTIL", Translation.MasterDataManager);
            mdmItm.AddMenuItem("BOY_81_BPMDM", Translation.BusinessPartnerMasterDataManager);
            mdmItm.AddMenuItem("BOY_81_ITMMDM", Translation.ItemMasterDataManager);
            mdmItm.AddMenuItem("BOY_81_ITGMDM", Translation.ItemGroupMasterDataManager);
            mdmItm.AddMenuItem("BOY_81_DOCMDM", Translation.DocumentMasterDataManager);
            mdmItm.AddMenuItem("BOY_81_EMDMI", Translation.EmployeeMasterDataManager);
            mdmItm.AddMenuItem("BOY_81_GLADM", Translation.GlAccountDataManager);
            mdmItm.AddMenuItem("BOY_81_PAYMDM", Translation.PaymentMasterDataManager);
            mdmItm.AddMenuItem("BOY_81_ACTDM", Translation.ActivityDataManager);
            mdmItm.AddMenuItem("BOY_81_PRODM", Translation.ProductionDataManager);
            mdmItm.AddMenuItem("BOY_81_SERDM", Translation.ServiceCallDataManager);
            mdmItm.AddMenuItem("BOY_81_MDM", Translation.MetadataManager);
            mdmItm.AddMenuItem("BOY_81_FSM", Translation.FormSettingsManager);
            mdmItm.AddMenuItem("BOY_81_AM", Translation.FormAuthorizationManagerTitle);
            mdmItm.AddMenuItem("BOY_81_RSEF", Translation.ReplaceSalesEmployee);
            mdmItm.AddMenuItem("BOY_81_DMSCHED", Translation.Schedule);
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();
            // Removing the header UID is the only cleanup done here for the entries added in
            // SetupMenuItems.
            SBO.UI.B1MenuItem.RemoveMenuItem("BOY_81_UTIL");
        }

        /// <summary>
        /// Each menu event arrives twice, once with BeforeAction true and once with it false. Each
        /// case returns on one of the two passes so that its form opens only once.
        /// </summary>
        public override void EventMenu(SBO.UI.Events.B1MenuEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            var uid = pVal.MenuUID;

            switch (uid)
            {
                case "BOY_81_MDM":
                    // Returns on the before-action pass, so the prompt appears only after the
                    // click has been processed.
                    if (pVal.BeforeAction) return;
                    // A three-button prompt: First opens the import form and Second the export
                    // form. Cancel matches no case, so nothing opens.
                    switch (Notification.Prompt(Translation.PleaseSelectIfYouWantToImportOrExport, SBO.QuariFen.LRF.SboTranslation.Import, SBO.QuariFen.LRF.SboTranslation.Export, SBO.QuariFen.LRF.SboTranslation.Cancel))
                    {
                        case MessageBoxButton.First:
                            MetadataManagerImportForm.OpenForm();
                            break;
                        case MessageBoxButton.Second:
                            MetadataManagerExportForm.OpenForm();
                            break;
                    }
                    break;
                case "BOY_81_ACTDM":
                    if (pVal.BeforeAction) return;
                    new ActivityDataManagerForm();
                    break;
                case "BOY_81_PRODM":
                    if (pVal.BeforeAction) return;
                    new ProductionDataManagerForm();
                    break;
                case "BOY_81_SERDM":
                    if (pVal.BeforeAction) return;
                    new ServiceCallDataManagerForm();
                    break;
                case "BOY_81_BPMDM":
                    // Unlike the neighbouring cases, this one returns when BeforeAction is false,
                    // so the business partner form opens during the before-action pass.
                    if (!pVal.BeforeAction) return;
                    new BusinessPartnerManagerForm();
                    break;
                case "BOY_81_ITGMDM":
                    if (pVal.BeforeAction) return;
                    new ItemGroupDataManagerForm();
                    break;
                case "BOY_81_DMSCHED":
                    if (pVal.BeforeAction) return;
                    new DataManagerScheduleForm();
                    break;

                // BOY_81_MSDL is not a SetupMenuItems entry: EventRightClick adds it to the
                // context menu of certain document forms. It is handled on the after-action pass,
                // with the right-clicked form as eventForm.
                case "BOY_81_MSDL":
                    if (!pVal.BeforeAction)
                        HandleMenuPressMassCloseDocumentLines(eventForm);
                    break;
            }
        }

        /// <summary>
        /// Reads the document number from edit text "8" of the open document form and finds the
        /// object type from the form type. It resolves the DocEntry and asks the
        /// MassUpdateLinesController singleton for that document's lines in the table for the
        /// object type. The Mass Update Lines form receives the lines and the source form's
        /// UniqueID.
        /// </summary>
        private static void HandleMenuPressMassCloseDocumentLines(SBO.UI.B1Form eventForm)
        {
            var docNum = eventForm.EditTexts["8"].ValueAsString;
            var type = ObjectType.GetFromFormType(eventForm.TypeEx);
            // The object type is converted to an int and cast to BoObjectTypes, so its numeric
            // value has to match the DI API enum for GetDocEntryFromDocNumber to find the
            // document.
            int docentry = B1BusinessObjects.Documents.GetDocEntryFromDocNumber((BoObjectTypes)Convert.ToInt32(type), docNum);
            var lines = MassUpdateLinesController.Instance.GetLines(docentry, Table.GetFromObjectType(type));
            // An empty line list opens no form and shows a message box instead.
            if (lines.Count > 0)
                new MassUpdateLinesForm(lines,eventForm.UniqueID);
            else
                Notification.MessageBox(Translation.TheSelectedDocumentDoesNotHaveAnyOpenLines);
        }

        /// <summary>
        /// Adds or removes the Mass Update Lines entry under menu "768" for the listed form types.
        /// The event filter registers right-click only for form "139".
        /// </summary>
        public override void EventRightClick(SBO.UI.Events.B1RightClickEvent pVal, SBO.UI.B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if ((eventForm.Mode != BoFormMode.fm_ADD_MODE) || (eventForm.Mode != BoFormMode.fm_FIND_MODE))
            {
                switch (eventForm.TypeEx)
                {
                    case "149":
                    case "139":
                    case "1470000200":
                    case "540000988":
                    case "142":
                        // The entry is added only on the before-action pass of a right-click on a
                        // form in OK mode. Every other pass removes it, including the after-action
                        // pass of the same click and any right-click in another mode. The icon
                        // path is the add-on resource folder plus Close_Lines.bmp.
                        if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                            B1MenuItem.GetMenuItem("768").AddMenuItem("BOY_81_MSDL",Translation.MassUpdateLines,AddonData.GetAddonResourceFolder()+"\\Close_Lines.bmp");
                        else
                            B1MenuItem.RemoveMenuItem("BOY_81_MSDL");
                        break;
                }
            }
        }

        /// <summary>
        /// Each EventFilter.Add pairs an event type with the form IDs it applies to. The first
        /// menu-click registration lists no forms, and the method returns the filled EventFilter
        /// for the framework to use.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            //Menu click
            EventFilter.Add(B1EventTypes.et_MENU_CLICK);

            //Item Pressed
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
                            new B1EventFilterForm("BOY_81_FSM"),
                            new B1EventFilterForm("BOY_81_AM"),
                            new B1EventFilterForm("BOY_81_ITMMDM"),
                            new B1EventFilterForm("BOY_81_MDMFE"),
                            new B1EventFilterForm("BOY_81_MDMFIR"),
                            new B1EventFilterForm("BOY_81_MDMFI"),
                            new B1EventFilterForm("BOY_81_EMDM"),
                            new B1EventFilterForm("BOY_81_DOCMDM"),
                            new B1EventFilterForm("BOY_81_PM"),
                            new B1EventFilterForm("BOY_81_CHOOSEVV"),
                            new B1EventFilterForm("BOY_81_RSEF"),
                            new B1EventFilterForm("BOY_81_GLADM"));

            //Combo select
            EventFilter.Add(B1EventTypes.et_COMBO_SELECT,
                            new B1EventFilterForm("BOY_81_FSM"),
                            new B1EventFilterForm("BOY_81_AM"),
                            new B1EventFilterForm("BOY_81_ITMMDM"),
                            new B1EventFilterForm("BOY_81_EMDM"),
                            new B1EventFilterForm("BOY_81_DOCMDM"),
                            new B1EventFilterForm("BOY_81_PM"),
                            new B1EventFilterForm("BOY_81_RSEF"),
                            new B1EventFilterForm("BOY_81_GLADM"));

            //Double click
            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK,
                            new B1EventFilterForm("BOY_81_ITMMDM"),
                            new B1EventFilterForm("BOY_81_EMDM"),
                            new B1EventFilterForm("BOY_81_DOCMDM"),
                            new B1EventFilterForm("BOY_81_PM"),
                            new B1EventFilterForm("BOY_81_GLADM"));

            //Validate
            EventFilter.Add(B1EventTypes.et_VALIDATE,
                            new B1EventFilterForm("BOY_81_ITMMDM"),
                            new B1EventFilterForm("BOY_81_EMDM"),
                            new B1EventFilterForm("BOY_81_DOCMDM"),
                            new B1EventFilterForm("BOY_81_RSEF"),
                            new B1EventFilterForm("BOY_81_GLADM"),
                            new B1EventFilterForm("BOY_81_PM"));

            //Click
            EventFilter.Add(B1EventTypes.et_CLICK, new B1EventFilterForm("BOY_81_MDMFE"));

            //Choose from list
            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST,
                            new B1EventFilterForm("BOY_81_EMDM"),
                            new B1EventFilterForm("BOY_81_DOCMDM"),
                            new B1EventFilterForm("BOY_81_GLADM"));

            //Link pressed
            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED,
                            new B1EventFilterForm("BOY_81_RSEF"),
                            new B1EventFilterForm("BOY_81_GLADM"),
                            new B1EventFilterForm("BOY_81_URSEF"),
                            new B1EventFilterForm("BOY_81_PM"),
                            new B1EventFilterForm("BOY_81_UR"),
                            new B1EventFilterForm("BOY_81_DOCMDM"));

            //Right click Event
            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK, new B1EventFilterForm("139"));

            // Registers menu clicks a second time, now with form "139", next to the registration
            // at the top that lists no forms.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK, new B1EventFilterForm("139"));

            return EventFilter;
        }

        /// <summary>
        /// The base tables are created first, then the tables for this module. metadataChanges is
        /// passed by ref through every Add, so the caller can see whether any of them changed the
        /// metadata.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            // BOY_81_FORMTYPES and BOY_81_CONDITION are plain no-object tables with no UDO, and
            // SetupFields gives them their columns.
            Metadata.UserDefinedTables.Add("BOY_81_FORMTYPES", "B1UP Manager: FormTypes", BoUTBTableType.bott_NoObject, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_81_CONDITION", "B1UP Manager: Conditions", BoUTBTableType.bott_NoObject, ref metadataChanges);

            // The schedule header is a document (the document UDO of SetupUDO, numbered by
            // DocEntry and DocNum) and its properties and UDFs are its line tables. SetupUDO links
            // them by these names, so the tables must exist before the UDO is registered.
            Metadata.UserDefinedTables.Add("BOY_81_DMSH", "Schedule Header", BoUTBTableType.bott_Document, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_81_DMSP", "Schedule Properties", BoUTBTableType.bott_DocumentLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_81_DMSU", "Schedule Udfs", BoUTBTableType.bott_DocumentLines, ref metadataChanges);
        }

        /// <summary>
        /// Adds the columns of the five tables from SetupTables. The BOY_81_FORMTYPES and
        /// BOY_81_CONDITION fields come first, then the schedule header fields, then its two line
        /// tables.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_FORMTYPES","BOY_FORM","FormType",20, ref metadataChanges);
            // Each valid value is keyed by the integer of a FormTypeCategory member written as a
            // string. For example, the Other key is
            // Convert.ToInt32(FormTypeCategory.Other).ToString(), and it is also the default value
            // on the numeric field of size 11 below.
            var validVals = new UserDefinedFieldsValidValues();
            validVals.Add(Convert.ToInt32(FormTypeCategory.Administration).ToString(), "Administration");
            validVals.Add(Convert.ToInt32(FormTypeCategory.Banking).ToString(), "Banking");
            validVals.Add(Convert.ToInt32(FormTypeCategory.BusinessPartners).ToString(), "Business Partner");
            validVals.Add(Convert.ToInt32(FormTypeCategory.Financials).ToString(), "Financials");
            validVals.Add(Convert.ToInt32(FormTypeCategory.HumanResources).ToString(), "Human Resources");
            validVals.Add(Convert.ToInt32(FormTypeCategory.Inventory).ToString(), "Inventory");
            validVals.Add(Convert.ToInt32(FormTypeCategory.Mrp).ToString(), "MRP");
            validVals.Add(Convert.ToInt32(FormTypeCategory.Production).ToString(), "Production");
            validVals.Add(Convert.ToInt32(FormTypeCategory.PurchasingAp).ToString(), "Purchasing A/P");
            validVals.Add(Convert.ToInt32(FormTypeCategory.SalesAr).ToString(), "Sales A/R");
            validVals.Add(Convert.ToInt32(FormTypeCategory.SalesOpportunities).ToString(), "Sales Opportunities");
            validVals.Add(Convert.ToInt32(FormTypeCategory.Service).ToString(), "Service");
            validVals.Add(Convert.ToInt32(FormTypeCategory.Other).ToString(), "Other");
            Metadata.UserDefinedFields.AddNumeric("BOY_81_FORMTYPES", "BOY_CAT", "Category", 11, validVals, Convert.ToInt32(FormTypeCategory.Other).ToString(), true, ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_CONDITION", "BOY_NAME", "Name", 100, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_CONDITION", "BOY_TYPE", "ObjectType", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_CONDITION", "BOY_CONDITION", "Condition", 254, ref metadataChanges);
            // BOY_CONDITIONEX is a text field placed next to the 254-character alpha
            // BOY_CONDITION. MigrateAlphaRegularDataToTextFields copies the alpha values into it
            // during upgrade.
            Metadata.UserDefinedFields.AddText("BOY_81_CONDITION", "BOY_CONDITIONEX", "Condition Ex", ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_81_DMSH", "BOY_WHERE", "Where Condition", ref metadataChanges);
            // One-character header flags: Active defaults to "Y" and Use Transaction defaults to
            // "N".
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSH", "BOY_ACT","Active", 1, "Y",true, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSH", "BOY_TRANS", "Use Transaction", 1, "N", true, ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSH", "BOY_NAME","Name", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSH", "BOY_TYPE","Type", 20, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSH", "BOY_CONID","ConfigId", 100, ref metadataChanges);

            // Both line tables carry an Active flag with no default. Property rows hold a property
            // name and a text value, and UDF rows hold a 52-character alias and a text value.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSP", "BOY_ACT","Active", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSP", "BOY_PROPN","PropertyName", 254, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_81_DMSP", "BOY_VAL", "Value", ref metadataChanges);

            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSU", "BOY_ACT","Active", 1, ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_81_DMSU", "BOY_ALIAS","Alias", 52, ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_81_DMSU", "BOY_VAL","Value", ref metadataChanges);
        }

        /// <summary>
        /// The base upgrade runs first. The module's migration runs only when
        /// AddonVersionController.ShouldDoUpgradeLogic accepts the previous and running versions
        /// against the 2015.0.8.0 threshold.
        /// </summary>
        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, new Version(2015, 0, 8, 0)))
            {
                MigrateAlphaRegularDataToTextFields();
            }
        }

        /// <summary>
        /// Registers BOY_81_DMSCHE as a document UDO on the BOY_81_DMSH header. DocNum and the name
        /// UDF are its search fields, and BOY_81_DMSU and BOY_81_DMSP are its child tables. These
        /// table names must match SetupTables exactly.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);
            var searchFields = new UserDefinedObjectsSearchFields();
            searchFields.Add("DocNum","Number");
            searchFields.Add("U_BOY_NAME","Name");
            var childTables = new UserDefinedObjectsLines();
            childTables.Add("BOY_81_DMSU");
            childTables.Add("BOY_81_DMSP");
            Metadata.UserDefinedObjects.AddDocumentUdo("BOY_81_DMSCHE", "Master Data Manager Schedule", "BOY_81_DMSH", false, false, true, false, false, searchFields, childTables, ref metadataChanges);
        }

        /// <summary>
        /// Runs only if the alpha BOY_CONDITION field exists, since the UPDATE reads from its
        /// column.
        /// </summary>
        private static void MigrateAlphaRegularDataToTextFields()
        {
            if (Metadata.UserDefinedFields.ExistField("BOY_81_CONDITION", "BOY_CONDITION"))
            {
                // The formatted SQL updates [@BOY_81_CONDITION] and sets U_BOY_CONDITIONEX =
                // U_BOY_CONDITION only where the text column is empty (LIKE '' with no wildcard)
                // or NULL. Text values that are already set stay untouched, so running the
                // statement again changes only rows that are still empty.
                DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1} = U_{2} WHERE U_{1} LIKE '' OR U_{1} IS NULL", "BOY_81_CONDITION", "BOY_CONDITIONEX", "BOY_CONDITION"));
            }
        }

        /// <summary>
        /// Acts as a select/deselect-all toggle for a checkbox column. If any row is checked, all
        /// rows become unchecked; otherwise all become checked.
        /// </summary>
        public static void HandleSelectAll(B1Form eventForm, string colUid, B1DataTable dataTable)
        {
            // The form stays frozen while every row is written, and the freeze is released when
            // the using block ends.
            using (eventForm.Freeze())
            {
                // For example, rows [true, false, false] give toggle true, so every row is set to
                // false; rows [false, false] give toggle false, so every row is set to true.
                bool toggle = dataTable.Rows.Any(x => x.GetValueAsBoolean(colUid));
                Notification.StatusbarWarning((toggle) ? Translation.DeselectingData : Translation.SelectingData);
                foreach (var b1DataRow in dataTable.Rows)
                {
                    b1DataRow.SetValue(colUid, toggle == false);
                }
            }
            // The status bar is cleared after the using block, once the form is no longer frozen.
            Notification.StatusbarClear();
        }

        /// <summary>
        /// Delegates to PopulateComboBox with "-999", the text of IgnoreValueInteger, as the
        /// leading "do not change" value.
        /// </summary>
        public static void PopulateComboBoxAsInteger(B1Form f, string uid, Dictionary<string, string> dataToFillIn, bool onlyShowDescription = false)
        {
            PopulateComboBox(f, uid, dataToFillIn, Module.IgnoreValueInteger.ToString(), onlyShowDescription);
        }

        /// <summary>
        /// Delegates to PopulateComboBox with IgnoreValueString as the leading "do not change"
        /// value.
        /// </summary>
        public static void PopulateComboBoxAsString(B1Form f, string uid, Dictionary<string, string> dataToFillIn, bool onlyShowDescription = false)
        {
            PopulateComboBox(f, uid, dataToFillIn, Module.IgnoreValueString, onlyShowDescription);
        }

        /// <summary>
        /// Fills a combo with exactly three choices: the integer sentinel for "do not change", then
        /// the integer values of BoYesNoEnum.tYES and tNO. It shows descriptions only and starts on
        /// the sentinel.
        /// </summary>
        public static void PopulateComboBoxSpecialIgnoreYesNo(B1Form f, string uid)
        {
            var validVales = new Dictionary<string, string> { { IgnoreValueInteger.ToString(), Translation.DoNotChangeThisField },{ Convert.ToInt32(SAPbobsCOM.BoYesNoEnum.tYES).ToString(),Translation.YesChecked },{ Convert.ToInt32(SAPbobsCOM.BoYesNoEnum.tNO).ToString(),Translation.NoUnchecked } };
            var cbx = f.ComboBoxes[uid];
            cbx.ExpandType = BoExpandType.et_DescriptionOnly;
            cbx.SetValidValues(validVales);
            // Selecting the sentinel means a combo the user never touches reads as "do not
            // change".
            cbx.SetDatasourceValue(Module.IgnoreValueInteger);
        }

        /// <summary>
        /// Shared by the AsInteger and AsString wrappers, which differ only in the sentinel passed
        /// as ignoreValue.
        /// </summary>
        private static void PopulateComboBox(B1Form f, string uid, Dictionary<string, string> dataToFillIn, string ignoreValue, bool onlyShowDescription)
        {
            var cbx = f.ComboBoxes[uid];

            // When onlyShowDescription is false, ExpandType is left as it was; nothing resets it.
            if (onlyShowDescription)
            {
                cbx.ExpandType = BoExpandType.et_DescriptionOnly;
            }
            
            // Puts the sentinel entry first in dataToFillIn so that it heads the combo's valid
            // values. The dictionary is passed by ref, so the line below uses whatever dictionary
            // the helper leaves in the parameter.
            ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(ignoreValue, Translation.DoNotChangeThisField), ref dataToFillIn);
            cbx.SetValidValues(dataToFillIn, true);
            // Selects the sentinel, so the combo starts on "do not change" whatever values the
            // caller supplied.
            cbx.SetDatasourceValue(ignoreValue);
        }
    }
}
