/*
 * Prepares the company database for payment tests and builds the container they resolve from.
 * Reset clears StandInDatabase and the user table and field caches, then connects a new company.
 * It creates a user table for each B1Table model in the Config assembly whose UID starts with @,
 * and seeds one card-paying customer, its currency and an open sales order. Container adds the
 * library's registrations first and then AddOnServices under four interfaces. AddOnServices
 * records approval updates and log messages in lists that tests can read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using alsaNia.Shared.Core;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SAPbobsCOM;
using SBO;
using SBO.DataAccess;
using SBO.DI.Metadata;
using Unity;
using Xunit;

namespace alsaNia.Shared.Tests
{
    /// <summary>
    /// Tests that share the stand-in company database and the SecureTrading gateway stand-in (and its
    /// environment variable) run one after the other.
    /// </summary>
    [CollectionDefinition("Payments")]
    public class PaymentsCollection : ICollectionFixture<GatewayFixture>
    {
    }

    /// <summary>Data access as 040 hands it in: the best data layer on the connected company.</summary>
    internal class CompanyDataAccess : IDataAccessController
    {
        /// <summary>
        /// Each read asks DataLayerHelper for a data layer again; nothing is cached here.
        /// </summary>
        public DataLayerInstance Instance { get { return DataLayerHelper.GetBestPossibleDataLayerInstance(); } }
    }

    /// <summary>The payment add-on's own services, which it hands in to the container.</summary>
    internal class AddOnServices : IDocumentsController, IEventLogController, ISapUserController, ICompanyInformationController
    {
        public string CurrentUserKey { get { return "1"; } }
        /// <summary>
        /// EUR matches the currency of the seeded customer, the OCRN row and the order.
        /// </summary>
        public string GetLocalCurrency { get { return "EUR"; } }
        public bool DirectRate { get { return true; } }

        /// <summary>
        /// Every call is kept in the order it was made, and nothing in this class clears either
        /// list.
        /// </summary>
        public readonly List<UpdateSalesOrderApprovalStatusRequest> ApprovalUpdates = new List<UpdateSalesOrderApprovalStatusRequest>();
        public readonly List<string> EventLog = new List<string>();

        public void UpdateSalesOrderApprovalStatus(UpdateSalesOrderApprovalStatusRequest request) { ApprovalUpdates.Add(request); }
        /// <summary>
        /// Does nothing, so a dunning block leaves no trace for a test to check.
        /// </summary>
        public void MarkBlockDunningLetters(int docEntry, string objType) { }
        public void WriteToLog(string message) { EventLog.Add(message); }
        /// <summary>
        /// Both overloads keep only the message and drop the document entry, object type and card
        /// code.
        /// </summary>
        public void WriteToLog(string message, int docEntry, string objectType) { EventLog.Add(message); }
        public void WriteToLog(string message, int docEntry, string objectType, string cardCode) { EventLog.Add(message); }
    }

    /// <summary>
    /// A company database where the payment add-on has left its tables, with customer C20000 who pays
    /// by card and its open sales order 42 of 125.50 EUR.
    /// </summary>
    internal static class PaymentDatabase
    {
        public const string CardCode = "C20000";
        public const int OrderEntry = 42;
        public const decimal OrderTotal = 125.50m;

        public static void Reset()
        {
            StandInDatabase.Reset();
            // The caches are cleared right after the database reset, so table and field metadata
            // from an earlier test is not reused.
            UserDefinedTables.ClearCache();
            UserDefinedFields.ClearCache();
            SBO.DI.Connection.SboCompany = new CompanyClass();
            SBO.DI.Connection.SboCompany.Connect();

            // Only B1Table models whose UID starts with @ become user tables, and the table is
            // created under the UID minus the @, for example @ABC as ABC.
            foreach (var model in typeof(Config).Assembly.GetTypes())
            {
                var table = model.GetCustomAttribute<B1Table>();
                if (table != null && table.Uid.StartsWith("@"))
                    CreateUserTable(model, table.Uid.Substring(1));
            }

            // The literals repeat the constants CardCode, OrderEntry and OrderTotal (C20000, 42,
            // 125.50), so a change to one needs the matching change in the other.
            Run("INSERT INTO OCRD (CardCode, CardName, Currency, GroupNum, U_BOY_E0_CCPAY, U_BOY_E0_OTCC, FatherCard, FatherType) VALUES ('C20000', 'Norm Thompson', 'EUR', -1, 'Y', 'N', '', '')");
            Run("INSERT INTO OCRN (CurrCode, DocCurrCod, ISOCurrCod) VALUES ('EUR', 'EUR', 'EUR')");
            // DocStatus O keeps the order open, and PaidToDate 0 leaves all 125.50 unpaid.
            Run("INSERT INTO ORDR (DocEntry, DocNum, ObjType, CardCode, CardName, DocCur, DocStatus, DocDate, DocDueDate, DocTotal, DocTotalFC, PaidToDate, PaidFC, isIns, BPLId, FatherCard, FatherType, U_BOY_E0_CCPAYEX, U_BOY_E0_ONETIMCC) " +
                "VALUES (42, 42, '17', 'C20000', 'Norm Thompson', 'EUR', 'O', '2026-12-01', '2026-12-15', 125.50, 0, 0, 0, 'N', 0, '', '', 'Y', 'N')");
        }

        public static System.Data.DataTable Run(string sql)
        {
            return StandInDatabase.Query(sql);
        }

        /// <summary>One field per mapped property, typed after it.</summary>
        private static void CreateUserTable(Type model, string table)
        {
            // Passed only by ref; its value is never read afterwards.
            bool changes = false;
            UserDefinedTables.Add(table, table, BoUTBTableType.bott_NoObject, ref changes);
            foreach (var property in model.GetProperties())
            {
                var field = property.GetCustomAttribute<B1Field>();
                // Skips properties without a U_ field, then removes the prefix, so U_AMT is added
                // as AMT.
                if (field == null || !field.Uid.StartsWith("U_"))
                    continue;
                var name = field.Uid.Substring(2);
                // Nullable types are mapped by their underlying type, so int? gives a numeric
                // field. Decimal and double give a sum field, DateTime a date field, and anything
                // else, such as string, a 254-character alpha field.
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type == typeof(int))
                    UserDefinedFields.AddNumeric("@" + table, name, name, ref changes);
                else if (type == typeof(decimal) || type == typeof(double))
                    UserDefinedFields.AddSum("@" + table, name, name, ref changes);
                else if (type == typeof(DateTime))
                    UserDefinedFields.AddDate("@" + table, name, name, ref changes);
                else
                    UserDefinedFields.AddAlphaRegular("@" + table, name, name, 254, ref changes);
            }
        }

        /// <summary>The container as the payment add-on builds it: the library's own, plus its services.</summary>
        public static UnityContainer Container(Config config, AddOnServices services)
        {
            // Unity hands out the most recent registration, so these four instances win over any
            // the library made. The same object serves all four interfaces, so its lists collect
            // calls made through any of them.
            var container = new SharedDependencyController().GetUnityContainer(new StoredConfigurationController { Stored = config }, new CompanyDataAccess());
            container.RegisterInstance<IDocumentsController>(services);
            container.RegisterInstance<IEventLogController>(services);
            container.RegisterInstance<ISapUserController>(services);
            container.RegisterInstance<ICompanyInformationController>(services);
            return container;
        }
    }
}
