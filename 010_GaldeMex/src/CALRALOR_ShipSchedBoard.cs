/*
 * Shows every open line of every open sales order in a read-only grid, earliest ship date first,
 * and reloads it when the client's refresh menu is chosen while this board is the active form. The
 * constructor subscribes the item and menu handlers first, then builds the form: a sizable window
 * with its own unique id, a grid bound to a data table, and a close button. LoadGrid fills the
 * table before the form is shown. The _form field is the state all handlers share: they ignore
 * events while it is null or belongs to another form, and ItemEvent clears it when the form
 * unloads.
 */
using System;
using System.Reflection;
using SAPbobsCOM;
using SAPbouiCOM;
using Application = SAPbouiCOM.Application;

namespace GaldeMex
{
    /// <summary>
    /// Shipping schedule board (menu under Sales): the open sales order lines in the order they
    /// are due to ship. The Refresh menu reloads the list.
    /// </summary>
    public partial class CALRALOR_ShipSchedBoard
    {
        /// <summary>
        /// The form type is also passed to GetNewFormUid, so each open board gets its own unique id
        /// while sharing this type.
        /// </summary>
        private const string _FORM_TYPE = "CALRALOR_ShipSchedBoard";
        private const string _MENU_ID = "CALRALOR_AMMP_SHIPSCHBOARD";
        /// <summary>
        /// MenuEvent compares the chosen menu id with this value to decide when to reload the grid.
        /// </summary>
        private const string _REFRESH_MENU = "1304";

        private CalsaZo.CalsaZo _calsaZo;
        private Company _sboCompany;
        private Application _sboApplication;
        private Form _form;

        public static string FormType
        {
            get { return _FORM_TYPE; }
        }

        public static string MenuId
        {
            get { return _MENU_ID; }
        }

        /// <summary>
        /// Handlers are attached before InitializeForm runs, so they may fire while _form is still
        /// null; their null checks cover that case.
        /// </summary>
        public CALRALOR_ShipSchedBoard(ref CalsaZo.CalsaZo calsaZo, ref Company sboCompany, ref Application sboApplication)
        {
            _calsaZo = calsaZo;
            _sboCompany = sboCompany;
            _sboApplication = sboApplication;

            AddEventHandlers();

            InitializeForm();
        }

        private void InitializeForm()
        {
            try
            {
                FormCreationParams creationParams = (FormCreationParams)_sboApplication.CreateObject(BoCreatableObjectType.cot_FormCreationParams);
                creationParams.BorderStyle = BoFormBorderStyle.fbs_Sizable;
                creationParams.UniqueID = _calsaZo.GetNewFormUid(_FORM_TYPE);
                creationParams.FormType = _FORM_TYPE;
                // The form stays hidden until Visible is set at the end, after the grid has been
                // filled.
                _form = _sboApplication.Forms.AddEx(creationParams);
                _form.Title = "AMMP Shipping Schedule Board";
                _form.Width = 750;
                _form.Height = 430;

                // LoadGrid finds this table again by the name "dtShip", so the name here and there
                // must match.
                _form.DataSources.DataTables.Add("dtShip");
                Item gridItem = _form.Items.Add("grdShip", BoFormItemTypes.it_GRID);
                gridItem.Left = 10;
                gridItem.Top = 10;
                gridItem.Width = 720;
                gridItem.Height = 340;
                ((Grid)gridItem.Specific).DataTable = _form.DataSources.DataTables.Item("dtShip");

                // The id "2" is the UI API's built-in cancel item, so the client closes the form
                // on click without a handler here.
                Item closeItem = _form.Items.Add("2", BoFormItemTypes.it_BUTTON);
                closeItem.Left = 10;
                closeItem.Top = 365;
                ((Button)closeItem.Specific).Caption = "Close";

                LoadGrid();

                _form.Visible = true;
                _calsaZo.UpdateStatus("Form Loaded Successfully", BoStatusBarMessageType.smt_Success);
            }
            catch (Exception ex)
            {
                // A failure at any step leaves whatever was built so far; the form is not made
                // visible.
                _calsaZo.UpdateStatus("Form Load Failed", BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException($"{GetType().Name}.{MethodBase.GetCurrentMethod().Name}", ex);
            }
        }

        /// <summary>
        /// Open lines of open sales orders, earliest ship date first.
        /// </summary>
        private void LoadGrid()
        {
            _form.DataSources.DataTables.Item("dtShip").ExecuteQuery(
                "SELECT RDR1.ShipDate AS 'Ship Date', ORDR.DocNum AS 'Sales Order', ORDR.CardCode AS 'Customer', ORDR.CardName AS 'Customer Name', " +
                "RDR1.ItemCode AS 'Item', RDR1.Dscription AS 'Description', RDR1.OpenQty AS 'Open Qty', RDR1.WhsCode AS 'Whse' " +
                "FROM ORDR JOIN RDR1 ON RDR1.DocEntry = ORDR.DocEntry " +
                "WHERE ORDR.DocStatus = 'O' AND RDR1.LineStatus = 'O' " +
                "ORDER BY RDR1.ShipDate, ORDR.DocNum, RDR1.LineNum");
        }

        private void MenuEvent(ref MenuEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                // Runs only after the client has handled the menu, and only while this board is
                // the selected form, so refreshing another window does not reload this grid.
                if (_form != null && _form.Selected && !pVal.BeforeAction && pVal.MenuUID == _REFRESH_MENU)
                {
                    LoadGrid();
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException($"{GetType().Name}.{MethodBase.GetCurrentMethod().Name}", ex);
            }
        }

        private void ItemEvent(string FormUID, ref ItemEvent pVal, ref bool BubbleEvent)
        {
            // Several boards can be open, so only events of this board's own form are handled.
            if (_form == null || _form.UniqueID != FormUID)
                return;
            // Clearing the field on unload makes later menu and item events for this board do
            // nothing.
            if (pVal.BeforeAction && pVal.EventType == BoEventTypes.et_FORM_UNLOAD)
                _form = null;
        }
    }
}
