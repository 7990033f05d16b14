/*
 * Reloads an SAP Business One matrix of planned order rows from SQL and records which rows the
 * user has edited. LoadMatrix builds the query from fixed columns plus settings-driven ones, runs
 * it into the "OrdRec" data table, binds each matrix column to a result column and loads the rows.
 * SyncMatrixDoubleType and SyncMatrixDateType compare a cell with the same row in "OrdRec"; the
 * first difference snapshots the whole row into _changedRows through AddChangedRow, and later
 * edits to a tracked row go to UpdateChangedRow. Errors are passed to _calsaZo.HandleException
 * instead of being thrown.
 */
using SAPbouiCOM;
using System;
using System.Globalization;
using System.Linq;

namespace GaldeMex
{
	public partial class CALRALOR_MatlPlanOrderRec
	{
		/// <summary>
		/// Reads every editable cell of one matrix row and stores them as a single ChangedRow under
		/// code. Returns true on success and false if any read or the add throws. The callers in
		/// this class call it only after ContainsKey has returned false for that code.
		/// </summary>
		private bool AddChangedRow(int rowNum, string code)
		{
			try
			{
				Columns cols = ((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns;
				// Unlike the source warehouse below, these combos are read without a null check,
				// so a row with no selection throws here and the method returns false.
				string sType = ((ComboBox)cols.Item("clSupType").Cells.Item(rowNum).Specific).Selected.Value;
				string sWhs = ((ComboBox)cols.Item("clSupWhs").Cells.Item(rowNum).Specific).Selected.Value;
				DateTime sDt;
				// The cell holds the date as yyyyMMdd text. If the text does not parse, for
				// example an empty cell, sDt is DateTime.MinValue.
				bool DtParse = DateTime.TryParseExact(((EditText)cols.Item("clDueDate").Cells.Item(rowNum).Specific).Value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out sDt);
				string strOrdQty = ((EditText)cols.Item("clQty").Cells.Item(rowNum).Specific).Value.ToString();
				double sQty = 0.0;
				// An empty or non-numeric quantity leaves sQty at 0.
				double.TryParse(strOrdQty, out sQty);
				string sCode = ((EditText)cols.Item("clCardCd").Cells.Item(rowNum).Specific).Value.ToString();
				string sProj = ((EditText)cols.Item("clProject").Cells.Item(rowNum).Specific).Value.ToString();

				string sSrcWhs;
				// An unselected source warehouse is stored as an empty string.
				if (((ComboBox)cols.Item("clSrcWhs").Cells.Item(rowNum).Specific).Selected == null) sSrcWhs = ""; else
				{
					sSrcWhs = ((ComboBox)cols.Item("clSrcWhs").Cells.Item(rowNum).Specific).Selected.Value;
				}

				string usePref;
				// Check boxes become "Y"/"N" flags, the same values the query uses as isnull
				// defaults for these fields.
				if (((CheckBox)cols.Item("clUsePSup").Cells.Item(rowNum).Specific).Checked) usePref = "Y"; else
				{
					usePref = "N";
				}
				
				string useMin;
				if (((CheckBox)cols.Item("clUseMin").Cells.Item(rowNum).Specific).Checked) useMin = "Y"; else
				{
					useMin = "N";
				}

				string useMult;
				if (((CheckBox)cols.Item("clUseMult").Cells.Item(rowNum).Specific).Checked) useMult = "Y"; else
				{
					useMult = "N";
				}

				cols = null;
				// The argument order must match the ChangedRow constructor, which takes useMin and
				// useMult before usePref.
				_changedRows.Add(code, new ChangedRow(sType, sWhs, sDt, sQty, useMin, useMult, usePref, sCode, sSrcWhs, sProj));
				return true;
			} catch (Exception ex)
			{
				_calsaZo.HandleException($"{GetType().Name}.{System.Reflection.MethodBase.GetCurrentMethod().Name}", ex);
				return false;
			}
		}
		/// <summary>
		/// colUID names the matrix column and dtColName the data table column holding the same
		/// field. For example, matrix row 3 is compared with data table row 2: "12.5" against a
		/// stored 10 adds the row, while equal values record nothing. double.Parse throws on empty
		/// text, and that exception is caught and reported.
		/// </summary>
		private void SyncMatrixDoubleType(int rowNum, string colUID, string dtColName, string code)
		{
			try
			{
				double matrixVal = double.Parse(((EditText)((Matrix)(_form.Items.Item("mtxOrdRec").Specific)).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value);
				// A row that is already tracked gets only this field updated, with null and
				// DateTime.MinValue filling the slots it does not use.
				if (_changedRows.ContainsKey(code)) UpdateChangedRow(colUID, code, null, matrixVal, DateTime.MinValue);
				else
				{
					double dsVal = double.Parse(_form.DataSources.DataTables.Item("OrdRec").GetValue(dtColName, rowNum - 1).ToString());
					// AddChangedRow's return value is not used here.
					if (matrixVal != dsVal) AddChangedRow(rowNum, code);
				}
			}
			catch (Exception ex)
			{
				_calsaZo.HandleException($"{GetType().Name}.{System.Reflection.MethodBase.GetCurrentMethod().Name}", ex);
			}
		}
		private void SyncMatrixDateType(int rowNum, string colUID, string dtColName, string code)
		{
			try
			{
				DateTime matrixVal;
				// A cell that is not valid yyyyMMdd text compares as DateTime.MinValue.
				bool matrixParse = DateTime.TryParseExact(((EditText)((Matrix)_form.Items.Item("mtxOrdRec").Specific).Columns.Item(colUID).Cells.Item(rowNum).Specific).Value.ToString(), "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out matrixVal);
				if (_changedRows.ContainsKey(code)) UpdateChangedRow(colUID, code, null, 0.0, matrixVal);
				else
				{
					DateTime dsVal;
					// The stored value is parsed with current-culture DateTime.TryParse rather
					// than the yyyyMMdd format. Both sides fall back to MinValue, so two
					// unparsable values compare equal and add nothing.
					bool dsParse = DateTime.TryParse(_form.DataSources.DataTables.Item("OrdRec").GetValue(dtColName, rowNum - 1).ToString(), out dsVal);
					if (DateTime.Compare(matrixVal, dsVal) != 0) AddChangedRow(rowNum, code);
				}
			} catch (Exception ex)
			{
				_calsaZo.HandleException($"{GetType().Name}.{System.Reflection.MethodBase.GetCurrentMethod().Name}", ex);
			}

		}

		private void LoadMatrix()
		{
			Matrix ordRecMtx = null;

			try
			{
				string qryGetRows;
				// Freezing stops redraws while the matrix is rebuilt, and the finally block
				// unfreezes it even after an error.
				_form.Freeze(true);

				ordRecMtx = (Matrix)_form.Items.Item("mtxOrdRec").Specific;
				ordRecMtx.Clear();

				// The returned text is continued directly with column names, so it must end where
				// the select list begins.
				qryGetRows = BuildMatrixORDERBY();

				qryGetRows += "       PEGO.Code, PEGO.U_SupType, PEGO.U_SupWhs, PEGO.U_ItemCode, OITM.ItemName, PEGO.U_DueDate,        cast(isnull(PEGO.U_QtyReq,0) as numeric(19,6)) AS U_QtyReq " +
					" , isnull(PEGO.U_UsePrefSup,'N') 'U_UsePrefSup' " +
					"       ,PEGO.U_CardCode, PEGO.U_DocNum, ";
				// Picks the DocEntry from the table matching the supply type: PO reads the
				// purchase order, TOR reads OWTQ, and any other type reads OWOR.
				qryGetRows += "       (case PEGO.U_SupType when 'PO' then OPOR.DocEntry when 'TOR' then OWTQ.DocEntry else OWOR.DocEntry end) as DocId, ";
				qryGetRows += "       PEGO.U_LineNum, PEGO.U_OrderDate, PEGO.U_OrderUser, OCRD.CardName,        isnull(OITM.U_CALRALORPlanner,'') as U_CALRALORPlanner,        isnull(OITM.U_LBSIEOQ,0) AS U_LBSIEOQ, PEGO.U_OrderByDate,        isnull(PEGO.U_UseMinOrdQty,'N') as U_UseMin,        cast(isnull(PEGO.U_MinOrdrQty,0) as numeric(19,6)) AS U_MinOrdrQty,        isnull(PEGO.U_UseOrdrMulti,'N') as U_UseMult,        cast(isnull(PEGO.U_OrdrMulti,0) as numeric(19,6)) AS U_OrdrMulti,        cast(isnull(OITW.OnHand,0.0) as numeric(19,6)) AS OnHand,        cast(isnull(OITW.OnOrder,0.0) as numeric(19,6)) as OnOrder,        cast(isnull(PEGO.U_AvgUsage,0.0) as numeric(19,6)) as U_AvgUsage,        isnull(PEGO.U_Project,'') as U_Project, ";

				// Both branches use the same aliases, so the min/max bindings below work whichever
				// source the setting selects.
				if (_useUdfMinMax) qryGetRows += "   cast(isnull(OITW.U_CALRALORMinInvLvl,0.0) as numeric(19,6)) as U_CALRALORMinInvLvl,    cast(isnull(OITW.U_CALRALORMaxInvLvl,0.0) as numeric(19,6)) as U_CALRALORMaxInvLvl, "; else
				{
					qryGetRows += "   cast(isnull(OITW.MinStock,0.0) as numeric(19,6)) as U_CALRALORMinInvLvl,    cast(isnull(OITW.MaxStock,0.0) as numeric(19,6)) as U_CALRALORMaxInvLvl, ";
				}

				qryGetRows += "       cast(isnull(PEGO.U_SourceWhs,'') as nvarchar(8)) as 'U_SourceWhs', ";
				// An empty filter-field setting still produces the U_Udf1/U_Udf2 columns, as empty
				// strings, so their bindings always find them.
				if (_oitwUdfFilterField.Trim() == "") qryGetRows += "   cast('' as nvarchar(max)) U_Udf1, "; else
				{
					qryGetRows += $"   cast(isnull(OITW.{_oitwUdfFilterField},'') as nvarchar(max)) U_Udf1, ";
				}

				if (_oitmUdfFilterField.Trim() == "") qryGetRows += "   cast('' as nvarchar(max)) U_Udf2 "; else
				{
					qryGetRows += $"   cast(isnull(OITM.{_oitmUdfFilterField},'') as nvarchar(max)) U_Udf2 ";
				}

				// Each pass emits one column, so MAX_USER_COLS user columns are always added. With
				// two configured expressions, columns 1 and 2 carry them and the rest are empty
				// placeholders. Every fragment starts with a comma because U_Udf2 ends without
				// one.
				for (var x = 1; x <= MAX_USER_COLS; x++)
				{
					if (_userColumns.Count < x || _userColumns[x - 1] == "") qryGetRows += $"   ,cast('' as nvarchar(max)) {_USER_COL_DS_PREFIX}{x.ToString("F0")} "; else
					{
						qryGetRows
							 += "   ,isnull(cast("
							 + _userColumns[x - 1]
							 + $" as nvarchar(max)),'') {_USER_COL_DS_PREFIX}"
							 + x.ToString("F0")
							 + " ";
					}
				}

				// OITW is joined on the source warehouse when one is set and on the supply
				// warehouse otherwise, so the on-hand and on-order figures follow that choice.
				qryGetRows += "FROM dbo.[@LBSIPEGO] PEGO with (nolock) LEFT JOIN dbo.OPOR with (nolock) ON OPOR.DocNum = PEGO.U_DocNum LEFT JOIN dbo.OWOR with (nolock) ON OWOR.DocNum = PEGO.U_DocNum LEFT JOIN dbo.OITM with (nolock) ON OITM.ItemCode = PEGO.U_ItemCode LEFT JOIN dbo.OITB with (nolock) ON OITB.ItmsGrpCod = OITM.ItmsGrpCod LEFT JOIN dbo.OCRD with (nolock) ON OCRD.CardCode = PEGO.U_CardCode LEFT JOIN dbo.OITW with (nolock) ON OITW.ItemCode = OITM.ItemCode AND OITW.WhsCode = (case when isnull(PEGO.U_SourceWhs,'') = '' then PEGO.U_SupWhs else PEGO.U_SourceWhs end) LEFT JOIN dbo.OWTQ with (nolock) ON OWTQ.DocNum = PEGO.U_DocNum ";

				qryGetRows += BuildMatrixWHERE();

				_form.DataSources.DataTables.Item("OrdRec").ExecuteQuery(qryGetRows);
				// The matrix is fetched again after the query before columns are bound to the new
				// result.
				ordRecMtx = (Matrix)_form.Items.Item("mtxOrdRec").Specific;

				Columns cols = ordRecMtx.Columns;
				cols.Item("clHash").DataBind.Bind("OrdRec", "RowNum");
				cols.Item("Code").DataBind.Bind("OrdRec", "Code");
				cols.Item("clSupType").DataBind.Bind("OrdRec", "U_SupType");
				cols.Item("clSupWhs").DataBind.Bind("OrdRec", "U_SupWhs");
				cols.Item("clItem").DataBind.Bind("OrdRec", "U_ItemCode");
				cols.Item("clItemD").DataBind.Bind("OrdRec", "ItemName");
				cols.Item("clDueDate").DataBind.Bind("OrdRec", "U_DueDate");
				cols.Item("clOrdByDt").DataBind.Bind("OrdRec", "U_OrderByDate");
				cols.Item("clQty").DataBind.Bind("OrdRec", "U_QtyReq");
				cols.Item("clUseMin").DataBind.Bind("OrdRec", "U_UseMin");
				cols.Item("clOrdMin").DataBind.Bind("OrdRec", "U_MinOrdrQty");
				cols.Item("clUseMult").DataBind.Bind("OrdRec", "U_UseMult");
				cols.Item("clOrdMult").DataBind.Bind("OrdRec", "U_OrdrMulti");
				cols.Item("clOnHand").DataBind.Bind("OrdRec", "OnHand");
				cols.Item("clOnOrder").DataBind.Bind("OrdRec", "OnOrder");
				cols.Item("clAvgUse").DataBind.Bind("OrdRec", "U_AvgUsage");
				cols.Item("clMinLvl").DataBind.Bind("OrdRec", "U_CALRALORMinInvLvl");
				cols.Item("clMaxLvl").DataBind.Bind("OrdRec", "U_CALRALORMaxInvLvl");

				cols.Item("clUsePSup").DataBind.Bind("OrdRec", "U_UsePrefSup");

				// Besides its binding, the business partner column gets a choose-from-list that
				// returns CardCode; the project column below is set up the same way with PrjCode.
				Column oCol = cols.Item("clCardCd");
				oCol.DataBind.Bind("OrdRec", "U_CardCode");
				oCol.ChooseFromListUID = "CFLOCRD";
				oCol.ChooseFromListAlias = "CardCode";
				oCol = null;

				oCol = cols.Item("clProject");
				oCol.DataBind.Bind("OrdRec", "U_Project");
				oCol.ChooseFromListUID = "CFLOPRJ";
				oCol.ChooseFromListAlias = "PrjCode";
				oCol = null;

				cols.Item("clDocNum").DataBind.Bind("OrdRec", "U_DocNum");
				cols.Item("clDocId").DataBind.Bind("OrdRec", "DocId");
				cols.Item("clDocLn").DataBind.Bind("OrdRec", "U_LineNum");
				cols.Item("clOrdDate").DataBind.Bind("OrdRec", "U_OrderDate");
				cols.Item("clCardNm").DataBind.Bind("OrdRec", "CardName");
				cols.Item("clSrcWhs").DataBind.Bind("OrdRec", "U_SourceWhs");

				cols.Item("clUdf1").DataBind.Bind("OrdRec", "U_Udf1");
				cols.Item("clUdf2").DataBind.Bind("OrdRec", "U_Udf2");

				for (var x = 1; x <= MAX_USER_COLS; x++)
				{
					// Only configured user columns are bound; the placeholder columns from the
					// query stay unbound.
					if (_userColumns.Count >= x && _userColumns[x - 1] != "") cols.Item(_USER_COL_COL_PREFIX + x.ToString("F0")).DataBind.Bind("OrdRec", _USER_COL_DS_PREFIX + x.ToString("F0"));
				}

				cols.Item("clPlanner").DataBind.Bind("OrdRec", "U_CALRALORPlanner");
				cols.Item("clEOQ").DataBind.Bind("OrdRec", "U_LBSIEOQ");
				cols = null;

				// Rows are loaded only after every binding is in place.
				ordRecMtx.LoadFromDataSource();
				ordRecMtx.AutoResizeColumns();
			}
			catch (Exception ex)
			{
				_calsaZo.HandleException($"{GetType().Name}.{System.Reflection.MethodBase.GetCurrentMethod().Name}", ex);
			}

			finally
			{
				_form.Freeze(false);
				// ReleaseComObject takes an object by ref, so the matrix is passed through a local
				// object variable.
				object mtxObj = ordRecMtx;
				_calsaZo.ReleaseComObject(ref mtxObj, false);
			}
		}
	}
}
