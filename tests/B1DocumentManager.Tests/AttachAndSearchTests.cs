/*
 * Tests that attach files to business partners and search for them, driving the module's own
 * handlers through the HostTest helpers on the shared started host. Attach files a freshly written
 * scan_1.pdf under a partner key with keywords, and SearchFiles runs a business-partner file
 * search. The windows are exercised as the client raises their events: a right-click entry opens a
 * window, items are set or chosen, then buttons are pressed. Host.Root and the database are shared
 * by every test in the collection, so each test either uses partner keys or file names of its own,
 * or sets shared configuration back at its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using B1DocumentManager.Control;
using B1DocumentManager.Control.Caches;
using B1DocumentManager.Model;
using SAPbouiCOM;
using Xunit;

namespace B1DocumentManager.Tests
{
    /// <summary>Attaching files to partners from client windows, searching files, client objects and activity attachments, the folders.</summary>
    public class AttachAndSearchTests : HostTest
    {
        public AttachAndSearchTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// Writes a new scan_1.pdf in a fresh temp folder and hands it to FileHandler.SaveFile with
        /// the "\Invoices" subfolder, partner name "Maxi Teq" and a Copy operation. The filed path
        /// it returns may hold backslashes, which callers comparing paths on this OS replace first.
        /// </summary>
        private static string Attach(string root, string key, Dictionary<string, string> keywords)
        {
            var source = Path.Combine(NewFolder(), "scan_1.pdf");
            File.WriteAllText(source, "pdf");
            return FileHandler.SaveFile(new SaveFileParams(source, root, "\\Invoices", key, "Maxi Teq", keywords, FileOperationType.Copy));
        }

        /// <summary>
        /// Only the term, partner, keywords and first day vary; every other option is fixed. The
        /// omitted from date is default(DateTime), which equals DateTime.MinValue, and the to date
        /// is DateTime.MinValue as well.
        /// </summary>
        private static List<SearchResult> SearchFiles(string term, string partner, KeywordCollection keywords, DateTime from = default(DateTime))
        {
            var options = new SearchOptions(RootType.BusinessPartner, term, from, DateTime.MinValue, partner, keywords, "", new KeywordCollection(), true,
                new List<string>(), false, "", "", false, false);
            return new SearchController(options).Search();
        }

        [Fact]
        public void Attaching_from_a_sales_orders_right_click_entry_files_the_chosen_file_under_the_partner_with_the_order_as_keyword()
        {
            var order = OpenSalesOrder("C20000", "7");
            // The attach entry is chosen between the before and after passes, while the
            // right-click entries added on the before pass still exist.
            var entries = RightClick(order, whileOpen: () => Menu("BOY_95_05", order));

            Assert.Contains("BOY_95_05", entries);
            Assert.Contains("BOY_95_03", entries);
            var form = Last("BOY_ATTACH");
            // The customer shown on the order window (item "4") is copied into the attach window's
            // link field.
            Assert.Equal("C20000", form.UserDatasources["BOY_21"].ValueAsString);
            // The order window's own keyword: the document keyword shows the order.
            Assert.Equal("17", form.UserDatasources["BOY_BD0_3"].ValueAsString);
            Assert.Equal("7", form.UserDatasources["BOY_BD0_4"].ValueAsString);

            // Saving before any file is chosen is refused with a status text, and the window stays
            // open.
            Press(form, "BOY_11a");
            Assert.Contains("No file selected", App.StatusBarTexts);

            // The user picks the link type (the client raises the combo's event, which lists the
            // type's templates and clears the link) and the partner again from its list.
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_13", false, itemChanged: true);
            // The combo event cleared the partner link that the order window had filled in.
            Assert.Equal("", form.UserDatasources["BOY_21"].ValueAsString);
            Choose(form, "BOY_3", "BOY_27", "SELECT CardCode, CardName FROM OCRD WHERE CardCode = 'C20000'");
            // The chosen project shows up in the saved name as "_PRJ_P1".
            Choose(form, "BOY_BD1_1", "BOY_BD1_5", "SELECT 'P1' AS PrjCode");
            var source = Path.Combine(NewFolder(), "receipt.pdf");
            File.WriteAllText(source, "pdf");
            // The answer is queued before BOY_10 is pressed, so the "Open" dialog that press
            // raises returns this path.
            AnswerDialog("Open", source);
            Press(form, "BOY_10");
            // The expected target path is read from the window before saving, so the check below
            // compares it with the file actually written.
            var preview = Path.Combine(form.UserDatasources["BOY_33"].ValueAsString, form.UserDatasources["BOY_34"].ValueAsString);
            Press(form, "BOY_11a");

            Assert.Contains("File saved successfully", App.StatusBarTexts);
            // Single() needs exactly one receipt* file under the shared root, so no other test may
            // file a name starting with "receipt".
            var saved = Directory.GetFiles(Host.Root, "receipt*", SearchOption.AllDirectories).Single();
            Assert.Equal(preview, saved);
            // Traced: "receipt" plus the order keyword "_ORD-17_7" plus the project "_PRJ_P1",
            // then the ".pdf" extension.
            Assert.Equal("receipt_ORD-17_7_PRJ_P1.pdf", Path.GetFileName(saved));
            Assert.Contains("C20000 - Maxi Teq", saved);
            // The chosen file stays where it was.
            Assert.True(File.Exists(source));
            // A successful save closes the attach window.
            Assert.Null(Last("BOY_ATTACH"));
        }

        [Fact]
        public void A_search_from_a_sales_orders_right_click_entry_finds_files_orders_and_activity_attachments_opens_the_order_and_removes_a_file()
        {
            // Order DocEntry 5 carries DocNum 7, so the checks below can tell the key apart from
            // the number shown on the window.
            Query("INSERT INTO ORDR (DocEntry, DocNum, CardCode, CardName, DocDate, TaxDate, DocStatus) VALUES (5, 7, 'C20000', 'Maxi Teq', '2026-03-02', '2026-03-02', 'O')");
            Query("INSERT INTO OCLG (ClgCode, CardCode, AtcEntry) VALUES (1, 'C20000', 3)");
            // The activity of C20000 points at attachment entry 3, whose line gives folder, name
            // and extension separately.
            Query("INSERT INTO ATC1 (AbsEntry, Line, trgtPath, FileName, FileExt, Date) VALUES (3, 1, '/srv/attachments', 'Maxi Teq receipt', 'pdf', '2026-03-02')");
            // Backslashes are replaced so the path matches the form in which the search results
            // hold it on this OS.
            var filed = Attach(Host.Root, "C20000", new Dictionary<string, string> { { "ORD-17", "7" } }).Replace('\\', Path.DirectorySeparatorChar);
            var order = OpenSalesOrder("C20000", "7");

            RightClick(order, whileOpen: () => Menu("BOY_95_03", order));
            var form = Last("BOY_95_SEARCH");
            Assert.Equal("C20000", form.UserDatasources["BOY_36"].ValueAsString);
            Assert.Equal("7", form.UserDatasources["BOY_BD0_4"].ValueAsString);
            // The keyword's link arrow opens the order in the client.
            Press(form, "BOY_BD0_6");
            // Exactly one order window with key 5 is open at this point.
            Assert.Single(App.Forms.Cast<Form>(), f => f.TypeEx == "17" && f.ObjectKey == "5");
            form.UserDatasources["BOY_35"].ValueAsString = "Maxi Teq";
            Press(form, "BOY_31");

            var table = form.DataTables["BOY_16"];
            // Each result row is kept with its index, so rows can be matched later by type, path
            // or key.
            var rows = Enumerable.Range(0, table.Rows.Count).Select(i => new { Row = i, Type = table.GetValueAsString("BOY_17", i), Path = table.GetValueAsString("BOY_45", i), Key = table.GetValueAsString("BOY_46", i) }).ToList();
            Assert.Contains(rows, r => r.Type == "FILE" && r.Path == filed);
            // The activity attachment's path is built from its folder, name and extension:
            // "/srv/attachments" joined with "Maxi Teq receipt.pdf".
            Assert.Contains(rows, r => r.Type == "FILE" && r.Path == Path.Combine("/srv/attachments", "Maxi Teq receipt.pdf"));
            // The order row's key is the DocEntry 5, not the DocNum 7.
            var orderRow = Assert.Single(rows, r => r.Type == "17");
            Assert.Equal("5", orderRow.Key);

            // The before pass of the matrix link is cancelled, and the module opens a second
            // window for the same order itself.
            Assert.False(Item(form, BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_30", true, "BOY_61", orderRow.Row));
            Assert.Equal(2, App.Forms.Cast<Form>().Count(f => f.TypeEx == "17" && f.ObjectKey == "5"));

            var fileRow = rows.Single(r => r.Path == filed).Row;
            string[] entries;
            // The removal entry clicks a button on the search window, and that item event reaches
            // the module only while this subscription lasts.
            using (PassItemEvents(form))
            {
                entries = RightClick(form, "BOY_30", "BOY_18", fileRow, () => Menu("BOY_95_REM_FILE", form));
            }
            Assert.Contains("BOY_95_REM_FILE", entries);
            // Removal deletes the file from disk and drops its row from the result table.
            Assert.False(File.Exists(filed));
            Assert.DoesNotContain(Enumerable.Range(0, table.Rows.Count), i => table.GetValueAsString("BOY_45", i) == filed);
        }

        [Fact]
        public void A_search_finds_a_sales_order_added_through_the_DI_API_by_its_partners_name_and_in_a_period_holding_today()
        {
            var company = SBO.DI.Connection.SboCompany;
            var partner = (SAPbobsCOM.BusinessPartners)company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
            partner.CardCode = "C40000";
            partner.CardName = "Nova Lux";
            // A return value of 0 from Add means the DI API added the object.
            Assert.Equal(0, partner.Add());
            var order = (SAPbobsCOM.Documents)company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oOrders);
            order.CardCode = "C40000";
            order.Lines.Quantity = 24;
            order.Lines.Price = 19.50;
            Assert.Equal(0, order.Add());

            // The period runs from yesterday to tomorrow so that it holds today's order date, and
            // the object-type list holds "17".
            var found = new SearchController(new SearchOptions(RootType.BusinessPartner, "Nova Lux", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(1), "C40000", new KeywordCollection(), "",
                new KeywordCollection(), false, new List<string> { "17" }, true, "", "", false, false)).Search();

            // GetNewObjectKey gives the key of the order just added, which must be the key of the
            // single type "17" result.
            Assert.Equal(company.GetNewObjectKey(), Assert.Single(found, r => r.ObjectType == "17").ObjectKey);
        }

        [Fact]
        public void Attaching_copies_the_file_into_the_partner_folder_with_its_keywords_under_a_free_name()
        {
            // A fresh root keeps other tests' files out of the name collision check.
            var root = NewFolder();

            var first = Attach(root, "C20000", new Dictionary<string, string> { { "Prj", "P_1" } });
            var second = Attach(root, "C20000", new Dictionary<string, string> { { "Prj", "P_1" } });

            // Underscores inside the name and the value become hyphens, since underscores separate
            // the parts: "scan_1" gives "scan-1" and "P_1" gives "P-1".
            Assert.Equal("scan-1_Prj_P-1.pdf", Path.GetFileName(first));
            // The second file with an equal name gets "-1" before its extension instead of
            // overwriting the first.
            Assert.Equal("scan-1_Prj_P-1-1.pdf", Path.GetFileName(second));
            Assert.True(File.Exists(first));
            Assert.Contains("C20000 - Maxi Teq", Path.GetDirectoryName(first));
        }

        [Fact]
        public void A_file_search_finds_the_partner_files_matching_term_and_keywords()
        {
            // Partner keys C21000 and C31000 are used by no other test, so the Single() checks
            // below count only these two files.
            Attach(Host.Root, "C21000", new Dictionary<string, string> { { "Ref", "R1" } });
            Attach(Host.Root, "C31000", new Dictionary<string, string> { { "Ref", "R2" } });

            var found = SearchFiles("scan", "C21000", new KeywordCollection());
            // With an empty term and partner, the search matches on the keyword alone, across
            // every partner.
            var byKeyword = SearchFiles("", "", new KeywordCollection { { "Ref", "R2" } });

            Assert.Contains("C21000", Assert.Single(found).FilePath);
            Assert.Contains("C31000", Assert.Single(byKeyword).FilePath);
            // A term that no file name contains finds nothing.
            Assert.Empty(SearchFiles("invoice-x", "C21000", new KeywordCollection()));
            // A period with only its first day set has no upper bound.
            Assert.Single(SearchFiles("scan", "C21000", new KeywordCollection(), DateTime.Today.AddDays(-1)));
        }

        [Fact]
        public void The_folder_window_refuses_a_missing_root_folder_and_saves_an_existing_one()
        {
            Menu("BOY_95_01");
            var form = Last("BOY_95_CONFIG");
            // The window shows the root folder the host configured.
            Assert.Equal(Host.Root, form.EditTexts["BOY_3"].ValueAsString);
            form.EditTexts["BOY_3"].ValueAsString = Path.Combine(Host.Root, "missing");
            form.SwitchToUpdate();

            // Saving a root folder that does not exist is refused, and the message box names the
            // path.
            Assert.False(Press(form, "1"));
            Assert.Contains(App.MessageBoxTexts, t => t.Contains("missing"));

            var items = NewFolder();
            form.EditTexts["BOY_3"].ValueAsString = Host.Root;
            form.EditTexts["BOY_4"].ValueAsString = items;
            Press(form, "1");
            // The items root is stored in the Setup row of the configuration table, and the
            // controller reads the same value back.
            Assert.Equal(items, Query("SELECT U_BOY_ITM_ROOT FROM [@BOY_95_CONFIG] WHERE Code = 'Setup'").Rows[0][0]);
            Assert.Equal(items, FolderConfigurationController.GetConfiguration().ItemsRootFolder);
            // Both roots are set back to Host.Root so that later tests see the host's
            // configuration.
            FolderConfigurationController.UpdateConfiguration(new FolderConfig(Host.Root, Host.Root, true, true));
        }
    }
}
