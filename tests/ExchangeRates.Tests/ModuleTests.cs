using System;
using System.Linq;
using ExchangeRateFeeds;
using SBO.QuariFen;
using SBO.UI.Events;
using Xunit;

namespace ExchangeRates.Tests
{
    /// <summary>
    /// Starts the rate-feed stand-in (127.0.0.1), the SQL Server stand-in the client reports and the
    /// framework with the module on the stand-in host, whose company keeps euro as local currency and
    /// has a dollar currency and one currency without ISO code.
    /// </summary>
    public sealed class StartedModule : IDisposable
    {
        public const string SqlLogin = "sa";
        public const string SqlPassword = "Secret-1";

        public readonly FeedServer Feeds = new FeedServer();
        public readonly global::SqlServer.TdsServer SqlServer = new global::SqlServer.TdsServer(SqlLogin, SqlPassword);

        public StartedModule()
        {
            // The feed quotes 1.25 dollars per euro. The module is expected to store the inverse,
            // 1 / 1.25 = 0.8, which the login test checks.
            Feeds.UnitsPerEur["USD"] = 1.25;
            Feeds.Start();
            // These variables are set before Addon.Start so the module finds them when it starts.
            // XDG_CONFIG_HOME points at a new, GUID-named temp path.
            Environment.SetEnvironmentVariable("EXCHANGE_RATES_FEED_URL", Feeds.BaseUrl);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            SqlServer.Start();
            Environment.SetEnvironmentVariable("SBO_STANDIN_SQLSERVER", SqlServer.DataSource);
            // Both resets run before any table is created, so state left by an earlier fixture is
            // gone.
            SAPbouiCOM.Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            // There are three currencies. EUR is local, USD has a feed rate, and CAN has no ISO
            // code, which other tests use for the missing-rate and no-ISO cases.
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE OCRN (CurrCode, CurrName, ISOCurrCod)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRN VALUES ('EUR', 'Euro', 'EUR'), ('USD', 'US Dollar', 'USD'), ('CAN', 'Canadian dollar', NULL)");
            // Client tables the company-information query reads (its single-row tables ADM1 and OADP,
            // and tables of sub-selects sharing one alias), which the stand-in does not make.
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE ODSC (CountryCod, BankCode, BankName, SwiftNum)");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE DSC1 (Country, BankCode, Branch, Account, IBAN, Street, Block, City, County, State, ZipCode)");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE OHFC (AbsEntry, Hidden)");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE ADM1 (Street, StreetNo, Block, City, ZipCode, County, State, Building, IntrntAdrs)");
            // One empty row each, so the single-row reads find a row.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ADM1 (Street) VALUES ('')");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE OADP (WordPath, BitmapPath, AttachPath, ExtPath, LogoFile)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OADP (AttachPath) VALUES ('')");
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Module = new Module(addonData);
            // The same Module instance is kept in the property, so tests can call its event
            // handlers directly.
            Addon.Start(addonData, new AddonModules { Module, new Shared.Module(addonData) });
        }

        public Module Module { get; private set; }

        public void Dispose()
        {
            Feeds.Dispose();
            SqlServer.Dispose();
        }
    }

    [Collection("StandInHost")]
    public partial class ModuleTests : IClassFixture<StartedModule>
    {
        private readonly StartedModule _host;

        public ModuleTests(StartedModule host)
        {
            _host = host;
        }

        [Fact]
        public void Logging_in_sets_todays_rate_of_each_foreign_currency_from_the_provider()
        {
            var rates = SAPbobsCOM.StandInDatabase.Query("SELECT Currency, Rate FROM ORTT").Rows.Cast<System.Data.DataRow>().ToList();

            // Exactly one row is expected: the local EUR gets no rate and CAN gets none either.
            var usd = Assert.Single(rates);
            Assert.Equal("USD", usd["Currency"]);
            // Around 0.8 = 1 / 1.25 from the feed set-up; the range allows for rounding.
            Assert.InRange(Convert.ToDouble(usd["Rate"]), 0.79, 0.81);
        }
    }
}
