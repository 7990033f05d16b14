/*
 * Tests the licence agreement window for version 2.1.0.7. It checks that the agreement text has
 * the add-on name filled in and that the version appears in the title. Closing the window, or
 * cancelling and then declining to leave, must keep it open. Accepting must close it and store the
 * version for "TORLAVIK", after which ShouldShowEula no longer asks for that version.
 */
using System;
using System.Linq;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.UI;
using Xunit;

namespace SBO.Tests
{
    [Collection("host")]
    public class EulaTests
    {
        private readonly StartedHost _host;

        public EulaTests(StartedHost host)
        {
            _host = host;
            _host.App.MessageBoxTexts.Clear();
        }

        [Fact]
        public void TheAgreementShippedBesideTheAddOnIsShownUntilItIsAcceptedAndItsVersionStored()
        {
            // As after the restart that follows the first start, with a window of the client in front.
            SBO.QuariFen.Addon.RequiresRestart = false;
            new B1Form("Sales Order", "139", SAPbouiCOM.BoFormBorderStyle.fbs_Fixed, 300, 200, false);

            EulaVersionForm.OpenForm(new Version(2, 1, 0, 7));

            // Last picks the newest window of this type in case earlier ones are still open.
            var form = B1Form.GetFormsOfType(EulaVersionForm.FormType).Last();
            var text = form.UserDatasources["BOY_4"].ValueAsString;
            Assert.Contains("Test add-on", text);
            Assert.DoesNotContain("_ADDON_NAME_", text);
            Assert.Contains("2.1.0.7", form.Title);

            // Neither closing the window nor cancelling (and then not leaving the add-on) gets past it.
            _host.App.MessageBoxAnswers.Enqueue(2);
            // The close attempt only puts PleaseMakeAChoice in the status bar. Pressing BOY_3
            // raises the ExitEulaWarning box, and the queued answer 2 keeps the add-on, so the
            // window stays open.
            SAPbouiCOM.Replay.Run(_host.App, new[] { "close " + form.UniqueID, "press " + form.UniqueID + " BOY_3" });
            Assert.Contains(SboTranslation.PleaseMakeAChoice, _host.App.StatusBarTexts);
            Assert.Equal(new[] { SboTranslation.ExitEulaWarning }, _host.App.MessageBoxTexts);
            Assert.DoesNotContain(form.UniqueID, _host.App.ClosedForms);

            // Pressing BOY_2 accepts the agreement. Only after this is the version written to the
            // database.
            SAPbouiCOM.Replay.Run(_host.App, new[] { "press " + form.UniqueID + " BOY_2" });
            Assert.Contains(form.UniqueID, _host.App.ClosedForms);
            Assert.Equal(new Version(2, 1, 0, 7), EulaVersionController.GetEulaVersionFromDatabase("TORLAVIK").Version);
            Assert.False(EulaVersionController.ShouldShowEula(new Version(2, 1, 0, 7)));
        }
    }
}
