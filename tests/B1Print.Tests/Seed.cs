using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1Print.Control;
using B1Print.Model;
using Microsoft.Office.Interop.Outlook;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;

namespace B1Print.Tests
{
    /// <summary>
    /// Stores report definitions, actions and configurations through the part's own controllers (the
    /// calls its start-up wizard makes), builds the client's document windows the jobs start from and reads what a window shows.
    /// </summary>
    internal static class Seed
    {
        /// <summary>A fresh folder under the temporary folder.</summary>
        public static string Folder()
        {
            var folder = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The shipped document report (DocKey@, ObjectId@) as definition CR-T1, copied to a folder.</summary>
        public static void Definition()
        {
            Definition("CR-T1", "Documents.rpt", new CrystalReportDefinitionParameter(string.Empty, "DocKey@", "Dockey@"), new CrystalReportDefinitionParameter(string.Empty, "ObjectId@", "ObjectId@"));
        }

        /// <summary>A shipped report, copied to a folder, as a definition with the parameters given.</summary>
        public static void Definition(string code, string reportFile, params CrystalReportDefinitionParameter[] parameters)
        {
            if (CrystalReportDefinitionController.Exist(code)) return;
            var folder = Folder();
            MoveEmbeddedController.MoveEmbeddedReport(folder, reportFile);
            CrystalReportDefinitionController.AddReportDefinitionToUdo(new CrystalReportDefinition(code, reportFile, string.Empty, Path.Combine(folder, reportFile), ReportDatasource.AsInReport,
                new List<CrystalReportDefinitionParameter>(parameters), string.Empty));
        }

        public static ReportAction Action(ReportAction action)
        {
            ReportActionController.AddReportActionToUdo(action);
            return action;
        }

        public static ReportAction Save(string code, ReportExportType type, string template)
        {
            return Action(new ReportAction(code, code, ReportActionType.SaveReport, string.Empty, false, reportActionSave: new ReportActionSave(code, type, template, false)));
        }

        public static ReportAction Print(string code, string printer)
        {
            return Action(new ReportAction(code, code, ReportActionType.PrintReport, string.Empty, true, reportActionPrint: new ReportActionPrint(printer, "2", false, "1", "9999")));
        }

        public static ReportAction Sql(string code, string sql)
        {
            return Action(new ReportAction(code, code, ReportActionType.SqlAction, string.Empty, false, reportActionSql: new ReportActionSql(sql)));
        }

        /// <summary>An e-mail action to a fixed address through the SMTP configuration given.</summary>
        public static ReportAction Email(string code, string to, SmtpConfiguration smtp)
        {
            SmtpConfigurationController.AddOrUpdate(smtp);
            var recipients = new List<ReportActionEmailRecipient> { new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, to, string.Empty) };
            var email = new ReportActionEmail(code, "Invoice $[$8.0.0]", "Please find the invoice attached", EmailBodyFormat.PlainText, ReportExportType.Pdf, "Invoice $[$8.0.0]", string.Empty,
                false, GroupType.DocLevel, EmailDeliveryMethod.Smtp, "N", recipients, smtp, EmailDeliveryMethod.Smtp, false, smtp, null, null, false, false, false, string.Empty, false, false, false);
            return Action(new ReportAction(code, code, ReportActionType.EmailReport, string.Empty, false, email));
        }

        /// <summary>
        /// The only active configuration (unless the others are kept): one line of a definition (CR-T1) with the actions given by the
        /// line's fields (U_BOY_PRINT, U_BOY_EMAIL, U_BOY_WORD, ...), for a configuration type.
        /// </summary>
        public static void Configuration(string category, string type, Dictionary<string, string> actions, bool keepOthers = false, string definition = "CR-T1")
        {
            Definition();
            if (!keepOthers) SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_85_REP_CONFIG] SET U_BOY_ACTIVE = 'N'");
            ReportConfigurationController.AddReportConfigurationToUdoWizard(-1, true, true, true, "Test " + type, category, type,
                new[] { new ReportConfigurationWizardLine(definition, null, null, null, null, null, null, null, null) });
            var docEntry = SAPbobsCOM.StandInDatabase.Query("SELECT MAX(DocEntry) FROM [@BOY_85_REP_CONFIG]").Rows[0][0];
            foreach (var action in actions)
            {
                SAPbobsCOM.StandInDatabase.Query("UPDATE [@BOY_85_REP_CONFIGL] SET U_" + action.Key + " = @a WHERE DocEntry = @d", "@a", action.Value, "@d", docEntry);
            }
            ReportConfigurationController.RefreshCachedConfigurations();
        }

