/*
 * Runs a screen in the SAP Business One client that moves records from one sales employee to
 * another. The user picks the employee to replace and the new one, then loads the partners, open
 * opportunities, open sales and purchase documents and open activities tied to the first. These
 * appear in five grids on separate folder panes, where the user ticks rows and starts the run.
 * EventItem routes each item event of this form type to loading, executing, select-all handling,
 * linked-document opening, grid resets or resizing. Two one-character user data sources,
 * DataWasLoaded and SomethingWasSelectedInAGrid, carry state between these events and gate
 * execution. Execute collects the ticked rows into ObjectToUpdate entries, then hands them to a
 * WorkerClass on a new thread, which calls ReplaceSalesEmployeeController.Execute and shows its
 * result in UpdateResultSalesEmployeeForm.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Elderix.Utilities;
using MasterDataManager.LRF;
using MasterDataManager.ReplaceSalesEmployee.Control;
using MasterDataManager.ReplaceSalesEmployee.Model;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.UI.Events;

namespace MasterDataManager.ReplaceSalesEmployee.View
{
    /// <summary>
    /// The base class delivers menu, item and help events to the overrides here. Every helper below
    /// is static and receives the form as an argument, so no per-form state lives in fields. What
    /// the screen remembers between events is held in the form's own user data sources and data
    /// tables.
    /// </summary>
    public class ReplaceSalesEmployeeForm : ModuleFormAdapter
    {
        #region Constructors

        /// <summary>
        /// DefinedFormType is set to the same string that EventMenu matches as a menu UID and
        /// EventItem matches against FormTypeEx.
        /// </summary>
        public ReplaceSalesEmployeeForm(AddonData addonData) : base(addonData) { DefinedFormType = FormType; }

        #endregion

        #region Properties and Variables

        /// <summary>
        /// This string has three uses: it is the form type passed to B1Form when designing or
        /// loading the form, the menu UID that opens it in EventMenu, and the FormTypeEx filter at
        /// the start of EventItem.
        /// </summary>
        public const string FormType = "BOY_81_RSEF";
        
        /// <summary>
        /// The nested structs below hold only constants and act as named groups of item and column
        /// UIDs. The same strings are used when DesignForm builds the items and when later code
        /// looks them up, so an item looked up under a different string would not be found.
        /// </summary>
        private struct Button
        {
            public const string FindData = "BOY_B1";
            public const string Update = "BOY_B2";
        }

        private struct CheckBox
        {
            public const string UseTransactions = "BOY_CK1";
        }

        private struct ComboBox
        {
            /// <summary>
            /// The employee to replace drives every Find query and clears all grids when changed;
            /// the new employee is only read when the checks and the run take place.
            /// </summary>
            public const string SalesEmployeeToReplace = "BOY_CB1";
            public const string NewSalesEmployee = "BOY_CB2";
        }

        /// <summary>
        /// Each table struct pairs a data table UID with its column UIDs. The column UIDs double as
        /// SQL aliases in the Find queries, so query output lands in the matching columns, and the
        /// Format and Get methods address grid columns by these same names.
        /// </summary>
        private struct DataTable
        {
            public struct BusinessPartners
            {
                public const string Uid = "BOY_DT1";

                public struct Columns
                {
                    /// <summary>
                    /// Include columns are one-character alphanumeric columns that the Find queries
                    /// fill with 'N'. The grids show them as check boxes and the Get methods read
                    /// them back with GetValueAsBoolean.
                    /// </summary>
                    public const string Include = "BOY_DT1A";
                    public const string BpCardCode = "BOY_DT1B";
                    public const string BpName = "BOY_DT1C";
                }
            }

            public struct SalesOpportunities
            {
                public const string Uid = "BOY_DT2";

                public struct Columns
                {
                    public const string Include = "BOY_DT2A";
                    public const string OpportunityId = "BOY_DT2B";
                    public const string BpCardCode = "BOY_DT2C";
                    public const string BpName = "BOY_DT2D";
                    public const string Notes = "BOY_DT2E";
                }
            }

            public struct OpenSalesDocuments
            {
                public const string Uid = "BOY_DT3";

                public struct Columns
                {
                    public const string Include = "BOY_DT3A";
                    /// <summary>
                    /// DocEntry and ObjectType together identify a document for the linked-button
                    /// override and for the update entries. DocEntry is hidden in the grid, and
                    /// DocNum is the number the user sees.
                    /// </summary>
                    public const string SalesDocumentDocEntry = "BOY_DT3B";
                    public const string SalesDocumentObjectType = "BOY_DT3C";
                    public const string SalesDocumentDocNum = "BOY_DT3D";
                    public const string BpCardCode = "BOY_DT3E";
                    public const string BpName = "BOY_DT3F";
                    public const string Notes = "BOY_DT3G";
                }
            }

            public struct OpenPurchaseDocuments
            {
                public const string Uid = "BOY_DT4";

                public struct Columns
                {
                    public const string Include = "BOY_DT4A";
                    public const string PurchaseDocumentDocEntry = "BOY_DT4B";
                    public const string PurchaseDocumentObjectType = "BOY_DT4C";
                    public const string PurchaseDocumentDocNum = "BOY_DT4D";
                    public const string BpCardCode = "BOY_DT4E";
                    public const string BpName = "BOY_DT4F";
                    public const string Notes = "BOY_DT4G";
                }
            }

            public struct OpenActivities
            {
                public const string Uid = "BOY_DT5";

                public struct Columns
                {
                    public const string Include = "BOY_DT5A";
                    public const string ActivityId = "BOY_DT5B";
                    public const string BpCardCode = "BOY_DT5C";
                    public const string BpName = "BOY_DT5D";                    
                }
            }
        }

        /// <summary>
        /// AddRangeEx creates the folders under this prefix. OpenForm clicks the prefix plus "_"
        /// plus 1, which gives "BOY_F1_1", while HandleFolderPaneSwitch and ResizeFolder use the
        /// bare prefix.
        /// </summary>
        private struct Folder
        {
            public const string FolderPrefix = "BOY_F1";
        }

        /// <summary>
        /// Grid UIDs are what EventItem compares in IsItemPressed and IsColumnLinkedButtonPressed,
        /// so each grid's clicks are told apart by these values.
        /// </summary>
        private struct Grid
        {
            public const string BusinessPartners = "BOY_G1";
            public const string SalesOpportunities = "BOY_G2";
            public const string OpenSalesDocuments = "BOY_G3";
            public const string OpenPurchaseDocuments = "BOY_G4";
            public const string OpenActivities = "BOY_G5";
        }

        /// <summary>
        /// Pane numbers tie each grid to its folder: AddToPane puts a grid on one pane, and
        /// DesignForm's caption dictionary labels the folder for the same number, so only the grid
        /// of the active folder is shown.
        /// </summary>
        private struct PaneLevel
        {
            public const Int32 BusinessPartners = 1;
            public const Int32 SalesOppotunities = 2;
            public const Int32 OpenSalesDocuments = 3;            
            public const Int32 OpenPurchaseDocuments = 4;
            public const Int32 OpenActivities = 5;
        }

        private struct StaticText
        {
            public const string SalesEmployeeToReplace = "BOY_S1";
            public const string NewSalesEmployee = "BOY_S2";
            public const string PlacesToReplace = "BOY_S3";
        }

        /// <summary>
        /// The first three entries bind the check box and the two combo boxes. The last two are
        /// internal flags stored as one-character text and read through ValueAsBoolean;
        /// GridSelectionChanged and DataWasLoaded write them, and ReplaceSalesEmployee tests them.
        /// </summary>
        private struct Userdatasources
        {
            public const string UseTransactions = "BOY_U1";
            public const string SalesEmployeeToReplace = "BOY_U2";
            public const string NewSalesEmployee = "BOY_U3";
            public const string SomethingWasSelectedInAGrid = "BOY_U4";
            public const string DataWasLoaded = "BOY_U5";
        }

        #endregion

        #region Native events

        /// <summary>
        /// The form opens when the menu whose UID equals FormType fires. OpenForm runs only on the
        /// after-action pass of that menu event.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                case FormType:
                    if (!pVal.BeforeAction)
                        OpenForm();
                    break;
            }
        }

        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            // The base handler has already seen the event; only events from forms of this type go
            // further.
            if (pVal.FormTypeEx != FormType)
                return;

            // Folder switching is handled on every event before the checks below. Each check
            // returns after its first match, so the order of the checks decides which handler a
            // click reaches.
            pVal.HandleFolderPaneSwitch(eventForm, Folder.FolderPrefix);

            if (pVal.IsItemPressed(Button.FindData))
            {
                LoadEmployeeData(eventForm);
                return;
            }
            if (pVal.IsItemPressed(Button.Update))
            {
                ReplaceSalesEmployee(eventForm);
                return;
            }
            // Row -1 is the column header, and a header click on an Include column goes to
            // Module.HandleSelectAll with the grid's data table. The five header checks must stay
            // ahead of the plain Include checks further down, which have no row condition and
            // would otherwise catch header clicks too.
            if (pVal.IsItemPressed(Grid.BusinessPartners, DataTable.BusinessPartners.Columns.Include) && pVal.Row == -1)
            {
                B1Grid grid = eventForm.Grids[pVal.ItemUID];
                Module.HandleSelectAll(eventForm, pVal.ColUID, grid.DataTable);
                // The flag is set on any click in an Include column, whether rows end up checked
                // or not. It only records that the user touched a selection; the actual set of
                // rows is read from the Include values when Execute collects them.
                GridSelectionChanged(eventForm, true);
                return;
            }
            if (pVal.IsItemPressed(Grid.SalesOpportunities, DataTable.SalesOpportunities.Columns.Include) && pVal.Row == -1)
            {
                B1Grid grid = eventForm.Grids[pVal.ItemUID];
                Module.HandleSelectAll(eventForm, pVal.ColUID, grid.DataTable);
                GridSelectionChanged(eventForm, true);
                return;
            }
            if (pVal.IsItemPressed(Grid.OpenSalesDocuments, DataTable.OpenSalesDocuments.Columns.Include) && pVal.Row == -1)
            {
                B1Grid grid = eventForm.Grids[pVal.ItemUID];
                Module.HandleSelectAll(eventForm, pVal.ColUID, grid.DataTable);
                GridSelectionChanged(eventForm, true);
                return;
            }
            if (pVal.IsItemPressed(Grid.OpenPurchaseDocuments, DataTable.OpenPurchaseDocuments.Columns.Include) && pVal.Row == -1)
            {
                B1Grid grid = eventForm.Grids[pVal.ItemUID];
                Module.HandleSelectAll(eventForm, pVal.ColUID, grid.DataTable);
                GridSelectionChanged(eventForm, true);
                return;
            }
            if (pVal.IsItemPressed(Grid.OpenActivities, DataTable.OpenActivities.Columns.Include) && pVal.Row == -1)
            {
                B1Grid grid = eventForm.Grids[pVal.ItemUID];
                Module.HandleSelectAll(eventForm, pVal.ColUID, grid.DataTable);
                GridSelectionChanged(eventForm, true);
                return;
            }
            // A click on a single Include cell sets the same flag without reading the new cell
            // value.
            if (pVal.IsItemPressed(Grid.BusinessPartners, DataTable.BusinessPartners.Columns.Include))
            {
                GridSelectionChanged(eventForm, true);
                return;
            }
            if (pVal.IsItemPressed(Grid.SalesOpportunities, DataTable.SalesOpportunities.Columns.Include))
            {
                GridSelectionChanged(eventForm, true);
                return;
            }
            if (pVal.IsItemPressed(Grid.OpenSalesDocuments, DataTable.OpenSalesDocuments.Columns.Include))
            {
                GridSelectionChanged(eventForm, true);
                return;
            }
            if (pVal.IsItemPressed(Grid.OpenPurchaseDocuments, DataTable.OpenPurchaseDocuments.Columns.Include))
            {
                GridSelectionChanged(eventForm, true);
                return;
            }
            if (pVal.IsItemPressed(Grid.OpenActivities, DataTable.OpenActivities.Columns.Include))
            {
                GridSelectionChanged(eventForm, true);
                return;
            }
            // One linked object type is set for the whole DocNum column, while the rows hold
            // several document types. So the standard link is cancelled, and the override picks
            // the form from the row's own object type. GetDataTableRowIndex maps the clicked grid
            // row to its data table row, which can differ once the user has sorted a column.
            if (pVal.IsColumnLinkedButtonPressed(Grid.OpenSalesDocuments, DataTable.OpenSalesDocuments.Columns.SalesDocumentDocNum))
            {
                // if is not the following, we need to cancel the openning of the standard form
                pVal.BubbleEvent = false;
                // overrides the linked form
                SalesDocumentsGoldenArrowOverride(eventForm, eventForm.Grids[Grid.OpenSalesDocuments].GetDataTableRowIndex(pVal.Row));
                return;
            }
            // Purchase documents get the same handling, with the row mapped through the purchase
            // grid before the override reads it.
            if (pVal.IsColumnLinkedButtonPressed(Grid.OpenPurchaseDocuments, DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocNum))
            {
                // if is not the following, we need to cancel the openning of the standard form
                pVal.BubbleEvent = false;
                // overrides the linked form
                PurchaseDocumentGoldenArrowOverride(eventForm, eventForm.Grids[Grid.OpenPurchaseDocuments].GetDataTableRowIndex(pVal.Row));
                return;
            }
            // Changing the employee to replace empties all grids and clears both flags. This stops
            // rows loaded for the previous employee from being executed under the new choice.
            // ItemChanged limits the reset to an actual change of value.
            if (pVal.IsComboSelect(ComboBox.SalesEmployeeToReplace) && pVal.ItemChanged)
            {
                ResetAllGrids(eventForm);
                return;
            }
            // Only the folder follows the new form size; the grids keep the size set in
            // DesignForm.
            if (pVal.IsFormResized(eventForm))
            {
                ResizeFolder(eventForm);
            }
        }

        #endregion

        #region Form creation

        /// <summary>
        /// Opens the form
        /// </summary>
        static void OpenForm()
        {
            // DesignForm either loads the saved design or builds it. The steps after it run on
            // every opening, whichever way the design was obtained.
            B1Form form = DesignForm();
            
            try
            {
                // The grids are formatted while still empty, so captions, check boxes and hidden
                // columns are in place before any data is loaded. Each Find method formats its own
                // grid again after its query.
                FormatBusinessPartnerGrid(form.Grids[Grid.BusinessPartners]);
                FormatSalesOpportunitiesGrid(form.Grids[Grid.SalesOpportunities]);
                FormatOpenSalesDocumentsGrid(form.Grids[Grid.OpenSalesDocuments]);
                FormatOpenPurchaseDocumentsGrid(form.Grids[Grid.OpenPurchaseDocuments]);
                FormatOpenActivitiesGrid(form.Grids[Grid.OpenActivities]);

                // reset the datasource values
                form.UserDatasources[Userdatasources.DataWasLoaded].ValueAsBoolean = false;
                // Both flags start false, so ReplaceSalesEmployee refuses to run until Find Data
                // has loaded data and a selection click has happened.
                form.UserDatasources[Userdatasources.SomethingWasSelectedInAGrid].ValueAsBoolean = false;

                // comboboxes
                var salesEmployees = SBO.Businesslogic.ValidValuesHelper.Common.SalesEmployees;
                // Both combo boxes get the same sales employee list from ValidValuesHelper, and
                // et_ValueDescription shows each entry's value with its description. The chosen
                // value reaches the bound user data source. ReplaceSalesEmployee compares it as
                // text and Execute reads it as an integer.
                var senior = form.ComboBoxes[ComboBox.SalesEmployeeToReplace];
                senior.SetValidValues(salesEmployees);
                senior.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                var target = form.ComboBoxes[ComboBox.NewSalesEmployee];
                target.SetValidValues(salesEmployees);
                target.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;

                // show the first folder
                ((B1Item)form.Folders[Folder.FolderPrefix + "_" + 1]).Click();
                // The form is frozen here and released in the finally block, which also runs when
                // any earlier step in the try throws.
                form.Freeze();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Designs the form
        /// </summary>
        /// <returns></returns>
        static B1Form DesignForm()
        {
            // GetFromXml returns null when no saved design exists. In that case the form is built
            // item by item at 725 by 530 with a fixed border, then stored by SaveToXML at the end,
            // so later openings take the saved design and skip this block.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.ReplaceSalesEmployee,FormType,SAPbouiCOM.BoFormBorderStyle.fbs_Fixed,725,530);
                
                // user datasources
                form.UserDatasources.Add(Userdatasources.UseTransactions, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                // The combo sources are long text of 155 characters. The check box and the two
                // flags use one-character short text, which is read back through ValueAsBoolean.
                form.UserDatasources.Add(Userdatasources.SalesEmployeeToReplace, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 155);
                form.UserDatasources.Add(Userdatasources.NewSalesEmployee, SAPbouiCOM.BoDataType.dt_LONG_TEXT, 155);
                // custom variables
                form.UserDatasources.Add(Userdatasources.SomethingWasSelectedInAGrid, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(Userdatasources.DataWasLoaded, SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 1);

                // datatables
                var businessPartnersDataTable = form.DataTables.Add(DataTable.BusinessPartners.Uid);
                // Column names and types here must line up with the SELECT lists of the Find
                // queries, whose aliases are these same UIDs. The one-character Include column is
                // the one the grid shows as a check box.
                businessPartnersDataTable.Columns.Add(DataTable.BusinessPartners.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                businessPartnersDataTable.Columns.Add(DataTable.BusinessPartners.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                businessPartnersDataTable.Columns.Add(DataTable.BusinessPartners.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 150);
                var openSalesOpportunitiesDataTable = form.DataTables.Add(DataTable.SalesOpportunities.Uid);
                openSalesOpportunitiesDataTable.Columns.Add(DataTable.SalesOpportunities.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                openSalesOpportunitiesDataTable.Columns.Add(DataTable.SalesOpportunities.Columns.OpportunityId, SAPbouiCOM.BoFieldsType.ft_Integer, 11);
                openSalesOpportunitiesDataTable.Columns.Add(DataTable.SalesOpportunities.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                openSalesOpportunitiesDataTable.Columns.Add(DataTable.SalesOpportunities.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 150);
                openSalesOpportunitiesDataTable.Columns.Add(DataTable.SalesOpportunities.Columns.Notes, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                var openSalesDocumentsDataTable = form.DataTables.Add(DataTable.OpenSalesDocuments.Uid);
                openSalesDocumentsDataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                openSalesDocumentsDataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.SalesDocumentDocEntry, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                openSalesDocumentsDataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.SalesDocumentObjectType, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
                openSalesDocumentsDataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.SalesDocumentDocNum, SAPbouiCOM.BoFieldsType.ft_Integer,254);
                openSalesDocumentsDataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                openSalesDocumentsDataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                openSalesDocumentsDataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.Notes, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                var openPurchaseDocumentsDataTable = form.DataTables.Add(DataTable.OpenPurchaseDocuments.Uid);
                openPurchaseDocumentsDataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                openPurchaseDocumentsDataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocEntry, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                openPurchaseDocumentsDataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentObjectType, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
                openPurchaseDocumentsDataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocNum, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                openPurchaseDocumentsDataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                openPurchaseDocumentsDataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                openPurchaseDocumentsDataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.Notes, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                var openActivitiesDataTable = form.DataTables.Add(DataTable.OpenActivities.Uid);
                openActivitiesDataTable.Columns.Add(DataTable.OpenActivities.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                openActivitiesDataTable.Columns.Add(DataTable.OpenActivities.Columns.ActivityId, SAPbouiCOM.BoFieldsType.ft_Integer, 11);
                openActivitiesDataTable.Columns.Add(DataTable.OpenActivities.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                openActivitiesDataTable.Columns.Add(DataTable.OpenActivities.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 150);
                
                // static texts and other visual objects
                var seniorLabel = form.StaticTexts.Add(StaticText.SalesEmployeeToReplace, Translation.SalesEmployeeToReplace, 125);
                var targetLabel = form.StaticTexts.Add(StaticText.NewSalesEmployee, Translation.NewSalesEmployee, 100);
                var placesToReplaceLabel = form.StaticTexts.Add(StaticText.PlacesToReplace, Translation.PlacesToReplace, 100);
                placesToReplaceLabel.TextStyle = SAPbouiCOM.BoTextStyle.ts_BOLD;

                // Update is added through AddOk with the Execute caption, and AddCancel adds the
                // cancel button. EventItem sends clicks on Update to ReplaceSalesEmployee and
                // clicks on FindData to LoadEmployeeData.
                var findDataButton = form.Buttons.Add(Button.FindData, Translation.FindData,85,14);
                form.Buttons.AddOk(Button.Update, Translation.Execute);
                form.Buttons.AddCancel();

                // The combos and the check box are bound to their user data sources.
                // ReplaceSalesEmployee, LoadEmployeeData and Execute read the selection from those
                // sources, not from the items.
                var salesEmployeeToReplace = form.ComboBoxes.Add(ComboBox.SalesEmployeeToReplace, true, Userdatasources.SalesEmployeeToReplace, 170);
                var target = form.ComboBoxes.Add(ComboBox.NewSalesEmployee, true, Userdatasources.NewSalesEmployee, 170);
                var useTransactions = form.CheckBoxes.Add(CheckBox.UseTransactions, Translation.UseTransactionsRollbackIfOneOrMoreFails, Userdatasources.UseTransactions, 250);

                // Each grid gets its own pane number and its data table created above, and all
                // five share one size.
                var businessPartners = form.Grids.AddToPane(PaneLevel.BusinessPartners, Grid.BusinessPartners, businessPartnersDataTable, 690, 390);
                var salesOpportunities = form.Grids.AddToPane(PaneLevel.SalesOppotunities, Grid.SalesOpportunities, openSalesOpportunitiesDataTable, 690, 390);
                var openSalesDocuments = form.Grids.AddToPane(PaneLevel.OpenSalesDocuments, Grid.OpenSalesDocuments, openSalesDocumentsDataTable, 690, 390);
                var openPurchaseDocuments = form.Grids.AddToPane(PaneLevel.OpenPurchaseDocuments, Grid.OpenPurchaseDocuments, openPurchaseDocumentsDataTable, 690, 390);
                var openActivities = form.Grids.AddToPane(PaneLevel.OpenActivities, Grid.OpenActivities, openActivitiesDataTable, 690, 390);

                // Folder captions are keyed by pane level, and AddRangeEx creates one folder per
                // entry at 700 by 400. Against the 725 by 530 form, that leaves the same 25 and
                // 130 margins that ResizeFolder keeps.
                var gridsNames = new Dictionary<Int32, String>
                {
                    {PaneLevel.BusinessPartners, Translation.BusinessPartners},
                    {PaneLevel.SalesOppotunities, Translation.SalesOpportunities},
                    {PaneLevel.OpenSalesDocuments, Translation.OpenSalesDocuments},
                    {PaneLevel.OpenPurchaseDocuments, Translation.OpenPurchaseDocuments},
                    {PaneLevel.OpenActivities, Translation.OpenActivities},
                };

                form.Folders.AddRangeEx(Folder.FolderPrefix, gridsNames, 700, 400, 5, 35);
                // position items
                seniorLabel.Move(5, 5);
                // The first label is moved to the corner, and PlaceItems lays the remaining combo,
                // label, combo and button out in one row after it. The bold label then goes below
                // the first label, and the check box is placed next to item "2".
                form.PlaceItems(5, false, 10, 1, seniorLabel, salesEmployeeToReplace, targetLabel, target,findDataButton);
                placesToReplaceLabel.PlaceBelow(seniorLabel);
                useTransactions.PlaceRightTo("2");
                
                // Every grid sits at the same position; the folder panes decide which one is
                // visible.
                businessPartners.Move(10, 60);
                salesOpportunities.Move(10, 60);
                openSalesDocuments.Move(10, 60);
                openPurchaseDocuments.Move(10, 60);
                openActivities.Move(10, 60);
                
                // tab order
                form.SetTabOrder(new[] {ComboBox.SalesEmployeeToReplace, ComboBox.NewSalesEmployee});

                // save
                form.SaveToXML();
            }

            return form;
        }

        #endregion

        #region Methods for this form

        /// <summary>
        /// Executes the incremental updates
        /// </summary>
        /// <param name="form"></param>
        static void Execute(B1Form form)
        {
            // The run settings are read once, on the UI thread, before anything is handed to the
            // worker. The employee values are taken as integers here, while ReplaceSalesEmployee
            // checked them as text.
            var useTransactions = form.UserDatasources[Userdatasources.UseTransactions].ValueAsBoolean;
            var newSalesEmployee = form.UserDatasources[Userdatasources.NewSalesEmployee].ValueAsInteger;
            var oldSalesEmployee = form.UserDatasources[Userdatasources.SalesEmployeeToReplace].ValueAsInteger;

            // get all values to update
            var objectToUpdate = new List<ObjectToUpdate>();
            // All five collectors append to one list, in the order partners, opportunities, sales
            // documents, purchase documents, activities. Each entry carries its own object type
            // string, so one list holds every kind of record.
            GetBusinessPartnersToUpdate(form, objectToUpdate);
            GetSalesOpportunityIdsToUpdate(form, objectToUpdate);
            GetOpenSalesDocumentsToUpdate(form, objectToUpdate);
            GetOpenPurchaseDocumentsToUpdate(form, objectToUpdate);
            GetOpenActivityIdsToUpdate(form, objectToUpdate);

            try
            {
                // The worker gets the finished list and the values read above, not the form's
                // tables. Clearing the grids right after the thread starts therefore does not
                // change what it processes. This catch only covers creating and starting the
                // thread; errors during the update are handled inside WorkerClass.ExecuteUpdate.
                var thread = new Thread(new WorkerClass(form, objectToUpdate, oldSalesEmployee, newSalesEmployee, useTransactions).ExecuteUpdate);
                thread.Start();
            }
            catch (Exception ex)
            {
                Notification.MessageBox(Translation.UnexpectedError + ex);
            }

            //lets re-set the grids to force the user to search again
            ResetAllGrids(form);
        }

        /// <summary>
        /// Opens the purchase document of a data table row by its DocEntry, choosing the form from
        /// the row's object type string. Some types open through SboApplication.OpenForm with a
        /// form object. The others activate a menu item, capture the active form, activate a second
        /// menu item, write the DocEntry into edit text "8" and click button "1". The capture comes
        /// before the second activation so the values go to the form just opened. Types outside the
        /// switch open nothing, because the standard link was already cancelled in EventItem.
        /// </summary>
        static void PurchaseDocumentGoldenArrowOverride(B1Form form, Int32 row)
        {
            var dt = form.DataTables[DataTable.OpenPurchaseDocuments.Uid];
            // Both values are read as strings: the switch compares the type with string literals,
            // and both opening paths take the DocEntry as text.
            var objType = dt.GetValueAsString(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentObjectType, row);
            var docEntry = dt.GetValueAsString(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocEntry, row);

            switch (objType)
            {
                case "1470000113": // purchase request
                    SBO.UI.B1MenuItem.ActivateMenuItem("39724");
                    var pr = B1Form.ActiveForm;
                    SBO.UI.B1MenuItem.ActivateMenuItem("1281");
                    pr.EditTexts["8"].ValueAsString = docEntry;
                    pr.Buttons["1"].Click();
                    break;
                case "540000006": // purchase quotation
                    SBO.UI.B1MenuItem.ActivateMenuItem("39698");
                    var pq = B1Form.ActiveForm;
                    SBO.UI.B1MenuItem.ActivateMenuItem("1281");
                    pq.EditTexts["8"].ValueAsString = docEntry;
                    pq.Buttons["1"].Click();
                    break;
                case "22": // purchase order
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_PurchaseOrder, string.Empty, docEntry);
                    break;
                case "20": // goods receipt
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_PurchaseDeliveryNote, string.Empty, docEntry);
                    break;
                case "21": // goods return
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_PurchaseReturns, string.Empty, docEntry);
                    break;
                case "204": // down payment
                    SBO.UI.B1MenuItem.ActivateMenuItem("2317");
                    var dp = B1Form.ActiveForm;
                    SBO.UI.B1MenuItem.ActivateMenuItem("1281");
                    dp.EditTexts["8"].ValueAsString = docEntry;
                    dp.Buttons["1"].Click();
                    break;
                case "18": // ap reserve invoice
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_PurchaseInvoice, string.Empty, docEntry);
                    break;
                case "19": // ap credit memo
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_PurchaseInvoiceCreditMemo, string.Empty, docEntry);
                    break;
            }
        }

        /// <summary>
        /// Uses the same scheme as the purchase override, for sales documents. Most types open
        /// through SboApplication.OpenForm with the DocEntry, and one type goes through the
        /// menu-activation sequence. A row whose type has no case opens nothing.
        /// </summary>
        static void SalesDocumentsGoldenArrowOverride(B1Form form, Int32 row)
        {
            var dt = form.DataTables[DataTable.OpenSalesDocuments.Uid];
            
            var docEntry = dt.GetValueAsString(DataTable.OpenSalesDocuments.Columns.SalesDocumentDocEntry, row);
            var objType = dt.GetValueAsString(DataTable.OpenSalesDocuments.Columns.SalesDocumentObjectType, row);

            switch (objType)
            {
                case "23": // sales quotation
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_Quotation, string.Empty, docEntry);
                    break;
                case "17": // sales order
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_Order, string.Empty, docEntry);
                    break;
                case "15": // delivery
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_DeliveryNotes, string.Empty, docEntry);
                    break;
                case "16": // returns
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_Returns, string.Empty, docEntry);
                    break;
                case "203": // ar down payment
                    SBO.UI.B1MenuItem.ActivateMenuItem("2071");
                    var dp = B1Form.ActiveForm;
                    SBO.UI.B1MenuItem.ActivateMenuItem("1281");
                    dp.EditTexts["8"].ValueAsString = docEntry;
                    dp.Buttons["1"].Click();
                    break;
                case "13": // ar invoice
                    Connection.SboApplication.OpenForm(SAPbouiCOM.BoFormObjectEnum.fo_Invoice, string.Empty, docEntry);                    
                    break;
            }
        }

        /// <summary>
        /// Called upon button update click event
        /// </summary>
        /// <param name="form"></param>
        static void ReplaceSalesEmployee(B1Form form)
        {
            var newSalesEmp = form.UserDatasources[Userdatasources.NewSalesEmployee].ValueAsString;
            var oldSalesEmp = form.UserDatasources[Userdatasources.SalesEmployeeToReplace].ValueAsString;

            // The checks run in a fixed order and stop at the first failure with a status bar
            // error: both employees empty, new one empty, old one empty, same employee, no data
            // loaded, nothing clicked, and then the confirmation prompt. The empty checks come
            // before the equality test, so two empty selections report the missing employees. For
            // example, old "4" and new "4" pass the empty checks and stop at
            // ThisIsTheSameEmployee.
            if ((newSalesEmp.Equals(String.Empty)) && (oldSalesEmp.Equals(String.Empty)))
            {
                Notification.StatusbarError(Translation.YouHaveToSelectEmployees);
                return;
            }
            if ((newSalesEmp.Equals(String.Empty)) && (!oldSalesEmp.Equals(String.Empty)))
            {
                Notification.StatusbarError(Translation.YouHaveToSelectANewEmployee);
                return;
            }
            if ((!newSalesEmp.Equals(String.Empty)) && (oldSalesEmp.Equals(String.Empty)))
            {
                Notification.StatusbarError(Translation.YouHaveToSelectAnEmployeeToReplace);
                return;
            }
            if (newSalesEmp.Equals(oldSalesEmp))
            {
                Notification.StatusbarError(Translation.ThisIsTheSameEmployee);
                return;
            }
            // DataWasLoaded is set only at the end of LoadEmployeeData and is cleared by every
            // reset. This check therefore passes only when Find Data has run since the last reset.
            if (!form.UserDatasources[Userdatasources.DataWasLoaded].ValueAsBoolean)
            {
                Notification.StatusbarError(Translation.NoDataHasBeenLoaded);
                return;
            }
            if (!form.UserDatasources[Userdatasources.SomethingWasSelectedInAGrid].ValueAsBoolean)
            {
                Notification.StatusbarError(Translation.NothingSelected);
                return;
            }
            if (!Notification.Prompt(Translation.AreYouSureYouWishToReplaceThisSalesEmployee))
                return;

            // Execute returns once the worker thread has started, so the flags below are cleared
            // while the update may still be running. Together with the grid reset inside Execute,
            // this forces a new Find Data before another run.
            Execute(form);
            // set grid changed control
            GridSelectionChanged(form, false);
            DataWasLoaded(form, false);
        }

        /// <summary>
        /// Writes the selection flag: true after any Include click, false after a reset or an
        /// execution.
        /// </summary>
        static void GridSelectionChanged(B1Form form, Boolean changed)
        {
            form.UserDatasources[Userdatasources.SomethingWasSelectedInAGrid].ValueAsBoolean = changed;
        }

        /// <summary>
        /// Writes the loaded flag: true at the end of LoadEmployeeData, false after a reset or an
        /// execution.
        /// </summary>
        static void DataWasLoaded(B1Form form, Boolean changed)
        {
            form.UserDatasources[Userdatasources.DataWasLoaded].ValueAsBoolean = changed;
        }

        /// <summary>
        /// Keeps the folder 25 narrower and 130 shorter than the form. At the design size of 725 by
        /// 530, this gives 700 by 400, the size AddRangeEx used.
        /// </summary>
        static void ResizeFolder(B1Form form)
        {
            var folder = form.Folders[Folder.FolderPrefix];
            folder.Width = form.Width - 25;
            folder.Height = form.Height - 130;
        }

        /// <summary>
        /// Called upon the 'find data' button click event
        /// </summary>
        /// <param name="form"></param>
        static void LoadEmployeeData(B1Form form)
        {
            // Loading needs only the employee to replace; the new employee is checked later, in
            // ReplaceSalesEmployee.
            if (form.UserDatasources[Userdatasources.SalesEmployeeToReplace].ValueAsString == string.Empty)
            {
                Notification.StatusbarWarning(Translation.YouHaveToSelectAnEmployee);
                return;
            }

            // Each Find method freezes the form, replaces its own table's rows and reformats its
            // grid. A query error is caught inside each method, so the other loads still run.
            FindBusinessPartners(form);
            FindOpenSalesOpportunities(form);
            FindOpenSalesDocuments(form);
            FindOpenPurchaseDocuments(form);
            FindOpenActivities(form);

            // The flag is set even when a query failed or returned no rows, since each Find method
            // handles its own errors.
            DataWasLoaded(form, true);
        }

        /// <summary>
        /// Finds all business partners with the selected employee
        /// </summary>
        /// <param name="form"></param>
        static void FindBusinessPartners(B1Form form)
        {
            // Fills the partner table with partners whose SlpCode equals the selected employee,
            // each row starting with 'N' in Include so nothing is selected after loading. The
            // employee reaches the query only as the @SlpCode parameter. With a HANA connection
            // the command is produced as HANA SQL; otherwise it uses prepared parameters, each
            // with its matching parsing option.
            try
            {
                form.Freeze();

                var employee = form.UserDatasources[Userdatasources.SalesEmployeeToReplace].ValueAsString;
                var sql = string.Empty;
                var sb = new SqlBuilder();
                sb.AppendFormat("SELECT DISTINCT 'N' AS {0},", DataTable.BusinessPartners.Columns.Include);
                sb.AppendFormat("T0.CardCode AS {0},", DataTable.BusinessPartners.Columns.BpCardCode);
                sb.AppendFormat("T0.CardName AS {0}", DataTable.BusinessPartners.Columns.BpName);
                sb.AppendFormat("FROM OCRD T0 WHERE T0.SlpCode = @SlpCode");
                sql += sb;
               
                var dataTable = form.DataTables[DataTable.BusinessPartners.Uid];
                var grid = form.Grids[Grid.BusinessPartners];
                // clear all data
                dataTable.Rows.Clear();
                try
                {
                    var execute = new SBO.DataAccess.DataLayerCommand(sql);
                    execute.AddParameter("@SlpCode", employee);
                    if (SBO.QuariFen.Addon.IsHanaConnection)
                        dataTable.ExecuteQuery(execute.CommandTextAsHanaSql, SBO.QueryParsingOptions.PreventTransactionTable);
                    else
                        dataTable.ExecuteQuery(execute.CommandTextWithPreparedParameters, SBO.QueryParsingOptions.IsPreparedQuery);

                }
                catch (Exception ex)
                {
                    // After showing the error, the columns are added again under the names that
                    // FormatBusinessPartnerGrid below looks up.
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + ex.Message);

                    dataTable.Columns.Add(DataTable.BusinessPartners.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                    dataTable.Columns.Add(DataTable.BusinessPartners.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                    dataTable.Columns.Add(DataTable.BusinessPartners.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 150);
                }
                // A first row without a card code is treated as no data, and the rows are cleared
                // so the grid shows no partnerless row.
                if (dataTable.GetValueAsString(DataTable.BusinessPartners.Columns.BpCardCode, 0) == String.Empty)
                    dataTable.Rows.Clear();
                FormatBusinessPartnerGrid(grid);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Finds all open sales opportunities
        /// </summary>
        /// <param name="form"></param>
        static void FindOpenSalesOpportunities(B1Form form)
        {
            // Loads open opportunities (Status 'O') where the employee appears on the header or on
            // any line in OPR1. Notes stays empty when the header matches and otherwise holds the
            // OnlyOnLines text, marking rows found through their lines only. That text is inlined
            // as a SQL literal, not bound as a parameter, which is why it passes through
            // PrepareAsSqlValue.
            try
            {
                form.Freeze();

                var employee = form.UserDatasources[Userdatasources.SalesEmployeeToReplace].ValueAsString;
                var sql = string.Empty;
                var sb = new SqlBuilder();
                sb.AppendFormat("SELECT DISTINCT 'N' AS {0} , ", DataTable.SalesOpportunities.Columns.Include);
                sb.AppendFormat("T0.OpprId AS {0} , ", DataTable.SalesOpportunities.Columns.OpportunityId);
                sb.AppendFormat("T0.CardCode AS {0} , ", DataTable.SalesOpportunities.Columns.BpCardCode);
                sb.AppendFormat("T0.CardName AS {0} ,", DataTable.SalesOpportunities.Columns.BpName);
                // For example, with selected employee 7, header SlpCode 5 and one line with
                // SlpCode 7, the OR branch returns the row and Notes gets the OnlyOnLines text.
                // With header SlpCode 7, Notes is empty.
                sb.AppendFormat("CASE WHEN T0.SlpCode = @SlpCode THEN '' ELSE '{0}' END AS {1} ",Elderix.Utilities.StringHelper.PrepareAsSqlValue( Translation.OnlyOnLines), DataTable.SalesOpportunities.Columns.Notes);
                sb.AppendFormat("FROM OOPR T0");
                sb.AppendFormat("WHERE T0.Status = 'O'");
                sb.AppendFormat("AND (T0.SlpCode = @SlpCode OR T0.OpprId IN (SELECT TS0.OpprId FROM OPR1 TS0 WHERE TS0.OpprId = T0.OpprId AND TS0.SlpCode = @SlpCode))");
                sql += sb;

                var dataTable = form.DataTables[DataTable.SalesOpportunities.Uid];
                var grid = form.Grids[Grid.SalesOpportunities];
                // clear all data
                dataTable.Rows.Clear();
                try
                {
                    var execute = new SBO.DataAccess.DataLayerCommand(sql);
                    execute.AddParameter("@SlpCode", employee);
                    if (SBO.QuariFen.Addon.IsHanaConnection)
                        dataTable.ExecuteQuery(execute.CommandTextAsHanaSql, SBO.QueryParsingOptions.PreventTransactionTable);
                    else
                        dataTable.ExecuteQuery(execute.CommandTextWithPreparedParameters, SBO.QueryParsingOptions.IsPreparedQuery);
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + ex.Message);

                    // On error, the columns are recreated under the names that the grid format
                    // below looks up.
                    dataTable.Columns.Add(DataTable.SalesOpportunities.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                    dataTable.Columns.Add(DataTable.SalesOpportunities.Columns.OpportunityId, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                    dataTable.Columns.Add(DataTable.SalesOpportunities.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                    dataTable.Columns.Add(DataTable.SalesOpportunities.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 150);
                }
                // An opportunity id of 0 in row 0 is treated as no data, and the rows are cleared.
                if (dataTable.GetValueAsInteger(DataTable.SalesOpportunities.Columns.OpportunityId, 0) == 0)
                    dataTable.Rows.Clear();
                FormatSalesOpportunitiesGrid(grid);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Finds all open sales documents
        /// </summary>
        /// <param name="form"></param>
        static void FindOpenSalesDocuments(B1Form form)
        {
            // Builds one SELECT per document code and joins them with UNION ALL into a single
            // statement. For each code, the header table is "O" plus the code and the line table
            // is the code plus "1"; "RDR" gives ORDR with lines RDR1. A document is listed when it
            // is open and the employee is on its header or on any line, with the same OnlyOnLines
            // note as for opportunities.
            try
            {
                form.Freeze();

                var employee = form.UserDatasources[Userdatasources.SalesEmployeeToReplace].ValueAsString;

                var docsAndLines = new[] { "QUT", "RDR", "DLN", "RDN", "DPI", "INV" };
                var sql = string.Empty;

                for (var x = 0; x < docsAndLines.Length; x++)
                {
                    var headerTain = "O" + docsAndLines[x];
                    var lineTable = docsAndLines[x] + "1";

                    var sb = new SqlBuilder();
                    sb.AppendFormat("SELECT DISTINCT 'N' AS {0} , ", DataTable.OpenSalesDocuments.Columns.Include);
                    sb.AppendFormat("T0.DocEntry AS {0} ,", DataTable.OpenSalesDocuments.Columns.SalesDocumentDocEntry);
                    sb.AppendFormat("T0.ObjType AS {0} , ", DataTable.OpenSalesDocuments.Columns.SalesDocumentObjectType);
                    sb.AppendFormat("T0.DocNum AS {0} , ", DataTable.OpenSalesDocuments.Columns.SalesDocumentDocNum);
                    sb.AppendFormat("T0.CardCode AS {0} ,", DataTable.OpenSalesDocuments.Columns.BpCardCode);
                    sb.AppendFormat("T0.CardName AS {0},", DataTable.OpenSalesDocuments.Columns.BpName);
                    sb.AppendFormat("CASE WHEN T0.SlpCode = @SlpCode THEN '' ELSE '{0}' END AS {1} ", Elderix.Utilities.StringHelper.PrepareAsSqlValue(Translation.OnlyOnLines), DataTable.OpenSalesDocuments.Columns.Notes);
                    sb.AppendFormat("FROM {0} T0", headerTain);
                    sb.AppendFormat("WHERE T0.DocStatus = 'O' ");
                    sb.AppendFormat("AND (T0.SlpCode = @SlpCode OR T0.DocEntry IN (SELECT TS0.DocEntry FROM {0} TS0 WHERE TS0.DocEntry = T0.DocEntry AND TS0.SlpCode = @SlpCode))", lineTable);

                    // UNION ALL follows every part except the last. With six codes that makes five
                    // joins, and the final SELECT ends the statement.
                    if (x != docsAndLines.Length - 1)
                        sb.AppendFormat("UNION ALL ");
                    sql += sb;
                }

                var dataTable = form.DataTables[DataTable.OpenSalesDocuments.Uid];
                var grid = form.Grids[Grid.OpenSalesDocuments];
                // clear all data
                dataTable.Rows.Clear();
                try
                {
                    var execute = new SBO.DataAccess.DataLayerCommand(sql);
                    // The single @SlpCode parameter serves every part of the union.
                    execute.AddParameter("@SlpCode", employee);
                    if (SBO.QuariFen.Addon.IsHanaConnection)
                        dataTable.ExecuteQuery(execute.CommandTextAsHanaSql, SBO.QueryParsingOptions.PreventTransactionTable);
                    else
                        dataTable.ExecuteQuery(execute.CommandTextWithPreparedParameters, SBO.QueryParsingOptions.IsPreparedQuery);
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + ex.Message);

                    dataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                    dataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.SalesDocumentDocEntry, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                    dataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.SalesDocumentObjectType, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
                    dataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.SalesDocumentDocNum, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                    dataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                    dataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                    dataTable.Columns.Add(DataTable.OpenSalesDocuments.Columns.Notes, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                }

                // An empty object type in row 0 is treated as no data, and the rows are cleared.
                if (dataTable.GetValueAsString(DataTable.OpenSalesDocuments.Columns.SalesDocumentObjectType, 0) == String.Empty)
                    dataTable.Rows.Clear();

                FormatOpenSalesDocumentsGrid(grid);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Finds all open purchase documents
        /// </summary>
        /// <param name="form"></param>
        static void FindOpenPurchaseDocuments(B1Form form)
        {
            // Applies the sales document query scheme to eight purchase codes, giving eight
            // SELECTs joined by seven UNION ALL. "POR", for example, becomes header OPOR with
            // lines POR1. Notes again marks documents matched only through their lines.
            try
            {
                form.Freeze();

                var employee = form.UserDatasources[Userdatasources.SalesEmployeeToReplace].ValueAsString;

                var docsAndLines = new[] { "PRQ", "PQT", "POR", "PDN", "RPD", "DPO", "RPC", "PCH" };
                var sql = string.Empty;

                for (var x = 0; x < docsAndLines.Length; x++)
                {
                    var headerTain = "O" + docsAndLines[x];
                    var lineTable = docsAndLines[x] + "1";

                    var sb = new SqlBuilder();
                    sb.AppendFormat("SELECT DISTINCT 'N' AS {0} , ", DataTable.OpenPurchaseDocuments.Columns.Include);
                    sb.AppendFormat("T0.DocEntry AS {0} ,", DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocEntry);
                    sb.AppendFormat("T0.ObjType AS {0} , ", DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentObjectType);
                    sb.AppendFormat("T0.DocNum AS {0} , ", DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocNum);
                    sb.AppendFormat("T0.CardCode AS {0} ,", DataTable.OpenPurchaseDocuments.Columns.BpCardCode);
                    sb.AppendFormat("T0.CardName AS {0},", DataTable.OpenPurchaseDocuments.Columns.BpName);
                    sb.AppendFormat("CASE WHEN T0.SlpCode = @SlpCode THEN '' ELSE '{0}' END AS {1} ", Elderix.Utilities.StringHelper.PrepareAsSqlValue(Translation.OnlyOnLines), DataTable.OpenPurchaseDocuments.Columns.Notes);
                    sb.AppendFormat("FROM {0} T0", headerTain);
                    sb.AppendFormat("WHERE T0.DocStatus = 'O' ");
                    sb.AppendFormat("AND (T0.SlpCode = @SlpCode OR T0.DocEntry IN (SELECT TS0.DocEntry FROM {0} TS0 WHERE TS0.DocEntry = T0.DocEntry AND TS0.SlpCode = @SlpCode))", lineTable);

                    if (x != docsAndLines.Length - 1)
                        sb.AppendFormat("UNION ALL ");
                    sql += sb;
                }

                var dataTable = form.DataTables[DataTable.OpenPurchaseDocuments.Uid];
                var grid = form.Grids[Grid.OpenPurchaseDocuments];

                // clear all data
                dataTable.Rows.Clear();
                try
                {
                    var execute = new SBO.DataAccess.DataLayerCommand(sql);
                    execute.AddParameter("@SlpCode", employee);
                    if (SBO.QuariFen.Addon.IsHanaConnection)
                        dataTable.ExecuteQuery(execute.CommandTextAsHanaSql, SBO.QueryParsingOptions.PreventTransactionTable);
                    else
                        dataTable.ExecuteQuery(execute.CommandTextWithPreparedParameters, SBO.QueryParsingOptions.IsPreparedQuery);
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + ex.Message);

                    dataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                    dataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocEntry, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                    dataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentObjectType, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 20);
                    dataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocNum, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                    dataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                    dataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 100);
                    dataTable.Columns.Add(DataTable.OpenPurchaseDocuments.Columns.Notes, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                }

                if (dataTable.GetValueAsString(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentObjectType, 0) == String.Empty)
                    dataTable.Rows.Clear();

                FormatOpenPurchaseDocumentsGrid(grid);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Finds all open activities
        /// </summary>
        /// <param name="form"></param>
        static void FindOpenActivities(B1Form form)
        {
            // Lists activities that are not closed and whose AttendUser is the user that OHEM
            // links to the selected sales employee through salesPrson. The comparison with '='
            // needs that subquery to return at most one user. The inner join with OCRD supplies
            // the partner name, so only activities whose card code exists in OCRD appear.
            try
            {
                form.Freeze();

                var employee = form.UserDatasources[Userdatasources.SalesEmployeeToReplace].ValueAsString;
                var sql = string.Empty;
                var sb = new SqlBuilder();
                sb.AppendFormat("SELECT DISTINCT 'N' AS {0} ,", DataTable.OpenActivities.Columns.Include);
                sb.AppendFormat("T0.ClgCode AS {0} ,", DataTable.OpenActivities.Columns.ActivityId);
                sb.AppendFormat("T0.CardCode AS {0} ,", DataTable.OpenActivities.Columns.BpCardCode);
                sb.AppendFormat("T0S.CardName AS {0}", DataTable.OpenActivities.Columns.BpName);
                sb.AppendFormat("FROM OCLG T0 JOIN OCRD T0S ON T0.CardCode = T0S.CardCode");
                sb.AppendFormat("WHERE T0.Closed != 'Y' ");
                sb.AppendFormat("AND T0.AttendUser = (SELECT T0.userId FROM OHEM T0 WHERE salesPrson = @SlpCode ) ");
                sb.AppendFormat("AND T0.CardCode = T0S.CardCode");
                sql += sb;

                var dataTable = form.DataTables[DataTable.OpenActivities.Uid];
                var grid = form.Grids[Grid.OpenActivities];
                // clear all data
                dataTable.Rows.Clear();
                try
                {
                    var execute = new SBO.DataAccess.DataLayerCommand(sql);
                    execute.AddParameter("@SlpCode", employee);
                    if (SBO.QuariFen.Addon.IsHanaConnection)
                        dataTable.ExecuteQuery(execute.CommandTextAsHanaSql, SBO.QueryParsingOptions.PreventTransactionTable);
                    else
                        dataTable.ExecuteQuery(execute.CommandTextWithPreparedParameters, SBO.QueryParsingOptions.IsPreparedQuery);
                }
                catch (Exception ex)
                {
                    Notification.MessageBox(Translation.AnErrorWasFoundInTheConditionSqlPleaseCorrectIt + Environment.NewLine + ex.Message);

                    dataTable.Columns.Add(DataTable.OpenActivities.Columns.Include, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 1);
                    dataTable.Columns.Add(DataTable.OpenActivities.Columns.ActivityId, SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                    dataTable.Columns.Add(DataTable.OpenActivities.Columns.BpCardCode, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 15);
                    dataTable.Columns.Add(DataTable.OpenActivities.Columns.BpName, SAPbouiCOM.BoFieldsType.ft_AlphaNumeric,150);
                }

                // An activity id of 0 in row 0 is treated as no data, and the rows are cleared.
                if (dataTable.GetValueAsInteger(DataTable.OpenActivities.Columns.ActivityId, 0) == 0)
                    dataTable.Rows.Clear();

                FormatOpenActivitiesGrid(grid);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Formats the business partner grid
        /// </summary>
        /// <param name="grid"></param>
        static void FormatBusinessPartnerGrid(B1Grid grid)
        {
            // Hides the row headers, blanks the Include caption and makes code and name sortable
            // and read-only. The card code is linked to business partner objects so its linked
            // button opens the partner. Include is not made read-only, and its clicks drive the
            // selection flag in EventItem.
            grid.RowHeaders.Width = 0;
            grid.CheckBoxColumns[DataTable.BusinessPartners.Columns.Include].TitleObject.Caption = string.Empty;            
            var customerCode = grid.EditTextColumns[DataTable.BusinessPartners.Columns.BpCardCode];
            customerCode.TitleObject.Caption = Translation.BpCode;
            customerCode.TitleObject.Sortable = true;
            customerCode.LinkedObjectType = SAPbobsCOM.BoObjectTypes.oBusinessPartners.ToString("d");
            customerCode.Editable = false;
            var customerName = grid.EditTextColumns[DataTable.BusinessPartners.Columns.BpName];
            customerName.TitleObject.Sortable = true;
            customerName.TitleObject.Caption = Translation.BpName;
            customerName.Editable = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Formats the sales opportunities grid
        /// </summary>
        /// <param name="grid"></param>
        static void FormatSalesOpportunitiesGrid(B1Grid grid)
        {
            // The id column links to opportunity objects and the code to business partners. All
            // data columns are sortable and read-only, and Notes shows the OnlyOnLines marker from
            // the query.
            grid.RowHeaders.Width = 0;
            grid.CheckBoxColumns[DataTable.SalesOpportunities.Columns.Include].TitleObject.Caption = string.Empty;
            var docEntry = grid.EditTextColumns[DataTable.SalesOpportunities.Columns.OpportunityId];
            docEntry.TitleObject.Caption = Translation.OpportunityId;
            docEntry.LinkedObjectType = SAPbobsCOM.BoObjectTypes.oOpportunities.ToString("d");
            docEntry.TitleObject.Sortable = true;
            docEntry.Editable = false;
            var customerCode = grid.EditTextColumns[DataTable.SalesOpportunities.Columns.BpCardCode];
            customerCode.TitleObject.Sortable = true;
            customerCode.TitleObject.Caption = Translation.BpCode;
            customerCode.LinkedObjectType = SAPbobsCOM.BoObjectTypes.oBusinessPartners.ToString("d");
            customerCode.Editable = false;
            var customerName = grid.EditTextColumns[DataTable.SalesOpportunities.Columns.BpName];
            customerName.TitleObject.Sortable = true;
            customerName.TitleObject.Caption = Translation.BpName;
            customerName.Editable = false;
            var notes = grid.EditTextColumns[DataTable.SalesOpportunities.Columns.Notes];
            notes.TitleObject.Caption = Translation.Notes;
            notes.TitleObject.Sortable = true;
            notes.Editable = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Formats the sales documents grid
        /// </summary>
        /// <param name="grid"></param>
        static void FormatOpenSalesDocumentsGrid(B1Grid grid)
        {
            // DocEntry stays in the table but is hidden, and the object type column is a combo
            // showing value and description. Valid values are added only while the column has
            // none: this method runs on opening and after every load, and each run would otherwise
            // add the same entries again.
            grid.RowHeaders.Width = 0;
            grid.CheckBoxColumns[DataTable.OpenSalesDocuments.Columns.Include].TitleObject.Caption = string.Empty;
            var docEntry = grid.EditTextColumns[DataTable.OpenSalesDocuments.Columns.SalesDocumentDocEntry];
            docEntry.Editable = false;
            docEntry.Visible = false;
            var mySalesDocTypeColumn = grid.ComboBoxColumns[DataTable.OpenSalesDocuments.Columns.SalesDocumentObjectType];
            mySalesDocTypeColumn.TitleObject.Sortable = true;
            mySalesDocTypeColumn.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_both;
            mySalesDocTypeColumn.TitleObject.Caption = Translation.SalesDocumentType;
            if (mySalesDocTypeColumn.ValidValues.Count == 0)
            {
                // The keys are BoObjectTypes values turned into their decimal text by
                // ToString("d"), in the same form as the ObjType values the query returns.
                var valid = new Dictionary<String, String>
                                    {
                                        { SAPbobsCOM.BoObjectTypes.oQuotations.ToString("d"),Translation.SalesQuotation},
                                        {SAPbobsCOM.BoObjectTypes.oOrders.ToString("d"),Translation.SalesOrder},
                                        {SAPbobsCOM.BoObjectTypes.oDeliveryNotes.ToString("d"),Translation.Delivery},
                                        {SAPbobsCOM.BoObjectTypes.oReturns.ToString("d"),Translation.Returns},
                                        {SAPbobsCOM.BoObjectTypes.oDownPayments.ToString("d"),Translation.ARDownPayment},
                                        {SAPbobsCOM.BoObjectTypes.oInvoices.ToString("d"),Translation.ARInvoice},
                                        {SAPbobsCOM.BoObjectTypes.oCreditNotes.ToString("d"),Translation.ARCreditMemo}
                                    };
                mySalesDocTypeColumn.SetValidValues(valid);
            }
            mySalesDocTypeColumn.Editable = false;
            var mySalesDocColumn = grid.EditTextColumns[DataTable.OpenSalesDocuments.Columns.SalesDocumentDocNum];
            mySalesDocColumn.TitleObject.Sortable = true;
            mySalesDocColumn.TitleObject.Caption = Translation.SalesDocumentNumber;
            // DocNum gets one fixed linked object type for all rows. Clicks on its linked button
            // are intercepted in EventItem and sent to SalesDocumentsGoldenArrowOverride.
            mySalesDocColumn.LinkedObjectType = "143";
            mySalesDocColumn.Editable = false;
            var partnerCode = grid.EditTextColumns[DataTable.OpenSalesDocuments.Columns.BpCardCode];
            partnerCode.TitleObject.Sortable = true;
            partnerCode.TitleObject.Caption = Translation.BpCode;
            partnerCode.LinkedObjectType = SAPbobsCOM.BoObjectTypes.oBusinessPartners.ToString("d");
            partnerCode.Editable = false;
            var customerName = grid.EditTextColumns[DataTable.OpenSalesDocuments.Columns.BpName];
            customerName.TitleObject.Sortable = true;
            customerName.TitleObject.Caption = Translation.BpName;
            customerName.Editable = false;
            var notes = grid.EditTextColumns[DataTable.OpenSalesDocuments.Columns.Notes];
            notes.TitleObject.Caption = Translation.Notes;
            notes.TitleObject.Sortable = true;
            notes.Editable = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// This is the purchase counterpart of the sales format: DocEntry is hidden, the type combo
        /// is filled once, and DocNum link clicks are intercepted in EventItem.
        /// </summary>
        static void FormatOpenPurchaseDocumentsGrid(B1Grid grid)
        {
            grid.RowHeaders.Width = 0;
            grid.CheckBoxColumns[DataTable.OpenPurchaseDocuments.Columns.Include].TitleObject.Caption = string.Empty;
            var docEntry = grid.EditTextColumns[DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocEntry];
            docEntry.Editable = false;
            docEntry.Visible = false;
            var purcDocTypeColumn = grid.ComboBoxColumns[DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentObjectType];
            purcDocTypeColumn.TitleObject.Sortable = true;
            purcDocTypeColumn.DisplayType = SAPbouiCOM.BoComboDisplayType.cdt_both;
            purcDocTypeColumn.TitleObject.Caption = Translation.PurchaseDocumentType;
            if (purcDocTypeColumn.ValidValues.Count == 0)
            {
                // Two keys are literal type codes rather than BoObjectTypes values; they are the
                // same strings that PurchaseDocumentGoldenArrowOverride switches on.
                var valid = new Dictionary<String, String>
                                    {
                                        { "1470000113",Translation.PurchaseRequest},
                                        {"540000006",Translation.PurchaseQuotation},
                                        {SAPbobsCOM.BoObjectTypes.oPurchaseOrders.ToString("d"),Translation.PurchaseOrder},
                                        {SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes.ToString("d"),Translation.GoodsReceiptPO},
                                        {SAPbobsCOM.BoObjectTypes.oPurchaseReturns.ToString("d"),Translation.GoodsReturn},
                                        {SAPbobsCOM.BoObjectTypes.oPurchaseDownPayments.ToString("d"),Translation.APDownPayment},
                                        {SAPbobsCOM.BoObjectTypes.oPurchaseInvoices.ToString("d"),Translation.APReserveInvoice},
                                        {SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes.ToString("d"),Translation.APCreditMemo}
                                    };
                purcDocTypeColumn.SetValidValues(valid);
            }
            purcDocTypeColumn.Editable = false;
            var purcDocColumn = grid.EditTextColumns[DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocNum];
            purcDocColumn.TitleObject.Sortable = true;
            purcDocColumn.TitleObject.Caption = Translation.PurchaseDocumentNumber;
            purcDocColumn.LinkedObjectType = "143";
            purcDocColumn.Editable = false;
            var partnerCode = grid.EditTextColumns[DataTable.OpenPurchaseDocuments.Columns.BpCardCode];
            partnerCode.TitleObject.Sortable = true;
            partnerCode.TitleObject.Caption = Translation.BpCode;
            partnerCode.LinkedObjectType = SAPbobsCOM.BoObjectTypes.oBusinessPartners.ToString("d");
            partnerCode.Editable = false;
            var customerName = grid.EditTextColumns[DataTable.OpenPurchaseDocuments.Columns.BpName];
            customerName.TitleObject.Sortable = true;
            customerName.TitleObject.Caption = Translation.BpName;
            customerName.Editable = false;
            var notes = grid.EditTextColumns[DataTable.OpenPurchaseDocuments.Columns.Notes];
            notes.TitleObject.Caption = Translation.Notes;
            notes.TitleObject.Sortable = true;
            notes.Editable = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Formats the open activities grid
        /// </summary>
        /// <param name="grid"></param>
        static void FormatOpenActivitiesGrid(B1Grid grid)
        {
            // The activity id links to activity objects and the code to business partners. Id,
            // code and name are sortable and read-only.
            grid.RowHeaders.Width = 0;
            grid.CheckBoxColumns[DataTable.OpenActivities.Columns.Include].TitleObject.Caption = string.Empty;
            var activityCode = grid.EditTextColumns[DataTable.OpenActivities.Columns.ActivityId];
            activityCode.TitleObject.Caption = Translation.ActivityId;
            activityCode.TitleObject.Sortable = true;
            activityCode.LinkedObjectType = SAPbobsCOM.BoObjectTypes.oActivities.ToString("d");
            activityCode.Editable = false;
            var customerCode = grid.EditTextColumns[DataTable.OpenActivities.Columns.BpCardCode];
            customerCode.TitleObject.Sortable = true;
            customerCode.TitleObject.Caption = Translation.BpCode;
            customerCode.LinkedObjectType = SAPbobsCOM.BoObjectTypes.oBusinessPartners.ToString("d");
            customerCode.Editable = false;
            var customerName = grid.EditTextColumns[DataTable.OpenActivities.Columns.BpName];
            customerName.TitleObject.Sortable = true;
            customerName.TitleObject.Caption = Translation.BpName;
            customerName.Editable = false;

            grid.AutoResizeColumns();
        }

        /// <summary>
        /// Parses all business partners that need to have their sales employee updated
        /// </summary>
        /// <param name="f"></param>
        static void GetBusinessPartnersToUpdate(B1Form f, List<ObjectToUpdate> businessPartnersToUpdate)
        {
            // Appends one entry per row whose Include reads true. The form is frozen during the
            // read and released in finally, also when a row read throws.
            try
            {
                f.Freeze();
                var dt = f.DataTables[DataTable.BusinessPartners.Uid];
                foreach (B1DataRow r in dt.Rows)
                {
                    if (r.GetValueAsBoolean(DataTable.BusinessPartners.Columns.Include))
                    {
                        // For a partner, the card code is both key and card code, the number is -1
                        // and the notes are empty.
                        var objectToUpdate = new ObjectToUpdate(r.GetValueAsString(DataTable.BusinessPartners.Columns.BpCardCode), SAPbobsCOM.BoObjectTypes.oBusinessPartners.ToString("d"), r.GetValueAsString(DataTable.BusinessPartners.Columns.BpCardCode), r.GetValueAsString(DataTable.BusinessPartners.Columns.BpName), -1, String.Empty);
                        businessPartnersToUpdate.Add(objectToUpdate);
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Gets all sales opportunities to update
        /// </summary>
        /// <param name="f"></param>
        /// <param name="salesOpportunityIdsToUpdate"></param>
        static void GetSalesOpportunityIdsToUpdate(B1Form f, List<ObjectToUpdate> salesOpportunityIdsToUpdate)
        {
            try
            {
                f.Freeze();
                var dt = f.DataTables[DataTable.SalesOpportunities.Uid];
                foreach (B1DataRow r in dt.Rows)
                {
                    if (r.GetValueAsBoolean(DataTable.SalesOpportunities.Columns.Include))
                    {
                        // For opportunities, the id is both the key and the number, and the row's
                        // notes are carried along.
                        var objectToUpdate = new ObjectToUpdate(r.GetValueAsInteger(DataTable.SalesOpportunities.Columns.OpportunityId), SAPbobsCOM.BoObjectTypes.oOpportunities.ToString("d"), r.GetValueAsString(DataTable.SalesOpportunities.Columns.BpCardCode), r.GetValueAsString(DataTable.SalesOpportunities.Columns.BpName), r.GetValueAsInteger(DataTable.SalesOpportunities.Columns.OpportunityId), r.GetValueAsString(DataTable.SalesOpportunities.Columns.Notes));
                        salesOpportunityIdsToUpdate.Add(objectToUpdate);
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Gets all open sales documents
        /// </summary>
        /// <param name="f"></param>
        /// <param name="openSalesDocumentsToUpdate"></param>
        static void GetOpenSalesDocumentsToUpdate(B1Form f, List<ObjectToUpdate> openSalesDocumentsToUpdate)
        {
            try
            {
                f.Freeze();
                var dt = f.DataTables[DataTable.OpenSalesDocuments.Uid];
                foreach (B1DataRow r in dt.Rows)
                {
                    if (r.GetValueAsBoolean(DataTable.OpenSalesDocuments.Columns.Include))
                    {
                        // Documents use DocEntry as key and DocNum as number, with the object type
                        // taken from the row, so entries for different document types stay apart.
                        var objectToUpdate = new ObjectToUpdate(r.GetValueAsInteger(DataTable.OpenSalesDocuments.Columns.SalesDocumentDocEntry), r.GetValueAsString(DataTable.OpenSalesDocuments.Columns.SalesDocumentObjectType), r.GetValueAsString(DataTable.OpenSalesDocuments.Columns.BpCardCode), r.GetValueAsString(DataTable.OpenSalesDocuments.Columns.BpName), r.GetValueAsInteger(DataTable.OpenSalesDocuments.Columns.SalesDocumentDocNum), r.GetValueAsString(DataTable.OpenSalesDocuments.Columns.Notes));
                        openSalesDocumentsToUpdate.Add(objectToUpdate);
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        static void GetOpenPurchaseDocumentsToUpdate(B1Form f, List<ObjectToUpdate> openPurchaseDocumentsToUpdate)
        {
            try
            {
                f.Freeze();
                var dt = f.DataTables[DataTable.OpenPurchaseDocuments.Uid];
                foreach (B1DataRow r in dt.Rows)
                {
                    if (r.GetValueAsBoolean(DataTable.OpenPurchaseDocuments.Columns.Include))
                    {
                        // Purchase documents fill the entry the same way as sales documents, from
                        // the purchase columns.
                        var objectToUpdate = new ObjectToUpdate(r.GetValueAsInteger(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocEntry), r.GetValueAsString(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentObjectType), r.GetValueAsString(DataTable.OpenPurchaseDocuments.Columns.BpCardCode), r.GetValueAsString(DataTable.OpenPurchaseDocuments.Columns.BpName), r.GetValueAsInteger(DataTable.OpenPurchaseDocuments.Columns.PurchaseDocumentDocNum), r.GetValueAsString(DataTable.OpenPurchaseDocuments.Columns.Notes));
                        openPurchaseDocumentsToUpdate.Add(objectToUpdate);
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Gets all selected open activities to update
        /// </summary>
        /// <param name="f"></param>
        /// <param name="openActivityIdsToUpdate"></param>
        static void GetOpenActivityIdsToUpdate(B1Form f, List<ObjectToUpdate> openActivityIdsToUpdate)
        {
            try
            {
                f.Freeze();
                var dt = f.DataTables[DataTable.OpenActivities.Uid];
                foreach (B1DataRow r in dt.Rows)
                {
                    if (r.GetValueAsBoolean(DataTable.OpenActivities.Columns.Include))
                    {
                        // Activities use their id as both key and number and carry no notes.
                        var objectToUpdate = new ObjectToUpdate(r.GetValueAsInteger(DataTable.OpenActivities.Columns.ActivityId), SAPbobsCOM.BoObjectTypes.oActivities.ToString("d"), r.GetValueAsString(DataTable.OpenActivities.Columns.BpCardCode), r.GetValueAsString(DataTable.OpenActivities.Columns.BpName), r.GetValueAsInteger(DataTable.OpenActivities.Columns.ActivityId), string.Empty);
                        openActivityIdsToUpdate.Add(objectToUpdate);
                    }
                }
            }
            finally
            {
                f.UnFreeze();
            }
        }

        /// <summary>
        /// Completly resets all grids
        /// </summary>
        /// <param name="f"></param>
        static void ResetAllGrids(B1Form f)
        {
            try
            {
                f.Freeze();
                // Walking the tables by index clears every data table on the form, whatever its
                // UID. Both flags are then cleared, so ReplaceSalesEmployee refuses to run until
                // Find Data and a new selection.
                for (var i = 0; i < f.DataTables.Count; i++)
                {
                    f.DataTables[i].Rows.Clear();
                }
                DataWasLoaded(f, false);
                GridSelectionChanged(f, false);
            }
            finally
            {
                f.UnFreeze();
            }
        }
        #endregion

        #region Help

        /// <summary>
        /// Shows the help file for the module
        /// </summary>
        /// <param name="e"></param>
        /// <param name="eventForm"></param>
        public override void ShowHelp(B1Form eventForm, HelpEventArgs e)
        {
            // The base call runs first and the topic id is set after it, so this value is the one
            // left in the event arguments.
            base.ShowHelp(eventForm, e);
            e.TopicId = "ReplaceSalesEmployee";
        }

        #endregion

        #region Proccess execution class

        /// <summary>
        /// Carries one run's data into a background thread: the form, the collected entries, both
        /// employee codes and the transaction choice. All fields are readonly and set once in the
        /// constructor.
        /// </summary>
        class WorkerClass
        {
            private readonly B1Form _form;
            private readonly List<ObjectToUpdate> _objectToUpdate;
            private readonly Int32 _newSalesEmployee;
            private readonly Int32 _oldSalesEmployee;
            private readonly bool _useTransActions;
            
            public WorkerClass(B1Form form, List<ObjectToUpdate> objectToUpdate, Int32 oldSalesEmployee, Int32 newSalesEmployee, bool useTransActions)
            {
                _form = form;
                _objectToUpdate = objectToUpdate;
                _newSalesEmployee = newSalesEmployee;
                _useTransActions = useTransActions;
                _oldSalesEmployee = oldSalesEmployee;
            }

            /// <summary>
            /// Thread entry point: disables the form's controls, sends the list to
            /// ReplaceSalesEmployeeController.Execute and passes its return value to
            /// UpdateResultSalesEmployeeForm.OpenForm. Any exception goes to Addon.ShowError. The
            /// finally block re-enables the controls only if the form is still open, since the user
            /// may close it while the update runs.
            /// </summary>
            public void ExecuteUpdate()
            {
                try
                {
                    // disable everything!
                    EnableDisableButtons(false);
                    // sends all data to the controller and gets all records feedback
                    UpdateResultSalesEmployeeForm.OpenForm(ReplaceSalesEmployeeController.Execute(_objectToUpdate, _oldSalesEmployee, _newSalesEmployee, _useTransActions));
                    
                }
                catch (Exception ex)
                {
                    Addon.ShowError(ex);
                }
                finally
                {
                    if (B1Form.IsFormOpen(_form.UniqueID))
                        EnableDisableButtons(true);
                }
            }
            
            /// <summary>
            /// Turns the find and execute buttons, button "2" and the transaction check box on or
            /// off together, so no new load or run can start while one is in progress.
            /// </summary>
            void EnableDisableButtons(Boolean enabled)
            {
                _form.Buttons[Button.FindData].Enabled = enabled;
                _form.Buttons[Button.Update].Enabled = enabled;
                _form.Buttons["2"].Enabled = enabled;
                _form.CheckBoxes[CheckBox.UseTransactions].Enabled = enabled;
            }
        }
        #endregion
        
    }
}
