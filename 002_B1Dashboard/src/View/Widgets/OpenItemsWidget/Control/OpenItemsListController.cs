/*
 * Builds the data behind an open-items widget by reading the company database through the SBO data
 * layer. One method returns a count for each list type from a single UNION ALL query. The other
 * methods each load the open rows of one kind into model objects: documents, activities,
 * opportunities, service calls or production orders. Each loader takes an onlyMine flag that both
 * appends a filter clause to the SQL and adds the matching parameter, so the clause and the
 * parameter must change together. Each method gets its own data layer instance and disposes its
 * reader before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.Enviroment;
using SBO.ID;
using Elderix.Utilities;
using B1Dashboard.View.Widgets.OpenItemsWidget.Model;

namespace B1Dashboard.View.Widgets.OpenItemsWidget.Control {
	/// <summary>
	/// Holds no state, so each call queries the database again and reflects the data at that
	/// moment.
	/// </summary>
	public class OpenItemsListController {
		/// <summary>
		/// Starts with one entry per list type set to zero, then overwrites counts from the query,
		/// so a type with no open rows keeps 0. The per-document selects group by ObjType and
		/// return no row when a table has nothing open. The four trailing selects have no GROUP BY,
		/// so each always returns one row, possibly with a count of 0.
		/// </summary>
		public List<OpenItemCount> GetOpenItemsCount() {
			var dicResult = new List<OpenItemCount>();

			//add all types
			dicResult.Add(new OpenItemCount(OpenItemListType.Opportunity, SboTranslation.Opportunities, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.Activity, SboTranslation.Activities, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.SalesQuotation, SboTranslation.SalesQuotations, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.SalesOrder, SboTranslation.SalesOrders, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.SalesDelivery, SboTranslation.SalesDeliveries, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.SalesReturn, SboTranslation.SalesReturns, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.SalesDownPayment, SboTranslation.ArDownPayments, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.SalesInvoice, SboTranslation.ArInvoices, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.SalesCreditNote, SboTranslation.ArCreditMemos, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.PurchaseQuotation, SboTranslation.PurchaseQuotations, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.PurchaseOrder, SboTranslation.PurchaseOrders, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.PurchaseDelivery, SboTranslation.GoodsReceiptsPo, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.PurchaseReturn, SboTranslation.GoodsReturns, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.PurchaseDownPayment, SboTranslation.ApDownPayments, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.PurchaseInvoice, SboTranslation.ApInvoices, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.PurchaseCreditNote, SboTranslation.ApCreditMemos, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.ServiceCalls, SboTranslation.ServiceCalls, 0));
			dicResult.Add(new OpenItemCount(OpenItemListType.ProductionOrders, SboTranslation.ProductionOrders, 0));

			//compose query
			var sb = new SqlBuilder();
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM OQUT WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM ORDR WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM ODLN WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM ORDN WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM ODPI WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM OINV WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM ORIN WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM OPQT WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM OPOR WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM OPDN WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM ORPD WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM ODPO WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM OPCH WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT ObjType, COUNT(*) AS OpenCount FROM ORPC WHERE DocStatus = 'O' GROUP BY ObjType");
			sb.AppendFormat("UNION ALL");
			// These four tables have their rows counted under literal object types. Each literal
			// must equal the integer value of an OpenItemListType entry added above, because the
			// lookup below uses First, which throws InvalidOperationException when no entry
			// matches.
			sb.AppendFormat("SELECT '33' AS ObjType, COUNT(*) AS OpenCount FROM OCLG WHERE Closed = 'N'");
			sb.AppendFormat("UNION ALL");
			// Production orders count as open in status P or R, the same filter
			// GetProductionOpenItems uses.
			sb.AppendFormat("SELECT '202' AS ObjType, COUNT(*) AS OpenCount FROM OWOR WHERE Status IN ('P','R')");
			sb.AppendFormat("UNION ALL");
			sb.AppendFormat("SELECT '97' AS ObjType, COUNT(*) AS OpenCount FROM OOPR WHERE Status = 'O'");
			sb.AppendFormat("UNION ALL");
			// Service calls count as open unless status is -1, matching the filter in
			// GetServiceCallOpenItems.
			sb.AppendFormat("SELECT '191' AS ObjType, COUNT(*) AS OpenCount FROM OSCL WHERE status <> -1");

			//execute query
			var dl = DataLayerHelper.GetBestPossibleDataLayerInstance();
			using (var reader = dl.GetRecords(sb.ToString(), QueryParsingOptions.Default)) {
				foreach (var row in reader.Rows) {
					// ObjType is read as an integer and cast straight to the enum, so the enum
					// values must be the database object type numbers. A row whose ObjType matches
					// no list entry makes First throw.
					var type = (OpenItemListType)row.GetValueAsInteger("ObjType");
					var count = row.GetValueAsInteger("OpenCount");

					dicResult.First(x => x.Type == type).Count = count;
				}
			}

			return dicResult;
		}

		/// <summary>
		/// Loads open documents of one type, ordered by due date. The type's integer value is
		/// passed as a string to Table.GetFromObjectType, and the result is formatted into the FROM
		/// clause. The type must therefore resolve to a table that has every column selected below.
		/// </summary>
		public List<OpenItemDocument> GetDocumentOpenItems(OpenItemListType type, bool onlyMine) {
			//get user's sales employee
			int? slpCode = null;
			var dl = DataLayerHelper.GetBestPossibleDataLayerInstance();
			// When onlyMine is set, the current user's OHEM record supplies the sales employee
			// code that the query later filters SlpCode by.
			if (onlyMine) {
				var slpCmd = new DataLayerCommand("SELECT salesPrson FROM OHEM WHERE userId = @UserId");
				slpCmd.AddParameter("@UserId", UserInformation.CurrentUser.InternalKey);
				slpCode = dl.GetValueAsInteger(slpCmd, QueryParsingOptions.Default);
			}

			//get the document table name for query
			var poco = Table.GetFromObjectType(Convert.ToInt32(type).ToString());

			//compose query
			var sb = new SqlBuilder();
			sb.AppendFormat("SELECT");
			sb.AppendFormat("T0.DocEntry,");
			sb.AppendFormat("T0.DocNum,");
			sb.AppendFormat("T0.CardName,");
			sb.AppendFormat("T0.NumAtCard,");
			sb.AppendFormat("T0.DocDueDate,");
			sb.AppendFormat("T0.DocCur,");
			// OpenTotal is the open amount minus the unpaid VAT. It uses foreign-currency columns
			// when DocTotalFC is nonzero and local columns otherwise. For example, DocTotal 1190,
			// PaidToDate 595, VatSum 190 and VatPaid 95 give (1190-595)-(190-95) = 500.
			sb.AppendFormat("CASE WHEN T0.DocTotalFC<> 0 THEN (T0.DocTotalFC-T0.PaidFC)-(T0.VatSumFC-T0.VatPaidFC)");
			sb.AppendFormat("ELSE(T0.DocTotal-T0.PaidToDate)-(T0.VatSum-T0.VatPaid)");
			sb.AppendFormat("END AS OpenTotal,");
			// OpenTotalLocal always uses the local-currency columns, so for a foreign-currency
			// document it differs from OpenTotal.
			sb.AppendFormat("(T0.DocTotal-T0.PaidToDate)-(T0.VatSum-T0.VatPaid) AS OpenTotalLocal");
			sb.AppendFormat("FROM {0} T0", poco);
			sb.AppendFormat("WHERE T0.DocStatus = 'O'");
			if (onlyMine) {
				sb.AppendFormat("AND T0.SlpCode = @SlpCode");
			}
			sb.AppendFormat("ORDER BY T0.DocDueDate");

			//execute query
			var result = new List<OpenItemDocument>();
			var cmd = new DataLayerCommand(sb.ToString());
			//conditionally set parameters
			if (onlyMine) {
				cmd.AddParameter("@SlpCode", slpCode.Value);
			}

			using (var reader = dl.GetRecords(cmd, QueryParsingOptions.Default)) {
				foreach (var row in reader.Rows) {
					var docEntry = row.GetValueAsInteger("DocEntry");
					var docNum = row.GetValueAsInteger("DocNum");
					var cardName = row.GetValueAsString("CardName");
					var numAtCard = row.GetValueAsString("NumAtCard");
					var dueDate = row.GetValueAsDateTime("DocDueDate");
					var currency = row.GetValueAsString("DocCur");
					var openTotal = row.GetValueAsDecimal("OpenTotal");
					var openTotalLocal = row.GetValueAsDecimal("OpenTotalLocal");

					result.Add(new OpenItemDocument(docEntry, docNum, cardName, numAtCard, dueDate, currency, openTotal, openTotalLocal));
				}
			}

			return result;
		}

		/// <summary>
		/// Loads activities whose Closed flag is not Y, ordered by Recontact date, and keeps only
		/// those whose AttendUser is the current user's internal key when onlyMine is set.
		/// </summary>
		public List<OpenItemActivity> GetActivityOpenItems(bool onlyMine) {
			//compose query
			var sb = new SqlBuilder();
			sb.AppendFormat("SELECT");
			sb.AppendFormat("T0.ClgCode,");
			sb.AppendFormat("T0.Recontact,");
			sb.AppendFormat("T1.CardName,");
			sb.AppendFormat("T0.Details");
			sb.AppendFormat("FROM OCLG T0 WITH (NOLOCK)");
			// The LEFT JOIN keeps activities that have no matching OCRD row. NOLOCK reads without
			// taking shared locks, so rows from uncommitted transactions can appear.
			sb.AppendFormat("LEFT JOIN OCRD T1 WITH (NOLOCK) ON T0.CardCode = T1.CardCode");
			sb.AppendFormat("WHERE ");
			// 1=1 lets every filter start with AND, whether or not the optional clause is present.
			sb.AppendFormat("1=1");
			if (onlyMine) {
				sb.AppendFormat("AND T0.AttendUser = @User");
			}
			sb.AppendFormat("AND T0.Closed <> 'Y'");
			sb.AppendFormat("ORDER BY T0.Recontact");

			//execute query
			var keys = new List<OpenItemActivity>();
			var dl = DataLayerHelper.GetBestPossibleDataLayerInstance();
			var cmd = new DataLayerCommand(sb.ToString());
			//conditionally set parameters
			if (onlyMine) {
				cmd.AddParameter("@User", UserInformation.CurrentUser.InternalKey);
			}

			using (var reader = dl.GetRecords(cmd, QueryParsingOptions.Default)) {
				foreach (var row in reader.Rows) {
					var number = row.GetValueAsInteger("ClgCode");
					var dueDate = row.GetValueAsDateTime("Recontact");
					var cardName = row.GetValueAsString("CardName");
					var details = row.GetValueAsString("Details");

					keys.Add(new OpenItemActivity(number, dueDate, cardName, details));
				}
			}

			return keys;
		}

		/// <summary>
		/// Loads open opportunities ordered by PredDate. When onlyMine is set, only those of the
		/// current user's sales employee are kept, looked up through OHEM as in
		/// GetDocumentOpenItems.
		/// </summary>
		public List<OpenItemOpportunity> GetOpportunityOpenItems(bool onlyMine) {
			//get user's sales employee
			int? slpCode = null;
			var dl = DataLayerHelper.GetBestPossibleDataLayerInstance();
			if (onlyMine) {
				var slpCmd = new DataLayerCommand("SELECT salesPrson FROM OHEM WHERE userId = @UserId");
				slpCmd.AddParameter("@UserId", UserInformation.CurrentUser.InternalKey);
				slpCode = dl.GetValueAsInteger(slpCmd, QueryParsingOptions.Default);
			}

			//compose query
			var sb = new SqlBuilder();
			sb.AppendFormat("SELECT ");
			sb.AppendFormat("T0.OpprId,");
			sb.AppendFormat("T0.CardName,");
			sb.AppendFormat("T0.Name,");
			sb.AppendFormat("T0.PredDate,");
			// Step joins the last stage's StepId with the closing percentage cast to INT, which
			// drops the fraction. For example, StepId 3 with CloPrcnt 60.5 gives "3 (60%)".
			sb.AppendFormat("CAST(T1.StepId AS NVARCHAR(254))+' ('+CAST(CAST(T0.CloPrcnt AS INT) AS NVARCHAR(10))+'%)' AS Step,");
			sb.AppendFormat("T0.WtSumLoc");
			sb.AppendFormat("FROM OOPR T0 WITH (NOLOCK)");
			// The LEFT JOIN on StepLast keeps opportunities whose last stage has no OOST row.
			sb.AppendFormat("LEFT JOIN OOST T1 WITH (NOLOCK) ON T0.StepLast = T1.Num");
			sb.AppendFormat("WHERE 1=1");
			if (onlyMine) {
				sb.AppendFormat("AND T0.SlpCode = @Slpcode");
			}
			sb.AppendFormat("AND T0.Status = 'O'");
			sb.AppendFormat("ORDER BY T0.PredDate");

			//execute query
			var results = new List<OpenItemOpportunity>();
			var cmd = new DataLayerCommand(sb.ToString());
			//conditionally set parameters
			if (onlyMine) {
				cmd.AddParameter("@SlpCode", slpCode.Value);
			}

			using (var reader = dl.GetRecords(cmd, QueryParsingOptions.Default)) {
				foreach (var row in reader.Rows) {
					var number = row.GetValueAsInteger("OpprId");
					var cardName = row.GetValueAsString("CardName");
					var name = row.GetValueAsString("Name");
					var dueDate = row.GetValueAsDateTime("PredDate");
					var step = row.GetValueAsString("Step");
					var weightedSum = row.GetValueAsDecimal("WtSumLoc");

					results.Add(new OpenItemOpportunity(number, cardName, name, dueDate, step, weightedSum));
				}
			}

			return results;
		}

		/// <summary>
		/// Loads service calls whose status is not -1. The query has no ORDER BY, so row order is
		/// whatever the database returns.
		/// </summary>
		public List<OpenItemServiceCall> GetServiceCallOpenItems(bool onlyMine) {
			//compose query
			var sb = new SqlBuilder();
			sb.AppendFormat("SELECT T0.callID, T0.custmrName, subject");
			sb.AppendFormat("FROM OSCL T0");
			sb.AppendFormat("WHERE T0.status <> -1");
			if (onlyMine) {
				// With onlyMine, a call matches when it is not queued and its assignee is the
				// current user. It also matches when it is queued and the user is listed as a
				// member of its queue in QUE1. Both branches read the same @UserSign parameter.
				sb.AppendFormat("AND ");
				sb.AppendFormat("(");
				sb.AppendFormat("(T0.isQueue = 'N' AND T0.assignee = @UserSign)");
				sb.AppendFormat("OR");
				sb.AppendFormat("(T0.isQueue = 'Y' AND @UserSign IN (SELECT TS0.member FROM QUE1 TS0 WHERE TS0.queueID = T0.Queue))");
				sb.AppendFormat(")");
			}

			//execute query
			var keys = new List<OpenItemServiceCall>();
			var dl = DataLayerHelper.GetBestPossibleDataLayerInstance();
			var cmd = new DataLayerCommand(sb.ToString());
			//conditionally set parameters
			if (onlyMine) {
				cmd.AddParameter("@UserSign", UserInformation.CurrentUser.InternalKey);
			}

			using (var reader = dl.GetRecords(cmd, QueryParsingOptions.Default)) {
				foreach (var row in reader.Rows) {
					var number = row.GetValueAsInteger("callID");
					var cardName = row.GetValueAsString("custmrName");
					var subject = row.GetValueAsString("subject");

					keys.Add(new OpenItemServiceCall(number, cardName, subject));
				}
			}

			return keys;
		}

		/// <summary>
		/// Loads production orders in status P or R, keeping only those whose UserSign is the
		/// current user's internal key when onlyMine is set.
		/// </summary>
		public List<OpenItemProduction> GetProductionOpenItems(bool onlyMine) {
			//compose query
			var sb = new SqlBuilder();
			sb.AppendFormat("SELECT ");
			sb.AppendFormat("T0.DocEntry,");
			sb.AppendFormat("T0.DocNum,");
			sb.AppendFormat("T0.ItemCode,");
			sb.AppendFormat("T1.ItemName,");
			sb.AppendFormat("T0.DueDate,");
			// OpenQty is planned minus completed minus rejected quantity; for example, 100
			// planned, 60 completed and 5 rejected give 35.
			sb.AppendFormat("T0.PlannedQty - T0.CmpltQty - T0.RjctQty AS OpenQty,");
			sb.AppendFormat("T0.Status");
			sb.AppendFormat("FROM OWOR T0");
			// The inner join drops any order whose ItemCode has no OITM row.
			sb.AppendFormat("JOIN OITM T1 ON T0.ItemCode = T1.ItemCode");
			sb.AppendFormat("WHERE 1=1");
			if (onlyMine) {
				sb.AppendFormat("AND T0.UserSign = @User");
			}
			sb.AppendFormat("AND T0.Status IN ('P','R')");

			//execute query
			var results = new List<OpenItemProduction>();
			var dl = DataLayerHelper.GetBestPossibleDataLayerInstance();
			var cmd = new DataLayerCommand(sb.ToString());
			//conditionally set parameters
			if (onlyMine) {
				cmd.AddParameter("@User", UserInformation.CurrentUser.InternalKey);
			}

			using (var reader = dl.GetRecords(cmd, QueryParsingOptions.Default)) {
				foreach (var row in reader.Rows) {
					var docEntry = row.GetValueAsInteger("DocEntry");
					var docNum = row.GetValueAsInteger("DocNum");
					var status = row.GetValueAsString("Status");
					// The raw status code is replaced by a translated label. The WHERE clause
					// admits only P and R, so every returned row hits one of these two cases.
					switch (status) {
						case "P":
							status = SboTranslation.Planned;
							break;
						case "R":
							status = SboTranslation.Released;
							break;
					}
					var itemCode = row.GetValueAsString("ItemCode");
					var itemName = row.GetValueAsString("ItemName");
					var dueDate = row.GetValueAsDateTime("DueDate");
					var openQty = row.GetValueAsDecimal("OpenQty");

					results.Add(new OpenItemProduction(docEntry, docNum, status, itemCode, itemName, dueDate, openQty));
				}
			}

			return results;
		}
	}
}
