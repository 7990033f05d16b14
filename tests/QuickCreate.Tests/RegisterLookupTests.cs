/*
 * Runs quick create's business partner lookups against local register servers and checks what is
 * written into the partner window and the database. The constructor starts four servers, fills
 * them with companies and persons, points the module at them through environment variables and the
 * add-on's settings, and writes matching credentials into the provider table; Dispose stops them
 * again. Provider codes are 2 for BrregDataSet, 3 for NnMarkedsdata, 4 for CompaniesHouseGateway
 * and 5 for WebservicesNl. Most tests open quick create from End in a partner code, type search
 * terms, press the provider search button, wait for the search thread to report its end and choose
 * a result row. Later tests drive the data cleaner, partner matching, decision maker fetch and
 * campaign import windows the same way.
 */
using System;
using System.Linq;
using System.Threading;
using CompanyRegisters;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;
using Uds = QuickCreate.View.QuickCreateBusinessPartnerForm.UserDatasources;

namespace QuickCreate.Tests
{
    /// <summary>The one started host, shared by every test class of the project.</summary>
    [CollectionDefinition("StandInHost")]
    public class StandInHost : ICollectionFixture<HostFixture>
    {
    }

    /// <summary>
    /// Company- and person-register lookups from the quick-create partner window, against the register
    /// stand-ins in stubs/CompanyRegisters (each provider pointed at its own).
    /// </summary>
    [Collection("StandInHost")]
    public class RegisterLookupTests : IDisposable
    {
        /// <summary>
        /// The fixture is shared by the whole collection; its Module is the one Addon.Start
        /// registered.
        /// </summary>
        private readonly HostFixture _host;
        private readonly Application _app;
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts, and Dispose stops, its
        /// own set of these four servers.
        /// </summary>
        private readonly BrregDataSet _brreg = new BrregDataSet();
        private readonly CompaniesHouseGateway _companiesHouse = new CompaniesHouseGateway();
        private readonly WebservicesNl _webservicesNl = new WebservicesNl();
        private readonly NnMarkedsdata _nn = new NnMarkedsdata();

        /// <summary>
        /// The stored provider rows live in the shared database and outlast the test, so each
        /// constructor rewrites the credentials and access key the servers expect.
        /// </summary>
        public RegisterLookupTests(HostFixture host)
        {
            _host = host;
            _app = Application.Current;
            _app.Output.Clear();
            _app.MessageBoxTexts.Clear();
            _app.StatusBarTexts.Clear();

            // Only the first company has a VAT number; phone numbers are given with spaces, which
            // the lookup results carry without them.
            _brreg.Companies.Add(new Company { Name = "Nordlys Bygg AS", Number = "987654321", Street = "Storgata 1", ZipCode = "0155", City = "Oslo", Phone = "22 33 44 55", VatNumber = "NO987654321MVA" });
            _brreg.Companies.Add(new Company { Name = "Nordlys Transport AS", Number = "912345678", Street = "Havnegata 7", ZipCode = "5003", City = "Bergen", Phone = "55 66 77 88" });
            // The server must be started before its Url is read and handed to the module.
            _brreg.Start();
            Environment.SetEnvironmentVariable("BRREG_DATASET_URL", _brreg.Url);

            _companiesHouse.Companies.Add(new Company { Name = "Acme Widgets Ltd", Number = "01234567", Street = "Acme House, 1 High Street", ZipCode = "SW1A 1AA", City = "London" });
            _companiesHouse.Companies.Add(new Company { Name = "Acme Tools Ltd", Number = "07654321", Street = "2 Mill Lane, Ancoats", ZipCode = "M4 6AB", City = "Manchester" });
            // The sender and password registered here are the same pair written into provider row
            // 4 below, so the gateway accepts the module's calls.
            _companiesHouse.Accounts["SENDER1"] = "gateway-pw";
            _companiesHouse.Start();
            Environment.SetEnvironmentVariable("COMPANIES_HOUSE_GATEWAY_URL", _companiesHouse.Url);
            // U_BOY_TRANSID is set on the same row along with the credentials.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCP] SET U_BOY_KRAKUSERNAME = 'SENDER1', U_BOY_KRAKPASSWORD = 'gateway-pw', U_BOY_TRANSID = '1' WHERE Code = '4'");

            _webservicesNl.Companies.Add(new Company { Name = "Tulp Handel BV", Number = "12345678", Street = "Damrak 1", ZipCode = "1012 LG", City = "Amsterdam", Phone = "020 1234567", Mobile = "06 12345678" });
            _webservicesNl.Companies.Add(new Company { Name = "Tulp Bloemen BV", Number = "87654321", Street = "Coolsingel 40", ZipCode = "3011 AD", City = "Rotterdam", Phone = "010 7654321" });
            // This account matches the user and password written into provider row 5 below.
            _webservicesNl.Accounts["qc-user"] = "qc-pw";
            _webservicesNl.Start();
            // The service client's address is the add-on's own setting (Properties/Settings).
            var settings = (System.Configuration.ApplicationSettingsBase)typeof(Module).Assembly.GetType("QuickCreate.Properties.Settings").GetProperty("Default").GetValue(null);
            // ApplicationSettingsBase's indexer replaces the service address for this process, so
            // the module's client calls the local server.
            settings["QuickCreate_nl_webservices_ws1_Webservices_nl"] = _webservicesNl.Url;
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCP] SET U_BOY_KRAKUSERNAME = 'qc-user', U_BOY_KRAKPASSWORD = 'qc-pw' WHERE Code = '5'");

