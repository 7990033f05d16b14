using System.Linq;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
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

        [Fact]
        public void LicenceMenuReportsTheRefusedLicenceInsteadOfOpeningAdministration()
        {
            var before = _host.App.Output.Count;
            _host.App.RaiseMenuEvent("TORLAVIK_LICENSE", true);

            Assert.Contains(_host.App.StatusBarTexts, t => t.StartsWith(SboTranslation.LicenseIsInvalid));
            Assert.DoesNotContain(_host.App.Output.Skip(before), l => l.Contains("(type " + LicenseForm.FormType + ")"));
        }

        [Fact]
        public void BuiltInFormsOpenWithoutLicence()
        {
            LicenseForm.OpenForm();
            FeedbackForm.OpenForm();
            DatabaseInformationInternalForm.OpenForm();

            Assert.Contains(_host.App.Output, l => l.Contains("(type " + LicenseForm.FormType + ")"));
            Assert.Contains(_host.App.Output, l => l.Contains("(type " + FeedbackForm.FormType + ")"));
            Assert.Contains(_host.App.Output, l => l.Contains("(type " + DatabaseInformationInternalForm.FormType + ")"));
        }
    }
}
