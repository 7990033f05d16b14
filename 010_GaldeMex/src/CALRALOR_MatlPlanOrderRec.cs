/*
 * Builds and fills the SAP Business One order-recommendation form: the constructor keeps the
 * helper object, DI company and UI application, registers event handlers, then initializes the
 * form. AddDataSource declares the filter fields and the "OrdRec" data table whose columns hold
 * one recommendation row each, plus ten user columns and a change flag. AddChooseFromList
 * registers the pickers for suppliers, items and projects, and FillCombo and FillComboSupWhs load
 * the filter and sort combos from fixed lists and database queries. Each method except the
 * constructor passes exceptions to _calsaZo.HandleException, tagged with class and method name,
 * and releases its COM objects through _calsaZo.ReleaseComObject.
 */
using Microsoft.VisualBasic;
using SAPbouiCOM;
using SAPbobsCOM;
using CalsaZo;
using Elderix.Plugin;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {

        #region private variables

        /// <summary>
        /// Form layout file, form type and menu ID for this screen; the type and menu ID are
        /// exposed through the static FormType and MenuId properties.
        /// </summary>
        private const string _FORM_XML = "CALRALOR_MatlPlanOrderRecForm.xml";
        private const string _FORM_TYPE = "CALRALOR_MPlan_OrderRec";
        private const string _MENU_ID = "CALRALOR_AMMP_ORDER_REC";

        /// <summary>
        /// Every data-source, choose-from-list and combo method below dereferences _form, so they
        /// can only run after it has been assigned.
        /// </summary>
        SAPbouiCOM.Form _form;
        SAPbouiCOM.MenuCreationParams _rtClickMenu;

        bool _allSelected = false;

        int _currentUserID;     //current SAP UserID - used for sending messages mostly
        int _rowSelected;       //for mouse over tooltip capabliity

        bool _poCalcDiscounts = false;  //Purchase Order needs value from planning setup
        int _numMthsAvg;            //number of months for average usage calculation
        int _numDaysDisp;           //number of days to display (time frame)
        bool _setPlanner = false;   //user added entry to planner table
        bool _useUdfMinMax = false; //user selected UDFs to use for items min/max

        bool _useDfltWhs = false;   //use planning setup default warehouse for vendor
        //filters
        string _oitwUdfFilterField = "";
        /// <summary>
        /// When non-blank, each filter description also becomes an extra Sort By option in
        /// FillCombo. Its combo value is the description with spaces removed and its caption is the
        /// description as stored, so "Ship Zone" gives value "ShipZone" shown as "Ship Zone".
        /// </summary>
        string _oitwUdfFilterDesc = "";
        string _oitmUdfFilterField = "";
        string _oitmUdfFilterDesc = "";

        List<string> _userColumns = new List<string>();    //UserColumn numbers
        /// <summary>
        /// The three prefixes each take a suffix from 1 to _MAX_USER_COLS. The AddDataSource loop
        /// uses i.ToString("F0"), which gives "U_UsrCol1" up to "U_UsrCol10", with no padding and
        /// no decimals.
        /// </summary>
        const int _MAX_USER_COLS = 10;                      //10 user Bins total
        const string _USER_COL_COL_PREFIX = "clUsrCol";     //Column Header
        const string _USER_COL_DS_PREFIX = "U_UsrCol";      //DataSource Fld
        const string _USER_COL_FLD_PREFIX = "OrdRecFld";    //SQL Table Fld
        #endregion
        #region public variables
        /// <summary>
        /// Static so that other classes can build the same user-column field names without an
        /// instance of this form.
        /// </summary>
        public static int MAX_USER_COLS { get { return _MAX_USER_COLS; } }
        public static string USER_COL_FLD_PREFIX { get { return _USER_COL_FLD_PREFIX; } }
        public static string FormType { get { return _FORM_TYPE; } }
        public static string MenuId { get { return _MENU_ID; } }

        #endregion
        #region Default Form Vars
        /// <summary>
        /// Shared objects that the constructor receives by ref from the caller and keeps for the
        /// life of the form.
        /// </summary>
        CalsaZo.CalsaZo _calsaZo;
        SAPbobsCOM.Company _sboCompany;
        SAPbouiCOM.Application _sboApplication;

        bool _closing = false;

        bool FormCreated = true;

        //rows changed and need OITW table updated
        System.Collections.SortedList _changedRows = new System.Collections.SortedList();

        #endregion

        #region For Right Click Menu
        //right click menu
        //items
        const string _RTMENU_QTY_ONHAND = "Quantity On Hand";
        /// <summary>
        /// Captions for the right-click menu entries on the result rows.
        /// </summary>
        const string _RTMENU_BP_SPEC_PRICE = "BP Special Prices";
        const string _RTMENU_OPEN_PO = "Open Purchase Orders";
        const string _RTMENU_OPEN_PRODORD = "Open Production Orders";
        const string _RTMENU_ITEM_PEGGING = "AMMP Planning Item Pegging";
        const string _RTMENU_PROJ_AVAIL = "AMMP Planning Item Projected Availability";
        const string _RTMENU_LAST_PURCH = "Last Purchases";
        #endregion

        /// <summary>
        /// Event handlers are registered before InitializeForm runs, so they are already in place
        /// while the form is being built.
        /// </summary>
        public CALRALOR_MatlPlanOrderRec(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            this._calsaZo = calsaZo;
            this._sboCompany = sboCompany;
            this._sboApplication = sboApplication;

            AddEventHandlers();

            InitializeForm();
        }

        #region methods

        /// <summary>
        /// Declares every data holder the form binds to. User data sources hold single filter and
        /// action values, and the "OrdRec" data table holds the grid rows. Any failure is reported
        /// and the rest of the additions are skipped.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                UserDataSources uds = _form.DataSources.UserDataSources;
                uds.Add("U_sSupType", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_sItemGrp", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_sWhse", BoDataType.dt_SHORT_TEXT, 254);
                // The two order-by fields are long text, unlike the other filters, which are short
                // text limited to 254 characters.
                uds.Add("U_sOrdBySt", BoDataType.dt_LONG_TEXT, 254);
                uds.Add("U_sOrdByDt", BoDataType.dt_LONG_TEXT, 254);
                uds.Add("U_sPlanner", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_sSortBy", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_sAddDet", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_sOrdInt", BoDataType.dt_SHORT_TEXT, 254);
                //New 10.0.2
                uds.Add("U_sSrcWhs", BoDataType.dt_SHORT_TEXT, 254);
                //item code filter
                uds.Add("U_sItemCd", BoDataType.dt_SHORT_TEXT, 20);
                //oitw filter
                uds.Add("U_sUdfF", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_sUdfT", BoDataType.dt_SHORT_TEXT, 254);

                //oitm filter
                uds.Add("U_sUdf2F", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_sUdf2T", BoDataType.dt_SHORT_TEXT, 254);
                //vendor filter
                uds.Add("U_sVendor", BoDataType.dt_SHORT_TEXT, 15);

                // U_Select is a one-character flag. The three date sources hold the dates used for
                // purchase, production and transfer orders, and ClearDataSource resets all four.
                uds.Add("U_Select", BoDataType.dt_SHORT_TEXT, 1);
                uds.Add("U_PO", BoDataType.dt_DATE, 254);
                uds.Add("U_PrdOrd", BoDataType.dt_DATE, 254);
                uds.Add("U_XfrOrd", BoDataType.dt_DATE, 254);
                uds.Add("U_CardCd", BoDataType.dt_SHORT_TEXT, 15);

                // Each row of "OrdRec" is one recommendation line. Columns with the U_ prefix
                // mirror table fields, and the plain names (ItemName, OnHand, OnOrder, CardName,
                // DocId) come from other sources.
                _form.DataSources.DataTables.Add("OrdRec");
                DataColumns dtcs = _form.DataSources.DataTables.Item("OrdRec").Columns;
                // Row number used to address grid rows.
                dtcs.Add("RowNum", BoFieldsType.ft_Integer, 254);
                dtcs.Add("Code", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_SupType", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_SupWhs", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_ItemCode", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("ItemName", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_DueDate", BoFieldsType.ft_Date, 254);
                dtcs.Add("U_OrderByDate", BoFieldsType.ft_Date, 254);
                dtcs.Add("U_QtyReq", BoFieldsType.ft_Float, 254);
                dtcs.Add("U_UseMin", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_MinOrdrQty", BoFieldsType.ft_Float, 254);
                dtcs.Add("U_UseMult", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_OrdrMulti", BoFieldsType.ft_Float, 254);
                dtcs.Add("OnHand", BoFieldsType.ft_Float, 254);
                dtcs.Add("OnOrder", BoFieldsType.ft_Float, 254);
                dtcs.Add("U_AvgUsage", BoFieldsType.ft_Float, 254);
                dtcs.Add("U_CALRALORMinInvLvl", BoFieldsType.ft_Float, 254);
                dtcs.Add("U_CALRALORMaxInvLvl", BoFieldsType.ft_Float, 254);
                dtcs.Add("U_UsePrefSup", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_CardCode", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_Project", BoFieldsType.ft_AlphaNumeric, 254);
                //New 10.0.2
                dtcs.Add("U_SourceWhs", BoFieldsType.ft_AlphaNumeric, 254);
                //oitw udf link
                dtcs.Add("U_Udf1", BoFieldsType.ft_AlphaNumeric, 254);
                //oitm udf link
                dtcs.Add("U_Udf2", BoFieldsType.ft_AlphaNumeric, 254);
                //po/prod/whs order link
                dtcs.Add("U_DocNum", BoFieldsType.ft_AlphaNumeric, 254);
                // Kept alongside U_DocNum to link a row to the purchase, production or transfer
                // document it produced.
                dtcs.Add("DocId", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_LineNum", BoFieldsType.ft_AlphaNumeric, 254);

                dtcs.Add("U_OrderDate", BoFieldsType.ft_Date, 254);
                dtcs.Add("CardName", BoFieldsType.ft_AlphaNumeric, 254);

                // Adds U_UsrCol1 to U_UsrCol10 as text columns. The count is fixed by
                // _MAX_USER_COLS, so the grid's user columns must match that count.
                for (int i = 1; i <= _MAX_USER_COLS; i++)
                    dtcs.Add(_USER_COL_DS_PREFIX + i.ToString("F0"), BoFieldsType.ft_AlphaNumeric, 254);

                dtcs.Add("U_CALRALORPlanner", BoFieldsType.ft_AlphaNumeric, 254);
                dtcs.Add("U_LBSIEOQ", BoFieldsType.ft_Float, 254);

                //row update flag - indicates if row was changed and needs OITW table updated
                dtcs.Add("U_UpdFlg", BoFieldsType.ft_AlphaNumeric, 1);

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Blanks the select flag and the three order-date sources through ValueEx. The filter
        /// values and the OrdRec table are left unchanged.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                SAPbouiCOM.UserDataSources uds = _form.DataSources.UserDataSources;
                uds.Item("U_Select").ValueEx = "";
                uds.Item("U_PO").ValueEx = "";
                uds.Item("U_PrdOrd").ValueEx = "";
                uds.Item("U_XfrOrd").ValueEx = "";
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Registers four choose-from-lists on the form. One creation-params object is reused: each
        /// Add takes whatever ObjectType and UniqueID were set just before it. Conditions are
        /// fetched, one condition is added, the set is written back with SetConditions, and then
        /// both are released before the next list is built.
        /// </summary>
        private void AddChooseFromList()
        {
            SAPbouiCOM.ChooseFromListCollection oCFLs = null;
            SAPbouiCOM.ChooseFromListCreationParams oCFLCreationParams = null;
            SAPbouiCOM.ChooseFromList oCFL = null;
            SAPbouiCOM.Conditions oCons = null;
            SAPbouiCOM.Condition oCon = null;
            object comObj;

            oCon = null;
            oCFL = null;
            oCFLCreationParams = null;

            try
            {
                oCFLs = _form.ChooseFromLists;
                oCFLCreationParams = (SAPbouiCOM.ChooseFromListCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);

                oCFLCreationParams.MultiSelection = false;
                // Object type 2 is the business partner. The CardType = "S" condition limits the
                // list to suppliers.
                oCFLCreationParams.ObjectType = "2";
                oCFLCreationParams.UniqueID = "CFLOCRD";
                oCFL = oCFLs.Add(oCFLCreationParams);

                oCons = oCFL.GetConditions();
                oCon = oCons.Add();
                oCon.Alias = "CardType";
                oCon.Operation = SAPbouiCOM.BoConditionOperation.co_EQUAL;
                oCon.CondVal = "S";
                oCFL.SetConditions(oCons);

                comObj = oCon;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCons;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oCFLCreationParams.MultiSelection = false;
                oCFLCreationParams.ObjectType = "2";
                // A second supplier picker with the same filter, under its own unique ID, so that
                // two form items can each bind their own list.
                oCFLCreationParams.UniqueID = "CFLOCRD2";
                oCFL = oCFLs.Add(oCFLCreationParams);

                oCons = oCFL.GetConditions();
                oCon = oCons.Add();
                oCon.Alias = "CardType";
                oCon.Operation = SAPbouiCOM.BoConditionOperation.co_EQUAL;
                oCon.CondVal = "S";
                oCFL.SetConditions(oCons);

                comObj = oCon;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCons;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oCFLCreationParams.MultiSelection = false;
                oCFLCreationParams.ObjectType = "4"; //item
                oCFLCreationParams.UniqueID = "CFLOITM";
                oCFL = oCFLs.Add(oCFLCreationParams);

                oCons = oCFL.GetConditions();
                oCon = oCons.Add();
                // Limits the item picker to items whose planning system is "M" (MRP).
                oCon.Alias = "PlaningSys";
                oCon.Operation = SAPbouiCOM.BoConditionOperation.co_EQUAL;
                oCon.CondVal = "M";
                oCFL.SetConditions(oCons);

                comObj = oCon;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCons;
                _calsaZo.ReleaseComObject(ref comObj, false);

                oCFLCreationParams.MultiSelection = false;
                oCFLCreationParams.ObjectType = "63"; //project
                oCFLCreationParams.UniqueID = "CFLOPRJ";
                oCFL = oCFLs.Add(oCFLCreationParams);

                oCons = oCFL.GetConditions();
                oCon = oCons.Add();
                oCon.Alias = "PrjCode";
                oCon.Operation = SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL;
                // The only project excluded is one whose code is literally "*", so in practice
                // every project is listed.
                oCon.CondVal = "*";
                oCFL.SetConditions(oCons);

                comObj = oCon;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCons;
                _calsaZo.ReleaseComObject(ref comObj, false);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                comObj = oCon;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCons;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCFL;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCFLs;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = oCFLCreationParams;
                // The creation-params object is released last, after every list that used it has
                // been added.
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
        }

        /// <summary>
        /// Fills the filter and sort combos. One recordset is reused for the item-group and planner
        /// queries, and each query replaces the previous result. Each combo gets an "All" entry
        /// first, which is selected after loading, so by default no filter is applied.
        /// </summary>
        private void FillCombo()
        {
            SAPbouiCOM.ComboBox oCBO = null;
            SAPbobsCOM.Recordset rs = null;
            object comObj;

            oCBO = null;

            try
            {
                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                oCBO = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSupType").Specific;
                SAPbouiCOM.ComboBox combo = oCBO;

                // Fixed supply-type codes. The first argument is the value stored in U_sSupType,
                // and the second is the caption the user sees.
                combo.ValidValues.Add("All", "All");
                combo.ValidValues.Add("PO", "Purchased");
                combo.ValidValues.Add("PQT", "Purchase Quotations");
                combo.ValidValues.Add("POREQ", "PO Requisitions");
                combo.ValidValues.Add("PRD", "Production Orders");
                combo.ValidValues.Add("TOR", "Transfer Order Request");
                combo.ValidValues.Add("PHTM", "Phantom Item");
                combo.Select("All", BoSearchKey.psk_ByValue);
                combo = null;

                comObj = oCBO;
                _calsaZo.ReleaseComObject(ref comObj, false);

                //add item groups
                oCBO = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbItemGrp").Specific;

                // Item groups are listed by name, but the stored value is the numeric group code.
                // NOLOCK reads without waiting on locks held by other sessions.
                string sSQL = "SELECT ItmsGrpCod, ItmsGrpNam FROM dbo.OITB with (nolock) Order By ItmsGrpNam";
                rs.DoQuery(sSQL);
                combo = oCBO;
                combo.ValidValues.Add("All", "All");

                // Standard recordset loop: read the current row, then MoveNext until EoF. An empty
                // table leaves only "All".
                while (!rs.EoF)
                {
                    combo.ValidValues.Add(rs.Fields.Item("ItmsGrpCod").Value.ToString(), rs.Fields.Item("ItmsGrpNam").Value.ToString());
                    rs.MoveNext();
                }
                combo.Select("All", BoSearchKey.psk_ByValue);
                combo = null;

                comObj = oCBO;
                _calsaZo.ReleaseComObject(ref comObj, false);

                //Combo for Default Supplies Warehouse - used for filtering grid results
                FillComboSupWhs();

                //New 10.0.2 - sources wrhs
                FillComboSrcWhs();

                //New 10.0.3 - Ordering interval
                FillComboOrdInt();

                //Repeat for Planner
                oCBO = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPlanner").Specific;

                // Planner codes and names come from the user-defined table @LBSIPCM, sorted by
                // name.
                sSQL = "SELECT CODE, NAME FROM [@LBSIPCM] (nolock) ORDER BY NAME";
                rs.DoQuery(sSQL);
                combo = oCBO;
                combo.ValidValues.Add("All", "All");

                while (!rs.EoF)
                {
                    combo.ValidValues.Add(rs.Fields.Item("CODE").Value.ToString(), rs.Fields.Item("NAME").Value.ToString());
                    rs.MoveNext();
                }
                combo.Select("All", BoSearchKey.psk_ByValue);
                combo = null;

                comObj = oCBO;
                _calsaZo.ReleaseComObject(ref comObj, false);

                //Combo for Sort By
                oCBO = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSortBy").Specific;
                combo = oCBO;

                combo.ValidValues.Add("Vendor", "Vendor");
                combo.ValidValues.Add("Item", "Item");
                combo.ValidValues.Add("ItemDesc", "Item Description");
                combo.ValidValues.Add("OrderBy", "Order By Date");
                combo.ValidValues.Add("Warehouse", "Warehouse");
                combo.ValidValues.Add("SrcWhs", "Source Whs");
                // These entries only appear if the _oitwUdfFilterDesc and _oitmUdfFilterDesc
                // fields already hold descriptions when FillCombo runs. Blank or whitespace-only
                // descriptions add nothing.
                if (string.CompareOrdinal(_oitwUdfFilterDesc.Trim(), "") != 0) combo.ValidValues.Add(_oitwUdfFilterDesc.Replace(" ", ""), _oitwUdfFilterDesc);
                if (string.CompareOrdinal(_oitmUdfFilterDesc.Trim(), "") != 0) combo.ValidValues.Add(_oitmUdfFilterDesc.Replace(" ", ""), _oitmUdfFilterDesc);
                // Vendor is the default sort.
                combo.Select("Vendor", BoSearchKey.psk_ByValue);
                combo = null;

                comObj = oCBO;
                _calsaZo.ReleaseComObject(ref comObj, false);

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                comObj = oCBO;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = rs;
                // The recordset is released with the second argument true, unlike the UI objects
                // above, which are released with false.
                _calsaZo.ReleaseComObject(ref comObj, true);
            }
        }

        //2/12/13 - moved the fitting portion of FillCombo into its own function
        //12/22/13 - moved to own function so it can occur later in the Show process. Reduces the load time drastically.
        private bool FillComboSupWhs()
        {
            // Set to true only after the warehouse combo is fully loaded and "All" is selected.
            // Any exception sets it to false after HandleException. FillCombo calls this method
            // without checking the result.
            bool bGood;
            SAPbouiCOM.ComboBox oCBO = null;
            object comObj;

            SAPbobsCOM.Recordset rs = null;

            //Combo for Default Supplies Warehouse - used for filtering grid results
            try
            {
                //moved creation to here rather than in passed parameter to reduce chance 
                //of improperly- released objects and refuse to exit problem
                rs = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // Supplies-warehouse filter combo, bound to U_sWhse.
                oCBO = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbWhse").Specific;

                // Unlike item groups, warehouses are listed by code, and the code is both the
                // stored value and the sort key.
                string sSQL = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock) Order By WhsCode";
                rs.DoQuery(sSQL);
                SAPbouiCOM.ComboBox combo = oCBO;
                combo.ValidValues.Add("All", "All");

                while (!rs.EoF)
                {
                    combo.ValidValues.Add(rs.Fields.Item("WhsCode").Value.ToString(), rs.Fields.Item("WhsName").Value.ToString());
                    rs.MoveNext();
                }
                // Defaulting to "All" means the warehouse filter does nothing until the user picks
                // a warehouse.
                combo.Select("All", BoSearchKey.psk_ByValue);
                combo = null;
                bGood = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
                bGood = false;
            }
            finally
            {
                // Runs on both success and failure, so the combo and the locally created recordset
                // are always released before the method returns.
                comObj = oCBO;
                _calsaZo.ReleaseComObject(ref comObj, false);
                comObj = rs;
                _calsaZo.ReleaseComObject(ref comObj, true);
            }

            // Returns false only when an exception occurred while querying or filling the combo.
            return bGood;

        }
        #endregion

    }
}
