/*
 * Selects the recurring invoice templates due on a given date and turns them into InvoiceTemplate
 * objects with their lines. DueInvoiceTemplatesSql builds one SQL string from fixed criteria
 * (month flag, day of month, active flag, validity window) plus optional wizard filters. Each
 * filter comes from a small helper that returns either an AND fragment or an empty string.
 * GetDueInvoiceTemplates runs that query with the lines joined and folds the repeated header
 * columns back into one template per DocEntry. MonthSqlCondition is public and is also used by the
 * exchange-rate check, so both select templates by the same month rule.
 */
namespace RecurringInvoices.Controller
{
    using System;
    using System.Collections.Generic;

    using Elderix.Utilities;

    using SBO.DataAccess;
    using SBO;

    using RecurringInvoices.Model;

    public static class DueInvoiceController
    {
        /// <summary>
        /// Every condition built here compares dates as yyyyMMdd strings, the same form
        /// HistoryController uses.
        /// </summary>
        private const string DateFormat = "yyyyMMdd";

        public static List<InvoiceTemplate> GetDueInvoiceTemplates(DateTime date, WizardParameters wizardParameters)
        {
            var sqlQuery = DueInvoiceTemplatesSql(date, wizardParameters, true);

            var dali = DataLayerHelper.GetBestPossibleDataLayerInstance();

            var dataLayerReader = dali.GetRecords(sqlQuery);

            // Each result row holds one line plus a copy of its header, so this map keyed by
            // DocEntry builds each header once and lets later rows only add lines.
            var invoiceTemplateMap = new Dictionary<string, InvoiceTemplate>();

            try
            {
                foreach (var row in dataLayerReader.Rows)
                {
                    var docEntry = row.GetValueAsString("DocEntry");

                    InvoiceTemplate it;

                    if (!invoiceTemplateMap.TryGetValue(docEntry, out it))
                    {
                        var from = row.GetValueAsString("U_BOY_FP");

                        var fromName = row.GetValueAsString("U_BOY_FPN");

                        var comment = row.GetValueAsString("U_BOY_KOM");

                        var salesEmployee = row.GetValueAsInteger("U_BOY_SAL");

                        var project = row.GetValueAsString("U_BOY_PRO");

                        var contactPerson = row.GetValueAsInteger("U_BOY_CONT");

                        var paymentTermsCode = row.GetValueAsInteger("U_BOY_PAYT");

                        var customerRefNumber = row.GetValueAsString("U_BOY_CUSR");

                        var currency = row.GetValueAsString("U_BOY_CUR");

                        var seriesCode = row.GetValueAsInteger("U_BOY_SER");

                        var discount = row.GetValueAsDouble("U_BOY_DIS");

                        var shippingType = row.GetValueAsInteger("U_BOY_STY");

                        var indicator = row.GetValueAsString("U_BOY_INDI");

                        // The argument order here must match the InvoiceTemplate constructor, and
                        // it differs from the order in which the columns are read.
                        it = new InvoiceTemplate(docEntry, shippingType, indicator, discount, seriesCode, currency, customerRefNumber, paymentTermsCode, contactPerson, project, salesEmployee, comment, fromName, from);

                        invoiceTemplateMap.Add(docEntry, it);
                    }

                    var itemCode = row.GetValueAsString("LineItemCode");

                    var description = row.GetValueAsString("LineDescription");

                    var quantity = row.GetValueAsDouble("LineQuantity");

                    var unitPrice = row.GetValueAsDouble("LineUnitPrice");

                    var vatGroup = row.GetValueAsString("LineVatGroup");

                    var costingCode = row.GetValueAsString("LineCostingCode");

                    var lineProject = row.GetValueAsString("LineProject");

                    var lineSalesEmployee = row.GetValueAsInteger("LineSalesEmployee");

                    var lineCurrency = row.GetValueAsString("LineCurrency");

                    var warehouse = row.GetValueAsString("LineWarehouse");

                    var discountPercentage = row.GetValueAsDouble("LineDiscount");

                    var dimension2 = row.GetValueAsString("Dimension2");
                    var dimension3 = row.GetValueAsString("Dimension3");
                    var dimension4 = row.GetValueAsString("Dimension4");
                    var dimension5 = row.GetValueAsString("Dimension5");

                    // Every row, including the one that created the header, adds exactly one line;
                    // because the query uses an INNER JOIN, templates without lines never appear.
                    it.AddLine(new InvoiceTemplateLine(discountPercentage, warehouse, lineCurrency, lineSalesEmployee, lineProject, costingCode, vatGroup, unitPrice, quantity, description, itemCode, dimension2, dimension3, dimension4, dimension5));
                }
            }
            finally
            {
                // Closing in finally releases the reader even when a column read throws partway
                // through the rows.
                dataLayerReader.Close();
            }

            // The result is a new list of the collected templates; an empty result set gives an
            // empty list.
            return new List<InvoiceTemplate>(invoiceTemplateMap.Values);
        }

