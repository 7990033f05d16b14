using System.Collections.Generic;
using System.IO;
using B1Dashboard.Control;
using B1Dashboard.Model;
using Xunit;

namespace B1Dashboard.Tests
{
    /// <summary>The schedule runner's call: ServerComponentExecutor.Execute runs one stored dashboard schedule.</summary>
    public class ScheduledRunTests : HostTest
    {
        public ScheduledRunTests(HostFixture host) : base(host)
        {
        }

        private static void StoreSchedule(int docEntry, string confId, bool active, string folder)
        {
            Query("INSERT INTO [@GARRINEX_SCHEDULES] (DocEntry, DocNum, U_BOY_NAME, U_BOY_DASHBOARDS, U_BOY_CONFID, U_BOY_ACTIVE, U_BOY_ACTION, U_BOY_TYPE, U_BOY_FOLDER) VALUES (" +
                  docEntry + ", " + docEntry + ", 'Nightly export', '" + Shared.Control.DashboardDatabaseController.SalesDashboardKey + ";', '" + confId + "', '" + (active ? "Y" : "N") + "', 2, 1, '" + folder + "')");
        }

        [Fact]
        public void A_save_schedule_writes_its_dashboards_as_images_to_its_folder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "dash-" + System.Guid.NewGuid().ToString("N"));
            StoreSchedule(801, "CFG-SAVE", true, folder);
            var success = new List<string>();
            var errors = new List<string>();

            new ServerComponentExecutor().Execute(success.Add, errors.Add, new ServerComponentExecutorModel { SchedulerConfigurationId = "CFG-SAVE" });

            Assert.Equal(new[] { "Saved dashboard for: Nightly export" }, success);
            Assert.Empty(errors);
            Assert.True(new FileInfo(Path.Combine(folder, "Sales overview.png")).Length > 0);
        }

        [Fact]
        public void An_unknown_schedule_is_reported_and_an_inactive_one_does_nothing()
        {
            var folder = Path.Combine(Path.GetTempPath(), "dash-" + System.Guid.NewGuid().ToString("N"));
            StoreSchedule(802, "CFG-OFF", false, folder);
            var success = new List<string>();
            var errors = new List<string>();

            new ServerComponentExecutor().Execute(success.Add, errors.Add, new ServerComponentExecutorModel { SchedulerConfigurationId = "CFG-GONE" });
            new ServerComponentExecutor().Execute(success.Add, errors.Add, new ServerComponentExecutorModel { SchedulerConfigurationId = "CFG-OFF" });

            Assert.Equal(new[] { "Could not find a schedule with the id: CFG-GONE in the company. Did you remove the schedule manually or without the addon running?" }, errors);
            Assert.Empty(success);
            Assert.False(Directory.Exists(folder));
        }
    }
}
