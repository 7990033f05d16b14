/*
 * Builds the wizard preview list from the due-template query. It adds one line per returned
 * template with its number, customer number, customer name and total, passing true as the first
 * constructor argument.
 */
using System;
using System.Collections.Generic;
using RecurringInvoices.Model;
using SBO.DataAccess;

namespace RecurringInvoices.Controller
{
    public static class PreviewLinesController
    {
        public static List<InvoiceWizardPreviewLine> GetPreviewLinesFromDatabase(DateTime date, WizardParameters wizardParameters)
        {
            List<InvoiceWizardPreviewLine> dt = new List<InvoiceWizardPreviewLine>();
            IDataLayerReader datalayerSqlQueryReader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(DueInvoiceController.DueInvoiceTemplatesSql(date, wizardParameters, false));
            try
            {
                foreach (IDataLayerReaderRow datalayerSqlQueryRow in datalayerSqlQueryReader.Rows)
                {
                    String invoiceTemplateNumber = datalayerSqlQueryRow.GetValueAsString("DocEntry");
                    String customerNumber = datalayerSqlQueryRow.GetValueAsString("U_BOY_FP");
                    String customerName = datalayerSqlQueryRow.GetValueAsString("U_BOY_FPN");
                    Double invoiceSum = datalayerSqlQueryRow.GetValueAsDouble("U_BOY_TOT");

                    dt.Add(new InvoiceWizardPreviewLine(true, invoiceTemplateNumber, customerNumber,
                                                        customerName, invoiceSum));
                }
            }
            finally
            {
                // Closing in finally releases the reader even when reading a row throws.
                datalayerSqlQueryReader.Close();
            }
            // List.Sort uses the default comparer, so InvoiceWizardPreviewLine must be comparable,
            // or Sort throws InvalidOperationException.
            dt.Sort();
            return dt;
        }

    }
}
