/*
 * Checks what starting the host left behind: the licence data table and the add-on's root menu
 * exist, and a module menu event without a licence puts the licence refusal text on the status
 * bar.
 */
using SBO.QuariFen.LRF;
using Xunit;

namespace SBO.Tests
{
    [Collection("host")]
    public class StartupTests
    {
        private readonly StartedHost _host;

        public StartupTests(StartedHost host)
        {
            _host = host;
        }

        [Fact]
        public void StartConnectsCreatesTablesAndMenusAndRefusesModuleMenusWithoutLicence()
        {
            Assert.True(StartedHost.TableExists("@BOY_SBO_LICDATA"));
            Assert.True(_host.App.Menus.Exists("TORLAVIK"));

            _host.App.RaiseMenuEvent("BOY_TEST_MENU", true);

            Assert.Contains(_host.App.StatusBarTexts, t => t.StartsWith(SboTranslation.YouDoNotHaveAValidLicenseToPerformThisFunction));
        }
    }
}
