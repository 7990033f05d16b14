/*
 * Runs the program twice against one new company database file and checks its output. The first
 * run creates the metadata and asks for a restart of the client. The second run finds everything
 * in place, reports it is ready, refuses the configuration menu for lack of a licence and shuts
 * down. The test then reads back the version stored in that file.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Config.Tests
{
    /// <summary>The program started as the README starts it: TORLAVIK.exe on the stand-in host with an action file.</summary>
    [Collection("host")]
    public class ProgramTests : HostTest
    {
        public ProgramTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void SecondStartIsReadyToUseAndTheLicenceRefusesTheConfigurationMenu()
        {
            var database = Path.Combine(NewFolder(), "company.db");

            // Both runs use the same file, so the second run sees what the first one created.
            var first = RunProgram(database, "menu BOY_B1UP_CONFIG");
            var second = RunProgram(database, "menu BOY_B1UP_CONFIG");

            Assert.Contains("Metadata new", first);
            Assert.Contains("[message] " + string.Format(SBO.QuariFen.LRF.SboTranslation.AddOnHaveCreatedNewDataAndNeedsARestartOfSapBusinessOne, "B1 Usability Package"), first);
            Assert.Contains("Metadata ok - Data ok - Permissions ok - Valid system ok", second);
            Assert.Contains("[status Success] B1 Usability Package - Ready to use", second);
            Assert.Contains("[menu] BOY_B1UP_CONFIG (B1 usability config)", second);
            Assert.Contains("[status Error] You do not have a valid license to perform this function", second);
            Assert.DoesNotContain("(type BOY_B1UP_CONFIG)", second);
            Assert.Contains("[app] aet_ShutDown", second);
            // The add-on's version, stored by the program: the exe's own, at least the modules' latest upgrade step.
            SAPbobsCOM.StandInDatabase.Query("ATTACH DATABASE @file AS program", "@file", database);
            // The program's file is attached under the name program just before this read and
            // detached right after it, so the table is read from that file and not from the test's
            // own database.
            var stored = new Version((string)Query("SELECT U_BOY_B1UPVER FROM program.[@BOY_B1UP_CONFIG]").Rows[0][0]);
            Query("DETACH DATABASE program");
            Assert.Equal(AssemblyName.GetAssemblyName(ProgramFile).Version, stored);
            // The stored value must be at least 2017.0.1.0; if it is lower, the assert message
            // shows the actual version.
            Assert.True(stored >= new Version(2017, 0, 1, 0), stored.ToString());
        }
    }
}
