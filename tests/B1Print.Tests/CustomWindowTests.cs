using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Model;
using B1Print.View;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1Print.Tests
{
    /// <summary>
    /// A custom (user-defined) window printed through a custom mass delivery configuration, and the
    /// mapping of its items to the fields of its table.
    /// </summary>
    [Collection("StandInHost")]
    public class CustomWindowTests
    {
        private readonly HostFixture _host;
        private readonly Application _app = Application.Current;

        public CustomWindowTests(HostFixture host)
        {
            _host = host;
        }

        /// <summary>
        /// Projects in the table @BOY_TST_PROJ, a custom mass delivery configuration over them (key
        /// Code) and an active custom report configuration of it whose PDF action names the file by
        /// the project window's item BOY_2; returns the mass delivery configuration's code.
        /// </summary>
        private static string Projects(string folder)
        {
            SAPbobsCOM.StandInDatabase.Query("DROP TABLE IF EXISTS [@BOY_TST_PROJ]");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE [@BOY_TST_PROJ] (Code NVARCHAR(50), Name NVARCHAR(100), U_BOY_TITLE NVARCHAR(100))");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_TST_PROJ] (Code, Name, U_BOY_TITLE) VALUES ('P1', 'P1', 'Bridge')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [@BOY_85_CUSTOMPRINT] (Code, Name, U_BOY_ACTIVE, U_BOY_SHOWF, U_BOY_SHOWRS, U_BOY_DTYPE, U_BOY_USRS, U_BOY_CUSTOMFORMT, U_BOY_SQLCUSTOM, " +
                                             "U_BOY_CUSTOMTABLE, U_BOY_CUSTOMKEY, U_BOY_CUSTOMKEYDI, U_BOY_CUSTOMCARD, U_BOY_CUSTOMCARDDI) VALUES ('DP-PRJ', 'Projects', 'Y', 'Y', 'N', '00000036', 1, 'BOY_TST_PROJ', " +
                                             "'SELECT Code FROM [@BOY_TST_PROJ]', '[@BOY_TST_PROJ]', '$[$BOY_1.0.0]', 'Code', '', '')");
            MassDeliveryController.Refresh();
            CategoryAndTypeController.RefreshTypes(CategoryAndTypeController.GetConfigurationCategories());
            Seed.Save("RA-P1", ReportExportType.Pdf, folder.Replace('/', '\\') + "\\Project $[$BOY_2.0.0]");
            Seed.Configuration("CUSTOM", "DP-PRJ", new Dictionary<string, string> { { "BOY_PDF", "RA-P1" } });
            return "DP-PRJ";
        }

        /// <summary>The project window (type BOY_TST_PROJ) showing project P1: its code in BOY_1, its title in BOY_2.</summary>
        private static B1Form ProjectWindow()
        {
            var form = new B1Form("Project", "BOY_TST_PROJ", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            var projects = form.DBDatasources.Add("@BOY_TST_PROJ");
            projects.InsertRecord(0);
            projects.SetValue("Code", 0, "P1");
            projects.SetValue("U_BOY_TITLE", 0, "Bridge");
            form.EditTexts.Add("BOY_1", "Code", "@BOY_TST_PROJ", "Code", 80);
            form.EditTexts.Add("BOY_2", "Title", "@BOY_TST_PROJ", "U_BOY_TITLE", 80);
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        /// <summary>
        /// The right-click entry that maps the window's fields stores, for each item bound to the
        /// custom table, the field it shows; a mass delivery of the configuration, which has no window
        /// open, then names the project's file by the title the item shows.
        /// </summary>
        [Fact]
        public void Mapping_a_custom_window_lets_its_mass_delivery_resolve_the_windows_items()
        {
            var folder = Seed.Folder();
            var configuration = Projects(folder);
            var window = ProjectWindow();

            _host.Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = window.UniqueID, BeforeAction = true }, true), window);
            Assert.True(_app.Menus.Exists("BOY_85_DYN_SYN_MAP"));
            Seed.Menu(_host.Module, "BOY_85_DYN_SYN_MAP", window);
            window.Close();

            var stored = SAPbobsCOM.StandInDatabase.Query("SELECT U_BOY_ITEMUID, U_BOY_FIELD FROM [@BOY_85_DYN_SYN] WHERE U_BOY_FORMTYPE = 'BOY_TST_PROJ' ORDER BY U_BOY_ITEMUID").Rows.Cast<System.Data.DataRow>()
                .Select(r => r[0] + "=" + r[1]);
            Assert.Equal(new[] { "BOY_1=Code", "BOY_2=U_BOY_TITLE" }, stored);

            using (var client = new ModuleEvents(_host.Module))
            {
                client.Do("menu BOY_85_NO_CDP1");
                var form = B1Form.GetFormsOfType(MassDeliveryForm.FormType).Last();
                client.Do("set " + form.UniqueID + " BOY_2 " + configuration, "set " + form.UniqueID + " BOY_4 " + (int)ReportEvent.PdfButton, "set " + form.UniqueID + " BOY_12 N",
                    "press " + form.UniqueID + " BOY_7");
                for (var i = 0; i < 200 && form.UserDatasources["BOY_8"].ValueAsString != "N"; i++) System.Threading.Thread.Sleep(100);
            }

            Assert.Equal(new[] { "Project Bridge.pdf" }, Directory.GetFiles(folder).Select(Path.GetFileName));
        }
    }
}
