/*
 * Builds the recurring-invoice list report as a PDF and opens it. One SQL query, assembled from
 * ListReportParameters, selects template headers joined to the customer master. For each header
 * row, a second query fetches that template's lines. Each template then gets a customer heading, a
 * row of active/day/month flags, a line table and three summary rows. The file goes to the temp
 * folder, is closed, then is handed to ExternalLauncher; when no rows match, only a status-bar
 * warning appears. Both readers are closed in finally blocks.
 */
using System.Data.Common;
using System.IO;
using System;
using iTextSharp.text;
using iTextSharp.text.pdf;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.UI;
using Elderix.Pdf;
using Elderix.Utilities;
using RecurringInvoices.Model;
using RecurringInvoices.LRF;

namespace RecurringInvoices.Controller
{
	internal static class InvoiceListsReportController
	{
		/// <summary>
		/// Throws NoDataException when neither active nor inactive templates are requested, before
		/// any query runs.
		/// </summary>
		internal static void CreateAndShowPdfReport(ListReportParameters listReportParameters)
		{
			string query = @"SELECT T1.Address, T1.CardName, T1.ZipCode, T1.City, T1.Country, T0.* FROM [@BOY_ABON] T0 JOIN OCRD T1 ON T0.U_BOY_FP = T1.CardCode";

			// The always-true "WHERE 1=1" lets every later condition start with AND, whatever
			// combination of filters is chosen.
			query += " WHERE 1=1 ";
			// A day of zero means no day filter.
			if (listReportParameters.InvoiceDay != 0) {
				query += " AND T0.U_BOY_DAG='" + listReportParameters.InvoiceDay + "'";
			}
			// Selected months narrow the result together: each one adds its own AND. With January
			// and March chosen, only templates flagged 'Y' in both months remain, not those
			// flagged in either.
			if (listReportParameters.IncludeJan) {
				query += " AND T0.U_BOY_JAN='Y'";
			}
			if (listReportParameters.IncludeFeb) {
				query += " AND T0.U_BOY_FEB='Y'";
			}
			if (listReportParameters.IncludeMar) {
				query += " AND T0.U_BOY_MAR='Y'";
			}
			if (listReportParameters.IncludeApr) {
				query += " AND T0.U_BOY_APR='Y'";
			}
			if (listReportParameters.IncludeMay) {
				query += " AND T0.U_BOY_MAJ='Y'";
			}
			if (listReportParameters.IncludeJun) {
				query += " AND T0.U_BOY_JUN='Y'";
			}
			if (listReportParameters.IncludeJul) {
				query += " AND T0.U_BOY_JUL='Y'";
			}
			if (listReportParameters.IncludeAug) {
				query += " AND T0.U_BOY_AUG='Y'";
			}
			if (listReportParameters.IncludeSep) {
				query += " AND T0.U_BOY_SEP='Y'";
			}
			if (listReportParameters.IncludeOct) {
				query += " AND T0.U_BOY_OKT='Y'";
			}
			if (listReportParameters.IncludeNov) {
				query += " AND T0.U_BOY_NOV='Y'";
			}
			if (listReportParameters.IncludeDec) {
				query += " AND T0.U_BOY_DEC='Y'";
			}
			// These flags decide which U_BOY_AKT values pass. Both flags allow 'Y' or 'N', one
			// flag allows just its value, and neither throws NoDataException for the caller to
			// handle.
			if (listReportParameters.IncludeActive) {
				if (listReportParameters.IncludeInactive) {
					query += " AND (T0.U_BOY_AKT='Y' OR T0.U_BOY_AKT='N')";
				} else {
					query += " AND (T0.U_BOY_AKT='Y')";
				}
			} else {
				if (listReportParameters.IncludeInactive) {
					query += " AND T0.U_BOY_AKT='N'";
				} else {
					throw new NoDataException();
				}
			}
			// The customer range applies only when both ends are filled in. An identical pair
			// becomes an exact match; otherwise the filter is an inclusive range, compared as text
			// by the database collation.
			if (listReportParameters.FromCustomer != string.Empty && listReportParameters.ToCustomer != string.Empty) {
				if (listReportParameters.FromCustomer == listReportParameters.ToCustomer) {
					query += " AND T0.U_BOY_FP='" + EscapeSql(listReportParameters.FromCustomer) + "'";
				} else {
					query += " AND (T0.U_BOY_FP>='" + EscapeSql(listReportParameters.FromCustomer) + "' AND T0.U_BOY_FP<='" + EscapeSql(listReportParameters.ToCustomer) + "')";
				}
			}
			// The sort order also fixes the order of the templates in the PDF.
			if (listReportParameters.SortByInvoiceDay) {
				query += " ORDER BY T0.U_BOY_DAG";
			} else {
				query += " ORDER BY T0.U_BOY_FP";
			}
			// This reader is closed by the outer finally whether rows were found, the file could
			// not be created, or the loop threw.
			IDataLayerReader results = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query, 0);
			try {
				if ((results.HasRows)) {
					Notification.StatusbarWarning(Translation.GeneratingReportPleaseWait);

					Document pdfDocument = new Document(PageSize.A4);

					// A fixed name in the temp folder, so FileMode.Create overwrites the previous
					// report on each run.
					string fileName = string.Format("{0}\\recurring_invoices.pdf", Path.GetTempPath());

					try {
						// The writer is bound to the document before it is opened. If the file
						// can't be created, the error is rethrown with the file name, and the
						// original exception is kept as the inner exception.
						PdfWriter.GetInstance(pdfDocument, new FileStream(fileName, FileMode.Create));
					} catch (Exception ex) {
						throw new CouldNotCreatePdfFileException("Pdf file: '" + fileName + "' could not be created", ex);
					}

					// The header and footer are attached before Open; the footer carries the
					// report title, the generation time and the page label.
					ITextSharp.AddFooter(ref pdfDocument, Translation.InvoiceList + "   |   " + DateTime.Now.ToString("dd/MM/yyyy, HH:mm") + "   |   " + SboTranslation.Page + ": ", true);
					ITextSharp.AddHeader(ref pdfDocument, Translation.InvoiceList, true, Addon.CurrentCompanyName);


					pdfDocument.Open();

					// One block per template header row, in the ORDER BY order.
					foreach (var row in results.Rows) {
						PdfPTable headerTable = ITextSharp.GetTemplateTable(1, 2);
						headerTable.DefaultCell.PaddingBottom = 5;

						// Holds the customer code (U_BOY_FP) despite its name. The heading reads
						// "Customer: code - name - address, zip city - country".
						string baseDocNumber = row.GetValueAsString("U_BOY_FP");
						string customerName = row.GetValueAsString("CardName");
						string address = row.GetValueAsString("Address");
						string zipCode = row.GetValueAsString("ZipCode");
						string city = row.GetValueAsString("City");
						string country = row.GetValueAsString("Country");
						headerTable.AddCell(new Phrase(string.Format("{0}: {1} - {2} - {3}, {4} {5} - {6}", SboTranslation.Customer, baseDocNumber, customerName, address, zipCode, city, country), ITextSharp.Helvetica10Bold));
						pdfDocument.Add(headerTable);


						PdfPTable subHeader = ITextSharp.GetTemplateTable(15, 15, 0, 2);
						// Fifteen columns: Active, Description and InvDay, then the twelve months.
						// The first three are 40, 80 and 40 wide and each month is 20, so the
						// months take 240 of the 400 units.
						subHeader.SetWidths(new int[] { 40, 80, 40, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20, 20 });

						// DefaultCell settings apply only to cells added after them, so alignment
						// and padding are switched before each cell that needs them and then
						// reset.
						subHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
						subHeader.AddCell(new Phrase(SboTranslation.Active, ITextSharp.Helvetica10Bold));
						subHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
						subHeader.DefaultCell.PaddingLeft = 5;
						subHeader.AddCell(new Phrase(SboTranslation.Description, ITextSharp.Helvetica10Bold));
						subHeader.DefaultCell.PaddingLeft = 0;
						subHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
						subHeader.AddCell(new Phrase(Translation.InvDay, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.JanuaryShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.FebruaryShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.MarchShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.AprilShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.MayShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.JuneShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.JulyShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.AugustShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.SeptemberShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.OctoberShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.NovemberShort, ITextSharp.Helvetica10Bold));
						subHeader.AddCell(new Phrase(SboTranslation.DecemberShort, ITextSharp.Helvetica10Bold));

						// A month cell shows X for a 'Y' flag and stays empty otherwise.
						string jan = string.Empty;
						string feb = string.Empty;
						string mar = string.Empty;
						string apr = string.Empty;
						string may = string.Empty;
						string jun = string.Empty;
						string jul = string.Empty;
						string aug = string.Empty;
						string sep = string.Empty;
						string oct = string.Empty;
						string nov = string.Empty;
						string dec = string.Empty;
						if (row.GetValueAsString("U_BOY_JAN") == "Y") {
							jan = "X";
						}
						if (row.GetValueAsString("U_BOY_FEB") == "Y") {
							feb = "X";
						}
						if (row.GetValueAsString("U_BOY_MAR") == "Y") {
							mar = "X";
						}
						if (row.GetValueAsString("U_BOY_APR") == "Y") {
							apr = "X";
						}
						if (row.GetValueAsString("U_BOY_MAJ") == "Y") {
							may = "X";
						}
						if (row.GetValueAsString("U_BOY_JUN") == "Y") {
							jun = "X";
						}
						if (row.GetValueAsString("U_BOY_JUL") == "Y") {
							jul = "X";
						}
						if (row.GetValueAsString("U_BOY_AUG") == "Y") {
							aug = "X";
						}
						if (row.GetValueAsString("U_BOY_SEP") == "Y") {
							sep = "X";
						}
						if (row.GetValueAsString("U_BOY_OKT") == "Y") {
							oct = "X";
						}
						if (row.GetValueAsString("U_BOY_NOV") == "Y") {
							nov = "X";
						}
						if (row.GetValueAsString("U_BOY_DEC") == "Y") {
							dec = "X";
						}

						string active = string.Empty;
						if (row.GetValueAsString("U_BOY_AKT") == "Y") {
							active = "X";
						}
						// Header discount percentage, kept for the summary rows further down.
						decimal totalDiscount = row.GetValueAsDecimal("U_BOY_DIS");
						// The value cells follow the header cells in the same order and with the
						// same alignment switches, filling the table's second row.
						subHeader.AddCell(new Phrase(active, ITextSharp.Helvetica10Normal));
						subHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
						subHeader.DefaultCell.PaddingLeft = 5;
						subHeader.AddCell(new Phrase(row.GetValueAsString("U_BOY_KOM"), ITextSharp.Helvetica10Normal));
						subHeader.DefaultCell.PaddingLeft = 0;
						subHeader.DefaultCell.HorizontalAlignment = Element.ALIGN_CENTER;
						subHeader.AddCell(new Phrase(row.GetValueAsString("U_BOY_DAG"), ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(jan, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(feb, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(mar, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(apr, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(may, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(jun, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(jul, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(aug, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(sep, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(oct, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(nov, ITextSharp.Helvetica10Normal));
						subHeader.AddCell(new Phrase(dec, ITextSharp.Helvetica10Normal));
						pdfDocument.Add(subHeader);

						// Six-column line table: item, description, quantity, unit price, discount
						// % and total. The header row is bottom-aligned, with the numeric headers
						// right-aligned.
						PdfPTable lineTable = ITextSharp.GetTemplateTable(6, 2, 5, 5);
						lineTable.SetWidths(new int[] { 60, 200, 45, 40, 60, 80 });
						lineTable.DefaultCell.PaddingLeft = 5;
						lineTable.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
						lineTable.AddCell(new Phrase(Translation.ItemNo, ITextSharp.Helvetica10Bold));
						lineTable.AddCell(new Phrase(SboTranslation.Description, ITextSharp.Helvetica10Bold));
						lineTable.AddCell(new Phrase(SboTranslation.Quantity, ITextSharp.Helvetica10Bold));
						lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
						lineTable.AddCell(new Phrase(SboTranslation.UnitPrice, ITextSharp.Helvetica10Bold));
						lineTable.AddCell(new Phrase(Translation.DiscountPercentageWithSymbol, ITextSharp.Helvetica10Bold));
						lineTable.AddCell(new Phrase(Translation.Total, ITextSharp.Helvetica10Bold));

						// Line rows are top-aligned and have no borders; borders return only for
						// the summary rows.
						lineTable.DefaultCell.VerticalAlignment = Element.ALIGN_TOP;
						lineTable.DefaultCell.PaddingTop = 0;
						lineTable.DefaultCell.Border = Rectangle.NO_BORDER;
						decimal grossTotal = 0;
						// Lines are matched to the header through DocEntry. A template with no
						// lines still prints, with a gross total of 0.
						IDataLayerReader resultLines = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords("SELECT * FROM [@BOY_ABON_LINES] WHERE DocEntry='" + row.GetValueAsString("DocEntry") + "'", 0);
						try {
							foreach (var rowLine in resultLines.Rows) {
								string itemCode = rowLine.GetValueAsString("U_BOY_ART");
								string description = rowLine.GetValueAsString("U_BOY_DESC");
								decimal quantity = rowLine.GetValueAsDecimal("U_BOY_AMO");
								decimal unitPrice = rowLine.GetValueAsDecimal("U_BOY_PRI");
								decimal discount = rowLine.GetValueAsDecimal("U_BOY_DIS");

								// grossTotal adds the unrounded line totals, while each printed
								// line is rounded to two decimals, so the printed lines may not
								// add up exactly to the printed total.
								grossTotal += InvoiceTemplateController.GetLineTotal(quantity, unitPrice, discount);

								lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
								lineTable.AddCell(new Phrase(itemCode, ITextSharp.Helvetica10Bold));
								lineTable.AddCell(new Phrase(description, ITextSharp.Helvetica10Bold));
								lineTable.AddCell(new Phrase(quantity.ToString("N"), ITextSharp.Helvetica10Bold));
								lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
								lineTable.AddCell(new Phrase(Math.Round(unitPrice, 2).ToString("N"), ITextSharp.Helvetica10Bold));
								lineTable.AddCell(new Phrase(Math.Round(discount, 2).ToString("N"), ITextSharp.Helvetica10Bold));
								lineTable.AddCell(new Phrase(Math.Round(InvoiceTemplateController.GetLineTotal(quantity, unitPrice, discount), 2).ToString("N"), ITextSharp.Helvetica10Bold));
							}
						} finally {
                            // Closed even when a line fails, before the next template runs its own
                            // query.
                            resultLines.Close();
                        }

						// Three summary rows follow. Each has four empty cells plus a label and a
						// value, filling the six columns, and TOP_BORDER draws a rule above each
						// row.
						lineTable.DefaultCell.Border = Rectangle.TOP_BORDER;
						lineTable.DefaultCell.VerticalAlignment = Element.ALIGN_BOTTOM;
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);

						lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
						lineTable.AddCell(new Phrase(Translation.TotalBeforeDiscount + ":", ITextSharp.Helvetica10Bold));
						lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
						lineTable.AddCell(new Phrase(Math.Round(grossTotal, 2).ToString("N"), ITextSharp.Helvetica10Bold));
						lineTable.DefaultCell.Border = Rectangle.TOP_BORDER;
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);
						lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
						lineTable.AddCell(new Phrase(Translation.DiscountPercentageWithSymbol + ":", ITextSharp.Helvetica10Bold));
						lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
						lineTable.AddCell(new Phrase(Math.Round(totalDiscount, 2).ToString("N"), ITextSharp.Helvetica10Bold));

						// Applies the header discount to the gross total: a total of 1000 with a
						// 10 % discount gives 1000 × 0.9 = 900.
						decimal documentTotalAfterDiscount = grossTotal * (1 - totalDiscount / 100);
						lineTable.DefaultCell.Border = Rectangle.TOP_BORDER;
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);
						lineTable.AddCell(string.Empty);
						lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_LEFT;
						lineTable.AddCell(new Phrase(Translation.Total + ":", ITextSharp.Helvetica10Bold));
						lineTable.DefaultCell.HorizontalAlignment = Element.ALIGN_RIGHT;
						lineTable.AddCell(new Phrase(Math.Round(documentTotalAfterDiscount, 2).ToString("N"), ITextSharp.Helvetica10Bold));
						pdfDocument.Add(lineTable);

						// With Details set, each template starts a new page. Otherwise templates
						// are separated by a blank paragraph, a horizontal rule and another blank
						// paragraph.
						if (listReportParameters.Details) {
							pdfDocument.NewPage();
						} else {
							pdfDocument.Add(new Paragraph(" "));
							Graphic horizontalLine = new Graphic();
							horizontalLine.SetLeading(5);
							horizontalLine.SetHorizontalLine(2, 100);
							pdfDocument.Add(horizontalLine);
							pdfDocument.Add(new Paragraph(" "));
						}
					}
					// The document is closed first so the file is complete before it is opened
					// externally.
					pdfDocument.Close();

					ExternalLauncher.Run(fileName);

					// Returning here skips the no-data warning below; the outer finally still
					// closes the reader.
					return;
				}
				Notification.StatusbarWarning(SboTranslation.NoData);
			} finally {
                results.Close();
            }
		}

		/// <summary>
		/// Doubles each single quote so that a customer code fits inside a quoted SQL literal; null
		/// is treated as an empty string.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return (value ?? string.Empty).Replace("'", "''");
		}
	}
}
