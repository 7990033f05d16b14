/*
 * Each test runs SearchController against a small OCRD table that the constructor rebuilds: one
 * active customer, one frozen customer and one supplier. The constructor also connects a new
 * company and routes data access through DI recordsets. BusinessPartners describes a search of
 * object type "2" that matches the text against name and code, with optional strict filters and a
 * switch for frozen partners. Each test wraps that search in SearchOptions together with the text,
 * a date range, a limit of 10 and a progress caption. It then checks the keys, details and dates
 * of the results and the progress notes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessObjectSearch.Control;
using BusinessObjectSearch.Model;
using SAPbobsCOM;
using Xunit;

namespace BusinessObjectSearch.Tests
{
    /// <summary>
    /// Searches business partners in the stand-in company database through SearchController.
    /// </summary>
    [Collection("StandInHost")]
    public class SearchTests
    {
        public SearchTests()
        {
            // Resetting first means rows added by earlier tests, including the partner added
            // through the DI API, are gone before OCRD is recreated.
            StandInDatabase.Reset();
            // As the program sets it (020 MainClass): no ADO.NET route without its option file.
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            SBO.DI.Connection.SboCompany = new CompanyClass();
            SBO.DI.Connection.SboCompany.Connect();
            // Data access is set up only after the company has connected, with the recordset-based
            // provider, so searches run as recordsets on that company.
            SBO.DataAccess.DataLayer.Initialize(new SBO.DataAccess.DI.B1RecordsetDataLayerProvider());
            StandInDatabase.Query("CREATE TABLE OCRD (CardCode TEXT, CardName TEXT, CardType TEXT, CreateDate TEXTDATE, SlpCode INTEGER, UserSign INTEGER, " +
                                  "frozenFor TEXT, frozenFrom TEXTDATE, frozenTo TEXTDATE, validFor TEXT, validFrom TEXTDATE, validTo TEXTDATE)");
            StandInDatabase.Query("INSERT INTO OCRD VALUES ('C001', 'Acme Ltd', 'C', '2024-01-05', -1, 1, 'N', NULL, NULL, 'N', NULL, NULL)");
            StandInDatabase.Query("INSERT INTO OCRD VALUES ('C002', 'Acme Frozen', 'C', '2024-01-05', -1, 1, 'Y', NULL, NULL, 'N', NULL, NULL)");
            StandInDatabase.Query("INSERT INTO OCRD VALUES ('V001', 'Bolt Supply', 'S', '2024-02-01', -1, 1, 'N', NULL, NULL, 'N', NULL, NULL)");
        }

        private static SearchObjects BusinessPartners(List<SearchObjectFilter> strict = null, bool includeFrozen = false)
        {
            // The search text is compared with LIKE against both name and code; strict filters add
            // fixed conditions on top.
            var conditional = new List<SearchObjectFilter> { new SearchObjectFilter("OCRD.CardName", SearchOperation.Like), new SearchObjectFilter("OCRD.CardCode", SearchOperation.Like) };
            return new SearchObjects("2", strict, conditional, null, false, false, includeFrozen);
        }

        [Fact]
        public void Finds_matching_business_partners_and_reports_progress()
        {
            // "Acme%" matches both Acme partners, but C002 is frozen and left out by default, so
            // only C001 returns. A single searched object type gives a single progress note, the
            // caption followed by "(1/1)".
            var controller = new SearchController(new SearchOptions("Acme%", new List<SearchObjects> { BusinessPartners() }, DateTime.MinValue, DateTime.MinValue, 10, "Searching"));
            var notes = new List<string>();
            controller.Notify += (sender, e) => notes.Add(e.Message);

            var result = Assert.Single(controller.Search());

            Assert.Equal("C001", result.ObjectKey);
            Assert.Equal("Acme Ltd", result.Details);
            Assert.Equal(new DateTime(2024, 1, 5), result.Date);
            Assert.Equal(new[] { "Searching (1/1)" }, notes);
        }

        [Fact]
        public void Strict_filters_and_dates_narrow_the_result_and_frozen_partners_can_be_included()
        {
            var strict = new List<SearchObjectFilter> { new SearchObjectFilter("OCRD.CardType", SearchOperation.Equal, "C") };

            // With frozen partners included and CardType fixed to C, both customers return and the
            // supplier does not.
            var all = new SearchController(new SearchOptions("%", new List<SearchObjects> { BusinessPartners(strict, true) }, DateTime.MinValue, DateTime.MinValue, 10, "")).Search();
            Assert.Equal(new[] { "C001", "C002" }, all.Select(x => x.ObjectKey).OrderBy(x => x));

            // A start date equal to the supplier's creation day, with MinValue as the end, keeps
            // only V001, because the customers were created earlier.
            var dated = new SearchController(new SearchOptions("%", new List<SearchObjects> { BusinessPartners(null, true) }, new DateTime(2024, 2, 1), DateTime.MinValue, 10, "")).Search();
            Assert.Equal("V001", Assert.Single(dated).ObjectKey);
        }

        [Fact]
        public void A_partner_added_through_the_DI_API_is_found_in_a_period_holding_today()
        {
            var partner = (BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
            partner.CardCode = "C100";
            partner.CardName = "Today Trading";
            partner.CardType = BoCardTypes.cCustomer;
            // Add returns 0 on success. The new partner's date is today, so a range from yesterday
            // to tomorrow finds it and reports today as its date.
            Assert.Equal(0, partner.Add());

            var options = new SearchOptions("Today%", new List<SearchObjects> { BusinessPartners() }, DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), 10, "");
            var result = Assert.Single(new SearchController(options).Search());

            Assert.Equal("C100", result.ObjectKey);
            Assert.Equal(DateTime.Today, result.Date);
        }
    }
}
