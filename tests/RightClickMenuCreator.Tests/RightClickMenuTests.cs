using System.Collections.Generic;
using System.IO;
using System.Linq;
using RightClickMenuCreator.Control;
using RightClickMenuCreator.Model;
using RightClickMenuCreator.View;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Shared.Model;
using Xunit;

namespace RightClickMenuCreator.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the module and the shared module, as the program joins
    /// them, and stores one configuration for sales orders: a plain entry and an entry whose function depends on SQL.
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });

            var lines = new List<ConfigurationLine>
            {
                new ConfigurationLine("", "", "009", 1, true, "Posting periods", "", "1", "G1", "", true, false, true, "", "", UserSetting.Exclude),
                new ConfigurationLine("A|009||#B|002||#", "", "", 2, true, "By SQL", "", "2", "G2", "", true, true, true, "SELECT 'A'", "", UserSetting.Exclude),
                new ConfigurationLine("X|009||#", "", "", 3, true, "Hidden by SQL", "", "2", "G3", "", true, true, true, "SELECT 'A'", "", UserSetting.Exclude),
            };
            ImportExportController.AddUdoObject(new Configuration(0, true, "", "Sales order menus", "139", UserSetting.Exclude, "", lines), false);
            ConfigurationController.RefreshCache();
        }

        public AddonData AddonData { get; private set; }
        public Module Module { get; private set; }
    }

    public class RightClickMenuTests : IClassFixture<HostFixture>
    {
        private readonly HostFixture _host;

        public RightClickMenuTests(HostFixture host)
        {
            _host = host;
        }

        private static B1RightClickEvent RightClick(B1Form form, bool before)
        {
            return new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, BeforeAction = before }, true);
        }

        private static B1Form SalesOrder()
        {
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            form.SwitchToOK();
            return form;
        }

        private static string EntryUid(int position)
        {
            var line = ConfigurationController.GetConfigurations().Single().Menues.Single(x => x.Position == position);
            return string.Format("BOY_I7_{0}_{1}", line.DocEntry, line.LineId);
        }

        [Fact]
        public void Right_click_shows_the_configured_entries_whose_sql_condition_matches()
        {
            var salesOrder = SalesOrder();
            var handler = new AllSystemForms(_host.AddonData);

            handler.EventRightClick(RightClick(salesOrder, true), salesOrder);

            Assert.True(Application.Current.Menus.Exists(EntryUid(1)));
            Assert.True(Application.Current.Menus.Exists(EntryUid(2)));
            Assert.False(Application.Current.Menus.Exists(EntryUid(3)));

            handler.EventRightClick(RightClick(salesOrder, false), salesOrder);
            Assert.False(Application.Current.Menus.Exists(EntryUid(1)));
        }

        [Fact]
        public void Choosing_an_entry_runs_its_function()
        {
            var salesOrder = SalesOrder();
            var handler = new AllSystemForms(_host.AddonData);
            handler.EventRightClick(RightClick(salesOrder, true), salesOrder);
            var before = Application.Current.Output.Count;

            handler.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = EntryUid(2), BeforeAction = true }, true), salesOrder);

            Assert.Contains(Application.Current.Output.Skip(before), l => l.StartsWith("[menu]"));
            handler.EventRightClick(RightClick(salesOrder, false), salesOrder);
        }

        [Fact]
        public void Entries_are_shown_only_in_the_form_modes_they_are_configured_for()
        {
            var salesOrder = SalesOrder();
            salesOrder.SwitchToFind();
            var handler = new AllSystemForms(_host.AddonData);

            handler.EventRightClick(RightClick(salesOrder, true), salesOrder);

            Assert.False(Application.Current.Menus.Exists(EntryUid(1)));
            Assert.True(Application.Current.Menus.Exists(EntryUid(2)));
            handler.EventRightClick(RightClick(salesOrder, false), salesOrder);
        }
    }
}
