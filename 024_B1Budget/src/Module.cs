/*
 * Registers the budget add-on with its host by overriding ModuleAdapter hooks. It declares user
 * tables and fields, a document UDO over the distribution table, menus under the add-on header and
 * the Financials section, a permission tree keyed by form types, and an event filter that limits
 * which form events reach the add-on. Each override calls its base implementation before adding
 * the module's own items. Some hooks also react at runtime: a menu click opens the database
 * information form, a failed license check removes the menus, and feedback reports budget counts
 * by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.Control;
using B1Budget.LRF;
using B1Budget.Model;
using SAPbobsCOM;
using SBO.QuariFen;
using SBO.QuariFen.View;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.UI;
using SBO.UI.Events;

namespace B1Budget
{
    public class Module : ModuleAdapter
    {

        #region Public Constants

        /// <summary>
        /// Passed as the module identifier when building the feedback report.
        /// </summary>
        public const string ProductIdentifier = "BOY_BUDGET";
        /// <summary>
        /// Its string form "-999" is the default for the sales employee, project and profit center
        /// fields on budget entries. It fits the widths of those fields: 11 digits, 20 characters
        /// and 8 characters.
        /// </summary>
        internal const int EmptyValueConstant = -999;

        #endregion

        #region Constructors

        public Module(AddonData addonData) : base(addonData)
        {
            OverwrittenHelpFileName = "B1BUDGET.chm";
        }
        #endregion

        #region Overrides of ModuleAdapter

        public override SBO.Feedback.Control.FeedbackModule ReportFeedback()
        {
            var feedback = new FeedbackModule(ProductIdentifier, "B1 Budget");
            // Materialised once so the four counts below walk one in-memory list instead of
            // enumerating the controller's result four times.
            var budgets = BudgetController.GetAllBudgets().ToList();
            // Each entry counts the budgets of one type. A budget whose type is not one of these
            // four is not reported.
            feedback.AddEntry(new ModuleEntry("Budgets Business Partner", budgets.Count(c => c.BudgetType == BudgetType.BusinessPartner), Operation.FirstOccurence));
            feedback.AddEntry(new ModuleEntry("Budgets Business Partner Group", budgets.Count(c => c.BudgetType == BudgetType.BusinessPartnerGroup), Operation.FirstOccurence));
            feedback.AddEntry(new ModuleEntry("Budgets Item", budgets.Count(c => c.BudgetType == BudgetType.Item), Operation.FirstOccurence));
            feedback.AddEntry(new ModuleEntry("Budgets Item Group", budgets.Count(c => c.BudgetType == BudgetType.ItemGroup), Operation.FirstOccurence));
            return feedback;
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first. Menu IDs other than BOY_90_SET_DB get no extra handling
            // here.
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "BOY_90_SET_DB":
                    // Menu events arrive both before and after the action. Acting only on the
                    // after-event opens the form once per click.
                    if (!pVal.BeforeAction)
                    {
                        DatabaseInformationInternalForm.OpenForm();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the distribution table is a document table, because it backs the BOY_90_BUD_DISP
        /// document UDO registered in SetupUDO. The other tables are plain tables that controllers read and
        /// write directly.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);
            // The same ref flag is handed to every Add call, so the caller gets one combined
            // result for all five tables.
            UserDefinedTables.Add("BOY_90_BUD", "B1Budget", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_90_BUD_ENTRY", "B1Budget Entry", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_90_BUD_ENTRY_M", "B1Budget Entry Month", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_90_BUD_DIS", "B1Budget Distribution", BoUTBTableType.bott_Document, ref metadataChanges);
            UserDefinedTables.Add("BOY_90_CONFIG", "B1Budget Config", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            // One-character flag with default "N", stored on the configuration table that
            // ConfigController fills in SetupData.
            UserDefinedFields.AddAlphaRegular("BOY_90_CONFIG", "BOY_SEMP_HE_ONLY", "Header sales employee fallback", 1,
                "N", true, ref metadataChanges);

            // Budget header fields: year, start month (default 1), data type, three Y/N dimension
            // switches (default "N") and comments.
            UserDefinedFields.AddNumeric("BOY_90_BUD", "BOY_YEAR", "Year", 4, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_90_BUD", "BOY_MONTH", "Start Month", 2, "1", true, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_90_BUD", "BOY_DATA_TYPE", "Data Type", 4, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD", "BOY_USE_SEMP", "Use Sales Employee", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD", "BOY_USE_PROJ", "Use Project", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD", "BOY_USE_PC", "Use Profit center", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD", "BOY_COMMENTS", "Comments", 254, ref metadataChanges);

            // Entry rows point back to their budget through this 50-character key. BOY_DATA_KEY
            // holds the 100-character key of the budgeted object.
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_ENTRY", "BOY_BUDGET_FK", "Budget FK", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_ENTRY", "BOY_DATA_KEY", "Data Key", 100, ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_90_BUD_ENTRY", "BOY_DEBIT", "Debit", ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_90_BUD_ENTRY", "BOY_CREDIT", "Credit", ref metadataChanges);
            // Distribution method is numeric with no explicit size, unlike the other numeric
            // fields here.
            UserDefinedFields.AddNumeric("BOY_90_BUD_ENTRY", "BOY_DMETHOD", "Distribution Method", ref metadataChanges);
            // The three dimension fields default to EmptyValueConstant. Sales employee is numeric,
            // while project and profit center are text holding the same "-999".
            UserDefinedFields.AddNumeric("BOY_90_BUD_ENTRY", "BOY_SEMP", "SalesEmployee", 11, EmptyValueConstant.ToString(), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_ENTRY", "BOY_PROJ", "Project", 20, EmptyValueConstant.ToString(), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_ENTRY", "BOY_PC", "ProfitCenter", 8, EmptyValueConstant.ToString(), true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_ENTRY", "BOY_COMMENTS", "Comments", 254, ref metadataChanges);

            // Monthly rows point back to their budget entry through a 50-character key and carry
            // their own month number, debit and credit.
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_ENTRY_M", "BOY_ENTRY_FK", "Budget Entry FK", 50, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_90_BUD_ENTRY_M", "BOY_MONTH", "Month", 4, ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_90_BUD_ENTRY_M", "BOY_DEBIT", "Debit", ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_90_BUD_ENTRY_M", "BOY_CREDIT", "Credit", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_ENTRY_M", "BOY_COMMENTS", "Comments", 254, ref metadataChanges);

            // Distribution document lines: a name, a total, twelve monthly quantities and a Y/N
            // default flag.
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_DIS", "BOY_NAME", "Name", 100, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_TOT", "Total", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M1", "Month 1", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M2", "Month 2", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M3", "Month 3", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M4", "Month 4", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M5", "Month 5", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M6", "Month 6", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M7", "Month 7", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M8", "Month 8", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M9", "Month 9", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M10", "Month 10", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M11", "Month 11", ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_90_BUD_DIS", "BOY_M12", "Month 12", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_90_BUD_DIS", "BOY_DFLT", "Default", 1, "N", true, ref metadataChanges);

            // One set of Yes/No valid values is shared by the four flags on standard tables below.
            var yesNoValues = UserDefinedFieldsValidValues.Common.YesNo;
            // The flag goes on business partners (OCRD), business partner groups (OCRG), items
            // (OITM) and item groups (OITB), matching the four budget types counted in
            // ReportFeedback. The default "Y" includes records unless they are set to "N".
            UserDefinedFields.AddAlphaRegular("OCRD", "BOY_90_IIB", "Include in B1 Budget", 1, yesNoValues, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("OCRG", "BOY_90_IIB", "Include in B1 Budget", 1, yesNoValues, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("OITM", "BOY_90_IIB", "Include in B1 Budget", 1, yesNoValues, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("OITB", "BOY_90_IIB", "Include in B1 Budget", 1, yesNoValues, "Y", true, ref metadataChanges);
        }

        public override void SetupMenuItems()
        {
            base.SetupMenuItems();
            // Under browser access the method returns before adding any menu, including the
            // Financials entries.
            if (Addon.IsBrowserAccess())
                return;
            B1MenuItem menu = AddonData.AddonMenuItemHeader;
            // With the module license check on, the database menu goes under its own
            // BOY_90_BUDGET_CONF header. Otherwise it sits directly under the add-on header.
            if (ModuleLicenseCheck)
            {
                menu = menu.AddMenuHeader("BOY_90_BUDGET_CONF", Translation.B1Budget);
            }
            menu.AddMenuItem("BOY_90_SET_DB", Translation.SetDatabaseInformation);

            // The four working menus go under a new header in the Financials section. They appear
            // whatever the license check flag says.
            var budgetMenu = B1MenuItem.MainMenuSections.Financials.AddMenuHeader("BOY_90_MAIN", Translation.B1Budget);
            budgetMenu.AddMenuItem("BOY_90_BUDGET_SETUP", Translation.BudgetSetup);
            budgetMenu.AddMenuItem("BOY_90_BUDGET_DIS", Translation.BudgetDistribution);
            budgetMenu.AddMenuItem("BOY_90_BUDGET", Translation.BudgetEntry);
            budgetMenu.AddMenuItem("BOY_90_BUDGET_REPORT", Translation.BudgetReport);
        }

        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();
            // Only these two IDs are removed here. PostLicenseCheck relies on this method to take
            // the menus away.
            B1MenuItem.RemoveMenuItem("BOY_90_SET_DB");
            B1MenuItem.RemoveMenuItem("BOY_90_MAIN");
        }

        public override void SetupData()
        {
            base.SetupData();
            // Seeds the default distribution methods and the default configuration row through
            // their controllers.
            BudgetDistributionMethodController.SetupDefaultDistributionsMethods();
            ConfigController.AddDefaultConfiguration();
        }

        public override PermissionTree SetupUserPermissionTree()
        {
            // One root entry with an empty form string groups four children, each tied to the form
            // types it guards. The distribution permission covers three forms (BOY_90_BF,
            // BOY_90_BS, BOY_90_BSD). The others each cover one.
            return new PermissionTree(null, new[]
                                                {
                                                    new PermissionEntry("BOY_B1BUDGET", Translation.B1Budget, string.Empty, true, new []
                                                                                                                                  {
                                                                                                                                      new PermissionEntry("BOY_B1B_SETUP", Translation.BudgetSetup, "BOY_90_BSF"),
                                                                                                                                      new PermissionEntry("BOY_B1B_DIST", Translation.BudgetDistribution, new List<string>{"BOY_90_BF", "BOY_90_BS", "BOY_90_BSD"}),
                                                                                                                                      new PermissionEntry("BOY_B1B_ENTRY", Translation.BudgetEntry, "BOY_90_BUD_DIS"),
                                                                                                                                      new PermissionEntry("BOY_B1B_REPORT", Translation.BudgetReport, "BOY_90_BUD_REPORT")
                                                                                                                                  })
                                                });
        }

        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // The UDO search shows DocEntry and the BOY_NAME field. SAP B1 exposes user fields
            // with the U_ prefix.
            var search = new UserDefinedObjectsSearchFields {
                { "DocEntry", "Number" },
                { "U_BOY_NAME", "Name" }
            };
            // Registers BOY_90_BUD_DISP as a document UDO over BOY_90_BUD_DIS, with
            // ABOY_90_BUD_DIS named as its log table. This is why SetupTables creates that table
            // as a document table.
            UserDefinedObjects.AddDocumentUdo("BOY_90_BUD_DISP", "Budget Distribution", "BOY_90_BUD_DIS", false, false, true, false, false, search, "ABOY_90_BUD_DIS", ref metadataChanges);
        }

        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are registered with an empty form list. EventMenu needs these events to
            // reach the add-on for BOY_90_SET_DB.
            EventFilter.Add(B1EventTypes.et_MENU_CLICK, new B1EventFilterForm[]{});
            // Each entry lists the form types whose events of that kind are passed to the add-on.
            // A handler for a form or event type that is not listed here will not be called.
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED, new[]
            {
                new B1EventFilterForm("BOY_90_BS"), 
                new B1EventFilterForm("BOY_90_BSD"),
				new B1EventFilterForm("BOY_90_BF"), 
                new B1EventFilterForm("BOY_90_BSF"),
                new B1EventFilterForm("BOY_90_BUD_DIS"),
                new B1EventFilterForm("BOY_90_BUD_REPORT")
            });
            EventFilter.Add(B1EventTypes.et_VALIDATE, new[]
            {
                new B1EventFilterForm("BOY_90_BSD"),
                new B1EventFilterForm("BOY_90_BUD_DIS"),
                new B1EventFilterForm("BOY_90_BS")
            });
            EventFilter.Add(B1EventTypes.et_FORM_CLOSE, new[]
            {
                new B1EventFilterForm("BOY_90_BS"),
                new B1EventFilterForm("BOY_90_BSD")
            });
            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK, new[]
            {
                new B1EventFilterForm("BOY_90_BS")
            });
            // Only the distribution form receives data-load events, since it is the one bound to
            // the document UDO.
            EventFilter.Add(B1EventTypes.et_FORM_DATA_LOAD, new[]
            {
                new B1EventFilterForm("BOY_90_BUD_DIS")
            });
            EventFilter.Add(B1EventTypes.et_COMBO_SELECT, new[]
            {
                new B1EventFilterForm("BOY_90_BF"), 
                new B1EventFilterForm("BOY_90_BS"),
				new B1EventFilterForm("BOY_90_BUD_REPORT")
            });
            EventFilter.Add(B1EventTypes.et_CLICK, new[]
            {
                new B1EventFilterForm("BOY_90_BF"), 
                new B1EventFilterForm("BOY_90_BS"),
				new B1EventFilterForm("BOY_90_BSD"),
                new B1EventFilterForm("BOY_90_BSF")
            });
            EventFilter.Add(B1EventTypes.et_GOT_FOCUS, new[]
            {
                new B1EventFilterForm("BOY_90_BSF")
            });
            // Choose-from-list events are enabled only for BOY_90_BF and the report form.
            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST, new[]
            {
                new B1EventFilterForm("BOY_90_BF"),
                new B1EventFilterForm("BOY_90_BUD_REPORT")
            });
            // Returns the inherited EventFilter instance after the registrations above are added
            // to it.
            return EventFilter;
        }

        public override void PostLicenseCheck(Status licenseStatus)
        {
            base.PostLicenseCheck(licenseStatus);
            // Any status other than Ok removes the add-on's menus after the base handling has run.
            if(licenseStatus != Status.Ok)
                RemoveMenuItems();
        }

        #endregion
    }

}