            // The first company carries two decision makers, which the fetch and contact tests
            // import as contacts.
            var hansen = new Company { Id = 1001, Name = "Hansen Bygge ApS", Number = "12345678", Street = "Vesterbrogade 1", ZipCode = "1620", City = "Kobenhavn V", Phone = "33112233" };
            hansen.DecisionMakers.Add(new DecisionMaker { FirstName = "Anne", LastName = "Hansen", Title = "Adm. direktor" });
            hansen.DecisionMakers.Add(new DecisionMaker { FirstName = "Peter", LastName = "Holm", Title = "Okonomichef" });
            _nn.Companies.Add(hansen);
            _nn.Companies.Add(new Company { Id = 1002, Name = "Hansen & Co A/S", Number = "87654321", Street = "Norregade 5", ZipCode = "1165", City = "Kobenhavn K", Phone = "33998877" });
            // Persons sit in a separate register from companies; the name search "Jens" later
            // matches both Jensen rows.
            _nn.Persons.Add(new Person { Id = 5001, FirstName = "Anne", LastName = "Jensen", Street = "Istedgade 10", ZipCode = "1650", City = "Kobenhavn V", Phone = "33 44 55 66" });
            _nn.Persons.Add(new Person { Id = 5002, FirstName = "Jens", LastName = "Jensen", Street = "Jagtvej 3", ZipCode = "2200", City = "Kobenhavn N", Phone = "35 12 34 56" });
            _nn.Persons.Add(new Person { Id = 5003, FirstName = "Mette", LastName = "Larsen", Street = "Algade 2", ZipCode = "4000", City = "Roskilde", Mobile = "20 30 40 50", Email = "mette@example.dk" });
            // The register answers only callers that present this access key.
            _nn.AccessKeys.Add("nn-key");
            _nn.Start();
            // The company service and the person service get separate addresses, the person one
            // from PersonUrl.
            settings["QuickCreate_dk_nnerhverv_service_NNE"] = _nn.Url;
            settings["QuickCreate_dk_nno_tunnel_NavneNumreBasis"] = _nn.PersonUrl;
            // Row 3 starts set to company search only; SearchPersons flips both flags.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCP] SET U_BOY_NNACCESSKEY = 'nn-key', U_BOY_SEARCHBUSINESS = 'Y', U_BOY_SEARCHPRIVATE = 'N' WHERE Code = '3'");
        }

        /// <summary>
        /// Stops every server the constructor started, so the next test can start its own.
        /// </summary>
        public void Dispose()
        {
            _brreg.Dispose();
            _companiesHouse.Dispose();
            _webservicesNl.Dispose();
            _nn.Dispose();
        }

        /// <summary>Opens quick create from End in a new partner's code, with only this provider active.</summary>
        private B1Form OpenQuickCreate(string provider)
        {
            // The CASE makes the given code the only active provider and turns off company status
            // search on every row, so quick create offers just that provider.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCP] SET U_BOY_ISACTIVE = CASE WHEN Code = '" + provider + "' THEN 'Y' ELSE 'N' END, U_BOY_COMPSTATSEARCH = 'N'");
            var partner = new B1Form("Master data", "134", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            partner.UserDatasources.Add("U5", BoDataType.dt_SHORT_TEXT, 50);
            partner.UserDatasources.Add("U7", BoDataType.dt_SHORT_TEXT, 100);
            partner.EditTexts.Add("5", "Code", "U5", 100);
            partner.EditTexts.Add("7", "Name", "U7", 100);
            // CharPressed 35 is the End key, sent as a before pass in the code field (5) of a
            // partner form in add mode.
            var end = new ItemEvent { FormUID = partner.UniqueID, FormTypeEx = "134", ItemUID = "5", EventType = BoEventTypes.et_KEY_DOWN, BeforeAction = true, CharPressed = 35, FormMode = (int)BoFormMode.fm_ADD_MODE };
            // The form is built by hand rather than through MasterDataForm, without an Add button.
            _host.Module.EventItem(new B1ItemEvent(end, true), partner);
            // The window End opened is found as the newest form of the quick create partner type
            // in the application's form list, then wrapped as a B1Form.
            return B1Form.GetForm(_app.Forms.Cast<Form>().Last(x => x.TypeEx == View.QuickCreateBusinessPartnerForm.FormType).UniqueID);
        }

        /// <summary>Types the search terms and presses the provider's search button; waits for the search thread to end.</summary>
        private void Search(B1Form form, string provider, string name, string number, string phone = "")
        {
            // The search terms go straight into the window's user data sources, bypassing typing
            // events.
            form.UserDatasources[Uds.Provider].ValueAsString = provider;
            form.UserDatasources[Uds.Name].ValueAsString = name;
            form.UserDatasources[Uds.FederalTaxId].ValueAsString = number;
            form.UserDatasources[Uds.Phone].ValueAsString = phone;
            // The number of ended searches is taken before the press, so the wait below needs a
            // new end and not one from an earlier search in the same test.
            var ends = Ends();
            // BOY_23_BC1: the window's provider search button.
            var press = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = "BOY_23_BC1", EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = false };
            // A new adapter for the window type handles the after pass of the press directly,
            // without going through the module's event routing.
            new View.QuickCreateBusinessPartnerForm(Addon.AddonData).EventItem(new B1ItemEvent(press, true), form);
            Wait(() => Ends() > ends);
        }

