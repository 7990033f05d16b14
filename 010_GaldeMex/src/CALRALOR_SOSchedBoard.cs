/*
 * Builds and runs an SAP Business One screen that lists sales order lines that match a set of
 * filters in a matrix, and lets the user open an order or its component availability from a row.
 * The constructor registers event handlers and then calls InitializeForm. InitializeForm creates
 * the form in code, fills the combo boxes, sets default filters and runs the first query. The
 * filter fields write into form user data sources. BuildSelectionWhere and LoadMatrix read those
 * sources to build SQL, which fills the "Schedule" data table bound to the matrix. RightClickEvent
 * records the clicked row in _rowSelected, and MenuEvent reads it when a right-click entry is
 * chosen.
 */
using System;
using System.Linq;
using System.Reflection;
using SAPbobsCOM;
using SAPbouiCOM;
using CalsaZo;
using Microsoft.VisualBasic;
using Application = SAPbouiCOM.Application;
using Company = SAPbobsCOM.Company;
using DBDataSource = SAPbouiCOM.DBDataSource;
using Form = SAPbouiCOM.Form;
using FormItem = SAPbouiCOM.Item;
using Type = System.Type;

namespace GaldeMex
{
    public partial class CALRALOR_SOSchedBoard
    {
        #region "Constants"
        private const string _FORM_XML = "CALRALOR_SOSchedBoardForm.xml";
        /// <summary>
        /// Used both as the form's FormType and as the key passed to GetNewFormUid, so every
        /// instance of this board shares one type but gets its own unique ID.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_SOSchedBoard";
        private const string _MENU_ID = "CALRALOR_AMMP_SOSCHBOARD";

        /// <summary>
        /// Captions for the two row context-menu entries. MenuEvent compares incoming menu IDs
        /// against the form's UniqueID followed by one of these strings, so a caption change must
        /// stay in step with the IDs that AddRightClickMenu builds.
        /// </summary>
        const string _RTMENU_COMP_AVAIL_SUM = "Component Avail";
        const string _RTMENU_COMP_AVAIL_DET = "Component Avail Detail";
        #endregion

        #region "Class Vairables"
        private CalsaZo.CalsaZo _calsaZo;
        private Company _sboCompany;
        private Application _sboApplication;
        /// <summary>
        /// The form this instance owns. Dispose sets it to null, and every event handler checks for
        /// null before acting, so events that arrive after unload do nothing.
        /// </summary>
        private Form _form;
        /// <summary>
        /// Creation parameters for the right-click menus. They are created once in InitializeForm
        /// and handed to AddRightClickMenu each time a matrix row is right-clicked.
        /// </summary>
        private MenuCreationParams _rtClickMenu;
        /// <summary>
        /// Matrix row chosen by the last right-click on a valid row. MenuEvent reads the SO number
        /// from this row, so it must be set before a context menu entry is handled.
        /// </summary>
        private int _rowSelected;

        /// <summary>
        /// Set in InitializeForm from CheckMultBranches. It decides whether the branch combo is
        /// filled, whether the branch controls are shown, and whether BuildSelectionWhere adds a
        /// branch filter.
        /// </summary>
        private bool _multipleBranches;
        #endregion

        #region "Public Variables"
        /// <summary>
        /// Exposes the constant form type so other code can match forms of this kind without
        /// creating an instance.
        /// </summary>
        public static string FormType
        {
            get { return _FORM_TYPE; }
        }

        public static string MenuId
        {
            get { return _MENU_ID; }
        }
        #endregion

        #region "Class Constructor"
        /// <summary>
        /// The order matters: handlers are registered first, then InitializeForm builds the form,
        /// fills it and loads the first result set. The three references are kept for the life of
        /// the object and used by every method.
        /// </summary>
        public CALRALOR_SOSchedBoard(ref CalsaZo.CalsaZo calsaZo, ref Company sboCompany, ref Application sboApplication)
        {
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;

            AddEventHandlers();

            InitializeForm();
        }
        #endregion

        #region "Class Initializers"
        /// <summary>
        /// Declares the filter values as user data sources and the "Schedule" data table before any
        /// item binds to them. CreateForm calls this before adding items, because SetBound on an
        /// edit or combo needs the named source to exist already. U_CardCd is 15 characters and
        /// U_ItemCd is 20; the other text sources allow 254. Any failure is passed to
        /// HandleException and is not rethrown.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                // The two delivery-date sources hold dates. BuildSelectionWhere reads their
                // ValueEx, which SetInitialValues fills in yyyyMMdd form, and places it straight
                // into the SQL as a quoted literal.
                _form.DataSources.UserDataSources.Add("U_SDelDt", BoDataType.dt_DATE, 254);
                _form.DataSources.UserDataSources.Add("U_EDelDt", BoDataType.dt_DATE, 254);
                _form.DataSources.UserDataSources.Add("U_CardCd", BoDataType.dt_SHORT_TEXT, 15);
                _form.DataSources.UserDataSources.Add("U_SOStat", BoDataType.dt_SHORT_TEXT, 254);
                _form.DataSources.UserDataSources.Add("U_LnStat", BoDataType.dt_SHORT_TEXT, 254);
                _form.DataSources.UserDataSources.Add("U_ItemGrp", BoDataType.dt_SHORT_TEXT, 254);
                _form.DataSources.UserDataSources.Add("U_ItemCd", BoDataType.dt_SHORT_TEXT, 20);
                _form.DataSources.UserDataSources.Add("U_Whse", BoDataType.dt_SHORT_TEXT, 254);
                _form.DataSources.UserDataSources.Add("U_SortBy", BoDataType.dt_SHORT_TEXT, 254);
                _form.DataSources.UserDataSources.Add("U_Disp", BoDataType.dt_SHORT_TEXT, 254);
                _form.DataSources.UserDataSources.Add("U_DocEnt", BoDataType.dt_SHORT_TEXT, 254);
                _form.DataSources.UserDataSources.Add("U_Branch", BoDataType.dt_SHORT_TEXT, 254);
                _form.DataSources.UserDataSources.Add("U_SlsP", BoDataType.dt_SHORT_TEXT, 254);


