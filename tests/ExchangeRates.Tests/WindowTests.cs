using System;
using System.Collections.Generic;
using System.Data;
using DataTable = System.Data.DataTable;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen.View;
using SBO.UI;
using SBO.UI.Events;
using Shared.Control;
using Shared.Model;
using VELREVIK.Control;
using Xunit;

namespace ExchangeRates.Tests
{
    /// <summary>
    /// The configuration window, the currency converter, the schedule runner's call and the upgrade step, driven
    /// through the module's own handlers as the client raises the events.
    /// </summary>
    public partial class ModuleTests
    {
        private static Application App => Application.Current;

        private static DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        private static string Config(string field)
        {
            // Reads Rows[0], so this throws if no "Setup" row exists.
            return Convert.ToString(Query("SELECT " + field + " FROM [@BOY_EXCHANGE_CONFIG] WHERE Code = 'Setup'").Rows[0][0]);
        }

        private bool Raise(B1Form form, string itemUid, BoEventTypes type, bool before, bool changed = false)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, FormMode = (int)form.Mode,
                EventType = type, BeforeAction = before, ItemChanged = changed }, true);
            _host.Module.EventItem(pVal, form);
            // BubbleEvent after the handler; false means the module refused the action.
            return pVal.BubbleEvent;
        }

        /// <summary>Presses an item the window has, as the client does: before, then after.</summary>
        private void Press(B1Form form, string itemUid)
        {
            App.Forms.Item(form.UniqueID).Items.Item(itemUid);
            // The after pass runs only if the before pass left BubbleEvent true, so a refused
            // press never reaches its after handling.
            if (Raise(form, itemUid, BoEventTypes.et_ITEM_PRESSED, true)) Raise(form, itemUid, BoEventTypes.et_ITEM_PRESSED, false);
        }

        private B1Form OpenConfiguration()
        {
            // The menu uid is the configuration form type, with BeforeAction true; the window is
            // then picked as the last of that type listed.
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = View.ConfigurationForm.FormType, BeforeAction = true }, true), null);
            return B1Form.GetFormsOfType(View.ConfigurationForm.FormType).Last();
        }

        /// <summary>The user changed values: the client puts the window into update mode and the user presses Update.</summary>
        private void Update(B1Form form)
        {
            App.Forms.Item(form.UniqueID).Mode = BoFormMode.fm_UPDATE_MODE;
            Press(form, "1");
        }

        [Fact]
        public void The_configuration_window_saves_its_values_and_the_server_schedule_once_an_error_mail_is_given()
        {
            var form = OpenConfiguration();
            var config = form.DBDatasources["@BOY_EXCHANGE_CONFIG"];
            // BOY_24 "Y" switches the schedule on. Hours 2 and minutes 30 give the start checked
            // below as "023000". BOY_32 gets a mail address, but BOY_33, the one the save needs,
            // stays empty for now.
            config.SetValue("U_BOY_RND", "3");
            form.UserDatasources["BOY_24"].ValueAsString = "Y";
            form.UserDatasources["BOY_36"].ValueAsInteger = 2;
            form.UserDatasources["BOY_34"].ValueAsInteger = 30;
            form.UserDatasources["BOY_32"].ValueAsString = "done@example.com";

            Update(form);

            // Without BOY_33 the save is refused with this status text, and rounding 3 is not
            // stored.
            Assert.Contains("Please provide an error email", App.StatusBarTexts);
            Assert.NotEqual("3", Config("U_BOY_RND"));

            form.UserDatasources["BOY_33"].ValueAsString = "failed@example.com";
            Update(form);

            Assert.Equal("3", Config("U_BOY_RND"));
            var configId = Config("U_BOY_CONFID");
            // configId links the saved configuration to its schedule row; Single fails if the save
            // made no row or more than one.
            var schedule = Query("SELECT U_BOY_COMPONENT, U_BOY_START, U_BOY_E_EMAIL FROM [@BOY_SBO_SCHEDULE] WHERE U_BOY_CONF_ID = '" + configId + "'").Rows.Cast<DataRow>().Single();
            Assert.Equal("Exchange rates", schedule["U_BOY_COMPONENT"]);
            // The start is stored as text ending in HHmmss: 2 hours 30 minutes give "023000".
            Assert.EndsWith("023000", Convert.ToString(schedule["U_BOY_START"]));
            Assert.Equal("failed@example.com", schedule["U_BOY_E_EMAIL"]);

            // Switched off, the schedule goes and the configuration forgets its id.
            form.UserDatasources["BOY_24"].ValueAsString = "N";
            Update(form);

            // The row is looked up by the old id, which the configuration no longer holds.
            Assert.Empty(Query("SELECT Code FROM [@BOY_SBO_SCHEDULE] WHERE U_BOY_CONF_ID = '" + configId + "'").Rows);
            Assert.Equal(string.Empty, Config("U_BOY_CONFID"));
        }

        [Fact]
        public void The_converter_converts_an_amount_between_the_chosen_currencies_switches_them_and_warns_of_a_missing_rate()
        {
            // BeforeAction false: the converter opens on the after pass, unlike the configuration
            // menu.
            _host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_EXCHANGE_CONVERT", BeforeAction = false }, true), null);
            var form = B1Form.GetFormsOfType(View.CurrencyConverterForm.FormType).Last();
            var window = App.Forms.Item(form.UniqueID);
            // The rate is read here instead of assumed, since other tests rewrite ORTT for USD.
            var usdRate = Convert.ToDouble(Query("SELECT Rate FROM ORTT WHERE Currency = 'USD'").Rows[0][0]);

            ((ComboBox)window.Items.Item("BOY_CB2").Specific).Select("USD", BoSearchKey.psk_ByValue);
            // ItemChanged true, as the client sets it after a user choice.
            Raise(form, "BOY_CB2", BoEventTypes.et_COMBO_SELECT, false, true);
            ((EditText)window.Items.Item("BOY_E1").Specific).Value = "100";
            // The amount is applied on the before pass of validate.
            Raise(form, "BOY_E1", BoEventTypes.et_VALIDATE, true, true);

            // EUR to USD is 100 divided by the stored rate, e.g. 100 / 0.8 = 125, compared to 4
            // places.
            Assert.Equal(100 / usdRate, form.UserDatasources["BOY_U4"].ValueAsDouble, 4);

            // BOY_B2 swaps the currencies, as BOY_U1 and BOY_U2 show.
            Press(form, "BOY_B2");

            Assert.Equal("USD", form.UserDatasources["BOY_U1"].ValueAsString);
            Assert.Equal("EUR", form.UserDatasources["BOY_U2"].ValueAsString);
            // Now USD to EUR is 100 times the rate, e.g. 100 * 0.8 = 80.
            Assert.Equal(100 * usdRate, form.UserDatasources["BOY_U4"].ValueAsDouble, 4);

            // The currency without a rate today: no conversion, a warning under it.
            ((ComboBox)window.Items.Item("BOY_CB2").Specific).Select("CAN", BoSearchKey.psk_ByValue);
            Raise(form, "BOY_CB2", BoEventTypes.et_COMBO_SELECT, false, true);

            // CAN has no ORTT row, so the label reads "No rate set" and BOY_U3 stays 0.
            Assert.Equal("No rate set", form.StaticTexts["BOY_S2"].Caption);
            Assert.Equal(0, form.UserDatasources["BOY_U3"].ValueAsDouble);
        }

        [Fact]
        public void The_schedule_runner_overwrites_todays_rates_when_set_to_but_mails_a_deviating_currency_instead()
        {
            var form = OpenConfiguration();
            // With ECB, 4 decimals and 5 in U_BOY_DWP, moving the feed from 1.25 to 2.0 (0.8 to
            // 0.5) is mailed. Moving it to 1.26 (0.8 to about 0.7937) is written.
            form.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_SRC", ((int)Elderix.ExchangeRates.ExchangeRatesProvider.ECB).ToString());
            form.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_RND", "4");
            form.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_DWP", "5");
            form.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_SUA", "Y");
            Update(form);
            var mails = new List<string>();
            var before = Convert.ToDouble(Query("SELECT Rate FROM ORTT WHERE Currency = 'USD'").Rows[0][0]);
            try
            {
                // The lock keeps this write from overlapping the feed server's own use of the
                // dictionary.
                lock (_host.Feeds.UnitsPerEur) _host.Feeds.UnitsPerEur["USD"] = 2.0;
                // mails.Add receives each currency the runner reports as deviating.
                ServerComponent.CurrencyRatesController.SetCurrencyRates(null, mails.Add);

                Assert.Equal(new[] { "USD" }, mails);
                // The reported currency keeps its earlier rate.
                Assert.Equal(before, Convert.ToDouble(Query("SELECT Rate FROM ORTT WHERE Currency = 'USD'").Rows[0][0]));

                mails.Clear();
                lock (_host.Feeds.UnitsPerEur) _host.Feeds.UnitsPerEur["USD"] = 1.26;
                ServerComponent.CurrencyRatesController.SetCurrencyRates(null, mails.Add);

                Assert.Empty(mails);
                // 1 / 1.26 rounded to 4 places, matching U_BOY_RND 4.
                Assert.Equal(Math.Round(1 / _host.Feeds.UnitsPerEur["USD"], 4), Convert.ToDouble(Query("SELECT Rate FROM ORTT WHERE Currency = 'USD'").Rows[0][0]), 4);
            }
            finally
            {
                // Restores 1.25 so other tests on the shared fixture see the feed as set up.
                lock (_host.Feeds.UnitsPerEur) _host.Feeds.UnitsPerEur["USD"] = 1.25;
            }
        }

        [Fact]
        public void A_currency_without_iso_code_gets_its_code_in_the_add_on_field_at_start()
        {
            // Convert.ToString turns a database null into an empty string.
            var codes = Query("SELECT CurrCode, U_BOY_EXCODE FROM OCRN").Rows.Cast<DataRow>().ToDictionary(r => (string)r[0], r => Convert.ToString(r[1]));

            // CAN has no ISO code in OCRN and gets CAD; USD has one, so its field stays empty.
            Assert.Equal("CAD", codes["CAN"]);
            Assert.Equal(string.Empty, codes["USD"]);
        }

        [Fact]
        public void The_upgrade_moves_the_external_schedule_into_the_company_once_the_sql_server_can_be_reached()
        {
            // The configuration takes the old external schedule's id, so the upgrade has one to
            // look for.
            var config = Control.ConfigController.GetConfiguration();
            config.ConfigurationId = "EXR-OLD-SCHEDULE";
            Control.ConfigController.UpdateConfiguration(config);
            // The same version pair is used for both upgrade passes.
            var previous = new Version(2015, 0, 2, 0);
            var running = new Version(2015, 0, 3, 0);
            var changes = false;

            // No SQL Server login is stored yet, so the move fails and a message box reports it.
            _host.Module.EventUpgrade(previous, running, ref changes);

            Assert.Contains(App.MessageBoxTexts, m => m.StartsWith("Could not migrate Exchange rate Schedule"));

            StoreCredentials();
            var company = SBO.DI.Connection.SboCompany.CompanyDB;
            var connection = DatabaseController.ConnectToDatabase(new VELREVIK.Model.DatabaseInformation(StartedModule.SqlLogin, StartedModule.SqlPassword, _host.SqlServer.DataSource, false), false);
            var register = new System.Data.SqlClient.SqlCommand("INSERT INTO Company (Username, Password, DatabaseName) VALUES ('manager', 'x', @d)", connection);
            // The company database name goes in as a parameter instead of being pasted into the
            // SQL text.
            register.Parameters.AddWithValue("@d", company);
            DatabaseController.ExecuteSqlCommand(register);
            ScheduleController.InsertSchedule(new ScheduleModel(null, "Old rates schedule", "Exchange rates", RecuringTypeEnum.Daily, EndTypeEnum.Never,
                new DateTime(2014, 5, 1, 6, 15, 0), DateTime.MaxValue, 0, false, false, false, false, false, false, false, 1,
                ScheduleController.GetCompanyId(), "", "old@example.com", "EXR-OLD-SCHEDULE", "\\Components\\Exchange rates\\ExchangeRateComponent.exe", false, 0));

            _host.Module.EventUpgrade(previous, running, ref changes);

            var row = Query("SELECT U_BOY_NAME, U_BOY_START, U_BOY_E_EMAIL FROM [@BOY_SBO_SCHEDULE] WHERE U_BOY_CONF_ID = 'EXR-OLD-SCHEDULE'").Rows.Cast<DataRow>().Single();
            Assert.Equal("Old rates schedule", row["U_BOY_NAME"]);
            // The start comes over as yyyyMMddHHmmss text of the old schedule's start.
            Assert.Equal("20140501061500", row["U_BOY_START"]);
            Assert.Equal("old@example.com", row["U_BOY_E_EMAIL"]);
        }

        /// <summary>Types the SQL Server login into the credentials form and saves it, as a user does.</summary>
        private static void StoreCredentials()
        {
            DatabaseInformationInternalForm.OpenForm();
            // Replay addresses a window as "type:<form type>" followed by the item uid and, for
            // set, the value.
            var form = "type:" + DatabaseInformationInternalForm.FormType + " ";
            Replay.Run(App, new[] { "press " + form + "BOY_11", "set " + form + "BOY_3 " + StartedModule.SqlLogin, "set " + form + "BOY_4 " + StartedModule.SqlPassword });
            // Update mode is set on the first window of that type before "1" is pressed, so the
            // press saves.
            App.Forms.GetForm(DatabaseInformationInternalForm.FormType, 1).Mode = BoFormMode.fm_UPDATE_MODE;
            Replay.Run(App, new[] { "press " + form + "1" });
        }
    }
}