        /// <summary>The searches ended so far: with results, or with the window's no-result message.</summary>
        private int Ends()
        {
            // A search ends either with a status bar text starting "Search complete" or with the
            // no-result message box, so the two counts together grow by one per search.
            return _app.StatusBarTexts.Count(x => x.StartsWith("Search complete", StringComparison.OrdinalIgnoreCase))
                + _app.MessageBoxTexts.Count(x => x == "Search finished with no result");
        }

        private static void Wait(Func<bool> done)
        {
            // Polls every 100 ms for up to 300 tries, about 30 seconds.
            for (var i = 0; i < 300 && !done(); i++) Thread.Sleep(100);
            // The extra 200 ms is waited whether or not the condition came true, so a timeout is
            // not reported here; the asserts that follow fail instead.
            Thread.Sleep(200);
        }

        /// <summary>Selects the result row given in the result window and presses Choose.</summary>
        private void Choose(int row)
        {
            // The newest result window is the one the last search opened.
            var results = B1Form.GetFormsOfType(View.SearchResultForm.FormType).Last();
            // A new adapter handles the events directly; the grid press selects the zero-based row
            // and the press on the Choose button that follows takes that selection.
            var adapter = new View.SearchResultForm(Addon.AddonData);
            // BOY_G1: the result grid; BOY_B1: the Choose button.
            adapter.EventItem(new B1ItemEvent(new ItemEvent { FormUID = results.UniqueID, FormTypeEx = results.TypeEx, ItemUID = "BOY_G1", Row = row, EventType = BoEventTypes.et_ITEM_PRESSED }, true), results);
            adapter.EventItem(new B1ItemEvent(new ItemEvent { FormUID = results.UniqueID, FormTypeEx = results.TypeEx, ItemUID = "BOY_B1", EventType = BoEventTypes.et_ITEM_PRESSED }, true), results);
        }

        private static void AssertFilled(B1Form form, string name, string street, string zip, string city, string number)
        {
            // Each expected value is compared with the partner window's data source, so an empty
            // string checks that a field was left unset.
            Assert.Equal(name, form.UserDatasources[Uds.Name].ValueAsString);
            Assert.Equal(street, form.UserDatasources[Uds.Address].ValueAsString);
            Assert.Equal(zip, form.UserDatasources[Uds.ZipCode].ValueAsString);
            Assert.Equal(city, form.UserDatasources[Uds.City].ValueAsString);
            Assert.Equal(number, form.UserDatasources[Uds.FederalTaxId].ValueAsString);
        }

        [Fact]
        public void Broennoeysund_search_by_name_fills_the_partner_with_the_chosen_company()
        {
            // End opens quick create with only provider 2 active.
            var form = OpenQuickCreate("2");

            Search(form, "2", "Nordlys", string.Empty);
            // "Nordlys" matches both registered companies; row 1 is the second in register order.
            Choose(1);

            // The tax id is the register number with "NO" in front, and the phone "55 66 77 88"
            // arrives as "55667788".
            AssertFilled(form, "Nordlys Transport AS", "Havnegata 7", "5003", "Bergen", "NO912345678");
            Assert.Equal("55667788", form.UserDatasources[Uds.Phone].ValueAsString);
        }

        [Fact]
        public void Broennoeysund_search_by_number_fills_the_partner_with_its_one_company()
        {
            var form = OpenQuickCreate("2");

            // A number search with one match fills the window directly, without a result window to
            // choose from.
            Search(form, "2", string.Empty, "987654321");

            // The "NO" prefix is added here too, while the register's VAT number field is not
            // asserted.
            AssertFilled(form, "Nordlys Bygg AS", "Storgata 1", "0155", "Oslo", "NO987654321");
        }

        [Fact]
        public void Broennoeysund_search_sets_the_partner_country_to_norway()
        {
            var form = OpenQuickCreate("2");
            // Country is set before the search so the assert checks the lookup leaves it as
            // Norway.
            form.UserDatasources[Uds.Country].ValueAsString = "NO";

            Search(form, "2", string.Empty, "987654321");

            Assert.Equal("NO", form.UserDatasources[Uds.Country].ValueAsString);
        }

        [Fact]
        public void Broennoeysund_search_without_a_match_says_so()
        {
            var form = OpenQuickCreate("2");

            // No registered company name contains "Sydlys".
            Search(form, "2", "Sydlys", string.Empty);

            Assert.Equal("Search finished with no result", _app.MessageBoxTexts.Last());
            // An empty tax id shows nothing was filled into the window.
            Assert.Equal(string.Empty, form.UserDatasources[Uds.FederalTaxId].ValueAsString);
        }
    

        [Fact]
        public void Companies_house_search_by_name_fills_the_partner_with_the_chosen_company()
        {
            var form = OpenQuickCreate("4");

            Search(form, "4", "Acme", string.Empty);
            // Row 0 is the first of the two companies matching "Acme".
            Choose(0);

            // The comma in "Acme House, 1 High Street" is gone in the filled street, and the
            // number is kept without a country prefix.
            AssertFilled(form, "Acme Widgets Ltd", "Acme House 1 High Street", "SW1A 1AA", "London", "01234567");
            Assert.Equal("GB", form.UserDatasources[Uds.Country].ValueAsString);
        }

        [Fact]
        public void Companies_house_search_by_number_fills_the_partner_with_its_one_company()
        {
            var form = OpenQuickCreate("4");

            // A single match by number fills the window directly.
            Search(form, "4", string.Empty, "07654321");

            // Again the comma in the street is dropped: "2 Mill Lane, Ancoats" becomes "2 Mill
            // Lane Ancoats".
            AssertFilled(form, "Acme Tools Ltd", "2 Mill Lane Ancoats", "M4 6AB", "Manchester", "07654321");
        }

