/*
 * Loads planning settings for the material planning order recommendation form, fills its default
 * filter values and routes SAP Business One menu and item events to handlers. GetParameters fills
 * the fields that SetDefaults and the Create branch read (_numDaysDisp, _setPlanner, _useDfltWhs,
 * _poCalcDiscounts), so it has to run before SetDefaults. MenuEvent opens lookups or detail forms
 * for the matrix row held in _rowSelected. ItemEvent splits events by before and after action, and
 * HandleItemPressedEvent groups the selected rows by supply type to create each kind of document,
 * then reloads the matrix.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SAPbouiCOM;
using SAPbobsCOM;
using CalsaZo;
using Elderix.Plugin;
using Microsoft.VisualBasic;

namespace GaldeMex
{
	public partial class CALRALOR_MatlPlanOrderRec
	{

		#region Common Methods

		private void GetParameters()
		{
			Recordset rsetCommon = null;
			string szQry;
			try
			{
				// letus open the recordset
				rsetCommon = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);

				// isnull fills in defaults for NULL columns, so a NULL U_OrdRecNumDays becomes 365
				// and a NULL U_NumMthsAvg becomes 0 before int.Parse sees them.
				szQry = "SELECT TOP 1 isnull(U_CmbPoQtyForDisc,'N') as U_CmbPoQtyForDisc, " +
						" isnull(U_NumMthsAvg,0) as U_NumMthsAvg, " +
						" isnull(U_OrdRecUsePlan,'N') as U_OrdRecUsePlan, " +
						" isnull(U_OrdRecNumDays,365) as U_OrdRecNumDays, " +
						" isnull(U_OrdRecUseDWhs,'N') as U_OrdRecUseDWhs" +
						" FROM dbo.[@LBSIPEGP] with (nolock) ";

				rsetCommon.DoQuery(szQry);

				// If the table has no rows, every setting field keeps the value it held before
				// this call.
				if (!rsetCommon.EoF)
				{
					if (rsetCommon.Fields.Item("U_CmbPoQtyForDisc").Value.ToString() == "Y")
						_poCalcDiscounts = true;
					else
						_poCalcDiscounts = false;

					// int.Parse throws on non-numeric text. The exception goes to the catch, so
					// the later flags and the CUFD check are skipped for that call.
					_numMthsAvg = int.Parse(rsetCommon.Fields.Item("U_NumMthsAvg").Value.ToString());
					_numDaysDisp = int.Parse(rsetCommon.Fields.Item("U_OrdRecNumDays").Value.ToString());

					if (rsetCommon.Fields.Item("U_OrdRecUsePlan").Value.ToString().ToUpper() == "Y")
						_setPlanner = true;
					else
						_setPlanner = false;

					if (rsetCommon.Fields.Item("U_OrdRecUseDWhs").Value.ToString().ToUpper() == "Y")
						_useDfltWhs = true;
					else
						_useDfltWhs = false;
				}

				// CUFD lists user-defined fields. A row for table OITW with this alias means the
				// warehouse-level min/max field is defined.
				szQry = "SELECT 1 FROM dbo.CUFD with (nolock) WHERE TableID = 'OITW' AND AliasID = 'CALRALORMinInvLvl'";
				rsetCommon.DoQuery(szQry);
				if (rsetCommon.EoF)
					_useUdfMinMax = false;
				else
					_useUdfMinMax = true;
			}
			catch (Exception ex1)
			{
				_calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex1);
			}
			finally
			{
				// The finally block releases the COM recordset whether the queries succeed or
				// fail.
				object objRelease = rsetCommon;
				_calsaZo.ReleaseComObject(ref objRelease, true);
			}
		}

		#endregion
		#region Form Methods

		/// <summary>
		/// Fills the form's user data sources before the user runs a search. The order-by date is
		/// always set. The planner and warehouse are set only when their settings flags are on.
		/// </summary>
		private void SetDefaults()
		{
			try
			{
				UserDataSources uds;
				uds = _form.DataSources.UserDataSources;

				// User data sources take dates as yyyyMMdd text, and the invariant culture keeps
				// the digits independent of locale. For example, with _numDaysDisp = 30 the field
				// gets the date thirty days after today.
				uds.Item("U_sOrdByDt").ValueEx = DateAndTime.Today.AddDays(_numDaysDisp).ToString("yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);

				if (_setPlanner)
					uds.Item("U_sPlanner").ValueEx = _sboCompany.UserName;

				if (_useDfltWhs)
				{
					// GaldeMex.DefaultUserWhs is a shared static value. The lookup runs only while
					// it is empty, so later forms reuse the cached warehouse. If the lookup also
					// returns empty, the field stays unset.
					if (string.IsNullOrEmpty(GaldeMex.DefaultUserWhs))
						GaldeMex.DefaultUserWhs = _calsaZo.GetUserDftWhs();

					if (!string.IsNullOrEmpty(GaldeMex.DefaultUserWhs))
						uds.Item("U_sWhse").ValueEx = GaldeMex.DefaultUserWhs;
				}
				uds = null;
			}
			catch (Exception ex1)
			{
				_calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex1);
			}
		}

		/// <summary>
		/// Handles this form's right-click entries only while the form is selected, and only before
		/// the action. Menu IDs are the form's UniqueID plus a constant, so each open instance
		/// matches only its own entries. Every branch reads the item or card code from row
		/// _rowSelected of mtxOrdRec.
		/// </summary>
		private void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, ref bool BubbleEvent)
		{
			Recordset rsetCommon = null;
			string szQry;
			string szItemCd = "";
			string szMenuUID;
			szQry = "";

			try
			{
				if (_form != null && _form.Selected)
				{
					if (pVal.BeforeAction)
					{
						szMenuUID = pVal.MenuUID;
						if (szMenuUID == _form.UniqueID + _RTMENU_QTY_ONHAND)
						{
							szItemCd = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItem").Cells.Item(_rowSelected).Specific).Value.ToString();
							CALRALOR_MatlPlanOrderRecLU iOnHandActN = new CALRALOR_MatlPlanOrderRecLU(ref _calsaZo, ref _sboCompany, ref _sboApplication,
								CALRALOR_MatlPlanOrderRecLU.LUType.QuantityOnHand, szItemCd);
						}
						else if (szMenuUID == _form.UniqueID + _RTMENU_BP_SPEC_PRICE)
						{
							// The card code goes into a hidden text field, and the link button
							// next to it is clicked, so the standard linked-object behaviour opens
							// the business partner. The controls are visible only for that click,
							// and Freeze suspends redrawing while they are shown and hidden again.
							_form.Freeze(true);
							// make sure our form control is visible so it can be clicked
							_form.Items.Item("txtCardCd").Visible = true;
							_form.Items.Item("lnkCardCd").Visible = true;

							// now set our value to trigger the linked button and kick off
							// the system to launch the LU
							_form.DataSources.UserDataSources.Item("U_CardCd").ValueEx = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clCardCd").Cells.Item(_rowSelected).Specific).Value.ToString();
							_form.Items.Item("lnkCardCd").Click();

							// Now hide it back up again
							_form.Items.Item("txtCardCd").Visible = false;
							_form.Items.Item("lnkCardCd").Visible = false;
							_form.Freeze(false);
						}
						else if (szMenuUID == _form.UniqueID + _RTMENU_OPEN_PO)
						{
							szItemCd = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItem").Cells.Item(_rowSelected).Specific).Value.ToString();
							CALRALOR_MatlPlanOrderRecLU iOpenPO = new CALRALOR_MatlPlanOrderRecLU(ref _calsaZo, ref _sboCompany, ref _sboApplication,
								CALRALOR_MatlPlanOrderRecLU.LUType.PurchaseOrder, szItemCd);
						}
						else if (szMenuUID == _form.UniqueID + _RTMENU_OPEN_PRODORD)
						{
							szItemCd = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItem").Cells.Item(_rowSelected).Specific).Value.ToString();
							CALRALOR_MatlPlanOrderRecLU iOpenProdOrd = new CALRALOR_MatlPlanOrderRecLU(ref _calsaZo, ref _sboCompany, ref _sboApplication,
								CALRALOR_MatlPlanOrderRecLU.LUType.ProductionOrder, szItemCd);
						}
						else if (szMenuUID == _form.UniqueID + _RTMENU_ITEM_PEGGING)
						{
							// CheckFormCount allows only one item detail form at a time. A second
							// request shows a status-bar error and opens nothing.
							int iFormCt = _calsaZo.CheckFormCount(CALRALOR_MatlPlanItemDetail.FormType);
							if (iFormCt == 0)
							{
								rsetCommon = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
								// The item code and user name have single quotes doubled so they
								// can sit inside the SQL string literals. The value is stored per
								// user in OUSR.U_CALRALORLstItem.
								szQry = "UPDATE dbo.OUSR with (rowlock) SET U_CALRALORLstItem = '" +
										((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItem").Cells.Item(_rowSelected).Specific).Value.ToString().Replace(@"'", @"''") +
										"' WHERE USER_CODE = '" + _sboCompany.UserName.Replace(@"'", @"''") + "' ";
								rsetCommon.DoQuery(szQry);

								// The OUSR update must come before this form is built, since the
								// new form picks up the item from U_CALRALORLstItem.
								CALRALOR_MatlPlanItemDetail frmPegging = new CALRALOR_MatlPlanItemDetail(ref _calsaZo, ref _sboCompany, ref _sboApplication);
							}
							else
							{
								_calsaZo.UpdateStatus("Another AMMP Material Planning Item Detail screen is already open", BoStatusBarMessageType.smt_Error);
							}
						}
						else if (szMenuUID == _form.UniqueID + _RTMENU_PROJ_AVAIL)
						{
							int iProjCt = _calsaZo.CheckFormCount(CALRALOR_MatlPlanItemProjAvail.FormType);
							if (iProjCt == 0)
							{
								// do this first since it can bomb on a call to SQL if a seg fault occurs
								// which can happen if user did not select an item to look at the LU
								rsetCommon = (SAPbobsCOM.Recordset)_sboCompany.GetBusinessObject(BoObjectTypes.BoRecordset);
								// Uses the same per-user column as the pegging branch, so
								// whichever of the two forms is opened reads the item written just
								// before it.
								szQry = "UPDATE dbo.OUSR with (rowlock) SET U_CALRALORLstItem = '" +
										((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItem").Cells.Item(_rowSelected).Specific).Value.ToString().Replace(@"'", @"''") +
										"' WHERE USER_CODE = '" + _sboCompany.UserName.Replace(@"'", @"''") + "' ";
								rsetCommon.DoQuery(szQry);

								CALRALOR_MatlPlanItemProjAvail frmProjAvail = new CALRALOR_MatlPlanItemProjAvail(ref _calsaZo, ref _sboCompany, ref _sboApplication);
							}
							else
							{
								_calsaZo.UpdateStatus("Another AMMP Material Planning Item Projected Availability screen is already open", BoStatusBarMessageType.smt_Error);
							}
						}
						else if (szMenuUID == _form.UniqueID + _RTMENU_LAST_PURCH)
						{
							szItemCd = ((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item("clItem").Cells.Item(_rowSelected).Specific).Value.ToString();
							CALRALOR_MatlPlanOrderRecLU iLastPurch = new CALRALOR_MatlPlanOrderRecLU(ref _calsaZo, ref _sboCompany, ref _sboApplication,
								CALRALOR_MatlPlanOrderRecLU.LUType.LastPurchases, szItemCd);
						}
					}
				}
			}
			catch (Exception ex1)
			{
				// Unfreezes the form in case the exception came between Freeze(true) and
				// Freeze(false) in the special price branch.
				_form.Freeze(false);
				_calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex1);
			}
			finally
			{
				object objRelease = rsetCommon;
				_calsaZo.ReleaseComObject(ref objRelease, true);
			}
		}

		/// <summary>
		/// Ignores events from other forms by comparing FormUID. Pressed, click, unload and close
		/// are handled before the action. Activate, matrix link, choose-from-list and validate are
		/// handled after it.
		/// </summary>
		private void ItemEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			Boolean bContinue;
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

							case BoEventTypes.et_CLICK:
								HandleClickEvent(FormUID, ref pVal, ref BubbleEvent);
								break;

							case BoEventTypes.et_FORM_UNLOAD:
								Dispose();
								break;

							// Closing in add or update mode asks PromptForLoseChanges. A refusal
							// sets BubbleEvent to false, which cancels the close. Otherwise the
							// status bar is cleared and _closing is set.
							case BoEventTypes.et_FORM_CLOSE:
								bContinue = true;
								if (_form.Mode == BoFormMode.fm_UPDATE_MODE || _form.Mode == BoFormMode.fm_ADD_MODE)
									bContinue = PromptForLoseChanges();

								if (bContinue)
								{
									_calsaZo.UpdateStatus("", (BoStatusBarMessageType)(-1));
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
						switch (pVal.EventType)
						{
							case BoEventTypes.et_FORM_ACTIVATE:
								HandleFormActivateEvent(FormUID, ref pVal, ref BubbleEvent);
								break;
							case BoEventTypes.et_MATRIX_LINK_PRESSED:
								HandleMatrixLinkPressedEvent(FormUID, ref pVal, ref BubbleEvent);
								break;
							case BoEventTypes.et_CHOOSE_FROM_LIST:
								HandleChooseFromListEvent(FormUID, ref pVal, ref BubbleEvent);
								break;
							case BoEventTypes.et_VALIDATE:
								HandleValidateEvent(FormUID, ref pVal, ref BubbleEvent);
								break;
						}
					}
				}
			}
			catch (Exception ex1)
			{
				_calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex1);
			}
		}

		/// <summary>
		/// Cancel, and button "1" outside update mode, are handled on click. BubbleEvent is set to
		/// false so the system's own handling stops, _closing is set, and HandleItemPressedEvent is
		/// called directly, which closes the form.
		/// </summary>
		private void HandleClickEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			try
			{
				string szItemUID;
				string szColUID;

				if (pVal.BeforeAction)
				{
					szItemUID = pVal.ItemUID;
					if (szItemUID == "Cancel")
					{
						BubbleEvent = false;
						_closing = true;
						HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
					}
                    else if (szItemUID == "1")
                    {
                        // In update mode the click passes through, so the later pressed event
                        // reaches UpdateRecords instead of closing the form.
                        if (_form.Mode != BoFormMode.fm_UPDATE_MODE)
                        {
                            BubbleEvent = false;
                            _closing = true;
                            HandleItemPressedEvent(FormUID, ref pVal, ref BubbleEvent);
                        }
                    }
                    else if (szItemUID == "mtxOrdRec")
                    {
                        szColUID = pVal.ColUID;
                        if (szColUID == "clSelect")
                        {
                            // Row 0 is the column header, so clicking the clSelect title runs
                            // SelectItems rather than toggling a single row.
                            if (pVal.Row == 0)
                                SelectItems();
                        }
                    }
                }
			}
			catch (Exception ex1)
			{
				_calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex1);
			}
		}

		/// <summary>
		/// Runs the form's buttons. Create builds documents from the selected rows in this fixed
		/// order: purchase orders, production orders, PO requisitions, purchase quotations,
		/// transfer requests. Each creator returns how many documents it made.
		/// </summary>
		private void HandleItemPressedEvent(string FormUID, ref SAPbouiCOM.ItemEvent pVal, ref bool BubbleEvent)
		{
			string szMsg;
			List<ProcessRows> ddList, prdList, poReqList, poList, pqList, torList;
			int iProdOrdCt, iPoReqCt, iPoCt, iPqCt, iTorCt;
			try
			{
				string szItemUID;
				szItemUID = pVal.ItemUID;

				if (szItemUID == "1")
				{
					// FormMode arrives as an int. Update mode saves and stays open, OK mode
					// closes, and any other mode does nothing here.
					switch (pVal.FormMode)
					{
						case (int)BoFormMode.fm_UPDATE_MODE:
							UpdateRecords();
							BubbleEvent = false;
							break;
						case (int)BoFormMode.fm_OK_MODE:
							_form.Close();
							BubbleEvent = false;
							break;
					}
				}
				else if (szItemUID == "Cancel")
				{
					_form.Close();
					BubbleEvent = false;
				}
				// these events do not have the triggers set to close
				else if (szItemUID == "Create")
				{
					// issue with standard SAP create is that it can end up relying on initial Reorder quantity,
					// when the Suggested Order shown on screen might be something different. The other issue
					// is if the matrix results were refreshed or grouping changed behind the scenes, so we will
					// look at the Suggested Order value screen to see if they want to continue,
					// unless of course there are no updates so continue on since then the displayed Suggested Order
					// should match what we are using for creation.
					if (_form.Mode == BoFormMode.fm_UPDATE_MODE)
					{
						// MessageBox returns the 1-based index of the pressed button, so 2 means
						// "NO" and creation stops without touching the rows.
						int iResult = _sboApplication.MessageBox("Screen has pending UPDATES. Do you want to continue?", 2, "YES", "NO");
						if (iResult == 2)
						{
							BubbleEvent = false;
							return;
						}
					}

					// Each supply type gets its own list filtered from this one. Rows whose
					// SupType matches none of PO, PRD, POREQ, PQT or TOR are not used.
					ddList = GetSelectedItems();
					iPoCt = 0;
					poList = new List<ProcessRows>();

					foreach (ProcessRows tRow in ddList)
					{
						if (tRow.SupType == "PO")
							poList.Add(ddList[ddList.IndexOf(tRow)]);
					}

					if (poList.Count > 0)
					{
						// Discounts are worked out for purchase-order rows only, and only when
						// U_CmbPoQtyForDisc was "Y".
						if (_poCalcDiscounts)
							CalcItemDiscounts(ref poList);
						iPoCt = CreatePurchaseOrders(ref poList);
					}

					iProdOrdCt = 0;
                    prdList = new List<ProcessRows>();

                    foreach (ProcessRows tRow in ddList)
					{
						if (tRow.SupType == "PRD")
							prdList.Add(ddList[ddList.IndexOf(tRow)]);
					}

					if (prdList.Count > 0)
						iProdOrdCt = CreateProductionOrders(ref prdList);

					iPoReqCt = 0;
					poReqList = new List<ProcessRows>();

					foreach (ProcessRows tRow in ddList)
					{
						if (tRow.SupType == "POREQ")
							poReqList.Add(ddList[ddList.IndexOf(tRow)]);
					}

					if (poReqList.Count > 0)
						iPoReqCt = CreatePoRequisitions(ref poReqList);

					// for Purchase Quotations we need to pass in the Supplier ID for the Item as well
					// if Item has no pref vendor set and no user/supplier combo for Purchase Quotations
					// then ignore since they can't be created
					iPqCt = 0;
					pqList = new List<ProcessRows>();

					foreach (ProcessRows tRow in ddList)
					{
						// A quotation row needs either a card code or UsePrefSup "Y" (any case).
						// Rows with neither are left out and produce no message.
						if (tRow.SupType == "PQT" && (tRow.CardCode.Trim() != "" || tRow.UsePrefSup.ToUpper() == "Y"))
							pqList.Add(ddList[ddList.IndexOf(tRow)]);
					}

					if (pqList.Count > 0)
						iPqCt = CreatePurchaseQuotations(ref pqList);

					iTorCt = 0;
					torList = new List<ProcessRows>();

					foreach (ProcessRows tRow in ddList)
					{
						if (tRow.SupType == "TOR")
							torList.Add(ddList[ddList.IndexOf(tRow)]);
					}

					if (torList.Count > 0)
						iTorCt = CreateTransferOrdRequest(ref torList);

					// The matrix is reloaded and the form set back to OK only when at least one
					// document was created. For example, 3 POs and nothing else still triggers the
					// reload, while all zeros keeps the screen and _changedRows as they were.
					if (iPoCt > 0 || iProdOrdCt > 0 || iPoReqCt > 0 || iPqCt > 0 || iTorCt > 0)
					{
						LoadMatrix();
						_form.Mode = BoFormMode.fm_OK_MODE;
						_changedRows.Clear();
					}

					// dsiplay final count for created orders
					szMsg = "Order Creation Complete";
					if (iPoCt > 0)
						szMsg += System.Environment.NewLine + iPoCt.ToString("N0") + " Purchase Orders Created";

					if (iPqCt > 0)
						szMsg += System.Environment.NewLine + iPqCt.ToString("N0") + " Purchase Quotations Created";

					if (iProdOrdCt > 0)
						szMsg += System.Environment.NewLine + iProdOrdCt.ToString("N0") + " Production Orders Created";

					if (iPoReqCt > 0)
						szMsg += System.Environment.NewLine + iPoReqCt.ToString("N0") + " PO Requisitions Created";

					if (iTorCt > 0)
						szMsg += System.Environment.NewLine + iTorCt.ToString("N0") + " Transfer Order Requests Created";

					_sboApplication.MessageBox(szMsg, 1, "Ok");

					BubbleEvent = false;
				}
				else if (szItemUID == "Refresh")
				{
					// load matrix then obtain recommendations
					this.LoadMatrix();
					// Reloading throws away unsaved edits, so the mode goes back to OK and
					// _changedRows is cleared, which keeps those rows from being saved later.
					_form.Mode = BoFormMode.fm_OK_MODE;
					_changedRows.Clear();
				}
				else if (szItemUID == "chkAddDet")
				{
					// The checkbox's current Checked value decides whether ShowHideColumns shows
					// or hides the extra detail columns.
					ShowHideColumns(((CheckBox)_form.Items.Item("chkAddDet").Specific).Checked);
				}
			}
			catch (Exception ex1)
			{
				_calsaZo.HandleException(string.Format("{0}.{1}", this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name), ex1);
			}
		}

		#endregion

	}

}
