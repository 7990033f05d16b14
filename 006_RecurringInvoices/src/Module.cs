/*
 * Registers a recurring-invoice add-on with SAP Business One through overrides of ModuleAdapter:
 * user tables, user fields and a document UDO, a permission tree, menus, event filters, an upgrade
 * step and a feedback report. Most overrides call the base implementation first and then add their
 * own entries. Menu, right-click and item events lead to InvoiceTemplateForm, either to open
 * template setup, to reopen a template picked in a choose form, or to start a new template from an
 * open document form. In that last case, SaveInvoiceAsRecurringInvoice reads the header and matrix
 * rows into an Invoice. The static FeedbackNumberOfRuns counter is the only state kept on the
 * class, and ReportFeedback reads it.
 */
#region Importing Namespaces

using System;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DI.Metadata;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using RecurringInvoices;
using RecurringInvoices.Controller;
using RecurringInvoices.Model;
using RecurringInvoices.View;
using SBOLRF = SBO.QuariFen.LRF.SboTranslation;
using LRF = RecurringInvoices.LRF;
using SAPbouiCOM;
using SAPbobsCOM;

#endregion

namespace RecurringInvoices
{
    /// <summary>
    /// Each override supplies one piece of setup or event handling. The menu IDs, form types and
    /// item IDs used here must match across SetupMenuItems, EventMenu, SetupEventFilter and
    /// EventItem, or events will not reach the handlers.
    /// </summary>
    public class Module : ModuleAdapter
    {
        #region Constants

        /// <summary>
        /// Internal integer constant, -999, visible to other classes in the assembly.
        /// </summary>
        internal const int AllType = -999;

        #region ItemServiceType

        /// <summary>
        /// Holds the code that SaveInvoiceAsRecurringInvoice compares with combo "3"'s data source
        /// value. Only a match ("I") builds a template; any other value shows the not-supported
        /// message. It also equals the default of the BOY_TYPE header field.
        /// </summary>
        private struct ItemServiceType
        {
            internal const string Item = "I";
        }

        #endregion ItemServiceType

        #endregion

        /// <summary>
        /// Public static and mutable, so it is shared by every Module instance and starts at zero
        /// each time the class is loaded. ReportFeedback sends it with Operation.Add.
        /// </summary>
        public static int FeedbackNumberOfRuns = 0;

        #region Constructors

        /// <summary>
        /// Passes addonData to ModuleAdapter, then overrides the help file the base class would
        /// otherwise use.
        /// </summary>
        public Module(AddonData addonData) : base(addonData)
        {
            base.OverwrittenHelpFileName = "B1UP.chm";
        }

        /// <summary>
        /// Builds a tree with a null root and one BOY_B1UP_RI entry that has four children. Each
        /// child ties a permission ID to the form or menu IDs it guards. The Report child covers
        /// two IDs, BOY_ABON_HISTORY and BOY_ABON_LISTE, through a list. The base implementation is
        /// not called, so this tree is the module's whole permission set.
        /// </summary>
        public override PermissionTree SetupUserPermissionTree()
        {
            return
                new PermissionTree(null,
                                      new PermissionEntry("BOY_B1UP_RI", LRF.Translation.RecurringInvoices, string.Empty,
                                               true,
                                               new PermissionEntry("BOY_B1UP_RI_C", SBOLRF.Configuration,
                                                                        "BOY_ABON_CONFIG"),
                                               new PermissionEntry("BOY_B1UP_RI_T", SBOLRF.Template, "BOY_ABON_MAIN"),
                                               new PermissionEntry("BOY_B1UP_RI_W", SBOLRF.Wizard, "BOY_ABON_FAK"),
                                               new PermissionEntry("BOY_B1UP_RI_R", SBOLRF.Report,
                                                                        new List<string>
                                                                            {"BOY_ABON_HISTORY", "BOY_ABON_LISTE"})));
        }

        #endregion

        #region Feedback        

