/*
 * Builds a production-order schedule board in the SAP Business One client, lets the user edit
 * start date, due date, sequence and schedule status in its grid, and saves those edits through
 * the DI API. InitializeForm creates the form in code, sets the three _show flags from UDF checks,
 * fills the filter combos, applies defaults and calls LoadMatrix, which queries orders into the
 * Schedule data table and binds it to the matrix. Validate events compare edited cells with
 * Schedule and record differing orders in _changedRows by DocEntry, and Ok in update mode saves
 * them through UpdateRecords and reloads. Right-click adds two lookup menu entries for the chosen
 * row.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using SAPbouiCOM;
using CalsaZo;
using Elderix.Plugin;

namespace GaldeMex
{
    public partial class CALRALOR_PrdOrdSchedBoard
    {
        // Constants
        private const string _FORM_TYPE = "CALRALOR_PRDSchedBoard";
        private const string _FORM_XML = "CALRALOR_PrdOrdSchedBoardForm.xml";
        /// <summary>
        /// Exposed through the static MenuId property so code outside the instance can match the
        /// menu without creating the form.
        /// </summary>
        private const string _MENU_ID = "CALRALOR_AMMP_PRDSCHBOARD";
        /// <summary>
        /// Captions of the two right-click entries. MenuEvent recognises a click only when the
        /// MenuUID equals this form's UniqueID followed by one of these strings, so each open board
        /// gets its own pair of entries.
        /// </summary>
        private const string _RTMENU_COMP_AVAIL_SUM = "Component Avail";
        private const string _RTMENU_COMP_AVAIL_DET = "Component Avail Detail";

        // Global Variables
        private CalsaZo.CalsaZo _calsaZo;
        /// <summary>
        /// The DI company connection, used for recordsets and for loading and updating production
        /// orders. It is passed by ref into each lookup form opened from MenuEvent.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany = null;
        /// <summary>
        /// The UI application, used to add the form, create the menu parameter object and show
        /// message boxes.
        /// </summary>
        private Application _sboApplication = null;
        /// <summary>
        /// Set by CreateForm and cleared by Dispose. Every event handler first checks that it is
        /// not null, so after unload the instance ignores further events.
        /// </summary>
        private Form _form = null;
        /// <summary>
        /// Created once in InitializeForm and reused each time RightClickEvent adds the two context
        /// menu entries.
        /// </summary>
        private MenuCreationParams _rtClickMenu = null;
        /// <summary>
        /// 1-based matrix row of the last right-click on a valid row, set by RightClickEvent and
        /// read by MenuEvent. It stays 0 until a row has been right-clicked.
        /// </summary>
        private int _rowSelected = 0;
        /// <summary>
        /// True when the OWOR sequence UDF exists. It decides the clSeq column's visibility,
        /// whether LoadMatrix selects the real field or a constant 0, whether AddChangedRow reads
        /// the cell and whether UpdateProdOrder writes it.
        /// </summary>
        private bool _showPrdOrdSeq = false;
        /// <summary>
        /// True when the process number UDF exists. LoadMatrix selects the field only then,
        /// otherwise an empty nvarchar(20) column with the same alias.
        /// </summary>
        private bool _showProcNbr = false;
        /// <summary>
        /// True when the item's receipt UoM UDF exists. LoadMatrix then adds the UoM joins and the
        /// conversion expression for RemUls, otherwise a constant 0.0.
        /// </summary>
        private bool _showRemUls = false;
        /// <summary>
        /// Set once the user has accepted closing the form, so HandleValidateEvent skips the
        /// validate events that fire while the matrix loses its rows.
        /// </summary>
        private bool _closing = false;
        /// <summary>
        /// Pending edits keyed by production order DocEntry (a boxed int) with a ChangedRow value.
        /// A SortedList keeps keys in ascending order and rejects duplicates, so AddChangedRow is
        /// only reached after ContainsKey has returned false. Refresh clears it, and UpdateRecords
        /// removes entries as each order is saved.
        /// </summary>
        private SortedList _changedRows = new SortedList();

        #region Properties

        /// <summary>
        /// Form type string under which CreateForm adds the form, exposed statically so code
        /// outside the class can identify these forms.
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

        #region INITIALIZATION

        /// <summary>
        /// The ref parameters are only copied into fields. AddEventHandlers is called before
        /// InitializeForm. InitializeForm catches its own exceptions and reports them, so
        /// construction returns normally even when the form failed to build or load.
        /// </summary>
        public CALRALOR_PrdOrdSchedBoard(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref Application sboApplication)
        {
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
            AddEventHandlers();
            InitializeForm();
        }

        /// <summary>
        /// Must run right after the form is added and before any control binds to it. CreateForm
        /// calls it before adding items, because each header control, editable matrix column and
        /// hidden link field binds with SetBound to one of these user data source names.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                // UDS
                UserDataSources uds = _form.DataSources.UserDataSources;
                // U_SchSt through U_EntBy back the header filter controls and are read by
                // BuildSelectionWhere. U_SoNum and U_PrdNum back the hidden link fields. The U_c
                // names back the four editable matrix columns.
                uds.Add("U_SchSt", BoDataType.dt_DATE, 254);
                uds.Add("U_SchEnd", BoDataType.dt_DATE, 254);
                uds.Add("U_PrdOSt", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_SchedSt", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_ItemGrp", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_SortBy", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_SoNum", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_PrdNum", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_Whse", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_EntBy", BoDataType.dt_SHORT_TEXT, 254);
                uds.Add("U_cSchSt", BoDataType.dt_DATE, 254);
                uds.Add("U_cDueDate", BoDataType.dt_DATE, 254);
                uds.Add("U_cSeq", BoDataType.dt_LONG_NUMBER, 254);
                uds.Add("U_cSchStat", BoDataType.dt_SHORT_TEXT, 254);

                // DBDS
                _form.DataSources.DataTables.Add("Schedule");
                // Column names match the aliases selected in LoadMatrix and the names its
                // DataBind.Bind calls refer to.
                DataColumns dtCols = _form.DataSources.DataTables.Item("Schedule").Columns;
                dtCols.Add("RowNum", BoFieldsType.ft_Integer, 254);
                dtCols.Add("DocEntry", BoFieldsType.ft_Integer, 254);
                dtCols.Add("DocNum", BoFieldsType.ft_Integer, 254);
                dtCols.Add("ItemCode", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("ItemName", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("ItmsGrpNam", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("U_LBSISStart", BoFieldsType.ft_Date, 254);
                dtCols.Add("DueDate", BoFieldsType.ft_Date, 254);
                dtCols.Add("U_CALRALORSched", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("Type", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("PlannedQty", BoFieldsType.ft_Float, 254);
                dtCols.Add("CmpltQty", BoFieldsType.ft_Float, 254);
                dtCols.Add("RjctQty", BoFieldsType.ft_Float, 254);
                dtCols.Add("RemUls", BoFieldsType.ft_Float, 254);
                dtCols.Add("Status", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("Warehouse", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("CardCode", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("PostDate", BoFieldsType.ft_Date, 254);
                dtCols.Add("OriginNum", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("SO_DocEntry", BoFieldsType.ft_AlphaNumeric, 254);
                dtCols.Add("SO_DueDate", BoFieldsType.ft_Date, 254);
            }
            catch (Exception ex)
            {
                // Each method in the class reports failures this way, with a
                // "ClassName.MethodName" label, and does not rethrow. Callers therefore continue
                // after a failed step, and methods that return bool signal the failure with false.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Resets the date range, both status filters, the item group and the sort choice to empty
        /// strings. The warehouse and entered-by filters keep their current values.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                UserDataSources uds = _form.DataSources.UserDataSources;
                uds.Item("U_SchSt").ValueEx = "";
                uds.Item("U_SchEnd").ValueEx = "";
                uds.Item("U_PrdOSt").ValueEx = "";
                uds.Item("U_SchedSt").ValueEx = "";
                uds.Item("U_ItemGrp").ValueEx = "";
                uds.Item("U_SortBy").ValueEx = "";
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Runs the whole startup sequence inside one try block. If any step throws, the remaining
        /// steps are skipped, the status bar shows the failure and the exception is reported, but
        /// the constructor still returns.
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams oFormCreationParams = null;

            try
            {
                // The status bar message is shown before the form is built and is replaced with a
                // success or failure message at the end.
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", BoStatusBarMessageType.smt_Warning);
                // Creates the form, its data sources and every control. The code that follows
                // reaches the matrix by the item ID "mtxSched", so this call must come first.
                CreateForm();

                // Select columns fixed based on whether or not the Production Order Sequence column is shown
                if (_showProcNbr)
                {
                    ((Matrix)_form.Items.Item("mtxSched").Specific).CommonSetting.FixedColumnsCount = 6;
                }
                else
                {
                    ((Matrix)_form.Items.Item("mtxSched").Specific).CommonSetting.FixedColumnsCount = 5;
                }

                // Check if Production Order Sequence UDF Exists.  If it does, hide or show the column based on that infor
                if (_calsaZo.CheckUdfExists("OWOR", "CALRALORSeq") >= 0)
                {
                    // Any result of zero or more sets the flag. A negative result leaves it false,
                    // which hides the column and makes LoadMatrix select a constant 0 in place of
                    // the field.
                    _showPrdOrdSeq = true;
                }
                ((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clSeq").Visible = _showPrdOrdSeq;

                // Check if Process Number UDF Exists.  If it does, hide or show the column based on that infor
                if (_calsaZo.CheckUdfExists("OWOR", "CALRALORProcNum") >= 0)
                {
                    // Set only when the field is found. When the flag stays false, LoadMatrix
                    // selects an empty string under the same alias, so the binding of clProcNbr
                    // still finds its column.
                    _showProcNbr = true;
                }
                ((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clProcNbr").Visible = _showProcNbr;

                // Check if Purchase in Receipt UoM UDF Exists.  If it does, hide or show the column based on that infor
                if (_calsaZo.CheckUdfExists("OITM", "CALRALORDcPrdRctUom") >= 0)
                {
                    // This field is checked on OITM, not OWOR. The flag decides whether LoadMatrix
                    // joins the UoM tables and computes RemUls, or selects 0.0.
                    _showRemUls = true;
                }
                ((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clRemUls").Visible = _showRemUls;

                // The combos are filled before SetInitialValues writes the default codes (R, ALL,
                // ProdOrder and the warehouse) into their bound data sources, so those codes
                // already exist among the valid values.
                FillCombo();
                // Loads the schedule-status choices into the matrix combo column before LoadMatrix
                // clears the matrix and fills it with data.
                FillMatrixCombo();
                SetInitialValues();
                _form.EnableMenu("1282", false);
                _form.EnableMenu("1281", false);
                // Created once here and reused by every RightClickEvent for this form.
                _rtClickMenu = (MenuCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_MenuCreationParams);
                _calsaZo.DisableRecordNavigationMenu(_form);
                // Runs after the three UDF flags are set, so the query selects only fields that
                // exist and the bindings match the result columns.
                LoadMatrix();
                // The form is shown only after data has loaded.
                _form.Visible = true;
                _form.Update();
                _calsaZo.UpdateStatus("Form Loaded Successfully", BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oFormCreationParams);
            }
        }

        /// <summary>
        /// Fills the header filter combos. Each list except Sort By starts with ALL, which
        /// BuildSelectionWhere treats as no filter. The production order status codes P, R, L and C
        /// are compared directly with T0.Status, and the Sort By keys are the strings LoadMatrix
        /// tests.
        /// </summary>
        private void FillCombo()
        {
            ComboBox oComboBox = null;
            SAPbobsCOM.Recordset oRecordset = null;

            try
            {
                // The warehouse and entered-by combos are filled by their own public methods, each
                // of which uses and releases its own recordset.
                FillComboWarehouse();
                FillEnteredBy();

                oComboBox = (ComboBox)_form.Items.Item("cmbPrdOSt").Specific;
                oComboBox.ValidValues.Add("ALL", "ALL");
                oComboBox.ValidValues.Add("P", "Planned");
                oComboBox.ValidValues.Add("R", "Released");
                oComboBox.ValidValues.Add("L", "Closed");
                oComboBox.ValidValues.Add("C", "Cancelled");
                ReleaseComObject(oComboBox);

                oComboBox = (ComboBox)_form.Items.Item("cmbSchedSt").Specific;
                oComboBox.ValidValues.Add("ALL", "ALL");
                // The schedule status list is built from the OWOR CALRALORSched field, the same
                // field that a non-ALL selection filters on through T0.U_CALRALORSched.
                _calsaZo.LoadCombo(oComboBox, "OWOR", "CALRALORSched");
                ReleaseComObject(oComboBox);

                oComboBox = (ComboBox)_form.Items.Item("cmbSortBy").Specific;
                oComboBox.ValidValues.Add("ProdOrder", "Production Order");
                oComboBox.ValidValues.Add("Start", "Sched Start Date");
                oComboBox.ValidValues.Add("End", "Due Date");
                oComboBox.ValidValues.Add("Item", "Item");
                oComboBox.ValidValues.Add("ItemGrp", "Item Group");
                oComboBox.ValidValues.Add("SalesOrder", "Sales Order");
                ReleaseComObject(oComboBox);

                oRecordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                oComboBox = (ComboBox)_form.Items.Item("cmbItemGrp").Specific;
                oComboBox.ValidValues.Add("ALL", "ALL");
                // The group code is the stored value and the group name the shown text. Because
                // DisplayDesc is set, the user sees names while U_ItemGrp holds the code that
                // BuildSelectionWhere matches against T1.ItmsGrpCod.
                string sSQL = "SELECT ItmsGrpCod, ItmsGrpNam FROM dbo.OITB with (nolock) ORDER BY ItmsGrpNam";
                oRecordset.DoQuery(sSQL);
                while (!oRecordset.EoF)
                {
                    oComboBox.ValidValues.Add(oRecordset.Fields.Item("ItmsGrpCod").Value.ToString(), oRecordset.Fields.Item("ItmsGrpNam").Value.ToString());
                    oRecordset.MoveNext();
                }
                ReleaseComObject(oComboBox);
                ReleaseComObject(oComboBox);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oComboBox);
                ReleaseComObject(oRecordset, true);
            }
        }

        /// <summary>
        /// Adds one empty row so that a combo cell of clSchStat can be reached through
        /// Cells.Item(1), and loads the schedule-status values through that cell. LoadMatrix clears
        /// the matrix before loading, so the row does not stay as a data row.
        /// </summary>
        private void FillMatrixCombo()
        {
            ComboBox oComboBox1 = null;
            ComboBox oComboBox2 = null;
            Matrix oMatrix = null;
            SAPbobsCOM.Recordset oRecordset = null;

            try
            {
                oMatrix = (Matrix)_form.Items.Item("mtxSched").Specific;
                oMatrix.AddRow();
                oRecordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                oComboBox1 = (ComboBox)oMatrix.Columns.Item("clSchStat").Cells.Item(1).Specific;
                _calsaZo.LoadCombo(oComboBox1, "OWOR", "CALRALORSched");
                ReleaseComObject(oComboBox1);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oComboBox2);
                ReleaseComObject(oComboBox1);
                ReleaseComObject(oMatrix);
                ReleaseComObject(oRecordset, true);
            }
        }

        /// <summary>
        /// USERID is stored as the value and USER_CODE is the shown text. BuildSelectionWhere
        /// compares the stored value with T0.UserSign, the user recorded on the order.
        /// </summary>
        public void FillEnteredBy()
        {
            ComboBox oComboBox = null;
            SAPbobsCOM.Recordset oRecordset = null;

            try
            {
                oRecordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                oComboBox = (ComboBox)_form.Items.Item("cmbEntBy").Specific;
                oComboBox.ValidValues.Add("ALL", "ALL");
                string sSQL = "SELECT USERID, USER_CODE FROM dbo.OUSR WITH (NOLOCK) ORDER BY USER_CODE";
                oRecordset.DoQuery(sSQL);
                while (!oRecordset.EoF)
                {
                    oComboBox.ValidValues.Add(oRecordset.Fields.Item("USERID").Value.ToString(), oRecordset.Fields.Item("USER_CODE").Value.ToString());
                    oRecordset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oComboBox);
                ReleaseComObject(oRecordset, true);
            }
        }

        /// <summary>
        /// WhsCode is the stored value and WhsName the shown text. The default warehouse that
        /// SetInitialValues writes into U_Whse has to be one of these codes to display as a
        /// selection.
        /// </summary>
        public void FillComboWarehouse()
        {
            ComboBox oComboBox = null;
            SAPbobsCOM.Recordset oRecordset = null;

            try
            {
                oRecordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                oComboBox = (ComboBox)_form.Items.Item("cmbWhse").Specific;
                oComboBox.ValidValues.Add("ALL", "ALL");
                string sSQL = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock) ORDER BY WhsName";
                oRecordset.DoQuery(sSQL);
                while (!oRecordset.EoF)
                {
                    oComboBox.ValidValues.Add(oRecordset.Fields.Item("WhsCode").Value.ToString(), oRecordset.Fields.Item("WhsName").Value.ToString());
                    oRecordset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oComboBox);
                ReleaseComObject(oRecordset, true);
            }
        }

        private void SetInitialValues()
        {
            try
            {
                // The default warehouse is looked up once and cached in GaldeMex.DefaultUserWhs
                // for later openings.
                if (string.IsNullOrEmpty(GaldeMex.DefaultUserWhs))
                    GaldeMex.DefaultUserWhs = _calsaZo.GetUserDftWhs();

                // With these defaults the first load shows Released orders for every schedule
                // status, item group and user, sorted by production order number.
                UserDataSources uds = _form.DataSources.UserDataSources;
                uds.Item("U_PrdOSt").ValueEx = "R";
                uds.Item("U_SchedSt").ValueEx = "ALL";
                uds.Item("U_ItemGrp").ValueEx = "ALL";
                uds.Item("U_SortBy").ValueEx = "ProdOrder";
                // A null, empty or whitespace-only default falls back to ALL, which adds no
                // warehouse condition to the query.
                if ((GaldeMex.DefaultUserWhs != null) && (GaldeMex.DefaultUserWhs.Trim() != ""))
                    uds.Item("U_Whse").ValueEx = GaldeMex.DefaultUserWhs;
                else
                    uds.Item("U_Whse").ValueEx = "ALL";
                uds.Item("U_EntBy").ValueEx = "ALL";
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        #endregion

        #region EVENT HANDLING

        /// <summary>
        /// Acts only on before-action events while this form is the selected one. Otherwise the
        /// same menu IDs raised for another open board could open a lookup for the wrong order.
        /// BubbleEvent is left as it is.
        /// </summary>
        private void MenuEvent(ref MenuEvent pVal, ref bool BubbleEvent)
        {
            string sKey = "";

            try
            {
                if (_form != null && _form.Selected == true)
                {
                    if (pVal.BeforeAction)
                    {
                        if (pVal.MenuUID == _form.UniqueID + _RTMENU_COMP_AVAIL_SUM)
                        {
                            // The key is read from clPrdOrd, which is bound to DocNum, not
                            // DocEntry, at the row stored by the last RightClickEvent. Each entry
                            // opens a lookup of a different LUType for the same key, a summary or
                            // a pegging type.
                            sKey = ((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clPrdOrd").Cells.Item(_rowSelected).Specific).Value.ToString();
                            CALRALOR_MatlPlanProdPlnLU ppLookup = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanProdPlnLU.LUType.ProductionOrder, sKey);
                        }
                        else if (pVal.MenuUID == _form.UniqueID + _RTMENU_COMP_AVAIL_DET)
                        {
                            sKey = ((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clPrdOrd").Cells.Item(_rowSelected).Specific).Value.ToString();
                            CALRALOR_MatlPlanProdPlnLU pplookup = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanProdPlnLU.LUType.ProductionOrderPegging, sKey);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unfreezes the form before reporting, so a failure never leaves the form frozen.
                _form.Freeze(false);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Filters events to this form instance by FormUID. Before-action events handled here are
        /// button presses, unload and close. After-action events handled are activate, click,
        /// resize, matrix link press and validate.
        /// </summary>
        private void ItemEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.UniqueID == FormUID)
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.EventType)
                        {
                            case BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_FORM_UNLOAD:
                                // Unload drops the form reference, so any later event fails the
                                // _form null check at the top.
                                Dispose();
                                break;
                            // The user is asked only in add or update mode, and only matrix edits
                            // can set update mode because the header controls do not affect form
                            // mode. Accepting clears the status bar and sets _closing. Declining
                            // sets BubbleEvent to false, which cancels the close.
                            case BoEventTypes.et_FORM_CLOSE:
                                bool flagClosing = true;
                                if (_form.Mode == BoFormMode.fm_ADD_MODE || _form.Mode == BoFormMode.fm_UPDATE_MODE)
                                    flagClosing = PromptForLoseChanges();
                                if (flagClosing)
                                {
                                    _calsaZo.UpdateStatus("", BoStatusBarMessageType.smt_None);
                                    _closing = true;
                                }
                                else
                                {
                                    BubbleEvent = false;
                                }
                                break;
                            default:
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
                            case BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_FORM_RESIZE:
                                ((Matrix)_form.Items.Item("mtxSched").Specific).AutoResizeColumns();
                                break;
                            case BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                            case BoEventTypes.et_VALIDATE:
                                // Validate is handled after the action, so the cell already holds
                                // the user's new value when the Sync methods read it.
                                HandleValidateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleClickEvent(string FormUID, ref ItemEvent pVal, ref Boolean BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Item "1" is the form's Ok button. In OK mode it closes the form. In update mode it saves
        /// pending edits, and only on success switches to OK mode and reloads. A failed save leaves
        /// the form in update mode with the unsaved orders still in _changedRows, so pressing Ok
        /// again retries them. Setting BubbleEvent to false stops the button's default handling in
        /// both modes.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref ItemEvent pVal, ref Boolean BubbleEvent)
        {
            string sItemID = "";

            try
            {
                sItemID = pVal.ItemUID;

                if (sItemID == "1")
                {
                    switch (pVal.FormMode)
                    {
                        case (int)BoFormMode.fm_OK_MODE:
                            _form.Close();
                            BubbleEvent = false;
                            break;
                        case (int)BoFormMode.fm_UPDATE_MODE:
                            if (UpdateRecords())
                            {
                                _form.Mode = BoFormMode.fm_OK_MODE;
                                LoadMatrix();
                            }
                            BubbleEvent = false;
                            break;
                        default:
                            break;
                    }
                }

                else if (sItemID == "Cancel")
                {
                    // Cancel closes the form directly and does not save. BubbleEvent is set to
                    // false so the button press itself is not processed further.
                    _form.Close();
                    BubbleEvent = false;
                }
                else if (sItemID == "Refresh")
                {
                    // Reloading also applies any filter or sort changes made in the header, since
                    // those controls do not change form mode. Pending edits are then discarded
                    // without saving by clearing _changedRows.
                    LoadMatrix();
                    _form.Mode = BoFormMode.fm_OK_MODE;
                    _changedRows.Clear();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        private void HandleFormActivateEvent(string FormUID, ref ItemEvent pVal, ref Boolean BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Opens a sales order or production order from the grid through hidden header controls.
        /// The row's key is written to the hidden edit's data source, the paired linked button is
        /// made visible, clicked and hidden again. The matrix link columns themselves use lf_None,
        /// so this handler is what performs the navigation for them.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref ItemEvent pVal, ref Boolean BubbleEvent)
        {
            try
            {
                // Frozen so the brief show-and-hide of the hidden controls is not redrawn. The
                // finally block always unfreezes.
                _form.Freeze(true);

                if ((pVal.ItemUID == "mtxSched"))
                {
                    string sColumnId = pVal.ColUID;

                    switch (sColumnId)
                    {
                        case "clOrigNum":
                            ((EditText)_form.Items.Item("txtSoNum").Specific).Item.Visible = true;
                            ((LinkedButton)_form.Items.Item("lnkSoNum").Specific).Item.Visible = true;
                            // The visible column shows OriginNum, but the key copied is clOrigId,
                            // the DocEntry of the sales order whose DocNum matched OriginNum. When
                            // no sales order matched, that cell is empty.
                            _form.DataSources.UserDataSources.Item("U_SoNum").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clOrigId").Cells.Item(pVal.Row).Specific).Value;
                            ((LinkedButton)_form.Items.Item("lnkSoNum").Specific).Item.Click();
                            ((EditText)_form.Items.Item("txtSoNum").Specific).Item.Visible = false;
                            ((LinkedButton)_form.Items.Item("lnkSoNum").Specific).Item.Visible = false;
                            break;
                        case "clPrdOrd":
                            ((EditText)_form.Items.Item("txtPrdNum").Specific).Item.Visible = true;
                            ((LinkedButton)_form.Items.Item("lnkPrdNum").Specific).Item.Visible = true;
                            // The hidden DocEntry of the row is copied, not the DocNum shown in
                            // clPrdOrd, so the production order is opened by its entry key.
                            _form.DataSources.UserDataSources.Item("U_PrdNum").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clDocEntry").Cells.Item(pVal.Row).Specific).Value;
                            ((LinkedButton)_form.Items.Item("lnkPrdNum").Specific).Item.Click();
                            ((EditText)_form.Items.Item("txtPrdNum").Specific).Item.Visible = false;
                            ((LinkedButton)_form.Items.Item("lnkPrdNum").Specific).Item.Visible = false;
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// BubbleEvent is set to false before anything else. For the four editable columns, the
        /// row's DocEntry is read and the Sync method for the column's type is called with the
        /// Schedule column the cell was loaded from. Edits to any other column are ignored.
        /// </summary>
        private void HandleValidateEvent(string FormUID, ref ItemEvent pVal, ref Boolean BubbleEvent)
        {
            int docEntry;

            BubbleEvent = false;
            try
            {
                _form.Freeze(true);
                // On form Close, the Matrix loses all rows, which fires the ValidateEvent for each item, causing
                // an exception.
                if (!_closing)
                {
                    if (pVal.ItemUID == "mtxSched")
                    {
                        // A DocEntry cell that does not parse leaves docEntry at 0, and 0 then
                        // becomes the _changedRows key.
                        int.TryParse(((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clDocEntry").Cells.Item(pVal.Row).Specific).Value, out docEntry);
                        switch (pVal.ColUID)
                        {
                            case "clSchSt":
                                SyncMatrixDateType(pVal.Row, pVal.ColUID, "U_LBSISStart", docEntry);
                                break;
                            case "clDueDate":
                                SyncMatrixDateType(pVal.Row, pVal.ColUID, "DueDate", docEntry);
                                break;
                            case "clSeq":
                                SyncMatrixNumericType(pVal.Row, pVal.ColUID, "U_CALRALORSeq", docEntry);
                                break;
                            case "clSchStat":
                                SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_CALRALORSched", docEntry);
                                break;
                            default:
                                break;
                        }
                    }
                }
                // Unfreezes on the normal path. The catch also unfreezes, because there is no
                // finally block here.
                _form.Freeze(false);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                _form.Freeze(false);
            }

        }

        #endregion

        #region ChangedRows
        /// <summary>
        /// Snapshot of one production order's editable values, taken from the whole matrix row the
        /// first time any of its cells differs from the loaded data and then updated field by
        /// field. UpdateProdOrder writes SchedStart, DueDate, SchedStatus and, when the UDF exists,
        /// Seq back to the order.
        /// </summary>
        private class ChangedRow
        {
            private DateTime _schedStart;
            private DateTime _dueDate;
            private string _wc;
            private int _seq;
            private string _schedStatus;
            public DateTime SchedStart
            {
                get { return _schedStart; }
                set { _schedStart = value; }
            }
            public DateTime DueDate
            {
                get { return _dueDate; }
                set { _dueDate = value; }
            }
            public string WC
            {
                get { return _wc; }
                set { _wc = value; }
            }
            public int Seq
            {
                get { return _seq; }
                set { _seq = value; }
            }
            public string SchedStatus
            {
                get { return _schedStatus; }
                set { _schedStatus = value; }
            }
            public ChangedRow(DateTime schedStart, DateTime dueDate, string wc, int seq, string schedStatus)
            {
                SchedStart = schedStart;
                DueDate = dueDate;
                WC = wc;
                Seq = seq;
                SchedStatus = schedStatus;
            }
        }

        /// <summary>
        /// For an order already in _changedRows, the cell value overwrites Seq without comparison,
        /// so typing the old value back keeps the entry. Otherwise the cell is compared with
        /// Schedule row rowNum-1, because matrix rows start at 1 and data table rows at 0. Example:
        /// loaded 3, user types 5 on matrix row 4. Schedule row 3 holds 3, and 5 is not 3, so
        /// AddChangedRow(4, docEntry) is called.
        /// </summary>
        private void SyncMatrixNumericType(int rowNum, string colUID, string dtColName, int docEntry)
        {
            int itemNums = 0;
            int itemDbNums = 0;

            try
            {
                // A blank or non-numeric cell parses to 0. itemNums is an int, so the int overload
                // of UpdateChangedRow is chosen and the clSeq case stores it in Seq.
                int.TryParse(((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value, out itemNums);
                if (_changedRows.ContainsKey(docEntry))
                    UpdateChangedRow(colUID, docEntry, itemNums);
                else
                {
                    // A null table value leaves the comparison base at 0. int.Parse throws on
                    // non-integer text, and the catch below reports it.
                    if (_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1) != null)
                        itemDbNums = int.Parse(_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1).ToString());
                    if (itemNums != itemDbNums)
                        AddChangedRow(rowNum, docEntry);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Reads the cell as text according to the column type: the selected value of a combo, or
        /// an empty string when nothing is selected; Y or N for a checkbox; otherwise the edit
        /// text. It then follows the same compare-or-update logic as the numeric version. Only
        /// clSchStat, a combo column, is routed here.
        /// </summary>
        private void SyncMatrixStringType(int rowNum, string colUID, string dtColName, int docEntry)
        {
            string itemStrs = "";
            string itemDbStrs = "";

            try
            {
                BoFormItemTypes colType = ((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Type;
                if (colType == BoFormItemTypes.it_COMBO_BOX)
                {
                    if (((ComboBox)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Selected != null)
                        itemStrs = ((ComboBox)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Selected.Value;
                }
                else if (colType == BoFormItemTypes.it_CHECK_BOX)
                {
                    if (((CheckBox)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Checked)
                        itemStrs = "Y";
                    else
                        itemStrs = "N";
                }
                else
                {
                    itemStrs = ((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value;
                }
                // An existing entry has SchedStatus replaced. Otherwise the selected code is
                // compared with the loaded U_CALRALORSched text, and a difference captures the
                // row.
                if (_changedRows.ContainsKey(docEntry))
                    UpdateChangedRow(colUID, docEntry, itemStrs);
                else
                {
                    if (_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1) != null)
                        itemDbStrs = _form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1).ToString();
                    if (itemStrs != itemDbStrs)
                        AddChangedRow(rowNum, docEntry);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// The cell text is parsed as yyyyMMdd, and the loaded value is parsed from its ToString
        /// text with DateTime.TryParse in the current culture. Either parse failure gives
        /// DateTime.MinValue. If both are empty, both become MinValue and no change is recorded.
        /// </summary>
        private void SyncMatrixDateType(int rowNum, string colUID, string dtColName, int docEntry)
        {
            DateTime itemDates;
            DateTime itemDbDates = DateTime.MinValue;

            try
            {
                DateTime.TryParseExact(((EditText)((Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value, "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out itemDates);
                if (_changedRows.ContainsKey(docEntry))
                    UpdateChangedRow(colUID, docEntry, itemDates);
                else
                {
                    if (_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1) != null)
                        DateTime.TryParse(_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1).ToString(), out itemDbDates);
                    // Compare returns 0 only for identical DateTime values. Any other result,
                    // including a cleared cell against a loaded date, captures the row.
                    if (DateTime.Compare(itemDates, itemDbDates) != 0)
                        AddChangedRow(rowNum, docEntry);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Each typed overload forwards to the full form with neutral values (null, 0 or
        /// DateTime.MinValue) in the unused slots. The column ID alone decides which argument is
        /// read, so callers must pass the type that column's case expects: a DateTime for clSchSt
        /// and clDueDate, an int for clSeq, a string for clSchStat.
        /// </summary>
        private bool UpdateChangedRow(string colName, int docEntry, string valString)
        {
            return UpdateChangedRow(colName, docEntry, valString, 0, DateTime.MinValue, 0);
        }

        private bool UpdateChangedRow(string colName, int docEntry, double valDouble)
        {
            return UpdateChangedRow(colName, docEntry, null, valDouble, DateTime.MinValue, 0);
        }

        private bool UpdateChangedRow(string colName, int docEntry, DateTime valDate)
        {
            return UpdateChangedRow(colName, docEntry, null, 0, valDate, 0);
        }

        private bool UpdateChangedRow(string colName, int docEntry, int valInt)
        {
            return UpdateChangedRow(colName, docEntry, null, 0, DateTime.MinValue, valInt);
        }

        /// <summary>
        /// Expects docEntry to be a key already. For a missing key the SortedList indexer returns
        /// null, setting the property then throws, and the catch reports it and returns false. An
        /// unknown column ID changes nothing and returns true.
        /// </summary>
        private bool UpdateChangedRow(string colName, int docEntry, string valString, double valDouble, DateTime valDate, int valInt)
        {
            try
            {
                switch (colName)
                {
                    case "clSchSt":
                        ((ChangedRow)_changedRows[docEntry]).SchedStart = valDate;
                        break;
                    case "clDueDate":
                        ((ChangedRow)_changedRows[docEntry]).DueDate = valDate;
                        break;
                    case "clSeq":
                        ((ChangedRow)_changedRows[docEntry]).Seq = valInt;
                        break;
                    case "clSchStat":
                        ((ChangedRow)_changedRows[docEntry]).SchedStatus = valString;
                        break;
                    default:
                        break;
                }

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
        }

        /// <summary>
        /// Captures all editable cells of the row, not only the changed one, so the snapshot is the
        /// row as currently displayed. Unparseable dates become DateTime.MinValue. The sequence is
        /// read only when its column is shown and is 0 otherwise. An unselected status becomes an
        /// empty string. workCenter is always passed as an empty string.
        /// </summary>
        private bool AddChangedRow(int rowNum, int docEntry)
        {
            DateTime dtStart;
            DateTime dtDue;
            int intSeq = 0;
            string workCenter = "";
            string schedStatus = "";
            try
            {
                Columns cols = ((Matrix)_form.Items.Item("mtxSched").Specific).Columns;
                // The code must use TryParseExact for parsing dates of the yyyyMMdd format, because it is invariant with the system
                // DatePattern, meaning it will always work with that format, regardless of what the system DatePattern is.
                DateTime.TryParseExact(((EditText)cols.Item("clSchSt").Cells.Item(rowNum).Specific).Value, "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dtStart);
                DateTime.TryParseExact(((EditText)cols.Item("clDueDate").Cells.Item(rowNum).Specific).Value, "yyyyMMdd", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out dtDue);
                if (_showPrdOrdSeq)
                    int.TryParse(((EditText)cols.Item("clSeq").Cells.Item(rowNum).Specific).Value, out intSeq);
                if (((ComboBox)cols.Item("clSchStat").Cells.Item(rowNum).Specific).Selected != null && ((ComboBox)cols.Item("clSchStat").Cells.Item(rowNum).Specific).Selected.Value != null)
                    schedStatus = ((ComboBox)cols.Item("clSchStat").Cells.Item(rowNum).Specific).Selected.Value;
                // Keys are always boxed ints, matching the ContainsKey and indexer lookups, which
                // compare by value. Add throws on an existing key; the exception is caught here
                // and the method returns false.
                _changedRows.Add(docEntry, new ChangedRow(dtStart, dtDue, workCenter, intSeq, schedStatus));
                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
        }

        #endregion

        #region FUNCTIONALITY

        /// <summary>
        /// Rebuilds the grid. It clears the matrix, assembles one SQL statement from the sort
        /// choice, the UDF flags and the WHERE clause, runs it into the Schedule table, binds every
        /// matrix column to a result column and loads. The statement has no ORDER BY of its own.
        /// RowNum is a ROW_NUMBER over the chosen sort key and feeds the # column.
        /// </summary>
        private void LoadMatrix()
        {
            StringBuilder sSQL = new StringBuilder();

            try
            {
                _form.Freeze(true);
                ((Matrix)_form.Items.Item("mtxSched").Specific).Clear();
                string _strSortBy = _form.DataSources.UserDataSources.Item("U_SortBy").ValueEx;

                // Each branch supplies the SELECT keyword and the RowNum column, using the chosen
                // key with DocNum or DueDate as the tie-breaker. The keys are those added to
                // cmbSortBy in FillCombo.
                if (string.Compare(_strSortBy, "ProdOrder") == 0)
                {
                    sSQL.Append("SELECT cast(row_number() OVER(ORDER BY T0.DocNum, T0.DueDate) as int) as 'RowNum', ");
                }
                else if (string.Compare(_strSortBy, "Start") == 0)
                {
                    sSQL.Append("SELECT cast(row_number() OVER(ORDER BY T0.U_LBSISStart, T0.DocNum) as int) as 'RowNum', ");
                }
                else if (string.Compare(_strSortBy, "End") == 0)
                {
                    sSQL.Append("SELECT cast(row_number() OVER(ORDER BY T0.DueDate, T0.DocNum) as int) as 'RowNum', ");
                }
                else if (string.Compare(_strSortBy, "Item") == 0)
                {
                    sSQL.Append("SELECT cast(row_number() OVER(ORDER BY T0.ItemCode, T0.DueDate) as int) as 'RowNum', ");
                }
                else if (string.Compare(_strSortBy, "ItemGrp") == 0)
                {
                    sSQL.Append("SELECT cast(row_number() OVER(ORDER BY T2.ItmsGrpNam, T0.DueDate) as int) as 'RowNum', ");
                }
                else if (string.Compare(_strSortBy, "SalesOrder") == 0)
                {
                    sSQL.Append("SELECT cast(row_number() OVER(ORDER BY T0.OriginNum, T0.DueDate) as int) as 'RowNum', ");
                }

                // Type and Status codes are turned into text here, so the grid shows labels rather
                // than codes. OriginNum is cast to nvarchar(11), and a null becomes an empty
                // string. SO_DocEntry comes from the ORDR join and is null when no sales order has
                // that DocNum.
                sSQL.Append(
                    "       T0.DocEntry, cast(T0.DocNum as int) AS 'DocNum', T0.ItemCode,        T1.ItemName, T2.ItmsGrpNam, T0.U_LBSISStart, T0.DueDate,        T0.U_CALRALORSched, T0.Warehouse,        (case T0.Type when 'S' then 'Standard' when 'P' then 'Special' when 'D' then 'Disassembly' else T0.Type end) as 'Type',        (case T0.Status when 'P' then 'Planned' when 'R' then 'Released' when 'L' then 'Closed' when 'C' then 'Cancelled' else T0.Status end) as 'Status',        T0.CardCode, T0.PostDate, T0.PlannedQty, T0.CmpltQty, T0.RjctQty,        isnull(cast(T0.OriginNum as nvarchar(11)),'') as 'OriginNum',        T3.DocEntry as 'SO_DocEntry', ");


                // When a UDF is missing, a constant is selected under the same alias. The result
                // shape therefore stays the same, and the Bind calls below always find their
                // columns.
                if (_showPrdOrdSeq)
                    sSQL.Append("   isnull(cast(T0.U_CALRALORSeq as int),0) U_CALRALORSeq, ");
                else
                    sSQL.Append("   0 U_CALRALORSeq, ");

                // The process number is cast to nvarchar(20) so that the real field and the
                // empty-string fallback have the same type.
                if (_showProcNbr)
                    sSQL.Append("   isnull(cast(T0.U_CALRALORProcNum as nvarchar(20)),0) U_CALRALORProcNum, ");
                else
                    sSQL.Append("   cast('' as nvarchar(20)) U_CALRALORProcNum, ");

                // Remaining quantity converted from the order's UoM (T7) to the item's receipt UoM
                // (T8). It is 0 when completion meets the plan. It is the raw remainder when the
                // item's UoM group is -1 or any factor is missing or zero. Otherwise it is
                // remainder × T8.AltQty / T8.BaseQty ÷ (T7.AltQty / T7.BaseQty). Example: planned
                // 100, completed 40, T7 1/1, T8 1/10 gives 60 × 1 / 10 ÷ 1 = 6.
                if (_showRemUls)
                    sSQL.Append(
                    "          cast((CASE when T0.PlannedQty <= T0.CmpltQty then 0 " +
                    "                     when T4.UgpEntry = -1 then (T0.PlannedQty - T0.CmpltQty) " +
                    "                     else (CASE when ISNULL(T7.AltQty,0) <> 0 AND ISNULL(T7.BaseQty,0) <> 0 AND " +
                    "                                     ISNULL(T8.AltQty,0) <> 0 AND ISNULL(T8.BaseQty,0) <> 0 " +
                    "                                then (((((T0.PlannedQty - T0.CmpltQty) * T8.AltQty) )/T8.BaseQty) / (T7.AltQty/T7.BaseQty)) " +
                    "                                else (T0.PlannedQty - T0.CmpltQty) " +
                    "                                END) " +
                    "                END) as numeric(19,6)) " +
                    " RemUls, ");
                else
                    sSQL.Append("   cast(0.0 as numeric(19,6)) RemUls, ");

                // The INNER JOINs to OITM and OITB drop any order whose item or item group row is
                // missing. The LEFT JOIN to ORDR keeps orders that have no matching sales order.
                sSQL.Append(
                    "       T3.DocDueDate 'SO_DueDate' " +
                    "FROM dbo.OWOR T0 with (nolock) " +
                    "INNER JOIN dbo.OITM T1 with (nolock) ON T1.ItemCode = T0.ItemCode " +
                    "INNER JOIN dbo.OITB T2 with (nolock) ON T2.ItmsGrpCod = T1.ItmsGrpCod " +
                    "LEFT JOIN dbo.ORDR T3 with (nolock) ON T3.DocNum = T0.OriginNum ");

                // These joins are added only together with the RemUls expression, which is the
                // only part that refers to T4 through T8. T6 joins on the receipt UoM UDF, a
                // column that exists only when _showRemUls is true.
                if (_showRemUls)
                    sSQL.Append(
                    "LEFT JOIN dbo.OUGP T4 with (nolock) ON T4.UgpEntry = T1.UgpEntry " +
                    "LEFT JOIN dbo.OUOM T5 with (nolock) ON T5.UomEntry = T0.UomEntry " +
                    "LEFT JOIN dbo.OUOM T6 with (nolock) ON T6.UomCode = T1.U_CALRALORDcPrdRctUom " +
                    "LEFT JOIN dbo.UGP1 T7 with (nolock) ON T7.UgpEntry = T4.UgpEntry AND T7.UomEntry = T5.UomEntry " +
                    "LEFT JOIN dbo.UGP1 T8 with (nolock) ON T8.UgpEntry = T4.UgpEntry AND T8.UomEntry = T6.UomEntry ");

                // If BuildSelectionWhere fails it returns an empty string, and the query then runs
                // with no filter.
                sSQL.Append(BuildSelectionWhere());
                _form.DataSources.DataTables.Item("Schedule").ExecuteQuery(sSQL.ToString());

                // Edits stay in the matrix cells until they are flushed back to the source, so the
                // Schedule table keeps the loaded values that the Sync methods compare against.
                // The four editable columns were first bound to U_c user data sources in
                // CreateForm and are bound to Schedule columns here.
                Columns mtxCols = ((Matrix)_form.Items.Item("mtxSched").Specific).Columns;
                mtxCols.Item("clHash").DataBind.Bind("Schedule", "RowNum");
                mtxCols.Item("clDocEntry").DataBind.Bind("Schedule", "DocEntry");
                mtxCols.Item("clPrdOrd").DataBind.Bind("Schedule", "DocNum");
                mtxCols.Item("clItemCd").DataBind.Bind("Schedule", "ItemCode");
                mtxCols.Item("clItemNm").DataBind.Bind("Schedule", "ItemName");
                mtxCols.Item("clItemGrp").DataBind.Bind("Schedule", "ItmsGrpNam");
                mtxCols.Item("clSchSt").DataBind.Bind("Schedule", "U_LBSISStart");
                mtxCols.Item("clDueDate").DataBind.Bind("Schedule", "DueDate");
                mtxCols.Item("clSchStat").DataBind.Bind("Schedule", "U_CALRALORSched");
                mtxCols.Item("clType").DataBind.Bind("Schedule", "Type");
                mtxCols.Item("clStatus").DataBind.Bind("Schedule", "Status");
                mtxCols.Item("clPlanQty").DataBind.Bind("Schedule", "PlannedQty");
                mtxCols.Item("clCompQty").DataBind.Bind("Schedule", "CmpltQty");
                mtxCols.Item("clRejQty").DataBind.Bind("Schedule", "RjctQty");
                mtxCols.Item("clRemUls").DataBind.Bind("Schedule", "RemUls");
                mtxCols.Item("clWhs").DataBind.Bind("Schedule", "Warehouse");
                mtxCols.Item("clCardCd").DataBind.Bind("Schedule", "CardCode");
                mtxCols.Item("clOrdDt").DataBind.Bind("Schedule", "PostDate");
                mtxCols.Item("clSeq").DataBind.Bind("Schedule", "U_CALRALORSeq");
                mtxCols.Item("clOrigNum").DataBind.Bind("Schedule", "OriginNum");
                mtxCols.Item("clOrigId").DataBind.Bind("Schedule", "SO_DocEntry");
                mtxCols.Item("clSoDue").DataBind.Bind("Schedule", "SO_DueDate");
                mtxCols.Item("clProcNbr").DataBind.Bind("Schedule", "U_CALRALORProcNum");
                mtxCols = null;

                ((Matrix)_form.Items.Item("mtxSched").Specific).LoadFromDataSource();
                ((Matrix)_form.Items.Item("mtxSched").Specific).AutoResizeColumns();
                // OK mode after each load means no edit is pending in the form. _changedRows is
                // not cleared here; Refresh and UpdateRecords handle that.
                _form.Mode = BoFormMode.fm_OK_MODE;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Starts with WHERE 1=1 so that every condition can be appended with AND. An empty date
        /// field adds no bound, and ALL in a combo adds no condition. Both date fields bound
        /// T0.U_LBSISStart, from below and from above. Example: status R and warehouse 01 give
        /// "WHERE 1=1 AND T0.Status = 'R' AND T0.Warehouse = '01' ".
        /// </summary>
        private string BuildSelectionWhere()
        {
            StringBuilder sWhere = new StringBuilder();

            try
            {
                sWhere.Append("WHERE 1=1 ");
                if (!string.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_SchSt").ValueEx))
                    sWhere.Append("AND T0.U_LBSISStart >= '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_SchSt").ValueEx) + "' ");
                if (!string.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_SchEnd").ValueEx))
                    sWhere.Append("AND T0.U_LBSISStart <= '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_SchEnd").ValueEx) + "' ");
                if (string.Compare(_form.DataSources.UserDataSources.Item("U_PrdOSt").ValueEx, "ALL") != 0)
                    sWhere.Append("AND T0.Status = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_PrdOSt").ValueEx) + "' ");
                if (string.Compare(_form.DataSources.UserDataSources.Item("U_SchedSt").ValueEx, "ALL") != 0)
                    sWhere.Append("AND T0.U_CALRALORSched = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_SchedSt").ValueEx) + "' ");
                if (string.Compare(_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx, "ALL") != 0)
                    sWhere.Append("AND T1.ItmsGrpCod = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx) + "' ");
                if (string.Compare(_form.DataSources.UserDataSources.Item("U_Whse").ValueEx, "ALL") != 0)
                    sWhere.Append("AND T0.Warehouse = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_Whse").ValueEx) + "' ");
                if (string.Compare(_form.DataSources.UserDataSources.Item("U_EntBy").ValueEx, "ALL") != 0)
                    sWhere.Append("AND T0.UserSign = '" + SqlEscape(_form.DataSources.UserDataSources.Item("U_EntBy").ValueEx) + "' ");

                return sWhere.ToString();
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return "";
            }
        }

        /// <summary>
        /// Doubles each single quote: O'Neil becomes O''Neil. A null value passes through as null,
        /// and concatenation then turns it into empty text.
        /// </summary>
        private static string SqlEscape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs before the context menu opens. A click on a data row, from 1 up to VisualRowCount,
        /// selects that row, stores it in _rowSelected and adds both entries at positions 1 and 2.
        /// A click on the title row, below the last row or outside the matrix removes them. The
        /// entries therefore appear only when MenuEvent has a valid row to read.
        /// </summary>
        public void RightClickEvent(ref ContextMenuInfo eventInfo, ref bool BubbleEvent)
        {
            try
            {
                if ((_form != null) && (_form.UniqueID == eventInfo.FormUID) && (eventInfo.BeforeAction))
                {
                    if ((eventInfo.ItemUID == "mtxSched") && (eventInfo.Row > 0)
                        && (((Matrix)_form.Items.Item("mtxSched").Specific).VisualRowCount >= eventInfo.Row))
                    {
                        ((Matrix)_form.Items.Item("mtxSched").Specific).SelectRow(eventInfo.Row, true, false);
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
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Only drops the form reference. ItemEvent, MenuEvent and RightClickEvent all check _form
        /// against null, so this instance stops acting on events afterwards.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// MessageBox returns the 1-based number of the pressed button, so 1 means Yes. Pressing
        /// No, or any failure, returns false, which keeps the form open.
        /// </summary>
        private bool PromptForLoseChanges()
        {
            int result = 0;

            try
            {
                result = _sboApplication.MessageBox("Changes will be lost. Continue?", 1, "Yes", "No");
                if (result == 1)
                    return true;
                else
                    return false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
        }

        /// <summary>
        /// Walks _changedRows from the last index down to 0, so removing a saved entry never shifts
        /// an index still to be visited. The keys are sorted, so orders are saved in descending
        /// DocEntry order. The first failure returns false at once and leaves that order and every
        /// lower key pending. An empty list returns true.
        /// </summary>
        private bool UpdateRecords()
        {
            try
            {
                for (int i = _changedRows.Count - 1; i >= 0; i--)
                {
                    // The key is already an int, and parsing its string form yields the same
                    // value. After a successful update the entry is removed by that same key.
                    if (UpdateProdOrder(int.Parse(_changedRows.GetKey(i).ToString()), (ChangedRow)_changedRows[_changedRows.GetKey(i)]))
                        _changedRows.Remove(_changedRows.GetKey(i));
                    else
                        return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Loads the order by DocEntry and writes the snapshot's start UDF, DueDate and schedule
        /// status, plus the sequence UDF only when it exists. All of these are written even if only
        /// one cell was edited. Update returns 0 on success; any other value shows GetLastError's
        /// message on the status bar and returns false.
        /// </summary>
        private bool UpdateProdOrder(int docEntry, ChangedRow chgRow)
        {
            int lRetVal = 0;
            int lErrCode;
            SAPbobsCOM.ProductionOrders oProdOrd = null;
            string sErrMsg = "";

            try
            {
                oProdOrd = (SAPbobsCOM.ProductionOrders)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductionOrders);
                oProdOrd.GetByKey(docEntry);

                oProdOrd.UserFields.Fields.Item("U_LBSISStart").Value = chgRow.SchedStart;
                oProdOrd.DueDate = chgRow.DueDate;
                if (_showPrdOrdSeq)
                    oProdOrd.UserFields.Fields.Item("U_CALRALORSeq").Value = chgRow.Seq;
                oProdOrd.UserFields.Fields.Item("U_CALRALORSched").Value = chgRow.SchedStatus;

                lRetVal = oProdOrd.Update();

                if (lRetVal == 0)
                {
                    return true;
                }
                else
                {
                    _sboCompany.GetLastError(out lErrCode, out sErrMsg);
                    _calsaZo.UpdateStatus("Error Updating Production Order... '" + sErrMsg + "'", BoStatusBarMessageType.smt_Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                return false;
            }
            finally
            {
                // The business object is released on every path, including after an exception.
                ReleaseComObject(oProdOrd);
            }
        }

        /// <summary>
        /// Forwards to the shared release helper. Only this method's parameter is passed by ref, so
        /// the caller's variable keeps its reference.
        /// </summary>
        private void ReleaseComObject(object comObject, bool releaseFlag = false)
        {
            _calsaZo.ReleaseComObject(ref comObject, releaseFlag);
        }

        #endregion

        #region CREATION

        /// <summary>
        /// Builds the whole form in code: a fixed border, a unique ID from GetNewFormUid, size 1000
        /// × 515 and AutoManaged off. It then adds the data sources, the header filters, the matrix
        /// with its 23 columns, the Ok, Cancel and Refresh buttons, and the hidden link controls.
        /// The form starts in OK mode.
        /// </summary>
        private void CreateForm()
        {
            Item oItem = null;
            Button oButton = null;
            Matrix oMatrix = null;
            Columns oColumns = null;
            Column oColumn = null;
            EditText oEditText = null;
            LinkedButton oLinkedButton = null;
            StaticText oStaticText = null;
            ComboBox oComboBox = null;
            FormCreationParams oCreationParams = null;

            try
            {
                oCreationParams = (FormCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
                oCreationParams.BorderStyle = BoFormBorderStyle.fbs_Fixed;
                oCreationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                oCreationParams.FormType = _FORM_TYPE;
                _form = _sboApplication.Forms.AddEx(oCreationParams);
                _form.Title = "AMMP Production Order Schedule Board";
                _form.Width = 1000;
                _form.Height = 515;
                _form.AutoManaged = false;
                _form.Mode = BoFormMode.fm_OK_MODE;
                // Must come before any SetBound call below, because each control binds to a user
                // data source created there.
                AddDataSource();

                // The header uses three columns of label and field pairs at Left 10, 205 and 415,
                // on rows at Top 10, 25 and 40. The matrix starts below them at Top 80.
                oItem = _form.Items.Add("lblSchSt", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Width = 105;
                oItem.Top = 10;
                oStaticText = (StaticText)oItem.Specific;
                oStaticText.Caption = "Sched Start Through";
                ReleaseComObject(oStaticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("txtSchSt", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 115;
                oItem.Width = 80;
                oItem.Top = 10;
                oItem.LinkTo = "lblSchSt";
                // The filter controls do not change form mode. Editing a filter therefore neither
                // triggers the close prompt nor takes the Ok save path, and Refresh applies it.
                oItem.AffectsFormMode = false;
                oEditText = (EditText)oItem.Specific;
                oEditText.DataBind.SetBound(true, "", "U_SchSt");
                ReleaseComObject(oEditText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblSchEnd", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Width = 105;
                oItem.Top = 25;
                oItem.LinkTo = "lblSchSt";
                oStaticText = (StaticText)oItem.Specific;
                oStaticText.Caption = "Sched End Through";
                ReleaseComObject(oStaticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("txtSchEnd", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 115;
                oItem.Width = 80;
                oItem.Top = 25;
                oItem.LinkTo = "lblSchEnd";
                oItem.AffectsFormMode = false;
                oEditText = (EditText)oItem.Specific;
                oEditText.DataBind.SetBound(true, "", "U_SchEnd");
                ReleaseComObject(oEditText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblEntBy", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 10;
                oItem.Width = 105;
                oItem.Top = 40;
                oItem.LinkTo = "lblSchSt";
                oStaticText = (StaticText)oItem.Specific;
                oStaticText.Caption = "Entered By";
                ReleaseComObject(oStaticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbEntBy", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 115;
                oItem.Width = 80;
                oItem.Top = 40;
                oItem.LinkTo = "lblEntBy";
                oItem.AffectsFormMode = false;
                // DisplayDesc shows each entry's description while the bound data source stores
                // its value, as the combo fill methods rely on.
                oItem.DisplayDesc = true;
                oComboBox = (ComboBox)oItem.Specific;
                oComboBox.DataBind.SetBound(true, "", "U_EntBy");
                ReleaseComObject(oComboBox);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblPrdOSt", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 205;
                oItem.Width = 100;
                oItem.Top = 10;
                oItem.LinkTo = "txtSchSt";
                oStaticText = (StaticText)oItem.Specific;
                oStaticText.Caption = "Prod Order Status";
                ReleaseComObject(oStaticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbPrdOSt", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 305;
                oItem.Width = 100;
                oItem.Top = 10;
                oItem.LinkTo = "lblPrdOSt";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboBox = (ComboBox)oItem.Specific;
                oComboBox.DataBind.SetBound(true, "", "U_PrdOSt");
                ReleaseComObject(oComboBox);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblSchedSt", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 205;
                oItem.Width = 100;
                oItem.Top = 25;
                oItem.LinkTo = "txtSchEnd";
                oStaticText = (StaticText)oItem.Specific;
                oStaticText.Caption = "Sched Status";
                ReleaseComObject(oStaticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbSchedSt", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 305;
                oItem.Width = 100;
                oItem.Top = 25;
                oItem.LinkTo = "lblSchedSt";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboBox = (ComboBox)oItem.Specific;
                oComboBox.DataBind.SetBound(true, "", "U_SchedSt");
                ReleaseComObject(oComboBox);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblItemGrp", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 205;
                oItem.Width = 100;
                oItem.Top = 40;
                oItem.LinkTo = "lblSchedSt";
                oStaticText = (StaticText)oItem.Specific;
                oStaticText.Caption = "Item Group";
                ReleaseComObject(oStaticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbItemGrp", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 305;
                oItem.Width = 100;
                oItem.Top = 40;
                oItem.LinkTo = "lblItemGrp";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboBox = (ComboBox)oItem.Specific;
                oComboBox.DataBind.SetBound(true, "", "U_ItemGrp");
                ReleaseComObject(oComboBox);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblSortBy", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 415;
                oItem.Width = 60;
                oItem.Top = 10;
                oItem.LinkTo = "cmbPrdOSt";
                oStaticText = (StaticText)oItem.Specific;
                oStaticText.Caption = "Sort By";
                ReleaseComObject(oStaticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbSortBy", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 475;
                oItem.Width = 130;
                oItem.Top = 10;
                oItem.LinkTo = "lblSortBy";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboBox = (ComboBox)oItem.Specific;
                oComboBox.DataBind.SetBound(true, "", "U_SortBy");
                ReleaseComObject(oComboBox);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lblWhse", BoFormItemTypes.it_STATIC);
                oItem.Height = 14;
                oItem.Left = 415;
                oItem.Width = 60;
                oItem.Top = 25;
                oItem.LinkTo = "lblSortBy";
                oStaticText = (StaticText)oItem.Specific;
                oStaticText.Caption = "Warehouse";
                ReleaseComObject(oStaticText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("cmbWhse", BoFormItemTypes.it_COMBO_BOX);
                oItem.Height = 14;
                oItem.Left = 475;
                oItem.Width = 130;
                oItem.Top = 25;
                oItem.LinkTo = "lblWhse";
                oItem.AffectsFormMode = false;
                oItem.DisplayDesc = true;
                oComboBox = (ComboBox)oItem.Specific;
                oComboBox.DataBind.SetBound(true, "", "U_Whse");
                ReleaseComObject(oComboBox);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("mtxSched", BoFormItemTypes.it_MATRIX);
                oItem.Left = 10;
                oItem.Height = 365;
                oItem.Top = 80;
                oItem.Width = 975;
                // Unlike the header controls, matrix edits do change form mode to update. That
                // enables the save branch in HandleItemPressedEvent and the prompt on close.
                oItem.AffectsFormMode = true;
                oMatrix = (Matrix)oItem.Specific;
                oMatrix.SelectionMode = BoMatrixSelect.ms_Auto;

                oColumns = oMatrix.Columns;
                // Shows the query's RowNum, the position of the row under the chosen sort.
                oColumn = oColumns.Add("clHash", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                ReleaseComObject(oColumn);
                // Hidden column holding the DocEntry that HandleValidateEvent uses as the
                // _changedRows key and the link handler uses to open the order.
                oColumn = oColumns.Add("clDocEntry", BoFormItemTypes.it_EDIT);
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 50;
                oColumn.Editable = false;
                oColumn.Visible = false;
                ReleaseComObject(oColumn);
                // Uses lf_None, so pressing this link does not navigate by itself.
                // HandleMatrixLinkPressedEvent opens the order through the hidden lnkPrdNum.
                oColumn = oColumns.Add("clPrdOrd", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.TitleObject.Caption = "Prod Ord";
                oColumn.Width = 100;
                oColumn.Editable = false;
                oColumn.TitleObject.Sortable = true;
                oLinkedButton = (LinkedButton)oColumn.ExtendedObject;
                oLinkedButton.LinkedObject = BoLinkedObject.lf_None;
                ReleaseComObject(oLinkedButton);
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clProcNbr", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Process #";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                // A standard item link, opened from the item code without custom handling.
                oColumn = oColumns.Add("clItemCd", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Item";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oLinkedButton = (LinkedButton)oColumn.ExtendedObject;
                oLinkedButton.LinkedObject = BoLinkedObject.lf_Items;
                ReleaseComObject(oLinkedButton);
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clItemNm", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Item Description";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clItemGrp", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Item Group";
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                // The four editable columns, clSchSt, clDueDate, clSeq and clSchStat, are bound
                // first to their U_c user data sources. The validate handler watches exactly these
                // column IDs.
                oColumn = oColumns.Add("clSchSt", BoFormItemTypes.it_EDIT);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Sched Start";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.SetBound(true, "", "U_cSchSt");
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clDueDate", BoFormItemTypes.it_EDIT);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Due Date";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.SetBound(true, "", "U_cDueDate");
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clSeq", BoFormItemTypes.it_EDIT);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Seq";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.SetBound(true, "", "U_cSeq");
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clSchStat", BoFormItemTypes.it_COMBO_BOX);
                oColumn.Editable = true;
                oColumn.TitleObject.Caption = "Sched Status";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.DataBind.SetBound(true, "", "U_cSchStat");
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clPlanQty", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Planned Qty";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.RightJustified = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clCompQty", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Completed Qty";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.RightJustified = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clRejQty", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Reject Qty";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.RightJustified = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clRemUls", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Remaining ULs";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oColumn.RightJustified = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clStatus", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Status";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clOrdDt", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Prd Order Date";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                // A standard business partner link, opened from the CardCode shown.
                oColumn = oColumns.Add("clCardCd", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Customer";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oLinkedButton = (LinkedButton)oColumn.ExtendedObject;
                oLinkedButton.LinkedObject = BoLinkedObject.lf_BusinessPartner;
                ReleaseComObject(oLinkedButton);
                ReleaseComObject(oColumn);
                // Uses lf_None; HandleMatrixLinkPressedEvent opens the sales order through the
                // hidden lnkSoNum.
                oColumn = oColumns.Add("clOrigNum", BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Sales Order";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                oLinkedButton = (LinkedButton)oColumn.ExtendedObject;
                oLinkedButton.LinkedObject = BoLinkedObject.lf_None;
                ReleaseComObject(oLinkedButton);
                ReleaseComObject(oColumn);
                // Hidden column holding the sales order DocEntry (SO_DocEntry) used as the link
                // key.
                oColumn = oColumns.Add("clOrigId", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.Visible = false;
                oColumn.Width = 50;
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clSoDue", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Due Date";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clWhs", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Whs";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                oColumn = oColumns.Add("clType", BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Type";
                oColumn.Width = 100;
                oColumn.TitleObject.Sortable = true;
                ReleaseComObject(oColumn);
                ReleaseComObject(oColumns);
                ReleaseComObject(oMatrix);
                ReleaseComObject(oItem);

                // The item ID "1" is what HandleItemPressedEvent treats as the Ok button. Its
                // handling there sets BubbleEvent to false in OK and update modes.
                oItem = _form.Items.Add("1", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 10;
                oItem.Top = 455;
                oItem.Width = 65;
                oButton = (Button)oItem.Specific;
                oButton.Caption = "Ok";
                ReleaseComObject(oButton);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("Cancel", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 80;
                oItem.Top = 455;
                oItem.Width = 65;
                oButton = (Button)oItem.Specific;
                oButton.Caption = "Cancel";
                ReleaseComObject(oButton);
                ReleaseComObject(oItem);

                // Refresh reloads with the current filters and discards pending edits; it does not
                // prompt.
                oItem = _form.Items.Add("Refresh", BoFormItemTypes.it_BUTTON);
                oItem.Height = 19;
                oItem.Left = 655;
                oItem.Top = 455;
                oItem.Width = 65;
                oButton = (Button)oItem.Specific;
                oButton.Caption = "Refresh";
                ReleaseComObject(oButton);
                ReleaseComObject(oItem);

                // Hidden controls to select documents
                oItem = _form.Items.Add("txtSoNum", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                // Placed at 2000, 2000, outside the 1000 × 515 form, and kept hidden. The link
                // handler only shows these controls for the moment of the click.
                oItem.Left = 2000;
                oItem.Top = 2000;
                oItem.Width = 1;
                oItem.Enabled = false;
                oItem.Visible = false;
                oEditText = (EditText)oItem.Specific;
                oEditText.DataBind.SetBound(true, "", "U_SoNum");
                ReleaseComObject(oEditText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lnkSoNum", BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 2000;
                oItem.Top = 2000;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtSoNum";
                oLinkedButton = (LinkedButton)oItem.Specific;
                // Opens a sales order from the DocEntry written into U_SoNum.
                oLinkedButton.LinkedObject = BoLinkedObject.lf_Order;
                ReleaseComObject(oLinkedButton);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("txtPrdNum", BoFormItemTypes.it_EDIT);
                oItem.Height = 14;
                oItem.Left = 2000;
                oItem.Top = 2000;
                oItem.Width = 1;
                oItem.Enabled = false;
                oItem.Visible = false;
                oEditText = (EditText)oItem.Specific;
                oEditText.DataBind.SetBound(true, "", "U_PrdNum");
                ReleaseComObject(oEditText);
                ReleaseComObject(oItem);

                oItem = _form.Items.Add("lnkPrdNum", BoFormItemTypes.it_LINKED_BUTTON);
                oItem.Height = 14;
                oItem.Left = 2000;
                oItem.Top = 2000;
                oItem.Width = 15;
                oItem.Visible = false;
                oItem.LinkTo = "txtPrdNum";
                oLinkedButton = (LinkedButton)oItem.Specific;
                // Opens a production order from the DocEntry written into U_PrdNum.
                oLinkedButton.LinkedObject = BoLinkedObject.lf_ProductionOrder;
                ReleaseComObject(oLinkedButton);
                ReleaseComObject(oItem);

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Releases whatever objects the locals still hold if an exception stopped
                // construction partway. The creation parameters are released here on every path.
                ReleaseComObject(oStaticText);
                ReleaseComObject(oEditText);
                ReleaseComObject(oComboBox);
                ReleaseComObject(oButton);
                ReleaseComObject(oLinkedButton);
                ReleaseComObject(oColumn);
                ReleaseComObject(oColumns);
                ReleaseComObject(oMatrix);
                ReleaseComObject(oItem);
                ReleaseComObject(oCreationParams);
            }
        }

        #endregion
    }

}
