using System.Linq;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace DefaultData.Tests
{
    /// <summary>
    /// Starts the framework once with the module and Quick Create (009, whose windows it fills) on
    /// the stand-in host, as 020 and 012 do without the message loop.
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            SAPbouiCOM.Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            // As the program sets it (020 MainClass): no ADO.NET route without its option file.
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Module = new Module(addonData);
            QuickCreateModule = new QuickCreate.Module(addonData);
            Addon.Start(addonData, new AddonModules { Module, QuickCreateModule });
            // Master data the quick-create window reads: partner groups and a manual customer series.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRG (GroupCode, GroupName, GroupType) VALUES (100, 'Customers', 'C'), (101, 'Suppliers', 'S')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO NNM1 (Series, SeriesName, ObjectCode, DocSubType, IsManual, Locked, BeginStr, NextNumber, EndStr, NumSize) VALUES (1, 'Manual', '2', 'C', 'Y', 'N', '', 1, '', 0)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO NNM1 (Series, SeriesName, ObjectCode, DocSubType, IsManual, Locked, BeginStr, NextNumber, EndStr, NumSize) VALUES (2, 'Manual', '4', '--', 'Y', 'N', '', 1, '', 0)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ONNM (ObjectCode, DocSubType, DfltSeries) VALUES ('2', 'C', 1), ('4', '--', 2)");
            // An item group, a price list, units, a currency, and the 64 partner and item properties every company has.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OITB (ItmsGrpCod, ItmsGrpNam) VALUES (100, 'Items')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OPLN (ListNum, ListName) VALUES (1, 'Base price')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OLGT (UnitCode, UnitName, VolDisply) VALUES (1, 'cm', 'cc')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OWGT (UnitCode, UnitName) VALUES (1, 'kg')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRN (CurrCode, CurrName) VALUES ('USD', 'US Dollar')");
            for (var code = 1; code <= 64; code++)
            {
                SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCQG (GroupCode, GroupName) VALUES (" + code + ", 'Partner property " + code + "')");
                SAPbobsCOM.StandInDatabase.Query("INSERT INTO OITG (ItmsTypCod, ItmsGrpNam) VALUES (" + code + ", 'Item property " + code + "')");
            }
        }

        public Module Module { get; private set; }
        public QuickCreate.Module QuickCreateModule { get; private set; }
    }

    /// <summary>
    /// Calls the module's own handlers (they run behind the licence check) with the host's events.
    /// </summary>
    [Collection("StandInHost")]
    public partial class ModuleTests : IClassFixture<HostFixture>
    {
        private readonly Module _module;
        private readonly HostFixture _host;

        public ModuleTests(HostFixture host)
        {
            _host = host;
            _module = host.Module;
            SAPbouiCOM.Application.Current.StatusBarTexts.Clear();
            SAPbouiCOM.Application.Current.MessageBoxTexts.Clear();
        }
    }
}