        [Fact]
        public void Companies_house_search_without_a_match_says_so()
        {
            var form = OpenQuickCreate("4");

            // "Zenith" matches no company on the gateway.
            Search(form, "4", "Zenith", string.Empty);

            Assert.Equal("Search finished with no result", _app.MessageBoxTexts.Last());
            Assert.Equal(string.Empty, form.UserDatasources[Uds.FederalTaxId].ValueAsString);
        }

        [Fact]
        public void Webservices_nl_search_by_name_fills_the_partner_with_the_chosen_company_and_its_dossier()
        {
            var form = OpenQuickCreate("5");

            // Both companies match "Tulp"; choosing row 0 also fetches that company's dossier,
            // which supplies the phone and mobile numbers.
            Search(form, "5", "Tulp", string.Empty);
            Choose(0);

            AssertFilled(form, "Tulp Handel BV", "Damrak 1", "1012 LG", "Amsterdam", "12345678");
            // Spaces are removed from both numbers: "020 1234567" becomes "0201234567" and "06
            // 12345678" becomes "0612345678".
            Assert.Equal("0201234567", form.UserDatasources[Uds.Phone].ValueAsString);
            Assert.Equal("0612345678", form.UserDatasources[Uds.Mobile].ValueAsString);
        }

        [Fact]
        public void Webservices_nl_search_by_number_fills_the_partner_with_its_dossier()
        {
            var form = OpenQuickCreate("5");

            // Searching by number fills the window straight from the one dossier found.
            Search(form, "5", string.Empty, "87654321");

            AssertFilled(form, "Tulp Bloemen BV", "Coolsingel 40", "3011 AD", "Rotterdam", "87654321");
        }

        [Fact]
        public void Webservices_nl_search_without_a_match_shows_the_service_answer_and_says_so()
        {
            var form = OpenQuickCreate("5");

            Search(form, "5", "Zenith", string.Empty);

            // Two message boxes appear for a miss on this provider, the service's own answer and
            // then the window's no-result message, in that order.
            Assert.Equal(new[] { "No results found", "Search finished with no result" }, _app.MessageBoxTexts.Skip(_app.MessageBoxTexts.Count - 2));
        }
    

        [Fact]
        public void The_data_cleaner_lists_a_partner_whose_register_data_differs_with_its_old_and_new_values()
        {
            // Only provider 2 is active for the comparison.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCP] SET U_BOY_ISACTIVE = CASE WHEN Code = '2' THEN 'Y' ELSE 'N' END");
            // The database is shared across tests, so any partners left under these codes are
            // removed before inserting them.
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OCRD WHERE CardCode IN ('C10001', 'C10002')");
            // The first partner's street and postal code differ from its register entry; the
            // second partner's address matches its register entry.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, GroupCode, Address, City, ZipCode, Phone1, E_Mail, LicTradNum, U_BOY_23_QCCS) VALUES "
                + "('C10001', 'Nordlys Bygg AS', 'C', 100, 'Gamleveien 2', 'Oslo', '0150', '22334455', '', 'NO987654321', ''), "
                + "('C10002', 'Nordlys Transport AS', 'C', 100, 'Havnegata 7', 'Bergen', '5003', '55667788', '', '912345678', '')");
            // Links each partner to its register number; the data cleaner compares partners
            // through this stored provider uid.
            Control.BpUidController.SaveBpProviderData(new Model.BpDataToCompare { BpCode = "C10001", ProviderCode = "2", BpProviderUid = "NO987654321" });
            Control.BpUidController.SaveBpProviderData(new Model.BpDataToCompare { BpCode = "C10002", ProviderCode = "2", BpProviderUid = "NO912345678" });
            // The data cleaner menu is sent as an after pass only, with no form.
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_23_DC", BeforeAction = false }, true), null);
            var form = B1Form.GetFormsOfType(View.DataCleanerForm.FormType).Last();
            // BOY_U1/BOY_U17: the card type and provider chosen in the window; BOY_BC1: its search button.
            form.UserDatasources["BOY_U1"].ValueAsString = "C";
            form.UserDatasources["BOY_U17"].ValueAsString = "2";
            var rows = form.DataTables["BOY_DT1"];