        /// <summary>
        /// Builds the feedback record under the key BOY_ABON. ConfigurationController counts the
        /// configurations when this method is called. That count is sent with Operation.Save, while
        /// the in-memory run counter is sent with Operation.Add. How each operation is applied is
        /// left to the feedback library.
        /// </summary>
        public override SBO.Feedback.Control.FeedbackModule ReportFeedback()
        {
            SBO.Feedback.Control.FeedbackModule feedbackModule = new SBO.Feedback.Control.FeedbackModule("BOY_ABON", "Recurring Invoice");

            feedbackModule.AddEntry(new SBO.Feedback.Model.ModuleEntry("Number of configurations", ConfigurationController.RecurringInvoiceCount(), SBO.Feedback.Model.Operation.Save));
            feedbackModule.AddEntry(new SBO.Feedback.Model.ModuleEntry("Runs", FeedbackNumberOfRuns, SBO.Feedback.Model.Operation.Add));

            return feedbackModule;
        }

        #endregion

        #region UDT, UDF, UDO

        /// <summary>
        /// Declares the four user tables after the base tables. Header and lines are typed as
        /// document and document-lines tables so SetupUDO can bind them as a document UDO with a
        /// child. History and configuration are plain tables with no object behind them.
        /// metadataChanges is passed by ref through every call so any Add can report a change.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);

            UserDefinedTables.Add("BOY_ABON", "ReccuringInv: Header", BoUTBTableType.bott_Document, ref metadataChanges);
            UserDefinedTables.Add("BOY_ABON_LINES", "ReccuringInv: Lines", BoUTBTableType.bott_DocumentLines, ref metadataChanges);
            UserDefinedTables.Add("BOY_ABON_HIST", "ReccuringInv: History", BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_ABON_CONFIG", "ReccuringInv: Configuration", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// Adds fields to the tables declared in SetupTables, so the table names here must match
        /// those. Alphanumeric fields give a length and, where one is passed, a default value and a
        /// trailing flag. For example, BOY_FP is 15 characters with no default, while BOY_TYPE is 1
        /// character and defaults to "I".
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);

