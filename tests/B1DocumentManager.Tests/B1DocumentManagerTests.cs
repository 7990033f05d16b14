using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.Control.Caches;
using B1DocumentManager.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using Xunit;

namespace B1DocumentManager.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the document manager and the shared
    /// module, as the program joins them (the module's tables and fields are created).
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
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
        }

        public AddonData AddonData { get; }
        public Module Module { get; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    [Collection("host")]
    public class B1DocumentManagerTests
    {
        public B1DocumentManagerTests(StartedHost host)
        {
        }

        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "b1dm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static string Attach(string root, string key, Dictionary<string, string> keywords)
        {
            var source = Path.Combine(NewFolder(), "scan_1.pdf");
            File.WriteAllText(source, "pdf");
            return FileHandler.SaveFile(new SaveFileParams(source, root, "\\Invoices", key, "Maxi Teq", keywords, FileOperationType.Copy));
        }

        private static List<SearchResult> SearchFiles(string term, string partner, KeywordCollection keywords)
        {
            var options = new SearchOptions(RootType.BusinessPartner, term, DateTime.MinValue, DateTime.MinValue, partner, keywords, "", new KeywordCollection(), true,
                new List<string>(), false, "", "", false, false);
            return new SearchController(options).Search();
        }

        [Fact]
        public void Attaching_copies_the_file_into_the_partner_folder_with_its_keywords_under_a_free_name()
        {
            var root = NewFolder();

            var first = Attach(root, "C20000", new Dictionary<string, string> { { "Prj", "P_1" } });
            var second = Attach(root, "C20000", new Dictionary<string, string> { { "Prj", "P_1" } });

            Assert.Equal("scan-1_Prj_P-1.pdf", Path.GetFileName(first));
            Assert.Equal("scan-1_Prj_P-1-1.pdf", Path.GetFileName(second));
            Assert.True(File.Exists(first));
            Assert.Contains("C20000 - Maxi Teq", Path.GetDirectoryName(first));
        }

        [Fact]
        public void A_file_search_finds_the_partner_files_matching_term_and_keywords()
        {
            var root = NewFolder();
            Assert.True(FolderConfigurationController.UpdateConfiguration(new FolderConfig(root, root, true, true)).Success);
            Attach(root, "C20000", new Dictionary<string, string> { { "Prj", "P1" } });
            Attach(root, "C30000", new Dictionary<string, string> { { "Prj", "P2" } });

            var found = SearchFiles("scan", "C20000", new KeywordCollection());
            var byKeyword = SearchFiles("", "", new KeywordCollection { { "Prj", "P2" } });

            Assert.Contains("C20000", Assert.Single(found).FilePath);
            Assert.Contains("C30000", Assert.Single(byKeyword).FilePath);
            Assert.Empty(SearchFiles("invoice-x", "C20000", new KeywordCollection()));
        }

        [Fact]
        public void A_folder_configuration_with_a_missing_active_root_is_refused()
        {
            var result = FolderConfigurationController.UpdateConfiguration(new FolderConfig(Path.Combine(NewFolder(), "missing"), "", true, false));

            Assert.False(result.Success);
        }
    }
}