        /// <summary>Chooses a menu as the client passes it to the module (before, then after unless stopped); returns BubbleEvent.</summary>
        public static bool Menu(Module module, string menuUid, B1Form form)
        {
            var before = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = true }, true);
            module.EventMenu(before, form);
            if (before.BubbleEvent)
            {
                module.EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = false }, true), form);
            }

            return before.BubbleEvent;
        }

        /// <summary>The texts a window shows once its hosted control has loaded (waiting up to ten seconds for the one expected).</summary>
        public static string Shown(System.Windows.Forms.Control window, string expected)
        {
            var shown = string.Empty;
            for (var i = 0; i < 100 && !shown.Contains(expected); i++)
            {
                if (i > 0) System.Threading.Thread.Sleep(100);
                shown = string.Join("\n", Texts(window));
            }

            return shown;
        }

        private static IEnumerable<string> Texts(System.Windows.Forms.Control control)
        {
            yield return control.Text;
            foreach (var text in control.Controls.Cast<System.Windows.Forms.Control>().ToList().SelectMany(Texts))
                yield return text;
        }

        /// <summary>Customer C20000 (Maxi Teq), with a balance of 250.</summary>
        public static void Customer()
        {
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OCRD WHERE CardCode = 'C20000'");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, GroupCode, LangCode, E_Mail, Balance) VALUES ('C20000', 'Maxi Teq', 'C', 100, 3, 'maxi@x.example', 250)");
        }

        /// <summary>Two open, unprinted invoices of C20000 (7 and 8) and a cancelled one (9), none in the delivery log.</summary>
        public static void Invoices()
        {
            Customer();
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM [@BOY_85_DEL_LOG]");
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OINV");
            foreach (var invoice in new[] { "7, 1007, 'N'", "8, 1008, 'N'", "9, 1009, 'Y'" })
            {
                SAPbobsCOM.StandInDatabase.Query("INSERT INTO OINV (DocEntry, DocNum, CardCode, CardName, DocDate, DocDueDate, DocTotal, Printed, DocStatus, CANCELED, isIns) " +
                                                 "VALUES (" + invoice.Substring(0, invoice.LastIndexOf(',')) + ", 'C20000', 'Maxi Teq', '2024-03-01', '2024-03-31', 100, 'N', 'O'," + invoice.Substring(invoice.LastIndexOf(',') + 1) + ", 'N')");
            }
        }

        /// <summary>An A/R invoice window (type 133) showing invoice 7 (number 1007) of customer C20000, in OK mode.</summary>
        public static B1Form Invoice()
        {
            Customer();
            SAPbobsCOM.StandInDatabase.Query("DELETE FROM OINV WHERE DocEntry = 7");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OINV (DocEntry, DocNum, CardCode, CntctCode) VALUES (7, 1007, 'C20000', 0)");
            var form = new B1Form("A/R Invoice", "133", BoFormBorderStyle.fbs_Fixed, 300, 200, false);
            var oinv = form.DBDatasources.Add("OINV");
            oinv.InsertRecord(0);
            oinv.SetValue("DocEntry", 0, "7");
            oinv.SetValue("DocNum", 0, "1007");
            oinv.SetValue("CardCode", 0, "C20000");
            form.EditTexts.Add("4", "Customer", "OINV", "CardCode", 80);
            form.EditTexts.Add("8", "No.", "OINV", "DocNum", 80);
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }
    }
}