            //BOY_ABON
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_FP", "Businesspartner Code", 15, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_FPN", "Businesspartner Name", 100, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_KOM", "Comments", 254, ref metadataChanges);
            // Numeric length 11. SetupUDO also exposes this field as the "Invoice Day" find
            // column.
            UserDefinedFields.AddNumeric("BOY_ABON", "BOY_DAG", "Day", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_ABON", "BOY_SAL", "Sales Employee", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_PRO", "Project", 20, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_TYPE", "Type", 1, "I", false, ref metadataChanges);
            // Twelve one-character month flags, each defaulting to "N", one per calendar month
            // from BOY_JAN to BOY_DEC. BOY_AKT below uses the same shape but defaults to "Y".
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_JAN", "Jan", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_FEB", "Feb", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_MAR", "Mar", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_APR", "Apr", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_MAJ", "May", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_JUN", "Jun", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_JUL", "Jul", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_AUG", "Aug", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_SEP", "Sep", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_OKT", "Oct", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_NOV", "Nov", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_DEC", "Dec", 1, "N", false, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_AKT", "Active", 1, "Y", false, ref metadataChanges);
            UserDefinedFields.AddPercentage("BOY_ABON", "BOY_DIS", "Discount", ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_ABON", "BOY_TOT", "Total", ref metadataChanges);
            // Contact person, shipping type, series and sales employee are stored as numbers,
            // matching the integer values SaveInvoiceAsRecurringInvoice reads from the document's
            // combo boxes.
            UserDefinedFields.AddNumeric("BOY_ABON", "BOY_CONT", "Contactperson", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_PAYT", "Payment terms", 3, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_CUSR", "Customer ref", 100, ref metadataChanges);
            UserDefinedFields.AddDate("BOY_ABON", "BOY_FROM", "From Date", ref metadataChanges);
            UserDefinedFields.AddDate("BOY_ABON", "BOY_TO", "To Date", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_CUR", "Currency", 3, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_ABON", "BOY_SER", "Document series", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_ABON", "BOY_STY", "Shipping Type", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON", "BOY_INDI", "Indicator", 2, ref metadataChanges);

            //BOY_ABON_LINES
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_ART", "Item", 50, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_DESC", "Description", 100, ref metadataChanges);
            UserDefinedFields.AddQuantity("BOY_ABON_LINES", "BOY_AMO", "Quantity", ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_ABON_LINES", "BOY_PRI", "UnitPrice", ref metadataChanges);
            UserDefinedFields.AddPercentage("BOY_ABON_LINES", "BOY_DIS", "Discount", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_VATG", "Vat Group", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_COS", "Costing Code", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_PRO", "Project", 20, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_ABON_LINES", "BOY_SAL", "Sales Employee", 11, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_ACCT", "Account", 15, ref metadataChanges);
            UserDefinedFields.AddPrice("BOY_ABON_LINES", "BOY_TOT", "Total", ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_CUR", "Currency", 10, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_WH", "Warehouse", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_UPDA", "Update", 1, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_DIM2", "CostingCode2", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_DIM3", "CostingCode3", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_DIM4", "CostingCode4", 8, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_DIM5", "CostingCode5", 8, ref metadataChanges);
            // Unlike the month flags, this field and the history and configuration flags below
            // pass true as the final argument.
            UserDefinedFields.AddAlphaRegular("BOY_ABON_LINES", "BOY_UDIS", "Update discount", 1, "Y", true, ref metadataChanges);

            //BOY_ABON_HIST
            UserDefinedFields.AddDate("BOY_ABON_HIST", "BOY_DATE", "Invoice Date", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_ABON_HIST", "BOY_BE", "Base Entry", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_ABON_HIST", "BOY_TE", "Target Entry", ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_ABON_HIST", "BOY_DRTT", "Draft Target Entry", ref metadataChanges);

            //Tabel BOY_ABON_HIST
            UserDefinedFields.AddAlphaRegular("BOY_ABON_HIST", "BOY_DRF", "Draft", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_HIST", "BOY_TT", "Target Type", 20, ref metadataChanges);

            //BOY_ABON_CONFIG
            UserDefinedFields.AddAlphaRegular("BOY_ABON_CONFIG", "BOY_ODP", "Open Document Print", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_CONFIG", "BOY_AID", "Alternative Invoice Date", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_CONFIG", "BOY_SAD", "SaveAsDraft", 1, "N", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_CONFIG", "BOY_UPDLD", "Update Line Description", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_CONFIG", "BOY_UPDPAC", "Update Price And Currency", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_CONFIG", "BOY_UPDSE", "Update Sales Employee", 1, "Y", true, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("BOY_ABON_CONFIG", "BOY_UPDVG", "Update VAT Group", 1, "Y", true, ref metadataChanges);
        }

        /// <summary>
        /// Registers BOY_ABON as a document UDO with BOY_ABON_LINES as its child, so both tables
        /// must already exist from SetupTables. The find columns name DocNum and three header
        /// fields. The header fields carry the "U_" prefix that SAP Business One gives user-defined
        /// fields.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            var findcolumns = new UserDefinedObjectsSearchFields();
            findcolumns.Add("DocNum", "Number");
            findcolumns.Add("U_BOY_FP", "Customer No.");
            findcolumns.Add("U_BOY_FPN", "Customer Name");
            findcolumns.Add("U_BOY_DAG", "Invoice Day");
            var childtables = new UserDefinedObjectsLines();
            // The first name is the child table and the second is the name given for its log
            // table.
            childtables.Add("BOY_ABON_LINES", "ABOY_ABON_LINES");
            // The five boolean flags and the header log table "ABOY_ABON" are passed as they stand
            // to the library. findcolumns and childtables must be filled before this call.
            UserDefinedObjects.AddDocumentUdo("BOY_ABON", "Recurring Invoices", "BOY_ABON", false, false, true, false, false, findcolumns, "ABOY_ABON", childtables, ref metadataChanges);
        }

        #endregion

        #region Version Upgrade

        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            base.EventUpgrade(previousVersion, runningVersion, ref metadataChanges);

            Version upgradeRequiredVersion = new Version(5, 2, 0, 0);
            if (AddonVersionController.ShouldDoUpgradeLogic(previousVersion, runningVersion, upgradeRequiredVersion))
            {
                InvoiceTemplateController.UpdateInvoiceTemplatesWithDiscountPercentageIfUpgradeFromBefore2920();
                InvoiceTemplateController.UpdateInvoiceTemplatesWithShippingTypeIfUpgradeFromBefore2920();
                InvoiceTemplateController.UpdateInvoiceTemplatesWithIndicator();
            }
        }

        #endregion

        #region Menu

        /// <summary>
        /// The configuration entry goes under the add-on header only when the session is not
        /// browser access. The recurring-invoice header goes under Sales with three items and a
        /// Reports sub-header with two. Only BOY_ABON_SETUP and BOY_ABON_LINES_UPDATE are handled
        /// in this class's EventMenu switch.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            if (!Addon.IsBrowserAccess())
                base.AddonData.AddonMenuItemHeader.AddMenuItem("BOY_ABON_CONFIG", LRF.Translation.RecurringInvoiceConfiguration);

            B1MenuItem mainMenuItem = B1MenuItem.MainMenuSections.Sales.AddMenuHeader("BOY_ABON_MAIN", LRF.Translation.RecurringInvoices);
            mainMenuItem.AddMenuItem("BOY_ABON_SETUP", LRF.Translation.InvoiceTemplates);
            mainMenuItem.AddMenuItem("BOY_ABON_FAK", LRF.Translation.InvoiceWizard);
            mainMenuItem.AddMenuItem("BOY_ABON_LINES_UPDATE", LRF.Translation.UpdateLines);
            B1MenuItem reportSubMenu = mainMenuItem.AddMenuHeader("BOY_ABON_RAP_MAIN", SBOLRF.Reports);
            reportSubMenu.AddMenuItem("BOY_ABON_RAP_LISTE", LRF.Translation.InvoiceLists);
            reportSubMenu.AddMenuItem("BOY_ABON_HISTORY", LRF.Translation.ShowHistory);
        }

        /// <summary>
        /// Removes only the BOY_ABON_MAIN header created in SetupMenuItems, beyond whatever the
        /// base removes.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            B1MenuItem.RemoveMenuItem("BOY_ABON_MAIN");
        }

        /// <summary>
        /// Only form type "133" is handled here, matching the right-click filter. Before the
        /// action, in OK mode, BOY_ABON_SAVE is added to the Data top menu with an icon from the
        /// resource folder. Every other right-click event on that form removes it, including the
        /// after-action event and right-clicks in any other mode. The entry therefore exists only
        /// for the duration of a right-click in OK mode.
        /// </summary>
        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            if (eventForm.TypeEx == "133")
            {
                if (pVal.BeforeAction && eventForm.Mode == BoFormMode.fm_OK_MODE)
                {
                    B1MenuItem.TopmenuSections.Data.AddMenuItem("BOY_ABON_SAVE", LRF.Translation.SaveAsRecurringInvoice, AddonData.GetAddonResourceFolder() + "\\add_recurring_invoice.bmp");
                }
                else
                {
                    B1MenuItem.RemoveMenuItem("BOY_ABON_SAVE");
                }
            }
        }

        /// <summary>
        /// Acts only on the before-action phase of three menu IDs. Other IDs fall through the
        /// switch with no extra work beyond the base call.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case "BOY_ABON_SAVE":
                    {
                        // eventForm is the form on which the menu was used.
                        // SaveInvoiceAsRecurringInvoice throws ArgumentException if it is not type
                        // "133", which is why the menu is only added for that form.
                        if (pVal.BeforeAction)
                            SaveInvoiceAsRecurringInvoice(eventForm);
                        break;
                    }
                case "BOY_ABON_LINES_UPDATE":
                    {
                        // Because of the && short-circuit, the confirmation prompt appears only
                        // before the action. If the user declines, nothing runs and the event
                        // bubbles on.
                        if (pVal.BeforeAction && Notification.Prompt(LRF.Translation.UpdateRecurringInvoiceLines))
                        {
                            try
                            {
                                // If template forms are open, the controller throws
                                // OpenRecurringInvoiceTemplateFormsException. Only that exception
                                // is caught, so the user is told to close them and the menu event
                                // is cancelled. Any other exception propagates.
                                InvoiceTemplateController.UpdateTableLinesWithLatestInformation();
                            }
                            catch (OpenRecurringInvoiceTemplateFormsException)
                            {
                                Notification.MessageBox(LRF.Translation.PleaseCloseAllOpenRecurringInvoiceLines);
                                pVal.BubbleEvent = false;
                            }
                        }
                        break;
                    }
                case "BOY_ABON_SETUP":
                    {
                        // Opens an empty template form. Using BeforeAction avoids opening a second
                        // form on the after-action event.
                        if (pVal.BeforeAction)
                            new InvoiceTemplateForm().OpenForm();
                        break;
                    }
            }
        }

