/*
 * Loads the material-planning parameter record and the warehouse priority list from user tables
 * onto the form, and intercepts the Add Row and Delete Row menu commands. GetMatlPlanParamRecord
 * runs one recordset query and copies each returned column into a named user data source, then
 * sets the form to OK mode. LoadMatrixDetails empties the warehouse matrix and appends one row per
 * warehouse, writing each row's values into user data sources before adding it. MenuEvent handles
 * only before-action events for this form while it is the selected form. Both loaders create their
 * own recordset, release it in finally, and pass any exception to _calsaZo.HandleException instead
 * of rethrowing.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;

namespace GaldeMex
{
    public partial class CALRALOR_MatlPlanGenerate
    {
        #region Service Routines

        /// <summary>
        /// Reads at most one parameter row because the query uses TOP 1. If no row exists, the
        /// form's data sources and mode are left unchanged and only a status warning is shown.
        /// </summary>
        private void GetMatlPlanParamRecord()
        {
            Recordset oRset = null;
            string SqlStr = "";

            try
            {
                // The recordset is created inside try, so the finally block still runs if creation
                // or the query fails.
                oRset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

                // The SQL shapes values for the screen. Each CASE turns a numeric priority column
                // into a flag: null or 0 gives 'N', any other value, for example 3, gives 'Y'.
                // isnull supplies defaults for unset columns, for example U_ToDaysSupply becomes 7
                // and U_OrdRecNumDays becomes 365. Dates are converted with style 112 to yyyymmdd
                // text, and null dates become empty strings. The LEFT JOIN to OUSR replaces the
                // stored user id with the user's name, or with '' when no user matches.
                SqlStr = "SELECT TOP 1 PEGP.Code, PEGP.U_FcstCode, " +
                        "(CASE isnull(PEGP.U_POPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_POPri', " +
                        "(CASE isnull(PEGP.U_SOPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_SOPri', " +
                        "(CASE isnull(PEGP.U_QUPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_QUPri', " +
                        "(CASE isnull(PEGP.U_ProdOPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_ProdOPri', " +
                        "(CASE isnull(PEGP.U_ProdCPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_ProdCPri', " +
                        "(CASE isnull(PEGP.U_FcstPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_FcstPri', " +
                        "(CASE isnull(PEGP.U_ReqPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_ReqPri', " +
                        "PEGP.U_PODaysSupply, PEGP.U_ProdDaysSupply, " +
                        "PEGP.U_POExpediteDays, PEGP.U_PODelayDays, PEGP.U_ProdExpediteDays, PEGP.U_ProdDelayDays, " +
                        "PEGP.U_FcstConBefore, PEGP.U_FcstConAfter, " +
                        "(CASE isnull(PEGP.U_SSPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_SSPri', " +
                        "PEGP.U_AllocInvThruDays, PEGP.U_DockToStockDays, " +
                        "isnull(PEGP.U_PlanByWhs,'N') as 'U_PlanByWhs', isnull(PEGP.U_CmbPoQtyForDisc,'N') as 'U_CmbPoQtyForDisc', " +
                        "isnull(PEGP.U_RndUpPlanSup,'N') as 'U_RndUpPlanSup', isnull(PEGP.U_PoUseCalendar,'N') as 'U_PoUseCalendar', " +
                        "isnull(PEGP.U_ProdUseCalendar,'N') as 'U_ProdUseCalendar', isnull(PEGP.U_ProjAvail,'N') as 'U_ProjAvail', " +
                        "isnull(PEGP.U_MsgDifWhs,'Y') as 'U_MsgDifWhs', isnull(PEGP.U_MsgEOQ,'Y') as 'U_MsgEOQ', " +
                        "isnull(PEGP.U_MsgOMIN,'Y') as 'U_MsgOMIN', isnull(PEGP.U_MsgMultSup,'Y') as 'U_MsgMultSup', " +
                        "isnull(PEGP.U_PrdOrdSupType,'A') as 'U_PrdOrdSupType', isnull(PEGP.U_PrdOrdCParDue,'D') as 'U_PrdOrdCParDue', " +
                        "isnull(PEGP.U_NumMthsAvg,0) as 'U_NumMthsAvg', " +
                        "(CASE isnull(PEGP.U_XfrOPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_ToPri', " +
                        "(CASE isnull(PEGP.U_ApRsInvPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_ApRsInvPri', " +
                        "(CASE isnull(PEGP.U_ArRsInvPri, 0) When 0 Then 'N' Else 'Y' End) as 'U_ArRsInvPri', " +
                        "isnull(PEGP.U_ToDaysSupply,7) U_ToDaysSupply, isnull(convert(nvarchar(8),PEGP.U_FcstAsOf,112),'') U_FcstAsOf, " +
                        "isnull(PEGP.U_FcstConBy,'E') U_FcstConBy, isnull(PEGP.U_OrdRecNumDays,365) U_OrdRecNumDays, " +
                        "isnull(cast(convert(nvarchar(10),PEGP.U_LastGenStDate,112) as nvarchar(10)),'') as 'U_LastGenStDate', " +
                        "isnull(cast(PEGP.U_LastGenStTime as nvarchar(10)),'') as 'U_LastGenStTime', " +
                        "isnull(PEGP.U_ProdCompAvail,'Y') U_ProdCompAvail, " +
                        "isnull(cast(convert(nvarchar(10),PEGP.U_LastGenEndDate,112) as nvarchar(10)),'') as 'U_LastGenEndDate', " +
                        "isnull(cast(PEGP.U_LastGenEndTime as nvarchar(10)),'') as 'U_LastGenEndTime', " +
                        "isnull(OUSR.U_NAME,'') as 'U_LastGenUser', isnull(PEGP.U_UseSsMin, 'S') as 'U_UseSsM', " +
                        "isnull(PEGP.U_RunSch,'N') as U_RunSch, isnull(PEGP.U_SchDefCap,'I') U_SchDefCap, " +
                        "isnull(PEGP.U_SchDefMtd,'B') as U_SchDefMtd, isnull(PEGP.U_SchDefAf,'N') U_SchDefAf " +
                        "FROM dbo.[@LBSIPEGP] PEGP with (nolock) LEFT JOIN dbo.OUSR with (nolock) ON OUSR.USERID = PEGP.U_LastGenUser ";

                // Some columns are aliased under different names, for example U_XfrOPri is
                // returned as U_ToPri and U_UseSsMin as U_UseSsM. The Fields.Item lookups below
                // must use the alias, not the table column name.
                oRset.DoQuery(SqlStr);
                // EoF right after DoQuery means the table returned no row.
                if (!oRset.EoF)
                {
                    // Load the selected parameter record onto the screen
                    UserDataSources oUserDataSources;
                    oUserDataSources = _form.DataSources.UserDataSources;
                    // Each data source name must exist on the form and each field name must match
                    // a query alias. If one lookup throws, the catch handles it, but sources
                    // assigned earlier in this block keep their new values and the form mode is
                    // not set.
                    oUserDataSources.Item("U_Code").ValueEx = oRset.Fields.Item("Code").Value.ToString();
                    oUserDataSources.Item("U_FcstCd").ValueEx = oRset.Fields.Item("U_FcstCode").Value.ToString();
                    oUserDataSources.Item("U_POPri").ValueEx = oRset.Fields.Item("U_POPri").Value.ToString();
                    oUserDataSources.Item("U_SOPri").ValueEx = oRset.Fields.Item("U_SOPri").Value.ToString();
                    oUserDataSources.Item("U_QUPri").ValueEx = oRset.Fields.Item("U_QUPri").Value.ToString();
                    oUserDataSources.Item("U_FcstPri").ValueEx = oRset.Fields.Item("U_FcstPri").Value.ToString();
                    oUserDataSources.Item("U_ReqPri").ValueEx = oRset.Fields.Item("U_ReqPri").Value.ToString();

                    // The screen source names are shorter than the query aliases, for example
                    // U_PrdOPri is filled from U_ProdOPri. Pair them by the field name inside
                    // Fields.Item, not by matching the text.
                    oUserDataSources.Item("U_PrdOPri").ValueEx = oRset.Fields.Item("U_ProdOPri").Value.ToString();
                    oUserDataSources.Item("U_PrdCPri").ValueEx = oRset.Fields.Item("U_ProdCPri").Value.ToString();
                    oUserDataSources.Item("U_ApRInvP").ValueEx = oRset.Fields.Item("U_ApRsInvPri").Value.ToString();
                    oUserDataSources.Item("U_ArRInvP").ValueEx = oRset.Fields.Item("U_ArRsInvPri").Value.ToString();

                    oUserDataSources.Item("U_PODSup").ValueEx = oRset.Fields.Item("U_PODaysSupply").Value.ToString();
                    oUserDataSources.Item("U_PrdDSup").ValueEx = oRset.Fields.Item("U_ProdDaysSupply").Value.ToString();
                    oUserDataSources.Item("U_ToDSup").ValueEx = oRset.Fields.Item("U_ToDaysSupply").Value.ToString();
                    oUserDataSources.Item("U_POExD").ValueEx = oRset.Fields.Item("U_POExpediteDays").Value.ToString();
                    oUserDataSources.Item("U_PODelD").ValueEx = oRset.Fields.Item("U_PODelayDays").Value.ToString();
                    oUserDataSources.Item("U_PrdExD").ValueEx = oRset.Fields.Item("U_ProdExpediteDays").Value.ToString();
                    oUserDataSources.Item("U_PrdDelD").ValueEx = oRset.Fields.Item("U_ProdDelayDays").Value.ToString();

                    oUserDataSources.Item("U_FcstCB").ValueEx = oRset.Fields.Item("U_FcstConBefore").Value.ToString();
                    oUserDataSources.Item("U_FcstCA").ValueEx = oRset.Fields.Item("U_FcstConAfter").Value.ToString();

                    oUserDataSources.Item("U_SSPri").ValueEx = oRset.Fields.Item("U_SSPri").Value.ToString();
                    oUserDataSources.Item("U_ToPri").ValueEx = oRset.Fields.Item("U_ToPri").Value.ToString();
                    oUserDataSources.Item("U_AlcInvD").ValueEx = oRset.Fields.Item("U_AllocInvThruDays").Value.ToString();
                    oUserDataSources.Item("U_Dck2Stk").ValueEx = oRset.Fields.Item("U_DockToStockDays").Value.ToString();

                    oUserDataSources.Item("U_PByWhs").ValueEx = oRset.Fields.Item("U_PlanByWhs").Value.ToString();
                    oUserDataSources.Item("U_CmbPoQ").ValueEx = oRset.Fields.Item("U_CmbPoQtyForDisc").Value.ToString();
                    oUserDataSources.Item("U_RndPSup").ValueEx = oRset.Fields.Item("U_RndUpPlanSup").Value.ToString();
                    oUserDataSources.Item("U_POrdSTy").ValueEx = oRset.Fields.Item("U_PrdOrdSupType").Value.ToString();
                    oUserDataSources.Item("U_POrdSD").ValueEx = oRset.Fields.Item("U_PrdOrdCParDue").Value.ToString();

                    oUserDataSources.Item("U_PoCal").ValueEx = oRset.Fields.Item("U_PoUseCalendar").Value.ToString();
                    oUserDataSources.Item("U_PrdCal").ValueEx = oRset.Fields.Item("U_ProdUseCalendar").Value.ToString();
                    oUserDataSources.Item("U_PAvail").ValueEx = oRset.Fields.Item("U_ProjAvail").Value.ToString();

                    oUserDataSources.Item("U_MsgDWhs").ValueEx = oRset.Fields.Item("U_MsgDifWhs").Value.ToString();
                    oUserDataSources.Item("U_MsgEOQ").ValueEx = oRset.Fields.Item("U_MsgEOQ").Value.ToString();
                    oUserDataSources.Item("U_MsgOMin").ValueEx = oRset.Fields.Item("U_MsgOMIN").Value.ToString();
                    oUserDataSources.Item("U_MsgMSup").ValueEx = oRset.Fields.Item("U_MsgMultSup").Value.ToString();

                    oUserDataSources.Item("U_MthsAvg").ValueEx = oRset.Fields.Item("U_NumMthsAvg").Value.ToString();

                    // U_FAsOf receives the yyyymmdd string, or an empty string when no as-of date
                    // is stored.
                    oUserDataSources.Item("U_FAsOf").ValueEx = oRset.Fields.Item("U_FcstAsOf").Value.ToString();
                    oUserDataSources.Item("U_FConBy").ValueEx = oRset.Fields.Item("U_FcstConBy").Value.ToString();
                    oUserDataSources.Item("U_UseSsM").ValueEx = oRset.Fields.Item("U_UseSsM").Value.ToString();
                    oUserDataSources.Item("U_ORNumD").ValueEx = oRset.Fields.Item("U_OrdRecNumDays").Value.ToString();
                    oUserDataSources.Item("U_PrdCmpA").ValueEx = oRset.Fields.Item("U_ProdCompAvail").Value.ToString();
                    // The last-generation user comes from the OUSR join, so this shows the user's
                    // name rather than the stored numeric id.
                    oUserDataSources.Item("U_LGenUsr").ValueEx = oRset.Fields.Item("U_LastGenUser").Value.ToString();
                    oUserDataSources.Item("U_LGenSDt").ValueEx = oRset.Fields.Item("U_LastGenStDate").Value.ToString();
                    oUserDataSources.Item("U_LGenSTm").ValueEx = oRset.Fields.Item("U_LastGenStTime").Value.ToString();
                    oUserDataSources.Item("U_LGenEDt").ValueEx = oRset.Fields.Item("U_LastGenEndDate").Value.ToString();
                    oUserDataSources.Item("U_LGenETm").ValueEx = oRset.Fields.Item("U_LastGenEndTime").Value.ToString();

                    oUserDataSources.Item("U_RunSch").ValueEx = oRset.Fields.Item("U_RunSch").Value.ToString();
                    oUserDataSources.Item("U_SDefCap").ValueEx = oRset.Fields.Item("U_SchDefCap").Value.ToString();
                    oUserDataSources.Item("U_SDefMtd").ValueEx = oRset.Fields.Item("U_SchDefMtd").Value.ToString();
                    oUserDataSources.Item("U_SDefAf").ValueEx = oRset.Fields.Item("U_SchDefAf").Value.ToString();

                    // Free the memory associated with the object
                    oUserDataSources = null;

                    // the command mode must be set to OK after setup
                    _form.Mode = BoFormMode.fm_OK_MODE;
                }
                else
                {
                    // The form is not switched to OK mode on this path.
                    _calsaZo.UpdateStatus("No MatlPlan Parameter record found to load...Please see System Administrator.", BoStatusBarMessageType.smt_Warning);
                }
            }
            catch (Exception ex)
            {
                // Log and display the error
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Free the RecordSet object from memory
                object oRsetObj = oRset;
                // The recordset is released here on every path: after loading, when no row is
                // found, and after an exception.
                _calsaZo.ReleaseComObject(ref oRsetObj, true);
            }
        }

        // adding the lines to Matrix from header warehouse defaults table
        private void LoadMatrixDetails()
        {
            // LineId is the 1-based row number placed in U_Hash for each matrix row. For example,
            // the third warehouse read gets "3".
            int LineId = 1;
            Recordset oRset = null;

            try
            {
                oRset = (Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
                string SqlStr = "";

                // The sort on U_WhsPri only decides the order of the matrix rows. The priority
                // value itself is not copied to any data source.
                SqlStr = "SELECT Code, U_WhsCode, U_WhsPri FROM dbo.[@LBSIPEGW] with (nolock) ORDER BY U_WhsPri ";

                oRset.DoQuery(SqlStr);

                ((SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific).Clear();

                // Each pass writes the current record into U_Hash, U_Code2 and U_cWhsCode, then
                // calls AddRow(1, -1), which appends one row at the end of the matrix. The row
                // takes its values from sources that were filled before the call, so the writes
                // must come before AddRow. An empty result leaves the matrix cleared with no rows.
                while (!oRset.EoF)
                {
                    // Get the Warehouse record from the whse table
                    var oUserDataSources = _form.DataSources.UserDataSources;
                    oUserDataSources.Item("U_Hash").ValueEx = LineId.ToString();

                    oUserDataSources.Item("U_Code2").ValueEx = oRset.Fields.Item("Code").Value.ToString();
                    oUserDataSources.Item("U_cWhsCode").ValueEx = oRset.Fields.Item("U_WhsCode").Value.ToString();
                    // Free the memory associated with the object
                    oUserDataSources = null;

                    ((SAPbouiCOM.Matrix)_form.Items.Item("mtxWhs").Specific).AddRow(1, -1);
                    // checked arithmetic raises OverflowException if the counter passes
                    // int.MaxValue. That exception reaches the catch below, and the rows added so
                    // far remain in the matrix.
                    LineId = checked(LineId + 1);

                    // Without MoveNext, EoF would never become true and the loop would repeat the
                    // same record forever.
                    oRset.MoveNext();
                }
            }
            catch (Exception ex)
            {
                // Log and display the error
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
            finally
            {
                // Free the RecordSet object from memory
                object oRsetObj = oRset;
                _calsaZo.ReleaseComObject(ref oRsetObj, true);
            }
        }

        #endregion

        #region Event forms

        /// <summary>
        /// Setting BubbleEvent to false stops the application from running its own handling for the
        /// menu command. Events after the action, and events for a form that is null or not
        /// selected, pass through untouched.
        /// </summary>
        private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
        {
            // mResult holds the 1-based index of the message box button the user presses.
            var mResult = 0;

            try
            {
                // The Selected check lets only the active form act on the shared menu IDs, so
                // another open form does not react to the same click.
                if (_form != null && _form.Selected == true)
                {
                    if (pVal.BeforeAction)
                    {
                        switch (pVal.MenuUID)
                        {
                            // Add Row
                            case "1292":
                                // Adding a row is allowed only in OK mode. In any other mode the
                                // warning is shown and BubbleEvent stays true, so the
                                // application's default Add Row handling still runs.
                                if (_form.Mode == BoFormMode.fm_OK_MODE)
                                {
                                    AddWhsRow();
                                    // This stops the default Add Row from adding a second row
                                    // after AddWhsRow has already added one.
                                    BubbleEvent = false;
                                }
                                else
                                {
                                    _calsaZo.UpdateStatus("Screen must be in OK mode to Add and additional line.  Add this record and then right-click and select Add Row.", SAPbouiCOM.BoStatusBarMessageType.smt_Warning);
                                }
                                break;

                            // Delete Row
                            case "1293":
                                // Ask user if they really want to delete this row
                                mResult = _sboApplication.MessageBox("Do you want to DELETE this row?", 2, "YES", "NO", "");

                                // Button 1 is YES and button 2 is NO. Both cancel the default
                                // Delete Row, but only YES calls DeleteWhsRow. Any other return
                                // value leaves BubbleEvent true.
                                switch (mResult)
                                {
                                    case 1:
                                        DeleteWhsRow();
                                        BubbleEvent = false;
                                        break;
                                    case 2:
                                        // Declining still cancels the event, so the default
                                        // handler cannot delete the row without the user's
                                        // confirmation.
                                        BubbleEvent = false;
                                        break;
                                }
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Log and display the error
                _calsaZo.HandleException(string.Format("{0}.{1}", GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex);
            }
        }

        #endregion
    }
}
