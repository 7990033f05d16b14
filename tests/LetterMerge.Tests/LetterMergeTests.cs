using System;
using System.IO;
using System.Linq;
using LetterMerge.Control;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace LetterMerge.Tests
{
    /// <summary>
    /// Merges letters through the module's windows; the word processor is the text stand-in
    /// (stubs/OfficeWord).
    /// </summary>
    public class LetterMergeTests : HostTest
    {
        public LetterMergeTests(StartedHost host) : base(host)
        {
        }

        /// <summary>Opens the mass merge window and fills its list from the "all customers" selection.</summary>
        private B1Form OpenMassMerge()
        {
            Menu(MenuItems.MassLetterMerge);
            var form = Last(View.MassLetterMergeForm.FormType);
            form.UserDatasources["BOY_19U"].ValueAsString = "00000000";
            // Only the after pass is raised, with ItemChanged set, after the selection is already
            // in the combo's datasource; the mass merge test checks that this fills BOY_26 with
            // both partners.
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_19", false, true);
            return form;
        }

        [Fact]
        public void Mass_merge_saves_one_document_for_the_chosen_partners_and_an_activity_each_with_it_attached()
        {
            var form = OpenMassMerge();
            Assert.Equal(2, form.DataTables["BOY_26"].Rows.Count);
            // The helper thread must start before BOY_11 is pressed, because that press opens the
            // Open dialog the thread waits for and answers.
            AnswerOpenDialog(Template("Dear <<CPRS FIRSTNAME>> at <<CardName>> (<<CardCode>>)"));
            Press(form, "BOY_11");
            var defaults = form.DBDatasources["@BOY_20_BFCFGD"];
            defaults.SetValue("U_BOY_AMFT", "2");
            defaults.SetValue("U_BOY_SAA", "Y");
            defaults.SetValue("U_BOY_AMF", "Y");
            form.UserDatasources["BOY_28U"].ValueAsString = "Welcome letter";

            Press(form, "BOY_10");

            var merged = Directory.GetFiles(Folder, "Merge_*.doc").Single();
            var letters = File.ReadAllText(merged).Split('\f');
            Assert.Equal(2, letters.Length);
            Assert.Contains("Dear Ann at Acme Ltd (C001)", letters);
            // C002 has an empty contact person and no OCPR rows, so the first-name field merges to
            // nothing and leaves two spaces.
            Assert.Contains("Dear  at Bolt Inc (C002)", letters);
            // The merged file is stored as one attachment, and every activity must point at that
            // same entry; both sides are compared as strings.
            var attachment = Query("SELECT AbsEntry FROM ATC1 WHERE FileName = '" + Path.GetFileName(merged) + "'").Rows[0][0];
            var activities = Query("SELECT CardCode, AtcEntry, Details FROM OCLG ORDER BY CardCode").Rows.Cast<System.Data.DataRow>().ToList();
            Assert.Equal(new object[] { "C001", "C002" }, activities.Select(a => a["CardCode"]));
            Assert.All(activities, a => Assert.Equal(Convert.ToString(attachment), Convert.ToString(a["AtcEntry"])));
            Assert.All(activities, a => Assert.Equal("Welcome letter", a["Details"]));
            Assert.EndsWith("Activities saved: 2", App.MessageBoxTexts.Last());
        }

        /// <summary>BOY_13: save as activity; BOY_20: the activity field it enables. The client raises the press before the box changes.</summary>
        [Fact]
        public void Ticking_save_as_activity_enables_the_activity_fields()
        {
            var form = OpenMassMerge();
            Assert.False(form.CheckBoxes["BOY_13"].Checked);

            // Before pass, then the box changes, then after pass, the order in which the client
            // raises them.
            Item(form, BoEventTypes.et_ITEM_PRESSED, "BOY_13", true);
            form.CheckBoxes["BOY_13"].Checked = true;
            Item(form, BoEventTypes.et_ITEM_PRESSED, "BOY_13", false);

            Assert.True(form.GetItem("BOY_20").Enabled);
        }

        [Fact]
        public void Mass_merge_refuses_a_file_that_is_not_a_word_document()
        {
            var form = OpenMassMerge();
            var text = Path.Combine(Folder, "letter.txt");
            File.WriteAllText(text, "x");
            form.UserDatasources["BOY_24U"].ValueAsString = text;
            form.UserDatasources["BOY_08U"].ValueAsString = "2";

            Press(form, "BOY_10");

            Assert.Equal(text + " Invalid file extension", App.StatusBarTexts.Last());
        }

        /// <summary>The client's business partner window (134) showing a partner; its load event reaches the module first.</summary>
        private B1Form OpenPartner(string cardCode)
        {
            // Builds the client's partner window (type 134) with its OCRD datasource and Activity
            // button 271; the before-pass load event comes first so the module can add BOY_20_LM,
            // and the partner is loaded afterwards in OK mode.
            var form = new B1Form("Business Partner Master Data", "134", BoFormBorderStyle.fbs_Sizable, 600, 400, true);
            form.DBDatasources.Add("OCRD");
            form.Buttons.Add("271", "Activity");
            Item(form, BoEventTypes.et_FORM_LOAD, "", true);
            form.DBDatasources["OCRD"].Query(new B1Conditions("CardCode", cardCode));
            form.Mode = BoFormMode.fm_OK_MODE;
            return form;
        }

        [Fact]
        public void The_partner_window_merges_its_partner_for_the_chosen_contact_with_the_default_template()
        {
            // The template is marked default 'Y', and the cache is refreshed so the inserted row
            // is seen; the window is expected to preselect P1.
            Query("INSERT INTO [@BOY_20_BFCFG] (Code, Name, U_BOY_DESC, U_BOY_PATH, U_BOY_DEFA) VALUES ('P1', 'P1', 'Personal', '" + Template("Hello <<CPRS FIRSTNAME>> of <<CardName>>") + "', 'Y')");
            ConfigurationFileController.RefreshCache();
            var partner = OpenPartner("C001");

            Press(partner, "BOY_20_LM");
            var form = Last(View.SingleLetterMergeForm.FormType);
            Assert.Equal("P1", form.UserDatasources["BOY_02U"].ValueAsString);
            // Contact code 2 is Carl Berg of C001, so the letter uses Carl rather than the
            // partner's contact person Ann.
            form.UserDatasources["BOY_03U"].ValueAsString = "2";
            Press(form, "BOY_01");

            Assert.Equal("Hello Carl of Acme Ltd", Microsoft.Office.Interop.Word.ApplicationClass.Shown.Last());

            // With no template chosen the press is refused with a status bar message and nothing
            // is merged.
            form.UserDatasources["BOY_02U"].ValueAsString = string.Empty;
            Press(form, "BOY_01");
            Assert.Equal("A file must be chosen", App.StatusBarTexts.Last());
        }

        [Fact]
        public void The_partner_window_merges_the_chosen_one_of_two_contacts_added_through_the_DI_API()
        {
            var partner = (SAPbobsCOM.BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners);
            partner.CardCode = "C003";
            partner.CardName = "Dune Co";
            partner.ContactEmployees.Name = "Eva Holm";
            partner.ContactEmployees.FirstName = "Eva";
            // Add() on the contact lines closes Eva's line and starts a new one; Finn's values
            // stay on it and are saved by partner.Add, which returns 0 on success.
            partner.ContactEmployees.Add();
            partner.ContactEmployees.Name = "Finn Dahl";
            partner.ContactEmployees.FirstName = "Finn";
            Assert.Equal(0, partner.Add());
            // P2 is not a default template, so the test picks it explicitly.
            Query("INSERT INTO [@BOY_20_BFCFG] (Code, Name, U_BOY_DESC, U_BOY_PATH, U_BOY_DEFA) VALUES ('P2', 'P2', 'Contact', '" + Template("Hi <<CPRS FIRSTNAME>>") + "', 'N')");
            ConfigurationFileController.RefreshCache();

            Press(OpenPartner("C003"), "BOY_20_LM");
            var form = Last(View.SingleLetterMergeForm.FormType);
            form.UserDatasources["BOY_02U"].ValueAsString = "P2";
            // The contact code comes from the database, so it is looked up by name rather than
            // assumed.
            form.ComboBoxes["BOY_03"].SelectByValue(Convert.ToString(Query("SELECT CntctCode FROM OCPR WHERE Name = 'Finn Dahl'").Rows[0][0]));
            Press(form, "BOY_01");

            Assert.Equal("Hi Finn", Microsoft.Office.Interop.Word.ApplicationClass.Shown.Last());
        }

        [Fact]
        public void The_configuration_window_stores_a_new_template_and_removes_one_whose_path_is_cleared()
        {
            Menu(View.ConfigurationForm.MenuUid);
            var form = Last(View.ConfigurationForm.FormType);
            var rows = form.DataTables["BOY_03"];
            // BOY_01 appends an empty row to the grid's table, and the new row is the last one.
            Press(form, "BOY_01");
            var row = rows.Rows.Count - 1;
            var path = Template("Hello");
            rows.SetValue("Description", row, "Welcome");
            rows.SetValue("Path", row, path);

            Press(form, "1");

            // The row's code is read only after the save, which is when it is filled in.
            var code = rows.GetValueAsString("Code", row);
            Assert.Equal("Welcome", Query("SELECT U_BOY_DESC FROM [@BOY_20_BFCFG] WHERE Code = '" + code + "' AND U_BOY_PATH = '" + path + "'").Rows[0][0]);

            // Clearing the path and saving again removes the template's row.
            rows.SetValue("Path", row, string.Empty);
            Press(form, "1");
            Assert.Equal(0, Query("SELECT 1 FROM [@BOY_20_BFCFG] WHERE Code = '" + code + "'").Rows.Count);
        }
    }
}
