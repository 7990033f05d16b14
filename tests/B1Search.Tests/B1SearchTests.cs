using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Search.Control;
using B1Search.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Shared.Model;
using Xunit;

namespace B1Search.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the search module and the shared module,
    /// as the program joins them (tables, fields, UDO and the predefined searches are created).
    /// </summary>
    public class StartedHost
    {
        public StartedHost()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData) { ShouldShowSearchToolbarAtStartup = false };
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
            App = Application.Current;
        }

        public AddonData AddonData { get; }
        public Module Module { get; }
        public Application App { get; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    [Collection("host")]
    public class B1SearchTests
    {
        private readonly StartedHost _host;

        public B1SearchTests(StartedHost host)
        {
            _host = host;
        }

        private static SearchOptions Only(bool businessPartners, List<string> customSearches)
        {
            return new SearchOptions(false, false, false, false, false, false, false, false, false, false, false, false, false, false,
                businessPartners, false, false, new DateRange(), customSearches);
        }

        private static SearchCustomization Custom(string code, string sql)
        {
            return new SearchCustomization(code, "Partners by name", "", "My partners", SearchType.Custom, true, true,
                "{CardCode} - {CardName}", sql, "", "CardCode", "", UserSetting.All, "");
        }

        [Fact]
        public void Start_up_seeds_the_predefined_searches()
        {
            var codes = SAPbobsCOM.StandInDatabase.Query("SELECT Code FROM [@BOY_63_SCONFIG]").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToList();

            Assert.Contains(SearchCustomizationController.BusinessPartnersCode, codes);
            Assert.Contains(SearchCustomizationController.WebGoogle, codes);
        }

        [Fact]
        public void The_window_menu_opens_the_search_toolbar()
        {
            B1Form.GetFirstFormOfType("BOY_63_01")?.Close();

            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_63_01", BeforeAction = true }, true), null);

            Assert.NotNull(B1Form.GetFirstFormOfType("BOY_63_01"));
        }

        [Fact]
        public void A_business_partner_search_finds_partners_by_name()
        {
            new SearchController(Only(true, new List<string>()), "nothing").DoSearch();
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, frozenFor, validFor) VALUES ('C20000', 'Maxi Teq', 'C', 'N', 'N'), ('C30000', 'Norm Thompson', 'C', 'N', 'N')");

            var found = new SearchController(Only(true, new List<string>()), "Maxi").DoSearch().ToList();

            var line = Assert.Single(found);
            Assert.Equal("C20000", line.ObjectKey);
        }

        [Fact]
        public void A_custom_search_puts_the_search_term_into_its_sql_and_fills_the_result_string()
        {
            Assert.False(ImportExportController.ImportAll(new[] { Custom("SD-900", "SELECT 'C20000' AS CardCode, 'Maxi Teq' AS CardName WHERE 'Maxi Teq' LIKE '%{SearchTerm}%'") }));

            // The import gives the customization the next free code.
            var code = SAPbobsCOM.StandInDatabase.Query("SELECT Code FROM [@BOY_63_SCONFIG] WHERE Name = 'Partners by name'").Rows[0][0].ToString();
            var found = new SearchController(Only(false, new List<string> { code }), "Teq").DoSearch().ToList();
            var none = new SearchController(Only(false, new List<string> { code }), "Other").DoSearch().ToList();

            var line = Assert.Single(found);
            Assert.Equal("C20000 - Maxi Teq", line.ResultString);
            Assert.Equal("C20000", line.ObjectKey);
            Assert.Equal("My partners (1)", line.TypeString);
            Assert.Empty(none);
        }

        [Fact]
        public void Exported_customizations_are_read_back_from_the_folder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "b1s-" + Guid.NewGuid().ToString("N"));

            ImportExportController.ExportAll(folder, new[] { Custom("SD-901", "SELECT 1") });
            var read = ImportExportController.GetConfigurationsFromFolder(folder).Single();

            Assert.Equal("Partners by name", read.Name);
            Assert.Equal("SELECT 1", read.Sql);
            Assert.Equal("{CardCode} - {CardName}", read.ResultString);
            Directory.Delete(folder, true);
        }
    }
}
