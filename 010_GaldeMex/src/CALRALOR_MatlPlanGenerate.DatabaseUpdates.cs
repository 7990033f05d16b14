/*
 * Saves the material-planning setup form back to the company database through direct SQL run on
 * SAP Business One DI API recordsets. One method saves the parameter record. Another saves each
 * warehouse-priority row shown in the matrix. A third deletes the right-clicked warehouse row. The
 * last stamps generation start and end times. Text values go through EscapeSqlValue and numeric
 * ones through SqlNumber before being placed in a query. The data-changing steps run inside a
 * company transaction that is rolled back in the catch block. Each method releases its COM objects
 * in finally.
 */
using System;
using System.Globalization;
using Microsoft.VisualBasic;
using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanGenerate
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a T-SQL string literal, e.g. a'b
        /// becomes a''b. A null input returns null, and concatenating null in C# gives an empty
        /// string, so callers wrapping it in quotes send ''.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Checks that the value parses as a decimal under the invariant culture and returns it
        /// trimmed, to be placed unquoted in SQL. NumberStyles.Float allows surrounding spaces, a
        /// sign, a decimal point and an exponent but no thousands separator, so " 7 " yields "7",
        /// while "1,5", an empty string or null throw FormatException.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (value == null || !decimal.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new FormatException("Invalid numeric value: " + value);
            return value.Trim();
        }

        /// <summary>
        /// Reads every parameter from the form's user data sources and sends them as one positional
        /// argument list to CALRALOR_MaintainMatlPlanParams with action 'Update' and the record
        /// code. The argument order must match the procedure's parameter order exactly. After a
        /// successful commit the form returns to OK mode.
        /// </summary>
        private void UpdateMatlPlanParams()
        {
            SAPbobsCOM.Recordset objRecSet;
            string fcstCode;
            string poPriority;
            string soPriority;
            string quPriority;
            string prodOrderPriority;
            string prodCompPriority;
            string forecastPriority;
            string reqPriority;
            string apReservePriority;
            string arReservePriority;
            string ssPriority;
            string toPriority;
            string PODefSupplier;
            string PrdDelSupplier;
            string toDefSupplier;
            string POExDate;
            string PODelDate;
            string PrdExDate;
            string PrdDelDate;
            string fcstCalcBefore;
            string fcstCalcAfter;
            string AlcInvDays;
            string Date2Stock;
            string PushByWhs;
            string POrderQty;
            string RndSupplierDays;
            string POrderSchTyp;
            string POrderSchDays;
            string PODueCalc;
            string PRODueCalc;
            string Availability;
            string MsgDeficitWhs;
            string MsgEOQDays;
            string MsgOverMaxInvDays;
            string MsgMixedSupplier;
            string MonthsData;
            string snapDate;
            string useSnapDate;
            string prodCmpIssOfa;
            string orNumDays;
            string fcstConOnBy;
            string code;
            string runScheduler;
            string selectCap;
            string selectMaterial;
            string selectAfford;
            System.Text.StringBuilder sqlString;

            objRecSet = null;

            // Priority flags default to 0 and become 1 only when the matching checkbox data source
            // holds exactly "Y", so any other value, including empty, is sent as 0.
            poPriority = "0";
            soPriority = "0";
            quPriority = "0";
            prodOrderPriority = "0";
            prodCompPriority = "0";
            forecastPriority = "0";
            reqPriority = "0";
            apReservePriority = "0";
            arReservePriority = "0";
            ssPriority = "0";
            toPriority = "0";

            try
            {
                objRecSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                fcstCode = _form.DataSources.UserDataSources.Item("U_FcstCd").ValueEx;
                if (_form.DataSources.UserDataSources.Item("U_POPri").ValueEx == "Y")
                    poPriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_SOPri").ValueEx == "Y")
                    soPriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_QUPri").ValueEx == "Y")
                    quPriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_PrdOPri").ValueEx == "Y")
                    prodOrderPriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_PrdCPri").ValueEx == "Y")
                    prodCompPriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_FcstPri").ValueEx == "Y")
                    forecastPriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_ReqPri").ValueEx == "Y")
                    reqPriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_ApRInvP").ValueEx == "Y")
                    apReservePriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_ArRInvP").ValueEx == "Y")
                    arReservePriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_SSPri").ValueEx == "Y")
                    ssPriority = "1";
                if (_form.DataSources.UserDataSources.Item("U_ToPri").ValueEx == "Y")
                    toPriority = "1";

                PODefSupplier = _form.DataSources.UserDataSources.Item("U_PODSup").ValueEx;
                PrdDelSupplier = _form.DataSources.UserDataSources.Item("U_PrdDSup").ValueEx;
                toDefSupplier = _form.DataSources.UserDataSources.Item("U_ToDSup").ValueEx;
                POExDate = _form.DataSources.UserDataSources.Item("U_POExD").ValueEx;
                PODelDate = _form.DataSources.UserDataSources.Item("U_PODelD").ValueEx;
                PrdExDate = _form.DataSources.UserDataSources.Item("U_PrdExD").ValueEx;
                PrdDelDate = _form.DataSources.UserDataSources.Item("U_PrdDelD").ValueEx;
                fcstCalcBefore = _form.DataSources.UserDataSources.Item("U_FcstCB").ValueEx;
                fcstCalcAfter = _form.DataSources.UserDataSources.Item("U_FcstCA").ValueEx;
                AlcInvDays = _form.DataSources.UserDataSources.Item("U_AlcInvD").ValueEx;
                Date2Stock = _form.DataSources.UserDataSources.Item("U_Dck2Stk").ValueEx;
                PushByWhs = _form.DataSources.UserDataSources.Item("U_PByWhs").ValueEx;
                POrderQty = _form.DataSources.UserDataSources.Item("U_CmbPoQ").ValueEx;
                RndSupplierDays = _form.DataSources.UserDataSources.Item("U_RndPSup").ValueEx;
                POrderSchTyp = _form.DataSources.UserDataSources.Item("U_POrdSTy").ValueEx;
                POrderSchDays = _form.DataSources.UserDataSources.Item("U_POrdSD").ValueEx;
                PODueCalc = _form.DataSources.UserDataSources.Item("U_PoCal").ValueEx;
                PRODueCalc = _form.DataSources.UserDataSources.Item("U_PrdCal").ValueEx;
                Availability = _form.DataSources.UserDataSources.Item("U_PAvail").ValueEx;
                MsgDeficitWhs = _form.DataSources.UserDataSources.Item("U_MsgDWhs").ValueEx;
                MsgEOQDays = _form.DataSources.UserDataSources.Item("U_MsgEOQ").ValueEx;
                MsgOverMaxInvDays = _form.DataSources.UserDataSources.Item("U_MsgOMin").ValueEx;
                MsgMixedSupplier = _form.DataSources.UserDataSources.Item("U_MsgMSup").ValueEx;
                MonthsData = _form.DataSources.UserDataSources.Item("U_MthsAvg").ValueEx;
                snapDate = _form.DataSources.UserDataSources.Item("U_FAsOf").ValueEx;
                fcstConOnBy = _form.DataSources.UserDataSources.Item("U_FConBy").ValueEx;
                prodCmpIssOfa = _form.DataSources.UserDataSources.Item("U_PrdCmpA").ValueEx;
                orNumDays = _form.DataSources.UserDataSources.Item("U_ORNumD").ValueEx;
                code = _form.DataSources.UserDataSources.Item("U_Code").ValueEx;
                useSnapDate = _form.DataSources.UserDataSources.Item("U_UseSsM").ValueEx;
                runScheduler = _form.DataSources.UserDataSources.Item("U_RunSch").ValueEx;
                selectCap = _form.DataSources.UserDataSources.Item("U_SDefCap").ValueEx;
                selectMaterial = _form.DataSources.UserDataSources.Item("U_SDefMtd").ValueEx;
                selectAfford = _form.DataSources.UserDataSources.Item("U_SDefAf").ValueEx;

                // The transaction starts before any SqlNumber call, so a FormatException from bad
                // numeric input lands in the catch block, where the open transaction is rolled
                // back.
                _sboCompany.StartTransaction();

                _calsaZo.UpdateStatus("MatlPlanGenerate Form - Updating Matl Plan Parameters record...", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);

                sqlString = new System.Text.StringBuilder();
                sqlString.Append("Exec CALRALOR_MaintainMatlPlanParams ");

                // Text arguments are quoted and escaped, while numeric arguments are only
                // validated and left unquoted. The priority flags are built locally as "0" or "1"
                // and are appended without either step.
                sqlString.Append("'" + EscapeSqlValue(fcstCode) + "',");
                sqlString.Append(poPriority + ",");
                sqlString.Append(soPriority + ",");
                sqlString.Append(quPriority + ",");
                sqlString.Append(prodOrderPriority + ",");
                sqlString.Append(prodCompPriority + ",");
                sqlString.Append(forecastPriority + ",");
                sqlString.Append(reqPriority + ",");
                sqlString.Append(apReservePriority + ",");
                sqlString.Append(arReservePriority + ",");
                sqlString.Append(SqlNumber(PODefSupplier) + ",");
                sqlString.Append(SqlNumber(PrdDelSupplier) + ",");
                sqlString.Append(SqlNumber(POExDate) + ",");
                sqlString.Append(SqlNumber(PODelDate) + ",");
                sqlString.Append(SqlNumber(PrdExDate) + ",");
                sqlString.Append(SqlNumber(PrdDelDate) + ",");
                sqlString.Append(SqlNumber(fcstCalcBefore) + ",");
                sqlString.Append(SqlNumber(fcstCalcAfter) + ",");
                // ssPriority comes after the forecast calculation values, and toPriority and
                // toDefSupplier come after MonthsData, so these are not grouped with the other
                // priorities. This follows the procedure's positional signature.
                sqlString.Append(ssPriority + ",");
                sqlString.Append(SqlNumber(AlcInvDays) + ",");
                sqlString.Append(SqlNumber(Date2Stock) + ", ");

                sqlString.Append("'" + EscapeSqlValue(PushByWhs) + "', ");
                sqlString.Append("'" + EscapeSqlValue(POrderQty) + "', ");
                sqlString.Append("'" + EscapeSqlValue(RndSupplierDays) + "', ");
                sqlString.Append("'" + EscapeSqlValue(POrderSchTyp) + "', ");
                sqlString.Append("'" + EscapeSqlValue(POrderSchDays) + "', ");
                sqlString.Append("'" + EscapeSqlValue(PODueCalc) + "', ");
                sqlString.Append("'" + EscapeSqlValue(PRODueCalc) + "', ");
                sqlString.Append("'" + EscapeSqlValue(Availability) + "', ");
                sqlString.Append("'" + EscapeSqlValue(MsgDeficitWhs) + "', ");
                sqlString.Append("'" + EscapeSqlValue(MsgEOQDays) + "', ");
                sqlString.Append("'" + EscapeSqlValue(MsgOverMaxInvDays) + "', ");
                sqlString.Append("'" + EscapeSqlValue(MsgMixedSupplier) + "', ");
                sqlString.Append(SqlNumber(MonthsData) + ", ");
                sqlString.Append(toPriority + ", ");
                sqlString.Append(SqlNumber(toDefSupplier) + ", ");

                // An empty or whitespace-only snapshot date is sent as SQL null instead of an
                // empty string literal.
                if (snapDate.Trim() == "")
                    sqlString.Append("null,");
                else
                {
                    sqlString.Append("'" + EscapeSqlValue(snapDate) + "', ");
                }

                sqlString.Append("'" + EscapeSqlValue(fcstConOnBy) + "', ");
                sqlString.Append(SqlNumber(orNumDays) + ", ");
                sqlString.Append("'" + EscapeSqlValue(prodCmpIssOfa) + "', ");
                sqlString.Append("'" + EscapeSqlValue(useSnapDate) + "', ");
                sqlString.Append("'" + EscapeSqlValue(runScheduler) + "', ");
                sqlString.Append("'" + EscapeSqlValue(selectCap) + "', ");
                sqlString.Append("'" + EscapeSqlValue(selectMaterial) + "', ");
                sqlString.Append("'" + EscapeSqlValue(selectAfford) + "', ");
                // The two final arguments select the procedure's update action and identify which
                // parameter record to change.
                sqlString.Append("'" + "Update" + "',");
                sqlString.Append("'" + EscapeSqlValue(code) + "'");
                objRecSet.DoQuery(sqlString.ToString());
                sqlString = null;

                _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);
                _calsaZo.UpdateStatus("Matl Plan Parameters Record Updated Successfully.", SAPbouiCOM.BoStatusBarMessageType.smt_Success);

                // Setting OK mode after commit marks the form as saved. It is not reached when an
                // error occurs, so the form stays in its edited mode.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
            }
            catch (Exception ex)
            {
                // Roll back any open transactions
                if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);

                _calsaZo.UpdateStatus("Error Updating Matl Plan Parameters Record", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                object releaseObj = objRecSet;
                _calsaZo.ReleaseComObject(ref releaseObj, true);
            }
        }

        /// <summary>
        /// Walks every visible row of the warehouse matrix in one transaction. A row whose Code2
        /// cell is "0" has no database record yet and is added, and any other row is updated by its
        /// code. Before either write it looks for another record with the same warehouse. After
        /// commit the matrix is reloaded from the database.
        /// </summary>
        private void UpdateMatlPlanWhse()
        {
            var detailMatrix = default(SAPbouiCOM.Matrix);
            SAPbobsCOM.Recordset objRecSet;
            string code;
            string sboAction;
            System.Text.StringBuilder sqlString = new System.Text.StringBuilder();
            int count = 0;


            objRecSet = null;

            try
            {
                objRecSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                detailMatrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific;

                _sboCompany.StartTransaction();

                // Matrix rows are 1-based, so the loop runs from 1 to VisualRowCount inclusive.
                for (var whRowCnt = 1; whRowCnt <= detailMatrix.VisualRowCount; whRowCnt++)
                {
                    // loop thru matrix to find and process new rows displayed
                    detailMatrix.GetLineData(whRowCnt);

                    // GetLineData copied the current row's cells into the bound user data sources,
                    // so U_cWhsCode now holds this row's warehouse.
                    var whse = _form.DataSources.UserDataSources.Item("U_cWhsCode").ValueEx;
                    // Every row is saved with priority 1, and Conversion.Val turns it into a
                    // number that is appended as 1.
                    int priority = 1;

                    // check for new rows
                    if (((SAPbouiCOM.EditText)detailMatrix.Columns.Item("Code2").Cells.Item(whRowCnt).Specific).Value == "0")
                    {

                        // ensure no duplicate warehouse records needing to be added
                        string sqlStr = "SELECT U_WhsCode FROM dbo.[@LBSIPEGW] with (rowlock) WHERE U_WhsCode = '" + EscapeSqlValue(whse) + "'";
                        // The recordset is reused for this lookup and for the procedure call that
                        // follows. RecordCount is read before the same object runs the next query.
                        objRecSet.DoQuery(sqlStr);

                        // if not found... safe to add it
                        if (objRecSet.RecordCount == 0)
                        {
                            //call stored procedure to add row
                            sboAction = "Add";

                            // New rows are added with an empty code argument, and the add action
                            // of the procedure is given no existing record code.
                            code = "";
                            sqlString.Append("Exec CALRALOR_MaintainMatlPlanWhs ");
                            sqlString.Append("'" + EscapeSqlValue(whse) + "',");
                            sqlString.Append(Conversion.Val(priority) + ", ");
                            sqlString.Append("'" + sboAction + "', ");
                            sqlString.Append("'" + code + "'");
                            objRecSet.DoQuery(sqlString.ToString());
                            // Clearing the builder after each call keeps one row's command from
                            // carrying into the next row's query.
                            sqlString.Remove(0, sqlString.Length);
                        }
                        else
                        {
                            // A duplicate warehouse is skipped with a status message, and the loop
                            // goes on to the next row without ending the transaction.
                            count = count + 1;

                            _calsaZo.UpdateStatus("Warehouse Priority record already exists - record not added.", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                            _calsaZo.Pause(1);
                        }
                    }
                    else // just update existing row if something has changed
                    {
                        // The code shown in the grid is left-padded with zeros to eight characters
                        // to match the stored Code, e.g. 12 becomes 00000012.
                        code = ((SAPbouiCOM.EditText)detailMatrix.Columns.Item("Code2").Cells.Item(whRowCnt).Specific).Value.ToString().PadLeft(8, '0');

                        // lets just ensure no duplicate, but exclude the current row
                        string sqlStr = "SELECT U_WhsCode FROM dbo.[@LBSIPEGW] with (rowlock) WHERE U_WhsCode = '" + EscapeSqlValue(whse) + "' AND Code <> '" + EscapeSqlValue(code) + "' ";
                        // Excluding the row's own Code lets a row keep its own warehouse, while a
                        // change to a warehouse held by another record is found here. That row is
                        // then skipped with no message.
                        objRecSet.DoQuery(sqlStr);

                        // if not found... safe to update it
                        if (objRecSet.RecordCount == 0)
                        {
                            sboAction = "Update";
                            sqlString.Append("Exec CALRALOR_MaintainMatlPlanWhs ");
                            sqlString.Append("'" + EscapeSqlValue(whse) + "',");
                            sqlString.Append(Conversion.Val(priority) + ", ");
                            sqlString.Append("'" + sboAction + "', ");
                            sqlString.Append("'" + EscapeSqlValue(code) + "'");
                            objRecSet.DoQuery(sqlString.ToString());
                            sqlString.Remove(0, sqlString.Length);
                        }

                    }

                }

                // Commit happens only after all rows are processed, so an exception in any row
                // rolls back every add and update made earlier in the loop.
                _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);

                // Refresh from database
                _form.Freeze(true);
                // Clearing and reloading the matrix shows the database state, so newly added rows
                // get their real codes in place of "0". Freezing the form avoids redraws while
                // rows are rebuilt.
                ClearDataSourceMatrix();
                LoadMatrixDetails();
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
                _form.Freeze(false);
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
                // Unfreezing in the catch block matters because an error after Freeze(true) would
                // otherwise leave the form frozen.
                _form.Freeze(false);

                // Roll back any open transactions
                if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);
            }
            finally
            {
                object releaseObj = detailMatrix;
                _calsaZo.ReleaseComObject(ref releaseObj, false);

                releaseObj = objRecSet;
                _calsaZo.ReleaseComObject(ref releaseObj, true);
            }
        }

        private void DeleteWhsRow()
        {
            var detailMatrix = default(SAPbouiCOM.Matrix);
            SAPbobsCOM.Recordset objRecSet;
            string code;
            string sqlString;

            objRecSet = null;

            try
            {
                detailMatrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific;

                objRecSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                if (((SAPbouiCOM.EditText)detailMatrix.Columns.Item("Code2").Cells.Item(_rtClickDelPosRow).Specific).Value != "0")
                {
                    // only bother deleting existing record from database if it has an ID
                    _sboCompany.StartTransaction();
                    // The code is padded to eight characters with leading zeros so it matches the
                    // stored Code value.
                    code = ((SAPbouiCOM.EditText)detailMatrix.Columns.Item("Code2").Cells.Item(_rtClickDelPosRow).Specific).Value.ToString().PadLeft(8, '0');
                    sqlString = "DELETE FROM dbo.[@LBSIPEGW] with (rowlock) WHERE Code = '" + EscapeSqlValue(code) + "'";
                    objRecSet.DoQuery(sqlString);
                    _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_Commit);

                    _calsaZo.UpdateStatus("Row deleted successfully.", SAPbouiCOM.BoStatusBarMessageType.smt_Success);
                    // The grid row is removed only after the database delete has committed. If the
                    // DELETE fails, the row stays visible and the transaction is rolled back in
                    // the catch block.
                    detailMatrix.DeleteRow(_rtClickDelPosRow);
                }
                else
                {
                    // if it didn't have an ID then it's just a row in the matrix with no database record yet, so we can just delete the row
                    detailMatrix.DeleteRow(_rtClickDelPosRow);
                }

                // OK mode is set after either branch, so deleting a row never leaves the form in
                // update mode.
                _form.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;
            }
            catch (Exception ex)
            {
                // Roll back any open transactions
                if (_sboCompany.InTransaction) _sboCompany.EndTransaction(SAPbobsCOM.BoWfTransOpt.wf_RollBack);

                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);
            }
            finally
            {
                object releaseObj = detailMatrix;
                _calsaZo.ReleaseComObject(ref releaseObj, false);

                releaseObj = objRecSet;
                _calsaZo.ReleaseComObject(ref releaseObj, true);
            }
        }

        private bool UpdateGenerationStats(bool startStats)
        {
            SAPbobsCOM.Recordset objRecSet = null;
            string sqlString;

            try
            {
                objRecSet = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);

                if (startStats)
                {
                    // A start stamp writes the date as yyyy-MM-dd and the time as HHmm, e.g. 14:05
                    // becomes 1405. It also records the current user's ID and clears the end date
                    // and time. A run that has started but not finished therefore shows no end.
                    sqlString = "UPDATE dbo.[@LBSIPEGP] with (rowlock) SET U_LastGenStDate = '" + DateAndTime.Now.ToString("yyyy-MM-dd") + "' " + " , U_LastGenStTime = '" + DateAndTime.Now.ToString("HHmm") + "' " + " , U_LastGenEndDate = null " + " , U_LastGenEndTime = null " + " , U_LastGenUser = " + _calsaZo.GetUserID(_sboCompany.UserName);
                }
                else
                {
                    // An end stamp sets only the end date and time and leaves the start fields and
                    // user as the start call wrote them.
                    sqlString = "UPDATE dbo.[@LBSIPEGP] with (rowlock) SET U_LastGenEndDate = '" + DateAndTime.Now.ToString("yyyy-MM-dd") + "' " + " , U_LastGenEndTime = '" + DateAndTime.Now.ToString("HHmm") + "' ";
                }

                // This update is not wrapped in a company transaction, unlike the other writes
                // here.
                objRecSet.DoQuery(sqlString);

                return true;
            }
            catch (Exception ex)
            {
                _calsaZo.HandleException(GetType().Name + "." + System.Reflection.MethodInfo.GetCurrentMethod().Name, ex);

                return false;
            }
            finally
            {
                object releaseObj = objRecSet;
                _calsaZo.ReleaseComObject(ref releaseObj, true);
            }
        }
    }
}
