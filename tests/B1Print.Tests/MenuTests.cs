using System.Collections.Generic;
using System.Linq;
using B1Print.Model;
using B1Print.View;
using CrystalDecisions.CrystalReports.Engine;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>The add-on's own menus and its hook on the client's layout designer.</summary>
    [Collection("StandInHost")]
    public class MenuTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public MenuTests(HostFixture host)
        {
            _host = host;
            _app.MessageBoxTexts.Clear();
            _app.MessageBoxAnswers.Clear();
            ReportDocument.Printed.Clear();
        }

        /// <summary>
        /// On a window with a configuration the layout designer menu asks which designer to open:
        /// the add-on's opens that configuration instead of the client's; PLD lets the client's open.
        /// </summary>
        [Fact]
        public void The_layout_designer_menu_opens_the_windows_report_configuration_or_the_clients_designer()
        {
            Seed.Print("RA-LD1", string.Empty);
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PRINT", "RA-LD1" } });
            var configuration = SAPbobsCOM.StandInDatabase.Query("SELECT MAX(DocEntry) FROM [@BOY_85_REP_CONFIG]").Rows[0][0].ToString();
            var invoice = Seed.Invoice();

            _app.MessageBoxAnswers.Enqueue(1);
            var addOns = Seed.Menu(_host.Module, "5895", invoice);
            var opened = B1Form.GetFormsOfType(ReportConfigurationForm.FormType).Last();
            _app.MessageBoxAnswers.Enqueue(2);
            var clients = Seed.Menu(_host.Module, "5895", invoice);

            Assert.False(addOns);
            Assert.Equal(configuration, opened.EditTexts["BOY_7"].ValueAsString);
            Assert.True(clients);
        }

        /// <summary>A configuration switched off in the database is still used until the cache is refreshed from the menu.</summary>
        [Fact]
        public void Refresh_cache_reads_configurations_changed_in_the_database()
        {
            Seed.Print("RA-RC1", string.Empty);
            Seed.Configuration("SALES", "00000006", new Dictionary<string, string> { { "BOY_PRINT", "RA-RC1" } });
            SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_85_REP_CONFIG] SET U_BOY_ACTIVE = 'N'");
            var invoice = Seed.Invoice();

            Seed.Menu(_host.Module, "520", invoice);
            Seed.Menu(_host.Module, "BOY_85_REFRESH", B1Form.ActiveForm);
            var bubble = Seed.Menu(_host.Module, "520", invoice);

            Assert.Single(ReportDocument.Printed);
            Assert.Equal(new[] { "Are you sure you wish to refresh cache", "Refresh of cache completed" }, _app.MessageBoxTexts);
            Assert.True(bubble);
        }
    }
}