        /// <summary>
        /// With fetchLines false the query returns only T0.* from the header table, one row per
        /// template and no join; GetDueInvoiceTemplates passes true.
        /// </summary>
        public static string DueInvoiceTemplatesSql(DateTime date, WizardParameters wizardParameters, bool fetchLines = false)
        {
            var sql = @"SELECT T0.*";

            if (fetchLines)
            {
                sql += @", T1.U_BOY_ART AS LineItemCode, T1.U_BOY_DESC AS LineDescription, T1.U_BOY_AMO AS LineQuantity, T1.U_BOY_PRI AS LineUnitPrice, T1.U_BOY_DIS AS LineDiscount, T1.U_BOY_VATG AS LineVatGroup, T1.U_BOY_COS AS LineCostingCode, T1.U_BOY_PRO AS LineProject, T1.U_BOY_SAL AS LineSalesEmployee, T1.U_BOY_CUR AS LineCurrency, T1.U_BOY_DIM2 AS Dimension2, T1.U_BOY_DIM3 AS Dimension3, T1.U_BOY_DIM4 AS Dimension4, T1.U_BOY_DIM5 AS Dimension5, T1.U_BOY_WH AS LineWarehouse";
            }

            sql += @" FROM [@BOY_ABON] T0 ";

            if (fetchLines)
            {
                sql += @"INNER JOIN [@BOY_ABON_LINES] T1 ON T0.DocEntry = T1.DocEntry ";
            }

            // Fixed criteria come first: the month flag column must be Y, U_BOY_DAG must equal the
            // requested day, and U_BOY_AKT must be Y. The optional filters follow, then a validity
            // window in which a null U_BOY_FROM or U_BOY_TO counts as open-ended, and last the
            // already-invoiced exclusion. Rows are ordered by U_BOY_FP.
            sql += @"WHERE " + MonthSqlCondition(wizardParameters.InvoiceTemplateMonth) + @" AND T0.U_BOY_DAG='" + wizardParameters.InvoiceTemplateDay + @"' AND T0.U_BOY_AKT='Y' " + PaymentTermsSqlCondition(wizardParameters.SelectedPaymentTermsCode) + SalesEmployeeSqlCondition(wizardParameters.SelectedSalesEmployee) + ProjectSqlCondition(wizardParameters.SelectedProject) + ShippingTypeSqlCondition(wizardParameters.SelectedShippingType) + IndicatorSqlCondition(wizardParameters.SelectedIndicator) + SeriesSqlCondition(wizardParameters.SelectedSeries) + @" AND (T0.U_BOY_FROM<='" + date.ToString(DateFormat) + @"'OR T0.U_BOY_FROM IS NULL) AND (T0.U_BOY_TO>='" + date.ToString(DateFormat) + @"' OR T0.U_BOY_TO IS NULL) " + AlreadyInvoicedSqlCondition(date, wizardParameters.IncludeAlreadyInvoicedTemplates) + " ORDER BY T0.U_BOY_FP";

            return sql;
        }


