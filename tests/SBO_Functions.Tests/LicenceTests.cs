/*
 * Tests how a refused licence shows up in different places. These are the licence menu (status bar
 * text, and no licence form opened), the check for super users, the licence administration form
 * (no seats, ticking and saving refused) and the background licence check against a server that
 * does not answer. All tests share the host. Changes to the user table and to the licence setting
 * are written to its database, and the user change is undone in a finally block.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SBO.DI;
using SBO.Enviroment;
using SBO.Logging;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.QuariFen.View;
using SBO.UI;
using SBOLicense;
using Xunit;

namespace SBO.Tests
{
    /// <summary>The licence administration and the ways a refused licence is reported (the licence stand-in refuses).</summary>
    [Collection("host")]
    public class LicenceTests
    {
        private readonly StartedHost _host;

        public LicenceTests(StartedHost host)
        {
            _host = host;
            _host.App.MessageBoxTexts.Clear();
        }

        [Fact]
        public void LicenceMenuReportsTheRefusedLicenceInsteadOfOpeningAdministration()
        {
            // Output is counted first so that only the lines written by this menu event are
            // searched for an opened LicenseForm.
            var before = _host.App.Output.Count;
            _host.App.RaiseMenuEvent("TORLAVIK_LICENSE", true);

            Assert.Contains(_host.App.StatusBarTexts, t => t.StartsWith(SboTranslation.LicenseIsInvalid));
            Assert.DoesNotContain(_host.App.Output.Skip(before), l => l.Contains("(type " + LicenseForm.FormType + ")"));
        }

        [Fact]
        public void OnlySuperUsersMayAdministerLicences()
        {
            // Before the menu event, the user is made a non-super user and the cached user data is
            // cleared so that the change is read. The finally block restores the flag and clears
            // the cache again, so later tests run as a super user.
            SAPbobsCOM.StandInDatabase.Query("UPDATE OUSR SET SUPERUSER = 'N' WHERE USER_CODE = 'manager'");
            UserInformation.ClearCache();
            try
            {
                _host.App.RaiseMenuEvent("TORLAVIK_LICENSE", true);
            }
            finally
            {
                SAPbobsCOM.StandInDatabase.Query("UPDATE OUSR SET SUPERUSER = 'Y' WHERE USER_CODE = 'manager'");
                UserInformation.ClearCache();
            }

            Assert.Equal(new[] { SboTranslation.OnlySuperUsersAreAllowedToAdministerLicenses }, _host.App.MessageBoxTexts);
        }

        [Fact]
        public void AdministrationOfTheRefusedLicenceShowsNoSeatsAndAssignsNobody()
        {
            // The form is opened directly, without the menu and its licence check, so the contents
            // of a refused licence can be inspected.
            LicenseForm.OpenForm();

            var form = B1Form.GetFormsOfType(LicenseForm.FormType).Last();
            // The form must show BOY_17 empty, a count of 0 in BOY_21 and NoRestrictions in
            // BOY_26, and row 0 of grid BOY_16 must show "manager" unassigned ("N").
            Assert.Equal(string.Empty, form.UserDatasources["BOY_17"].ValueAsString);
            Assert.Equal(0, form.UserDatasources["BOY_21"].ValueAsInteger);
            Assert.Equal(SboTranslation.NoRestrictions, form.UserDatasources["BOY_26"].ValueAsString);
            Assert.Equal("manager", form.DataTables["BOY_16"].GetValueAsString("BOY_16a", 0));
            Assert.Equal("N", form.DataTables["BOY_16"].GetValueAsString("BOY_16b", 0));
            // No components: their pane shows only the note that there are none.
            Assert.Equal(-2000, form.Items["BOY_37"].Top);

            // Ticking a user is refused: a refused licence has no seats.
            Assert.False(_host.App.RaiseItemEvent(form.InnerForm, SAPbouiCOM.BoEventTypes.et_CLICK, true, LicenseForm.Grid.AssignedUsers, "BOY_16b", 0));
            // The click event returns false, which means it was refused, and the reason appears in
            // the status bar.
            Assert.Contains(SboTranslation.AllLicensesAreAlreadyAssigned, _host.App.StatusBarTexts);

            // Saving stores no assignment: the form holds no licence of this add-on.
            form.DataTables["BOY_16"].SetValue("BOY_16b", 0, "Y");
            // Update mode is set so that pressing item "1" runs the save, with the row forced to
            // "Y" just before.
            form.InnerForm.Mode = SAPbouiCOM.BoFormMode.fm_UPDATE_MODE;
            SAPbouiCOM.Replay.Run(_host.App, new[] { "press " + form.UniqueID + " 1" });
            // No row may reach the assignment table, and the message asking for a restart after an
            // update must not appear.
            Assert.Equal(0, SAPbobsCOM.StandInDatabase.Query("SELECT Code FROM [@BOY_SBO_LICASSN]").Rows.Count);
            Assert.DoesNotContain(SboTranslation.LicenseAssignmentsUpdatedPleaseRestart, _host.App.MessageBoxTexts);
        }

        [Fact]
        public void TheLicenceCheckRefusesAndOffersTheOnlineLicenceAdministration()
        {
            // The licence server named in the add-on's own setting: an address on this machine where nothing answers.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 makes the system pick a free port. The listener is stopped again at once, so
            // nothing answers at that port when the check connects.
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var setting = new B1UserTable("BOY_SBO_LICCONF");
            setting.GetByKey("setup");
            // The URL of the "setup" row is changed so that the check uses the silent address.
            // Update must succeed, or the check would use the old URL.
            setting["U_BOY_URL"].ValueAsString = "http://127.0.0.1:" + port + "/licensekey?ProductIdentifier=%1&CustomerIdentifier=%2";
            Assert.True(setting.Update());
            // Answer 2 declines the offer to open the online licence administration, as in the
            // host's start.
            _host.App.MessageBoxAnswers.Enqueue(2);

            // LicenseSystemCheck may return nothing, so the returned action is run only when there
            // is one. It runs here, synchronously, instead of in the background.
            Addon.LicenseSystemCheck()?.Invoke();

            Assert.Equal(SboLicenseStatus.Timeout, Addon.License.Status);
            var message = string.Format(SboTranslation.FailedToPassLicenseCheck, "Test add-on (TORLAVIK)", Addon.License.InvalidReasonText,
                Addon.CurrentInstallationId + " (ID: " + Addon.CurrentSystemId + ")");
            // Carriage returns are removed so that the comparison does not depend on how the
            // message box text breaks its lines.
            Assert.Equal(new[] { message + "\nGo to online license administration now?" }, _host.App.MessageBoxTexts.Select(t => t.Replace("\r", "")));
            Assert.Contains(ErrorWindowTests.Logged(new LogFilter()), l => l.Type == LogEntryType.Warning && l.Message == "License check: failed to pass license check - " + Addon.License.InvalidReasonText);
        }
    }
}