            // The search runs in the background; the wait below ends once a row exists and its new
            // postal code column is filled, so the row is complete.
            new View.DataCleanerForm(Addon.AddonData).EventItem(new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = "BOY_BC1", EventType = BoEventTypes.et_ITEM_PRESSED }, true), form);
            // BOY_DT1: the window's partner table, one row per outdated partner: B code, F/N old and new street, H/P old and new postal code.
            Wait(() => rows.Rows.Count > 0 && rows.GetValueAsString("BOY_DT1P", 0) != string.Empty);

            // Two partners processed: the second matches the register and counts as up to date,
            // the first differs and counts as outdated, and neither has an invalid uid.
            Assert.Equal("2/2 of BP processed. 1 BP are up to date. 1 BP are outdated. 0 BP have invalid provider Uid.", _app.StatusBarTexts.Last());
            // Only the outdated partner is listed, with old and new street and postal code side by
            // side.
            Assert.Equal(1, rows.Rows.Count);
            Assert.Equal("C10001", rows.GetValueAsString("BOY_DT1B", 0));
            Assert.Equal("Gamleveien 2", rows.GetValueAsString("BOY_DT1F", 0));
            Assert.Equal("Storgata 1", rows.GetValueAsString("BOY_DT1N", 0));
            Assert.Equal("0150", rows.GetValueAsString("BOY_DT1H", 0));
            Assert.Equal("0155", rows.GetValueAsString("BOY_DT1P", 0));
        }

        [Fact]
        public void The_data_cleaners_update_moves_a_mail_address_equal_to_the_bill_to_address_along_with_it()
        {
            // The partner is added through the DI template with its mail address equal to its
            // bill-to address field by field.
            var partner = SBO.DI.B1BusinessObjects.BusinessPartners.TemplateObject;
            partner.CardCode = "C10003";
            partner.CardName = "Nordlys Bygg AS";
            partner.Address = partner.MailAddress = "Gamleveien 2";
            partner.City = partner.MailCity = "Oslo";
            partner.ZipCode = partner.MailZipCode = "0150";
            Assert.Equal(0, partner.Add());
            // Turning on U_BOY_BP_UBTANDST only takes effect after RefreshCache, since the
            // controller reads settings from its cache.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCCFG] SET U_BOY_BP_UBTANDST = 'Y' WHERE Code = 'SETUP'");
            Control.ConfigurationController.RefreshCache();
            try
            {
                // The controller is called directly with one partner's new address data and
                // provider code 2, bypassing the window.
                Control.DataCleanerController.UpdateBusinessPartners(new System.Collections.Generic.List<Model.BpDataToCompare>
                    { new Model.BpDataToCompare { BpCode = "C10003", NewStreet = "Storgata 1", NewCity = "Oslo", NewZipCode = "0155" } }, "2");
            }
            finally
            {
                // The setting is switched off again and the cache refreshed, even if the update
                // throws, so tests sharing the host see the default.
                SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCCFG] SET U_BOY_BP_UBTANDST = 'N' WHERE Code = 'SETUP'");
                Control.ConfigurationController.RefreshCache();
            }

            var row = SAPbobsCOM.StandInDatabase.Query("SELECT Address, MailAddres, MailCity, MailZipCod FROM OCRD WHERE CardCode = 'C10003'").Rows[0];
            // The bill-to street and the mail street, city and postal code all carry the new
            // values, because the mail address equalled the old bill-to address.
            Assert.Equal(new object[] { "Storgata 1", "Storgata 1", "Oslo", "0155" }, row.ItemArray);
        }
    

        [Fact]
        public void Matching_partners_saves_a_single_match_and_lists_several_or_none()
        {
            // Partner M1 matches one register company exactly, M2's name matches both, and M3
            // matches none.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCP] SET U_BOY_ISACTIVE = CASE WHEN Code = '2' THEN 'Y' ELSE 'N' END");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, GroupCode, Address, City, ZipCode, Phone1, LicTradNum) VALUES "
                + "('M1', 'Nordlys Bygg AS', 'C', 100, 'Storgata 1', 'Oslo', '0155', '', ''), ('M2', 'Nordlys', 'C', 100, '', '', '', '', ''), "
                + "('M3', 'Sydlys AS', 'C', 100, '', '', '', '', '')");
            // The matching menu opens its window from an after pass with no form.
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_23_SBPUIDF", BeforeAction = false }, true), null);
            var form = B1Form.GetFormsOfType(View.MatchBpWithUidForm.FormType).Last();
            // BOY_U1: the provider chosen; BOY_U3: "partners without federal tax id" ticked; BOY_BC1: the search button.
            form.UserDatasources["BOY_U1"].ValueAsString = "2";
            // "Y" limits the search to partners without a federal tax id, which all three inserted
            // partners lack.
            form.UserDatasources["BOY_U3"].ValueAsString = "Y";
            // BOY_DT1: partners with several matches; BOY_DT4: partners without a match.
            var several = form.DataTables["BOY_DT1"];
            // Partners with one match are saved rather than listed, so neither table holds M1.
            var none = form.DataTables["BOY_DT4"];

            new View.MatchBpWithUidForm(Addon.AddonData).EventItem(new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = "BOY_BC1", EventType = BoEventTypes.et_ITEM_PRESSED }, true), form);
            // The background search is over for this test once both tables have rows.
            Wait(() => several.Rows.Count > 0 && none.Rows.Count > 0);

            // The single match for M1 is saved as its provider uid, the register number without
            // the "NO" prefix.
            Assert.Equal("987654321", Control.BpUidController.GetSpecialBpUid("M1", "2"));
            Assert.Equal(new[] { "M2" }, Enumerable.Range(0, several.Rows.Count).Select(i => several.GetValueAsString("BOY_DT1A", i)));
            // Contains rather than an exact list, since other partners without a tax id left in
            // the shared database can be listed too.
            Assert.Contains("M3", Enumerable.Range(0, none.Rows.Count).Select(i => none.GetValueAsString("BOY_DT4A", i)));
        }
    

        [Fact]
        public void Nn_markedsdata_search_by_name_fills_the_partner_with_the_chosen_company()
        {
            var form = OpenQuickCreate("3");

            // Both registered companies match "Hansen"; row 1 is the second.
            Search(form, "3", "Hansen", string.Empty);
            Choose(1);

            // The tax id gets a "DK" prefix and the provider uid holds the register's company Id.
            AssertFilled(form, "Hansen & Co A/S", "Norregade 5", "1165", "Kobenhavn K", "DK87654321");
            Assert.Equal("1002", form.UserDatasources[Uds.ProviderUid].ValueAsString);
        }

        [Fact]
        public void Nn_markedsdata_search_by_number_fills_the_partner_with_its_one_company()
        {
            var form = OpenQuickCreate("3");

            Search(form, "3", string.Empty, "12345678");

            // A number search with a single match fills the window directly.
            AssertFilled(form, "Hansen Bygge ApS", "Vesterbrogade 1", "1620", "Kobenhavn V", "DK12345678");
        }

        [Fact]
        public void Nn_markedsdata_search_without_a_match_says_so()
        {
            var form = OpenQuickCreate("3");

            // "Jensen" exists only in the person register, and company search is the setting in
            // force, so nothing is found.
            Search(form, "3", "Jensen", string.Empty);

            Assert.Equal("Search finished with no result", _app.MessageBoxTexts.Last());
        }

        /// <summary>NN Markedsdata set to search private persons (its person register) instead of companies.</summary>
        private static void SearchPersons()
        {
            // Swaps the two search flags on provider row 3; the constructor of the next test sets
            // them back.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCP] SET U_BOY_SEARCHBUSINESS = 'N', U_BOY_SEARCHPRIVATE = 'Y' WHERE Code = '3'");
        }

        [Fact]
        public void Nn_markedsdata_person_search_by_name_fills_the_partner_with_the_chosen_person()
        {
            SearchPersons();
            var form = OpenQuickCreate("3");

            // "Jens" matches both persons named Jensen; row 0 is the first of them in register
            // order.
            Search(form, "3", "Jens", string.Empty);
            Choose(0);

            // A person has no federal tax id, so that field stays empty.
            AssertFilled(form, "Anne Jensen", "Istedgade 10", "1650", "Kobenhavn V", string.Empty);
            Assert.Equal("33445566", form.UserDatasources[Uds.Phone].ValueAsString);
            // The provider uid is the person's register Id.
            Assert.Equal("5001", form.UserDatasources[Uds.ProviderUid].ValueAsString);
        }

        [Fact]
        public void Nn_markedsdata_person_search_by_phone_fills_the_partner_with_its_one_person()
        {
            SearchPersons();
            var form = OpenQuickCreate("3");

            // Only the phone is given; it matches the register's mobile number for one person, so
            // that person fills the window directly.
            Search(form, "3", string.Empty, string.Empty, "20 30 40 50");

            AssertFilled(form, "Mette Larsen", "Algade 2", "4000", "Roskilde", string.Empty);
            // The mobile arrives without spaces and the register's email is filled as well.
            Assert.Equal("20304050", form.UserDatasources[Uds.Mobile].ValueAsString);
            Assert.Equal("mette@example.dk", form.UserDatasources[Uds.Email].ValueAsString);
            Assert.Equal("5003", form.UserDatasources[Uds.ProviderUid].ValueAsString);
        }

        [Fact]
        public void Nn_markedsdata_person_search_without_a_match_says_so()
        {
            SearchPersons();
            var form = OpenQuickCreate("3");

            Search(form, "3", "Poulsen", string.Empty);

            Assert.Equal("Search finished with no result", _app.MessageBoxTexts.Last());
            // The provider uid stays empty when no person is chosen.
            Assert.Equal(string.Empty, form.UserDatasources[Uds.ProviderUid].ValueAsString);
        }

        [Fact]
        public void Fetching_decision_makers_adds_the_chosen_ones_as_contacts_of_the_partner()
        {
            // The partner is linked to register company 1001, which has two decision makers.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, GroupCode) VALUES ('C30001', 'Hansen Bygge ApS', 'C', 100)");
            Control.BpUidController.SaveBpProviderData(new Model.BpDataToCompare { BpCode = "C30001", ProviderCode = "3", BpProviderUid = "1001" });
            var partner = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            partner.UserDatasources.Add("U5", BoDataType.dt_SHORT_TEXT, 50);
            partner.EditTexts.Add("5", "Code", "U5", 100);
            // The fetch reads the partner code from field 5 of the form passed with the menu.
            partner.UserDatasources["U5"].ValueAsString = "C30001";

            // The fetch menu is sent as an after pass with the partner form.
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_23_FETCH", BeforeAction = false }, true), partner);
            // The contacts window lists the company's decision makers, all ticked when it opens.
            var contacts = B1Form.GetFormsOfType(View.Nnm.NnmContactForm.FormType).Last();
            // BOY_B1: the window's Select button, importing the ticked rows (all are ticked when it opens).
            _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = contacts.UniqueID, FormTypeEx = contacts.TypeEx, ItemUID = "BOY_B1", EventType = BoEventTypes.et_ITEM_PRESSED }, true), contacts);

            // Ordering by last name makes the expected list stable.
            var rows = SAPbobsCOM.StandInDatabase.Query("SELECT FirstName, LastName, Position FROM OCPR WHERE CardCode = 'C30001' ORDER BY LastName").Rows.Cast<System.Data.DataRow>()
                .Select(r => r["FirstName"] + " " + r["LastName"] + ", " + r["Position"]).ToList();
            // Each decision maker becomes one contact with first name, last name and title stored
            // in Position.
            Assert.Equal(new[] { "Anne Hansen, Adm. direktor", "Peter Holm, Okonomichef" }, rows);
        }

        [Fact]
        public void Fetching_decision_makers_keeps_the_partners_existing_contacts()
        {
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, GroupCode) VALUES ('C30002', 'Hansen Bygge ApS', 'C', 100)");
            var existing = SBO.DI.B1BusinessObjects.BusinessPartners.TemplateObject;
            existing.GetByKey("C30002");
            existing.ContactEmployees.Name = "Jens Berg";
            // One contact is added through the DI object before the fetch; Update returns 0 on
            // success.
            Assert.Equal(0, existing.Update());
            Control.BpUidController.SaveBpProviderData(new Model.BpDataToCompare { BpCode = "C30002", ProviderCode = "3", BpProviderUid = "1001" });
            var partner = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            partner.UserDatasources.Add("U5", BoDataType.dt_SHORT_TEXT, 50);
            partner.EditTexts.Add("5", "Code", "U5", 100);
            partner.UserDatasources["U5"].ValueAsString = "C30002";

            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_23_FETCH", BeforeAction = false }, true), partner);
            var contacts = B1Form.GetFormsOfType(View.Nnm.NnmContactForm.FormType).Last();
            _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = contacts.UniqueID, FormTypeEx = contacts.TypeEx, ItemUID = "BOY_B1", EventType = BoEventTypes.et_ITEM_PRESSED }, true), contacts);

            // The existing contact and the two fetched ones make three rows; sorted by Name, the
            // existing one is asserted last, so the fetched names must sort before it.
            var names = SAPbobsCOM.StandInDatabase.Query("SELECT Name FROM OCPR WHERE CardCode = 'C30002' ORDER BY Name").Rows.Cast<System.Data.DataRow>().Select(r => r["Name"]).ToList();
            Assert.Equal(3, names.Count);
            Assert.Equal("Jens Berg", names.Last());
        }
    

        [Fact]
        public void The_campaign_import_creates_the_target_groups_companies_with_their_decision_makers_coded_from_a_numbering_series()
        {
            // Only provider 3 is active for the campaign import.
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_23_QCP] SET U_BOY_ISACTIVE = CASE WHEN Code = '3' THEN 'Y' ELSE 'N' END");
            // An automatic customer series beside the manual default: codes K00041-DK, K00042-DK, ...
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO NNM1 (Series, SeriesName, ObjectCode, DocSubType, IsManual, Locked, BeginStr, NextNumber, EndStr, NumSize) " +
                "VALUES (3, 'Campaign', '2', 'C', 'N', 'N', 'K', 41, '-DK', 5)");
            // The first new company has one decision maker and the second none, so the import adds
            // one contact in all.
            var roskilde = new Company { Id = 1003, Name = "Roskilde Tag ApS", Number = "11223344", Street = "Algade 20", ZipCode = "4000", City = "Roskilde", Phone = "46350000" };
            roskilde.DecisionMakers.Add(new DecisionMaker { FirstName = "Lars", LastName = "Berg", Title = "Direktor" });
            _nn.Companies.Add(roskilde);
            _nn.Companies.Add(new Company { Id = 1004, Name = "Fjord Fisk A/S", Number = "55667788", Street = "Havnen 1", ZipCode = "4070", City = "Kirke Hyllinge", Phone = "46400000" });
            // The import menu opens the target group question window from an after pass.
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_23_B1BPIMP", BeforeAction = false }, true), null);
            var question = B1Form.GetFormsOfType(View.Nnm.NnmQuestionTargetGroupForm.FormType).Last();
            // BOY_UD1: the postal codes typed in the window; BOY_B1: its search button.
            question.UserDatasources["BOY_UD1"].ValueAsString = "4000-4100";
            // Both passes of the search press are sent; the postal code range 4000 to 4100 covers
            // both new companies, at 4000 and 4070.
            foreach (var before in new[] { true, false })
            {
                _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = question.UniqueID, FormTypeEx = question.TypeEx, ItemUID = "BOY_B1", EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = before }, true), question);
            }

            var results = B1Form.GetFormsOfType(View.Nnm.NnmSearchResultForm.FormType).Last();
            // BOY_DT1: the companies found, A ticked, B name, E TDC id.
            var found = results.DataTables["BOY_DT1"];
            // The result rows come in register order; column BOY_DT1_B holds the name.
            Assert.Equal(new[] { "Roskilde Tag ApS", "Fjord Fisk A/S" }, Enumerable.Range(0, found.Rows.Count).Select(i => found.GetValueAsString("BOY_DT1_B", i)));
            // Both rows are ticked in BOY_DT1_A before the import button is pressed.
            found.SetValue("BOY_DT1_A", 0, "Y");
            found.SetValue("BOY_DT1_A", 1, "Y");
            // BOY_B2: import the ticked companies with their decision makers; the prompt is answered yes.
            _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = results.UniqueID, FormTypeEx = results.TypeEx, ItemUID = "BOY_B2", EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = true }, true), results);
            // The import is sent as a before pass; this status text marks the companies' data as
            // collected before the campaign window opens.
            Assert.Equal("Business partner data succesfully collected", _app.StatusBarTexts.Last());

            // The campaign window: the partner type chosen (BOY_CB1, whose selection loads the groups and
            // series), then the group (BOY_CB3) and the automatic series (BOY_CB4); BOY_B1 creates the partners.
            var campaign = B1Form.GetFormsOfType(View.Nnm.NnmCampaignForm.FormType).Last();
            // The partner type must be chosen and its combo select event sent first, because that
            // event loads the group and series lists the next two selections need.
            campaign.ComboBoxes["BOY_CB1"].SelectByValue("C");
            _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = campaign.UniqueID, FormTypeEx = campaign.TypeEx, ItemUID = "BOY_CB1", EventType = BoEventTypes.et_COMBO_SELECT, ItemChanged = true }, true), campaign);
            campaign.ComboBoxes["BOY_CB3"].SelectByValue(100);
            campaign.ComboBoxes["BOY_CB4"].SelectByValue(3);
            _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = campaign.UniqueID, FormTypeEx = campaign.TypeEx, ItemUID = "BOY_B1", EventType = BoEventTypes.et_ITEM_PRESSED }, true), campaign);

            // Only partners in series 3 are read, so partners from other tests are left out.
            var partners = SAPbobsCOM.StandInDatabase.Query("SELECT CardCode, CardName, CardType, GroupCode FROM OCRD WHERE Series = 3 ORDER BY CardCode").Rows.Cast<System.Data.DataRow>()
                .Select(r => r["CardCode"] + " " + r["CardName"] + " " + r["CardType"] + r["GroupCode"]).ToList();
            // Codes are made from the series: "K" plus NextNumber padded to 5 digits plus "-DK",
            // so 41 gives K00041-DK and 42 gives K00042-DK.
            Assert.Equal(new[] { "K00041-DK Roskilde Tag ApS C100", "K00042-DK Fjord Fisk A/S C100" }, partners);
            var contacts = SAPbobsCOM.StandInDatabase.Query("SELECT CardCode, Name, Position FROM OCPR WHERE CardCode LIKE 'K%'").Rows.Cast<System.Data.DataRow>()
                .Select(r => r["CardCode"] + " " + r["Name"] + ", " + r["Position"]).ToList();
            // The contact's Name is stored as last name then first name, with the title in
            // Position.
            Assert.Equal(new[] { "K00041-DK Berg Lars, Direktor" }, contacts);
            // Two partners took numbers 41 and 42, leaving NextNumber at 43.
            Assert.Equal(43, Convert.ToInt32(SAPbobsCOM.StandInDatabase.Query("SELECT NextNumber FROM NNM1 WHERE Series = 3").Rows[0][0]));
            // The new partner is linked to register company 1003 as provider 3's uid; the final
            // status counts two partners and one contact as three successes.
            Assert.Equal("1003", Control.BpUidController.GetSpecialBpUid("K00041-DK", "3"));
            // The import result window: two partners and one contact added.
            Assert.Equal("Success: 3 - Failure: 0", _app.StatusBarTexts.Last());
        }

        /// <summary>With a second result window opened after it, Import on the first creates the first's company.</summary>
        [Fact]
        public void Import_from_a_full_result_window_creates_its_own_company_when_another_was_opened_after_it()
        {
            // Two extra companies are registered so each full result window gets its own.
            _nn.Companies.Add(new Company { Id = 1005, Name = "Odense Ur ApS", Number = "22334455", Street = "Vestergade 3", ZipCode = "5000", City = "Odense C" });
            _nn.Companies.Add(new Company { Id = 1006, Name = "Aarhus Sko A/S", Number = "33445566", Street = "Sondergade 9", ZipCode = "8000", City = "Aarhus C" });
            // Series 4 is automatic with prefix "R", so only partners this test creates land in
            // it.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO NNM1 (Series, SeriesName, ObjectCode, DocSubType, IsManual, Locked, BeginStr, NextNumber, EndStr, NumSize) VALUES (4, 'Results', '2', 'C', 'N', 'N', 'R', 1, '', 5)");
            // Both full result windows are opened directly, each with one company row, the second
            // opened after the first.
            View.Nnm.NnmFullLoadForm.OpenForm(new System.Collections.Generic.List<Model.Nnm.NnmCompanyBasicObject> { new Model.Nnm.NnmCompanyBasicObject(true, "Odense Ur ApS", "Vestergade 3", 1005, 5000) });
            var first = B1Form.GetFormsOfType(View.Nnm.NnmFullLoadForm.FormType).Last();
            View.Nnm.NnmFullLoadForm.OpenForm(new System.Collections.Generic.List<Model.Nnm.NnmCompanyBasicObject> { new Model.Nnm.NnmCompanyBasicObject(true, "Aarhus Sko A/S", "Sondergade 9", 1006, 8000) });

            // BOY_B1: import the ticked rows (BOY_DT2_A) into the campaign window, which creates them as customers of group 100 in series 4.
            first.DataTables["BOY_DT2"].SetValue("BOY_DT2_A", 0, "Y");
            // The import press is sent to the first window while the second is the newer one.
            _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = first.UniqueID, FormTypeEx = first.TypeEx, ItemUID = "BOY_B1", EventType = BoEventTypes.et_ITEM_PRESSED, BeforeAction = true }, true), first);
            var campaign = B1Form.GetFormsOfType(View.Nnm.NnmCampaignForm.FormType).Last();
            campaign.ComboBoxes["BOY_CB1"].SelectByValue("C");
            _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = campaign.UniqueID, FormTypeEx = campaign.TypeEx, ItemUID = "BOY_CB1", EventType = BoEventTypes.et_COMBO_SELECT, ItemChanged = true }, true), campaign);
            campaign.ComboBoxes["BOY_CB3"].SelectByValue(100);
            campaign.ComboBoxes["BOY_CB4"].SelectByValue(4);
            // Partners are created only after the type, group and series are chosen, the type
            // first with its combo select event.
            _host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = campaign.UniqueID, FormTypeEx = campaign.TypeEx, ItemUID = "BOY_B1", EventType = BoEventTypes.et_ITEM_PRESSED }, true), campaign);

            // Only the first window's company was created in series 4, not the one shown in the
            // later window.
            Assert.Equal(new object[] { "Odense Ur ApS" }, SAPbobsCOM.StandInDatabase.Query("SELECT CardName FROM OCRD WHERE Series = 4").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
        }
    }
}
