using System;
using System.IO;
using System.Linq;
using System.Threading;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace LetterMerge.Tests
{
    /// <summary>
    /// Starts the framework once with the module on the stand-in host (its tables and default
    /// merge table, as the program joins it), adds two business partners and points the company's
    /// attachment folder at a folder of the run.
    /// </summary>
    public sealed class StartedHost : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public StartedHost()
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Folder);
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Module = new Module(addonData);
            Addon.Start(addonData, new AddonModules { Module });
            App = Application.Current;
            // The client tables the merge query reads, made up front: the stand-in adds a missing
            // column per failed attempt, and this query names more than it retries.
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE OCRD (CardCode, CardName, CardFName, CardType, GroupCode, Currency, LicTradNum, SlpCode, GroupNum, Phone1, Phone2, Fax, Cellular, E_Mail, IntrntSite, ShipType, Password, Indicator, ProjectCod, AddID, VatIdUnCmp, Balance, DNotesBal, OrdersBal, OprCount, Free_Text, CntctPrsn, BillToDef, ShipToDef)");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE OCPR (CntctCode, CardCode, Name, FirstName, MiddleName, LastName, Title, Position, Address, Tel1, Tel2, Cellolar, Fax, E_MailL, Pager, Notes1, Notes2, Password, Profession, Active)");
            SAPbobsCOM.StandInDatabase.Query("CREATE TABLE CRD1 (CardCode, AdresType, Address, Address2, Address3, Street, Block, City, ZipCode, County, State, Country, LicTradNum, StreetNo, Building)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, CntctPrsn) VALUES ('C001', 'Acme Ltd', 'C', 'Ann Smith')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, CntctPrsn) VALUES ('C002', 'Bolt Inc', 'C', '')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCPR (CntctCode, CardCode, Name, FirstName, Active) VALUES (1, 'C001', 'Ann Smith', 'Ann', 'Y'), (2, 'C001', 'Carl Berg', 'Carl', 'Y')");
            SAPbobsCOM.StandInDatabase.Query("UPDATE OADP SET AttachPath = @p", "@p", Folder + "/");
            SBO.Businesslogic.B1CompanyInfo.Refresh();
        }

        public Module Module { get; }
        public Application App { get; }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Calls the module's own handlers with the stand-in's event objects, as the client passes them.</summary>
    [Collection("host")]
    public abstract class HostTest
    {
        protected HostTest(StartedHost host)
        {
            Host = host;
            App = host.App;
            Folder = host.Folder;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
        }

        protected StartedHost Host { get; }
        protected Application App { get; }
        protected string Folder { get; }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>A letter template (a text document for the word-processor stand-in).</summary>
        protected string Template(string text)
        {
            var path = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".doc");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>Chooses a menu (before and after) as the client passes it to the module.</summary>
        protected void Menu(string menuUid)
        {
            foreach (var before in new[] { true, false })
                Host.Module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true), App.Forms.Count > 0 ? B1Form.ActiveForm : null);
        }

        /// <summary>The last opened form of a type.</summary>
        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, bool itemChanged = false)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = itemChanged }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false);
        }

        /// <summary>
        /// Answers the next "Open" file dialog with a path: Mono's dialog is a managed form on the
        /// dialog's own thread, so a helper thread finds it, enters the path and presses Open.
        /// </summary>
        protected static void AnswerOpenDialog(string path)
        {
            new Thread(() =>
            {
                for (var i = 0; i < 300; i++)
                {
                    Thread.Sleep(100);
                    System.Windows.Forms.Form dialog;
                    try
                    {
                        dialog = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => f.Text == "Open");
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                    if (dialog == null) continue;
                    dialog.Invoke((Action)(() =>
                    {
                        var controls = dialog.Controls.Cast<System.Windows.Forms.Control>().ToList();
                        controls.OfType<System.Windows.Forms.ComboBox>().First(c => c.DropDownStyle == System.Windows.Forms.ComboBoxStyle.DropDown).Text = path;
                        controls.OfType<System.Windows.Forms.Button>().First(b => b.Text == "Open").PerformClick();
                    }));
                    return;
                }
            }) { IsBackground = true }.Start();
        }
    }
}
