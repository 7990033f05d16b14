/*
 * Holds two more ModuleTests on the shared fixture. The first shows that choosing an Oanda source
 * in the configuration window opens a credentials dialog. The subscriber typed there is saved with
 * the configuration and used to fetch spread-adjusted rates. The second shows that the converter
 * menu's image file exists on disk.
 */
using System;
using System.IO;
using System.Linq;
using Elderix.ExchangeRates;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace ExchangeRates.Tests
{
    public partial class ModuleTests
    {
        [Fact]
        public void Choosing_an_oanda_source_asks_for_the_subscriber_whose_rates_are_then_set()
        {
            var form = OpenConfiguration();
            var source = (ComboBox)Application.Current.Forms.Item(form.UniqueID).Items.Item("BOY_9").Specific;

            foreach (var provider in new[] { ExchangeRatesProvider.HmRevenueAndCustoms, ExchangeRatesProvider.OandaBid })
            {
                // Selects by value, using the provider's integer as text; the module reacts to the
                // after pass of the combo select.
                source.Select(((int)provider).ToString(), BoSearchKey.psk_ByValue);
                Raise(form, "BOY_9", BoEventTypes.et_COMBO_SELECT, false);
                // HMRC must not open the dialog and Oanda bid must, so both cases are checked in
                // turn.
                Assert.Equal(provider == ExchangeRatesProvider.OandaBid, B1Form.GetFormsOfType(View.CredentialsDialog.FormType).Any());
            }

            var dialog = B1Form.GetFormsOfType(View.CredentialsDialog.FormType).Last();
            ((EditText)Application.Current.Forms.Item(dialog.UniqueID).Items.Item("BOY_E1").Specific).Value = "rates-subscriber";
            // Update mode is set on the client window before pressing "1", as the client does
            // after a change.
            Application.Current.Forms.Item(dialog.UniqueID).Mode = BoFormMode.fm_UPDATE_MODE;
            Press(dialog, "1");

            Assert.Contains(dialog.UniqueID, Application.Current.ClosedForms);
            // Confirming the dialog leaves the configuration window in update mode, so pressing
            // its "1" stores the source and subscriber.
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, form.Mode);
            // Rounds to 4 decimals, the precision the rate is compared at below.
            form.DBDatasources["@BOY_EXCHANGE_CONFIG"].SetValue("U_BOY_RND", "4");
            Press(form, "1");
            Assert.Equal("rates-subscriber", Config("U_BOY_USER"));
            Assert.Equal(((int)ExchangeRatesProvider.OandaBid).ToString(), Config("U_BOY_SRC"));

            // Set rates now asks the subscriber's Oanda bid rates for today and shows the rates window.
            _host.Feeds.OandaSubscribers.Add("rates-subscriber");
            // ORTT is emptied so the rate read below can come only from this press.
            Query("DELETE FROM ORTT");
            Press(form, "BOY_17");

            var rate = Convert.ToDouble(Query("SELECT Rate FROM ORTT WHERE Currency = 'USD'").Rows[0][0]);
            // Oanda bid applies the feed's spread: 1 / (1.25 * (1 + Spread)). The next line rules
            // out the plain 1 / 1.25 = 0.8.
            Assert.Equal(1 / (1.25 * (1 + ExchangeRateFeeds.FeedServer.Spread)), rate, 4);
            Assert.NotEqual(0.8, rate);
            Assert.Contains("[menu] " + B1MenuItem.Favorits.ExchangeRatesAndIndexes.Uid, Application.Current.Output);
        }

        [Fact]
        public void The_converter_menu_shows_the_image_shipped_with_the_add_on()
        {
            var menu = Application.Current.Menus.Item("BOY_EXCHANGE_CONVERT");

            // The path is passed as the message, so it shows when the file is missing.
            Assert.True(File.Exists(menu.Image), menu.Image);
        }
    }
}
