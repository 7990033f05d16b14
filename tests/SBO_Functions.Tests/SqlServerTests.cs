/*
 * Tests the database credentials form and the data layer against the SQL server that the shared
 * host starts. EnterCredentials opens the form and replays a press and two field entries. It puts
 * the form into update mode, presses the requested items in order, and fails if any new output
 * line starts with "[error]". The tests then check messages, the stored DatabaseInformation and
 * CanConnect. The last test writes a user-table row, shows the data layer using AdoNet only while
 * a USE_ADO.txt file exists in the add-on folder, and reads the row back.
 */
using System.IO;
using SAPbouiCOM;
using SBO.DataAccess;
using SBO.DI;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using Xunit;

namespace SBO.Tests
{
    /// <summary>The database credentials form and the ADO.NET data layer against the SQL Server stand-in the client reports.</summary>
    [Collection("host")]
    public class SqlServerTests
    {
        private readonly StartedHost _host;

        public SqlServerTests(StartedHost host)
        {
            _host = host;
            // Message box texts build up in the shared host, so clearing them makes each test's
            // Contains checks see only messages raised by that test.
            _host.App.MessageBoxTexts.Clear();
        }

        /// <summary>Opens the credentials form and types a user name and password, as a user does.</summary>
        private void EnterCredentials(string user, string password, params string[] then)
        {
            DatabaseInformationInternalForm.OpenForm();
            var form = "type:" + DatabaseInformationInternalForm.FormType + " ";
            // The current output count marks where this call's lines begin, so the error check
            // skips anything earlier tests wrote.
            var before = _host.App.Output.Count;
            // Each replay command addresses the form by type, then names the item UID: press
            // BOY_11, then type the user into BOY_3 and the password into BOY_4.
            Replay.Run(_host.App, new[] { "press " + form + "BOY_11", "set " + form + "BOY_3 " + user, "set " + form + "BOY_4 " + password });
            // The client puts a form whose values the user changed into update mode (the stand-in leaves that to the caller).
            _host.App.Forms.GetForm(DatabaseInformationInternalForm.FormType, 1).Mode = BoFormMode.fm_UPDATE_MODE;
            // Extra items are pressed one by one after the mode change, for example "BOY_7" then
            // "1" in the first test.
            foreach (var item in then) Replay.Run(_host.App, new[] { "press " + form + item });
            Assert.DoesNotContain(_host.App.Output.GetRange(before, _host.App.Output.Count - before), l => l.StartsWith("[error]"));
        }

        [Fact]
        public void CredentialsFormTestsAndStoresALoginTheServerAccepts()
        {
            EnterCredentials(StartedHost.SqlLogin, StartedHost.SqlPassword, "BOY_7", "1");

            Assert.Contains(SboTranslation.ConnectedSuccessfully, _host.App.MessageBoxTexts);
            Assert.Contains(SboTranslation.DatabaseInformationSaved, _host.App.StatusBarTexts);
            // The record read back must hold the same user name and the started server's data
            // source, and it must actually connect.
            var stored = DatabaseInformationController.GetDatabaseInformation();
            Assert.Equal(StartedHost.SqlLogin, stored.DatabaseUsername);
            Assert.Equal(_host.SqlServer.DataSource, stored.Server);
            Assert.True(DatabaseInformationController.CanConnect(stored).CanConnect);
        }

        [Fact]
        public void WrongPasswordIsRefusedByTheServer()
        {
            EnterCredentials(StartedHost.SqlLogin, "not-the-password", "BOY_7");

            // Formatting CouldNotConnect with an empty string gives its fixed prefix, and the rest
            // of the message must carry the server's own login failure text.
            Assert.Contains(_host.App.MessageBoxTexts, t => t.StartsWith(string.Format(SboTranslation.CouldNotConnect, string.Empty)) && t.Contains("Login failed for user 'sa'."));
            // CanConnect is also called directly, with a new DatabaseInformation holding the wrong
            // password and the add-on's current database name and type.
            Assert.False(DatabaseInformationController.CanConnect(new DatabaseInformation(StartedHost.SqlLogin, "not-the-password", false,
                _host.SqlServer.DataSource, Addon.CurrentDatabaseName, Addon.CurrentDatabaseType)).CanConnect);
        }

        [Fact]
        public void DataLayerReadsOverAdoNetWhatTheDiApiWroteOnceTheOptionFileIsThere()
        {
            // The login is stored without the BOY_7 step, because the ADO.NET provider needs
            // stored credentials to open its connection.
            EnterCredentials(StartedHost.SqlLogin, StartedHost.SqlPassword, "1");
            var partners = new B1UserTable("BOY_SBO_PARTNER");
            partners.Code = "ADO1";
            partners.Name = "Partner over ADO.NET";
            partners["U_BOY_EMAIL"].ValueAsString = "ado@example.com";
            // The row is written through the DI API user table object, so the ADO.NET read below
            // sees data written by the other provider.
            Assert.True(partners.Add());
            // Without the option file the data layer stays on the DI API's recordsets.
            DataLayerHelper.RefreshBestPossibleDataLayerInstance();
            Assert.Equal(DataLayerProviderType.B1Recordset, DataLayerHelper.GetBestPossibleDataLayerInstance().Provider.Type);

            // The host sets RequireFileForAdo, so the file's presence decides the provider; its
            // content is left empty.
            var optionFile = Path.Combine(Addon.AddonData.GetAddonFolder(), "USE_ADO.txt");
            File.WriteAllText(optionFile, string.Empty);
            try
            {
                // The layer is refreshed after each change to the file so that the provider
                // reflects whether the file exists.
                DataLayerHelper.RefreshBestPossibleDataLayerInstance();
                var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();

                Assert.Equal(DataLayerProviderType.AdoNet, dataLayer.Provider.Type);
                var command = new DataLayerCommand("SELECT U_BOY_EMAIL FROM [@BOY_SBO_PARTNER] WHERE Code = @code");
                command.AddParameter("@code", "ADO1");
                Assert.Equal("ado@example.com", dataLayer.GetValueAsString(command));
                Assert.Contains(dataLayer.ObjectGenerator<PartnerInformation>().GetRecords(), p => p.Code == "ADO1" && p.Name == "Partner over ADO.NET");
            }
            finally
            {
                // The cleanup runs even when an assertion fails. It deletes the file, refreshes
                // the layer back to recordsets and removes the row, so later tests on the shared
                // host start from the same state.
                File.Delete(optionFile);
                DataLayerHelper.RefreshBestPossibleDataLayerInstance();
                // The partner information form shows the table's first row.
                Assert.True(partners.GetByKey("ADO1") && partners.Remove());
            }
        }
    }
}
