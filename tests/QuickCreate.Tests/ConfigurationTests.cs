/*
 * Drives the configuration window and the windows it opens through the shared host's event
 * helpers, then checks what lands in the module's tables and how quick create behaves afterwards.
 * Settings are changed on the window, saved with the OK button ("1") and read back with SQL
 * against the configuration, layout and provider tables. Every test class in the "StandInHost"
 * collection shares one host and one database, so a test that changes stored settings puts them
 * back in a finally block.
 */
using System.Linq;
using QuickCreate.Control;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace QuickCreate.Tests
{
    /// <summary>The configuration window (BOY_23_QCC), its customization windows and the provider settings windows.</summary>
    [Collection("StandInHost")]
    public class ConfigurationTests : HostTest
    {
        /// <summary>
        /// The fixture is built once for the whole collection; this constructor only clears the
        /// host's output, status bar and message box logs that the asserts read.
        /// </summary>
        public ConfigurationTests(HostFixture host) : base(host)
        {
        }

        private B1Form OpenConfiguration()
        {
            // No form is passed, so the menu's before and after passes reach the module with a
            // null form.
            Menu("BOY_23_QCCONF");
            // The newest window of the configuration type is the one this menu just opened, since
            // earlier tests can leave older ones open.
            return Last(View.ConfigurationForm.FormType);
        }

        /// <summary>Ticks the row of the field in a customization window's grid and presses OK.</summary>
        private void Include(B1Form customization, string dataTable, string itemUidColumn, string itemUid)
        {
            // Grid rows here are zero-based data table rows, unlike the one-based matrix rows used
            // for the providers.
            var table = customization.DataTables[dataTable];
            // Single throws when no row or more than one row carries the item uid, so a missing or
            // duplicated field fails the test at this point.
            var row = Enumerable.Range(0, table.Rows.Count).Single(i => table.GetValueAsString(itemUidColumn, i) == itemUid);
            // Setting the BOY_6 column to "Y" ticks the row.
            table.SetValue("BOY_6", row, "Y");
            // The window must be in update mode for the OK press to save the ticked rows.
            customization.SwitchToUpdate();
            Press(customization, "1");
        }

        [Fact]
        public void The_window_stores_the_settings_that_quick_create_then_follows()
        {
            // The current settings are kept so the finally block can restore them for the other
            // tests that share the database.
            var before = ConfigurationController.GetConfiguration();
            var form = OpenConfiguration();
            try
            {
                // Unticking BOY_S1 is stored as "N" in U_BOY_UCCITM and the 12 in BOY_E1 as
                // U_BOY_BP_NOFPC, as the query below checks.
                form.CheckBoxes["BOY_S1"].Checked = false;
                form.EditTexts["BOY_E1"].ValueAsInteger = 12;
                form.SwitchToUpdate();
                Press(form, "1");

                var stored = Query("SELECT U_BOY_UCCITM, U_BOY_BP_NOFPC FROM [@BOY_23_QCCFG] WHERE Code = 'SETUP'").Rows[0];
                Assert.Equal("N", stored[0]);
                Assert.Equal(12L, System.Convert.ToInt64(stored[1]));
                // End in the code field (5) of a new item master data form (type 150) would open
                // quick create item; with the setting just stored as "N" the window must not open.
                PressEnd(MasterDataForm("150"), "5");
                Assert.False(Opened(View.QuickCreateItemForm.FormType));
            }
            finally
            {
                ConfigurationController.UpdateConfiguration(before);
            }
        }

        [Fact]
        public void Fewer_than_five_fields_per_column_are_refused()
        {
            var form = OpenConfiguration();
            form.EditTexts["BOY_E1"].ValueAsInteger = 3;

            // Only the before pass of the validate event is sent; a false result means the handler
            // refused the value, since 3 is below the minimum of 5.
            Assert.False(Item(form, BoEventTypes.et_VALIDATE, "BOY_E1", true));
            Assert.Contains("Number of fields per column cannot be lower than 5", App.StatusBarTexts);
        }

        /// <summary>The partner field layout: a field ticked in the customization window is placed on quick create's window.</summary>
        [Fact]
        public void A_field_added_to_the_partner_layout_is_shown_by_quick_create_business_partner()
        {
            // BOY_B4 opens the business partner customization window, whose grid is the data table
            // BOY_5 with item uids in column BOY_8.
            Press(OpenConfiguration(), "BOY_B4");
            Include(Last(View.BusinessPartnerCustomizationForm.FormType), "BOY_5", "BOY_8", "BOY_23_68");

            // Exactly one stored layout row for the field proves the OK press saved the tick once.
            Assert.Equal(1, Query("SELECT COUNT(*) FROM [@BOY_23_QCCBF] WHERE U_BOY_ITEMUID = 'BOY_23_68'").Rows[0][0]);
            PressEnd(MasterDataForm("134"), "5");
            // End in a new partner's code field (form type 134) opens quick create; the assert
            // reads a Left of zero or more as the field being placed on its window.
            Assert.True(Last(View.QuickCreateBusinessPartnerForm.FormType).Items["BOY_23_68"].Left >= 0);
        }

        /// <summary>The item customization: a field ticked in its window is placed on quick create item's window.</summary>
        [Fact]
        public void A_field_added_to_the_item_customization_is_shown_by_quick_create_item()
        {
            // BOY_B7 opens the item customization window; its grid is BOY_DT1.
            Press(OpenConfiguration(), "BOY_B7");
            Include(Last(View.ItemCustomizationForm.FormType), "BOY_DT1", "BOY_8", "BOY_23E26");

            Assert.Equal(1, Query("SELECT COUNT(*) FROM [@BOY_23_QCCIF] WHERE U_BOY_ITEMUID = 'BOY_23E26'").Rows[0][0]);
            PressEnd(MasterDataForm("150"), "5");
            Assert.True(Last(View.QuickCreateItemForm.FormType).Items["BOY_23E26"].Left >= 0);
        }

        /// <summary>Each provider row's Configure opens its settings window, whose OK stores what was entered.</summary>
        [Fact]
        public void The_provider_settings_windows_store_their_settings()
        {
            // Each entry pairs a provider code with its settings window, the item edited, the
            // value typed and the column of [@BOY_23_QCP] where it must end up; a Value of "Y"
            // marks the entry whose item is a check box.
            var settings = new[]
            {
                new { Code = "2", FormType = View.Providers.BrønnøysundConfigurationForm.FormType, Item = "BOY_CB1", Value = "Y", Field = "U_BOY_COMPSTATSEARCH" },
                new { Code = "3", FormType = View.Providers.NnmConfigurationForm.FormType, Item = "BOY_E1", Value = "nn-new-key", Field = "U_BOY_NNACCESSKEY" },
                new { Code = "4", FormType = View.Providers.CompanyHouseConfigurationForm.FormType, Item = "BOY_E1", Value = "SENDER9", Field = "U_BOY_KRAKUSERNAME" },
                new { Code = "5", FormType = View.Providers.GraydonConfigurationForm.FormType, Item = "BOY_E1", Value = "graydon-user", Field = "U_BOY_KRAKUSERNAME" },
            };
            var form = OpenConfiguration();
            var providers = form.Matrixes["BOY_M1"];
            foreach (var setting in settings)
            {
                // Matrix rows are one-based, so the range starts at 1; column BOY_M1B holds the
                // provider code.
                var row = Enumerable.Range(1, providers.RowCount).Single(r => providers.Columns["BOY_M1B"].GetValueAsString(r) == setting.Code);
                providers.SelectRow(row, false);
                // BOY_B5 is the Configure button, which opens the settings window for the selected
                // matrix row.
                Press(form, "BOY_B5");
                var window = Last(setting.FormType);
                if (setting.Value == "Y") window.CheckBoxes[setting.Item].Checked = true;
                else window.EditTexts[setting.Item].ValueAsString = setting.Value;
                // The settings windows are put in OK mode before their OK button is pressed.
                window.Mode = BoFormMode.fm_OK_MODE;
                Press(window, "1");

                // Codes 4 and 5 store into the same column name, so each check is narrowed to its
                // own provider row.
                Assert.Equal(setting.Value, Query("SELECT " + setting.Field + " FROM [@BOY_23_QCP] WHERE Code = '" + setting.Code + "'").Rows[0][0]);
            }
        }

        /// <summary>With a second provider's settings window opened after it, OK on the first still stores on the first provider's row.</summary>
        [Fact]
        public void A_provider_settings_window_stores_its_own_settings_when_another_was_opened_after_it()
        {
            // Two provider settings windows are opened directly, the second after the first, so
            // the first is no longer the most recent window of the module.
            View.Providers.NnmConfigurationForm.OpenForm();
            var nn = Last(View.Providers.NnmConfigurationForm.FormType);
            View.Providers.GraydonConfigurationForm.OpenForm();
            nn.EditTexts["BOY_E1"].ValueAsString = "nn-first-key";
            nn.Mode = BoFormMode.fm_OK_MODE;
            Press(nn, "1");

            // The key typed in the first window must land on row 3, the first window's own
            // provider.
            Assert.Equal("nn-first-key", Query("SELECT U_BOY_NNACCESSKEY FROM [@BOY_23_QCP] WHERE Code = '3'").Rows[0][0]);
        }
    }
}
