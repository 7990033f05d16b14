/*
 * Shows a read-only lookup window that lists rows for one production order, sales order, customer,
 * resource or purchase order, with the kind of lookup chosen by a LUType value. The constructor
 * stores the passed values and then calls InitializeForm. InitializeForm has CreateForm build the
 * form and a type-specific set of matrix columns, and has LoadMatrix run a type-specific SQL query
 * into the "Lookup" DataTable and bind the columns to it. The column UIDs created in CreateForm,
 * bound in LoadMatrix and hidden in HideMatrixColumns must agree for each type. Item events are
 * filtered by form UID, and a link press on a visible document-number column is passed on to a
 * hidden DocEntry link column on the same row.
 */
using System;
using System.Globalization;
using SAPbobsCOM;
using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanProdPlnLU
    {

        #region
        /// <summary>
        /// Selects the SQL query, the window title, the column layout, the hidden columns and the
        /// link behaviour; every switch in the class branches on these names rather than on their
        /// numbers.
        /// </summary>
        public enum LUType
        {
            ProductionOrderPegging = 0,
            SalesOrderPegging = 1,
            /// <summary>
            /// Lists the component lines of the OWOR row whose DocNum equals the passed number.
            /// </summary>
            ProductionOrder = 2,
            /// <summary>
            /// Same line layout as ProductionOrder, but matches every OWOR row whose OriginNum
            /// equals the passed number, so the lines of several orders can appear together.
            /// </summary>
            SalesOrder = 3,
            BusinessPartner = 4,
            SalesOrderLine = 5,
            SalesOrderLinePegging = 6,
            /// <summary>
            /// Reads _passedItem as the resource code, _passedItem2 as the warehouse code, and both
            /// date fields as the inclusive range.
            /// </summary>
            ResourceLC = 7,
            ListDemandsPO = 8,
            ListDemandsPrdO = 9,
        }
        #endregion

        #region Attributes

        /// <summary>
        /// Helper reached through the ref constructor argument; it shows status messages, handles
        /// exceptions, releases COM objects, issues form UIDs and pauses between retries.
        /// </summary>
        private CalsaZo.CalsaZo _calsaZo;
        private SAPbobsCOM.Company _sboCompany;
        private Application _sboApplication;
        /// <summary>
        /// Stays null until CreateForm's AddEx succeeds and is set back to null by Dispose on
        /// unload; MenuEvent and ItemEvent check for null before they touch it.
        /// </summary>
        private Form _form;

        /// <summary>
        /// Set once in the constructor and read by CreateForm, LoadMatrix, HideMatrixColumns and
        /// the link handler, so the query, the columns and the links always follow the same type.
        /// </summary>
        private LUType _passedType;
        /// <summary>
        /// Holds a document number, a customer card code or a resource code, depending on the
        /// lookup type; it goes through ToSqlNumber or quote doubling before it enters SQL.
        /// </summary>
        private string _passedItem;
        /// <summary>
        /// Holds an item code for the line lookups or a warehouse code for ResourceLC; the shorter
        /// constructors set it to "0".
        /// </summary>
        private string _passedItem2;
        /// <summary>
        /// These dates are read only by ResourceLC, where SQL Server's Convert with style 101
        /// parses them as month/day/year text.
        /// </summary>
        private string _passedStartDate;
        private string _passedEndDate;

        private const string _FORM_XML = "CALRALOR_MatlPlanProdPlnLU.xml";
        /// <summary>
        /// Set on the creation parameters and passed to GetNewFormUid when each unique form ID is
        /// built.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_MatlPlanProdPlnLU";
        private const string _MENU_ID = "CALRALOR_AMMP_PRODLU";

        #endregion

        #region Properties

        /// <summary>
        /// Exposes the form type string that CreateForm assigns to every form this class creates.
        /// </summary>
        public static string FormType
        { get { return _FORM_TYPE; } }

        public static string MenuId
        { get { return _MENU_ID; } }

        #endregion

        #region Initializers

        /// <summary>
        /// Fields are assigned before AddEventHandlers and InitializeForm because CreateForm and
        /// LoadMatrix read _passedType and the passed values while they build and fill the form.
        /// </summary>
        public CALRALOR_MatlPlanProdPlnLU(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref Application sboApplication, LUType LookupType, string PassedItem, string PassedItem2, string StartDate, string EndDate)
        {
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
            _passedType = LookupType;
            _passedItem = PassedItem;
            _passedItem2 = PassedItem2;
            _passedStartDate = StartDate;
            _passedEndDate = EndDate;

            AddEventHandlers();
            InitializeForm();
        }

        /// <summary>
        /// Shorthand for lookups keyed by one value; the second item and both dates become the text
        /// "0".
        /// </summary>
        public CALRALOR_MatlPlanProdPlnLU(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref Application sboApplication, LUType lookupType, string passedItem)
            : this(ref calsaZo, ref sboCompany, ref sboApplication, lookupType, passedItem, "0", "0", "0")
        { }

        /// <summary>
        /// Shorthand for lookups keyed by two values, such as a sales order number plus an item
        /// code; both dates become "0".
        /// </summary>
        public CALRALOR_MatlPlanProdPlnLU(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref Application sboApplication, LUType LookupType, string passedItem, string passedItem2)
            : this(ref calsaZo, ref sboCompany, ref sboApplication, LookupType, passedItem, passedItem2, "0", "0")
        { }

        /// <summary>
        /// Runs the build steps in order: status message, form creation, menu disabling, data load,
        /// then display. CreateForm catches its own errors, so when creation fails _form can still
        /// be null; the next call on it then throws here and the status bar shows "Form Load
        /// Failed".
        /// </summary>
        private void InitializeForm()
        {
            try
            {
                // Shown before the form is built so the user sees progress while the query runs.
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", BoStatusBarMessageType.smt_Warning);

                CreateForm();

                // Disables six menu entries, given by their menu IDs, for this form.
                this._form.EnableMenu("1282", false);

                this._form.EnableMenu("1281", false);

                this._form.EnableMenu("4870", false);

                this._form.EnableMenu("1299", false);

                this._form.EnableMenu("1292", false);

                this._form.EnableMenu("772", false);

                // Loaded before the form is made visible, so the user first sees it with its rows,
                // title and hidden columns already set.
                this.LoadMatrix();

                this._form.Visible = true;

                this._form.Update();

            }
            catch (Exception exc)
            {
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
        }

        #endregion

        #region Form Initializers

        /// <summary>
        /// Creates the "Lookup" DataTable that LoadMatrix fills with ExecuteQuery and binds every
        /// matrix column to; CreateForm calls it right after the form exists and before any query
        /// runs.
        /// </summary>
        private void AddDataSourceToForm()
        {
            this._form.DataSources.DataTables.Add("Lookup");
        }

        /// <summary>
        /// Builds the query and title for _passedType, runs the query into "Lookup", binds each
        /// column UID to a result alias, hides helper columns and loads the rows. The aliases in
        /// each query must match the Bind calls below; a renamed alias leaves its column unbound or
        /// makes Bind throw into the catch.
        /// </summary>
        private void LoadMatrix()
        {
            Matrix oMatrix = null;
            string sSQL = "";

            string sLeftJoin = "";
            // Overwritten a few lines below, so the CASE expression is the unit used by every
            // query that reads sUM.
            string sUM = "T2.InvntryUom";
            string sType = "";

            try
            {
                // Joins ORSC on VisResCode equal to the line's item code, so resource lines on a
                // production order can supply their own unit.
                sLeftJoin = "LEFT JOIN dbo.ORSC T3 with (nolock) on T3.VisResCode = T1.ItemCode ";
                // Picks the unit per line: a row with ItemType 290 takes T3.UnitOfMsr from ORSC,
                // and any other row takes InvntryUom from OITM.
                sUM = "(CASE When T1.ItemType <> 290 then T2.InvntryUom else T3.UnitOfMsr end)";
                // Starts with a comma so it can follow the IUm alias directly; the extra ItemType
                // column feeds the hidden clIType column that the link handler reads.
                sType = ", T1.ItemType ";
                
                // Freezes the form so the query and binding happen without redraws; the finally
                // block unfreezes it even after an error.
                _form.Freeze(true);
                oMatrix = (Matrix)_form.Items.Item("mtxLU").Specific;
                // Empties the matrix so only the rows of this query are shown.
                oMatrix.Clear();

                // Sets sSQL and the title for each type; a type without a case would leave sSQL
                // empty, and ExecuteQuery would then fail into the catch.
                switch (_passedType)
                {
                    case LUType.ProductionOrderPegging:

                        // Reads @LBSIPEGR rows whose U_DemType is 'PRDBOM' for the given demand
                        // document and joins OWOR by DocNum to get the DocEntry behind the hidden
                        // link column. RowNum is numbered by U_DemDue while the rows are sorted by
                        // item, order date, type and number, so the # column does not have to run
                        // in sequence. ToSqlNumber turns "1234" into 1234, and non-numeric text
                        // into 0.
                        sSQL = "SELECT Cast(row_number() OVER(ORDER BY T0.U_DemDue) as int) as 'RowNum', " +
                               "T2.DocEntry, T0.U_DemDocNum AS 'DemDocNum', T1.ItemCode AS 'BOMItem', T1.ItemName, T0.U_SupType AS 'SupType', " +
                               "T0.U_SupDocNum AS 'SupDoc#', T0.U_SupDue as 'SupDue', T0.U_SupQtyPeg AS 'QtyPegged', T0.U_SupWhsCode AS 'SupWhs', " +
                               "T0.U_DemWhsCode AS 'DemWhs', T0.U_DemOrdDate AS 'DemOrderDate', T0.U_DemDue AS 'DueDate', T0.U_PegDate AS 'MPLANDate' " +
                               "FROM dbo.[@LBSIPEGR] T0 with (nolock) " +
                               "INNER JOIN dbo.OWOR T2 with (nolock) on T2.DocNum = T0.U_DemDocNum " +
                               "INNER JOIN dbo.OITM T1 with (nolock) on T1.ItemCode = T0.U_ItemCode " +
                               "WHERE T0.U_DemType = 'PRDBOM' and T0.U_DemDocNum = " + ToSqlNumber(this._passedItem) + "" +
                               "ORDER BY T0.U_ItemCode, T0.U_DemOrdDate, T0.U_DemType, T0.U_DemDocNum ";

                        this._form.Title = "Component Availability Details for Production Order#: " + this._passedItem;

                        break;

                    case LUType.SalesOrderPegging:

                        // Same shape as the production order pegging query, but filters U_DemType
                        // 'SO' and joins ORDR, so DocEntry is a sales order entry for the
                        // lf_SalesOrder link column.
                        sSQL = "SELECT Cast(row_number() OVER(ORDER BY T0.U_DemDue) as int) as 'RowNum', " +
                               "T2.DocEntry, T0.U_DemDocNum AS 'DemDocNum', T1.ItemCode AS 'BOMItem', T1.ItemName, T0.U_SupType AS 'SupType', " +
                               "T0.U_SupDocNum AS 'SupDoc#', T0.U_SupDue as 'SupDue', T0.U_SupQtyPeg AS 'QtyPegged', T0.U_SupWhsCode AS 'SupWhs', " +
                               "T0.U_DemWhsCode AS 'DemWhs', T0.U_DemOrdDate AS 'DemOrderDate', T0.U_DemDue AS 'DueDate', T0.U_PegDate AS 'MPLANDate' " +
                               "FROM dbo.[@LBSIPEGR] T0 With (nolock) " +
                               "INNER JOIN dbo.ORDR T2 with (nolock) on T2.DocNum = T0.U_DemDocNum " +
                               "INNER JOIN dbo.OITM T1 with (nolock) on T1.ItemCode = T0.U_ItemCode " +
                               "WHERE T0.U_DemType = 'SO' and T0.U_DemDocNum = " + ToSqlNumber(this._passedItem) + "" +
                               "ORDER BY T0.U_ItemCode, T0.U_DemOrdDate, T0.U_DemType, T0.U_DemDocNum ";

                        this._form.Title = "Component Availability Details for Sales Order#: " + this._passedItem;

                        break;

                    case LUType.ProductionOrder:

                        // Lists WOR1 lines of one OWOR row. RemQty is PlannedQty minus IssuedQty,
                        // so 10 planned and 4 issued shows 6. OITM is left-joined, so lines with
                        // no OITM row, such as resources, still appear and get their unit from
                        // ORSC.
                        sSQL = "SELECT cast(row_number() OVER(ORDER BY T0.DueDate) as int) as 'RowNum', " +
                               "T0.DocNum as 'ProdOrd#', T0.DocEntry, T1.U_CALRALOROper as 'OpNum', " +
                               "T1.ItemCode as 'ItmCde', T1.U_LBSISStart as 'SStrt', T1.U_LBSISEnd as 'SEnd', " +
                               "T1.U_LBSIAStart as 'MatAvil', (T1.PlannedQty - T1.IssuedQty) as 'RemQty', " + sUM + " as 'IUm' " + sType + 
                               "FROM dbo.OWOR T0 with (nolock) " +
                               "INNER JOIN dbo.WOR1 T1 with (nolock) on T1.DocEntry = T0.DocEntry " + 
                               "LEFT JOIN dbo.OITM T2 with (nolock) on T2.ItemCode = T1.ItemCode " + sLeftJoin +
                               "WHERE T0.DocNum = " + ToSqlNumber(this._passedItem) + "ORDER BY T0.DueDate, T0.DocNum, T1.VisOrder ";

                        this._form.Title = "Component Availability for Production Order#: " + this._passedItem;

                        break;

                    case LUType.SalesOrder:

                        // Matches OWOR by OriginNum, so every production order raised for that
                        // sales order contributes lines, ordered by due date, order number and
                        // VisOrder. The aliases equal the ProductionOrder ones, so the three order
                        // types share one binding block.
                        sSQL = "SELECT cast(row_number() OVER(ORDER BY T0.DueDate) as int) as 'RowNum', " +
                               "T0.DocNum as 'ProdOrd#', T0.DocEntry, T1.U_CALRALOROper as 'OpNum', T1.ItemCode as 'ItmCde', T1.U_LBSISStart as 'SStrt', T1.U_LBSISEnd as 'SEnd', " +
                               "T1.U_LBSIAStart as 'MatAvil', (T1.PlannedQty - T1.IssuedQty) as 'RemQty', " + sUM + " as 'IUm' " + sType +
                               "FROM dbo.OWOR T0 with (nolock) " +
                               "INNER JOIN dbo.WOR1 T1 with (nolock) on T1.DocEntry = T0.DocEntry " +
                               "LEFT JOIN dbo.OITM T2 with (nolock) on T2.ItemCode = T1.ItemCode " + sLeftJoin +
                               "WHERE T0.OriginNum = " + ToSqlNumber(this._passedItem) + " ORDER BY T0.DueDate, T0.DocNum, T1.VisOrder ";

                        this._form.Title = "Component Availability for Sales Order#: " + this._passedItem;

                        break;

                    case LUType.SalesOrderLine:

                        // Narrows the sales order query to production orders whose ItemCode
                        // matches _passedItem2; single quotes are doubled, so an item code A'B is
                        // sent as 'A''B'.
                        sSQL = "SELECT cast(row_number() OVER(ORDER BY T0.DueDate) as int) as 'RowNum', " +
                               "T0.DocNum as 'ProdOrd#', T0.DocEntry, T1.U_CALRALOROper as 'OpNum', T1.ItemCode as 'ItmCde', T1.U_LBSISStart as 'SStrt', T1.U_LBSISEnd as 'SEnd', " +
                               "T1.U_LBSIAStart as 'MatAvil', (T1.PlannedQty - T1.IssuedQty) as 'RemQty', " + sUM + " as 'IUm' " + sType +
                               "FROM dbo.OWOR T0 with (nolock) " +
                               "INNER JOIN dbo.WOR1 T1 with (nolock) on T1.DocEntry = T0.DocEntry " +
                               "LEFT JOIN dbo.OITM T2 with (nolock) on T2.ItemCode = T1.ItemCode " + sLeftJoin +
                               "WHERE T0.OriginNum = " + ToSqlNumber(this._passedItem) + " and T0.ItemCode = '" + ToSqlText(this._passedItem2) + "'  ORDER BY T0.DueDate, T0.DocNum, T1.VisOrder ";

                        this._form.Title = "Component Availability for Sales Order#: " + this._passedItem + " and Item: " + this._passedItem2;

                        break;

                    case LUType.SalesOrderLinePegging:

                        // Sales order pegging query narrowed to one component through U_ItemCode,
                        // with the item code quoted the same way.
                        sSQL = "SELECT Cast(row_number() OVER(ORDER BY T0.U_DemDue) as int) as 'RowNum', " +
                               "T2.DocEntry, T0.U_DemDocNum AS 'DemDocNum', T1.ItemCode AS 'BOMItem', T1.ItemName, T0.U_SupType AS 'SupType', " +
                               "T0.U_SupDocNum AS 'SupDoc#', T0.U_SupDue as 'SupDue', T0.U_SupQtyPeg AS 'QtyPegged', T0.U_SupWhsCode AS 'SupWhs', " +
                               "T0.U_DemWhsCode AS 'DemWhs', T0.U_DemOrdDate AS 'DemOrderDate', T0.U_DemDue AS 'DueDate', T0.U_PegDate AS 'MPLANDate' " +
                               "FROM dbo.[@LBSIPEGR] T0 With (nolock) " +
                               "INNER JOIN dbo.ORDR T2 with (nolock) on T2.DocNum = T0.U_DemDocNum " +
                               "INNER JOIN dbo.OITM T1 with (nolock) on T1.ItemCode = T0.U_ItemCode " +
                               "WHERE T0.U_DemType = 'SO' and T0.U_DemDocNum = " + ToSqlNumber(this._passedItem) + " and T0.U_ItemCode = '" + ToSqlText(this._passedItem2) +
                               "' ORDER BY T0.U_ItemCode, T0.U_DemOrdDate, T0.U_DemType, T0.U_DemDocNum ";

                        this._form.Title = "Component Availability Details for Sales Order#: " + this._passedItem + " and Item: " + this._passedItem2;

                        break;

                    case LUType.BusinessPartner:

                        // Lists the customer's OWOR rows whose Status is not 'L'. ORDR is
                        // left-joined on OriginNum, so orders without a matching sales order still
                        // appear with a null sales order DocEntry. Quotes in the card code are
                        // doubled inline.
                        sSQL = "SELECT cast(row_number() OVER(ORDER BY T0.DueDate) as int) as 'RowNum', T0.DocNum AS 'ProdOrd#', T0.DocEntry AS 'pDocEntry', " +
                               "T0.Status AS 'Status', T0.ItemCode AS 'Item#', T0.PlannedQty AS 'PlanQty', T0.CmpltQty AS 'CompQty', " +
                               "T0.RjctQty AS 'RejQty', T0.U_LBSISStart AS 'SchStart', T0.DueDate AS 'DueDate', T0.U_LBSIRCS AS 'AtResource', " +
                               "T0.OriginNum AS 'SalesOrder#', T1.DocEntry " +
                               "FROM dbo.OWOR T0 with (nolock) LEFT JOIN dbo.ORDR T1 with (nolock) on T1.DocNum = T0.OriginNum " +
                               "Where T0.Status <> 'L' and T0.CardCode = '" + this._passedItem.Replace("'", "''") + "'";

                        this._form.Title = "Production Orders for Customer: " + this._passedItem;

                        break;

                    case LUType.ResourceLC:

                        // Reads daily capacity rows from @LBSIRCS for one resource and warehouse
                        // between the two dates, both ends included. The subquery returns the
                        // resource code only when it exists in ORSC, so an unknown code compares
                        // against NULL and yields no rows. Style 101 makes "03/15/2024" parse as
                        // 15 March.
                        sSQL = "SELECT cast(row_number() OVER(ORDER BY T0.U_Resource, T0.[U_Date]) as int) as 'RowNum', T0.[U_Resource] AS 'Resource', T0.[U_Date] AS 'Date', " +
                               "T0.[U_DayCode] AS 'Day', T0.[U_ICap] AS 'Resource Capacity', T0.[U_SCap] AS 'Scheduled Capacity', T0.[U_ACap] AS 'Available Capacity' " +
                               "FROM  [dbo].[@LBSIRCS] T0 with (nolock) " +
                               "where T0.U_Resource = (SELECT TOP 1 T0.[visResCode] FROM [dbo].[ORSC] T0 with (nolock) where  T0.[visResCode] = '" + ToSqlText(this._passedItem) + "' ORDER BY T0.[visResCode]) " +
                               "and T0.U_WhsCode = '" + ToSqlText(this._passedItem2) + "' And T0.U_Date >= Convert(DateTime, '" + ToSqlText(this._passedStartDate) + "', 101) And T0.U_Date <= Convert(DateTime, '" + ToSqlText(this._passedEndDate) + "', 101) " +
                               "order by T0.U_Resource, T0.U_Date ";

                        this._form.Title = "Capacity for Resource: " + this._passedItem;

                        break;
                    case LUType.ListDemandsPO:
                        // Returns pegging rows where the purchase order is either the demand
                        // document ('PO' demand type) or the supply document ('PO' supply type),
                        // numbered by demand due date and then demand document number.
                        sSQL = "SELECT Cast(row_number() OVER(ORDER BY PEGR.U_DemDue, PEGR.U_DemDocNum) as int) as 'RowNum', " +
                                "       PEGR.U_DemType, PEGR.U_DemDocNum, PEGR.U_DemLineNum, PEGR.U_DemQtyReq, " +
                                "       PEGR.U_DemDue, PEGR.U_SupType, PEGR.U_SupDocNum, PEGR.U_SupLineNum " +
                                "FROM dbo.[@LBSIPEGR] PEGR with (nolock) " +
                                "WHERE ((PEGR.U_DemType = 'PO' AND PEGR.U_DemDocNum = " + ToSqlNumber(_passedItem) + ") OR " +
                                "       (PEGR.U_SupType = 'PO' AND PEGR.U_SupDocNum = " + ToSqlNumber(_passedItem) + ")) " +
                                "ORDER BY PEGR.U_DemDue, PEGR.U_DemDocNum ";

                        this._form.Title = "List Demands for PO: " + this._passedItem;

                        break;
                    case LUType.ListDemandsPrdO:
                        // Same as the purchase order list, but matches the production order as a
                        // 'PRDBOM' demand or a 'PRDORD' supply.
                        sSQL = "SELECT Cast(row_number() OVER(ORDER BY PEGR.U_DemDue, PEGR.U_DemDocNum) as int) as 'RowNum', " +
                                "       PEGR.U_DemType, PEGR.U_DemDocNum, PEGR.U_DemLineNum, PEGR.U_DemQtyReq, " +
                                "       PEGR.U_DemDue, PEGR.U_SupType, PEGR.U_SupDocNum, PEGR.U_SupLineNum " +
                                "FROM dbo.[@LBSIPEGR] PEGR with (nolock) " +
                                "WHERE ((PEGR.U_DemType = 'PRDBOM' AND PEGR.U_DemDocNum = " + ToSqlNumber(_passedItem) + ") OR " +
                                "(PEGR.U_SupType = 'PRDORD' AND PEGR.U_SupDocNum = " + ToSqlNumber(_passedItem) + ")) " +
                                "ORDER BY PEGR.U_DemDue, PEGR.U_DemDocNum ";

                        this._form.Title = "List Demands for Prd Ord: " + this._passedItem;

                        break;
                }

                // Replaces the contents of "Lookup" with the query result; the matrix shows
                // nothing until LoadFromDataSource below copies the rows in.
                this._form.DataSources.DataTables.Item("Lookup").ExecuteQuery(sSQL);

                oMatrix = (Matrix)_form.Items.Item("mtxLU").Specific;

                Columns oColumns = oMatrix.Columns;

                // Bound for every type because every column set in CreateForm starts with clHash.
                oColumns.Item("clHash").DataBind.Bind("Lookup", "RowNum");

                // Binds the columns CreateForm created for this type, using the same grouping of
                // types as CreateForm; a bind to a column UID the type lacks would throw into the
                // catch.
                switch (_passedType)
                {
                    case LUType.ProductionOrderPegging:
                    case LUType.SalesOrderPegging:
                    case LUType.SalesOrderLinePegging:

                        // clDocNum shows the document number that the user reads, while clPrdONum
                        // holds the DocEntry that the hidden link column needs to open the
                        // document.
                        oColumns.Item("clDocNum").DataBind.Bind("Lookup", "DemDocNum");
                        oColumns.Item("clPrdONum").DataBind.Bind("Lookup", "DocEntry");
                        oColumns.Item("clItmCde").DataBind.Bind("Lookup", "BOMItem");
                        oColumns.Item("clItmNme").DataBind.Bind("Lookup", "ItemName");
                        oColumns.Item("clSupType").DataBind.Bind("Lookup", "SupType");
                        oColumns.Item("clSupDoc").DataBind.Bind("Lookup", "SupDoc#");
                        oColumns.Item("clSupDue").DataBind.Bind("Lookup", "SupDue");
                        oColumns.Item("clSupQP").DataBind.Bind("Lookup", "QtyPegged");
                        oColumns.Item("clSupWhs").DataBind.Bind("Lookup", "SupWhs");
                        oColumns.Item("clDemWhs").DataBind.Bind("Lookup", "DemWhs");
                        oColumns.Item("clDemODate").DataBind.Bind("Lookup", "DemOrderDate");
                        oColumns.Item("clDemDate").DataBind.Bind("Lookup", "DueDate");
                        oColumns.Item("clPegDate").DataBind.Bind("Lookup", "MPLANDate");

                        break;

                    case LUType.ProductionOrder:
                    case LUType.SalesOrder:
                    case LUType.SalesOrderLine:
                       
                        // The alias names the orders "ProdOrd#" for all three order types because
                        // each of these queries reads OWOR.
                        oColumns.Item("clDocNum").DataBind.Bind("Lookup", "ProdOrd#");
                        oColumns.Item("clPrdONum").DataBind.Bind("Lookup", "DocEntry");
                        oColumns.Item("clOpNum").DataBind.Bind("Lookup", "OpNum");
                        oColumns.Item("clItmCde").DataBind.Bind("Lookup", "ItmCde");
                        oColumns.Item("clSStrt").DataBind.Bind("Lookup", "SStrt");
                        oColumns.Item("clSEnd").DataBind.Bind("Lookup", "SEnd");
                        oColumns.Item("clMatAvil").DataBind.Bind("Lookup", "MatAvil");
                        oColumns.Item("clRemQty").DataBind.Bind("Lookup", "RemQty");
                        oColumns.Item("clIUm").DataBind.Bind("Lookup", "IUm");
                        // ItemType comes from sType; the hidden column lets the link handler tell
                        // resource lines from item lines.
                        oColumns.Item("clIType").DataBind.Bind("Lookup", "ItemType");

                        break;

                    case LUType.BusinessPartner:
                        // The query returns two DocEntry values, aliased pDocEntry for the
                        // production order and DocEntry for the sales order, so each hidden link
                        // column gets its own entry.
                        oColumns.Item("clDocNum").DataBind.Bind("Lookup", "ProdOrd#");
                        oColumns.Item("clPrdONum").DataBind.Bind("Lookup", "pDocEntry");
                        oColumns.Item("clStatus").DataBind.Bind("Lookup", "Status");
                        oColumns.Item("clItmCde").DataBind.Bind("Lookup", "Item#");
                        oColumns.Item("clPlnQty").DataBind.Bind("Lookup", "PlanQty");
                        oColumns.Item("clCompQty").DataBind.Bind("Lookup", "CompQty");
                        oColumns.Item("clRejQty").DataBind.Bind("Lookup", "RejQty");
                        oColumns.Item("clSStrt").DataBind.Bind("Lookup", "SchStart");
                        oColumns.Item("clDueDate").DataBind.Bind("Lookup", "DueDate");
                        oColumns.Item("clAtRes").DataBind.Bind("Lookup", "AtResource");
                        oColumns.Item("clSDocNum").DataBind.Bind("Lookup", "SalesOrder#");
                        oColumns.Item("clSONum").DataBind.Bind("Lookup", "DocEntry");

                        break;

                    case LUType.ResourceLC:

                        oColumns.Item("clRscCde").DataBind.Bind("Lookup", "Resource");
                        oColumns.Item("clDate").DataBind.Bind("Lookup", "Date");
                        oColumns.Item("clDay").DataBind.Bind("Lookup", "Day");
                        // The aliases contain spaces and must be written exactly as quoted in the
                        // ResourceLC query.
                        oColumns.Item("clICap").DataBind.Bind("Lookup", "Resource Capacity");
                        oColumns.Item("clSCap").DataBind.Bind("Lookup", "Scheduled Capacity");
                        oColumns.Item("clACap").DataBind.Bind("Lookup", "Available Capacity");

                        break;
                    case LUType.ListDemandsPO:
                    case LUType.ListDemandsPrdO:
                        // These queries give no aliases, so columns bind to the raw U_ field
                        // names.
                        oColumns.Item("clDemT").DataBind.Bind("Lookup", "U_DemType");
                        oColumns.Item("clDemN").DataBind.Bind("Lookup", "U_DemDocNum");
                        oColumns.Item("clDemL").DataBind.Bind("Lookup", "U_DemLineNum");
                        oColumns.Item("clQty").DataBind.Bind("Lookup", "U_DemQtyReq");
                        oColumns.Item("clDemD").DataBind.Bind("Lookup", "U_DemDue");
                        oColumns.Item("clSupT").DataBind.Bind("Lookup", "U_SupType");
                        oColumns.Item("clSupN").DataBind.Bind("Lookup", "U_SupDocNum");
                        oColumns.Item("clSupL").DataBind.Bind("Lookup", "U_SupLineNum");

                        break;
                }

                oColumns = null;

                // Hides helper columns before the rows are loaded; LoadFromDataSource then copies
                // the bound DataTable rows into the matrix and AutoResizeColumns fits the widths
                // to them.
                HideMatrixColumns();
                oMatrix.LoadFromDataSource();
                oMatrix.AutoResizeColumns();
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
            finally
            {
                // Releases the matrix reference and balances the Freeze(true) above, whether
                // loading succeeded or not.
                object oRelease = oMatrix;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Hides the helper columns that hold DocEntry or ItemType values. They stay in the matrix
        /// because HandleMatrixLinkPressedEvent reads or clicks them.
        /// </summary>
        private void HideMatrixColumns()
        {
            Matrix oMatrix = null;

            try
            {
                oMatrix = (Matrix)_form.Items.Item("mtxLU").Specific;

                // ResourceLC and both ListDemands types create no clPrdONum column, so they are
                // skipped; every other type has one to hide.
                switch (_passedType)
                {
                    case LUType.ResourceLC:
                    case LUType.ListDemandsPO:
                    case LUType.ListDemandsPrdO:

                        break;

                    default:

                        oMatrix.Columns.Item("clPrdONum").Visible = false;
                        
                        break;
                }

                // BusinessPartner also carries a hidden sales order entry column, and the order
                // line types carry the hidden ItemType column.
                switch (_passedType)
                {
                    case LUType.BusinessPartner:

                        oMatrix.Columns.Item("clSONum").Visible = false;

                        break;

                    case LUType.ProductionOrder:
                    case LUType.SalesOrder:
                    case LUType.SalesOrderLine:
                        
                        oMatrix.Columns.Item("clIType").Visible = false;

                        break;
                }
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
            finally
            {
                object oRelease = oMatrix;
                _calsaZo.ReleaseComObject(ref oRelease, false);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Acts only when this form exists and is the selected form, so menu events from other
        /// windows are ignored.
        /// </summary>
        private void MenuEvent(ref MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.Selected == true)
                {
                    if (pVal.BeforeAction == true)
                    {
                    }
                    else
                    {
                    }
                }
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
        }

        /// <summary>
        /// Compares FormUID with this form's UniqueID, so events from other forms, and from this
        /// form after Dispose has cleared _form, are ignored.
        /// </summary>
        private void ItemEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.UniqueID == FormUID)
                {
                    if (pVal.BeforeAction == true)
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_ITEM_PRESSED:

                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);

                                break;

                            // Clears the form reference on unload, so later events for the closed
                            // form stop at the null check.
                            case BoEventTypes.et_FORM_UNLOAD:

                                Dispose();

                                break;

                            // A link press is handled both before and after the action: before, it
                            // picks the linked object type for the row; after, it opens the
                            // document through a hidden column.
                            case BoEventTypes.et_MATRIX_LINK_PRESSED:

                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);

                                break;                   
                        }
                    }
                    else
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_FORM_ACTIVATE:

                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);

                                break;

                            case BoEventTypes.et_KEY_DOWN:

                                HandleKeyDownEvent(FormUID, ref pVal, ref BubbleEvent);

                                break;

                            case BoEventTypes.et_MATRIX_LINK_PRESSED:

                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);

                            break;

                        }
                    }
                }
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
        }

        /// <summary>
        /// Both the OK button ("1") and Cancel close the lookup. Setting BubbleEvent to false stops
        /// the platform's own processing of the press once the form is closed.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (pVal.ItemUID == "1")
                {
                    this._form.Close();

                    BubbleEvent = false;
                }
                else if (pVal.ItemUID == "Cancel")
                {
                    this._form.Close();

                    BubbleEvent = false;
                }
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
        }

        private void HandleFormActivateEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
        }

        /// <summary>
        /// Character 13 is the Enter key; it clicks the OK button, which goes through
        /// HandleItemPressedEvent and closes the form.
        /// </summary>
        private void HandleKeyDownEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (pVal.CharPressed == 13)
                    this._form.Items.Item("1").Click(BoCellClickType.ct_Regular);
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
        }

        /// <summary>
        /// Opens the document or master record behind a clicked link cell. Before the action it
        /// sets the Item/Resource column's link type for the clicked row; after the action it opens
        /// documents through the hidden DocEntry columns.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            Matrix oMatrix = null;

            try
            {
                // Freezes the form so the brief show and hide of helper columns is not redrawn;
                // the catch and finally blocks both unfreeze it.
                _form.Freeze(true);

                oMatrix = (Matrix)_form.Items.Item("mtxLU").Specific;

                if (pVal.BeforeAction == true)
                {
                    _form.Freeze(true);

                    switch (_passedType)
                    {
                        case LUType.ProductionOrder:
                        case LUType.SalesOrder:
                        case LUType.SalesOrderLine:

                            // The Item/Resource column is created with lf_None, so its link target
                            // has to be chosen per row before the platform follows the link.
                            if (pVal.ColUID == "clItmCde")
                            {
                                // Reads the hidden ItemType cell on the clicked row; the column
                                // exists for these three types because CreateForm adds it with
                                // them.
                                string sType = ((EditText)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item("clIType").Cells.Item(pVal.Row).Specific).Value;

                                // A row with ItemType "290" opens the resource record, and any
                                // other value opens the item record.
                                if (string.Compare(sType, "290") == 0)
                                {
                                    ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = BoLinkedObject.lf_Resources;
                                }
                                else
                                {
                                    ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = BoLinkedObject.lf_Items;
                                }
                            }
                            
                            break;
                    }
                }
                else
                {
                    // Resets the Item/Resource link to lf_None after the press for ProductionOrder
                    // and SalesOrder, so the next press on another row chooses its target again.
                    switch (_passedType)
                    {
                        case LUType.ProductionOrder:
                        case LUType.SalesOrder:

                            if (pVal.ColUID == "clItmCde")
                            {
                                ((LinkedButton)((Matrix)_form.Items.Item(pVal.ItemUID).Specific).Columns.Item(pVal.ColUID).ExtendedObject).LinkedObject = BoLinkedObject.lf_None;
                            }

                            break;
                    }

                    // clDocNum has no linked object, so the hidden clPrdONum column, which holds
                    // the DocEntry and links to production orders or sales orders depending on the
                    // type, is shown, linked-clicked on the same row and hidden again. In a
                    // SalesOrderPegging lookup this opens the sales order whose entry sits on that
                    // row.
                    if (pVal.ColUID == "clDocNum")
                    {
                        oMatrix.Columns.Item("clPrdONum").Visible = true;

                       oMatrix.Columns.Item("clPrdONum").Cells.Item(pVal.Row).Click(BoCellClickType.ct_Linked, 0);

                        oMatrix.Columns.Item("clPrdONum").Visible = false;
                    }
                    else if (pVal.ColUID == "clSDocNum")
                    {
                        oMatrix.Columns.Item("clSONum").Visible = true;

                        oMatrix.Columns.Item("clSONum").Cells.Item(pVal.Row).Click(BoCellClickType.ct_Linked, 0);

                        oMatrix.Columns.Item("clSONum").Visible = false;
                    }

                    _form.Freeze(false);
                }
            }
            catch (Exception exc)
            {
                // Unfreezes before the exception is reported, so the form does not stay frozen
                // while the message shows.
                _form.Freeze(false);

                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
            finally
            {
                _form.Freeze(false);

                object oRelease = oMatrix;
                _calsaZo.ReleaseComObject(ref oRelease, false);
            }
        }

        /// <summary>
        /// Clears only the form reference; ItemEvent and MenuEvent then treat the lookup as closed.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
        }

        #endregion

        #region Shared Procedures

        /// <summary>
        /// Creates the form with a fresh unique ID, adds the "Lookup" DataTable, a single-select
        /// matrix with the column set for _passedType, and the OK and Cancel buttons. On failure
        /// the exception goes to HandleException, and _form can remain null.
        /// </summary>
        private void CreateForm()
        {
            FormCreationParams oFormCreationParams = null;
            Item oItem = null;
            StaticText oStatic = null;
            Button oButton = null;
            Matrix oMatrix = null;
            Columns oColumns = null;
            Column oColumn = null;
            LinkedButton oLinkedButton = null;

            try
            {
                oFormCreationParams = (FormCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
                // A fixed border stops the user from resizing the form, so the fixed item
                // positions below still fit.
                oFormCreationParams.BorderStyle = BoFormBorderStyle.fbs_Fixed;
                oFormCreationParams.FormType = _FORM_TYPE;

                //The Uniqueness of the forms UID is handled in CalsaZo.GetNewFormUid; 
                bool formCreated = false;
                // Counts failed AddEx attempts: after a failure the code pauses and tries again
                // with a new UID, and the third failure rethrows to the outer catch. Two failures
                // followed by a success leave loopBack at 2 with the form created.
                int loopBack = 0;
                while (formCreated == false)
                {
                    try
                    {
                        // A new UID is requested on each attempt, so a retry does not reuse an ID
                        // that has just failed.
                        oFormCreationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                        _form = _sboApplication.Forms.AddEx(oFormCreationParams);
                        formCreated = true;
                    }
                    catch (Exception exc)
                    {
                        _calsaZo.Pause(1);
                        loopBack = loopBack + 1;
                        if (loopBack >= 3)
                            throw;
                    }
                }

                // Must run before LoadMatrix, which queries into and binds to this DataTable.
                AddDataSourceToForm();

                _form.Title = "";

                // The matrix starts at left 10 and is 890 wide, so the 900-wide form leaves no
                // margin on the right.
                _form.Width = 900;
                _form.Height = 355;

                // With AutoManaged off and the form in OK mode, the platform applies no automatic
                // mode-based item enabling to this read-only lookup.
                _form.AutoManaged = false;

                _form.Mode = BoFormMode.fm_OK_MODE;

                oItem = _form.Items.Add("mtxLU", BoFormItemTypes.it_MATRIX);

                oItem.Left = 10;
                oItem.Height = 270;
                oItem.Top = 10;
                oItem.Width = 890;

                // Matrix changes do not switch the form out of OK mode.
                oItem.AffectsFormMode = false;

                oMatrix = (Matrix)oItem.Specific;
                // Allows only one selected row at a time.
                oMatrix.SelectionMode = BoMatrixSelect.ms_Single;

                oColumns = oMatrix.Columns;

                // Chooses the column set for _passedType; the UIDs used here are the ones
                // LoadMatrix binds and HideMatrixColumns hides, so a UID change must be made in
                // all three places.
                switch (_passedType)
                {
                    case LUType.ProductionOrderPegging:

                        this.AddColumns("clHash", BoFormItemTypes.it_EDIT, false, "#", 20, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        // The blank-captioned clPrdONum column links to production orders and is
                        // hidden after loading; clDocNum beside it has no link of its own and
                        // hands clicks to this column.
                        this.AddColumns("clPrdONum", BoFormItemTypes.it_LINKED_BUTTON, false, "", 100, BoLinkedObject.lf_ProductionOrders, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDocNum", BoFormItemTypes.it_LINKED_BUTTON, false, "Prod. Ord. #", 100, BoLinkedObject.lf_None, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clItmCde", BoFormItemTypes.it_LINKED_BUTTON, false, "BOM Item", 100, BoLinkedObject.lf_Items, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clItmNme", BoFormItemTypes.it_EDIT, false, "Item Name", 200, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupType", BoFormItemTypes.it_EDIT, false, "Sup Type", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupDoc", BoFormItemTypes.it_EDIT, false, "Sup Doc#", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupDue", BoFormItemTypes.it_EDIT, false, "Sup Due", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupQP", BoFormItemTypes.it_EDIT, false, "Qty Pegged", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupWhs", BoFormItemTypes.it_EDIT, false, "Sup Whs", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemWhs", BoFormItemTypes.it_EDIT, false, "Dem Whs", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemODate", BoFormItemTypes.it_EDIT, false, "Dem Order Date", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemDate", BoFormItemTypes.it_EDIT, false, "Due Date", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clPegDate", BoFormItemTypes.it_EDIT, false, "MPLAN Date", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);

                        break;

                    case LUType.SalesOrderPegging:
                    case LUType.SalesOrderLinePegging:

                        this.AddColumns("clHash", BoFormItemTypes.it_EDIT, false, "#", 20, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        // For sales order pegging the hidden entry column links to sales orders
                        // instead, so both sales order pegging types open the sales order.
                        this.AddColumns("clPrdONum", BoFormItemTypes.it_LINKED_BUTTON, false, "", 100, BoLinkedObject.lf_SalesOrder, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDocNum", BoFormItemTypes.it_LINKED_BUTTON, false, "Sales Ord. #", 100, BoLinkedObject.lf_None, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clItmCde", BoFormItemTypes.it_LINKED_BUTTON, false, "BOM Item", 100, BoLinkedObject.lf_Items, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clItmNme", BoFormItemTypes.it_EDIT, false, "Item Name", 200, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupType", BoFormItemTypes.it_EDIT, false, "Sup Type", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupDoc", BoFormItemTypes.it_EDIT, false, "Sup Doc#", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupDue", BoFormItemTypes.it_EDIT, false, "Sup Due", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupQP", BoFormItemTypes.it_EDIT, false, "Qty Pegged", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupWhs", BoFormItemTypes.it_EDIT, false, "Sup Whs", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemWhs", BoFormItemTypes.it_EDIT, false, "Dem Whs", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemODate", BoFormItemTypes.it_EDIT, false, "Dem Order Date", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemDate", BoFormItemTypes.it_EDIT, false, "Due Date", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clPegDate", BoFormItemTypes.it_EDIT, false, "MPLAN Date", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);

                        break;

                    case LUType.ProductionOrder:
                    case LUType.SalesOrder:
                    case LUType.SalesOrderLine:

                        this.AddColumns("clHash", BoFormItemTypes.it_EDIT, false, "#", 20, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clPrdONum", BoFormItemTypes.it_LINKED_BUTTON, false, "", 100, BoLinkedObject.lf_ProductionOrders, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDocNum", BoFormItemTypes.it_LINKED_BUTTON, false, "Prod. Ord. #", 100, BoLinkedObject.lf_None, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clOpNum", BoFormItemTypes.it_EDIT, false, "Oper#", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        // Created with lf_None because each row may hold an item or a resource;
                        // the link handler sets the target from clIType before each press.
                        this.AddColumns("clItmCde", BoFormItemTypes.it_LINKED_BUTTON, false, "Item/Resource", 100, BoLinkedObject.lf_None, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSStrt", BoFormItemTypes.it_EDIT, false, "Op. Sch. Start", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSEnd", BoFormItemTypes.it_EDIT, false, "Op. Sch. End", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clMatAvil", BoFormItemTypes.it_EDIT, false, "Matl. Avail.", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clRemQty", BoFormItemTypes.it_EDIT, false, "Rem. Qty", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clIUm", BoFormItemTypes.it_EDIT, false, "UM", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        // Blank caption because HideMatrixColumns hides it; it holds the ItemType
                        // used to choose the link target.
                        this.AddColumns("clIType", BoFormItemTypes.it_EDIT, false, "", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);

                        break;

                    case LUType.BusinessPartner:

                        this.AddColumns("clHash", BoFormItemTypes.it_EDIT, false, "#", 20, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clPrdONum", BoFormItemTypes.it_LINKED_BUTTON, false, "", 100, BoLinkedObject.lf_ProductionOrders, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDocNum", BoFormItemTypes.it_LINKED_BUTTON, false, "Prod. Ord. #", 100, BoLinkedObject.lf_None, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clStatus", BoFormItemTypes.it_EDIT, false, "Status", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clItmCde", BoFormItemTypes.it_LINKED_BUTTON, false, "Item#", 100, BoLinkedObject.lf_Items, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clPlnQty", BoFormItemTypes.it_EDIT, false, "Plan Qty.", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clCompQty", BoFormItemTypes.it_EDIT, false, "Comp. Qty", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clRejQty", BoFormItemTypes.it_EDIT, false, "Rej. Qty", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSStrt", BoFormItemTypes.it_EDIT, false, "Sch. Start", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDueDate", BoFormItemTypes.it_EDIT, false, "Due Date", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clAtRes", BoFormItemTypes.it_EDIT, false, "At Resource", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        // The visible sales order number hands link clicks to the hidden clSONum
                        // column next to it, which holds the sales order entry.
                        this.AddColumns("clSDocNum", BoFormItemTypes.it_LINKED_BUTTON, false, "Sales Ord. #", 100, BoLinkedObject.lf_None, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSONum", BoFormItemTypes.it_LINKED_BUTTON, false, "", 100, BoLinkedObject.lf_SalesOrder, ref oColumns, ref oColumn, ref oLinkedButton);

                        break;

                     case LUType.ResourceLC:

                        this.AddColumns("clHash", BoFormItemTypes.it_EDIT, false, "#", 20, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        // Links straight to resources because the column value is the resource
                        // code itself.
                        this.AddColumns("clRscCde", BoFormItemTypes.it_LINKED_BUTTON, false, "Resource", 100, BoLinkedObject.lf_Resources, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDate", BoFormItemTypes.it_EDIT, false, "Date", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDay", BoFormItemTypes.it_EDIT, false, "Day", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clICap", BoFormItemTypes.it_EDIT, false, "Resource Capacity", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSCap", BoFormItemTypes.it_EDIT, false, "Scheduled Capacity", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clACap", BoFormItemTypes.it_EDIT, false, "Available Capacity", 100, 0, ref oColumns, ref oColumn, ref oLinkedButton);

                        break;
                    case LUType.ListDemandsPO:
                    case LUType.ListDemandsPrdO:
                        // The demand list columns are plain edit columns with narrower widths and
                        // no link columns, so HideMatrixColumns has nothing to hide for these
                        // types.
                        this.AddColumns("clHash", BoFormItemTypes.it_EDIT, false, "#", 20, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemT", BoFormItemTypes.it_EDIT, false, "Dem Type", 50, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemN", BoFormItemTypes.it_EDIT, false, "Dem Doc#", 50, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemL", BoFormItemTypes.it_EDIT, false, "Dem Line#", 50, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clQty", BoFormItemTypes.it_EDIT, false, "Qty", 50, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clDemD", BoFormItemTypes.it_EDIT, false, "Dem Due", 70, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupT", BoFormItemTypes.it_EDIT, false, "Sup Type", 50, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupN", BoFormItemTypes.it_EDIT, false, "Sup Doc#", 50, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        this.AddColumns("clSupL", BoFormItemTypes.it_EDIT, false, "Sup Line#", 50, 0, ref oColumns, ref oColumn, ref oLinkedButton);
                        break;
                }

                // UID "1" is the ID that HandleItemPressedEvent checks and that HandleKeyDownEvent
                // clicks on Enter.
                oItem = _form.Items.Add("1", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 10;
                oItem.Top = 295;
                oItem.Width = 65;

                oButton = (Button)oItem.Specific;
                oButton.Caption = "OK";

                // The Cancel button is matched by its UID in HandleItemPressedEvent and closes the
                // form just as OK does.
                oItem = _form.Items.Add("Cancel", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 80;
                oItem.Top = 295;
                oItem.Width = 65;

                oButton = (Button)oItem.Specific;
                oButton.Caption = "Cancel";
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
            finally
            {
                // Releases the COM references still held by the local variables; oItem and oButton
                // hold only the last item and button created, the Cancel ones.
                object oRelease = oLinkedButton;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oColumn;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oColumns;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oMatrix;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oButton;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oStatic;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oItem;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = oFormCreationParams;
                _calsaZo.ReleaseComObject(ref oRelease, false);
            }
        }

        /// <summary>
        /// Adds one matrix column with the given UID, type, editability, caption and width. Edit
        /// columns pass 0 for linkedObj and skip the link setup; link columns get the object type
        /// set on the column's LinkedButton. column and linkedBtn are ref parameters, so the
        /// caller's variables end up holding the last objects created here.
        /// </summary>
        private void AddColumns(string controlName, BoFormItemTypes controlType, bool editable, string controlCap, int width,
            BoLinkedObject linkedObj, ref Columns columns, ref Column column, ref LinkedButton linkedBtn)
        {
            try
            {
                column = columns.Add(controlName, controlType);
                column.Editable = editable;
                column.TitleObject.Caption = controlCap;
                column.Width = width;

                if (linkedObj != 0)
                {
                    linkedBtn = (LinkedButton)column.ExtendedObject;
                    linkedBtn.LinkedObject = linkedObj;
                }
                
            }
            catch (Exception exc)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), exc);
            }
            finally
            {
                object oRelease = linkedBtn;
                _calsaZo.ReleaseComObject(ref oRelease, false);
                oRelease = column;
                _calsaZo.ReleaseComObject(ref oRelease, false);
            }
        }

        /// <summary>
        /// Turns text into a whole number for SQL. NumberStyles.Integer accepts surrounding spaces
        /// and a leading sign, so " 42 " gives "42" and "-5" gives "-5", while "12.5", "", null or
        /// a value outside the long range give "0". The result holds only digits and an optional
        /// minus sign.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            long number;
            return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                ? number.ToString(CultureInfo.InvariantCulture)
                : "0";
        }

        /// <summary>
        /// Doubles single quotes for use inside a quoted SQL literal, so A'B becomes A''B; null
        /// becomes an empty string.
        /// </summary>
        private static string ToSqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        #endregion
    }
}
