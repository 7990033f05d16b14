/*
 * Builds the SQL text fragments that filter and number the rows of the order recommendation matrix
 * from the form's user data sources, and handles row right-clicks, column visibility and
 * select-all on that matrix. BuildMatrixWHERE returns a WHERE clause built from the filter fields,
 * and BuildMatrixORDERBY returns a SELECT head that numbers rows by the chosen sort, ending in "AS
 * RowNum, " so a column list must follow it. The members share _form and _calsaZo, and
 * _rowSelected and _allSelected carry state between events. Methods that freeze the form unfreeze
 * it in finally, so a failure does not leave the form frozen.
 */
using SAPbouiCOM;
using System;
using Microsoft.VisualBasic;
using CalsaZo;


namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanOrderRec
    {

        #region " Common "

        /// <summary>
        /// Each filter field holding "All" or empty adds nothing; any other value adds an AND
        /// clause, with single quotes doubled so a value such as O'Neil becomes 'O''Neil'.
        /// </summary>
        private string BuildMatrixWHERE()
        {
            // retVal and where are kept apart so the catch block can still return the clauses
            // appended before the failure.
            string retVal = "";
            string where = "";

            try
            {
                // All the filter values are read through ValueEx from this collection, so each
                // field name below must exist as a user data source on the form.
                SAPbouiCOM.UserDataSources userForm = _form.DataSources.UserDataSources; //set reference to form's user data collection

                where = "WHERE 1=1 ";


                // Supply type is the one filter that still adds a clause on "All": it drops rows
                // whose type is PHTM, while a specific choice matches that type only.
                if (userForm.Item("U_sSupType").ValueEx == "All")
                    where += "AND PEGO.U_SupType <> 'PHTM' ";
                else
                    where += "AND PEGO.U_SupType = '" + userForm.Item("U_sSupType").ValueEx.Replace("'", "''") + "' ";

                if (userForm.Item("U_sItemGrp").ValueEx != "All")
                    where += "AND OITM.ItmsGrpCod = '" + userForm.Item("U_sItemGrp").ValueEx.Replace("'", "''") + "' ";

                if (userForm.Item("U_sWhse").ValueEx != "All")
                    where += "AND PEGO.U_SupWhs = '" + userForm.Item("U_sWhse").ValueEx.Replace("'", "''") + "' ";

                // The order-by date range is inclusive at both ends, and either bound may be given
                // alone; the value is inserted as a quoted string.
                if (userForm.Item("U_sOrdBySt").ValueEx != "")
                    where += "AND PEGO.U_OrderByDate >= '" + userForm.Item("U_sOrdBySt").ValueEx.Replace("'", "''") + "' ";

                if (userForm.Item("U_sOrdByDt").ValueEx != "")
                    where += "AND PEGO.U_OrderByDate <= '" + userForm.Item("U_sOrdByDt").ValueEx.Replace("'", "''") + "' ";

                if (userForm.Item("U_sPlanner").ValueEx != "All")
                    where += "AND OITM.U_CALRALORPlanner = '" + userForm.Item("U_sPlanner").ValueEx.Replace("'", "''") + "' ";

                // After the source warehouse come the item code and vendor filters, which apply on
                // a non-empty value, and the order interval, which applies on any value other than
                // "All".
                if(userForm.Item("U_sSrcWhs").ValueEx != "All")
                    where += "AND PEGO.U_SourceWhs = '" + userForm.Item("U_sSrcWhs").ValueEx.Replace("'", "''") + "' ";

                //item code filter
                if (userForm.Item("U_sItemCd").ValueEx != "")
                    where += "AND PEGO.U_ItemCode = '" + userForm.Item("U_sItemCd").ValueEx.Replace("'", "''") + "' ";

                //vendor filter
                if (userForm.Item("U_sVendor").ValueEx != "")
                    where += "AND PEGO.U_CardCode = '" + userForm.Item("U_sVendor").ValueEx.Replace("'", "''") + "' ";

                //order interval filter
                if (userForm.Item("U_sOrdInt").ValueEx != "All")
                    where += "AND OITM.OrdrIntrvl = '" + userForm.Item("U_sOrdInt").ValueEx.Replace("'", "''") + "' ";


                //user defined filters (only add if defined)

                //oitw.udf filter
                if(_oitwUdfFilterField.Trim() != "")
                {
                    //at least one of the filters was specified
                    if (userForm.Item("U_sUdfF").ValueEx != "" || userForm.Item("U_sUdfT").ValueEx != "")
                    {
                        //both
                        if(userForm.Item("U_sUdfF").ValueEx != "" && userForm.Item("U_sUdfT").ValueEx != "")
                        {
                            where += "AND OITW." + _oitwUdfFilterField + " BETWEEN '" + userForm.Item("U_sUdfF").ValueEx.Replace("'", "''") + "' AND '" + userForm.Item("U_sUdfT").ValueEx.Replace("'", "''") + "' ";
                        }
                        else
                        {
                            //one
                            if (userForm.Item("U_sUdfF").ValueEx != "")
                                where += "AND OITW." + _oitwUdfFilterField + " >= '" + userForm.Item("U_sUdfF").ValueEx.Replace("'", "''") + "' ";
                            else
                                where += "AND OITW." + _oitwUdfFilterField + " <= '" + userForm.Item("U_sUdfT").ValueEx.Replace("'", "''") + "' ";
                        }
                    }

                    
                }

                //oitm.udf2 filter
                if (_oitmUdfFilterField.Trim() != "")
                {
                    //at least one of the filters was specified
                    if (userForm.Item("U_sUdf2F").ValueEx != "" || userForm.Item("U_sUdf2T").ValueEx != "")
                    {
                        //both
                        if (userForm.Item("U_sUdf2F").ValueEx != "" && userForm.Item("U_sUdf2T").ValueEx != "")
                        {
                            where += "AND OITM." + _oitmUdfFilterField + " BETWEEN '" + userForm.Item("U_sUdf2F").ValueEx.Replace("'", "''") + "' AND '" + userForm.Item("U_sUdf2T").ValueEx.Replace("'", "''") + "' ";
                        }
                        else
                        {
                            //one
                            if (userForm.Item("U_sUdf2F").ValueEx != "")
                                where += "AND OITM." + _oitmUdfFilterField + " >= '" + userForm.Item("U_sUdf2F").ValueEx.Replace("'", "''") + "' ";
                            else
                                where += "AND OITM." + _oitmUdfFilterField + " <= '" + userForm.Item("U_sUdf2T").ValueEx.Replace("'", "''") + "' ";
                        }
                    }
                }


                // Each UDF range filter is added only when its configured field name is non-blank
                // and at least one bound is filled in: both bounds give BETWEEN, a lone From gives
                // >=, a lone To gives <=. For example From "A" with To empty adds "AND
                // OITW.<field> >= 'A' ". The field names are inserted without quotes.
                retVal = where;

            }
            catch(Exception ex)
            {
                // The handler receives the class and method name, for example
                // "CALRALOR_MatlPlanOrderRec.BuildMatrixWHERE".
                _calsaZo.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                retVal = where;
            }

            return retVal;
        }

        /// <summary>
        /// The ordering lives inside row_number() OVER(...) and the value is cast to int as RowNum,
        /// so each sort option yields a row sequence in a RowNum column.
        /// </summary>
        private string BuildMatrixORDERBY()
        {
            string sort;

            try
            {
                // U_sSortBy holds a key such as "Vendor" or "Item", or a UDF description with its
                // spaces removed.
                string sortBy = _form.DataSources.UserDataSources.Item("U_sSortBy").ValueEx;

                // Each key has its own tie-break columns; "Item" orders by item code, then
                // order-by date, due date and supply type. A key that matches nothing falls
                // through to the vendor ordering.
                if(sortBy == "Vendor")
                    sort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";
                else if(sortBy == "Item")
                    sort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                else if(sortBy == "ItemDesc")
                    sort = "SELECT cast(row_number() OVER(ORDER BY OITM.ItemName, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                else if(sortBy == "OrderBy")
                    sort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_OrderByDate, PEGO.U_ItemCode, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                else if(sortBy == "Warehouse")
                    sort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_SupWhs, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                else if(sortBy == "SrcWhs")
                    sort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_SourceWhs, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                //oitw udf
                else if(sortBy == _oitwUdfFilterDesc.Replace(" ", ""))
                    sort = "SELECT cast(row_number() OVER(ORDER BY OITW." + _oitwUdfFilterField + ", PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                //oitm udf2
                else if(sortBy == _oitmUdfFilterDesc.Replace(" ", ""))
                    sort = "SELECT cast(row_number() OVER(ORDER BY OITM." + _oitmUdfFilterField + ", PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate, PEGO.U_SupType) as int) AS RowNum, ";
                //default is vendor
                else
                    sort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";

            }
            catch(Exception ex)
            {
                // On failure the vendor ordering is returned, so the caller still gets a usable
                // SELECT head.
                _calsaZo.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);

                //default is vendor
                sort = "SELECT cast(row_number() OVER(ORDER BY PEGO.U_CardCode, PEGO.U_SupType, PEGO.U_ItemCode, PEGO.U_OrderByDate, PEGO.U_DueDate) as int) AS RowNum, ";
            }

            return sort;
        }

        /// <summary>
        /// Only before-action events for this form are handled, and BubbleEvent is never changed,
        /// so the platform's own menu still opens.
        /// </summary>
        public void RightClickEvent(ref SAPbouiCOM.ContextMenuInfo eventInfo, ref bool BubbleEvent)
        {
            try
            {
                if (_form != null && _form.UniqueID == eventInfo.FormUID)
                {
                    if (eventInfo.BeforeAction == true)
                    {
                        // Row 0 is excluded, so a click on the matrix header or on any other item
                        // removes the custom entries instead of adding them.
                        if(eventInfo.ItemUID == "mtxOrdRec" && eventInfo.Row > 0)
                        {
                            ((SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific).SelectRow(eventInfo.Row, true, false);
                            // The row is selected on screen and stored in _rowSelected, which
                            // other members of the class can read once a menu entry is chosen.
                            _rowSelected = eventInfo.Row;

                            // The seven entries are added at positions 1 to 7, in the order
                            // listed.
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_QTY_ONHAND, 1);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_BP_SPEC_PRICE, 2);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_OPEN_PO, 3);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_OPEN_PRODORD, 4);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_LAST_PURCH, 5);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_ITEM_PEGGING, 6);
                            _calsaZo.AddRightClickMenu(ref _form, ref _rtClickMenu, _RTMENU_PROJ_AVAIL, 7);
                            
                        }
                        else
                        {
                            // Removing every entry here keeps the custom menu from appearing
                            // outside a data row of the matrix.
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_QTY_ONHAND);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_BP_SPEC_PRICE);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_OPEN_PO);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_OPEN_PRODORD);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_LAST_PURCH);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_ITEM_PEGGING);
                            _calsaZo.RemoveRightClickMenu(ref _form, _RTMENU_PROJ_AVAIL);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                _calsaZo.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        private void ShowHideColumns(bool @checked)
        {
            try
            {
                // The form is frozen so the column changes are applied in one repaint.
                _form.Freeze(true);

                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clEOQ").Visible = @checked;
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clOnHand").Visible = @checked;
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clOnOrder").Visible = @checked;
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clMinLvl").Visible = @checked;
                ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clMaxLvl").Visible = @checked;
                // With _numMthsAvg at 0 the average usage column stays hidden even when @checked
                // is true.
                if(_numMthsAvg > 0)
                    ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clAvgUse").Visible = @checked;
                else
                    ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clAvgUse").Visible = false;
                
            }
            catch(Exception ex)
            {
                _calsaZo.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                // Unfreezing in finally runs even if a column lookup throws.
                _form.Freeze(false);
            }

        }

        /// <summary>
        /// Only the form reference is cleared, so any later call that uses _form will fail.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch(Exception ex)
            {
                _calsaZo.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
        }

        /// <summary>
        /// Each call flips _allSelected and writes the new value to the select flag of every
        /// visible row, so calls alternate between select all and clear all.
        /// </summary>
        private void SelectItems()
        {
            SAPbouiCOM.Matrix mtx = null;

            try
            {
                _form.Freeze(true);

                int i;

                // The flip happens before the loop; starting from false, the first call sets every
                // row to "Y" and the second sets every row to "N".
                _allSelected = !_allSelected;

                mtx = (SAPbouiCOM.Matrix)_form.Items.Item("mtxOrdRec").Specific;
                // VisualRowCount is read once, so the loop covers the rows shown at the start,
                // from 1 to that count.
                int loopTo = mtx.VisualRowCount;

                for (i = 1; i <= loopTo; i ++)
                {
                    // GetLineData loads row i into the bound user data sources, U_Select is
                    // changed, and SetLineData writes it back; without the load and write-back the
                    // matrix row would not change.
                    mtx.GetLineData(i);

                    if (_allSelected)
                        _form.DataSources.UserDataSources.Item("U_Select").ValueEx = "Y";
                    else
                        _form.DataSources.UserDataSources.Item("U_Select").ValueEx = "N";

                    mtx.SetLineData(i);
                }
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(this.GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                _form.Freeze(false);
                // The matrix COM object is released in finally so it is released whether or not
                // the loop failed.
                object comObject = mtx;
                _calsaZo.ReleaseComObject(ref comObject);
            }

        }
        #endregion



    }
}
