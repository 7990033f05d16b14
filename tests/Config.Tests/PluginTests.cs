using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Config.Controller.Plugin;
using Config.Model;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using SBO.UI;
using Xunit;

namespace Config.Tests
{
    /// <summary>
    /// The plug-in system: the administration window keeps plug-in files in the VELREVIK database on the SQL Server
    /// the client reports (the stand-in), with the login the credentials form stores; at start Config extracts the
    /// active plug-ins to the user's folder, loads them and passes them its events.
    /// </summary>
    [Collection("host")]
    public class PluginTests : HostTest
    {
        private const string AdministrationForm = "BOY_B1UP_PLUGIN";
        private const string ManagePlugins = "BOY_109";

        public PluginTests(StartedHost host) : base(host)
        {
        }

        /// <summary>Types the login into the credentials form and saves it, as a user does.</summary>
        private void StoreCredentials()
        {
            DatabaseInformationInternalForm.OpenForm();
            var credentials = LastForm(DatabaseInformationInternalForm.FormType);
            var form = credentials.UniqueID + " ";
            Replay.Run(App, new[] { "press " + form + "BOY_11", "set " + form + "BOY_3 " + StartedHost.SqlLogin, "set " + form + "BOY_4 " + StartedHost.SqlPassword });
            // The client puts a form whose values the user changed into update mode (the stand-in leaves that to the caller).
            credentials.Mode = BoFormMode.fm_UPDATE_MODE;
            Replay.Run(App, new[] { "press " + form + "1" });
        }

        /// <summary>
        /// A partner's plug-in file as 012 reads it: a zip of the plug-in's folder, its Reg.xml (Config.Model.PluginRegistrationXml)
        /// beside the libraries named in PluginDlls, for the bitness of the process that loads it.
        /// </summary>
        private static string Package(string identifier, string name, string version, string dlls, params string[] files)
        {
            var folder = NewFolder();
            foreach (var file in files) File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
            File.WriteAllText(Path.Combine(folder, "Reg.xml"),
                "<Plugin><PluginIdentifier>" + identifier + "</PluginIdentifier><PluginName>" + name + "</PluginName>" +
                "<PluginDescription>Planning</PluginDescription><PluginMoreInformation>http://partner.example/" + identifier + "</PluginMoreInformation>" +
                "<PluginVersion>" + version + "</PluginVersion><PluginDlls>" + dlls + "</PluginDlls><PartnerName>Partner Ltd</PartnerName>" +
                "<PartnerEmail>support@partner.example</PartnerEmail><ParentMinVersion>1.0.0.0</ParentMinVersion><IsElderixPlugin>false</IsElderixPlugin>" +
                "<PluginRequireLicense>false</PluginRequireLicense><Is64BitPlugin>" + (Environment.Is64BitProcess ? "true" : "false") + "</Is64BitPlugin></Plugin>");
            var package = Path.Combine(NewFolder(), identifier + ".bpf");
            Elderix.Zip.Control.ZipController.ZipFolder(folder, package);
            return package;
        }

        /// <summary>010 GaldeMex from its build folder, with its library 044 (the loader loads every library listed before it looks for the plug-in).</summary>
        private static string GaldeMexPackage(string version)
        {
            var root = Path.GetDirectoryName(typeof(StartedHost).Assembly.Location);
            var build = Path.GetFullPath(Path.Combine(root, "..", "..", "..", "..", "010_GaldeMex", "bin", "Debug"));
            return Package("GALDEMEX", "GaldeMex", version, "GaldeMex.dll;CalsaZo.dll", Path.Combine(build, "GaldeMex.dll"), Path.Combine(build, "CalsaZo.dll"));
        }

        /// <summary>Opens the plug-in administration from the configuration form's Manage plug-ins button.</summary>
        private B1Form OpenAdministration()
        {
            Press(OpenConfigurationForm(), ManagePlugins);
            return LastForm(AdministrationForm);
        }

