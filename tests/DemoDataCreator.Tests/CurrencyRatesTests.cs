using System;
using System.Data;
using System.Linq;
using DemoDataCreator.Control.Helpers;
using SAPbobsCOM;
using Xunit;

namespace DemoDataCreator.Tests
{
    /// <summary>
    /// Back-dates currency rates in the stand-in company database, as the tool does after its
    /// DI logon (the login dialog itself needs a person).
    /// </summary>
    [Collection("StandInHost")]
    public class CurrencyRatesTests
    {
        public CurrencyRatesTests()
        {
            StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            SBO.DI.Connection.SboCompany = new CompanyClass();
            SBO.DI.Connection.SboCompany.Connect();
            SBO.DataAccess.DataLayer.Initialize(new SBO.DataAccess.DI.B1RecordsetDataLayerProvider());
            StandInDatabase.Query("CREATE TABLE IF NOT EXISTS OCRN (CurrCode TEXT, CurrName TEXT)");
            StandInDatabase.Query("INSERT INTO OCRN VALUES ('EUR', 'Euro'), ('USD', 'Dollar'), ('GBP', 'Pound')");
            SBO.Businesslogic.Currencies.Refresh();
            // Client tables of the company-information query's sub-selects that share one alias,
            // which the stand-in does not make.
            StandInDatabase.Query("CREATE TABLE IF NOT EXISTS ODSC (CountryCod, BankCode, BankName, SwiftNum)");
            StandInDatabase.Query("CREATE TABLE IF NOT EXISTS DSC1 (Country, BankCode, Branch, Account, IBAN, Street, Block, City, County, State, ZipCode)");
            StandInDatabase.Query("CREATE TABLE IF NOT EXISTS OHFC (AbsEntry, Hidden)");
        }

        [Fact]
        public void Todays_rates_are_copied_to_each_day_of_the_period_without_a_rate()
        {
            var today = DateTime.Today;
            var bob = new SBO.DI.B1BOB();
            bob.SetCurrencyRate("USD", today, 1.25, true);
            bob.SetCurrencyRate("USD", today.AddDays(-2), 1.10, true);

            new CurrencyRatesHelper().ForceSetCurrencyRatesInPeriod(today.AddDays(-3), today);

            var usd = StandInDatabase.Query("SELECT RateDate, Rate FROM ORTT WHERE Currency = 'USD' ORDER BY RateDate").Rows.Cast<DataRow>()
                                     .Select(r => Convert.ToDouble(r["Rate"])).ToList();
            Assert.Equal(new[] { 1.25, 1.10, 1.25, 1.25 }, usd);
            // The local currency (EUR) and currencies without a rate today (GBP) get none.
            Assert.Empty(StandInDatabase.Query("SELECT 1 FROM ORTT WHERE Currency <> 'USD'").Rows);
        }
    }
}
