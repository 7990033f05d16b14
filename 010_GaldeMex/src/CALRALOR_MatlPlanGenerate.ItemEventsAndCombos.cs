/*
 * Handles SAP Business One UI events for a material planning generation form, fills its combo
 * boxes and warehouse matrix, and runs the generation stored procedure. ItemEvent drops events for
 * any form other than the one held in _form, then sends before-action presses and key-downs, and
 * after-action activations and clicks, to separate handlers. The Generate button starts
 * ExecuteSPGenerate on a new thread, which freezes the form, runs the procedure, reports the
 * generated row count and reloads the parameter record. Each method wraps its body in a try/catch
 * that reports to _calsaZo.HandleException under the class and method name, so errors are logged
 * rather than passed to the caller. COM objects obtained here are handed to
 * _calsaZo.ReleaseComObject in finally blocks.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanGenerate
    {
        /// <summary>
        /// Entry point for item events. It is filtered by form UID, so only events for this
        /// instance's form are handled. Before-action events can still be cancelled through
        /// BubbleEvent; after-action events have already been processed by the client.
        /// </summary>
        private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                int formMatches;
                // The comparison is case-sensitive because the text-compare flag is false. Once
                // Dispose has set _form to null, this test fails, so any later event for the same
                // UID returns straight away.
                if (_form != null && Operators.CompareString(_form.UniqueID, FormUID, false) == 0)
                    formMatches = 1;
                else
                    formMatches = 0;
                if (formMatches == 0)
                    return;
                // Only before-action handlers can usefully set BubbleEvent to false and so stop
                // the client's default handling. FORM_UNLOAD is caught here so that _form is
                // cleared while the form still exists.
                if (pVal.BeforeAction)
                {
                    SAPbouiCOM.BoEventTypes eventType = pVal.EventType;
                    if (eventType == SAPbouiCOM.BoEventTypes.et_ITEM_PRESSED)
                        HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                    else if (eventType == SAPbouiCOM.BoEventTypes.et_KEY_DOWN)
                        HandleKeyDownEvent(FormUID, ref pVal, ref BubbleEvent);
                    else if (eventType == SAPbouiCOM.BoEventTypes.et_FORM_UNLOAD)
                        Dispose();
                }
                else
                {
                    // FORM_ACTIVATE and CLICK are handled after the client has processed them. For
                    // a click, the matrix row's selection state is then already updated when
                    // HandleClickEvent reads it.
                    SAPbouiCOM.BoEventTypes eventType = pVal.EventType;
                    if (eventType == SAPbouiCOM.BoEventTypes.et_FORM_ACTIVATE)
                        HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
                    else if (eventType == SAPbouiCOM.BoEventTypes.et_CLICK)
                        HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
                }
            }
            catch (Exception ex)
            {
                // SetProjectError and ClearProjectError keep the Visual Basic Err object in step
                // with the caught exception around the HandleException call. The same three-line
                // pattern appears in every catch block below.
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Routes presses of the standard buttons "1" and "2" and of the Generate button. A press
        /// of any other item returns without touching BubbleEvent.
        /// </summary>
        private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            Thread thread;
            string ItemUID;
            try
            {
                ItemUID = pVal.ItemUID;
                if (Operators.CompareString(ItemUID, "1", false) == 0)
                {
                    // Update mode saves the parameter record and then the warehouse grid, in that
                    // order. OK mode closes the form. Any other mode leaves BubbleEvent unchanged,
                    // so the client handles the press itself.
                    switch (pVal.FormMode)
                    {
                        case (int)SAPbouiCOM.BoFormMode.fm_UPDATE_MODE:
                            UpdateMatlPlanParams();
                            UpdateMatlPlanWhse();
                            BubbleEvent = false;
                            break;
                        case (int)SAPbouiCOM.BoFormMode.fm_OK_MODE:
                            _form.Close();
                            BubbleEvent = false;
                            break;
                    }
                }
                else
                {
                    // Button "2" closes the form whatever its mode. BubbleEvent is set false
                    // because the close has already been done here.
                    if (Operators.CompareString(ItemUID, "2", false) == 0)
                    {
                        _form.Close();
                        BubbleEvent = false;
                    }
                    else if (Operators.CompareString(ItemUID, "Generate", false) == 0)
                    {
                        // Generation runs on its own thread, so this handler returns and the UI
                        // event completes at once. ExecuteSPGenerate then uses _form, _sboCompany
                        // and _sboApplication from that thread. The thread reference is not kept
                        // or joined.
                        thread = new Thread(new ThreadStart(ExecuteSPGenerate));
                        thread.Start();
                        BubbleEvent = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
                return;
            }
        }

        /// <summary>
        /// Does nothing: ItemEvent routes before-action key-downs here, but no key is handled and
        /// BubbleEvent keeps its incoming value.
        /// </summary>
        private void HandleKeyDownEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
                return;
            }
        }

        /// <summary>
        /// Records which warehouse matrix row was clicked, but only when that row ends up selected.
        /// Clicks on other items return early.
        /// </summary>
        private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
                string ItemUID = pVal.ItemUID;
                if (Operators.CompareString(ItemUID, "mtxWhs", false) != 0)
                    return;
                // Row 0 is excluded, so header clicks are ignored. For example, clicking row 3
                // when it becomes selected sets _rtClickDelPosRow to 3, while clicking an
                // unselected row leaves the previous value in place.
                if (pVal.Row > 0 && ((SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific).IsRowSelected(pVal.Row))
                    _rtClickDelPosRow = pVal.Row;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
                return;
            }
        }

        /// <summary>
        /// Does nothing: ItemEvent routes after-action FORM_ACTIVATE here, and the body is empty.
        /// </summary>
        private void HandleFormActivateEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
                return;
            }
        }

        /// <summary>
        /// Thin wrapper that adds a warehouse row through NewMatrixRow, which also catches its own
        /// exceptions.
        /// </summary>
        private void AddWhsRow()
        {
            try
            {
                NewMatrixRow();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Adds one row to the end of mtxWhs, sets its clHash cell and puts focus on its warehouse
        /// code cell. The matrix reference is released in the finally block even when an earlier
        /// step throws, and it may still be null at that point.
        /// </summary>
        private void NewMatrixRow()
        {
            SAPbouiCOM.Matrix Matrix = null;
            try
            {
                Matrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific;
                // ClearDataSourceMatrix runs before AddRow, so whatever it does to the data source
                // happens before the new row exists.
                ClearDataSourceMatrix();
                // Position -1 appends after the last row. VisualRowCount therefore indexes the new
                // row in the following steps.
                Matrix.AddRow(1, -1);
                // A new row copies clHash from the row above. For example, after AddRow gives 4
                // rows, row 4 receives row 3's value. If the new row is the only row, it gets "1"
                // instead. The subtraction is checked, but it only runs when the count is above 1.
                if (Matrix.VisualRowCount > 1)
                    ((SAPbouiCOM.EditText)Matrix.Columns.Item("clHash").Cells.Item(Matrix.VisualRowCount).Specific).Value = ((SAPbouiCOM.EditText)Matrix.Columns.Item("clHash").Cells.Item(checked(Matrix.VisualRowCount - 1)).Specific).Value;
                else
                    ((SAPbouiCOM.EditText)Matrix.Columns.Item("clHash").Cells.Item(1).Specific).Value = "1";
                // Simulating a regular click on the new row's clWhsCode cell moves input focus
                // there.
                Matrix.Columns.Item("clWhsCode").Cells.Item(Matrix.VisualRowCount).Click(SAPbouiCOM.BoCellClickType.ct_Regular, 0);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = Matrix;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Only clears _form. That is enough to make ItemEvent ignore further events, because its
        /// UID check needs a non-null form. It is called on a before-action FORM_UNLOAD.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _form = null;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
        }

        private void ExecuteSPGenerate()
        {
            int recs;
            SAPbobsCOM.Recordset Recordset = null;
            try
            {
                _form.Freeze(true);
                _calsaZo.UpdateStatus("Updating data in the Database...", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                Recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // Stats are marked with true before the procedure and with false after it. If the
                // procedure or the count query throws, control jumps to the catch block and the
                // false call and the reload are not made.
                UpdateGenerationStats(true);
                Recordset.DoQuery("EXEC CALRALOR_MatlPlanGeneration");
                // The count covers the whole @LBSIPEGR table read with nolock, not just rows
                // inserted by this run.
                string strSQL = "SELECT Count(*) as Recs FROM [@LBSIPEGR] (nolock)";
                Recordset.DoQuery(strSQL);
                recs = int.Parse(Recordset.Fields.Item("Recs").Value.ToString());
                // The N0 format adds group separators and no decimals. For example, 12345 appears
                // as 12,345 under an en-US culture. The message box has a single "Ok" button.
                _sboApplication.MessageBox(string.Format("Planning Generation completed successfully\r\nTotal Records Generated: {0:N0}", recs), 1, "Ok", "", "");
                UpdateGenerationStats(false);
                GetMatlPlanParamRecord();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // The status bar shows a fixed error line naming the form and method before the
                // exception itself is reported.
                _calsaZo.UpdateStatus("MatlPlanGenerate Form - ExecuteSPGenerate", SAPbouiCOM.BoStatusBarMessageType.smt_Error);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                // The form is unfrozen only if _form is still set. If the form was unloaded while
                // generation ran, the freeze call is skipped. The recordset is released whether or
                // not an exception occurred.
                SAPbouiCOM.Form form = _form;
                if (form != null)
                    form.Freeze(false);
                object comObject = Recordset;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }

        /// <summary>
        /// Fills the eight header combos in a fixed order. Each fill catches its own exceptions, so
        /// a failure in one does not stop the rest from loading.
        /// </summary>
        private void FillCombo()
        {
            try
            {
                FillComboForecast();
                FillComboPrdOrdSupType();
                FillComboPrdOrdCParDue();
                FillComboFcstConsumeBy();
                FillComboSafetyMinBy();
                FillComboRunSch();
                FillComboSchDefCap();
                FillComboSchDefMtd();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Builds the forecast list: an empty value first, then the fixed ALL_PLAN entry, then each
        /// OFCT Code with its Name. The empty and ALL_PLAN entries therefore always come before the
        /// table rows.
        /// </summary>
        private void FillComboForecast()
        {
            SAPbouiCOM.ComboBox ComboBox = null;
            SAPbobsCOM.Recordset Recordset = null;
            try
            {
                ComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbFcstCd").Specific;
                Recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                // The NOT IN subquery drops every Code that occurs more than once in OFCT. A code
                // present twice is left out entirely, not listed once.
                string strSQL = "SELECT Code, Name FROM dbo.OFCT with (nolock) WHERE Code NOT IN " + " (SELECT Code  " + " FROM dbo.OFCT with (nolock)  " + " GROUP BY Code  " + " HAVING COUNT(*) > 1) ";
                Recordset.DoQuery(strSQL);
                ComboBox.ValidValues.Add("", "");
                ComboBox.ValidValues.Add("ALL_PLAN", "All Planning Forecasts");
                while (!Recordset.EoF)
                {
                    ComboBox.ValidValues.Add(Recordset.Fields.Item("Code").Value.ToString(), Recordset.Fields.Item("Name").Value.ToString());
                    Recordset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = ComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = Recordset;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }

        private void FillComboPrdOrdSupType()
        {
            SAPbouiCOM.ComboBox ComboBox = null;
            try
            {
                ComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPOrdSTy").Specific;
                _calsaZo.LoadCombo(ComboBox, "@LBSIPEGP", "PrdOrdSupType");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = ComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        private void FillComboFcstConsumeBy()
        {
            SAPbouiCOM.ComboBox ComboBox = null;
            try
            {
                ComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbFConBy").Specific;
                _calsaZo.LoadCombo(ComboBox, "@LBSIPEGP", "FcstConBy");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = ComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Loads cmbUseSsM with the UseSsMin key. The method name and the item UID differ from the
        /// key.
        /// </summary>
        private void FillComboSafetyMinBy()
        {
            SAPbouiCOM.ComboBox ComboBox = null;
            try
            {
                ComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbUseSsM").Specific;
                _calsaZo.LoadCombo(ComboBox, "@LBSIPEGP", "UseSsMin");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = ComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Loads cmbPOrdSD with the PrdOrdCParDue key.
        /// </summary>
        private void FillComboPrdOrdCParDue()
        {
            SAPbouiCOM.ComboBox ComboBox = null;
            try
            {
                ComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbPOrdSD").Specific;
                _calsaZo.LoadCombo(ComboBox, "@LBSIPEGP", "PrdOrdCParDue");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = ComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Loads cmbRunSch with the RunSch key.
        /// </summary>
        private void FillComboRunSch()
        {
            SAPbouiCOM.ComboBox ComboBox = null;
            try
            {
                ComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbRunSch").Specific;
                _calsaZo.LoadCombo(ComboBox, "@LBSIPEGP", "RunSch");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = ComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Loads cmbSDefMtd with the SchDefMtd key.
        /// </summary>
        private void FillComboSchDefMtd()
        {
            SAPbouiCOM.ComboBox ComboBox = null;
            try
            {
                ComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSDefMtd").Specific;
                _calsaZo.LoadCombo(ComboBox, "@LBSIPEGP", "SchDefMtd");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = ComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Loads cmbSDefCap with the SchDefCap key.
        /// </summary>
        private void FillComboSchDefCap()
        {
            SAPbouiCOM.ComboBox ComboBox = null;
            try
            {
                ComboBox = (SAPbouiCOM.ComboBox)_form.Items.Item("cmbSDefCap").Specific;
                _calsaZo.LoadCombo(ComboBox, "@LBSIPEGP", "SchDefCap");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                object comObject = ComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
            }
        }

        /// <summary>
        /// Adds a row to mtxWhs and fills the clWhsCode combo of row 1 with every warehouse code
        /// and name from OWHS. Row 1 is used whether or not the matrix already had rows before this
        /// call.
        /// </summary>
        private void FillMatrixCombo()
        {
            SAPbouiCOM.ComboBox whsComboBox;
            SAPbouiCOM.Matrix Matrix;
            SAPbobsCOM.Recordset Recordset = null;
            Matrix = null;
            whsComboBox = null;
            try
            {
                Recordset = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset);
                Matrix = (SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific;
                // A row is added first so that cell 1 exists when its combo is fetched.
                Matrix.AddRow(1, -1);
                whsComboBox = (SAPbouiCOM.ComboBox)Matrix.Columns.Item("clWhsCode").Cells.Item(1).Specific;
                string strSQL = "SELECT WhsCode, WhsName FROM dbo.OWHS with (nolock)";
                Recordset.DoQuery(strSQL);
                while (!Recordset.EoF)
                {
                    whsComboBox.ValidValues.Add(Recordset.Fields.Item("WhsCode").Value.ToString(), Recordset.Fields.Item("WhsName").Value.ToString());
                    Recordset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, MethodBase.GetCurrentMethod().Name), ex);
                ProjectData.ClearProjectError();
            }
            finally
            {
                // The three COM references are released in reverse order of use. The UI objects
                // are released with false and the recordset with true, the same split used
                // elsewhere in this file.
                object comObject = whsComboBox;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = Matrix;
                _calsaZo.ReleaseComObject(ref comObject, false);
                comObject = Recordset;
                _calsaZo.ReleaseComObject(ref comObject, true);
            }
        }
    }
}