        /// <summary>Presses Register plug-in and answers the file dialog with the package.</summary>
        private void Register(B1Form administration, string package)
        {
            AnswerFileDialog(package);
            Press(administration, "BOY_04");
        }

        private static List<string> Listed(B1Form administration)
        {
            var table = administration.DataTables["BOY_01"];
            return table.Rows.Select(r => r.GetValueAsString("BOY_01c") + " " + r.GetValueAsString("BOY_01f") + " " + r.GetValueAsString("BOY_01e") + " " + r.GetValueAsBoolean("BOY_01b")).ToList();
        }

        /// <summary>Ticks the plug-in's row active and presses OK.</summary>
        private void Activate(B1Form administration, string name)
        {
            var table = administration.DataTables["BOY_01"];
            var row = table.Rows.First(r => r.GetValueAsString("BOY_01c") == name);
            table.SetValue("BOY_01b", row.RowIndex, true);
            administration.Mode = BoFormMode.fm_UPDATE_MODE;
            Press(administration, "1");
        }

        /// <summary>The add-on's next start: a new process, in which no plug-in has been loaded yet, runs Config's setup.</summary>
        private void Restart()
        {
            typeof(Module).GetField("_isPluginsStarted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            Host.Module.SetupData();
        }

        /// <summary>Removes the plug-ins from the store and the company and starts again without them.</summary>
        private void RemoveAll()
        {
            foreach (var plugin in VelreVikDatabaseController.GetAllPlugins()) VelreVikDatabaseController.RemovePlugin(plugin.Identifier);
            CompanyController.UpdatePlugins(new List<CompanyPlugin>());
            Restart();
        }

        [Fact]
        public void PluginsAskForDatabaseCredentialsWithoutASqlServerLogin()
        {
            Query("UPDATE [@BOY_SBO_DBINFO] SET U_BOY_DB_USER = '', U_BOY_DB_PASS = '' WHERE Code = 'Setup'");
            DatabaseInformationController.Refresh();
            App.Output.Clear();
            Press(OpenConfigurationForm(), ManagePlugins);
            Assert.Contains(App.Output, l => l.Contains("(type " + DatabaseInformationInternalForm.FormType + ")"));
            Assert.DoesNotContain(App.Output, l => l.Contains("(type " + AdministrationForm + ")"));

            App.Output.Clear();
            Query("INSERT INTO [@BOY_PLUGINS] (Code, Name, U_BOY_PID) VALUES ('P1', 'GaldeMex', 'GALDEMEX')");
            CompanyController.ResetCache();
            try
            {
                Host.Module.SetupData();
            }
            finally
            {
                Query("DELETE FROM [@BOY_PLUGINS]");
                CompanyController.ResetCache();
            }

            Assert.Contains(App.Output, l => l.Contains("(type " + DatabaseInformationInternalForm.FormType + ")"));
            Assert.Contains(Text("PleaseRestartForThePluginSystemToBeActivated"), App.StatusBarTexts);
        }

        [Fact]
        public void RegisteredPluginIsListedActivatedAndRemoved()
        {
            StoreCredentials();
            var administration = OpenAdministration();
            try
            {
                Register(administration, GaldeMexPackage("1.0.0.0"));

                Assert.Contains(Text("PluginAddedToDatabase"), App.StatusBarTexts);
                Assert.Equal(new[] { "GaldeMex 1.0.0.0 Partner Ltd False" }, Listed(administration));
                // The same version again is refused; a newer one replaces it.
                Register(administration, GaldeMexPackage("1.0.0.0"));
                Assert.Contains(Text("PluginIsSameVersionAsTheExistingOneCurrentlyInTheDatabasePluginNotRegistrated"), App.StatusBarTexts);
                Register(administration, GaldeMexPackage("1.1.0.0"));
                Assert.Equal(new[] { "GaldeMex 1.1.0.0 Partner Ltd False" }, Listed(administration));

                Activate(administration, "GaldeMex");
                Assert.Equal("GALDEMEX", Query("SELECT U_BOY_PID FROM [@BOY_PLUGINS]").Rows.Cast<System.Data.DataRow>().Single()[0]);
                Assert.Equal(new[] { "GaldeMex 1.1.0.0 Partner Ltd True" }, Listed(administration));

                administration.Grids["BOY_02"].Rows.SelectedRows.Add(0);
                Press(administration, "BOY_05");
                Assert.Contains(Text("PluginRemovedFromDatabase"), App.StatusBarTexts);
                Assert.Empty(Listed(administration));
                Assert.Equal(0, Query("SELECT * FROM [@BOY_PLUGINS]").Rows.Count);
            }
            finally
            {
                RemoveAll();
            }
        }

        [Fact]
        public void ActivatedGaldeMexIsLoadedAtStartAndGetsConfigsMenuEvents()
        {
            StoreCredentials();
            var administration = OpenAdministration();
            try
            {
                Register(administration, GaldeMexPackage("1.0.0.0"));
                Activate(administration, "GaldeMex");
                // GaldeMex's tables and fields as an earlier start left them (its setup waits a second after each field it adds).
                GaldeMex.Tests.PlanningMetadata.Create(SBO.DI.Connection.SboCompany);

                Restart();

                Assert.True(File.Exists(Path.Combine(Host.AddonData.GetUserFolder(), "Plugins", "GALDEMEX", "GaldeMex.dll")));
                Assert.True(App.Menus.Exists("CALRALOR_AMMP_GENERATE"));
                Assert.Equal(26, Convert.ToInt32(Query("SELECT COUNT(*) FROM sys.objects WHERE type = 'P'").Rows[0][0]));

                Menu("CALRALOR_AMMP_GENERATE");
                // GaldeMex's planning window, with the default parameters its setup stored.
                Assert.Equal("7", LastForm("CALRALOR_MPlan_Gen").UserDatasources["U_PODSup"].ValueAsString);
            }
            finally
            {
                RemoveAll();
            }
        }

        [Fact]
        public void FailingPluginShowsTheErrorFormThatLeadsToTheAdministration()
        {
            // A partner's plug-in whose menu handling fails.
            var bin = Path.GetDirectoryName(typeof(StartedHost).Assembly.Location);
            var library = Path.Combine(NewFolder(), "Faulty.dll");
            var compiled = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters(new[] { "Elderix.Plugin.dll", "Interop.SAPbouiCOM.dll", "Interop.SAPbobsCOM.dll" }.Select(f => Path.Combine(bin, f)).ToArray(), library),
                "public class Faulty : Elderix.Plugin.PluginAdapter {" +
                " public override Elderix.Plugin.AddonEventFilter SetupEventFilter() { return EventFilter; }" +
                " public override void MenuEvent(ref SAPbouiCOM.MenuEvent pVal, out bool bubbleEvent) { throw new System.InvalidOperationException(\"No planning today\"); } }");
            Assert.Empty(compiled.Errors);
            StoreCredentials();
            var administration = OpenAdministration();
            try
            {
                Register(administration, Package("FAULTY", "Faulty", "1.0.0.0", "Faulty.dll", library));
                Activate(administration, "Faulty");

                Restart();

                Menu("43543");

                var error = LastForm("BOY_B1UP_PERROR");
                Assert.Equal(Text("ErrorWorkingWithPlugin") + "Faulty", error.Title);
                Assert.Equal(Text("PluginProvider") + "Partner Ltd", error.StaticTexts["BOY_02"].Caption);
                Assert.Contains("No planning today", error.UserDatasources["BOY_06"].ValueAsString);
                Assert.Equal("support@partner.example", error.UserDatasources["BOY_13"].ValueAsString);

                Press(error, "BOY_10");
                Assert.Equal(new[] { "Faulty 1.0.0.0 Partner Ltd True" }, Listed(LastForm(AdministrationForm)));
            }
            finally
            {
                RemoveAll();
            }
        }
    }
}
