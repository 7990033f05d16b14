/*
 * Stores a SQL login through the credentials form, then checks that the extended storage and
 * schedule controllers refuse work until the login and the company's registration are in place,
 * and that rows round-trip once they are. StoreCredentials is the first step of both tests. Each
 * readiness check answers according to the login last saved, as the first test shows with a wrong
 * and then a right password. The schedule test also writes to the Company table over its own
 * SqlConnection, so registration has to come before a readiness check can turn true.
 */
using System;
using System.Data.SqlClient;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.View;
using Shared.Control;
using Shared.Model;
using VELREVIK.Control;
using Xunit;

namespace Shared.Tests
{
    /// <summary>
    /// Schedules and extended storage in the VELREVIK database on the SQL Server stand-in the client reports, with the
    /// login the credentials form stores.
    /// </summary>
    [Collection("host")]
    public class SqlServerTests : HostTest
    {
        /// <summary>
        /// The "host" collection puts these tests in one xUnit collection, so they run one after
        /// another and not in parallel with other classes in it.
        /// </summary>
        public SqlServerTests(StartedHost host) : base(host)
        {
        }

        /// <summary>Types the login into the credentials form and saves it, as a user does.</summary>
        private void StoreCredentials(string password)
        {
            // The form is opened first so that the replayed actions below find a form of its type.
            DatabaseInformationInternalForm.OpenForm();
            // The prefix is built once and put in front of each item id, so every action targets
            // the credentials form by its type.
            var form = "type:" + DatabaseInformationInternalForm.FormType + " ";
            // Replay runs the three actions in array order: the press on BOY_11 comes before BOY_3
            // receives the login and BOY_4 receives the password.
            Replay.Run(App, new[] { "press " + form + "BOY_11", "set " + form + "BOY_3 " + StartedHost.SqlLogin, "set " + form + "BOY_4 " + password });
            // The client puts a form whose values the user changed into update mode (the stand-in leaves that to the caller).
            App.Forms.GetForm(DatabaseInformationInternalForm.FormType, 1).Mode = BoFormMode.fm_UPDATE_MODE;
            // Item "1" is pressed only after the mode change above, so the save runs against a
            // form in update mode.
            Replay.Run(App, new[] { "press " + form + "1" });
            // Reading the password back through the controller confirms that the save reached
            // storage, so the next readiness check sees this login and not the earlier one.
            Assert.Equal(password, DatabaseInformationController.GetDatabaseInformation().DatabasePassword);
        }

        [Fact]
        public void ExtendedStorageKeepsAValueUnderTheKeyItHandsOut()
        {
            // With a password the server refuses, the controller asks for the credentials again.
            StoreCredentials("not-the-password");
            // The output count is taken before the check so that the search below covers only
            // lines the check itself wrote.
            var before = App.Output.Count;
            Assert.False(ExtendedStorageController.IsReadyForConnection());
            Assert.Contains(LRF.Translation.YouHaveNotProvidedCredentialsForConnectingToTheSqlServerPleaseProvideCredentialsUsingSetDatabaseInformation, App.MessageBoxTexts);
            // GetRange(before, Count - before) takes just the new lines, and one of them must name
            // the credentials form's type, so the check reopened that form.
            Assert.Contains(App.Output.GetRange(before, App.Output.Count - before), l => l.Contains("(type " + DatabaseInformationInternalForm.FormType + ")"));

            // Storing the right password in the same form is what turns the check below to true.
            StoreCredentials(StartedHost.SqlPassword);
            Assert.True(ExtendedStorageController.IsReadyForConnection());
            // The rest of the test works only with the key that SaveExtendedStorageValue returns,
            // never with a fixed key.
            var key = ExtendedStorageController.SaveExtendedStorageValue("kept value");

            Assert.Equal("kept value", ExtendedStorageController.GetExtendedStorageByKey(key).Value);
            // The update names the row by the same key, and the read that follows must see the new
            // value under it.
            ExtendedStorageController.UpdateExtendedStorageValue(new ExtendedStorage(key, "changed value"));
            Assert.Equal("changed value", ExtendedStorageController.GetExtendedStorageByKey(key).Value);
            ExtendedStorageController.DeleteExtendedStorageValue(key);
            // After deletion, a lookup by the key returns null rather than an empty value.
            Assert.Null(ExtendedStorageController.GetExtendedStorageByKey(key));
        }