                //add Sales Order Related data source
                _form.DataSources.DataTables.Add("Schedule");
                // These typed columns describe the table that the matrix columns bind to in
                // LoadMatrix. ExecuteQuery later fills the table from the schedule query, so the
                // query's aliases must match the names the matrix binds to.
                DataColumns dtc = _form.DataSources.DataTables.Item("Schedule").Columns;
                dtc.Add("RowNum", BoFieldsType.ft_Integer, 254);
                dtc.Add("DocEntry", BoFieldsType.ft_Integer, 254);
                dtc.Add("DocNum", BoFieldsType.ft_Integer, 254);
                dtc.Add("ItemCode", BoFieldsType.ft_AlphaNumeric, 254);
                dtc.Add("Dscription", BoFieldsType.ft_AlphaNumeric, 254);
                dtc.Add("ItmsGrpNam", BoFieldsType.ft_AlphaNumeric, 254);
                dtc.Add("DocDate", BoFieldsType.ft_Date, 254);
                dtc.Add("ShipDate", BoFieldsType.ft_Date, 254);
                dtc.Add("BPLName", BoFieldsType.ft_AlphaNumeric, 254);
                dtc.Add("WhsCode", BoFieldsType.ft_AlphaNumeric, 254);
                dtc.Add("Quantity", BoFieldsType.ft_Float, 254);
                dtc.Add("ShipQty", BoFieldsType.ft_Float, 254);
                dtc.Add("OpenQty", BoFieldsType.ft_Float, 254);
                dtc.Add("CardCode", BoFieldsType.ft_AlphaNumeric, 254);
                dtc.Add("CardName", BoFieldsType.ft_AlphaNumeric, 254);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        /// <summary>
        /// Sets the ten filter sources from start date to display mode back to empty strings.
        /// U_DocEnt, U_Branch and U_SlsP are left as they are. With empty values,
        /// BuildSelectionWhere drops the date, customer and item filters, but an empty status,
        /// group or warehouse is not "ALL", so those conditions still compare against an empty
        /// code.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                _form.DataSources.UserDataSources.Item("U_SDelDt").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_EDelDt").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_CardCd").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_SOStat").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_LnStat").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_Whse").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_SortBy").ValueEx = "";
                _form.DataSources.UserDataSources.Item("U_Disp").ValueEx = "";
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        /// <summary>
        /// Adds two single-select choose-from-lists to the form: "CFLITEM" for items and "CFLBP"
        /// for business partners limited to customers. CreateForm calls this before it creates
        /// txtItemCd and txtCardCd, because those edits point at these UniqueIDs. Each list gets
        /// one condition, applied with SetConditions. The COM wrappers are released in the finally
        /// block whether or not an exception occurs.
        /// </summary>
        private void AddChooseFromList()
        {
            SAPbouiCOM.ChooseFromListCollection cfls = null;
            SAPbouiCOM.ChooseFromList cfl = null;
            SAPbouiCOM.ChooseFromListCreationParams cflParams = null;
            SAPbouiCOM.Conditions cons = null;
            SAPbouiCOM.Condition con = null;

            con = null;
            cfl = null;
            cflParams = null;
            try
            {
                cfls = _form.ChooseFromLists;

                //item chooser
                cflParams = (SAPbouiCOM.ChooseFromListCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);
                cflParams.MultiSelection = false;
                // The ObjectType strings are Business One object codes. Per the inline notes, "4"
                // is items and "2" is business partners.
                cflParams.ObjectType = "4"; //item
                cflParams.UniqueID = "CFLITEM";

                cfl = cfls.Add(cflParams);

                cons = cfl.GetConditions();
                con = cons.Add();
                con.Alias = "ItemCode";
                con.Operation = BoConditionOperation.co_NOT_EQUAL;
                // Excluding only the literal "*" keeps every item available in the chooser.
                con.CondVal = "*";
                cfl.SetConditions(cons);

                //release resources used
                ReleaseComObject(ref con, false);
                ReleaseComObject(ref cons, false);
                ReleaseComObject(ref cfl, false);

                //business partner chooser
                cflParams.MultiSelection = false;
                // The same creation-parameter object is reused for the second list. Only
                // ObjectType and UniqueID change, and MultiSelection is set again, so every value
                // must be reset explicitly for the new list.
                cflParams.ObjectType = "2"; //business partner
                cflParams.UniqueID = "CFLBP";

                cfl = cfls.Add(cflParams);

                cons = cfl.GetConditions();
                con = cons.Add();
                // Limits the partner chooser to rows whose CardType is "C". Only customers can be
                // picked for the customer filter, which BuildSelectionWhere matches against
                // ORDR.CardCode.
                con.Alias = "CardType";
                con.Operation = BoConditionOperation.co_EQUAL;
                con.CondVal = "C";
                cfl.SetConditions(cons);

                //release resources used
                ReleaseComObject(ref con, false);
                ReleaseComObject(ref cfl, false);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                ReleaseComObject(ref con, false);
                ReleaseComObject(ref cons, false);
                ReleaseComObject(ref cfl, false);
                ReleaseComObject(ref cfls, false);
                ReleaseComObject(ref cflParams, false);
            }
        }


        /// <summary>
        /// Builds the board in a fixed order, and each step relies on the one before it. The form
        /// must exist before combos are filled. _multipleBranches must be known before FillCombo
        /// decides whether to fill the branch combo. The combos must have valid values before
        /// SetInitialValues selects defaults. Defaults must be in place before LoadMatrix runs the
        /// first query. The form stays hidden until all of this is done. A failure at any step
        /// shows "Form Load Failed" and goes to HandleException.
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams creationParams = null;
            try
            {
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", BoStatusBarMessageType.smt_Warning);

                //get default user warehouse
                if (string.IsNullOrEmpty(GaldeMex.DefaultUserWhs))
                    GaldeMex.DefaultUserWhs = _calsaZo.GetUserDftWhs();

                // Sets _form. Every later line uses it, so any call to _form before this point
                // would fail.
                CreateForm();

                // Must run before FillCombo, which fills the branch combo only when this flag is
                // true.
                _multipleBranches = _calsaZo.CheckMultBranches();

                FillCombo();
                // Runs after FillCombo so the defaults written here ("O", "ALL", "DueDt", "S" and
                // so on) match values the combo boxes already hold.
                SetInitialValues();

                _form.EnableMenu("1282", false); //duplicate
                _form.EnableMenu("1281", false); //find mode

                //create right click menu
                _rtClickMenu = (MenuCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_MenuCreationParams);

                // Together with the two menus disabled above, this keeps document-style navigation
                // away from a form that shows a query result and not a single record.
                _calsaZo.DisableRecordNavigationMenu(_form);

                // The first load uses the defaults just set: open orders, open lines, the user's
                // warehouse or all warehouses, summary display, sorted by due date, and deliveries
                // up to thirty days from today.
                LoadMatrix();

                // In a single-branch company the branch label, combo and matrix column are hidden.
                // The combo was never filled and BuildSelectionWhere adds no branch condition in
                // that case.
                if (!_multipleBranches)
                {
                    //Hide Branch
                    _form.Items.Item("lblBranch").Visible = false;
                    _form.Items.Item("cmbBranch").Visible = false;
                    ((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clBranch").Visible = false;
                }

                // Shown only after data is loaded, so the user never sees a half-built form.
                // Update forces the layout to redraw.
                _form.Visible = true;
                _form.Update();

                _calsaZo.UpdateStatus("Form Loaded Successfully", BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);

                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                ReleaseComObject(ref creationParams, false);
            }

        }

        /// <summary>
        /// Fills each fixed-choice combo with code and description pairs, then loads item groups
        /// and warehouses from the database. The "ALL" entries are sentinels that
        /// BuildSelectionWhere checks to skip a filter. The real codes (group code, warehouse code)
        /// are what reach the SQL, while names are what the user sees. The salesperson and branch
        /// combos are filled by their own methods. The shared recordset is released with the
        /// final-release flag in the finally block.
        /// </summary>
        private void FillCombo()
        {
            SAPbouiCOM.ComboBox cmb = null;
            SAPbobsCOM.Recordset rec = null;

            cmb = null;
            try
            {
                //Sales Order Status
                cmb = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSOStat").Specific;
                // "O" and "C" are stored as-is and compared with ORDR.DocStatus, and for the line
                // combo with RDR1.LineStatus, so the codes must stay single letters matching those
                // columns.
                cmb.ValidValues.Add("ALL", "ALL");
                cmb.ValidValues.Add("O", "Open");
                cmb.ValidValues.Add("C", "Closed");
                ReleaseComObject(ref cmb, false);

                //Line Status
                cmb = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbLnStat").Specific;
                cmb.ValidValues.Add("ALL", "ALL");
                cmb.ValidValues.Add("O", "Open");
                cmb.ValidValues.Add("C", "Closed");
                ReleaseComObject(ref cmb, false);

                //Sort By
                cmb = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSortBy").Specific;
                // These keys must match the string tests in LoadMatrix. A key with no matching
                // branch there leaves the query prefix empty.
                cmb.ValidValues.Add("DueDt", "Due Date");
                cmb.ValidValues.Add("Customer", "Customer");
                cmb.ValidValues.Add("ItemGrp", "Item Group");
                ReleaseComObject(ref cmb, false);

                //Display
                cmb = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbDisp").Specific;
                // "S" turns on the one-row-per-order restriction in LoadMatrix. "I" adds nothing,
                // so every matching line is listed.
                cmb.ValidValues.Add("I", "Items");
                cmb.ValidValues.Add("S", "Summary");
                ReleaseComObject(ref cmb, false);


                //Item Group
                rec = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset)));

