/*
 * Opens a read-only lookup window for one item code that lists one of four views: open purchase
 * order lines, open production orders, stock per warehouse, or purchase lines from the last two
 * years. The constructor stores the caller's objects and the chosen view. It then runs
 * InitializeForm, which calls CreateForm to build the form, its single "Lookup" data table and
 * every matrix column. After that, LoadMatrix picks a SQL query by LUType, fills the table,
 * rebinds and hides columns, and loads the rows. Item events close the form from OK, Cancel or
 * Enter, and open the source document when its number link is clicked. On close, _form is cleared,
 * so later events are ignored.
 */
using System;
using CalsaZo;
using Microsoft.VisualBasic;
using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRecLU
    {

        #region Constructor

        /// <summary>
        /// Stores the shared helper, company, application, view type and item code, then wires
        /// events and builds the form. The item code is used as given in the form title and, with
        /// single quotes doubled, inside the SQL text.
        /// </summary>
        public CALRALOR_MatlPlanOrderRecLU(ref CalsaZo.CalsaZo calsaZo, ref SAPbobsCOM.Company sboCompany, ref SAPbouiCOM.Application sboApplication, CALRALOR_MatlPlanOrderRecLU.LUType lookupType, string itemCode)
        {
            this._calsaZo = calsaZo;
            this._sboCompany = sboCompany;
            this._sboApplication = sboApplication;
            this._passedType = lookupType;
            this._passedItem = itemCode;

            // Event wiring comes before the form exists. ItemEvent and MenuEvent both return
            // without acting while _form is still null, so events that arrive before CreateForm
            // assigns it are skipped.
            AddEventHandlers();
            InitializeForm();
        }

        #endregion

        #region Constants

        private const string _FORM_XML = "CALRALOR_MatlPlanOrderRecLUForm.xml";
        /// <summary>
        /// Used both as the FormType of the creation parameters and as the key passed to
        /// GetNewFormUid, so every instance of this window shares one form type but gets its own
        /// unique ID.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_MPlan_OrdRecLU";
        private const string _MENU_ID = "CALRALOR_AMMP_ORDER_RECLU";
        
        #endregion

        #region Properties

        /// <summary>
        /// Static, so callers can recognise this window's form type without holding an instance.
        /// </summary>
        public static string FormType
        {
            get { return _FORM_TYPE; }
        }

        /// <summary>
        /// Static access to the menu ID that MenuEvent compares against.
        /// </summary>
        public static string MenuId
        {
            get { return _MENU_ID; }
        }
        #endregion

        #region Variables

        private CalsaZo.CalsaZo _calsaZo;
        private SAPbobsCOM.Company _sboCompany;
        private SAPbouiCOM.Application _sboApplication;
        /// <summary>
        /// Assigned by CreateForm and set back to null by Dispose. The null check on it in the
        /// event handlers decides whether events are processed at all.
        /// </summary>
        private SAPbouiCOM.Form _form;

        /// <summary>
        /// Chooses the query, the title, the column bindings, the hidden columns and the link
        /// target. It is fixed for the life of the instance.
        /// </summary>
        private LUType _passedType;
        /// <summary>
        /// The item code that every query filters on and that the window title shows.
        /// </summary>
        private string _passedItem;
        
        #endregion

        #region  Form Initialization
        
        /// <summary>
        /// Shows a wait message, builds the form, turns off some menu entries, fills the matrix and
        /// then shows the form. CreateForm reports its own errors and does not rethrow them, so
        /// _form can still be null here. The first EnableMenu call would then throw, and this catch
        /// reports "Form Load Failed".
        /// </summary>
        private void InitializeForm()
        {
            FormCreationParams oCreationPars = null;

            try
            {
                _calsaZo.UpdateStatus("Loading Form. Please Wait...", BoStatusBarMessageType.smt_Warning);

                CreateForm();

                // Turns off six menu entries by ID for this form only, before any data is shown.
                _form.EnableMenu("1282", false);
                _form.EnableMenu("1281", false);
                _form.EnableMenu("4870", false);
                _form.EnableMenu("1299", false);
                _form.EnableMenu("1292", false);
                _form.EnableMenu("772", false);

                // Loads the rows before the form is made visible, so the user first sees a filled
                // list.
                LoadMatrix();
            
                _form.Visible = true;
                _form.Update();
            }

            catch (Exception Ex)
            {
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
            }
            finally
            {
                ReleaseComObject(oCreationPars);
            }
        }

        /// <summary>
        /// Creates the one data table that every matrix column binds to. It declares the combined
        /// set of columns used by all four views. It must run before CreateForm binds columns,
        /// because each DataBind.Bind call names a column of "Lookup".
        /// </summary>
        private void AddDataSourceToForm()
        {
            //only one datasource will be needed for this form
            _form.DataSources.DataTables.Add("Lookup");

            //Populate the  datasource with the columns needed
            DataColumns lDataColumns = _form.DataSources.DataTables.Item("Lookup").Columns;
            // Filled by row_number() in every query, so the "#" column shows 1, 2, 3 and so on for
            // whichever view is loaded.
            lDataColumns.Add("RowNum", BoFieldsType.ft_Integer, 254);
            lDataColumns.Add("DocNum", BoFieldsType.ft_AlphaNumeric, 254);
            lDataColumns.Add("PONum", BoFieldsType.ft_AlphaNumeric, 254);
            lDataColumns.Add("PrdONum", BoFieldsType.ft_AlphaNumeric, 254);
            lDataColumns.Add("Status", BoFieldsType.ft_AlphaNumeric, 254);
            lDataColumns.Add("CardCode", BoFieldsType.ft_AlphaNumeric, 254);
            lDataColumns.Add("CardName", BoFieldsType.ft_AlphaNumeric, 254);
            lDataColumns.Add("Quantity", BoFieldsType.ft_Quantity, 254);
            lDataColumns.Add("INMPrice", BoFieldsType.ft_Price, 254);
            lDataColumns.Add("DocDate", BoFieldsType.ft_Date, 254);
            lDataColumns.Add("OpenQty", BoFieldsType.ft_Float, 254);
            lDataColumns.Add("DocDueDate", BoFieldsType.ft_Date, 254);
            lDataColumns.Add("WhsCode", BoFieldsType.ft_AlphaNumeric, 254);
            lDataColumns.Add("OnHand", BoFieldsType.ft_Float, 254);
            lDataColumns.Add("OnOrder", BoFieldsType.ft_Float, 254);
            lDataColumns.Add("U_LBSISSQ", BoFieldsType.ft_Float, 254);
            lDataColumns = null;
        }

        /// <summary>
        /// Clears the matrix, builds the query and title for the current view, runs the query into
        /// "Lookup", binds the view's columns, hides the rest and copies the rows into the matrix.
        /// The form stays frozen for the whole refresh. The finally block unfreezes it, so an error
        /// does not leave it stuck.
        /// </summary>
        private void LoadMatrix()
        {
            Matrix lMatrix = null;
            string lQuery = "";

            try
            {
                _form.Freeze(true);

                lMatrix = (Matrix)_form.Items.Item("mtxLU").Specific;
                lMatrix.Clear();

                // The enum declares exactly four values and each one has a case here. Each case
                // sets both the SQL text and the window title.
                switch (_passedType)
                {
                    case LUType.PurchaseOrder:
                        // Open lines of purchase orders whose header is open and not cancelled,
                        // keeping only lines with OpenQty above zero. The line ship date is
                        // returned as DocDueDate, and rows are numbered by the header due date.
                        // The order's DocEntry goes into PONum for the hidden link column, and
                        // PrdONum is an empty string so the bound column still exists. Doubling
                        // quotes turns an item code like AB'C into AB''C inside the literal.
                        lQuery = "SELECT cast(row_number() OVER(ORDER BY OPOR.DocDueDate) as int) as 'RowNum',        OPOR.DocNum, POR1.ShipDate 'DocDueDate', cast(POR1.OpenQty as numeric(19,2)) as 'OpenQty',        OPOR.DocEntry as 'PONum', cast('' as nvarchar(10)) as 'PrdONum' FROM dbo.POR1 with (nolock) INNER JOIN dbo.OPOR with (nolock) ON OPOR.DocEntry = POR1.DocEntry WHERE POR1.ItemCode = '" + _passedItem.Replace("'", "''") + "' AND OPOR.DocStatus = 'O' AND OPOR.Canceled = 'N' AND POR1.OpenQty > 0 ";
                        _form.Title = "Open Purchase Orders for item: " + _passedItem;
                        break;
                    case LUType.ProductionOrder:
                        // Combines two sets with UNION ALL. The first holds production orders that
                        // use the item as a component line, where remaining equals PlannedQty
                        // minus IssuedQty (planned 10, issued 4 gives 6). The second holds orders
                        // that produce the item, where remaining equals PlannedQty minus CmpltQty.
                        // Only status R or P orders with remaining above zero are kept, and the
                        // status letter becomes Released or Planned. The DocEntry of each order
                        // goes into PrdONum for the link.
                        lQuery = "SELECT cast(row_number() OVER(ORDER BY A.DueDate) as int) as 'RowNum',        A.DocNum, A.DueDate as 'DocDueDate', cast(A.Qty as numeric(19,2)) as 'OpenQty',        A.PONum, A.PrdONum, A.Status FROM   (SELECT OWOR.DocNum, OWOR.DueDate, (WOR1.PlannedQty - WOR1.IssuedQty) 'Qty',           cast('' as nvarchar(10)) as 'PONum', OWOR.DocEntry as 'PrdONum',    (case OWOR.Status when 'R' then 'Released' when 'P' then 'Planned' else '' end) 'Status'    FROM dbo.WOR1 with (nolock)    INNER JOIN dbo.OWOR with (nolock) ON OWOR.DocEntry = WOR1.DocEntry    WHERE WOR1.ItemCode = '" + _passedItem.Replace("'", "''") + "'    AND OWOR.Status IN ('R','P')    AND (WOR1.PlannedQty - WOR1.IssuedQty) > 0    UNION ALL    SELECT OWOR.DocNum, OWOR.DueDate, (OWOR.PlannedQty - OWOR.CmpltQty) 'Qty',           cast('' as nvarchar(10)) as 'PONum', OWOR.DocEntry as 'PrdONum',    (case OWOR.Status when 'R' then 'Released' when 'P' then 'Planned' else '' end) 'Status'    FROM dbo.OWOR with (nolock)    WHERE OWOR.ItemCode = '" + _passedItem.Replace("'", "''") + "'    AND OWOR.Status IN ('R','P')    AND (OWOR.PlannedQty - OWOR.CmpltQty) > 0   ) as A ";
                        _form.Title = "Open Production Orders for item: " + _passedItem;
                        break;
                    case LUType.QuantityOnHand:
                        // One row per warehouse record of the item, numbered by warehouse code.
                        // OnHand, OnOrder and U_LBSISSQ are cast to numeric(19,0), so fractions
                        // are rounded to whole numbers (12.6 shows as 13). A null U_LBSISSQ shows
                        // as 0.
                        lQuery = "SELECT cast(row_number() OVER(ORDER BY WhsCode) as int) as 'RowNum',        WhsCode, cast(OnHand as numeric(19,0)) as 'OnHand',        cast(OnOrder as numeric(19,0)) as 'OnOrder',        cast(isnull(U_LBSISSQ, 0) as numeric(19,0)) as 'U_LBSISSQ' FROM dbo.OITW with (nolock) WHERE ItemCode = '" + _passedItem.Replace("'", "''") + "' ";
                        _form.Title = "Quantity On Hand for item: " + _passedItem;
                        break;
                    case LUType.LastPurchases:
                        // Purchase order lines for the item whose header DocDate falls between two
                        // years before today and today. Converting with style 101 and back strips
                        // the time, so on day D the range runs from midnight of D minus two years
                        // to midnight of D. There is no status filter, so closed orders appear
                        // too. The newest DocEntry comes first, both in the numbering and in the
                        // row order.
                        lQuery = "SELECT cast(row_number() OVER(ORDER BY OPOR.DocEntry DESC) as int) as 'RowNum',        OPOR.DocEntry, OPOR.DocNum, OPOR.CardCode, OCRD.CardName,        POR1.Quantity, POR1.INMPrice, OPOR.DocDate, OPOR.DocDueDate FROM dbo.POR1 with (nolock) INNER JOIN dbo.OPOR with (nolock) ON OPOR.DocEntry = POR1.DocEntry INNER JOIN dbo.OCRD with (nolock) ON OCRD.CardCode = OPOR.CardCode WHERE POR1.ItemCode = '" + _passedItem.Replace("'", "''") + "' AND OPOR.DocDate BETWEEN DATEADD(YYYY,-2,CAST(convert(char(10),GETDATE(),101) as datetime)) AND CAST(convert(char(10),GETDATE(),101) as datetime) ORDER BY OPOR.DocEntry DESC ";
                        _form.Title = "Last Purchases for item: " + _passedItem;
                        break;
                }

                // Runs the query text into the "Lookup" table that all columns are bound to.
                _form.DataSources.DataTables.Item("Lookup").ExecuteQuery(lQuery);

                lMatrix = (Matrix)_form.Items.Item("mtxLU").Specific;
                SAPbouiCOM.Columns lColumns = lMatrix.Columns;
                // The "#" column is bound to RowNum in every view.
                lColumns.Item("clHash").DataBind.Bind("Lookup", "RowNum");

                // Binds only the columns the current view uses to its query's column names.
                // LastPurchases binds the hidden clPONum to DocEntry, because that query has no
                // PONum column. PurchaseOrder falls to default, whose bindings match the columns
                // that query returns.
                switch (_passedType)
                {
                    case LUType.QuantityOnHand:
                        lColumns.Item("clWhs").DataBind.Bind("Lookup", "WhsCode");
                        lColumns.Item("clOnHand").DataBind.Bind("Lookup", "OnHand");
                        lColumns.Item("clOnOrder").DataBind.Bind("Lookup", "OnOrder");
                        lColumns.Item("clSafeStk").DataBind.Bind("Lookup", "U_LBSISSQ");
                        break;

                    case LUType.ProductionOrder:
                        lColumns.Item("clDocNum").DataBind.Bind("Lookup", "DocNum");
                        lColumns.Item("clQtyRem").DataBind.Bind("Lookup", "OpenQty");
                        lColumns.Item("clDueDate").DataBind.Bind("Lookup", "DocDueDate");
                        lColumns.Item("clPONum").DataBind.Bind("Lookup", "PONum");
                        lColumns.Item("clPrdONum").DataBind.Bind("Lookup", "PrdONum");
                        lColumns.Item("clStatus").DataBind.Bind("Lookup", "Status");
                        break;

                    case LUType.LastPurchases:
                        lColumns.Item("clDocNum").DataBind.Bind("Lookup", "DocNum");
                        lColumns.Item("clPONum").DataBind.Bind("Lookup", "DocEntry");
                        lColumns.Item("clCardCd").DataBind.Bind("Lookup", "CardCode");
                        lColumns.Item("clCardNm").DataBind.Bind("Lookup", "CardName");
                        lColumns.Item("clQty").DataBind.Bind("Lookup", "Quantity");
                        lColumns.Item("clPrice").DataBind.Bind("Lookup", "INMPrice");
                        lColumns.Item("clDocDt").DataBind.Bind("Lookup", "DocDate");
                        lColumns.Item("clDueDate").DataBind.Bind("Lookup", "DocDueDate");
                        break;

                    default:
                        lColumns.Item("clDocNum").DataBind.Bind("Lookup", "DocNum");
                        lColumns.Item("clQtyRem").DataBind.Bind("Lookup", "OpenQty");
                        lColumns.Item("clDueDate").DataBind.Bind("Lookup", "DocDueDate");
                        lColumns.Item("clPONum").DataBind.Bind("Lookup", "PONum");
                        lColumns.Item("clPrdONum").DataBind.Bind("Lookup", "PrdONum");
                        break;
                }
                lColumns = null;

                // Column visibility is set before the rows are loaded, while the form is still
                // frozen.
                HideMatrixColumns();

                // Copies the data table rows into the matrix, then fits column widths to the
                // loaded values.
                lMatrix.LoadFromDataSource();
                lMatrix.AutoResizeColumns();
            }

            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Releases the matrix wrapper and unfreezes the form, whether or not the load
                // succeeded.
                ReleaseComObject(lMatrix);
                _form.Freeze(false);
            }
        }

        /// <summary>
        /// Hides the columns that do not belong to the current view. PurchaseOrder keeps document,
        /// remaining and due date. ProductionOrder also keeps status. QuantityOnHand keeps
        /// warehouse, in stock, ordered and safety stock. LastPurchases keeps document, vendor,
        /// vendor name, quantity, price, document date and due date. The "#" column is never
        /// hidden.
        /// </summary>
        private void HideMatrixColumns()
        {
            Matrix lMatrix = null;

            try
            {
                lMatrix = (Matrix)_form.Items.Item("mtxLU").Specific;

                SAPbouiCOM.Columns lColumns = lMatrix.Columns;

                switch (_passedType)
                {
                    case LUType.PurchaseOrder:
                        lColumns.Item("clWhs").Visible = false;
                        lColumns.Item("clOnHand").Visible = false;
                        lColumns.Item("clOnOrder").Visible = false;
                        lColumns.Item("clSafeStk").Visible = false;
                        lColumns.Item("clStatus").Visible = false;
                        lColumns.Item("clCardCd").Visible = false;
                        lColumns.Item("clCardNm").Visible = false;
                        lColumns.Item("clQty").Visible = false;
                        lColumns.Item("clPrice").Visible = false;
                        lColumns.Item("clDocDt").Visible = false;
                        break;
                    case LUType.ProductionOrder:
                        lColumns.Item("clWhs").Visible = false;
                        lColumns.Item("clOnHand").Visible = false;
                        lColumns.Item("clOnOrder").Visible = false;
                        lColumns.Item("clSafeStk").Visible = false;
                        lColumns.Item("clCardCd").Visible = false;
                        lColumns.Item("clCardNm").Visible = false;
                        lColumns.Item("clQty").Visible = false;
                        lColumns.Item("clPrice").Visible = false;
                        lColumns.Item("clDocDt").Visible = false;
                        break;
                    case LUType.QuantityOnHand:
                        lColumns.Item("clDocNum").Visible = false;
                        lColumns.Item("clQtyRem").Visible = false;
                        lColumns.Item("clDueDate").Visible = false;
                        lColumns.Item("clStatus").Visible = false;
                        lColumns.Item("clCardCd").Visible = false;
                        lColumns.Item("clCardNm").Visible = false;
                        lColumns.Item("clQty").Visible = false;
                        lColumns.Item("clPrice").Visible = false;
                        lColumns.Item("clDocDt").Visible = false;
                        break;
                    case LUType.LastPurchases:
                        lColumns.Item("clQtyRem").Visible = false;
                        lColumns.Item("clStatus").Visible = false;
                        lColumns.Item("clWhs").Visible = false;
                        lColumns.Item("clOnHand").Visible = false;
                        lColumns.Item("clOnOrder").Visible = false;
                        lColumns.Item("clSafeStk").Visible = false;
                        break;
                }
                lColumns = null;

                // Both linked-key columns are hidden in every view. HandleMatrixLinkPressedEvent
                // shows one of them only for the moment it clicks its cell.
                lMatrix.Columns.Item("clPONum").Visible = false;
                lMatrix.Columns.Item("clPrdONum").Visible = false;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(lMatrix);
            }
        }
        
        #endregion

        #region Event Handlers
        
        /// <summary>
        /// Selects which lookup the window shows. QuantityOnHand is 0 and is the default value of
        /// an LUType field.
        /// </summary>
        public enum LUType
        {
            QuantityOnHand = 0, PurchaseOrder = 1, ProductionOrder = 2, LastPurchases = 3
        }

        #region MenuEvents

        /// <summary>
        /// Acts only while the form exists and is the selected form, and compares the menu ID with
        /// _MENU_ID in both the before and after phases.
        /// </summary>
        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if ((_form != null) && (_form.Selected == true))
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.MenuUID)
                        {
                            case _MENU_ID:
                                break;
                        }
                    }
                    else
                    {
                        switch (pVal.MenuUID)
                        {
                            case _MENU_ID:
                                break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
            }
        }
        #endregion

        #region Item Events

        /// <summary>
        /// Handles only events whose FormUID matches this form. Item press, form close and click
        /// are handled before the action, so BubbleEvent can still be changed there. Form
        /// activation, key down and link presses are handled after the action.
        /// </summary>
        private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                if ((_form != null) && (_form.UniqueID == FormUID))
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.EventType)
                        {
                            case SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED:
                                HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case SAPbouiCOM.BoEventTypes.et_FORM_CLOSE:
                                // Clears _form as the close starts, so any later event for this
                                // form UID fails the null check and is ignored.
                                Dispose();
                                break;

                            case SAPbouiCOM.BoEventTypes.et_CLICK:
                                HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;
                        }
                    }
                    else
                    {
                        switch (pVal.EventType)
                        {
                            case SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE:
                                HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case SAPbouiCOM.BoEventTypes.et_KEY_DOWN:
                                HandleKeyDownEvent(FormUID, ref pVal, ref BubbleEvent);
                                break;

                            case SAPbouiCOM.BoEventTypes.et_MATRIX_LINK_PRESSED:
                                HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                                BubbleEvent = false;
                                break;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
            }
        }

        #region  Item Event Handlers

        private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {

            }
            catch (Exception Ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
            }
        }

        /// <summary>
        /// OK (item "1") and Cancel both close the form and set BubbleEvent to false, so the
        /// default behaviour of button "1" does not run. Nothing is written back anywhere; the
        /// window is only for viewing.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                var itemId = pVal.ItemUID;
                if (itemId == "1")
                {
                    _form.Close();
                    BubbleEvent = false;
                }
                else if (itemId == "Cancel")
                {
                    _form.Close();
                    BubbleEvent = false;
                }
            }
            catch (Exception Ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
            }


        }


        private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {

            }
            catch (Exception Ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
            }


        }


        private void HandleKeyDownEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {

                // Character code 13 (carriage return) simulates a click on the OK button, so
                // pressing Enter closes the window the same way OK does.
                if (pVal.CharPressed == 13)
                    _form.Items.Item("1").Click();
            }
            catch (Exception Ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
            }
        }

        /// <summary>
        /// Makes the document-number links open the matching document. clDocNum's own link object
        /// is lf_None. For purchase order views, the same row of the hidden clPONum column (linked
        /// to purchase orders) is clicked as a link. For production orders, clPrdONum (linked to
        /// production orders) is used. QuantityOnHand has no case, so a link press there does
        /// nothing. Links in other columns, such as the vendor, are not redirected here.
        /// </summary>
        private void HandleMatrixLinkPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            Matrix oMatrix = null;
            string lColumnUID = "";

            try
            {
                oMatrix = (Matrix)_form.Items.Item("mtxLU").Specific;
                lColumnUID = pVal.ColUID;

                if (lColumnUID == "clDocNum")
                {
                    // Freezing hides the brief show, click and hide of the helper column from the
                    // user.
                    _form.Freeze(true);
                    switch (_passedType)
                    {
                        case LUType.PurchaseOrder:
                        case LUType.LastPurchases:
                            // The helper column is made visible only for the linked click on row
                            // pVal.Row, then hidden again.
                            oMatrix.Columns.Item("clPONum").Visible = true;
                            oMatrix.Columns.Item("clPONum").Cells.Item(pVal.Row).Click(BoCellClickType.ct_Linked);
                            oMatrix.Columns.Item("clPONum").Visible = false;
                            break;
                        case LUType.ProductionOrder:
                            oMatrix.Columns.Item("clPrdONum").Visible = true;
                            oMatrix.Columns.Item("clPrdONum").Cells.Item(pVal.Row).Click(BoCellClickType.ct_Linked);
                            oMatrix.Columns.Item("clPrdONum").Visible = false;
                            break;

                    }
                    _form.Freeze(false);
                }
            }


            catch (Exception ex)
            {
                // Unfreezes here as well, because an exception skips the Freeze(false) at the end
                // of the try block.
                _form.Freeze(false);
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                ReleaseComObject(oMatrix);
            }
        }

        #endregion

        #endregion

        #endregion

        #region Supporting Functions

        /// <summary>
        /// Only drops the reference to the form; the COM form object is not released here. After
        /// this, every event handler's null check stops processing for this instance.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception Ex)
            {
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), Ex);
            }
        }

        /// <summary>
        /// Passes every wrapper through the shared helper's release method with its second argument
        /// false. The finally blocks in this class call it even for variables that may still be
        /// null.
        /// </summary>
        private void ReleaseComObject(object comObject)
        {
            _calsaZo.ReleaseComObject(ref comObject, false);
        }

        #endregion

        #region Create Form
        
        /// <summary>
        /// Builds the window entirely in code: a fixed-border form with a unique ID, the "Lookup"
        /// data table, a 500 by 355 layout, a 480 by 270 matrix at (10,10) with sixteen read-only
        /// columns, and OK and Cancel buttons. Any error is reported and not rethrown, so
        /// InitializeForm continues with _form possibly null or only partly built.
        /// </summary>
        private void CreateForm()
        {
            SAPbouiCOM.FormCreationParams creationPackage = null;
            SAPbouiCOM.Item oTempItem;
            SAPbouiCOM.Button oButton;
            SAPbouiCOM.Column oColumn;
            SAPbouiCOM.Columns oColumns;
            SAPbouiCOM.Matrix oMatrix;

            SAPbouiCOM.LinkedButton olinkedbutton;

            oTempItem = null;
            SAPbouiCOM.StaticText oStaticText = null;

            oButton = null;
            oMatrix = null;
            oColumns = null;
            oColumn = null;
            olinkedbutton = null;

            try
            {
                creationPackage = ((SAPbouiCOM.FormCreationParams)(_sboApplication.CreateObject(SAPbouiCOM.BoCreatableObjectType.cot_FormCreationParams)));
                creationPackage.BorderStyle = BoFormBorderStyle.fbs_Fixed;
                creationPackage.FormType = _FORM_TYPE;

                bool formCreated = false;
                int loadErrors = 0;

                // Each try asks for a new unique form ID and pauses one second after a failure.
                // The loop ends once AddEx succeeds, or gives up after the third failure.
                while (!formCreated)
                {
                    // Create form
                    try
                    {
                        // A fresh unique ID on each attempt means a failure caused by an ID clash
                        // is not repeated with the same ID.
                        creationPackage.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                        _form = _sboApplication.Forms.AddEx(creationPackage);
                        formCreated = true;
                    }
                    catch (Exception Ex)
                    {
                        System.Threading.Thread.Sleep(1000);
                        loadErrors += 1;
                        // A trace: the first and second failures sleep and retry; the third
                        // failure sleeps and then rethrows to the outer catch. That makes at most
                        // three AddEx attempts and about three seconds of waiting before giving
                        // up.
                        if (loadErrors >= 3)
                            throw;
                    }
                }

                // Must come right after the form exists and before any column is bound to
                // "Lookup".
                AddDataSourceToForm();//only one datasource is needed for this form

                _form.Title = "";
                _form.Width = 500;
                _form.Height = 355;
                // Automatic management is off, and the form is put in OK mode, since nothing on it
                // is edited.
                _form.AutoManaged = false;
                _form.Mode = BoFormMode.fm_OK_MODE;

                #region Columns

                oTempItem = _form.Items.Add("mtxLU", SAPbouiCOM.BoFormItemTypes.it_MATRIX);
                oTempItem.Left = 10;
                oTempItem.Height = 270;
                oTempItem.Top = 10;
                oTempItem.Width = 480;
                // Changes in the matrix do not switch the form out of OK mode.
                oTempItem.AffectsFormMode = false;
                oMatrix = ((SAPbouiCOM.Matrix)(oTempItem.Specific));
                oMatrix.SelectionMode = SAPbouiCOM.BoMatrixSelect.ms_Auto;
                oColumns = oMatrix.Columns;

                // Columns are added in display order. Each is non-editable and bound at creation
                // to a "Lookup" column. LoadMatrix rebinds the ones the chosen view uses, and
                // HideMatrixColumns hides the rest.
                oColumn = oColumns.Add("clHash", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "#";
                oColumn.Width = 20;
                oColumn.DataBind.Bind("Lookup", "RowNum");
                ReleaseComObject(oColumn);

                // Shows the document number as a link but with lf_None, so clicking it opens
                // nothing by itself. HandleMatrixLinkPressedEvent forwards the click to clPONum or
                // clPrdONum.
                oColumn = oColumns.Add("clDocNum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Document #";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "DocNum");
                olinkedbutton = ((SAPbouiCOM.LinkedButton)(oColumn.ExtendedObject));
                olinkedbutton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_None;
                ReleaseComObject(olinkedbutton);
                ReleaseComObject(oColumn);

                // Has no caption and is always hidden. It holds the purchase order DocEntry and is
                // linked to purchase orders, so a linked click on it opens that order.
                oColumn = oColumns.Add("clPONum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "PONum");
                olinkedbutton = ((SAPbouiCOM.LinkedButton)(oColumn.ExtendedObject));
                olinkedbutton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_PurchaseOrder;
                ReleaseComObject(olinkedbutton);
                ReleaseComObject(oColumn);

                // Hidden helper column for the production order DocEntry, linked to production
                // orders.
                oColumn = oColumns.Add("clPrdONum", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "PrdONum");
                olinkedbutton = ((SAPbouiCOM.LinkedButton)(oColumn.ExtendedObject));
                olinkedbutton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_ProductionOrder;
                ReleaseComObject(olinkedbutton);
                ReleaseComObject(oColumn);

                // Vendor code column linked to business partners. Its own link is handled by the
                // application and not by this class.
                oColumn = oColumns.Add("clCardCd", SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Vendor";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "CardCode");
                olinkedbutton = ((SAPbouiCOM.LinkedButton)(oColumn.ExtendedObject));
                olinkedbutton.LinkedObject = SAPbouiCOM.BoLinkedObject.lf_BusinessPartner;
                ReleaseComObject(olinkedbutton);
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clCardNm", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Vendor Name";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "CardName");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clQty", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Quantity";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "Quantity");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clPrice", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Price";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "INMPrice");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clDocDt", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Doc Date";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "DocDate");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clStatus", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Status";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "Status");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clQtyRem", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Qty Remaining";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "OpenQty");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clDueDate", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Due Date";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "DocDueDate");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clWhs", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Whse";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "WhsCode");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clOnHand", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "In Stock";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "OnHand");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clOnOrder", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Ordered";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "OnOrder");
                ReleaseComObject(oColumn);

                oColumn = oColumns.Add("clSafeStk", SAPbouiCOM.BoFormItemTypes.it_EDIT);
                oColumn.Editable = false;
                oColumn.TitleObject.Caption = "Safety Stock";
                oColumn.Width = 100;
                oColumn.DataBind.Bind("Lookup", "U_LBSISSQ");
                ReleaseComObject(oColumn);

                // The matrix wrappers are released once the columns are built. LoadMatrix and the
                // event handlers fetch fresh wrappers from the form whenever they need the matrix.
                ReleaseComObject(oColumns);
                ReleaseComObject(oMatrix);
                ReleaseComObject(oTempItem);
                #endregion Columns

                #region Buttons

                // Item UID "1" is the ID that HandleItemPressedEvent treats as OK and that
                // HandleKeyDownEvent clicks when Enter is pressed.
                oTempItem = _form.Items.Add("1", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                oTempItem.Height = 19;
                oTempItem.Left = 10;
                oTempItem.Top = 295;
                oTempItem.Width = 65;
                oButton = ((SAPbouiCOM.Button)(oTempItem.Specific));
                oButton.Caption = "OK";
                ReleaseComObject(oButton);
                ReleaseComObject(oTempItem);

                // Its UID "Cancel" is matched directly in HandleItemPressedEvent.
                oTempItem = _form.Items.Add("Cancel", SAPbouiCOM.BoFormItemTypes.it_BUTTON);
                oTempItem.Height = 19;
                oTempItem.Left = 80;
                oTempItem.Top = 295;
                oTempItem.Width = 65;
                oButton = ((SAPbouiCOM.Button)(oTempItem.Specific));
                oButton.Caption = "Cancel";
                ReleaseComObject(oButton);
                ReleaseComObject(oTempItem);

                #endregion Buttons
            }
            catch (Exception ex)
            {
                // Reports the failure and returns normally, so the caller cannot tell from this
                // method alone whether the form was built.
                _calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Releases every wrapper still held, including those already released in the try
                // block and those never assigned, whether the build finished or failed.
                ReleaseComObject(olinkedbutton);
                ReleaseComObject(oColumn);
                ReleaseComObject(oColumns);
                ReleaseComObject(oMatrix);
                ReleaseComObject(oButton);
                ReleaseComObject(oStaticText);
                ReleaseComObject(oTempItem);
                ReleaseComObject(creationPackage);
            }
        }

        #endregion Create Form

    }

}