        [Fact]
        public void ScheduleIsStoredListedAndRemoved()
        {
            StoreCredentials(StartedHost.SqlPassword);
            // Schedule rows are looked up below by this company database name, and the
            // registration row must carry it.
            var company = SBO.DI.Connection.SboCompany.CompanyDB;
            // A separate connection with the same login to the data source the host's SQL server
            // reports, used only for the test's own INSERT and SELECT on Company.
            var connection = DatabaseController.ConnectToDatabase(new VELREVIK.Model.DatabaseInformation(StartedHost.SqlLogin, StartedHost.SqlPassword, Host.SqlServer.DataSource, false), false);
            // Until the server's service tool has registered the company, schedules are refused.
            Assert.False(ScheduleController.IsReadyForSchedules());
            Assert.Contains(LRF.Translation.YouHaveNotProvidedCredentialsForThisDatabaseOnTheServerPleaseRunTheElderixItServiceConfigurationToolOnTheServerAndProvideCredentials, App.MessageBoxTexts);
            // The database name goes in as the parameter @d, while user name and password are
            // literals.
            var register = new SqlCommand("INSERT INTO Company (Username, Password, DatabaseName) VALUES ('manager', 'x', @d)", connection);
            register.Parameters.AddWithValue("@d", company);
            DatabaseController.ExecuteSqlCommand(register);
            // Readiness turns true only once a Company row with the current database name exists.
            Assert.True(ScheduleController.IsReadyForSchedules());

            // The arguments are positional; the assertions below pin which of them land in Name,
            // RecuringType, StartDate, EndDate, Wednesday and Tuesday.
            ScheduleController.InsertSchedule(new ScheduleModel(null, "Nightly rates", "ExchangeRates", RecuringTypeEnum.Day, EndTypeEnum.Date,
                new DateTime(2024, 1, 1, 2, 30, 0), new DateTime(2030, 12, 31), 1, true, false, true, false, true, false, false, 0,
                ScheduleController.GetCompanyId(), "ok@example.com", "", "CFG-1", "ExchangeRates", false, 0));

            // GetSchedule takes a configuration id and a company database name, so one id can
            // resolve to a different row per company, which the end of the test relies on.
            var stored = ScheduleController.GetSchedule("CFG-1", company);
            Assert.Equal("Nightly rates", stored.Name);
            Assert.Equal(RecuringTypeEnum.Day, stored.RecuringType);
            // The start must keep its time of day through storage; a value stored as a date only
            // would come back as midnight and fail this check.
            Assert.Equal(new DateTime(2024, 1, 1, 2, 30, 0), stored.StartDate);
            Assert.Equal(new DateTime(2030, 12, 31), stored.EndDate);
            Assert.True(stored.Wednesday);
            Assert.False(stored.Tuesday);
            // The columns newer than the insert take their defaults.
            Assert.False(stored.KillIfNotFinished);
            Assert.Equal(0, stored.RetryCountBeforeKill);
            Assert.Contains(ScheduleController.GetSchedules(), s => s.ConfigurationId == "CFG-1");

            // Another company on the server has a schedule under the same configuration id.
            DatabaseController.ExecuteSqlCommand(new SqlCommand("INSERT INTO Company (Username, Password, DatabaseName) VALUES ('manager', 'x', 'OTHERDB')", connection));
            // Reads back the Id the OTHERDB row received, so the second schedule can be filed
            // under that company.
            var otherId = Convert.ToInt32(DatabaseController.ExecuteSqlScalar(new SqlCommand("SELECT Id FROM Company WHERE DatabaseName = 'OTHERDB'", connection)));
            // This uses the same configuration id CFG-1 with OTHERDB's company id, giving two rows
            // that differ only in company.
            ScheduleController.InsertSchedule(new ScheduleModel(null, "Other rates", "ExchangeRates", RecuringTypeEnum.Day, EndTypeEnum.Date,
                new DateTime(2024, 1, 1), new DateTime(2030, 12, 31), 1, true, false, false, false, false, false, false, 0,
                otherId, "", "", "CFG-1", "ExchangeRates", false, 0));

            // Remove receives only the configuration id; the three checks after it show that the
            // current company's row goes and OTHERDB's row stays.
            ScheduleController.Remove("CFG-1");
            // The filter also matches on CompanyId because OTHERDB's CFG-1 row can still appear in
            // the list.
            Assert.DoesNotContain(ScheduleController.GetSchedules(), s => s.ConfigurationId == "CFG-1" && s.CompanyId == ScheduleController.GetCompanyId());
            Assert.Null(ScheduleController.GetSchedule("CFG-1", company));
            // The ?. turns a missing row into null, so the check fails as a plain mismatch instead
            // of throwing.
            Assert.Equal("Other rates", ScheduleController.GetSchedule("CFG-1", "OTHERDB")?.Name);
        }
    }
}
