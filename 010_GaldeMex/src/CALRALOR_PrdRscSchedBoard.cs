/*
 * Builds and runs a SAP Business One form that lists production-order resource lines, filtered by
 * header controls, and lets the user edit each line's schedule start, schedule end, sequence and
 * schedule status. The constructor creates the form in code, fills the filter combos, sets
 * defaults and loads the matrix from a SQL query run into the Schedule DataTable. Validate events
 * on the four editable columns compare each edited cell with the loaded DataTable value and record
 * changed lines in _changedRows under a "DocEntry-LineNum" key. Pressing OK in update mode writes
 * those lines back through the DI API ProductionOrders object and reloads the matrix. A right
 * click on a matrix row stores that row in _rowSelected, which the context-menu handler then reads
 * to build its lookup.
 */
using System;
using System.Collections;
using System.Globalization;

namespace GaldeMex
{
    public partial class CALRALOR_PrdRscSchedBoard
    {
        // Private form object
        private SAPbouiCOM.Form _form;

        // Declarations
        private const string _FORM_XML = "CALRALOR_PrdResSchedBoardForm.xml";
        /// <summary>
        /// Passed as FormType and to GetNewFormUid when the form is created, so every instance of
        /// this board shares this form type while its UniqueID comes from GetNewFormUid.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_PRDResSchedBoard";
        private const string _MENU_ID = "CALRALOR_AMMP_PRDRSCHBRD";
        /// <summary>
        /// These three captions are used in two places: RightClickEvent passes them to
        /// AddRightClickMenu and RemoveRightClickMenu, and MenuEvent compares each incoming menu
        /// UID with the form's UniqueID followed by one of them. Both uses must keep the same text,
        /// or a menu entry will no longer reach its case.
        /// </summary>
        private const string _RTMENU_COMP_AVAIL = "Component Avail";
        private const string _RTMENU_COMP_AVAIL_DET = "Component Avail Detail";
        private const string _RTMENU_LIST_CAP = "List Capacity";
        /// <summary>
        /// Shared helper for status messages, exception reporting, combo loading, right-click menus
        /// and COM release; every catch block in this class reports through its HandleException.
        /// </summary>
        private CalsaZo.CalsaZo _calsaZo;
        /// <summary>
        /// DI API connection: it supplies the Recordsets for the combo queries and the
        /// stored-procedure call, and the ProductionOrders object used when saving.
        /// </summary>
        private SAPbobsCOM.Company _sboCompany;
        /// <summary>
        /// UI API application: it creates the form, the form and menu creation parameters, and
        /// shows the lose-changes message box.
        /// </summary>
        private SAPbouiCOM.Application _sboApplication;
        /// <summary>
        /// Created once in InitializeForm and then passed by reference to each AddRightClickMenu
        /// call in RightClickEvent.
        /// </summary>
        private SAPbouiCOM.MenuCreationParams _rtClickMenu;
        /// <summary>
        /// Matrix row number (1-based) set by RightClickEvent only after a right click on an
        /// existing row; MenuEvent reads it later to pick the production order, resource and
        /// warehouse cells, so it always refers to the last row right-clicked.
        /// </summary>
        private int _rowSelected;
        /// <summary>
        /// Set once a close is confirmed in ItemEvent; HandleValidateEvent then skips change
        /// tracking, so validate events that arrive while the form is closing add nothing to
        /// _changedRows.
        /// </summary>
        private bool _closing;

        // ChangedRows Sorted List (DocEntry/Row#/Changed Row Object)
        private SortedList _changedRows;

        /// <summary>
        /// Form Unique Identifier
        /// </summary>
        /// <returns>String Value</returns>
        public static string FormType
        {
            get { return _FORM_TYPE; }
        }

        /// <summary>
        /// Menu ID used to get to this form.  Used for Navigation 
        /// Back to parent form OnClick of Form Title.
        /// </summary>
        /// <returns>String Value</returns>
        public static string MenuId
        {
            get { return _MENU_ID; }
        }

        /// <summary>
        /// Class Constructor
        /// </summary>
        /// <param name="calsaZo">
        /// An CalsaZo object
        /// </param>
        /// <param name="sboCompany">
        /// The <see cref="SAPbobsCOM.Company"/> object that represents the currently
        /// connected company.  This object is passed out to each child class.
        /// </param>
        /// <param name="sboApplication">
        /// The <see cref="SAPbouiCOM.Application"/> object that represents the
        /// current SAP Application.
        /// </param>
        public CALRALOR_PrdRscSchedBoard(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication)
        {
            // The three references must be stored before InitializeForm runs, since form creation,
            // combo filling, status messages and the queries all go through them.
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;
            _closing = false;
            _changedRows = new SortedList();

            AddEventHandlers();
            InitializeForm();
        }

        /// <summary>
        /// Release a COM object through the common library
        /// </summary>
        /// <param name="comObject">The object to release</param>
        /// <param name="finalRelease">Passed on to the common library</param>
        private void ReleaseComObject(object comObject, bool finalRelease = false)
        {
            // Every COM wrapper obtained in this class is handed here; Recordset objects are
            // released with finalRelease true, all other objects with the default false.
            _calsaZo.ReleaseComObject(ref comObject, finalRelease);
        }