        #endregion

        #region Forms

        /// <summary>
        /// Declares which event types reach this module and from which forms or items. It adds to
        /// the inherited EventFilter and returns it without calling the base. MENU_CLICK is
        /// registered with an empty form array.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            EventFilter.Add(B1EventTypes.et_MENU_CLICK, new B1EventFilterForm[] { });

            // The form "9999" entry is limited to item "1", matching the IsItemPressed("1") check
            // in EventItem.
            EventFilter.Add(B1EventTypes.et_ITEM_PRESSED,
                new[]
                {
                    new B1EventFilterForm("BOY_ABON_FAK"),
                    new B1EventFilterForm("BOY_ABON_LISTE"),
                    new B1EventFilterForm("BOY_ABON_HISTORY"),
                    new B1EventFilterForm("BOY_ABON_CONFIG"),
                    new B1EventFilterForm("9999", new B1EventFilterItem("1"))
                });

            // Limited to item "7" on form "9999", matching the double-click check in EventItem.
            EventFilter.Add(B1EventTypes.et_DOUBLE_CLICK,
                new[]
                {
                    new B1EventFilterForm("9999", new B1EventFilterItem("7")),
                });

            EventFilter.Add(B1EventTypes.et_VALIDATE,
                new[]
                {
                    new B1EventFilterForm("BOY_ABON_FAK")
                });

