/*
 * Refreshes recurring invoice template lines flagged U_BOY_UPDA = 'Y' with the current price,
 * currency, item name, VAT group and sales employee, then recomputes each line total and its
 * template's header total. The two UpdateTableLinesWithLatestInformation overloads differ in
 * scope: one covers all flagged lines, the other only lines of templates returned by a caller's
 * query. Both refuse to run while template forms are open and clear the item price cache. Both
 * apply every UPDATE inside one transaction that is rolled back and rethrown on failure. Other
 * routines backfill header fields from business partners and synchronise customer names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Elderix.Utilities;
using RecurringInvoices.Model;
using SBO.Businesslogic.ItemPriceHelper.Control;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;

namespace RecurringInvoices.Controller
{
	public static class InvoiceTemplateController
	{
		/// <summary>
		/// Refreshes every flagged line of every template, and the progress count runs across all
		/// templates together.
		/// </summary>
		internal static void UpdateTableLinesWithLatestInformation()
		{
			// The local currency is the fallback when the price lookup returns an empty currency.
			String localCurrency = SBO.Businesslogic.B1CompanyInfo.GetCompanyInfo().LocalCurrency;
			if(RecurringInvoiceTemplateFormsAreOpen())
			{
				throw new OpenRecurringInvoiceTemplateFormsException();
			}

			ItemPriceController.ClearCache();

			Transactions.Start();

			try
			{
				// Inner joins to the business partner and item tables leave out lines whose
				// template customer or article has no matching row.
				String lineSqlString = "SELECT T0.DocEntry, T0.LineId, T0.U_BOY_ART, T0.U_BOY_DIS, T0.U_BOY_AMO, T1.U_BOY_FP, T2.ECVatGroup, T2.SlpCode, T3.ItemName, T3.VatGourpSa FROM [@" + RecurringInvoices.LocalHelper.G.HeaderTable + "_LINES] T0 JOIN [@" + LocalHelper.G.HeaderTable + "] T1 ON T1.DocEntry = T0.DocEntry JOIN OCRD T2 ON T2.CardCode = T1.U_BOY_FP JOIN OITM T3 ON T3.ItemCode = T0.U_BOY_ART WHERE T0.U_BOY_UPDA = 'Y'";

				B1Recordset reader = new B1Recordset(lineSqlString);

				Int32 numberOfItems = reader.RecordCount;
				Int32 numberOfitemsProcessed = 0;

				// This is the company default VAT code, used when neither the item nor the
				// business partner has one.
				String documentVatCode = B1Recordset.GetStringValueFromSQL("SELECT DfSVATItem FROM OADM");

				while(reader.EoF == false)
				{
					String docEntry = reader.GetValueAsString("DocEntry");
					String lineId = reader.GetValueAsString("LineId");
					String articleNumber = reader.GetValueAsString("U_BOY_ART");
					String beskrivelse = reader.GetValueAsString("ItemName");
					String vatCode = reader.GetValueAsString("VatGourpSa");
					Decimal quantity = reader.GetValueAsDecimal("U_BOY_AMO");
					Decimal discountPercentage = reader.GetValueAsDecimal("U_BOY_DIS");

					// The price is looked up for the template's customer, the article, today's
					// date and the line quantity.
					SBO.Businesslogic.ItemPriceHelper.Model.ItemPriceObject itemPriceObject = ItemPriceController.GetItemPrice(reader.GetValueAsString("U_BOY_FP"), articleNumber, DateTime.Now, Convert.ToDouble(quantity));

					Decimal unitPrice = Convert.ToDecimal(itemPriceObject.Price);
					String valuta = localCurrency;

					if (itemPriceObject.Currency != String.Empty)
					{
						valuta = itemPriceObject.Currency;
					}

					Decimal lineTotal = GetLineTotal(quantity, unitPrice, discountPercentage);

					String vatGroup = reader.GetValueAsString("ECVatGroup");

					// The precedence is: the item's sales VAT group first, then the business
					// partner's ECVatGroup, then the company default.
					String vatCodeToUse = !string.IsNullOrEmpty(vatCode) ? vatCode : (string.IsNullOrEmpty(vatGroup) ? documentVatCode : vatGroup);

					Int32 salesEmployee = reader.GetValueAsInteger("SlpCode");

					B1Recordset.DoQuery(UpdateInvoiceTemplateLineSqlString(docEntry,
                                                                   	lineId,
                                                                   	beskrivelse,
                                                                   	unitPrice,
                                                                   	vatCodeToUse,
                                                                   	salesEmployee,
                                                                   	valuta,
                                                                   	lineTotal));

					GC.Collect();

					// The header total is recomputed after every line. A template with three
					// flagged lines is summed three times, and only the last sum includes all
					// updated lines.
					UpdateTotalsOnHeaderTable(docEntry);

					numberOfitemsProcessed++;

					// Only update checkpoint for every 150 processed item (performance reasons)
					if(numberOfitemsProcessed % 150 == 0)
					{
						// With 400 lines, progress appears at 150 and 300.
						Notification.StatusbarWarning("Processing {0} of {1}", numberOfitemsProcessed,
						                              numberOfItems);

						SBO.UI.Connection.SboApplication.RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
					}

					reader.MoveNext();
				}
				// The commit happens only after all line and header updates are written, so a
				// failure partway leaves no partial refresh.
				Transactions.EndAndCommit();

				Notification.StatusbarClear();
				Notification.StatusbarSuccess(LRF.Translation.UpdateSuccesfull);
			}
			catch
			{
				// Rolls back every line and header update of this run, then rethrows to the
				// caller.
				Transactions.EndAndRollback();
				throw;
			}
		}

		/// <summary>
		/// Fills the shipping type from the customer's business partner only on headers where it is
		/// still NULL, so rerunning leaves filled rows alone. It stores -1 when no business partner
		/// or ship type is found.
		/// </summary>
		internal static void UpdateInvoiceTemplatesWithShippingTypeIfUpgradeFromBefore2920()
		{
			String updateSql = "UPDATE [@" + RecurringInvoices.LocalHelper.G.HeaderTable +"] "+
				"SET U_BOY_STY = ISNULL((SELECT TS0.ShipType FROM OCRD TS0 " +
				" WHERE TS0.CardCode = U_BOY_FP),-1) " +
				"WHERE U_BOY_STY IS NULL";
			B1Recordset.DoQuery(updateSql);
			GC.Collect();
		}

		/// <summary>
		/// Follows the same pattern for the indicator: only empty or NULL headers are filled, using
		/// an empty string when the business partner has none.
		/// </summary>
		internal static void UpdateInvoiceTemplatesWithIndicator()
		{
			String updateSql = "UPDATE [@" + RecurringInvoices.LocalHelper.G.HeaderTable + "] " +
				"SET U_BOY_INDI = ISNULL((SELECT TS0.Indicator FROM OCRD TS0 " +
				"WHERE TS0.CardCode = U_BOY_FP),'') " +
				"WHERE (U_BOY_INDI = '' OR U_BOY_INDI IS NULL)";
			B1Recordset.DoQuery(updateSql);
			GC.Collect();
		}

		/// <summary>
		/// Any open form of type BOY_ABON_MAIN blocks the line refresh, and this is checked before
		/// any database change.
		/// </summary>
		private static bool RecurringInvoiceTemplateFormsAreOpen()
		{
			B1Form[] recurringInvoiceForms = B1Form.GetFormsOfType("BOY_ABON_MAIN");

			return recurringInvoiceForms.Length > 0;
		}

		/// <summary>
		/// The discount is a percentage. Quantity 3, unit price 100 and discount 10 give 300 * 0.9
		/// = 270. A discount of 100 gives 0, and values above 100 make the total negative.
		/// </summary>
		internal static Decimal GetLineTotal(Decimal quantity, Decimal unitPrice, Decimal discountPercentage)
		{
			return GetLineTotalBeforeDiscount(quantity, unitPrice)*((1 - (discountPercentage/100)));
		}

		private static Decimal GetLineTotalBeforeDiscount(Decimal quantity, Decimal unitPrice)
		{
			return quantity*unitPrice;
		}

		internal static void UpdateInvoiceTemplatesWithDiscountPercentageIfUpgradeFromBefore2920()
		{
			// Are discounts already used for the invoice templates? 
			// If so, we won't update the discounts based on the discount of the
			// business partner
			Decimal numberOfInvoiceTemplatesWithDiscount = DataLayerHelper.GetBestPossibleDataLayerInstance()
				.GetValueAsDecimal("SELECT COUNT(*) FROM [@"+RecurringInvoices.LocalHelper.G.HeaderTable+"] WHERE U_BOY_DIS != '0'");
		
			if (numberOfInvoiceTemplatesWithDiscount == 0)
			{
				// Get business partners with discounts
				B1Recordset reader =
					new B1Recordset("SELECT OCRD.CardCode, OCRD.Discount, [@" + RecurringInvoices.LocalHelper.G.HeaderTable + "].DocEntry AS DocEntry "
					                +
					                "FROM OCRD " +
					                "INNER JOIN [@" + RecurringInvoices.LocalHelper.G.HeaderTable + "] " +
					                "ON OCRD.CardCode = U_BOY_FP " +
					                "WHERE OCRD.Discount != '0'");

				// The join yields one row per template, so a business partner with several
				// templates has all of them updated once per row. Each row then recomputes the
				// total of its own template.
				while (reader.EoF == false)
				{
					// The discount is written in invariant culture so the decimal separator is
					// always a point.
					B1Recordset.DoQuery("UPDATE [@" + RecurringInvoices.LocalHelper.G.HeaderTable + "] " +
					                    "SET U_BOY_DIS = '" + reader.GetValueAsDouble("Discount").ToString(System.Globalization.CultureInfo.InvariantCulture) + "' " +
					                    "WHERE U_BOY_FP = '" + EscapeSqlValue(reader.GetValueAsString("CardCode")) + "'");

					GC.Collect();

					UpdateTotalsOnHeaderTable(reader.GetValueAsString("DocEntry"));

					reader.MoveNext();
				}

				GC.Collect();
			}
		}

		/// <summary>
		/// dueRecurringInvoicesSql must return a DocEntry column, and flagged lines are then
		/// fetched template by template.
		/// </summary>
		internal static void UpdateTableLinesWithLatestInformation(String dueRecurringInvoicesSql)
		{
			if (RecurringInvoiceTemplateFormsAreOpen())
			{
				throw new OpenRecurringInvoiceTemplateFormsException();
			}

			B1Recordset reader = new B1Recordset(dueRecurringInvoicesSql);

			ItemPriceController.ClearCache();

			Transactions.Start();

			try
			{
				while(reader.EoF == false)
				{
					String docEntry = reader.GetValueAsString("DocEntry");

					// Uses the same joins as the all-lines overload, restricted to this one
					// template.
					String lineSqlString = "SELECT T0.DocEntry, T0.LineId, T0.U_BOY_ART, T0.U_BOY_AMO, T0.U_BOY_DIS, T1.U_BOY_FP, T2.ECVatGroup, T2.SlpCode, T3.ItemName "
					                       +
					                       "FROM [@" + RecurringInvoices.LocalHelper.G.HeaderTable + "_LINES] T0 " +
					                       "JOIN [@" + RecurringInvoices.LocalHelper.G.HeaderTable + "] T1 " +
					                       "ON T1.DocEntry = T0.DocEntry " +
					                       "JOIN OCRD T2 " +
					                       "ON T2.CardCode = T1.U_BOY_FP " +
					                       "JOIN OITM T3 " +
					                       "ON T3.ItemCode = T0.U_BOY_ART " +
					                       "WHERE T0.DocEntry = '" + docEntry + "' " +
					                       "AND T0.U_BOY_UPDA = 'Y'";

					B1Recordset lineReader = new B1Recordset(lineSqlString);

					Int32 numberOfLines = lineReader.RecordCount;
					Int32 numberOfLinesProcessed = 0;

					// The company default VAT code is queried again for each template.
					String documentVatCode = B1Recordset.GetStringValueFromSQL("SELECT DfSVATItem FROM OADM");

					while (lineReader.EoF == false)
					{
						String cardCode = lineReader.GetValueAsString("U_BOY_FP");
						String lineId = lineReader.GetValueAsString("LineId");
						String articleNumber = lineReader.GetValueAsString("U_BOY_ART");
						String beskrivelse = lineReader.GetValueAsString("ItemName");
						Decimal quantity = lineReader.GetValueAsDecimal("U_BOY_AMO");
						Decimal discountPercentage = lineReader.GetValueAsDecimal("U_BOY_DIS");

						SBO.Businesslogic.ItemPriceHelper.Model.ItemPriceObject itemPriceObject = ItemPriceController.GetItemPrice(cardCode, articleNumber, DateTime.Now, Convert.ToDouble(quantity));

						Decimal unitPrice = Convert.ToDecimal(itemPriceObject.Price);

						String vatGroup = lineReader.GetValueAsString("ECVatGroup");

						String vatCode;

						// Unlike the all-lines overload, the item's VAT group is not consulted.
						// The business partner's group is used unless it is empty or the literal
						// text NULL, in which case the company default applies.
						if (string.IsNullOrEmpty(vatGroup) || vatGroup == "NULL")
						{
							vatCode = documentVatCode;
						}
						else
						{
							vatCode = vatGroup;
						}

						Int32 salesEmployee = lineReader.GetValueAsInteger("SlpCode");

						String valuta = SBO.Businesslogic.B1CompanyInfo.GetCompanyInfo().LocalCurrency;

						if (itemPriceObject.Currency != String.Empty)
						{
							valuta = itemPriceObject.Currency;
						}

						Decimal lineTotal = GetLineTotal(quantity, unitPrice, discountPercentage);

						B1Recordset.DoQuery(UpdateInvoiceTemplateLineSqlString(docEntry,
						                                                       lineId,
						                                                       beskrivelse,
						                                                       unitPrice,
						                                                       vatCode,
						                                                       salesEmployee,
						                                                       valuta,
						                                                       lineTotal));

						GC.Collect();

						UpdateTotalsOnHeaderTable(docEntry);

						// The counter restarts per template, so progress shows only for templates
						// with at least 150 flagged lines.
						numberOfLinesProcessed++;

						// Only update notification for each 150 processed line (performance reasons)
						if(numberOfLinesProcessed % 150 == 0)
						{
							Notification.StatusbarWarning("Processing {0} of {1}", numberOfLinesProcessed, numberOfLines);

							SBO.UI.Connection.SboApplication.RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
						}

						lineReader.MoveNext();
					}

					reader.MoveNext();
				}
				GC.Collect();

				Transactions.EndAndCommit();

				Notification.StatusbarClear();
				Notification.StatusbarSuccess(LRF.Translation.UpdateSuccesfull);
			}
			catch
			{
				Transactions.EndAndRollback();
				throw;
			}
		}

		/// <summary>
		/// Builds one UPDATE for a line. Each optional piece ends with a comma, so the leading
		/// DocEntry = DocEntry and trailing LineId = LineId no-op assignments keep the SET list
		/// valid whichever flags are on. With all flags off, the statement changes nothing.
		/// </summary>
		private static String UpdateInvoiceTemplateLineSqlString(String docEntry, 
		                                                         String lineId, 
		                                                         String beskrivelse,
		                                                         Decimal pris, 
		                                                         String momsgruppe, 
		                                                         Int32 salgsmedarbejder, 
		                                                         String valuta, 
		                                                         Decimal lineTotal)
		{
			Configuration configuration = ConfigurationController.GetConfiguration();

			StringBuilder sb = new StringBuilder();

			sb.AppendFormat("UPDATE [@{0}] ", LocalHelper.G.LineTable);
			sb.AppendFormat("SET ");
			sb.AppendFormat("DocEntry = DocEntry, ");
			
			if(configuration.UpdateLineDescription)
			{
				sb.AppendFormat("U_{0} = '{1}', ", LocalHelper.G.LineDescription, EscapeSqlValue(beskrivelse));
			}

			if(configuration.UpdatePriceAndCurrency)
			{
				// The price is written unquoted in invariant culture, while the line total goes in
				// as a quoted invariant string.
				sb.AppendFormat("U_{0} =  {1} , ", LocalHelper.G.Price, pris.ToString(System.Globalization.CultureInfo.InvariantCulture));
				sb.AppendFormat("U_{0} = '{1}', ", LocalHelper.G.Currency, EscapeSqlValue(valuta));
				sb.AppendFormat("U_{0} = '{1}', ", LocalHelper.G.LineTotal, lineTotal.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}

			if(configuration.UpdateSalesEmployee)
			{
				sb.AppendFormat("U_{0} = '{1}', ", LocalHelper.G.SalesEmployee, salgsmedarbejder);
			}

			if(configuration.UpdateVatGroup)
			{
				sb.AppendFormat("U_{0} = '{1}', ", LocalHelper.G.VatGroup, EscapeSqlValue(momsgruppe));
			}

			sb.AppendFormat("LineId = LineId ");

			sb.AppendFormat("WHERE DocEntry = '{0}' ", docEntry);
			sb.AppendFormat("AND LineId = '{0}' ", lineId);

			return sb.ToString();
		}

		/// <summary>
		/// Doubles single quotes so text can sit inside a SQL string literal, turning it's into
		/// it''s. A null value stays null.
		/// </summary>
		private static String EscapeSqlValue(String value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// The header total is the sum of line totals * (1 - header discount/100). Lines of 270 and
		/// 130 with discount 5 give 400 * 0.95 = 380. With no lines, SUM yields NULL, and so does
		/// the stored total.
		/// </summary>
		private static void UpdateTotalsOnHeaderTable(String docEntry)
		{
			SqlBuilder sqlHeaderUpdateBuilder = new SqlBuilder();

			sqlHeaderUpdateBuilder.AppendFormat("UPDATE");
			sqlHeaderUpdateBuilder.AppendFormat("[@{0}] ", LocalHelper.G.HeaderTable);

			sqlHeaderUpdateBuilder.AppendFormat("SET U_{0}= ",LocalHelper.G.InvoiceTotal);
			sqlHeaderUpdateBuilder.AppendFormat("(");
			sqlHeaderUpdateBuilder.AppendFormat("	(SELECT Sum(U_{0}) FROM [@{1}] WHERE DocEntry = '{2}') ",LocalHelper.G.LineTotal, LocalHelper.G.LineTable, docEntry);
			sqlHeaderUpdateBuilder.AppendFormat("	* ");
			sqlHeaderUpdateBuilder.AppendFormat("	(1.0 - (SELECT U_{0} FROM [@{1}] WHERE DocEntry = '{2}') / 100.0)", LocalHelper.G.InvoicePaymentTermDiscount, LocalHelper.G.HeaderTable, docEntry);
			sqlHeaderUpdateBuilder.AppendFormat(") ");

			sqlHeaderUpdateBuilder.AppendFormat("WHERE DocEntry='{0}'", docEntry);

			B1Recordset.DoQuery(sqlHeaderUpdateBuilder.ToString());
			GC.Collect();
		}

		/// <summary>
		/// First collects the template numbers that have any line with the update flag set, and
		/// returns false without running the due query if there are none. Otherwise it returns true
		/// at the first due template found in that set.
		/// </summary>
		public static bool HasUpdateableRecurringInvoiceLines(DateTime date, WizardParameters wizardParameters)
		{
			List<int> docEntries = new List<int>();

			SqlBuilder sb = new SqlBuilder();

			sb.AppendFormat("SELECT");
			sb.AppendFormat("DocEntry");
			sb.AppendFormat("FROM [@{0}]", LocalHelper.G.LineTable);
			sb.AppendFormat("WHERE U_{0}='Y'", LocalHelper.G.LineUpdate);
			sb.AppendFormat("GROUP BY DocEntry");

			using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString()))
			{
				foreach (IDataLayerReaderRow datalayerSqlQueryRow in reader.Rows)
				{
					docEntries.Add(datalayerSqlQueryRow.GetValueAsInteger("DocEntry"));
				}
			}

			if(docEntries.Count == 0)
			{
				return false;
			}

			String sql = DueInvoiceController.DueInvoiceTemplatesSql(date, wizardParameters, false);

			using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql))
			{
				foreach (IDataLayerReaderRow datalayerSqlQueryRow in reader.Rows)
				{
					Int32 docEntry = datalayerSqlQueryRow.GetValueAsInteger("DocEntry");

					if (docEntries.Contains(docEntry))
					{
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Overwrites the customer name on every header, with no filter, from the business partner
		/// of its customer number. A header whose customer has no match gets NULL.
		/// </summary>
		public static void SyncronizeCustomerNames()
		{
			SqlBuilder builder = new SqlBuilder();

			builder.AppendFormat("UPDATE [@{0}] ", LocalHelper.G.HeaderTable);
			builder.AppendFormat("SET U_{0} = (SELECT TS0.CardName FROM OCRD TS0 WHERE TS0.CardCode = U_{1})", LocalHelper.G.InvoiceCustomerName, LocalHelper.G.InvoiceCustomerNumber);

			DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(builder.ToString());
		}
	}
}