        /// <summary>
        /// Add UserDataSources and DataTables
        /// </summary>
        private void AddDataSource()
        {
            // Called by CreateForm before any control is added, because AddEditText, AddComboBox,
            // AddHiddenEditText and the editable matrix columns bind to these user data source
            // names.
            try
            {
                // Add Variables to the UserDataSources
                var userDataSource = _form.DataSources.UserDataSources;
                // The filter sources U_SchSt through U_EntBy back the header controls.
                // BuildSelectionWhere reads their ValueEx text to build the WHERE clause; an empty
                // date adds no bound and "ALL" in a combo source adds no condition.
                userDataSource.Add("U_SchSt", SAPbouiCOM.BoDataType.dt_DATE, 254);
                userDataSource.Add("U_SchEnd", SAPbouiCOM.BoDataType.dt_DATE, 254);
                userDataSource.Add("U_PrdOSt", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_SchedSt", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_ItemGrp", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_SortBy", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_Res", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_ResSts", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_ResGrp", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_SoNum", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_PrdNum", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_Whse", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                userDataSource.Add("U_EntBy", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                // Changed Rows
                userDataSource.Add("U_cSchSt", SAPbouiCOM.BoDataType.dt_DATE, 254);
                // The U_c sources give the four editable matrix columns and clRes a binding at the
                // moment CreateForm adds them; LoadMatrix later rebinds those same columns to the
                // Schedule DataTable.
                userDataSource.Add("U_cSchEnd", SAPbouiCOM.BoDataType.dt_DATE, 254);
                userDataSource.Add("U_cRes", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);
                // A long-number source, matching the whole-number sequence that
                // SyncMatrixNumericType reads from the Seq column with int.Parse.
                userDataSource.Add("U_cSeq", SAPbouiCOM.BoDataType.dt_LONG_NUMBER, 254);
                userDataSource.Add("U_cSchStat", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 254);

                // Add a DataTable
                _form.DataSources.DataTables.Add("Schedule");

                // Add columns to the DataTable
                var scheduleDataTable = _form.DataSources.DataTables.Item("Schedule").Columns;
                // The Schedule DataTable holds the query result; LoadMatrix binds matrix columns
                // to it by column name, and the Sync methods read it back by row index to detect
                // edits.
                scheduleDataTable.Add("RowNum", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                scheduleDataTable.Add("DocEntry", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                scheduleDataTable.Add("VisResCode", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("DocNum", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
                scheduleDataTable.Add("ItemCode", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("ItemName", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("ItmsGrpNam", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("U_LBSISStart", SAPbouiCOM.BoFieldsType.ft_Date, 254);
                scheduleDataTable.Add("DueDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
                scheduleDataTable.Add("U_CALRALORSched", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("Type", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("PlannedQty", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                scheduleDataTable.Add("CmpltQty", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                scheduleDataTable.Add("RjctQty", SAPbouiCOM.BoFieldsType.ft_Float, 254);
                scheduleDataTable.Add("Status", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("Warehouse", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("CardCode", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("PostDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
                scheduleDataTable.Add("U_LBSIRCS", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("OriginNum", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("SO_DocEntry", SAPbouiCOM.BoFieldsType.ft_AlphaNumeric, 254);
                scheduleDataTable.Add("SO_DueDate", SAPbouiCOM.BoFieldsType.ft_Date, 254);
                // LineNum forms the second half of each change key and is used again when saving
                // to find the production order line.
                scheduleDataTable.Add("LineNum", SAPbouiCOM.BoFieldsType.ft_Integer, 254);
            }
            catch (Exception ex)
            {
                // Errors are reported with the class and method name, for example
                // "CALRALOR_PrdRscSchedBoard.AddDataSource", and the method then returns normally,
                // so later steps still run with whatever was added before the failure.
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Clear User Data
        /// </summary>
        private void ClearDataSource()
        {
            // Resets nine filter sources to empty text, while U_Whse, U_EntBy and the U_c sources
            // keep their values. An empty combo source is not "ALL", so BuildSelectionWhere would
            // add a condition comparing the field with an empty literal.
            try
            {
                var userDataSource = _form.DataSources.UserDataSources;
                userDataSource.Item("U_SchSt").ValueEx = "";
                userDataSource.Item("U_SchEnd").ValueEx = "";
                userDataSource.Item("U_PrdOSt").ValueEx = "";
                userDataSource.Item("U_SchedSt").ValueEx = "";
                userDataSource.Item("U_ItemGrp").ValueEx = "";
                userDataSource.Item("U_Res").ValueEx = "";
                userDataSource.Item("U_ResGrp").ValueEx = "";
                userDataSource.Item("U_ResSts").ValueEx = "";
                userDataSource.Item("U_SortBy").ValueEx = "";
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// This Sub-Procedure is used to initialize the form.
        /// </summary>
        private void InitializeForm()
        {
            SAPbouiCOM.FormCreationParams creationPackage = null;
            try
            {
                // The status bar is set before the work starts and to success or failure at the
                // end, so the user sees progress while the combos query the database.
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                // Create the form
                CreateForm();

                // Set the Fixed Column Count
                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).CommonSetting.FixedColumnsCount = 5;

                // Fill Combos
                FillCombo();
                // FillCombo and FillMatrixCombo run after CreateForm, which gives _form its
                // controls, and before SetInitialValues, so the defaults set there are already
                // among each combo's valid values. The fixed-column count just above keeps the
                // first five columns, clHash through clItemCd with clDocEntry hidden, in place
                // while the matrix scrolls sideways.
                FillMatrixCombo();

                // Set Initial Values
                SetInitialValues();

                // Disable Move to First,Previous, and to add new record
                _form.EnableMenu("1282", false);
                _form.EnableMenu("1281", false);

                // Create Right Click Menu
                _rtClickMenu = (SAPbouiCOM.MenuCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_MenuCreationParams);

                // Manually Disable Record Navigation
                _calsaZo.DisableRecordNavigationMenu(_form);

                // LoadMatrix runs before the form is shown, so the first display already holds
                // rows matching the defaults from SetInitialValues, for example released
                // production orders only because U_PrdOSt starts as "R".
                LoadMatrix();

                // The form is made visible only after it is built, filled and loaded.
                _form.Visible = true;
                _form.Update();

                _calsaZo.UpdateStatus("Form Loaded Successfully", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                // On failure the form may be only partly built; the status bar shows the failure
                // and HandleException reports the cause.
                _calsaZo.UpdateStatus("Form Load Failed", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(creationPackage);
            }
        }

        /// <summary>
        /// This Sub-Procedure is used to populate the ComboBox Controls
        /// </summary>
        private void FillCombo()
        {
            // Each combo gets "ALL" first, which BuildSelectionWhere treats as no filter, then
            // value and description pairs. DisplayDesc, set in AddComboBox, makes the description
            // show while the value is what the bound data source stores.
            SAPbouiCOM.ComboBox comboBox = null;
            SAPbobsCOM.Recordset recordSet = null;

            try
            {
                // Warehouse and Entered By are filled by their own public methods, each with its
                // own Recordset and its own release.
                FillComboWarehouse();

                FillEnteredBy();

                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPrdOSt").Specific;
                // The letters P, R, L and C are compared directly with T0.Status in
                // BuildSelectionWhere and are the same codes that LoadMatrix's select list turns
                // into the words Planned, Released, Closed and Cancelled.
                comboBox.ValidValues.Add("ALL", "ALL");
                comboBox.ValidValues.Add("P", "Planned");
                comboBox.ValidValues.Add("R", "Released");
                comboBox.ValidValues.Add("L", "Closed");
                comboBox.ValidValues.Add("C", "Cancelled");
                // Each combo wrapper is released once its values are added, before the variable is
                // reused for the next combo.
                ReleaseComObject(comboBox);

                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSchedSt").Specific;
                comboBox.ValidValues.Add("ALL", "ALL");
                // LoadCombo is given the header table OWOR and field CALRALORSched; whatever
                // values it adds are compared with T0.U_CALRALORSched in BuildSelectionWhere.
                _calsaZo.LoadCombo(comboBox, "OWOR", "CALRALORSched");
                ReleaseComObject(comboBox);

                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSortBy").Specific;
                // These nine values are exactly the cases of the switch in LoadMatrix that picks
                // the ROW_NUMBER ordering; a new sort option needs both an entry here and a case
                // there.
                comboBox.ValidValues.Add("ProdOrder", "Production Order");
                comboBox.ValidValues.Add("Start", "Sched Start Date");
                comboBox.ValidValues.Add("End", "Due Date");
                comboBox.ValidValues.Add("Item", "Item");
                comboBox.ValidValues.Add("ItemGrp", "Item Group");
                comboBox.ValidValues.Add("SalesOrder", "Sales Order");
                comboBox.ValidValues.Add("Resource/Seq", "Resource/Sequence");
                comboBox.ValidValues.Add("Resource/Oper#", "Resource/Oper#");
                comboBox.ValidValues.Add("Resource/OpCode", "Resource/OpCode");
                ReleaseComObject(comboBox);

                // Get the Connection
                recordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                // One Recordset serves the three lookups below; each DoQuery replaces the previous
                // result and each loop reads until EoF. The stored value here is the item group
                // code, which BuildSelectionWhere compares with T1.ItmsGrpCod, while the group
                // name is what the user sees.
                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbItemGrp").Specific;
                comboBox.ValidValues.Add("ALL", "ALL");
                string sqlSelect = "SELECT ItmsGrpCod, ItmsGrpNam FROM dbo.OITB with (nolock) ORDER BY ItmsGrpNam";
                recordSet.DoQuery(sqlSelect);
                while (recordSet.EoF == false)
                {
                    comboBox.ValidValues.Add(recordSet.Fields.Item("ItmsGrpCod").Value.ToString(), recordSet.Fields.Item("ItmsGrpNam").Value.ToString());
                    recordSet.MoveNext();
                }
                ReleaseComObject(comboBox);

                // Resource values are VisResCode, compared with T5.VisResCode; if ORSC returns no
                // rows the combo holds only "ALL".
                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbRes").Specific;
                comboBox.ValidValues.Add("ALL", "ALL");
                sqlSelect = "SELECT VisResCode, ResName FROM dbo.ORSC with (nolock) ORDER BY ResName";
                recordSet.DoQuery(sqlSelect);
                while (recordSet.EoF == false)
                {
                    comboBox.ValidValues.Add(recordSet.Fields.Item("VisResCode").Value.ToString(), recordSet.Fields.Item("ResName").Value.ToString());
                    recordSet.MoveNext();
                }
                ReleaseComObject(comboBox);

                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbResSts").Specific;
                comboBox.ValidValues.Add("ALL", "ALL");
                // Resource Status uses the line table WOR1, so its choice filters the line field
                // T4.U_CALRALORSched, not the header field used by cmbSchedSt.
                _calsaZo.LoadCombo(comboBox, "WOR1", "CALRALORSched");
                ReleaseComObject(comboBox);

                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbResGrp").Specific;
                comboBox.ValidValues.Add("ALL", "ALL");
                // Resource groups store the name as both value and description, so the filter
                // compares T6.ResGrpNam by name rather than by code.
                sqlSelect = "SELECT ResGrpNam FROM dbo.ORSB with (nolock) ORDER BY ResGrpNam";
                recordSet.DoQuery(sqlSelect);
                while (recordSet.EoF == false)
                {
                    comboBox.ValidValues.Add(recordSet.Fields.Item("ResGrpNam").Value.ToString(), recordSet.Fields.Item("ResGrpNam").Value.ToString());
                    recordSet.MoveNext();
                }
                ReleaseComObject(comboBox);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // On an exception partway through, this releases the combo then in hand; the
                // Recordset is released with finalRelease true.
                ReleaseComObject(comboBox);
                ReleaseComObject(recordSet, true);
            }
        }

        /// <summary>
        /// This Sub-Procedure will fill the matrix based combobox
        /// </summary>
        private void FillMatrixCombo()
        {
            SAPbouiCOM.ComboBox comboBox = null;
            SAPbouiCOM.Matrix matrix = null;

            try
            {
                matrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific;
                // A matrix combo cell exists only when the matrix has a row, so one row is added
                // first to reach cell 1 of clSchStat; LoadMatrix's Clear removes that row before
                // the real rows load.
                matrix.AddRow(1, -1);
                comboBox = (SAPbouiCOM.ComboBox)matrix.Columns.Item("clSchStat").Cells.Item(1).Specific;
                // Uses the same WOR1 field as cmbResSts, so the statuses a user can pick in a row
                // are those the line filter works with, and the chosen value is what
                // SyncMatrixStringType compares with the loaded U_CALRALORSched.
                _calsaZo.LoadCombo(comboBox, "WOR1", "CALRALORSched");
                ReleaseComObject(comboBox);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(comboBox);
                ReleaseComObject(matrix);
            }
        }

        /// <summary>
        /// This Sub-Procedure is used to populate the Entered By combobox
        /// </summary>
        public void FillEnteredBy()
        {
            SAPbouiCOM.ComboBox comboBox = null;
            SAPbobsCOM.Recordset recordSet = null;

            try
            {
                // Get the Connection
                recordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbEntBy").Specific;
                comboBox.ValidValues.Add("ALL", "ALL");
                // USERID is stored and USER_CODE shown; BuildSelectionWhere compares the stored id
                // with T0.UserSign, so the filter matches orders by the internal id of the user
                // who entered them.
                string sqlSelect = "SELECT USERID, USER_CODE FROM dbo.OUSR WITH (NOLOCK) ORDER BY USER_CODE";
                recordSet.DoQuery(sqlSelect);
                while (recordSet.EoF == false)
                {
                    comboBox.ValidValues.Add(recordSet.Fields.Item("USERID").Value.ToString(), recordSet.Fields.Item("USER_CODE").Value.ToString());
                    recordSet.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(comboBox);
                ReleaseComObject(recordSet, true);
            }
        }

        /// <summary>
        /// Fill Warehouse
        /// </summary>
        public void FillComboWarehouse()
        {
            SAPbouiCOM.ComboBox comboBox = null;
            SAPbobsCOM.Recordset recordSet = null;

            try
            {
                // Get the Connection
                recordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                comboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbWhse").Specific;
                comboBox.ValidValues.Add("ALL", "ALL");
                // The warehouse code is stored and compared with T0.Warehouse, and the name is
                // shown; SetInitialValues may select the user's default warehouse code here.
                string sqlSelect = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock) ORDER BY WhsName";
                recordSet.DoQuery(sqlSelect);
                while (recordSet.EoF == false)
                {
                    comboBox.ValidValues.Add(recordSet.Fields.Item("WhsCode").Value.ToString(), recordSet.Fields.Item("WhsName").Value.ToString());
                    recordSet.MoveNext();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(comboBox);
                ReleaseComObject(recordSet, true);
            }
        }

        /// <summary>
        /// This Sub-Procedure is used to set the Initial Values for the form
        /// </summary>
        private void SetInitialValues()
        {
            try
            {
                // Get the Default Warehouse
                if (string.IsNullOrEmpty(GaldeMex.DefaultUserWhs))
                    GaldeMex.DefaultUserWhs = _calsaZo.GetUserDftWhs();

                SAPbouiCOM.UserDataSources userDS;
                userDS = _form.DataSources.UserDataSources;

                // Defaults are released production orders, "ALL" in every other combo and
                // Resource/Seq ordering; the date sources are not set, so no date bounds apply at
                // first.
                userDS.Item("U_PrdOSt").ValueEx = "R";
                userDS.Item("U_SchedSt").ValueEx = "ALL";
                userDS.Item("U_ItemGrp").ValueEx = "ALL";
                userDS.Item("U_Res").ValueEx = "ALL";
                userDS.Item("U_SortBy").ValueEx = "Resource/Seq";
                // GaldeMex.DefaultUserWhs is a static value fetched through GetUserDftWhs only
                // when it is null or empty, so later forms reuse it; when it is still null, empty
                // or whitespace, the warehouse filter falls back to "ALL".
                if (GaldeMex.DefaultUserWhs == null || GaldeMex.DefaultUserWhs.Trim() == "")
                    userDS.Item("U_Whse").ValueEx = "ALL";
                else
                {
                    userDS.Item("U_Whse").ValueEx = GaldeMex.DefaultUserWhs;
                }
                userDS.Item("U_EntBy").ValueEx = "ALL";
                userDS.Item("U_ResSts").ValueEx = "ALL";
                userDS.Item("U_ResGrp").ValueEx = "ALL";
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        #region Form Creation

        /// <summary>
        /// Create the form and all of its controls
        /// </summary>
        private void CreateForm()
        {
            SAPbouiCOM.FormCreationParams creationPackage = null;
            SAPbouiCOM.Item item = null;
            SAPbouiCOM.Matrix matrix = null;
            SAPbouiCOM.Columns columns = null;
            SAPbouiCOM.Column column = null;
            SAPbouiCOM.LinkedButton linkedButton = null;

            try
            {
                // The form is built entirely from these parameters and the Add calls below, with a
                // fixed border and the form type shared by all instances.
                creationPackage = (SAPbouiCOM.FormCreationParams)_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams);
                creationPackage.BorderStyle = SAPbouiCOM.BoFormBorderStyle.fbs_Fixed;
                // The UniqueID from GetNewFormUid is what ItemEvent and RightClickEvent compare
                // with incoming form UIDs and what MenuEvent prefixes to its menu captions, so
                // events are routed to this instance only.
                creationPackage.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                creationPackage.FormType = _FORM_TYPE;
                // Forms.AddEx creates and returns the form; every later step of construction works
                // on this _form.
                _form = _sboApplication.Forms.AddEx(creationPackage);
                _form.Title = "AMMP Production Resource Schedule Board";
                // The fixed 1000 by 515 size fits the 975-wide matrix at left 10 and the button
                // row at top 455.
                _form.Width = 1000;
                _form.Height = 515;
                // AutoManaged false leaves item enabling by mode to this code. The form starts in
                // OK mode, which HandleItemPressedEvent reads to make button "1" close the form
                // until a matrix edit moves it to update mode.
                _form.AutoManaged = false;
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

                // Data sources are added before any control because the controls below bind to
                // them by name.
                AddDataSource();

                // Selection Criteria
                AddStaticText("lblSchSt", 10, 10, 105, null, "Sched Start Through");
                // Layout is three label and control columns at left 10, 205 and 415, with rows 15
                // pixels apart from top 10; each control links to its label through LinkTo, and
                // each later label links to an item placed before it.
                AddEditText("txtSchSt", 115, 10, 80, "lblSchSt", "U_SchSt");
                AddStaticText("lblSchEnd", 10, 25, 105, "lblSchSt", "Sched End Through");
                AddEditText("txtSchEnd", 115, 25, 80, "lblSchEnd", "U_SchEnd");
                AddStaticText("lblEntBy", 10, 40, 105, "lblSchSt", "Entered By");
                AddComboBox("cmbEntBy", 115, 40, 80, "lblEntBy", "U_EntBy");
                AddStaticText("lblPrdOSt", 205, 10, 100, "txtSchSt", "Prod Order Status");
                AddComboBox("cmbPrdOSt", 305, 10, 100, "lblPrdOSt", "U_PrdOSt");
                AddStaticText("lblSchedSt", 205, 25, 100, "txtSchEnd", "Sched Status");
                AddComboBox("cmbSchedSt", 305, 25, 100, "lblSchedSt", "U_SchedSt");
                AddStaticText("lblItemGrp", 205, 40, 100, "lblSchedSt", "Item Group");
                AddComboBox("cmbItemGrp", 305, 40, 100, "lblItemGrp", "U_ItemGrp");
                AddStaticText("lblRes", 205, 55, 100, "lblItemGrp", "Resource");
                AddComboBox("cmbRes", 305, 55, 100, "lblRes", "U_Res");
                AddStaticText("lblSortBy", 415, 10, 60, "cmbPrdOSt", "Sort By");
                AddComboBox("cmbSortBy", 475, 10, 130, "lblSortBy", "U_SortBy");
                AddStaticText("lblWhse", 415, 25, 60, "lblSortBy", "Warehouse");
                AddComboBox("cmbWhse", 475, 25, 130, "lblWhse", "U_Whse");
                AddStaticText("lblResSts", 415, 40, 90, "lblWhse", "Resource Status");
                AddComboBox("cmbResSts", 505, 40, 100, "lblResSts", "U_ResSts");
                AddStaticText("lblResGrp", 415, 55, 90, "lblResSts", "Resource Group");
                AddComboBox("cmbResGrp", 505, 55, 100, "lblResGrp", "U_ResGrp");

                // Schedule Matrix
                item = _form.Items.Add("mtxSched", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
                // The matrix fills the space between the filter rows and the buttons: top 80 plus
                // height 365 ends at 445, just above the button row at 455.
                item.Left = 10;
                item.Height = 365;
                item.Top = 80;
                item.Width = 975;
                // Editing the matrix switches the form to update mode.
                item.AffectsFormMode = true;
                matrix = (SAPbouiCOM.Matrix)item.Specific;
                matrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;
                columns = matrix.Columns;

                // clHash shows RowNum, the position from ROW_NUMBER in the chosen sort; inserting
                // a column before clItemCd would change which columns the fixed count of 5 covers.
                column = AddMatrixColumn(columns, "clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT, "#", 20, false, false);
                ReleaseComObject(column);

                // clDocEntry is hidden but read by HandleValidateEvent for the change key and by
                // HandleMatrixLinkPressedEvent to open the production order, so it must stay bound
                // to DocEntry.
                column = AddMatrixColumn(columns, "clDocEntry", SAPbouiCOM.BoFormItemTypes.it_EDIT, "#", 50, false, false);
                column.Visible = false;
                ReleaseComObject(column);

                // lf_None gives this column no linked object of its own;
                // HandleMatrixLinkPressedEvent opens the order through the hidden lnkPrdNum using
                // DocEntry, because this cell shows DocNum.
                column = AddMatrixColumn(columns, "clPrdOrd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON, "Prod Ord", 100, false, true);
                linkedButton = (SAPbouiCOM.LinkedButton)column.ExtendedObject;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);

                // The resource, item and customer columns link to their objects directly from the
                // cell value, since those cells hold the key codes.
                column = AddMatrixColumn(columns, "clResMtr", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON, "Resource", 100, false, true);
                linkedButton = (SAPbouiCOM.LinkedButton)column.ExtendedObject;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Resources;
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clItemCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON, "Item", 100, false, true);
                linkedButton = (SAPbouiCOM.LinkedButton)column.ExtendedObject;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_Items;
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clItemNm", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Item Description", 100, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clOper", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Oper#", 100, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clOperCd", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Oper Code", 100, false, true);
                ReleaseComObject(column);

                // Only clSeq, clSchStat, clSchSt and clSchEnd are editable, and they are exactly
                // the four columns HandleValidateEvent tracks; making another column editable
                // needs a matching case there, in UpdateChangedRow and in UpdateProdOrder.
                column = AddMatrixColumn(columns, "clSeq", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Seq", 100, true, true);
                // SetBound to a U_c source gives the column a binding at creation; LoadMatrix
                // rebinds it to U_CALRALORSeq in the Schedule DataTable.
                column.DataBind.SetBound(true, "", "U_cSeq");
                ReleaseComObject(column);

                // A combo column, so SyncMatrixStringType and AddChangedRow read its Selected
                // value, which is null when nothing is chosen.
                column = AddMatrixColumn(columns, "clSchStat", SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX, "Sched Status", 100, true, true);
                column.DataBind.SetBound(true, "", "U_cSchStat");
                ReleaseComObject(column);

                // After loading, this shows U_LBSISStart; its text is parsed as yyyyMMdd by
                // SyncMatrixDateType and AddChangedRow.
                column = AddMatrixColumn(columns, "clSchSt", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Sched Start", 100, true, true);
                column.DataBind.SetBound(true, "", "U_cSchSt");
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clSchEnd", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Sched End", 100, true, true);
                column.DataBind.SetBound(true, "", "U_cSchEnd");
                ReleaseComObject(column);

                // The three quantity columns show PlannedQty from the order header and CompQty and
                // RejQty from the line fields U_LBSIQComp and U_LBSIQRej, so every line of an
                // order shows the order's full planned quantity.
                column = AddMatrixColumn(columns, "clPlanQty", SAPbouiCOM.BoFormItemTypes.it_EDIT, "OP Planned Qty", 100, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clCompQty", SAPbouiCOM.BoFormItemTypes.it_EDIT, "OP Completed Qty", 100, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clRejQty", SAPbouiCOM.BoFormItemTypes.it_EDIT, "OP Reject Qty", 100, false, true);
                ReleaseComObject(column);

                // LoadMatrix binds this column to ResGrpNam, the resource group name from ORSB.
                column = AddMatrixColumn(columns, "clRes", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Resource Group", 100, false, true);
                column.DataBind.SetBound(true, "", "U_cRes");
                ReleaseComObject(column);

                // Width 0 makes AddMatrixColumn skip setting a width, so the column keeps its
                // default until AutoResizeColumns runs.
                column = AddMatrixColumn(columns, "clItemGrp", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Item Group", 0, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clStatus", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Status", 100, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clOrdDt", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Prd Order Date", 100, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON, "Customer", 100, false, true);
                linkedButton = (SAPbouiCOM.LinkedButton)column.ExtendedObject;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);

                // Shows the sales order number OriginNum; the link opens the order through hidden
                // lnkSoNum with the DocEntry from clOrigId, because the number shown is not the
                // document key.
                column = AddMatrixColumn(columns, "clOrigNum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON, "Sales Order", 100, false, true);
                linkedButton = (SAPbouiCOM.LinkedButton)column.ExtendedObject;
                linkedButton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);

                // A null caption leaves the default title; the column is hidden and holds
                // SO_DocEntry for the sales-order link.
                column = AddMatrixColumn(columns, "clOrigId", SAPbouiCOM.BoFormItemTypes.it_EDIT, null, 50, false, true);
                column.Visible = false;
                ReleaseComObject(column);

                // Shows SO_DueDate, the due date of the matching sales order, which is empty when
                // no sales order matches.
                column = AddMatrixColumn(columns, "clSoDue", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Due Date", 100, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clWhs", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Whs", 100, false, true);
                ReleaseComObject(column);

                column = AddMatrixColumn(columns, "clType", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Type", 100, false, true);
                ReleaseComObject(column);

                // Hidden clLineNum holds WOR1.LineNum; its text is the second half of every
                // _changedRows key and becomes ChangedRow.Line, so it must stay bound even though
                // it is not shown.
                column = AddMatrixColumn(columns, "clLineNum", SAPbouiCOM.BoFormItemTypes.it_EDIT, "Prod Line #", 100, false, true);
                column.Visible = false;
                ReleaseComObject(column);

                ReleaseComObject(columns);
                ReleaseComObject(matrix);
                ReleaseComObject(item);

                // Buttons
                AddButton("1", 10, 65, "Ok");
                // Button "1" is handled in HandleItemPressedEvent by form mode, and Cancel,
                // Refresh and GS by their uid. AddButton places every button at top 455, so only
                // left and width differ here: Global Scheduling spans 725 to 825.
                AddButton("Cancel", 80, 65, "Cancel");
                AddButton("Refresh", 655, 65, "Refresh");
                AddButton("GS", 725, 100, "Global Scheduling");

                // Hidden controls used to open linked documents
                AddHiddenEditText("txtSoNum", "U_SoNum");
                // lnkSoNum opens a sales order from txtSoNum and lnkPrdNum a production order from
                // txtPrdNum; HandleMatrixLinkPressedEvent fills the bound source, shows both
                // items, clicks the link and hides them again.
                AddHiddenLinkedButton("lnkSoNum", "txtSoNum", SAPbouiCOM.BoLinkedObject.lf_Order);
                AddHiddenEditText("txtPrdNum", "U_PrdNum");
                AddHiddenLinkedButton("lnkPrdNum", "txtPrdNum", SAPbouiCOM.BoLinkedObject.lf_ProductionOrder);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(linkedButton);
                ReleaseComObject(column);
                ReleaseComObject(columns);
                ReleaseComObject(matrix);
                ReleaseComObject(item);
                ReleaseComObject(creationPackage);
            }
        }

        /// <summary>
        /// Add a label to the form
        /// </summary>
        private void AddStaticText(string uid, int left, int top, int width, string linkTo, string caption)
        {
            SAPbouiCOM.Item item = null;
            SAPbouiCOM.StaticText staticText = null;
            try
            {
                // Labels are 14 high. LinkTo is set only when one is given, so the first label,
                // passed null, links to nothing. There is no catch here: an error such as a
                // duplicate uid passes to CreateForm's catch after finally releases the COM
                // objects.
                item = _form.Items.Add(uid, SAPbouiCOM.BoFormItemTypes.it_STATIC);
                item.Height = 14;
                item.Left = left;
                item.Width = width;
                item.Top = top;
                if (linkTo != null)
                    item.LinkTo = linkTo;
                staticText = (SAPbouiCOM.StaticText)item.Specific;
                staticText.Caption = caption;
            }
            finally
            {
                ReleaseComObject(staticText);
                ReleaseComObject(item);
            }
        }

        /// <summary>
        /// Add a bound text box to the form
        /// </summary>
        private void AddEditText(string uid, int left, int top, int width, string linkTo, string dataSourceUid)
        {
            SAPbouiCOM.Item item = null;
            SAPbouiCOM.EditText editText = null;
            try
            {
                item = _form.Items.Add(uid, SAPbouiCOM.BoFormItemTypes.it_EDIT);
                item.Height = 14;
                item.Left = left;
                item.Width = width;
                item.Top = top;
                item.LinkTo = linkTo;
                // AffectsFormMode false keeps typing in a filter from moving the form to update
                // mode, which would make button "1" save instead of close.
                item.AffectsFormMode = false;
                editText = (SAPbouiCOM.EditText)item.Specific;
                // Bound to a user data source by name, so BuildSelectionWhere reads the entered
                // value without touching the control.
                editText.DataBind.SetBound(true, "", dataSourceUid);
            }
            finally
            {
                ReleaseComObject(editText);
                ReleaseComObject(item);
            }
        }

        /// <summary>
        /// Add a bound combo box to the form
        /// </summary>
        private void AddComboBox(string uid, int left, int top, int width, string linkTo, string dataSourceUid)
        {
            SAPbouiCOM.Item item = null;
            SAPbouiCOM.ComboBox comboBox = null;
            try
            {
                item = _form.Items.Add(uid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
                item.Height = 14;
                item.Left = left;
                item.Width = width;
                item.Top = top;
                item.LinkTo = linkTo;
                item.AffectsFormMode = false;
                // DisplayDesc shows the description of the stored value, for example "Released"
                // for "R" in cmbPrdOSt.
                item.DisplayDesc = true;
                comboBox = (SAPbouiCOM.ComboBox)item.Specific;
                comboBox.DataBind.SetBound(true, "", dataSourceUid);
            }
            finally
            {
                ReleaseComObject(comboBox);
                ReleaseComObject(item);
            }
        }

        /// <summary>
        /// Add a button to the bottom of the form
        /// </summary>
        private void AddButton(string uid, int left, int width, string caption)
        {
            SAPbouiCOM.Item item = null;
            SAPbouiCOM.Button button = null;
            try
            {
                item = _form.Items.Add(uid, SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                item.Height = 19;
                item.Left = left;
                // Every button sits on one row at top 455, below the matrix, which ends at 445.
                item.Top = 455;
                item.Width = width;
                button = (SAPbouiCOM.Button)item.Specific;
                button.Caption = caption;
            }
            finally
            {
                ReleaseComObject(button);
                ReleaseComObject(item);
            }
        }

        /// <summary>
        /// Add a hidden bound text box used by a linked button
        /// </summary>
        private void AddHiddenEditText(string uid, string dataSourceUid)
        {
            SAPbouiCOM.Item item = null;
            SAPbouiCOM.EditText editText = null;
            try
            {
                item = _form.Items.Add(uid, SAPbouiCOM.BoFormItemTypes.it_EDIT);
                item.Height = 14;
                // Placed at 2000,2000 with width 1, outside the 1000 by 515 form, disabled and
                // invisible; HandleMatrixLinkPressedEvent makes it visible only around the link
                // click.
                item.Left = 2000;
                item.Top = 2000;
                item.Width = 1;
                item.Enabled = false;
                item.Visible = false;
                editText = (SAPbouiCOM.EditText)item.Specific;
                editText.DataBind.SetBound(true, "", dataSourceUid);
            }
            finally
            {
                ReleaseComObject(editText);
                ReleaseComObject(item);
            }
        }

        /// <summary>
        /// Add a hidden linked button
        /// </summary>
        private void AddHiddenLinkedButton(string uid, string linkTo, SAPbouiCOM.BoLinkedObject linkedObject)
        {
            SAPbouiCOM.Item item = null;
            SAPbouiCOM.LinkedButton linkedButton = null;
            try
            {
                // LinkTo names the hidden edit text whose bound value the linked object opens.
                item = _form.Items.Add(uid, SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                item.Height = 14;
                item.Left = 2000;
                item.Top = 2000;
                item.Width = 15;
                item.Visible = false;
                item.LinkTo = linkTo;
                linkedButton = (SAPbouiCOM.LinkedButton)item.Specific;
                linkedButton.LinkedObject = linkedObject;
            }
            finally
            {
                ReleaseComObject(linkedButton);
                ReleaseComObject(item);
            }
        }

        /// <summary>
        /// Add a column to the schedule matrix
        /// </summary>
        private SAPbouiCOM.Column AddMatrixColumn(SAPbouiCOM.Columns columns, string uid, SAPbouiCOM.BoFormItemTypes type, string caption, int width, bool editable, bool sortable)
        {
            // Returns the new column for the caller to configure and release. Editable is always
            // set, while caption, width and sortable are set only when given, so a null caption,
            // width 0 or sortable false keep the column's defaults.
            SAPbouiCOM.Column column = columns.Add(uid, type);
            column.Editable = editable;
            if (caption != null)
                column.TitleObject.Caption = caption;
            if (width > 0)
                column.Width = width;
            if (sortable)
                column.TitleObject.Sortable = true;
            return column;
        }

        #endregion

        #region Form Events

        /// <summary>
        /// Handles this form's context-menu entries before the action; after-action calls, and any
        /// call while the form is not selected, do nothing. Each entry constructs a
        /// CALRALOR_MatlPlanProdPlnLU with a lookup type and values taken from the row in
        /// _rowSelected.
        /// </summary>
        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            string lu_Key = "";
            DateTime dSchSt, dSchEnd;
            CALRALOR_MatlPlanProdPlnLU oProdPlnLU;

            try
            {
                // _form.Selected limits handling to the active instance, because menu events carry
                // no form UID; _form is null after unload, so nothing runs then.
                if (_form != null && _form.Selected)
                {
                    // BubbleEvent is never changed in this handler, so the menu action continues
                    // after these cases run.
                    if (pVal.BeforeAction == false)
                    {
                        // Do Nothing
                    }
                    else
                    {
                        // The cases use pattern guards because the menu UIDs are built at run time
                        // from the form's UniqueID and cannot be constant case labels.
                        switch (pVal.MenuUID)
                        {
                            // The lookup key is the clPrdOrd cell text, the DocNum shown, not the
                            // DocEntry; the detail entry below differs only by the
                            // ProductionOrderPegging lookup type.
                            case var menuUid when menuUid == _form.UniqueID + _RTMENU_COMP_AVAIL:
                                lu_Key = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clPrdOrd").Cells.Item(_rowSelected).Specific).Value.ToString();
                                oProdPlnLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanProdPlnLU.LUType.ProductionOrder, lu_Key);
                                break;
                            case var menuUid when menuUid == _form.UniqueID + _RTMENU_COMP_AVAIL_DET:
                                lu_Key = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clPrdOrd").Cells.Item(_rowSelected).Specific).Value.ToString();
                                oProdPlnLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanProdPlnLU.LUType.ProductionOrderPegging, lu_Key);
                                break;
                            case var menuUid when menuUid == _form.UniqueID + _RTMENU_LIST_CAP:
                                // Both header date cells must parse as yyyyMMdd; resource and
                                // warehouse come from the selected row. The dates are then passed
                                // through DateTime.ToString(), so their text follows the current
                                // culture rather than yyyyMMdd. If either date is empty or
                                // unparsable, only an error message is shown.
                                if (DateTime.TryParseExact(((SAPbouiCOM.EditText)_form.Items.Item("txtSchSt").Specific).Value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dSchSt) && DateTime.TryParseExact(((SAPbouiCOM.EditText)_form.Items.Item("txtSchEnd").Specific).Value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dSchEnd))
                                    oProdPlnLU = new CALRALOR_MatlPlanProdPlnLU(ref _calsaZo, ref _sboCompany, ref _sboApplication, CALRALOR_MatlPlanProdPlnLU.LUType.ResourceLC, ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clResMtr").Cells.Item(_rowSelected).Specific).Value.ToString(),
                                    ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clWhs").Cells.Item(_rowSelected).Specific).Value.ToString(), dSchSt.ToString(), dSchEnd.ToString());
                                else
                                    _calsaZo.UpdateStatus("Please select a starting and ending date", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _form.Freeze(false);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// This Sub-Procedure is used to handle the Item Events
        /// </summary>
        /// <param name="FormUID">String Value</param>
        /// <param name="pVal">SAPbouiCOM.ItemEvent object</param>
        /// <param name="BubbleEvent">Boolean Value</param>
        private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                // Events from other forms are skipped by the UniqueID check; after FORM_UNLOAD,
                // Dispose sets _form to null and every later event for this instance is ignored.
                if (_form != null)
                {
                    if (_form.UniqueID == FormUID)
                    {
                        // Before-action events can be cancelled through BubbleEvent, so button
                        // presses and the close prompt run here; activate, click, resize, link and
                        // validate are handled after the action.
                        if (pVal.BeforeAction)
                        {
                            // Before Action
                            switch (pVal.EventType)
                            {
                                case SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED:
                                    HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                                // Dispose only clears _form; the handlers that follow return at
                                // their null checks.
                                case SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD:
                                    Dispose();
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_FORM_CLOSE:
                                    // Ask before closing with unsaved changes
                                    bool bFound = true;
                                    // Only add or update mode asks; in OK mode nothing is pending,
                                    // so the close goes ahead. A "No" answer cancels the close by
                                    // setting BubbleEvent to false.
                                    if (_form.Mode == SAPbouiCOM.BoFormMode.fm_ADD_MODE || _form.Mode == SAPbouiCOM.BoFormMode.fm_UPDATE_MODE)
                                        bFound = PromptForLoseChanges();
                                    if (bFound)
                                    {
                                        _calsaZo.UpdateStatus("", SAPbouiCOM.BoStatusBarMessageType.smt_None);
                                        // Set before the form closes, so validate events raised
                                        // during closing skip change tracking.
                                        _closing = true;
                                    }
                                    else
                                    {
                                        BubbleEvent = false;
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // After Action
                            switch (pVal.EventType)
                            {
                                case SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE:
                                    HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_CLICK:
                                    HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                                // Columns are refitted to the matrix after every form resize.
                                case SAPbouiCOM.BoEventTypes.et_FORM_RESIZE:
                                    ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).AutoResizeColumns();
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED:
                                    HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                                case SAPbouiCOM.BoEventTypes.et_VALIDATE:
                                    HandleValidateEvent(FormUID, ref pVal, ref BubbleEvent);
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// This Sub-Procedure is used to handle the Click Event
        /// </summary>
        /// <param name="FormUID">String Value</param>
        /// <param name="pVal">SAPbouiCOM.ItemEvent object</param>
        /// <param name="BubbleEvent">Boolean Value</param>
        private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// This Sub-Procedure is used to handle the Item Pressed Event
        /// </summary>
        /// <param name="FormUID">String Value</param>
        /// <param name="pVal">SAPbouiCOM.ItemEvent object</param>
        /// <param name="BubbleEvent">Boolean Value</param>
        private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                // Runs before the action. Button "1" depends on form mode: OK mode closes, update
                // mode saves and reloads, and both cancel the default action; in any other mode
                // nothing happens here and the default action runs.
                switch (pVal.ItemUID)
                {
                    case "1":
                        // pVal.FormMode is an int, so the form-mode enum values are cast to int
                        // for the case labels.
                        switch (pVal.FormMode)
                        {
                            // In OK mode the button just closes the form. The event is cancelled
                            // so the default button action does not also run.
                            case (int)SAPbouiCOM.BoFormMode.fm_OK_MODE:
                                _form.Close();
                                BubbleEvent = false;
                                break;
                            case (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE:
                                // UpdateRecords writes every tracked row and removes those that
                                // saved; OK mode is set before reloading so the fresh rows show as
                                // unchanged. Rows that failed stay in _changedRows until a later
                                // save or a Refresh.
                                UpdateRecords();
                                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                                LoadMatrix();
                                BubbleEvent = false;
                                break;
                        }

                        break;
                    case "Cancel":
                        _form.Close();
                        BubbleEvent = false;
                        break;
                    case "Refresh":
                        // Refresh discards pending edits: the matrix reloads from the database and
                        // _changedRows is emptied, so a later save writes nothing from the earlier
                        // edits.
                        LoadMatrix();
                        _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                        _changedRows.Clear();
                        break;
                    case "GS":
                        // GS runs the capacity procedure and then reloads; _changedRows is not
                        // cleared here, so entries already tracked remain while the matrix shows
                        // reloaded values.
                        _form.Freeze(true);
                        MatPlaUpdateResourceCap();
                        LoadMatrix();
                        _form.Freeze(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// This Sub-Procedure is used to handle the Form Activate Event
        /// </summary>
        /// <param name="FormUID">String Value</param>
        /// <param name="pVal">SAPbouiCOM.ItemEvent object</param>
        /// <param name="BubbleEvent">Boolean Value</param>
        private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Opens linked documents whose key differs from the cell shown: the sales order by its
        /// DocEntry in hidden clOrigId, and the production order by its DocEntry in hidden
        /// clDocEntry. The hidden edit text and link are shown for the click and hidden again, all
        /// while the form is frozen.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                // This Freeze pairs with the one in finally, so the form stays frozen while the
                // hidden items are briefly shown.
                _form.Freeze(true);

                // Only link presses in the schedule matrix are handled; other link items keep
                // their own behavior.
                if (pVal.ItemUID == "mtxSched")
                {
                    string PressedColUID;
                    PressedColUID = pVal.ColUID;
                    switch (PressedColUID)
                    {
                        case "clOrigNum":
                            _form.Items.Item("txtSoNum").Visible = true;
                            _form.Items.Item("lnkSoNum").Visible = true;
                            // Example: a row whose clOrigId holds SO_DocEntry 57 puts 57 into
                            // U_SoNum, and clicking lnkSoNum opens the sales order with DocEntry
                            // 57.
                            _form.DataSources.UserDataSources.Item("U_SoNum").ValueEx = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clOrigId").Cells.Item(pVal.Row).Specific).Value;
                            _form.Items.Item("lnkSoNum").Click(SAPbouiCOM.BoCellClickType.ct_Regular);
                            _form.Items.Item("txtSoNum").Visible = false;
                            _form.Items.Item("lnkSoNum").Visible = false;
                            break;
                        case "clPrdOrd":
                            _form.Items.Item("txtPrdNum").Visible = true;
                            _form.Items.Item("lnkPrdNum").Visible = true;
                            // DocEntry, not the DocNum shown in clPrdOrd, is the key the
                            // production-order link opens by.
                            _form.DataSources.UserDataSources.Item("U_PrdNum").ValueEx = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clDocEntry").Cells.Item(pVal.Row).Specific).Value;
                            _form.Items.Item("lnkPrdNum").Click(SAPbouiCOM.BoCellClickType.ct_Regular);
                            _form.Items.Item("txtPrdNum").Visible = false;
                            _form.Items.Item("lnkPrdNum").Visible = false;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Runs after a cell is validated and records edits to the four editable columns.
        /// BubbleEvent is set to false for every validate event on this form, and tracking is
        /// skipped once a close is confirmed.
        /// </summary>
        private void HandleValidateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            int docEntry;
            try
            {
                _form.Freeze(true);
                BubbleEvent = false;
                if (!_closing)
                {
                    switch (pVal.ItemUID)
                    {
                        case "mtxSched":
                            // DocEntry comes from the hidden clDocEntry cell of the edited row; if
                            // it does not parse, docEntry is 0 and the key starts with "0-". Each
                            // case names the DataTable column that holds the loaded value for
                            // comparison.
                            int.TryParse(((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clDocEntry").Cells.Item(pVal.Row).Specific).Value.ToString(), out docEntry);
                            switch (pVal.ColUID)
                            {
                                case "clSchSt":
                                    SyncMatrixDateType(pVal.Row, pVal.ColUID, "U_LBSISStart", docEntry);
                                    break;
                                case "clSchEnd":
                                    SyncMatrixDateType(pVal.Row, pVal.ColUID, "U_LBSISEnd", docEntry);
                                    break;
                                case "clSeq":
                                    SyncMatrixNumericType(pVal.Row, pVal.ColUID, "U_CALRALORSeq", docEntry);
                                    break;
                                case "clSchStat":
                                    SyncMatrixStringType(pVal.Row, pVal.ColUID, "U_CALRALORSched", docEntry);
                                    break;
                            }

                            break;
                    }
                }

                _form.Freeze(false);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// This sub-procedure will sync the datatable to the form when a Integer type column changes in the matrix
        /// </summary>
        /// <param name="rowNum">The row of the change</param>
        /// <param name="colUID">UID of the Column</param>
        /// <param name="dtColName">The DataTable Column Name</param>
        /// <param name="docEntry">Production Order DocEntry</param>
        private void SyncMatrixNumericType(int rowNum, string colUID, string dtColName, int docEntry)
        {
            try
            {
                // Compares the edited number with the loaded one. An empty or non-integer cell
                // makes int.Parse throw; the catch reports it and nothing is recorded.
                int matrix, datatable = 0;
                matrix = int.Parse(((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value);
                // The key is the DocEntry text, a hyphen, then the clLineNum cell text. It must be
                // built exactly as in AddChangedRow and UpdateChangedRow, or lookups will miss.
                // For example, DocEntry 12 and line 3 give the key "12-3".
                if (_changedRows.ContainsKey(docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value))
                    UpdateChangedRow(rowNum, colUID, docEntry, matrix);
                else
                {
                    // DataTable rows are 0-based and matrix rows 1-based, so matrix row 5 reads
                    // DataTable row 4. A null loaded value compares as 0. Example: loaded Seq 10
                    // changed to 20 on an untracked row adds a snapshot; changing it back to 10
                    // later updates the tracked row to 10, and it stays tracked.
                    if (_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1) != null)
                        datatable = int.Parse(_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1).ToString());
                    if (matrix != datatable)
                        AddChangedRow(rowNum, docEntry);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Synchs the Matrix with the Datatable on String type fields
        /// </summary>
        /// <param name="rowNum">The Row of the Change</param>
        /// <param name="colUID">Column UID</param>
        /// <param name="dtColName">DataTable Column Name</param>
        /// <param name="docEntry">Production Order DocEntry</param>
        private void SyncMatrixStringType(int rowNum, string colUID, string dtColName, int docEntry)
        {
            try
            {
                var matrix = "";
                string datatable = "";
                // Reads the cell by column type: a combo gives its Selected value or "" when none,
                // a check box gives "Y" or "N", and any other type gives the edit text.
                // HandleValidateEvent calls this only for clSchStat.
                switch (((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Type)
                {
                    case SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX:
                        if (((SAPbouiCOM.ComboBox)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Selected != null)
                            matrix = ((SAPbouiCOM.ComboBox)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Selected.Value;
                        break;
                    case SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX:
                        bool chk;
                        chk = ((SAPbouiCOM.CheckBox)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Checked;
                        if (chk == true)
                            matrix = "Y";
                        else
                            matrix = "N";
                        break;
                    default:
                        matrix = ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value;
                        break;
                }

                // A tracked row has its SchedStatus replaced; otherwise a value different from the
                // loaded one, or from "" when the loaded value is null, adds a snapshot of the
                // whole row.
                if (_changedRows.ContainsKey(docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value))
                    UpdateChangedRow(rowNum, colUID, docEntry, matrix);
                else
                {
                    if (_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1) != null)
                        datatable = _form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1).ToString();
                    if (matrix != datatable)
                        AddChangedRow(rowNum, docEntry);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Synchs the Matrix with the Datatable on Date type fields
        /// </summary>
        /// <param name="rowNum">The Row to be Synced</param>
        /// <param name="colUID">The Column to be synced</param>
        /// <param name="dtColName">The DataTable column Name to be synced</param>
        /// <param name="docEntry">Production Order DocEntry</param>
        private void SyncMatrixDateType(int rowNum, string colUID, string dtColName, int docEntry)
        {
            DateTime matrix, datatable = default(DateTime);
            try
            {
                // The cell text is parsed as yyyyMMdd; if that fails, for example on an empty
                // cell, matrix keeps DateTime.MinValue. The loaded value is parsed with
                // DateTime.TryParse under the current culture, and a null loaded value stays
                // MinValue, so clearing a date whose loaded value was null records nothing.
                DateTime.TryParseExact(((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out matrix);
                if (_changedRows.ContainsKey(docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value))
                    UpdateChangedRow(rowNum, colUID, docEntry, matrix);
                else
                {
                    if (_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1) != null)
                        DateTime.TryParse(_form.DataSources.DataTables.Item("Schedule").GetValue(dtColName, rowNum - 1).ToString(), out datatable);
                    // CompareTo includes the time of day, and the cell always parses to midnight,
                    // so an unchanged cell matches only if the loaded value also parses to
                    // midnight.
                    if (matrix.CompareTo(datatable) != 0)
                        AddChangedRow(rowNum, docEntry);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Update the properties of a changedrow The ChangedRow object can only have one property changed
        /// at a time. However, you may call this sub-procedure multiple times for the same ChangedRow.
        /// This overload takes a value of String. (SchedStatus)
        /// </summary>
        /// <param name="rowNum">The row in the matrix to sync</param>
        /// <param name="colName">The column of the change (UID)</param>
        /// <param name="docEntry">The Production Order DocEntry #</param>
        /// <param name="valString">The value to set</param>
        private bool UpdateChangedRow(int rowNum, string colName, int docEntry, string valString)
        {
            // Forwards the value to the full overload with the other value slots null, zero or
            // MinValue; only the slot read by colName's case matters.
            return UpdateChangedRow(rowNum, colName, docEntry, valString, 0, DateTime.MinValue, 0);
        }

        /// <summary>
        /// Update the properties of a changedrow The ChangedRow object can only have one property changed
        /// at a time. However, you may call this sub-procedure multiple times for the same ChangedRow.
        /// This overload takes a value of Double 
        /// </summary>
        /// <param name="rowNum">The row in the matrix to sync</param>
        /// <param name="colName">The column of the change (UID)</param>
        /// <param name="docEntry">The Production Order DocEntry #</param>
        /// <param name="valDouble">The value to set</param>
        private bool UpdateChangedRow(int rowNum, string colName, int docEntry, double valDouble)
        {
            return UpdateChangedRow(rowNum, colName, docEntry, null, valDouble, DateTime.MinValue, 0);
        }

        /// <summary>
        /// Update the properties of a changedrow The ChangedRow object can only have one property changed
        /// at a time. However, you may call this sub-procedure multiple times for the same ChangedRow.
        /// This overload takes a value of DateTime.
        /// </summary>
        /// <param name="rowNum">The row in the matrix to sync</param>
        /// <param name="colName">The column of the change (UID)</param>
        /// <param name="docEntry">The Production Order DocEntry #</param>
        /// <param name="valDate">The value to set</param>
        private bool UpdateChangedRow(int rowNum, string colName, int docEntry, DateTime valDate)
        {
            // Used by SyncMatrixDateType for clSchSt and clSchEnd.
            return UpdateChangedRow(rowNum, colName, docEntry, null, 0, valDate, 0);
        }

        /// <summary>
        /// Update the properties of a changedrow The ChangedRow object can only have one property changed
        /// at a time. However, you may call this sub-procedure multiple times for the same ChangedRow.
        /// This overload takes a value of Integer
        /// </summary>
        /// <param name="rowNum">The row in the matrix to sync</param>
        /// <param name="colName">The column of the change (UID)</param>
        /// <param name="docEntry">The Production Order DocEntry #</param>
        /// <param name="valInt">The value to set</param>
        private bool UpdateChangedRow(int rowNum, string colName, int docEntry, int valInt)
        {
            // Used by SyncMatrixNumericType for clSeq; the clLineNum case also reads valInt.
            return UpdateChangedRow(rowNum, colName, docEntry, null, 0, DateTime.MinValue, valInt);
        }

        /// <summary>
        /// Update the properties of a changedrow The ChangedRow object can only have one property changed
        /// at a time. However, you may call this sub-procedure multiple times for the same ChangedRow.
        /// </summary>
        /// <param name="rowNum">The row in the matrix to sync</param>
        /// <param name="colName">The column of the change (UID)</param>
        /// <param name="docEntry">The Production Order DocEntry #</param>
        /// <param name="valString">String value to set</param>
        /// <param name="valDouble">Double value to set</param>
        /// <param name="valDate">Date value to set</param>
        /// <param name="valInt">Integer value to set</param>
        private bool UpdateChangedRow(int rowNum, string colName, int docEntry, string valString, double valDouble, DateTime valDate, int valInt)
        {
            // Looks up the tracked ChangedRow by the same DocEntry-LineNum key and sets the one
            // property named by colName. Every caller checks that the key exists first; an
            // exception is reported and returns false. A colName with no case changes nothing and
            // still returns true.
            bool UpdateChangedRow;
            try
            {
                switch (colName)
                {
                    case "clSchSt":
                        ((ChangedRow)_changedRows[docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value]).SchedStart = valDate;
                        break;
                    case "clSchEnd":
                        ((ChangedRow)_changedRows[docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value]).SchedEnd = valDate;
                        break;
                    case "clLineNum":
                        ((ChangedRow)_changedRows[docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value]).Line = valInt;
                        break;
                    case "clSeq":
                        ((ChangedRow)_changedRows[docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value]).Seq = valInt;
                        break;
                    case "clSchStat":
                        ((ChangedRow)_changedRows[docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value]).SchedStatus = valString;
                        break;
                }

                UpdateChangedRow = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                UpdateChangedRow = false;
            }

            return UpdateChangedRow;
        }

        /// <summary>
        /// Used to add a row to the Changed Rows Collection from the matrix when the datatable
        /// and the row's data is not equal.  Values should already be synced.  This sub-procedure
        /// just adds to the collection. It does not update changed values.
        /// </summary>
        /// <param name="rowNum">Matrix Row #</param>
        /// <param name="docEntry">Production Order DocEntry #</param>
        private bool AddChangedRow(int rowNum, int docEntry)
        {
            // Snapshots every editable value of the row, not just the edited one, because
            // UpdateProdOrder writes all four fields at once. Unparsable dates become
            // DateTime.MinValue and unparsable numbers 0.
            bool AddChangedRow;
            try
            {
                DateTime schedStart, schedEnd;
                int seq, line;
                string schedStat = "";
                SAPbouiCOM.Columns Matrix;
                Matrix = ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns;

                // Both date cells are read as yyyyMMdd text, the same format SyncMatrixDateType
                // parses.
                DateTime.TryParseExact(((SAPbouiCOM.EditText)Matrix.Item("clSchSt").Cells.Item(rowNum).Specific).Value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out schedStart);
                DateTime.TryParseExact(((SAPbouiCOM.EditText)Matrix.Item("clSchEnd").Cells.Item(rowNum).Specific).Value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out schedEnd);
                int.TryParse(((SAPbouiCOM.EditText)Matrix.Item("clSeq").Cells.Item(rowNum).Specific).Value.ToString(), out seq);
                // Line is the WOR1 line number that UpdateProdOrder compares with Lines.LineNumber
                // to pick the line it writes.
                int.TryParse(((SAPbouiCOM.EditText)Matrix.Item("clLineNum").Cells.Item(rowNum).Specific).Value.ToString(), out line);
                // Selected is null when no status is chosen, and the status then stays "".
                if (((SAPbouiCOM.ComboBox)Matrix.Item("clSchStat").Cells.Item(rowNum).Specific).Selected != null)
                    schedStat = ((SAPbouiCOM.ComboBox)Matrix.Item("clSchStat").Cells.Item(rowNum).Specific).Selected.Value;
                Matrix = null;

                // SortedList.Add throws for a key already present; the Sync methods call this only
                // after ContainsKey returned false, and any throw is caught and returns false.
                _changedRows.Add(docEntry.ToString() + "-" + ((SAPbouiCOM.EditText)((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns.Item("clLineNum").Cells.Item(rowNum).Specific).Value, new ChangedRow(schedStart, schedEnd, seq, line, schedStat, docEntry));
                AddChangedRow = true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                AddChangedRow = false;
            }

            return AddChangedRow;
        }

        /// <summary>
        /// Handles populating the Matrix with the data in the recordsource
        /// </summary>
        private void LoadMatrix()
        {
            var sqlSelect = "";
            try
            {
                // The Freeze pairs with the finally block. The matrix is cleared, the query is
                // rebuilt from the sort and filter sources, run into the Schedule DataTable, bound
                // column by column and loaded.
                _form.Freeze(true);

                // Clear the DataBind
                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Clear();

                // Select
                var userDataSources = _form.DataSources.UserDataSources;
                // The sort choice only sets the ORDER BY inside ROW_NUMBER, which numbers the rows
                // into RowNum for clHash; each ordering lists further keys so rows tying on the
                // first key are numbered by the next.
                switch (userDataSources.Item("U_SortBy").ValueEx)
                {
                    case "Resource/Seq":
                        {
                            // Resource/Seq, the default, numbers rows by resource code, then
                            // sequence, operation number and order number.
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T5.VisResCode, T4.U_CALRALORSeq, T4.U_CALRALOROper, T0.DocNum) as int) as 'RowNum', ";
                            break;
                        }

                    case "Resource/Oper#":
                        {
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T5.VisResCode, T4.U_CALRALOROper, T4.U_CALRALORSeq, T0.DocNum, T4.U_CALRALOROpCd) as int) as 'RowNum', ";
                            break;
                        }

                    case "Resource/OpCode":
                        {
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T5.VisResCode, T4.U_CALRALOROpCd, T4.U_CALRALORSeq, T0.DocNum, T4.U_CALRALOROper) as int) as 'RowNum', ";
                            break;
                        }

                    case "ProdOrder":
                        {
                            // The remaining sorts break ties on the schedule end U_LBSISEnd,
                            // except the two date sorts, which break ties on DocNum.
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T0.DocNum, T4.U_LBSISEnd) as int) as 'RowNum', ";
                            break;
                        }

                    case "Start":
                        {
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T4.U_LBSISStart, T0.DocNum) as int) as 'RowNum', ";
                            break;
                        }

                    case "End":
                        {
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T4.U_LBSISEnd, T0.DocNum) as int) as 'RowNum', ";
                            break;
                        }

                    case "Item":
                        {
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T1.ItemCode, T4.U_LBSISEnd) as int) as 'RowNum', ";
                            break;
                        }

                    case "ItemGrp":
                        {
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T2.ItmsGrpNam, T4.U_LBSISEnd) as int) as 'RowNum', ";
                            break;
                        }

                    case "SalesOrder":
                        {
                            sqlSelect = "SELECT cast(row_number() OVER(ORDER BY T0.OriginNum, T4.U_LBSISEnd) as int) as 'RowNum', ";
                            break;
                        }
                }

                // The select list turns Type and Status codes into words, for example 'R' into
                // 'Released', so the DataTable holds words, not codes, in those columns. OriginNum
                // becomes text, '' when null, and U_CALRALORSeq becomes 0 when null, so
                // SyncMatrixNumericType compares against a number.
                sqlSelect += "T0.DocEntry, cast(T0.DocNum as int) AS 'DocNum', T0.ItemCode, T1.ItemName, T2.ItmsGrpNam, T4.U_LBSISStart, T4.U_LBSISEnd, T4.U_CALRALORSched, T0.Warehouse, (case T0.Type when 'S' then 'Standard' when 'P' then 'Special' when 'D' then 'Disassembly' else T0.Type end) as 'Type', "
                    + "(case T0.Status when 'P' then 'Planned' when 'R' then 'Released' when 'L' then 'Closed' when 'C' then 'Cancelled' else T0.Status end) as 'Status', T0.CardCode, T0.PostDate, "
                    + "T0.PlannedQty PlannedQty, T4.U_LBSIQComp CompQty, T4.U_LBSIQRej RejQty, T4.LineNum, "
                    + "isnull(cast(T0.OriginNum as nvarchar(11)),'') as 'OriginNum', T3.DocEntry as 'SO_DocEntry', T3.DocDueDate 'SO_DueDate', T5.VisResCode, T6.ResGrpNam, isnull(cast(T4.U_CALRALORSeq as int),0) U_CALRALORSeq, T4.U_CALRALOROper, T4.U_CALRALOROpCd ";

                // The INNER JOIN of ORSC on T4.ItemCode keeps only production lines whose item
                // code is a resource, so each row is one resource line of an order, and orders
                // without such lines do not appear. The sales order is matched by DocNum =
                // OriginNum through a LEFT JOIN, so its columns are null when there is none.
                sqlSelect += "FROM dbo.OWOR T0 with (nolock) LEFT JOIN dbo.WOR1 T4 with (nolock) ON T4.DocEntry = T0.DocEntry INNER JOIN dbo.OITM T1 with (nolock) ON T1.ItemCode = T0.ItemCode INNER JOIN dbo.OITB T2 with (nolock) ON T2.ItmsGrpCod = T1.ItmsGrpCod INNER JOIN dbo.ORSC T5 with (nolock) ON T5.VisResCode = T4.ItemCode INNER JOIN dbo.ORSB T6 with (nolock) ON T6.ResGrpCod = T5.ResGrpCod "
                    + "LEFT JOIN dbo.ORDR T3 with (nolock) ON T3.DocNum = T0.OriginNum ";

                // Build the Where Clause
                sqlSelect += BuildSelectionWhere();

                // Execute the Query
                _form.DataSources.DataTables.Item("Schedule").ExecuteQuery(sqlSelect);

                // Bind the fields to the matrix datasource
                SAPbouiCOM.Columns Matrix;
                // Binding happens after ExecuteQuery, and each DataTable column named here must
                // appear in the select list; CompQty and RejQty, for example, are aliases given
                // there.
                Matrix = ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).Columns;
                Matrix.Item("clHash").DataBind.Bind("Schedule", "RowNum");
                Matrix.Item("clDocEntry").DataBind.Bind("Schedule", "DocEntry");
                Matrix.Item("clResMtr").DataBind.Bind("Schedule", "VisResCode");
                Matrix.Item("clPrdOrd").DataBind.Bind("Schedule", "DocNum");
                Matrix.Item("clItemCd").DataBind.Bind("Schedule", "ItemCode");
                Matrix.Item("clItemNm").DataBind.Bind("Schedule", "ItemName");
                Matrix.Item("clOper").DataBind.Bind("Schedule", "U_CALRALOROper");
                Matrix.Item("clOperCd").DataBind.Bind("Schedule", "U_CALRALOROpCd");
                Matrix.Item("clItemGrp").DataBind.Bind("Schedule", "ItmsGrpNam");
                Matrix.Item("clSchSt").DataBind.Bind("Schedule", "U_LBSISStart");
                Matrix.Item("clSchEnd").DataBind.Bind("Schedule", "U_LBSISEnd");
                Matrix.Item("clSchStat").DataBind.Bind("Schedule", "U_CALRALORSched");
                Matrix.Item("clType").DataBind.Bind("Schedule", "Type");
                Matrix.Item("clStatus").DataBind.Bind("Schedule", "Status");
                Matrix.Item("clPlanQty").DataBind.Bind("Schedule", "PlannedQty");
                Matrix.Item("clCompQty").DataBind.Bind("Schedule", "CompQty");
                Matrix.Item("clRejQty").DataBind.Bind("Schedule", "RejQty");
                Matrix.Item("clWhs").DataBind.Bind("Schedule", "Warehouse");
                Matrix.Item("clCardCd").DataBind.Bind("Schedule", "CardCode");
                Matrix.Item("clOrdDt").DataBind.Bind("Schedule", "PostDate");
                Matrix.Item("clRes").DataBind.Bind("Schedule", "ResGrpNam");
                Matrix.Item("clSeq").DataBind.Bind("Schedule", "U_CALRALORSeq");
                Matrix.Item("clOrigNum").DataBind.Bind("Schedule", "OriginNum");
                Matrix.Item("clOrigId").DataBind.Bind("Schedule", "SO_DocEntry");
                Matrix.Item("clSoDue").DataBind.Bind("Schedule", "SO_DueDate");
                Matrix.Item("clLineNum").DataBind.Bind("Schedule", "LineNum");
                Matrix = null;

                // Load the data into the Matrix
                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).LoadFromDataSource();
                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).AutoResizeColumns();

                // Change the form to an OK Mode - After ok mode, we can not select from the first
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Runs on success and on failure, matching the Freeze at the start.
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Escape a value for use inside a quoted SQL literal
        /// </summary>
        /// <param name="value">The value to escape</param>
        /// <returns>String Value</returns>
        private static string EscapeSql(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal: A'B becomes
            // A''B. Null gives an empty string.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Build the Where clause for the Matrix
        /// </summary>
        /// <returns>String Value</returns>
        private string BuildSelectionWhere()
        {
            // Each filter appends "WHERE " when it is the first condition and "AND " otherwise,
            // then its condition with the escaped value in quotes. Example with the defaults and
            // no default warehouse: only U_PrdOSt applies, giving "WHERE T0.Status = 'R' "; a
            // default warehouse W1 adds "AND T0.Warehouse = 'W1' ". An exception returns "", and
            // the query then runs unfiltered.
            string BuildSelectionWhere;

            string sqlWhere = "";
            try
            {
                // Selection from schedule start
                if (!string.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_SchSt").ValueEx))
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    // Both date bounds are inclusive: lines starting on or after the start value
                    // and ending on or before the end value.
                    sqlWhere += "T4.U_LBSISStart >= '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_SchSt").ValueEx) + "' ";
                }

                // Selection to schedule end
                if (!string.IsNullOrEmpty(_form.DataSources.UserDataSources.Item("U_SchEnd").ValueEx))
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    sqlWhere += "T4.U_LBSISEnd <= '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_SchEnd").ValueEx) + "' ";
                }

                // Production Order Status
                if (_form.DataSources.UserDataSources.Item("U_PrdOSt").ValueEx != "ALL")
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    sqlWhere += "T0.Status = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_PrdOSt").ValueEx) + "' ";
                }

                // Scheduling Status
                if (_form.DataSources.UserDataSources.Item("U_SchedSt").ValueEx != "ALL")
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    // Scheduling Status filters the header field T0.U_CALRALORSched, while
                    // Resource Status below filters the line field T4.U_CALRALORSched.
                    sqlWhere += "T0.U_CALRALORSched = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_SchedSt").ValueEx) + "' ";
                }

                // Item Group
                if (_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx != "ALL")
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    // Compared with the group code stored by cmbItemGrp, not the group name shown.
                    sqlWhere += "T1.ItmsGrpCod = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_ItemGrp").ValueEx) + "' ";
                }

                // Resource
                if (_form.DataSources.UserDataSources.Item("U_Res").ValueEx != "ALL")
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    // Compared with the VisResCode stored by cmbRes.
                    sqlWhere += "T5.VisResCode = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_Res").ValueEx) + "' ";
                }

                // Resource Status
                if (_form.DataSources.UserDataSources.Item("U_ResSts").ValueEx != "ALL")
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    sqlWhere += "T4.U_CALRALORSched = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_ResSts").ValueEx) + "' ";
                }

                // Resource Group
                if (_form.DataSources.UserDataSources.Item("U_ResGrp").ValueEx != "ALL")
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    sqlWhere += "T6.ResGrpNam = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_ResGrp").ValueEx) + "' ";
                }

                // Whse
                if (_form.DataSources.UserDataSources.Item("U_Whse").ValueEx != "ALL")
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    // T0.Warehouse is the order header warehouse, the same value shown in the Whs
                    // column.
                    sqlWhere += "T0.Warehouse = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_Whse").ValueEx) + "' ";
                }

                // Entered By
                if (_form.DataSources.UserDataSources.Item("U_EntBy").ValueEx != "ALL")
                {
                    if (string.IsNullOrEmpty(sqlWhere))
                        sqlWhere = "WHERE ";
                    else
                    {
                        sqlWhere += "AND ";
                    }

                    // UserSign is compared with the USERID stored by cmbEntBy.
                    sqlWhere += "T0.UserSign = '" + EscapeSql(_form.DataSources.UserDataSources.Item("U_EntBy").ValueEx) + "' ";
                }

                // Return the SQL Where Clause
                BuildSelectionWhere = sqlWhere;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                BuildSelectionWhere = "";
            }

            return BuildSelectionWhere;
        }

        #endregion

        #region Right Click

        /// <summary>
        /// This Sub-Procedure is used to handle the righ click event
        /// </summary>
        /// <param name="eventInfo">SAPbouiCOM.ContextMenuInfo object</param>
        /// <param name="BubbleEvent">Boolean Value</param>
        public void RightClickEvent(ref SAPbouiCOM.ContextMenuInfo eventInfo, ref bool BubbleEvent)
        {
            // Before the context menu opens, a right click on an existing matrix row selects it,
            // stores it in _rowSelected and adds the three entries; any other right click on this
            // form removes them. Example: with 10 visible rows, row 10 adds the entries, while row
            // 0, row 11 or a click outside the matrix removes them.
            try
            {
                if (_form != null && _form.UniqueID == eventInfo.FormUID)
                {
                    if (eventInfo.BeforeAction)
                    {
                        if (eventInfo.ItemUID == "mtxSched" && eventInfo.Row > 0 && ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).VisualRowCount >= eventInfo.Row)
                        {
                            ((SAPbouiCOM.Matrix)_form.Items.Item("mtxSched").Specific).SelectRow(eventInfo.Row, true, false);
                            _rowSelected = eventInfo.Row;
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_COMP_AVAIL, 20);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_COMP_AVAIL_DET, 21);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_LIST_CAP, 22);
                        }
                        else
                        {
                            // Removing the entries on other right clicks means they appear only
                            // when _rowSelected has just been set from a valid row.
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_COMP_AVAIL);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_COMP_AVAIL_DET);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_LIST_CAP);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Update the resource capacity for global scheduling
        /// </summary>
        private void MatPlaUpdateResourceCap()
        {
            // Runs the stored procedure CALRALOR_MatlPlanUpdateResourceCapacity with no parameters
            // through a Recordset; success only shows a status message. A failure is reported
            // here, and the caller still reloads the matrix afterwards.
            SAPbobsCOM.Recordset recordSet = null;
            var sqlSelect = "";

            try
            {
                recordSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                sqlSelect = "EXEC CALRALOR_MatlPlanUpdateResourceCapacity";
                recordSet.DoQuery(sqlSelect);
                _calsaZo.UpdateStatus("Global Scheduling Updated", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(recordSet, true);
            }
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Release the form reference when the form is unloaded
        /// </summary>
        private void Dispose()
        {
            // Only drops the form reference as the form unloads; with _form null, ItemEvent,
            // MenuEvent and RightClickEvent skip all work for this instance.
            try
            {
                _form = null;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
        }

        /// <summary>
        /// Prompt user to lose changes
        /// </summary>
        private bool PromptForLoseChanges()
        {
            bool PromptForLoseChanges;
            int choice;

            try
            {
                // Button 1 is "Yes", so only Yes returns true; "No", or an error while showing the
                // box, returns false and keeps the form open.
                choice = _sboApplication.MessageBox("Changes will be lost. Continue?", 1, "Yes", "No", "");
                if (choice == 1)
                    PromptForLoseChanges = true;
                else
                    PromptForLoseChanges = false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                PromptForLoseChanges = false;
            }

            return PromptForLoseChanges;
        }
        #endregion

        #region Update Methods
        /// <summary>
        /// Update the Records in the Changed Rows Collection
        /// </summary>
        private void UpdateRecords()
        {
            try
            {
                // Iterates from the last index down so removing a saved entry does not shift the
                // indexes still to visit. Example with keys "12-3" and "2-1": index 1 ("2-1") is
                // tried first, then index 0; if only "2-1" fails, "12-3" is removed and "2-1"
                // remains.
                for (int i = _changedRows.Count - 1; i >= 0; i -= 1)
                {
                    // GetKey(i) gives the i-th key in sorted order; the ChangedRow is passed by
                    // ref, though UpdateProdOrder only reads it.
                    ChangedRow changedRow = (ChangedRow)_changedRows[_changedRows.GetKey(i)];
                    if (UpdateProdOrder(ref changedRow))
                        _changedRows.Remove(_changedRows.GetKey(i));
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
            }
            finally
            {
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Update a row in the production order table
        /// </summary>
        /// <param name="chgRow">ChangedRow object</param>
        private bool UpdateProdOrder(ref ChangedRow chgRow)
        {
            bool UpdateProdOrder;
            int retVal;
            SAPbobsCOM.ProductionOrders oProductionOrder = null;
            int lErrCode = 0;
            string sErrDesc = "";

            try
            {
                // Loads the order by DocEntry, moves Lines to the stored line, sets four user
                // fields and calls Update, which saves the whole order; each call handles one
                // order, so two tracked lines of the same order mean two loads and two updates.
                oProductionOrder = (SAPbobsCOM.ProductionOrders)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductionOrders);
                oProductionOrder.GetByKey(chgRow.DocEntry);
                // Lines is positioned on the line whose number matches the stored line value
                // before the user fields are written. The four fields below apply to that line only.
                for (int i = 0; i < oProductionOrder.Lines.Count; i++)
                {
                    // SetCurrentLine takes a 0-based position, so the loop compares each line's
                    // LineNumber with the stored Line rather than using Line as a position.
                    oProductionOrder.Lines.SetCurrentLine(i);
                    if (oProductionOrder.Lines.LineNumber == chgRow.Line)
                        break;
                }
                // All four fields are written from the snapshot, including values the user did not
                // change, so the snapshot must hold the row's current values.
                oProductionOrder.Lines.UserFields.Fields.Item("U_LBSISStart").Value = chgRow.SchedStart;
                oProductionOrder.Lines.UserFields.Fields.Item("U_LBSISEnd").Value = chgRow.SchedEnd;
                oProductionOrder.Lines.UserFields.Fields.Item("U_CALRALORSeq").Value = chgRow.Seq;
                oProductionOrder.Lines.UserFields.Fields.Item("U_CALRALORSched").Value = chgRow.SchedStatus;
                // Update returns 0 on success; otherwise GetLastError supplies the message shown
                // in the status bar, and false keeps the row in _changedRows.
                retVal = oProductionOrder.Update();
                if (retVal == 0)
                    UpdateProdOrder = true;
                else
                {
                    _sboCompany.GetLastError(out lErrCode, out sErrDesc);
                    _calsaZo.UpdateStatus("Error Updating Production Order Line... '" + sErrDesc + "'", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                    UpdateProdOrder = false;
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodInfo.GetCurrentMethod().Name), ex);
                UpdateProdOrder = false;
            }
            finally
            {
                // Released without finalRelease, unlike the Recordset objects.
                ReleaseComObject(oProductionOrder);
            }

            return UpdateProdOrder;
        }
        #endregion
        // Changed Rows
        private class ChangedRow
        {
            // Update Variables
            private DateTime _schedStart;
            /// <summary>
            /// The two dates are written to U_LBSISStart and U_LBSISEnd, the sequence to
            /// U_CALRALORSeq and the status to U_CALRALORSched by UpdateProdOrder.
            /// </summary>
            private DateTime _schedEnd;
            private int _seq;
            /// <summary>
            /// The line value comes from clLineNum and picks the line whose LineNumber matches before the
            /// update.
            /// </summary>
            private int _Line;
            private string _schedStatus;
            /// <summary>
            /// Production order key passed to GetByKey when saving.
            /// </summary>
            private int _docEntry;
            public DateTime SchedStart
            {
                get { return _schedStart; }
                set { _schedStart = value; }
            }

            public DateTime SchedEnd
            {
                get { return _schedEnd; }
                set { _schedEnd = value; }
            }

            public int Seq
            {
                get { return _seq; }
                set { _seq = value; }
            }

            public int Line
            {
                get { return _Line; }
                set { _Line = value; }
            }

            public string SchedStatus
            {
                get { return _schedStatus; }
                set { _schedStatus = value; }
            }

            public int DocEntry
            {
                get { return _docEntry; }
                set { _docEntry = value; }
            }

            /// <summary>
            /// Takes the values AddChangedRow parsed from the row, with unparsed dates as
            /// DateTime.MinValue and unparsed numbers as 0; UpdateChangedRow later replaces single
            /// properties as further edits arrive.
            /// </summary>
            public ChangedRow(DateTime schedStart, DateTime schedEnd, int seq, int line, string schedStatus, int docEntry)
            {
                SchedStart = schedStart;
                SchedEnd = schedEnd;
                Seq = seq;
                Line = line;
                SchedStatus = schedStatus;
                DocEntry = docEntry;
            }
        }
    }
}
