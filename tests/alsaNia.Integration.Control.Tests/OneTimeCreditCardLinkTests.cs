/*
 * Rebuilds the company database before each test, connects a new company, creates the payment
 * add-on's user tables and a version table, and inserts a version record, the add-on setup, one
 * customer, its currency and one sales order. The generator then checks the installed version,
 * checks that a link may be made for that order, makes it and stores it. The tests read both the
 * returned link and the stored row, and one test lowers the stored version to see the check refuse
 * it.
 */
using System;
using System.Linq;
using System.Reflection;
using alsaNia.Integration.Control;
using alsaNia.Shared.Model;
using SAPbobsCOM;
using SBO;
using SBO.DI.Metadata;
using Xunit;

namespace alsaNia.Integration.Control.Tests
{
    /// <summary>
    /// The one-time card link a printed sales order carries ($[ALSANIA_ONETIMELINK], 035), made on
    /// the stand-in company database where the payment add-on has left its tables and setup.
    /// </summary>
    [Collection("StandInHost")]
    public class OneTimeCreditCardLinkTests
    {
        public OneTimeCreditCardLinkTests()
        {
            // Metadata caches are cleared after the reset so table and field lookups start from
            // the reset database, not from entries cached by an earlier test.
            StandInDatabase.Reset();
            UserDefinedTables.ClearCache();
            UserDefinedFields.ClearCache();
            SBO.DI.Connection.SboCompany = new CompanyClass();
            // The generator reads through SBO.DI.Connection.SboCompany, so a connected company
            // must be in place before any test runs.
            SBO.DI.Connection.SboCompany.Connect();

            // The payment add-on's tables: one text field per mapped property.
            CreateUserTable(typeof(Config));
            CreateUserTable(typeof(BusinessPartnerExtended));
            CreateUserTable(typeof(OneTimeCreditCardsLine));
            CreateUserTable(typeof(OneTimeCreditCardLinkRequest));
            bool changes = false;
            // The version table is built by hand, since no model type describes it; each version
            // part is a 50-character text field.
            UserDefinedTables.Add("BOY_SBO_AVERSIONS", "Versions", BoUTBTableType.bott_NoObject, ref changes);
            foreach (var field in new[] { "BOY_IDENTI", "BOY_MAJOR", "BOY_MINOR", "BOY_BUILD", "BOY_REVISION" })
                UserDefinedFields.AddAlphaRegular("@BOY_SBO_AVERSIONS", field, field, 50, ref changes);

            // The stored version is 2016.2.0.0; OlderPaymentAddOnIsRefused changes only the major
            // part to 2015.
            Run("INSERT INTO [@BOY_SBO_AVERSIONS] (Code, Name, U_BOY_IDENTI, U_BOY_MAJOR, U_BOY_MINOR, U_BOY_BUILD, U_BOY_REVISION) VALUES ('1', '1', 'BOY_E0_MODIFICATIONS', '2016', '2', '0', '0')");
            Run("INSERT INTO [@BOY_E0_CONFIG] (Code, Name, U_Gateway, U_SiteRef, U_EVersion) VALUES ('Setup', 'Setup', '1', 'site12345', '0')");
            Run("INSERT INTO OCRD (CardCode, CardName, Currency, U_BOY_E0_CCPAY, U_BOY_E0_OTCC, FatherCard, FatherType) VALUES ('C20000', 'Norm Thompson', 'EUR', 'Y', 'Y', '', '')");
            Run("INSERT INTO OCRN (CurrCode, DocCurrCod, ISOCurrCod) VALUES ('EUR', 'EUR', 'EUR')");
            // Entry 42, type "17" and customer C20000 are the values the tests pass to the
            // generator, so the order and customer are found.
            Run("INSERT INTO ORDR (DocEntry, DocNum, ObjType, CardCode, CardName, DocCur, DocStatus, DocDate, DocDueDate, DocTotal, DocTotalFC, PaidToDate, PaidFC, isIns, BPLId, FatherCard, FatherType, U_BOY_E0_CCPAYEX, U_BOY_E0_ONETIMCC) " +
                "VALUES (42, 42, '17', 'C20000', 'Norm Thompson', 'EUR', 'O', '2026-12-01', '2026-12-15', 100, 0, 0, 0, 'N', 0, '', '', 'Y', 'Y')");
        }

        private static void Run(string sql)
        {
            StandInDatabase.Query(sql);
        }

        private static void CreateUserTable(Type model)
        {
            bool changes = false;
            // The table UID carries a leading '@' that Add must not get; the fields are then added
            // to "@" + table.
            var table = model.GetCustomAttribute<B1Table>().Uid.TrimStart('@');
            UserDefinedTables.Add(table, table, BoUTBTableType.bott_NoObject, ref changes);
            // Only properties with a B1Field whose UID starts with "U_" become fields; "U_CCLINK",
            // for example, becomes field "CCLINK", size 254.
            foreach (var field in model.GetProperties().Select(p => p.GetCustomAttribute<B1Field>()).Where(f => f != null && f.Uid.StartsWith("U_")))
                UserDefinedFields.AddAlphaRegular("@" + table, field.Uid.Substring(2), field.Uid, 254, ref changes);
        }

        [Fact]
        public void LinkForAOneTimeCustomersOrderIsMadeOnceAndStored()
        {
            var generator = new OneTimeCreditCardLinkGenerator();
            Assert.True(generator.IsalsaNiaInstalledAndValidVersion());
            // Both checks must pass before generation, against the version row, setup and order
            // inserted above.
            Assert.True(generator.CanGenerateAddOneTimeCreditCardLink(42, "17", "C20000"));

            var link = generator.GenerateAddOneTimeCreditCardLink(42, "17", "C20000", "manager");

            Assert.Contains("sitereference=site12345", link);
            Assert.Contains("orderreference=00004217", link);
            Assert.EndsWith("currencyiso3a=EUR", link);
            var stored = StandInDatabase.Query("SELECT U_CCLINK, U_OBJECTTYPE FROM [@BOY_E0_OTCCL]");
            // Exactly one link row may exist after the first call, and its first column, U_CCLINK,
            // holds the link returned.
            Assert.Equal(link, Assert.Single(stored.Rows.Cast<System.Data.DataRow>())[0]);
            // A second call for the same order is expected to give back the same link.
            Assert.Equal(link, generator.GenerateAddOneTimeCreditCardLink(42, "17", "C20000", "manager"));
        }

        [Fact]
        public void OlderPaymentAddOnIsRefused()
        {
            // Lowering only the major part below the inserted 2016 is enough for the version check
            // to fail.
            Run("UPDATE [@BOY_SBO_AVERSIONS] SET U_BOY_MAJOR = '2015'");

            Assert.False(new OneTimeCreditCardLinkGenerator().IsalsaNiaInstalledAndValidVersion());
        }
    }
}