            EventFilter.Add(B1EventTypes.et_COMBO_SELECT,
                new[]
                {
                    new B1EventFilterForm("BOY_ABON_FAK")
                });

            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST,
                new[]
                {
                    new B1EventFilterForm("BOY_ABON_LISTE"),
                    new B1EventFilterForm("BOY_ABON_HISTORY")
                });

            EventFilter.Add(B1EventTypes.et_MATRIX_LINK_PRESSED,
                new[]
                {
                    new B1EventFilterForm("BOY_FAK_FEJL"),
                    new B1EventFilterForm("BOY_ABON_HISTORY"),
                    new B1EventFilterForm("BOY_ABON_FAK")
                });

            EventFilter.Add(B1EventTypes.et_RIGHT_CLICK,
                new[]
                {
                    new B1EventFilterForm("133")
                });

            EventFilter.Add(B1EventTypes.et_FORM_RESIZE,
                new[]
                {
                    new B1EventFilterForm("BOY_ABON_FAK")
                });

            // A second CHOOSE_FROM_LIST registration, this time for BOY_ABON_FAK. How a repeated
            // event type combines with the earlier one depends on EventFilter.Add.
            EventFilter.Add(B1EventTypes.et_CHOOSE_FROM_LIST, new[] { new B1EventFilterForm("BOY_ABON_FAK") });
            return EventFilter;
        }

        /// <summary>
        /// For form type "9999", a press on item "1" or a double-click on matrix "7" at a row other
        /// than 0 leads to KeepChooseFromListOpen. This only happens when checkbox "11" is checked
        /// and the form has at least one DB data source. The Count check must stay ahead of the
        /// helper, because the helper indexes DBDatasources[0].
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx == "9999")
            {
                if (pVal.IsItemPressed("1") || (pVal.IsDoubleClick("7") && pVal.Row != 0))
                {
                    if (eventForm.CheckBoxes["11"].Checked && (eventForm.DBDatasources.Count > 0))
                    {
                        KeepChooseFromListOpen(pVal, eventForm);
                    }
                }
            }
        }

        private void KeepChooseFromListOpen(B1ItemEvent pVal, B1Form eventForm)
        {
            if (eventForm.DBDatasources[0].TableName == "@BOY_ABON")
            {
                B1Matrix lastSelectedLineMatrix = eventForm.Matrixes["7"];
                int lastItemNumber = lastSelectedLineMatrix.GetNextSelectedRow();
                if (lastItemNumber != -1)
                {
                    int? lastInvoiceID = null;
                    try { lastInvoiceID = lastSelectedLineMatrix.Columns["DocNum"].GetValueAsInteger(lastItemNumber); }
                    catch
                    {
                        try { lastInvoiceID = lastSelectedLineMatrix.Columns["DocEntry"].GetValueAsInteger(lastItemNumber); }
                        catch { /* ignored */ }
                    }

                    if (lastInvoiceID.HasValue)
                    {
                        // Cancelling the event stops the choose form's own handling of the press
                        // or double-click, and the template form is opened in its place.
                        pVal.BubbleEvent = false;
                        new InvoiceTemplateForm().OpenForm(lastInvoiceID.Value);
                    }
                }
            }
        }

        #endregion

        #region Event handling

        /// <summary>
        /// After the base data setup, customer names stored on templates are synchronised through
        /// InvoiceTemplateController.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();

            InvoiceTemplateController.SyncronizeCustomerNames();
        }

        #region Save as...

        /// <summary>
        /// Precondition: the form must be type "133", otherwise ArgumentException is thrown. Only
        /// the "I" type builds a template; any other type gets a message. Nothing is saved here:
        /// the collected Invoice is handed to a new InvoiceTemplateForm. If the matrix has no rows,
        /// or every row has a value in column "257", the line list is empty.
        /// </summary>
        private static void SaveInvoiceAsRecurringInvoice(B1Form arInvoiceForm)
        {
            if (arInvoiceForm.TypeEx != "133") throw new ArgumentException("Invalid form type", "arInvoiceForm");

            if (arInvoiceForm.ComboBoxes["3"].GetDataSourceValueAsString() == ItemServiceType.Item)
            {
                //Header information
                string BusinesspartnerID = arInvoiceForm.EditTexts["4"].GetDataSourceValueAsString();
                string CustomerReference = arInvoiceForm.EditTexts["54"].GetDataSourceValueAsString();
                int ContactPersonEntry = arInvoiceForm.ComboBoxes["85"].GetDataSourceValueAsInteger();
                string ProjectCode = arInvoiceForm.EditTexts["14"].GetDataSourceValueAsString();
                int SalesEmployeeID = arInvoiceForm.ComboBoxes["20"].GetDataSourceValueAsInteger();

                string PaymentTerms = string.Empty;
                // Item "157" can be either an edit text or a combo box, so it is wrapped according
                // to its runtime type. Any other item type leaves PaymentTerms as string.Empty.
                var paymentComboBox = arInvoiceForm.Items["157"];
                switch (paymentComboBox.Type)
                {
                    case BoFormItemTypes.it_EDIT:
                        PaymentTerms = new B1EditText(paymentComboBox.InnerItem, arInvoiceForm).GetDataSourceValueAsString();
                        break;
                    case BoFormItemTypes.it_COMBO_BOX:
                        PaymentTerms = new B1ComboBox(paymentComboBox.InnerItem, arInvoiceForm).GetDataSourceValueAsString();
                        break;
                }

                int SeriesName = arInvoiceForm.ComboBoxes["47"].GetDataSourceValueAsInteger();
                string AlternativInvDate = arInvoiceForm.EditTexts["16"].GetDataSourceValueAsString();
                int ShippingTypeID = arInvoiceForm.ComboBoxes["88"].GetDataSourceValueAsInteger();
                decimal DocumentDiscount = arInvoiceForm.EditTexts["24"].GetDataSourceValueAsDecimal();
                int UnitID = arInvoiceForm.ComboBoxes["121"].GetDataSourceValueAsInteger();
                string Indicator = arInvoiceForm.ComboBoxes["120"].GetDataSourceValueAsString();

                // A shipping type of -1 is stored as 0.
                if (ShippingTypeID == -1) ShippingTypeID = 0; //Simulerer UserBlanks

                //Line information
                B1Matrix itemMatrix = arInvoiceForm.Matrixes["38"];
                List<InvoiceLine> lineCollection = new List<InvoiceLine>();
                B1DBDatasource invoice1Datasource = arInvoiceForm.DBDatasources["INV1"];
                // Column objects are resolved once before the loop and then re-read for each row
                // after GetLineData.
                B1Column templateNrColumn = itemMatrix.Columns["257"];
                B1Column itemCodeColumn = itemMatrix.Columns["1"];
                B1Column itemDescriptionColumn = itemMatrix.Columns["3"];
                B1Column quantityColumn = itemMatrix.Columns["11"];
                B1Column vatColumn = itemMatrix.Columns["18"];
                B1Column projectCodeColumn = itemMatrix.Columns["24"];
                B1Column costingCodeColumn = itemMatrix.Columns["30"];
                // These columns stay null unless multi-dimension cost accounting is enabled and
                // the matching dimension is active. The per-row reads below test the same
                // conditions, and the two sets of tests must stay identical or a null column will
                // be dereferenced.
                B1Column costingCode2Column = null;
                B1Column costingCode3Column = null;
                B1Column costingCode4Column = null;
                B1Column costingCode5Column = null;
                if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                {
                    if (CostAccountingHelper.Dimension2().Active)
                        costingCode2Column = itemMatrix.Columns["2003"];
                    if (CostAccountingHelper.Dimension3().Active)
                        costingCode3Column = itemMatrix.Columns["2002"];
                    if (CostAccountingHelper.Dimension4().Active)
                        costingCode4Column = itemMatrix.Columns["2001"];
                    if (CostAccountingHelper.Dimension5().Active)
                        costingCode5Column = itemMatrix.Columns["2000"];
                }
                B1Column accountColumn = itemMatrix.Columns["31"];
                B1Column salesEmployeeColumn = itemMatrix.Columns["27"];
                B1Column warehouseColumn = itemMatrix.Columns["15"];
                // Matrix rows are 1-based, so the loop runs from 1 to RowCount inclusive.
                // GetLineData(i) loads row i into the bound data sources, which is why both the
                // column reads and the INV1 reads of PriceBefDi and Currency return that row's
                // values.
                for (int i = 1; i <= itemMatrix.RowCount; i++)
                {
                    itemMatrix.GetLineData(i);
                    // Only rows with a blank column "257" after trimming are collected. For
                    // example, with three rows where row 2 holds "5", lines come from rows 1 and
                    // 3.
                    if (templateNrColumn.GetDataSourceValueAsString().Trim() == string.Empty)
                    {
                        string lineItemCode = itemCodeColumn.GetDataSourceValueAsString();
                        string lineItemDescription = itemDescriptionColumn.GetDataSourceValueAsString();
                        decimal lineQuantity = quantityColumn.GetDataSourceValueAsDecimal();
                        decimal lineUnitPrice = invoice1Datasource.GetValueAsDecimal("PriceBefDi");
                        string lineVatGroup = vatColumn.GetDataSourceValueAsString();
                        string lineCurrency = invoice1Datasource.GetValueAsString("Currency");
                        string lineProjectCode = projectCodeColumn.GetDataSourceValueAsString();
                        string lineCostingCode = costingCodeColumn.GetDataSourceValueAsString();
                        string lineAccount = accountColumn.GetDataSourceValueAsString();
                        int lineSalesEmployee = salesEmployeeColumn.GetDataSourceValueAsInteger();
                        decimal lineWarehouse = warehouseColumn.GetDataSourceValueAsDecimal();

                        string lineCostingCode2 = string.Empty;
                        string lineCostingCode3 = string.Empty;
                        string lineCostingCode4 = string.Empty;
                        string lineCostingCode5 = string.Empty;
                        if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                        {
                            if (CostAccountingHelper.Dimension2().Active)
                                lineCostingCode2 = costingCode2Column.GetDataSourceValueAsString();
                            if (CostAccountingHelper.Dimension3().Active)
                                lineCostingCode3 = costingCode3Column.GetDataSourceValueAsString();
                            if (CostAccountingHelper.Dimension4().Active)
                                lineCostingCode4 = costingCode4Column.GetDataSourceValueAsString();
                            if (CostAccountingHelper.Dimension5().Active)
                                lineCostingCode5 = costingCode5Column.GetDataSourceValueAsString();
                        }

                        // Each collected row becomes an InvoiceLine. Inactive dimensions pass
                        // string.Empty, and the last two arguments are fixed as false and 0.
                        lineCollection.Add(new InvoiceLine(lineItemCode, lineItemDescription, lineQuantity, lineUnitPrice, lineVatGroup, lineCurrency, lineProjectCode, lineCostingCode, lineAccount, lineSalesEmployee, lineWarehouse, lineCostingCode2, lineCostingCode3, lineCostingCode4, lineCostingCode5, false, 0));
                    }
                }

                // Header values and the collected lines go into a new Invoice, which opens a fresh
                // template form.
                new InvoiceTemplateForm().OpenForm(new Invoice(BusinesspartnerID,
                                                               CustomerReference,
                                                               ShippingTypeID,
                                                               ContactPersonEntry,
                                                               ProjectCode,
                                                               SalesEmployeeID,
                                                               PaymentTerms,
                                                               SeriesName,
                                                               AlternativInvDate,
                                                               DocumentDiscount,
                                                               UnitID,
                                                               Indicator,
                                                               lineCollection));
            }
            else
            {
                Notification.MessageBox(LRF.Translation.ServiceBasedInvoicesAreNotSupportedByRecurringInvoices);
            }
        }

        #endregion

        #endregion
    }
}