                cmb = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbItemGrp").Specific;
                cmb.ValidValues.Add("ALL", "ALL");

                // The item-group combo stores ItmsGrpCod and shows ItmsGrpNam. BuildSelectionWhere
                // then compares the stored code against OITM.ItmsGrpCod. The same recordset object
                // is reused for the warehouse query below.
                string query = "SELECT ItmsGrpCod, ItmsGrpNam FROM OITB (nolock) ORDER BY ItmsGrpNam";
                rec.DoQuery(query);

                while (!rec.EoF)
                {
                    cmb.ValidValues.Add((rec.Fields.Item("ItmsGrpCod").Value).ToString(), (rec.Fields.Item("ItmsGrpNam").Value).ToString());
                    rec.MoveNext();
                }
                ReleaseComObject(ref cmb, false);


                //Warehouse
                cmb = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbWhse").Specific;
                cmb.ValidValues.Add("ALL", "ALL");

                query = "SELECT WhsCode, WhsName FROM OWHS (nolock) ORDER BY WhsName";
                rec.DoQuery(query);

                while (!rec.EoF)
                {
                    cmb.ValidValues.Add((rec.Fields.Item("WhsCode").Value).ToString(), (rec.Fields.Item("WhsName").Value).ToString());
                    rec.MoveNext();
                }
                ReleaseComObject(ref cmb, false);




                // Salesperson values are always loaded. Branch values are loaded only when the
                // company uses several branches, matching when the branch controls stay visible.
                FillComboSalesperson();

