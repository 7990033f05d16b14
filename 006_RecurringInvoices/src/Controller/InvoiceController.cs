/*
 * Creates one A/R invoice, or a draft of one, from an InvoiceTemplate through the DI API Documents
 * object. CreateInvoice picks the template object, fills the header with SetHeaderData and the
 * lines with SetLineData, then calls Add. It returns the error code from Add and leaves the caller
 * to act on it. Header and line text fields go through ReplaceSpecialSyntax, so placeholders are
 * expanded before the text is cut to the field length.
 */
namespace RecurringInvoices.Controller
{
    using System;

    using Elderix.Utilities;

    using SAPbobsCOM;

    using SBO.Businesslogic;
    using SBO.DI;

    using RecurringInvoices.Model;

    public static class InvoiceController
    {
        /// <summary>
        /// Reads the company's administration setting that allows posting dates in the future.
        /// </summary>
        internal static bool AllowFuturePostingDate()
        {
            var docParams = Connection.SboCompany.GetCompanyService().GetAdminInfo();

            return docParams.AllowFuturePostingDate == BoYesNoEnum.tYES;
        }
       
        public static int CreateInvoice(InvoiceTemplate invoiceTemplate, DateTime invoiceDate, DateTime selectedDate, bool saveAsDraft, string localization)
        {
            Documents doc;

            // Drafts come from the Drafts collection and must be told which document type they
            // stand for; invoices come straight from the sales invoice template.
            if (saveAsDraft)
            {
                doc = B1BusinessObjects.Documents.Drafts.TemplateObject;

                doc.DocObjectCodeEx = "13"; // SAP invoice object type code
            }
            else
            {
                doc = B1BusinessObjects.Documents.Sales.Invoices.TemplateObject;
            }

            SetHeaderData(doc, invoiceDate, invoiceTemplate);

            SetLineData(doc, invoiceTemplate, selectedDate, localization);

            // Add returns 0 when the document was created; any other value is an error code for
            // the caller to report.
            var errorCode = doc.Add();

            GC.Collect();

            return errorCode;
        }

        private static void SetLineData(Documents doc, InvoiceTemplate invoiceTemplate, DateTime selectedDate, string localization)
        {
            var lines = doc.Lines;

            // A Documents object starts with one line in place, so the first template line fills
            // it and each later line calls Add first.
            bool firstLine = true;

            foreach (var line in invoiceTemplate.Lines)
            {
                var description = line.Description;

                // Line placeholders are resolved against selectedDate, while header text in
                // SetHeaderData uses invoiceDate; the result is then cut to 100 characters.
                description = ReplaceSpecialSyntax(invoiceTemplate.DocEntry, selectedDate, description);

                description = StringHelper.ShortenString(description, 100);

                if (!firstLine)
                {
                    lines.Add();
                }
                else
                {
                    firstLine = false;
                }

                lines.ItemCode = line.ItemCode;
                lines.ItemDescription = description;
                lines.CostingCode = line.CostingCode;

                // Dimensions 2 to 5 are written only when multi-dimension cost accounting is on
                // and that particular dimension is active.
                if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                {
                    if (CostAccountingHelper.Dimension2().Active)
                    {
                        lines.CostingCode2 = line.CostingCode2;
                    }

                    if (CostAccountingHelper.Dimension3().Active)
                    {
                        lines.CostingCode3 = line.CostingCode3;
                    }

                    if (CostAccountingHelper.Dimension4().Active)
                    {
                        lines.CostingCode4 = line.CostingCode4;
                    }

                    if (CostAccountingHelper.Dimension5().Active)
                    {
                        lines.CostingCode5 = line.CostingCode5;
                    }
                }
                
                // A sales employee code of 0 leaves the line's default in place; the header
                // follows the same rule.
                if (line.SalesEmployeeCode != 0)
                {
                    lines.SalesPersonCode = line.SalesEmployeeCode;
                }

                lines.ProjectCode = line.Project;

                lines.Quantity = line.Quantity;

                lines.UnitPrice = line.UnitPrice;

                // For the US, CA and IN localizations the template's VAT group value is written as
                // a tax code instead.
                if (localization == "US" || localization == "CA" || localization == "IN")
                {
                    lines.TaxCode = line.VatGroup;
                }
                else
                {
                    lines.VatGroup = line.VatGroup;
                }

                lines.Currency = line.Currency;

                // An empty warehouse keeps the document's default; a null warehouse passes this
                // check and is assigned.
                if (line.Warehouse != string.Empty)
                {
                    lines.WarehouseCode = line.Warehouse;
                }

                lines.DiscountPercent = line.DiscountPercentage;
            }
        }

        /// <summary>
        /// Expansion runs in this order: day, month, year, [Num] as the template DocEntry, days in
        /// month, then the advanced patterns. The dates passed on have the time of day removed.
        /// </summary>
        private static string ReplaceSpecialSyntax(string docEntry, DateTime selectedDate, string text)
        {
            text = DateController.DayReplace(text, new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day));

            text = DateController.MonthReplace(text, selectedDate.Month);

            text = DateController.YearReplace(text, selectedDate.Year);

            text = text.Replace("[Num]", docEntry);

            text = DateController.DaysInMonthReplace(text, selectedDate.Month);

            text = DateController.AdvancedReplace(text, new DateTime(selectedDate.Year, selectedDate.Month, selectedDate.Day));
            
            return text;
        }

        private static void SetHeaderData(Documents doc, DateTime invoiceDate, InvoiceTemplate invoiceTemplate)
        {
            doc.DocDate = invoiceDate;

            doc.CardCode = invoiceTemplate.CardCode;

            doc.DocType = BoDocumentTypes.dDocument_Items;

            doc.Comments = StringHelper.ShortenString(ReplaceSpecialSyntax(invoiceTemplate.DocEntry, invoiceDate, invoiceTemplate.Comment), 254);

            if (invoiceTemplate.SalesEmployeeCode != 0)
            {
                doc.SalesPersonCode = invoiceTemplate.SalesEmployeeCode;
            }

            doc.Project = invoiceTemplate.Project;

            // Contact person 0 or -1, payment terms 0, an empty currency and series 0 are left
            // unset, so the document keeps its defaults; shipping type 0 is sent as -1.
            if ((invoiceTemplate.ContactPersonCode != 0) && (invoiceTemplate.ContactPersonCode != -1))
            {
                doc.ContactPersonCode = invoiceTemplate.ContactPersonCode;
            }

            if (invoiceTemplate.PaymentTermsCode != 0)
            {
                doc.PaymentGroupCode = invoiceTemplate.PaymentTermsCode;
            }

            doc.NumAtCard = StringHelper.ShortenString(ReplaceSpecialSyntax(invoiceTemplate.DocEntry, invoiceDate, invoiceTemplate.CustomerRefNumber), 100);

            if (invoiceTemplate.Currency != string.Empty)
            {
                doc.DocCurrency = invoiceTemplate.Currency;
            }

            if (invoiceTemplate.DocumentSeriesCode != 0)
            {
                doc.Series = invoiceTemplate.DocumentSeriesCode;
            }

            doc.DiscountPercent = invoiceTemplate.DiscountPercentage;

            var shippingTypeCode = invoiceTemplate.ShippingTypeCode;

            if (shippingTypeCode == 0)
            {
                shippingTypeCode = -1;
            }

            doc.TransportationCode = shippingTypeCode;

            doc.Indicator = invoiceTemplate.Indicator;
        }
    }
}
