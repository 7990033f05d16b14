/*
 * Sets up an SAP Business One UI form whose matrix holds order-recommendation rows: suggested
 * quantities, due and order-by dates, suppliers and warehouses. The constructor stores the company
 * and UI application handles, registers event handlers and then runs InitializeForm.
 * InitializeForm creates the form, fills the header warehouse combo and the matrix column combos,
 * reads planning settings from the @LBSIPEGP table and looks up the current user ID. The results
 * are kept in instance fields (_poCalcDiscounts, _planByWhs, _currentUserID, _rtClickMenu) for the
 * class's other members to use. Each private helper here catches its own exceptions and reports
 * them through _calsaZo.HandleException, so a failing step does not stop the ones after it. COM
 * objects taken in a method are released in its finally block.
 */
using CalsaZo;
using Elderix.Plugin;
using System;
using System.Linq;
using SAPbouiCOM;
using SAPbobsCOM;
using System.Reflection;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanWhatIfRec
    {
        //Variables
        private const string _FORM_TYPE = "CALRALOR_MatlPlanWhatIf";
        /// <summary>
        /// Name of the layout file for this form. It sits next to _FORM_TYPE, which is the type
        /// string exposed through FormType.
        /// </summary>
        private const string _FORM_XML = "CALRALOR_MatlPlanWhatIf.xml";
        private const string _MENU_ID = "CALRALOR_AMMP_WHAT_IF";

        /// <summary>
        /// Shared helper used for status-bar messages, exception reporting, COM release, user
        /// lookup and menu disabling.
        /// </summary>
        private CalsaZo.CalsaZo _calsaZo;
        SAPbobsCOM.Company _sboCompany;
        SAPbouiCOM.Application _sboApplication;
        SAPbouiCOM.Form _form;
        /// <summary>
        /// Creation parameters object for the right-click popup menu; InitializeForm creates it
        /// once and keeps it for the life of the form.
        /// </summary>
        MenuCreationParams _rtClickMenu;

        //menuitems
        private const string _RTMENU_QTY_ONHAND = "Quantity On Hand";
        /// <summary>
        /// Caption strings for the right-click menu entries, used exactly as written.
        /// </summary>
        private const string _RTMENU_BP_SPEC_PRICE = "BP Special Prices";
        private const string _RTMENU_OPEN_PO = "Open Purchase Orders";
        private const string _RTMENU_OPEN_PRODORD = "Open Production Orders";
        private const string _RTMENU_ITEM_PEGGING = "AMMP Planning Item Pegging";
        private const string _RTMENU_PROJ_AVAIL = "AMMP Planning Item Projected Availability";

        private bool _allSelected = false;
        private int _currentUserID;
        private int _rowSelected;
        /// <summary>
        /// Set only by GetParameters, and true only when the setting column holds exactly "Y".
        /// </summary>
        private bool _poCalcDiscounts = false;
        /// <summary>
        /// Holds the raw U_PlanByWhs setting text. It stays "" when the settings table has no rows.
        /// </summary>
        private string _planByWhs = "";
        private string _itemCode;

        //Properties
        public static string FormType
        {
            // Static, so the form type can be read without creating an instance.
            get
            {
                return _FORM_TYPE;
            }
        }

        /// <summary>
        /// Static like FormType, so the menu ID can be compared against menu events before any
        /// instance exists.
        /// </summary>
        public static string MenuId
        {
            get
            {
                return _MENU_ID;
            }
        }

        //Constructor
        public CALRALOR_MatlPlanWhatIfRec(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            // The ref parameters are only read here. The fields hold copies of the references, so
            // if the caller later reassigns its variables, this instance is not affected.
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
            // Handlers are registered before InitializeForm creates and shows the form, so they
            // are in place by the time the form can raise events.
            AddEventHandlers();
            InitializeForm();
        }

        /// <summary>
        /// Declares the form's user data sources and the "OrdRec" data table whose columns back the
        /// recommendation matrix. An exception part way through is only reported, and the sources
        /// already added stay on the form.
        /// </summary>
        private void AddDataSource()
        {
            try
            {
                // create the form's data sources 
                var dataSources = _form.DataSources.UserDataSources;

                // The item code source is limited to 20 characters and the name source to 100.
                // Most other sources are declared with 254.
                dataSources.Add("U_ItemCd", BoDataType.dt_SHORT_TEXT, 20);
                dataSources.Add("U_ItemNm", BoDataType.dt_LONG_TEXT, 100);
                dataSources.Add("U_Whse", BoDataType.dt_LONG_TEXT, 254);
                dataSources.Add("U_Qty", BoDataType.dt_SUM, 254);
                dataSources.Add("U_DueDate", BoDataType.dt_DATE, 254);
                dataSources.Add("U_Short", BoDataType.dt_SHORT_TEXT, 254);

                //set up select
                dataSources.Add("U_Select", BoDataType.dt_SHORT_TEXT, 1);
                // Declared as short numbers; ClearDataSource resets them to "0" rather than to an
                // empty string.
                dataSources.Add("U_PO", BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_PrdOrd", BoDataType.dt_SHORT_NUMBER, 254);
                dataSources.Add("U_CardCd", BoDataType.dt_SHORT_TEXT, 15);

                dataSources = null;

                // Data table column names must match the names the matrix columns and queries bind
                // to by string. Renaming a column here breaks those lookups at run time rather
                // than at compile time.
                _form.DataSources.DataTables.Add("OrdRec");

                SAPbouiCOM.DataColumns cols = _form.DataSources.DataTables.Item("OrdRec").Columns;
                cols.Add("RowNum", BoFieldsType.ft_Integer, 254);
                cols.Add("Select", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("SupType", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("Item", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("ItemCode", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("ItemName", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("UOM", BoFieldsType.ft_AlphaNumeric, 254);
                // Quantity columns are floats and date columns are ft_Date, so values written into
                // them must convert to those types.
                cols.Add("QtyReq", BoFieldsType.ft_Float, 254);
                cols.Add("OrdQty", BoFieldsType.ft_Float, 254);
                cols.Add("WhsCode", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("OrdByDate", BoFieldsType.ft_Date, 254);
                cols.Add("DueDate", BoFieldsType.ft_Date, 254);
                cols.Add("LeadTime", BoFieldsType.ft_Integer, 254);
                cols.Add("TotLeadTime", BoFieldsType.ft_Integer, 254);
                cols.Add("UsePrefSup", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("CardCode", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("CardName", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("U_SourceWhs", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("Source", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("InvntItem", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("DocNum", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("DocEntry", BoFieldsType.ft_AlphaNumeric, 254);
                cols.Add("Shortage", BoFieldsType.ft_Float, 254);
                cols.Add("OnHand", BoFieldsType.ft_Float, 254);
                cols.Add("Committed", BoFieldsType.ft_Float, 254);
                cols.Add("OnOrder", BoFieldsType.ft_Float, 254);
                cols.Add("MinOrdrQty", BoFieldsType.ft_Float, 254);
                cols.Add("OrdrMulti", BoFieldsType.ft_Float, 254);
                cols.Add("EOQ", BoFieldsType.ft_Float, 254);
                cols.Add("U_UseMin", BoFieldsType.ft_Text, 254);
                cols.Add("NumInBuy", BoFieldsType.ft_Float, 254);
                cols.Add("MinLvl", BoFieldsType.ft_Float, 254);
                cols.Add("MaxLvl", BoFieldsType.ft_Float, 254);
                cols.Add("Sort", BoFieldsType.ft_AlphaNumeric, 254);
                cols = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Resets only the selection flag and the two document-number sources. Item, warehouse,
        /// quantity and date sources keep their values.
        /// </summary>
        private void ClearDataSource()
        {
            try
            {
                var dataSources = _form.DataSources.UserDataSources;
                dataSources.Item("U_Select").ValueEx = "";
                dataSources.Item("U_PO").ValueEx = "0";
                dataSources.Item("U_PrdOrd").ValueEx = "0";
                dataSources = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Adds two single-selection choose-from-lists to the form, reusing one creation-params
        /// object for both. Each list gets one condition: for "CFLOCRD", CardType equals "S"; for
        /// "CFLOITM", TreeType is not equal to "N".
        /// </summary>
        private void AddChooseFromList()
        {
            SAPbouiCOM.ChooseFromListCollection cfl_col = null;
            SAPbouiCOM.ChooseFromListCreationParams cfl_parm = null;
            SAPbouiCOM.ChooseFromList cfl = null;
            SAPbouiCOM.Conditions conds = null;
            SAPbouiCOM.Condition cond = null;
            object releaseObj;

            try
            {
                cfl_col = _form.ChooseFromLists;

                cfl_parm = (ChooseFromListCreationParams)(_sboApplication.CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams));
                cfl_parm.MultiSelection = false;
                cfl_parm.ObjectType = "2";
                cfl_parm.UniqueID = "CFLOCRD";

                // Adding the list to the collection uses the current values of cfl_parm. That is
                // why the same params object can be changed and added again for the second list.
                cfl = cfl_col.Add(cfl_parm);
                conds = cfl.GetConditions();
                cond = conds.Add();
                cond.Alias = "CardType";
                cond.Operation = SAPbouiCOM.BoConditionOperation.co_EQUAL;
                cond.CondVal = "S";
                cfl.SetConditions(conds);
                // The condition objects are released as soon as SetConditions has applied them to
                // the list.
                releaseObj = cond;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = conds;
                _calsaZo.ReleaseComObject(ref releaseObj, false);

                // Same params object with a new object type and UniqueID. UniqueIDs must differ,
                // or the second Add would clash with the first.
                cfl_parm.MultiSelection = false;
                cfl_parm.ObjectType = "4";
                cfl_parm.UniqueID = "CFLOITM";

                cfl = cfl_col.Add(cfl_parm);
                conds = cfl.GetConditions();
                cond = conds.Add();
                cond.Alias = "TreeType";
                cond.Operation = SAPbouiCOM.BoConditionOperation.co_NOT_EQUAL;
                cond.CondVal = "N";
                cfl.SetConditions(conds);
                releaseObj = cond;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = conds;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Releases the references still held after the second list was set up, along with
                // the collection and the params object.
                releaseObj = cond;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = conds;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = cfl;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = cfl_col;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = cfl_parm;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
            }
        }

        /// <summary>
        /// Wrapper that currently fills only the header warehouse combo, with its own exception
        /// handling.
        /// </summary>
        private void FillCombo()
        {
            try
            {
                FillComboWhse();
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Fills the header "cmbWhse" combo from every row of OWHS. A blank value captioned "Use
        /// BOM" is placed ahead of the warehouse codes. Calling it twice on the same form would try
        /// to add the same values again.
        /// </summary>
        private void FillComboWhse()
        {
            SAPbouiCOM.ComboBox oCombo = null;
            SAPbobsCOM.Recordset oRecordSet = null;
            object releaseObj;

            try
            {
                oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                oCombo = (ComboBox)_form.Items.Item("cmbWhse").Specific;
                string query = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock)";

                oRecordSet.DoQuery(query);

                // Added first so that index 0 is the blank entry. With it, no specific warehouse
                // is chosen by default.
                oCombo.ValidValues.Add("", "Use BOM");

                while (!(oRecordSet.EoF))
                {
                    oCombo.ValidValues.Add(oRecordSet.Fields.Item("WhsCode").Value.ToString(), oRecordSet.Fields.Item("WhsName").Value.ToString());
                    oRecordSet.MoveNext();
                }

                // Selects by index, so the default is the blank "Use BOM" entry whatever
                // warehouses the query returns.
                oCombo.Select(0, BoSearchKey.psk_Index);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oCombo;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = oRecordSet;
                _calsaZo.ReleaseComObject(ref releaseObj, true);
            }
        }

        /// <summary>
        /// Runs the setup steps in a fixed order. CreateForm must come first, because every later
        /// step reads _form or its items. Settings and user ID are loaded after the combos are
        /// filled. Any exception sets an error status and is reported, and the remaining steps are
        /// skipped, which may leave the form partly set up.
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams oCP = default(FormCreationParams);
            object releaseObj;

            try
            {
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", BoStatusBarMessageType.smt_Warning);
                CreateForm();
                FillCombo();
                FillMatrixCombo();
                GetParameters();
                // Looks up the numeric ID for the logged-in company user name and stores it in
                // _currentUserID.
                _currentUserID = _calsaZo.GetUserID(_sboCompany.UserName);

                //hide items
                _form.EnableMenu("1282", false);
                _form.EnableMenu("1281", false);
                _form.EnableMenu("4870", false);
                _form.EnableMenu("1299", false);
                _form.EnableMenu("1292", false);
                _form.EnableMenu("772", false);

                //create the popup menu
                _rtClickMenu = (SAPbouiCOM.MenuCreationParams)(_sboApplication.CreateObject(BoCreatableObjectType.cot_MenuCreationParams));

                // Record navigation is disabled before the form is made visible.
                _calsaZo.DisableRecordNavigationMenu(_form);
                _form.Visible = true;
                _form.Update();

                // The item code field gets focus, so the user can start typing there as soon as
                // the form appears.
                _form.ActiveItem = "txtItemCd";
                _calsaZo.UpdateStatus("Form Loaded Successfully", BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oCP;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
            }
        }

        /// <summary>
        /// Adds one matrix row so that row 1's cells exist. The combo fillers below fetch the combo
        /// through Cells.Item(1).Specific, and that call needs the row to be there.
        /// </summary>
        private void FillMatrixCombo()
        {
            SAPbouiCOM.Matrix oMatrix = null;
            object releaseObj;
            try
            {
                oMatrix = (Matrix)_form.Items.Item("mtxOrdRec").Specific;
                oMatrix.AddRow(1, -1);
                FillMatrixComboSupType(ref oMatrix);
                FillMatrixComboWhse(ref oMatrix);
                FillMatrixComboSrcWhse(ref oMatrix);
                FillMatrixInvntItem(ref oMatrix);
                FillMatrixSource(ref oMatrix);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oMatrix;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
            }
        }

        /// <summary>
        /// Supply type codes for the matrix: PO, PQT, PRD, POREQ, TOR and PHTM, each with a
        /// readable caption.
        /// </summary>
        private void FillMatrixComboSupType(ref SAPbouiCOM.Matrix matrix)
        {
            SAPbouiCOM.ComboBox oCombo = null;
            object releaseObj;
            try
            {
                oCombo = (ComboBox)matrix.Columns.Item("clSupType").Cells.Item(1).Specific;

                oCombo.ValidValues.Add("PO", "Purchase Order");
                oCombo.ValidValues.Add("PQT", "Purchase Quotation");
                oCombo.ValidValues.Add("PRD", "Production Order");
                oCombo.ValidValues.Add("POREQ", "PO Request");
                oCombo.ValidValues.Add("TOR", "Transfer Order Request");
                oCombo.ValidValues.Add("PHTM", "Phantom Item");

            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oCombo;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
            }
        }

        /// <summary>
        /// Fills the matrix warehouse column combo from OWHS. Unlike the header combo, it has no
        /// blank "Use BOM" entry, so a row's warehouse is always a real warehouse code.
        /// </summary>
        private void FillMatrixComboWhse(ref SAPbouiCOM.Matrix matrix)
        {
            SAPbouiCOM.ComboBox oCombo = null;
            SAPbobsCOM.Recordset oRecordSet = null;
            object releaseObj;

            try
            {
                oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                oCombo = (ComboBox)matrix.Columns.Item("clWhse").Cells.Item(1).Specific;
                string query = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock)";

                oRecordSet.DoQuery(query);

                while (!(oRecordSet.EoF))
                {
                    oCombo.ValidValues.Add(oRecordSet.Fields.Item("WhsCode").Value.ToString(), oRecordSet.Fields.Item("WhsName").Value.ToString());
                    oRecordSet.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oCombo;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = oRecordSet;
                _calsaZo.ReleaseComObject(ref releaseObj, true);
            }
        }

        /// <summary>
        /// Same query and loading loop as FillMatrixComboWhse, but it targets the source-warehouse
        /// column "clSrcWhs".
        /// </summary>
        private void FillMatrixComboSrcWhse(ref SAPbouiCOM.Matrix matrix)
        {
            SAPbouiCOM.ComboBox oCombo = null;
            SAPbobsCOM.Recordset oRecordSet = null;
            object releaseObj;

            try
            {
                oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                oCombo = (ComboBox)matrix.Columns.Item("clSrcWhs").Cells.Item(1).Specific;
                string query = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock)";

                oRecordSet.DoQuery(query);

                while (!(oRecordSet.EoF))
                {
                    oCombo.ValidValues.Add(oRecordSet.Fields.Item("WhsCode").Value.ToString(), oRecordSet.Fields.Item("WhsName").Value.ToString());
                    oRecordSet.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oCombo;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
                releaseObj = oRecordSet;
                _calsaZo.ReleaseComObject(ref releaseObj, true);
            }
        }

        /// <summary>
        /// Yes/No values for the inventory-item column, stored as "Y" and "N".
        /// </summary>
        private void FillMatrixInvntItem(ref SAPbouiCOM.Matrix matrix)
        {
            SAPbouiCOM.ComboBox oCombo = null;
            object releaseObj;

            try
            {
                oCombo = (ComboBox)matrix.Columns.Item("clInvntItm").Cells.Item(1).Specific;

                oCombo.ValidValues.Add("Y", "Yes");
                oCombo.ValidValues.Add("N", "No");
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oCombo;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
            }
        }

        /// <summary>
        /// Make/Buy values for the source column, stored as "M" and "B".
        /// </summary>
        private void FillMatrixSource(ref SAPbouiCOM.Matrix matrix)
        {
            SAPbouiCOM.ComboBox oCombo = null;
            object releaseObj;

            try
            {
                oCombo = (ComboBox)matrix.Columns.Item("clSource").Cells.Item(1).Specific;

                oCombo.ValidValues.Add("M", "Make");
                oCombo.ValidValues.Add("B", "Buy");
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oCombo;
                _calsaZo.ReleaseComObject(ref releaseObj, false);
            }
        }

        private void GetParameters()
        {
            SAPbobsCOM.Recordset oRecordSet = null;
            object releaseObj;

            try
            {
                oRecordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                string strSql = "SELECT TOP 1 isnull(U_CmbPoQtyForDisc,'N') as U_CmbPoQtyForDisc, isnull(U_PlanByWhs,'N') as U_PlanByWhs FROM dbo.[@LBSIPEGP] with (nolock) ";

                oRecordSet.DoQuery(strSql);

                if (!(oRecordSet.EoF))
                {
                    // Only the exact string "Y" enables discounts; values such as "y" or "Yes"
                    // leave it false.
                    if (oRecordSet.Fields.Item("U_CmbPoQtyForDisc").Value.ToString() == "Y")
                        _poCalcDiscounts = true;
                    else
                    {
                        _poCalcDiscounts = false;
                    }

                    // Stored as returned, with no check. Code that reads _planByWhs must compare
                    // against the exact stored text.
                    _planByWhs = oRecordSet.Fields.Item("U_PlanByWhs").Value.ToString();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                releaseObj = oRecordSet;
                // The recordset is released with true, as in the other methods that run queries;
                // the combo and matrix releases pass false.
                _calsaZo.ReleaseComObject(ref releaseObj, true);
            }
        }
    }
}