                if (_multipleBranches)
                    FillComboBranch();
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref rec, true);
            }
        }

        /// <summary>
        /// Adds "ALL" and then one entry per row of OBPL, with BPLId as the value and BPLName as
        /// the description, ordered by name. BuildSelectionWhere compares the chosen BPLId with
        /// ORDR.BPLId.
        /// </summary>
        public void FillComboBranch()
        {
            SAPbouiCOM.ComboBox cbBranch = null;
            SAPbobsCOM.Recordset oRecordSet = null;
            
            try
            {
                oRecordSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset)));
                cbBranch = ((SAPbouiCOM.ComboBox)(_form.Items.Item("cmbBranch").Specific));
                cbBranch.ValidValues.Add("ALL", "ALL");

                string query = "SELECT BPLId, BPLName FROM dbo.OBPL with (nolock) ORDER BY OBPL.BPLName ";
                oRecordSet.DoQuery(query);

                // The for loop with MoveNext as its step walks the recordset until EoF. With no
                // branches in OBPL, only "ALL" is left in the combo.
                for (; !oRecordSet.EoF; oRecordSet.MoveNext())
                    cbBranch.ValidValues.Add((oRecordSet.Fields.Item("BPLId").Value).ToString(), (oRecordSet.Fields.Item("BPLName").Value).ToString());
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                ReleaseComObject(ref cbBranch, false);
                ReleaseComObject(ref oRecordSet, true);
            }
        }

        /// <summary>
        /// Adds "ALL" and then one entry per salesperson from OSLP, with SlpCode as the value and
        /// SlpName shown. The chosen code is compared with ORDR.SlpCode in BuildSelectionWhere.
        /// </summary>
        public void FillComboSalesperson()
        {
            SAPbouiCOM.ComboBox cbSlsP = null;
            SAPbobsCOM.Recordset oRecordSet = null;

            try
            {
                oRecordSet = ((SAPbobsCOM.Recordset)(_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset)));
                cbSlsP = ((SAPbouiCOM.ComboBox)(_form.Items.Item("cmbSlsP").Specific));
                cbSlsP.ValidValues.Add("ALL", "ALL");

                string query = "SELECT SlpCode, SlpName FROM dbo.OSLP with (nolock) ORDER BY SlpName ";
                oRecordSet.DoQuery(query);

                for (; !oRecordSet.EoF; oRecordSet.MoveNext())
                    cbSlsP.ValidValues.Add((oRecordSet.Fields.Item("SlpCode").Value).ToString(), (oRecordSet.Fields.Item("SlpName").Value).ToString());
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                ReleaseComObject(ref cbSlsP, false);
                ReleaseComObject(ref oRecordSet, true);
            }
        }

        /// <summary>
        /// Writes the default filter values into the user data sources. The bound controls show
        /// these values, and LoadMatrix uses them on the first load. The default warehouse is
        /// looked up again only if InitializeForm's earlier lookup left it empty.
        /// </summary>
        private void SetInitialValues()
        {
            try
            {
                //get default user warehouse
                if (string.IsNullOrEmpty(GaldeMex.DefaultUserWhs))
                    GaldeMex.DefaultUserWhs = _calsaZo.GetUserDftWhs();

                //default date
                DateTime systemDate = System.DateTime.Today;
                string firstDate = systemDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

                // The end date is today plus thirty days in yyyyMMdd form. The start date is left
                // empty, so the first load has no lower bound and includes overdue lines still
                // matching the status filters.
                DateTime lastDate = DateTime.Today;
                lastDate = DateAndTime.DateAdd(DateInterval.Day, 30, lastDate);
                string endDate = lastDate.ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

                //default select value
                _form.DataSources.UserDataSources.Item("U_EDelDt").ValueEx = endDate;
                _form.DataSources.UserDataSources.Item("U_SOStat").ValueEx = "O";
                _form.DataSources.UserDataSources.Item("U_LnStat").ValueEx = "O";
                _form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx = "ALL";
                // Uses the user's default warehouse when it is set and not blank, otherwise "ALL".
                // A warehouse code missing from the combo's list would still be applied as a
                // filter.
                _form.DataSources.UserDataSources.Item("U_Whse").ValueEx = GaldeMex.DefaultUserWhs != null && GaldeMex.DefaultUserWhs.Trim() != "" ? GaldeMex.DefaultUserWhs : "ALL";
                _form.DataSources.UserDataSources.Item("U_SortBy").ValueEx = "DueDt";
                // Summary display is the default, so the first load shows one row per sales order
                // rather than every line.
                _form.DataSources.UserDataSources.Item("U_Disp").ValueEx = "S";
                _form.DataSources.UserDataSources.Item("U_SlsP").ValueEx = "ALL";
                _form.DataSources.UserDataSources.Item("U_Branch").ValueEx = "ALL";

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }
        #endregion

        #region "Event Handlers"
        /// <summary>
        /// Handles the two row context-menu entries, but only while this form is the selected one.
        /// Both entries read the SO number from column clDocNum at _rowSelected and open a
        /// CALRALOR_MatlPlanProdPlnLU view for that document. The summary entry uses
        /// LUType.SalesOrder and the detail entry uses SalesOrderPegging. The SO number passed is
        /// DocNum, not DocEntry.
        /// </summary>
        private void MenuEvent(ref MenuEvent pVal, ref bool BubbleEvent)
        {
            string FormUID = "";
            string docnum = "";
            CALRALOR_MatlPlanProdPlnLU dBar;
            CALRALOR_MatlPlanProdPlnLU dPeg;

            try
            {
                if (_form != null && _form.Selected == true)
                {
                    // The entries are acted on only in the before-action phase. The after-action
                    // branch just records the menu ID.
                    if (!pVal.BeforeAction)
                    {
                        FormUID = pVal.MenuUID;
                    }
                    else
                    {
                        //right click menu from sales order
                        FormUID = pVal.MenuUID;
                        // Menu IDs are the form's UniqueID followed by the caption constant.
                        // Prefixing the UniqueID keeps two open boards from reacting to each
                        // other's menus.
                        if (FormUID == _form.UniqueID + _RTMENU_COMP_AVAIL_SUM)
                        {
                            docnum = ((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clDocNum").Cells.Item(_rowSelected).Specific).Value.ToString();
                            dBar = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanProdPlnLU.LUType.SalesOrder, docnum);
                        }
                        else if (FormUID == _form.UniqueID + _RTMENU_COMP_AVAIL_DET)
                        {
                            docnum = ((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clDocNum").Cells.Item(_rowSelected).Specific).Value.ToString();
                            dPeg = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanProdPlnLU.LUType.SalesOrderPegging, docnum);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unfreezes the form so an error here cannot leave it frozen.
                _form.Freeze(false);

                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        /// <summary>
        /// Routes SAP item events for this form only, matching on FormUID. Button presses and
        /// unload are handled before the action, so a button handler can cancel the default
        /// processing. Activate, click, resize, choose-from-list and matrix-link events are handled
        /// after the action, when the platform has already updated the form.
        /// </summary>
        private void ItemEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                // The null check stops events that arrive after Dispose has cleared _form from
                // reaching handlers that use it.
                if (_form != null && _form.UniqueID == FormUID)
                {
                    if (pVal.BeforeAction == true)
                    {
                        switch (pVal.EventType)
                        {
                            case (SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED):
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case (SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD):
                                // On unload only the reference is cleared. Later events for the
                                // closed form fail the null check above.
                                Dispose();
                                break;
                        }
                    }
                    else // after event
                    {
                        switch (pVal.EventType)
                        {
                            case (SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE):
                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case (SAPbouiCOM.BoEventTypes.et_CLICK):
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            // After a resize the matrix columns are re-fitted to the new width.
                            case (SAPbouiCOM.BoEventTypes.et_FORM_RESIZE):
                                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).AutoResizeColumns();
                                break;
                            case (SAPbouiCOM.BoEventTypes.et_CHOOSE_FROM_LIST):
                                HandleChooseFromListAfterEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case (SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED):
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        private void HandleClickEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        /// <summary>
        /// Handles the three buttons. "1" closes the form only in OK mode. CreateForm starts the
        /// form in OK mode and marks every input with AffectsFormMode false, so that mode is
        /// expected to hold. Cancel always closes. Refresh re-runs LoadMatrix with whatever filters
        /// are currently set. Setting BubbleEvent to false after Close stops the platform's default
        /// handling of the press on a form that is already gone.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                string btnName = pVal.ItemUID;

                // "1" is the item ID the platform treats as the form's standard OK button, created
                // with that ID in CreateForm.
                if (btnName == "1") //OK
                {
                    if (pVal.FormMode == (int)BoFormMode.fm_OK_MODE)
                    {
                        _form.Close();
                        BubbleEvent = false;
                    }
                }
                else if (btnName == "Cancel")
                {
                    _form.Close();
                    BubbleEvent = false;
                }
                else if (btnName == "Refresh")
                {
                    // The filters are read again at this moment, so editing a filter has no effect
                    // until Refresh is pressed.
                    LoadMatrix();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        private void HandleFormActivateEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        /// <summary>
        /// Copies the value chosen in a choose-from-list into the user data source behind the edit
        /// that opened it. txtCardCd goes to U_CardCd and txtItemCd goes to U_ItemCd. Writing to
        /// the data source and not the control keeps the value where BuildSelectionWhere reads it.
        /// A null SelectedObjects means the chooser was cancelled, and the method returns early.
        /// </summary>
        private void HandleChooseFromListAfterEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            IChooseFromListEvent oCFLEvento = null;
            DataTable oDataTable = null;
            string cflValue = "";

            try
            {
                oCFLEvento = (IChooseFromListEvent)pVal;
                oDataTable = oCFLEvento.SelectedObjects;

                if (oDataTable == null) //user clicked cancel
                {
                    BubbleEvent = false;
                    return;
                }

                // Reads row 0, column 0 of the selection, the first column of the single selected
                // row. Both lists are single-select, so one row is expected.
                cflValue = (oDataTable.GetValue(0, 0)).ToString();

                //if user select one value then only populate user value
                if (oCFLEvento.ActionSuccess && cflValue != "")
                {
                    string ItemUID = pVal.ItemUID;

                    // Only the two known edits are handled. A list fired from any other item
                    // changes nothing.
                    if (ItemUID == "txtCardCd")
                        _form.DataSources.UserDataSources.Item("U_CardCd").ValueEx = cflValue;
                    else if (ItemUID == "txtItemCd")
                        _form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx = cflValue;
                }

                //to not to open chooser if there is no record in browser to select
                BubbleEvent = false;
            }
            catch (Exception ex)
            {
                _form.Freeze(false);

                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                //release resources used
                ReleaseComObject(ref oDataTable, false);
                ReleaseComObject(ref oCFLEvento, false);
            }
        }

        /// <summary>
        /// Opens the sales order behind a clicked SO number. The clDocNum column's link is set to
        /// lf_None, so the platform does nothing by itself. Instead this copies the row's DocEntry
        /// from the hidden clDocEntry column into U_DocEnt, briefly shows the hidden txtDocEnt and
        /// lnkDocEnt, and clicks the order link button, which opens the order by DocEntry. It then
        /// hides both again. The form is frozen for the whole sequence so the flicker is not seen,
        /// and the finally block always unfreezes it.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                _form.Freeze(true);

                // Only link presses on the SO number column are handled. The item and customer
                // columns have real linked objects and open through the platform's own handling.
                if (pVal.ItemUID == "mtxSched" && pVal.ColUID == "clDocNum")
                {
                    //link to transaction document
                    _form.Items.Item("txtDocEnt").Visible = true;
                    _form.Items.Item("lnkDocEnt").Visible = true;
                    // DocEntry, not the displayed DocNum, is what the order link button needs. For
                    // example, DocNum 1050 may have DocEntry 987, and the value 987 is the one
                    // written here.
                    _form.DataSources.UserDataSources.Item("U_DocEnt").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clDocEntry").Cells.Item(pVal.Row).Specific).Value.ToString();

                    // Making the items visible first is needed because the link is clicked through
                    // the item. Both are hidden again right after.
                    _form.Items.Item("lnkDocEnt").Click();

                    _form.Items.Item("txtDocEnt").Visible = false;
                    _form.Items.Item("lnkDocEnt").Visible = false;
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                // Runs even when an exception occurs, so the form is never left frozen.
                _form.Freeze(false);
            }
        }
        #endregion

        #region "Local Functions"
        /// <summary>
        /// Rebuilds the schedule result. It clears the matrix, builds a SELECT whose RowNum
        /// numbering follows the chosen sort, adds the filter clause from BuildSelectionWhere, and
        /// in summary mode adds a sub-select that keeps one line per order. It then runs the SQL
        /// into the "Schedule" data table, binds the matrix columns and loads them. The form is
        /// frozen throughout and unfrozen in finally. Any SQL or binding error goes to
        /// HandleException and leaves the matrix cleared.
        /// </summary>
        private void LoadMatrix()
        {
            string firstChunk = "";
            string whereClause = "";
            string whereClauseSum = "";

            try
            {
                _form.Freeze(true);

                ((Matrix)(_form.Items.Item("mtxSched").Specific)).Clear();

                //build first chunk of query
                string sortBy = _form.DataSources.UserDataSources.Item("U_SortBy").ValueEx;
                // RowNum comes from ROW_NUMBER in the sort the user chose: by ship date, then SO
                // number; by customer code first; or by item group name first. It feeds the "#"
                // column.
                if (sortBy == "DueDt")
                {
                    firstChunk = "SELECT cast(row_number() OVER(ORDER BY RDR1.ShipDate, ORDR.DocNum) as int) as 'RowNum', ";
                }
                else if (sortBy == "Customer")
                {
                    firstChunk = "SELECT cast(row_number() OVER(ORDER BY ORDR.CardCode, RDR1.ShipDate, ORDR.DocNum) as int) as 'RowNum', ";
                }
                else if (sortBy == "ItemGrp")
                {
                    firstChunk = "SELECT cast(row_number() OVER(ORDER BY OITB.ItmsGrpNam, RDR1.ShipDate, ORDR.DocNum) as int) as 'RowNum', ";
                }


                // ShipQty is derived as Quantity minus OpenQty. An ordered quantity of 10 with 4
                // still open shows 6 shipped. OnHand is a per-row sub-select of OITW for the
                // line's item and warehouse. The item, group and branch joins are LEFT joins, so
                // lines without those records still appear unless a filter on them is set.
                firstChunk = firstChunk + @"
                    ORDR.DocEntry, ORDR.DocNum, RDR1.ItemCode, RDR1.Dscription, 
                    OITB.ItmsGrpNam, ORDR.DocDate, RDR1.ShipDate, RDR1.WhsCode, 
                    RDR1.Quantity, (RDR1.Quantity - RDR1.OpenQty) as 'ShipQty', 
                    RDR1.OpenQty, ORDR.CardCode, ORDR.CardName, 
                    (select isnull(OITW.OnHand,'') from OITW with (nolock) where OITW.WhsCode = isnull(RDR1.WhsCode,'') and OITW.ItemCode = isnull(RDR1.ItemCode,'')) as 'OnHand', 
                    OBPL.BPLName
                    FROM ORDR (nolock) 
                        INNER JOIN RDR1 (nolock) ON RDR1.DocEntry = ORDR.DocEntry 
						LEFT JOIN OITM (nolock) ON OITM.ItemCode = RDR1.ItemCode 
						LEFT JOIN OITB (nolock) ON OITB.ItmsGrpCod = OITM.ItmsGrpCod 
						LEFT JOIN dbo.OBPL WITH (nolock) ON OBPL.BPLId = ORDR.BPLId ";

                BuildSelectionWhere(ref whereClause, ref whereClauseSum);

                //add arguments to query
                firstChunk = firstChunk + whereClause;

                //if summary view is selected we must show on one line per item in the sales order
                if (_form.DataSources.UserDataSources.Item("U_Disp").ValueEx == "S")
                    firstChunk = firstChunk + "AND RDR1.VisOrder = " +
                    "   (SELECT MIN(RDR1B.VisOrder) " +
                    "    FROM RDR1 RDR1B (nolock) " +
                    "    LEFT JOIN OITM OITMB (nolock) ON OITMB.ItemCode = RDR1B.ItemCode " +
                    "    WHERE RDR1B.DocEntry = RDR1.DocEntry " + whereClauseSum + ") ";


                //query the records into sales order
                _form.DataSources.DataTables.Item("Schedule").ExecuteQuery(firstChunk);

                //bind to matrix
                Columns oCols = (((Matrix)_form.Items.Item("mtxSched").Specific).Columns);
                // Each matrix column is bound to a data-table column by the alias the query
                // produced. LoadFromDataSource then copies the rows into the matrix.
                oCols.Item("clHash").DataBind.Bind("Schedule", "RowNum");
                oCols.Item("clDocEntry").DataBind.Bind("Schedule", "DocEntry");
                oCols.Item("clDocNum").DataBind.Bind("Schedule", "DocNum");
                oCols.Item("clItemCd").DataBind.Bind("Schedule", "ItemCode");
                oCols.Item("clItemNm").DataBind.Bind("Schedule", "Dscription");
                oCols.Item("clItemGrp").DataBind.Bind("Schedule", "ItmsGrpNam");
                oCols.Item("clOrdDt").DataBind.Bind("Schedule", "DocDate");
                oCols.Item("clDelDt").DataBind.Bind("Schedule", "ShipDate");
                oCols.Item("clBranch").DataBind.Bind("Schedule", "BPLName");
                oCols.Item("clWhse").DataBind.Bind("Schedule", "WhsCode");
                oCols.Item("clOrdQty").DataBind.Bind("Schedule", "Quantity");
                // OnHand is not among the columns declared in AddDataSource. It comes from the
                // query's sub-select alias when ExecuteQuery fills the table.
                oCols.Item("clQtyOH").DataBind.Bind("Schedule", "OnHand");
                oCols.Item("clShipQty").DataBind.Bind("Schedule", "ShipQty");
                oCols.Item("clRemQty").DataBind.Bind("Schedule", "OpenQty");
                oCols.Item("clCardCd").DataBind.Bind("Schedule", "CardCode");
                oCols.Item("clCardNm").DataBind.Bind("Schedule", "CardName");

                oCols = null;

                //load into matrix
                ((Matrix)_form.Items.Item("mtxSched").Specific).LoadFromDataSource();
                ((Matrix)_form.Items.Item("mtxSched").Specific).AutoResizeColumns();
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Builds two SQL fragments from the filter data sources. whereClause is a full WHERE
        /// clause for RDR1, ORDR and OITM. whereClauseSum is a list of AND conditions for the
        /// summary sub-select in LoadMatrix, which uses the RDR1B and OITMB aliases. Every value
        /// passes through EscapeSql before being quoted into the SQL. Empty dates and empty
        /// customer or item codes add no condition. "ALL" in the combos adds no condition. The
        /// caller passes both strings in empty, and this method appends to whereClauseSum.
        /// </summary>
        private void BuildSelectionWhere(ref string whereClause, ref string whereClauseSum)
        {
            try
            {
                // "1=1" lets every later condition begin with "AND" whatever filters are set. Each
                // fragment ends in a space so the next one can be appended directly.
                whereClause = "WHERE 1=1 ";

                // Dates are compared as the yyyyMMdd strings held in the data sources. An end date
                // of 20 entered as yyyyMMdd adds "AND RDR1.ShipDate <= '…'", and the same bound is
                // added to the summary fragment against RDR1B.
                if (!String.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_SDelDt").ValueEx))
                {
                    whereClause = whereClause + "AND RDR1.ShipDate >= '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_SDelDt").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.ShipDate >= '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_SDelDt").ValueEx) + "' ";
                }

                if (!String.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_EDelDt").ValueEx))
                {
                    whereClause = whereClause + "AND RDR1.ShipDate <= '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_EDelDt").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.ShipDate <= '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_EDelDt").ValueEx) + "' ";
                }

                // Order status is a header field, so it goes only on the main query. Every line in
                // the summary sub-select belongs to the same document and already shares it.
                if (_form.DataSources.UserDataSources.Item("U_SOStat").ValueEx != "ALL")
                {
                    whereClause = whereClause + "AND ORDR.DocStatus = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_SOStat").ValueEx) + "' ";
                }

                if (_form.DataSources.UserDataSources.Item("U_LnStat").ValueEx != "ALL")
                {
                    whereClause = whereClause + "AND RDR1.LineStatus = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_LnStat").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.LineStatus = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_LnStat").ValueEx) + "' ";
                }

                // Filtering on OITM.ItmsGrpCod drops lines with no matching item master record,
                // even though OITM is LEFT joined.
                if (_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx != "ALL")
                {
                    whereClause = whereClause + "AND OITM.ItmsGrpCod = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND OITMB.ItmsGrpCod = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx) + "' ";
                }

                // The customer filter is tested against an empty string rather than "ALL", because
                // it comes from a free edit box filled by the choose-from-list.
                if (_form.DataSources.UserDataSources.Item("U_CardCd").ValueEx != "")
                    whereClause = whereClause + "AND ORDR.CardCode = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_CardCd").ValueEx) + "' ";

                if (_form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx != "")
                {
                    whereClause = whereClause + "AND RDR1.ItemCode = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.ItemCode = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_ItemCd").ValueEx) + "' ";
                }

                if (_form.DataSources.UserDataSources.Item("U_Whse").ValueEx != "ALL")
                {
                    whereClause = whereClause + "AND RDR1.WhsCode = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_Whse").ValueEx) + "' ";
                    whereClauseSum = whereClauseSum + "AND RDR1B.WhsCode = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_Whse").ValueEx) + "' ";
                }

                // The salesperson test uses ToUpper, so "all" in any case counts as no filter.
                if (_form.DataSources.UserDataSources.Item("U_SlsP").ValueEx.ToUpper() != "ALL")
                    whereClause = whereClause + "AND ORDR.SlpCode = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_SlsP").ValueEx) + "' ";
                
                // The branch condition is added only in a multi-branch company. Otherwise the
                // combo is hidden and holds only the "ALL" default.
                if (_multipleBranches)
                    if (_form.DataSources.UserDataSources.Item("U_Branch").ValueEx.ToUpper() != "ALL")
                    whereClause = whereClause + "AND ORDR.BPLId = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_Branch").ValueEx) + "' ";

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal. "A'B" becomes
        /// "A''B". Null is returned unchanged.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Boxes the reference into a local object and hands that to the shared helper. Whatever
        /// the helper does to its ref argument changes only the local, so the caller's variable
        /// keeps its reference.
        /// </summary>
        private void ReleaseComObject<T>(ref T comObject, bool finalRelease)
        {
            object releasable = comObject;
            _calsaZo.ReleaseComObject(ref releasable, finalRelease);
        }

        /// <summary>
        /// Adds or removes the two row context-menu entries before the platform shows the menu. A
        /// right-click on a real matrix row selects that row, records it for MenuEvent, and adds
        /// the entries at positions 1 and 2. A right-click anywhere else removes them, so a stale
        /// entry cannot act on an old row.
        /// </summary>
        public void RightClickEvent(ref ContextMenuInfo eventInfo, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.UniqueID == eventInfo.FormUID)
                {
                    if (eventInfo.BeforeAction)
                    {
                        // The row must be between 1 and VisualRowCount. Row 0 is the title row,
                        // and a click below the last row reports a row number the matrix does not
                        // hold.
                        if ((eventInfo.ItemUID == "mtxSched") && (eventInfo.Row > 0) && (((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).VisualRowCount >= eventInfo.Row))
                        {
                            ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).SelectRow(eventInfo.Row, true, false);
                            // MenuEvent later reads the SO number from this row. Selecting the row
                            // first also shows the user which order the menu will act on.
                            _rowSelected = eventInfo.Row;

                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_COMP_AVAIL_SUM, 1);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_COMP_AVAIL_DET, 2);
                        }
                        else
                        {
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_COMP_AVAIL_SUM);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_COMP_AVAIL_DET);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        /// <summary>
        /// Clears the form reference only. The event handlers check for null afterwards and ignore
        /// further events for this instance.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
        }

        #endregion

        #region "Form Creator"        
        /// <summary>
        /// Method to create form
        /// </summary>
        private void CreateForm()
        {
            FormCreationParams creationParams = null;
            FormItem formItem = null;
            StaticText staticText = null;
            EditText editText = null;
            ComboBox cmb = null;
            Button button1 = null;

            Matrix oMatrix = null;
            Columns oColumns = null;
            Column oColumn = null;
            LinkedButton oLink = null;
            LinkedButton linkButton = null;

            try
            {
                // The form is created from parameters with a fixed border, the shared form type
                // and a UniqueID from GetNewFormUid. The ID is unique per instance, so several
                // boards can be open and ItemEvent can tell them apart.
                creationParams = ((SAPbouiCOM.FormCreationParams)(_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams)));

                creationParams.BorderStyle = BoFormBorderStyle.fbs_Fixed;
                creationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                creationParams.FormType = _FORM_TYPE;

                _form = _sboApplication.Forms.AddEx(creationParams);

                _form.Title = "AMMP Sales Order Schedule Board";
                _form.Width = 750;
                _form.Height = 430;
                // AutoManaged is off and the mode is set to OK. Since every input below has
                // AffectsFormMode false, the form stays in OK mode, which HandleItemPressedEvent
                // needs before button "1" closes it.
                _form.AutoManaged = false;
                _form.Mode = BoFormMode.fm_OK_MODE;

                // Both must run before any item is added, because the edits and combos below bind
                // to these data sources and choose-from-list IDs.
                AddDataSource();
                AddChooseFromList();

                //:: Row One ::
                //'START Delivery Date
                formItem = _form.Items.Add("lblSDelDt", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 10;
                formItem.Width = 115;
                formItem.Top = 10;
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Starting Delivery Date";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("txtSDelDt", BoFormItemTypes.it_EDIT);
                formItem.Height = 14;
                formItem.Left = 125;
                formItem.Width = 80;
                formItem.Top = 10;
                formItem.LinkTo = "lblSDelDt";
                // Editing a filter does not move the form out of OK mode, so the OK button still
                // closes the form rather than trying to save.
                formItem.AffectsFormMode = false;
                editText = (EditText)formItem.Specific;
                // Binding to a user data source, with an empty table name, means the typed value
                // lands in U_SDelDt, where BuildSelectionWhere reads it.
                editText.DataBind.SetBound(true, "", "U_SDelDt");
                ReleaseComObject(ref editText, false);
                ReleaseComObject(ref formItem, false);


                //'END Delivery Date
                formItem = _form.Items.Add("lblEDelDt", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 10;
                formItem.Width = 115;
                formItem.Top = 25;
                formItem.LinkTo = "lblSDelDt";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Ending Delivery Date";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("txtEDelDt", BoFormItemTypes.it_EDIT);
                formItem.Height = 14;
                formItem.Left = 125;
                formItem.Width = 80;
                formItem.Top = 25;
                formItem.LinkTo = "lblEDelDt";
                formItem.AffectsFormMode = false;
                editText = (EditText)formItem.Specific;
                editText.DataBind.SetBound(true, "", "U_EDelDt");
                ReleaseComObject(ref editText, false);
                ReleaseComObject(ref formItem, false);

                //'Cust
                formItem = _form.Items.Add("lblCardCd", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 10;
                formItem.Width = 100;
                formItem.Top = 40;
                formItem.LinkTo = "lblEDelDt";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Customer";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("txtCardCd", BoFormItemTypes.it_EDIT);
                formItem.Height = 14;
                formItem.Left = 125;
                formItem.Width = 80;
                formItem.Top = 40;
                formItem.LinkTo = "lblCardCd";
                formItem.AffectsFormMode = false;
                editText = (EditText)formItem.Specific;
                editText.DataBind.SetBound(true, "", "U_CardCd");
                // Pressing the chooser on this edit opens CFLBP. HandleChooseFromListAfterEvent
                // writes the returned CardCode into U_CardCd.
                editText.ChooseFromListUID = "CFLBP";
                editText.ChooseFromListAlias = "CardCode";
                ReleaseComObject(ref editText, false);
                ReleaseComObject(ref formItem, false);

                // A small link arrow linked to txtCardCd that opens the business partner whose
                // code is in the edit.
                formItem = _form.Items.Add("lnkCardCd", BoFormItemTypes.it_LINKED_BUTTON);
                formItem.Height = 14;
                formItem.Left = 110;
                formItem.Width = 15;
                formItem.Top = 40;
                formItem.LinkTo = "txtCardCd";
                linkButton = (LinkedButton)formItem.Specific;
                linkButton.LinkedObject = BoLinkedObject.lf_BusinessPartner;
                ReleaseComObject(ref linkButton, false);
                ReleaseComObject(ref formItem, false);

                //'salesperson
                formItem = _form.Items.Add("lblSlsP", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 10;
                formItem.Width = 100;
                formItem.Top = 55;
                formItem.LinkTo = "lblCardCd";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Salesperson";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("cmbSlsP", BoFormItemTypes.it_COMBO_BOX);
                formItem.Height = 14;
                formItem.Left = 125;
                formItem.Width = 80;
                formItem.Top = 55;
                formItem.LinkTo = "lblSlsP";
                formItem.AffectsFormMode = false;
                // DisplayDesc shows the description of the chosen value while the stored value
                // stays the code, for example a salesperson name shown over its SlpCode.
                formItem.DisplayDesc = true;
                cmb = (ComboBox)formItem.Specific;
                cmb.DataBind.SetBound(true, "", "U_SlsP");
                // Value-and-description expansion lets the user see both parts in the drop-down
                // list.
                cmb.ExpandType = BoExpandType.et_ValueDescription;
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref formItem, false);

                //'branch
                formItem = _form.Items.Add("lblBranch", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 10;
                formItem.Width = 100;
                formItem.Top = 70;
                formItem.LinkTo = "lblSlsP";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Branch";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("cmbBranch", BoFormItemTypes.it_COMBO_BOX);
                formItem.Height = 14;
                formItem.Left = 125;
                formItem.Width = 80;
                formItem.Top = 70;
                formItem.LinkTo = "lblBranch";
                formItem.AffectsFormMode = false;
                formItem.DisplayDesc = true;
                cmb = (ComboBox)formItem.Specific;
                cmb.DataBind.SetBound(true, "", "U_Branch");
                cmb.ExpandType = BoExpandType.et_ValueDescription;
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref formItem, false);


                //:: Row Two ::
                //'Sales Order Status
                formItem = _form.Items.Add("lblSOStat", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 215;
                formItem.Width = 100;
                formItem.Top = 10;
                // LinkTo chains each label to a neighbouring item so the platform places related
                // items together.
                formItem.LinkTo = "txtSDelDt";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Sales Order Status";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("cmbSOStat", BoFormItemTypes.it_COMBO_BOX);
                formItem.Height = 14;
                formItem.Left = 315;
                formItem.Width = 100;
                formItem.Top = 10;
                formItem.LinkTo = "lblSOStat";
                formItem.AffectsFormMode = false;
                formItem.DisplayDesc = true;
                cmb = (ComboBox)formItem.Specific;
                cmb.DataBind.SetBound(true, "", "U_SOStat");
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref formItem, false);

                //'Line Status
                formItem = _form.Items.Add("lblLnStat", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 215;
                formItem.Width = 100;
                formItem.Top = 25;
                formItem.LinkTo = "lblSOStat";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Line Status";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("cmbLnStat", BoFormItemTypes.it_COMBO_BOX);
                formItem.Height = 14;
                formItem.Left = 315;
                formItem.Width = 100;
                formItem.Top = 25;
                formItem.LinkTo = "lblLnStat";
                formItem.AffectsFormMode = false;
                formItem.DisplayDesc = true;
                cmb = (ComboBox)formItem.Specific;
                cmb.DataBind.SetBound(true, "", "U_LnStat");
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref formItem, false);


                //'Item Group
                formItem = _form.Items.Add("lblItemGrp", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 215;
                formItem.Width = 100;
                formItem.Top = 40;
                formItem.LinkTo = "lblLnStat";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Item Group";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("cmbItemGrp", BoFormItemTypes.it_COMBO_BOX);
                formItem.Height = 14;
                formItem.Left = 315;
                formItem.Width = 100;
                formItem.Top = 40;
                formItem.LinkTo = "lblItemGrp";
                formItem.AffectsFormMode = false;
                formItem.DisplayDesc = true;
                cmb = (ComboBox)formItem.Specific;
                cmb.DataBind.SetBound(true, "", "U_ItemGrp");
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref formItem, false);


                //'Item
                formItem = _form.Items.Add("lblItemCd", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 215;
                formItem.Width = 85;
                formItem.Top = 55;
                formItem.LinkTo = "lblItemGrp";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Item";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("txtItemCd", BoFormItemTypes.it_EDIT);
                formItem.Height = 14;
                formItem.Left = 315;
                formItem.Width = 100;
                formItem.Top = 55;
                formItem.LinkTo = "lblItemCd";
                formItem.AffectsFormMode = false;
                editText = (EditText)formItem.Specific;
                editText.DataBind.SetBound(true, "", "U_ItemCd");
                editText.ChooseFromListUID = "CFLITEM";
                editText.ChooseFromListAlias = "ItemCode";
                ReleaseComObject(ref editText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("lnkItemCd", BoFormItemTypes.it_LINKED_BUTTON);
                formItem.Height = 14;
                formItem.Left = 300;
                formItem.Width = 15;
                formItem.Top = 55;
                formItem.LinkTo = "txtItemCd";
                linkButton = (LinkedButton)formItem.Specific;
                linkButton.LinkedObject = BoLinkedObject.lf_Items;
                ReleaseComObject(ref linkButton, false);
                ReleaseComObject(ref formItem, false);

                //'Warehouse
                formItem = _form.Items.Add("lblWhse", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 215;
                formItem.Width = 100;
                formItem.Top = 70;
                formItem.LinkTo = "lblItemCd";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Warehouse";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("cmbWhse", BoFormItemTypes.it_COMBO_BOX);
                formItem.Height = 14;
                formItem.Left = 315;
                formItem.Width = 100;
                formItem.Top = 70;
                formItem.LinkTo = "lblWhse";
                formItem.AffectsFormMode = false;
                formItem.DisplayDesc = true;
                cmb = (ComboBox)formItem.Specific;
                cmb.DataBind.SetBound(true, "", "U_Whse");
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref formItem, false);


                //:: Row Three ::
                //'Sort By
                formItem = _form.Items.Add("lblSortBy", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 425;
                formItem.Width = 60;
                formItem.Top = 10;
                formItem.LinkTo = "cmbSOStat";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Sort By";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("cmbSortBy", BoFormItemTypes.it_COMBO_BOX);
                formItem.Height = 14;
                formItem.Left = 485;
                formItem.Width = 80;
                formItem.Top = 10;
                formItem.LinkTo = "lblSortBy";
                formItem.AffectsFormMode = false;
                formItem.DisplayDesc = true;
                cmb = (ComboBox)formItem.Specific;
                cmb.DataBind.SetBound(true, "", "U_SortBy");
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref formItem, false);

                //'Display
                formItem = _form.Items.Add("lblDisp", BoFormItemTypes.it_STATIC);
                formItem.Height = 14;
                formItem.Left = 425;
                formItem.Width = 60;
                formItem.Top = 25;
                formItem.LinkTo = "cmbSortBy";
                staticText = (StaticText)formItem.Specific;
                staticText.Caption = "Display";
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("cmbDisp", BoFormItemTypes.it_COMBO_BOX);
                formItem.Height = 14;
                formItem.Left = 485;
                formItem.Width = 80;
                formItem.Top = 25;
                formItem.LinkTo = "lblDisp";
                formItem.AffectsFormMode = false;
                formItem.DisplayDesc = true;
                cmb = (ComboBox)formItem.Specific;
                cmb.DataBind.SetBound(true, "", "U_Disp");
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref formItem, false);


                //Sales Order matrix 
                formItem = _form.Items.Add("mtxSched", BoFormItemTypes.it_MATRIX);
                formItem.Left = 10;
                formItem.Height = 265;
                formItem.Top = 95;
                formItem.Width = 725;
                formItem.AffectsFormMode = false;
                oMatrix = (Matrix)formItem.Specific;
                // Auto selection mode lets RightClickEvent select a single row with SelectRow.
                oMatrix.SelectionMode = BoMatrixSelect.ms_Auto;
                oColumns = oMatrix.Columns;

                //add columns to matrix
                oColumn = oColumns.Add("clHash", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                ReleaseComObject(ref oColumn, false);

                // Hidden column that holds DocEntry for each row. HandleMatrixLinkPressedEvent
                // reads it to open the order.
                oColumn = oColumns.Add("clDocEntry", BoFormItemTypes.it_EDIT);
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 50;
                oColumn.Editable = false;
                oColumn.Visible = false;
                ReleaseComObject(ref oColumn, false);

                //add column with url link
                oColumn = oColumns.Add("clDocNum", BoFormItemTypes.it_LINKED_BUTTON);
                // The linked object is lf_None, so pressing the arrow runs no built-in navigation.
                // HandleMatrixLinkPressedEvent does the opening through the hidden order link
                // button.
                oColumn.TitleObject.Caption = "SO #";
                oColumn.Width = 100;
                oColumn.Editable = false;
                oLink = (LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = BoLinkedObject.lf_None;
                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oColumn, false);

                //add column with url link
                oColumn = oColumns.Add("clItemCd", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Item";
                oColumn.Width = 100;
                oLink = (LinkedButton)oColumn.ExtendedObject;
                // This column opens the item master directly through the platform's linked object,
                // with no custom handler.
                oLink.LinkedObject = BoLinkedObject.lf_Items;
                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oColumn, false);

                //add normal column
                oColumn = oColumns.Add("clItemNm", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Description";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clItemGrp", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Item Group";
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clOrdDt", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Order Date";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clDelDt", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Delivery Date";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clBranch", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Branch";
                oColumn.Width = 100;
                // Only the Branch column is marked sortable. Every other column keeps the row
                // order from the query.
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clWhse", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Whse";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clOrdQty", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Ordered Qty";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clShipQty", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Shipped Qty";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clRemQty", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Remain Qty";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                oColumn = oColumns.Add("clCompQty", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Completed Qty";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                // Bound in LoadMatrix to the query's OnHand value for the line's item and
                // warehouse.
                oColumn = oColumns.Add("clQtyOH", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Qty On Hand";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);

                //add column with link
                oColumn = oColumns.Add("clCardCd", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Cust #";
                oColumn.Width = 100;
                oLink = (LinkedButton)oColumn.ExtendedObject;
                oLink.LinkedObject = BoLinkedObject.lf_BusinessPartner;
                ReleaseComObject(ref oLink, false);
                ReleaseComObject(ref oColumn, false);

                //add normal column
                oColumn = oColumns.Add("clCardNm", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Customer Name";
                oColumn.Width = 100;
                ReleaseComObject(ref oColumn, false);


                ReleaseComObject(ref oColumn, false);
                ReleaseComObject(ref oColumns, false);
                ReleaseComObject(ref oMatrix, false);
                ReleaseComObject(ref formItem, false);

                // Hidden, disabled, one pixel wide edit bound to U_DocEnt. It is the key field
                // that lnkDocEnt reads when HandleMatrixLinkPressedEvent clicks it.
                formItem = _form.Items.Add("txtDocEnt", BoFormItemTypes.it_EDIT);
                formItem.Height = 14;
                formItem.Left = 400;
                formItem.Top = 290;
                formItem.Width = 1;
                formItem.Enabled = false;
                formItem.Visible = false;
                formItem.LinkTo = "lnkSO";
                editText = (EditText)formItem.Specific;
                editText.DataBind.SetBound(true, "", "U_DocEnt");
                ReleaseComObject(ref editText, false);
                ReleaseComObject(ref formItem, false);

                formItem = _form.Items.Add("lnkDocEnt", BoFormItemTypes.it_LINKED_BUTTON);
                formItem.Height = 14;
                formItem.Left = 395;
                formItem.Top = 290;
                formItem.Width = 15;
                formItem.Visible = false;
                formItem.LinkTo = "txtDocEnt";
                linkButton = (LinkedButton)formItem.Specific;
                // Links to sales orders, so clicking it opens the order whose DocEntry is in
                // txtDocEnt.
                linkButton.LinkedObject = BoLinkedObject.lf_Order;
                ReleaseComObject(ref linkButton, false);
                ReleaseComObject(ref formItem, false);

                //:: Row Ten::
                //'OK Button
                formItem = _form.Items.Add("1", BoFormItemTypes.it_BUTTON);
                // Item ID "1" is the platform's standard OK button ID, and HandleItemPressedEvent
                // checks that ID.
                formItem.Height = 19;
                formItem.Left = 10;
                formItem.Top = 370;
                formItem.Width = 65;
                button1 = (Button)formItem.Specific;
                button1.Caption = "Ok";
                ReleaseComObject(ref button1, false);
                ReleaseComObject(ref formItem, false);

                //'Cancel Button
                formItem = _form.Items.Add("Cancel", BoFormItemTypes.it_BUTTON);
                formItem.Height = 19;
                formItem.Left = 80;
                formItem.Top = 370;
                formItem.Width = 65;
                button1 = (Button)formItem.Specific;
                button1.Caption = "Cancel";
                ReleaseComObject(ref button1, false);
                ReleaseComObject(ref formItem, false);

                //'Refresh Button
                formItem = _form.Items.Add("Refresh", BoFormItemTypes.it_BUTTON);
                // Pressing this re-runs LoadMatrix with the current filter values. The matrix is
                // only refreshed at this point.
                formItem.Height = 19;
                formItem.Left = 655;
                formItem.Top = 370;
                formItem.Width = 65;
                button1 = (Button)formItem.Specific;
                button1.Caption = "Refresh";
                ReleaseComObject(ref button1, false);
                ReleaseComObject(ref formItem, false);

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodInfo.GetCurrentMethod().Name}", ex);
            }
            finally
            {
                // Releases every wrapper that may still be held if an exception stopped the build
                // part-way through. The form itself is kept in _form.
                ReleaseComObject(ref staticText, false);
                ReleaseComObject(ref editText, false);
                ReleaseComObject(ref cmb, false);
                ReleaseComObject(ref button1, false);

                ReleaseComObject(ref linkButton, false);

                ReleaseComObject(ref oColumn, false);
                ReleaseComObject(ref oColumns, false);
                ReleaseComObject(ref oMatrix, false);

                ReleaseComObject(ref formItem, false);
                ReleaseComObject(ref creationParams, false);
            }
        }
        #endregion
    }
}