        /// <summary>
        /// Maps a month number to its flag column and appends ='Y', so month 3 gives
        /// T0.U_BOY_MAR='Y'; any value outside 1 to 12 leaves the column name empty and the result
        /// is just ='Y'.
        /// </summary>
        public static string MonthSqlCondition(int invoiceTemplateMonth)
        {
            var sqlCondition = string.Empty;

            switch (invoiceTemplateMonth)
            {
                case 1:
                    sqlCondition = "T0.U_BOY_JAN";
                    break;
                case 2:
                    sqlCondition = "T0.U_BOY_FEB";
                    break;
                case 3:
                    sqlCondition = "T0.U_BOY_MAR";
                    break;
                case 4:
                    sqlCondition = "T0.U_BOY_APR";
                    break;
                case 5:
                    sqlCondition = "T0.U_BOY_MAJ";
                    break;
                case 6:
                    sqlCondition = "T0.U_BOY_JUN";
                    break;
                case 7:
                    sqlCondition = "T0.U_BOY_JUL";
                    break;
                case 8:
                    sqlCondition = "T0.U_BOY_AUG";
                    break;
                case 9:
                    sqlCondition = "T0.U_BOY_SEP";
                    break;
                case 10:
                    sqlCondition = "T0.U_BOY_OKT";
                    break;
                case 11:
                    sqlCondition = "T0.U_BOY_NOV";
                    break;
                case 12:
                    sqlCondition = "T0.U_BOY_DEC";
                    break;
            }

            return sqlCondition + "='Y'";
        }

        /// <summary>
        /// Unless already-invoiced templates are wanted, drops any template that has a
        /// BOY_ABON_HIST row for the same date; HistoryController.AddEntry writes these rows with
        /// U_BOY_DATE set to the date and U_BOY_BE set to the template DocEntry.
        /// </summary>
        private static string AlreadyInvoicedSqlCondition(DateTime date, bool includeAlreadyInvoicedTemplates)
        {
            var sqlCondition = string.Empty;

            if (!includeAlreadyInvoicedTemplates)
            {
                sqlCondition = @"AND T0.DocEntry NOT IN (SELECT U_BOY_BE FROM [@BOY_ABON_HIST] WHERE U_BOY_DATE = '" + date.ToString(DateFormat) + @"' AND U_BOY_BE=T0.DocEntry)";
            } 

            return sqlCondition;
        }

        /// <summary>
        /// Each optional filter treats -999 as no selection and returns an empty string; otherwise
        /// it returns an AND clause on its column, here U_BOY_PAYT, with the number quoted.
        /// </summary>
        private static string PaymentTermsSqlCondition(int selectedPaymentTermsCode)
        {
            var sqlCondition = string.Empty;

            if (selectedPaymentTermsCode != -999)
            {
                sqlCondition = @"AND T0.U_BOY_PAYT='" + selectedPaymentTermsCode + @"'";
            }

            return sqlCondition;
        }


        private static string SalesEmployeeSqlCondition(int selectedSalesEmployeeCode)
        {
            var sqlCondition = string.Empty;

            if (selectedSalesEmployeeCode != -999)
            {
                sqlCondition = @"AND T0.U_BOY_SAL='" + selectedSalesEmployeeCode + @"'";
            }

            return sqlCondition;
        }


        /// <summary>
        /// The project filter compares against the text -999; a null project is not equal to it, so
        /// it becomes a filter on an empty project code, escaped with PrepareAsSqlValue.
        /// </summary>
        private static string ProjectSqlCondition(string selectedProject)
        {
            var sqlCondition = string.Empty;

            if (selectedProject != (-999).ToString())
            {
                sqlCondition = @"AND T0.U_BOY_PRO='" + StringHelper.PrepareAsSqlValue(selectedProject ?? string.Empty) + @"'";
            }

            return sqlCondition;
        }

        private static string ShippingTypeSqlCondition(int selectedShippingType)
        {
            var sqlCondition = string.Empty;

            if (selectedShippingType != -999)
            {
                sqlCondition = @"AND T0.U_BOY_STY='" + selectedShippingType + @"'";
            }

            return sqlCondition;
        }

        /// <summary>
        /// Same rule as the project filter: the text -999 turns the filter off, and null filters on
        /// an empty indicator.
        /// </summary>
        private static string IndicatorSqlCondition(string selectedIndicator)
        {
            var sqlCondition = string.Empty;

            if (selectedIndicator != (-999).ToString())
            {
                sqlCondition = @"AND T0.U_BOY_INDI='" + StringHelper.PrepareAsSqlValue(selectedIndicator ?? string.Empty) + @"'";
            }

            return sqlCondition;
        }


        private static string SeriesSqlCondition(int selectedSeries)
        {
            var sqlCondition = string.Empty;

            if (selectedSeries != -999)
            {
                sqlCondition = @"AND T0.U_BOY_SER='" + selectedSeries + @"'";
            }

            return sqlCondition;
        }
    }
}
