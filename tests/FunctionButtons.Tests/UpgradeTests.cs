using System;
using System.Linq;
using FunctionButtons.Control;
using Xunit;

namespace FunctionButtons.Tests
{
    /// <summary>The upgrade step: configurations of the old style (ten fixed buttons per row) become configurations with lines.</summary>
    [Collection("host")]
    public class UpgradeTests : HostTest
    {
        public UpgradeTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void An_upgrade_from_before_5_2_turns_old_configurations_into_new_ones_once()
        {
            // The old version's table: a row per window with ten button slots.
            var changes = false;
            SBO.DI.Metadata.UserDefinedTables.Add("BOY_BUTTONS", "FunctionButtons", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref changes);
            var columns = new[] { "BOY_FTEX", "BOY_WDT", "BOY_HGT", "BOY_BWDT", "BOY_ISAC", "BOY_USR", "BOY_USRS", "BOY_DCR" }
                .Concat(Enumerable.Range(1, 10).SelectMany(i => new[] { "", "O", "T", "S", "F", "G", "C", "I", "M", "U" }.Select(s => "BOY_K" + i + s)));
            foreach (var column in columns) Query("ALTER TABLE [@BOY_BUTTONS] ADD COLUMN U_" + column + " TEXT");
            // Before 5.2 the window type was kept in the code.
            Query("INSERT INTO [@BOY_BUTTONS] (Code, Name, U_BOY_FTEX, U_BOY_WDT, U_BOY_HGT, U_BOY_BWDT, U_BOY_ISAC, U_BOY_USR, U_BOY_USRS, U_BOY_DCR, " +
                  "U_BOY_K1, U_BOY_K1O, U_BOY_K1T, U_BOY_K1S, U_BOY_K1F, U_BOY_K1M, U_BOY_K2, U_BOY_K2O, U_BOY_K2T, U_BOY_K2S, U_BOY_K2F, U_BOY_K2G) " +
                  "VALUES ('65211', '65211', '', 0, 0, 0, 'Y', '', '1', '', 'Old menu', 'Y', 'N', 'N', '025', 'BOY_TEST_MENU', 'Old search', 'Y', 'Y', 'Y', '000', '4')");
            // A row never marked as converted holds NULL in its mark.
            Query("INSERT INTO [@BOY_BUTTONS] (Code, Name, U_BOY_FTEX, U_BOY_ISAC, U_BOY_USRS, U_BOY_K1, U_BOY_K1F) VALUES ('65212', '65212', '65212', 'Y', '1', 'Unmarked', '037')");

            Host.Module.EventUpgrade(new Version(5, 1, 0, 0), new Version(6, 0, 0, 0), ref changes);

            var converted = ConfigurationController.GetConfigurations().Single(c => c.FormType == "65211");
            Assert.Equal(10, converted.Buttons.Count);
            Assert.Equal(new[] { "Old menu", "BOY_TEST_MENU", "Old search", "4" },
                new[] { converted.Buttons[0].Caption, converted.Buttons[0].Arguments, converted.Buttons[1].Caption, converted.Buttons[1].FormattedSearchTarget });
            Assert.False(converted.Buttons[0].ActiveInAddMode);
            Assert.Equal("BOY_99_2", converted.Buttons[1].ButtonUid);
            Assert.Equal("Unmarked", ConfigurationController.GetConfigurations().Single(c => c.FormType == "65212").Buttons[0].Caption);

            // Upgrading again adds no second copy: the old row is marked as converted.
            Host.Module.EventUpgrade(new Version(5, 1, 0, 0), new Version(6, 0, 0, 0), ref changes);
            Assert.Single(ConfigurationController.GetConfigurations(), c => c.FormType == "65211");
        }
    }
}
