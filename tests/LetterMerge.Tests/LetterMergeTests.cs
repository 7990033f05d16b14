using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LetterMerge.Control;
using LetterMerge.Model;
using SBO.QuariFen;
using SBO.UI.Events;
using Xunit;

namespace LetterMerge.Tests
{
    /// <summary>
    /// Starts the framework once with the module on the stand-in host (its tables and default
    /// merge table, as the program joins it) and adds two business partners.
    /// </summary>
    public sealed class StartedModule : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public StartedModule()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            SAPbouiCOM.Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Addon.Start(addonData, new AddonModules { new Module(addonData) });
            // The client tables the merge query reads, made up front: the stand-in adds a missing
            // column per failed attempt, and this query names more than it retries.
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE OCRD (CardCode, CardName, CardFName, CardType, GroupCode, Currency, LicTradNum, SlpCode, GroupNum, Phone1, Phone2, Fax, Cellular, E_Mail, IntrntSite, ShipType, Password, Indicator, ProjectCod, AddID, VatIdUnCmp, Balance, DNotesBal, OrdersBal, OprCount, Free_Text, CntctPrsn, BillToDef, ShipToDef)");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE OCPR (CntctCode, CardCode, Name, FirstName, MiddleName, LastName, Title, Position, Address, Tel1, Tel2, Cellolar, Fax, E_MailL, Pager, Notes1, Notes2, Password, Profession)");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE CRD1 (CardCode, AdresType, Address, Address2, Address3, Street, Block, City, ZipCode, County, State, Country, LicTradNum, StreetNo, Building)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, CntctPrsn) VALUES ('C001', 'Acme Ltd', 'C', 'Ann Smith')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, CntctPrsn) VALUES ('C002', 'Bolt Inc', 'C', '')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCPR (CntctCode, CardCode, Name, FirstName) VALUES (1, 'C001', 'Ann Smith', 'Ann')");
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>
    /// Merges letters through the module's controllers and forms; the word processor is the text
    /// stand-in (stubs/OfficeWord).
    /// </summary>
    [Collection("StandInHost")]
    public class LetterMergeTests : IClassFixture<StartedModule>
    {
        private readonly string _folder;

        public LetterMergeTests(StartedModule host)
        {
            _folder = host.Folder;
        }

        private string Template(string text)
        {
            var path = Path.Combine(_folder, Guid.NewGuid().ToString("N") + ".doc");
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void Mass_merge_writes_one_letter_per_business_partner_with_their_values()
        {
            var target = Path.Combine(_folder, "merged.doc");

            MergeController.MassBusinessPartnerLetterMerge(new List<string> { "C001", "C002" }, AttachmentType.MergedDocument,
                Template("Dear <<CPRS FIRSTNAME>> at <<CardName>> (<<CardCode>>)"), target);

            var letters = File.ReadAllText(target).Split('\f');
            Assert.Equal(2, letters.Length);
            Assert.Contains("Dear Ann at Acme Ltd (C001)", letters);
            Assert.Contains("Dear  at Bolt Inc (C002)", letters);
        }

        [Fact]
        public void Template_paths_are_checked_before_merging()
        {
            string source, target;

            var none = Path.Combine(_folder, "none.doc");
            var missing = Assert.Throws<Exception>(() => MergeController.GetFilePaths(AttachmentType.Template, LetterMergeSource.File, none, string.Empty, out source, out target));
            Assert.StartsWith(none + " ", missing.Message);
            var text = Path.Combine(_folder, "letter.txt");
            File.WriteAllText(text, "x");
            var extension = Assert.Throws<Exception>(() => MergeController.GetFilePaths(AttachmentType.Template, LetterMergeSource.File, text, string.Empty, out source, out target));
            Assert.StartsWith(text + " ", extension.Message);
            Assert.NotEqual(missing.Message.Substring(none.Length), extension.Message.Substring(text.Length));
        }

        [Fact]
        public void Configuration_menu_opens_the_template_list_and_stores_new_templates()
        {
            var form = new View.ConfigurationForm(Addon.AddonData);
            form.EventMenu(new B1MenuEvent(new SAPbouiCOM.MenuEvent { MenuUID = View.ConfigurationForm.MenuUid, BeforeAction = false }, true), null);
            Assert.Contains(SAPbouiCOM.Application.Current.Output, x => x.Contains("(type " + View.ConfigurationForm.FormType + ")"));

            ConfigurationFileController.UpdateConfiguration(new[] { new ConfigurationFile(string.Empty, true, "Welcome", Template("Hello")) }, new string[0]);

            var stored = Assert.Single(ConfigurationFileController.GetConfigurations());
            Assert.Equal("Welcome", stored.Description);
            Assert.True(stored.Default);
        }
    }
}
