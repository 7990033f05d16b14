/*
 * Reads and writes one configuration record, keyed by the code SETUP, in the BOY_ABON_CONFIG user
 * table, and keeps a process-wide cached Configuration built from it. GetConfiguration loads the
 * cache on first use. UpdateConfiguration writes each flag as Y or N and then reloads the cache,
 * so callers should read settings through GetConfiguration instead of keeping an old instance.
 * When the record is missing on read, it is added with only its code and name set and then read
 * again. RecurringInvoiceCount is a separate row count over the BOY_ABON table.
 */
using System;
using SBO.DataAccess;
using SBO.DI;
using SBO.Logging;
using SBO.UI;
using RecurringInvoices.Model;

namespace RecurringInvoices.Controller
{
    public static class ConfigurationController
    {
        private const string SetupCode = "SETUP";

        /// <summary>
        /// Shared by every caller in the process; it stays null until the first GetConfiguration or
        /// UpdateConfiguration call loads it.
        /// </summary>
        private static Configuration _cachedConfiguration;

        public static void UpdateConfiguration(Configuration configuration)
        {
            var ut = new B1UserTable("BOY_ABON_CONFIG");

            if (ut.GetByKey(SetupCode))
            {
                ut["U_BOY_AID"].ValueAsString = configuration.AlternativeInvoiceDate ? "Y" : "N";
                ut["U_BOY_ODP"].ValueAsString = configuration.OpenDocumentPrint ? "Y" : "N";
                ut["U_BOY_SAD"].ValueAsString = configuration.SaveAsDraft ? "Y" : "N";
                ut["U_BOY_UPDLD"].ValueAsString = configuration.UpdateLineDescription ? "Y" : "N";
                ut["U_BOY_UPDPAC"].ValueAsString = configuration.UpdatePriceAndCurrency ? "Y" : "N";
                ut["U_BOY_UPDSE"].ValueAsString = configuration.UpdateSalesEmployee ? "Y" : "N";
                ut["U_BOY_UPDVG"].ValueAsString = configuration.UpdateVatGroup ? "Y" : "N";
                if (!ut.Update())
                {
                    Notification.MessageBox("Could not update recurring invoice configuration (" + GetLastError.ErrorNumberAndDescription + ")");
                }
                // Runs whether or not Update succeeded, so the cache reflects what the database
                // holds rather than the values just passed in.
                Refresh();
            }
            else
            {
                Notification.MessageBox("Could not find configuration record of recurring invoice. Please restart the add-on");
            }
        }

        private static void Refresh()
        {
            _cachedConfiguration = GetFromDatabase();
        }

        public static Configuration GetConfiguration()
        {
            if (_cachedConfiguration == null)
            {
                _cachedConfiguration = GetFromDatabase();
            }

            return _cachedConfiguration;
        }

        public static int RecurringInvoiceCount()
        {
            try
            {
                // Formats the table name into the user-table bracket form, giving SELECT Count(*)
                // FROM [@BOY_ABON].
                var sqlQuery = string.Format("SELECT Count(*) FROM [@{0}]", "BOY_ABON");

                return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(sqlQuery);
            }
            catch
            {
                // Any exception from the query, whatever its cause, is reported as a count of
                // zero.
                return 0;
            }
        }

        private static Configuration GetFromDatabase()
        {
            var ut = new B1UserTable("BOY_ABON_CONFIG");

            if (!ut.GetByKey(SetupCode))
            {
                CreateDefaultConfiguration(ut);

                // If adding the default row failed, this second lookup misses too, and an
                // exception is thrown instead of returning a Configuration.
                if (!ut.GetByKey(SetupCode))
                {
                    throw new Exception("Error reading recurring invoice. Make sure a record with Code='Setup is present'");
                }
            }

            var openInvoice = ut["U_BOY_ODP"].ValueAsBool;

            var alternativeInvoiceDate = ut["U_BOY_AID"].ValueAsBool;

            var saveAsDraft = ut["U_BOY_SAD"].ValueAsBool;

            var updateLineDescription = ut["U_BOY_UPDLD"].ValueAsBool;

            var updatePriceCurrency = ut["U_BOY_UPDPAC"].ValueAsBool;

            var updateSalesEmployee = ut["U_BOY_UPDSE"].ValueAsBool;

            var updateVatGroup = ut["U_BOY_UPDVG"].ValueAsBool;

            GC.Collect();

            return new Configuration(alternativeInvoiceDate, openInvoice, saveAsDraft, updateLineDescription, updatePriceCurrency, updateSalesEmployee, updateVatGroup);
        }

        private static void CreateDefaultConfiguration(B1UserTable ut)
        {
            ut.Code = SetupCode;

            ut.Name = SetupCode;

            ut.Add();

            GC.Collect();
        }
    }
}
