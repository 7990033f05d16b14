/*
 * Exercises the add-subscribers window opened from its menu. A list, and optionally an interest
 * category, is picked in the window's combos, contacts are ticked by address in grid BOY_01, and
 * pressing item 1 sends them to the mailing-list service. One test covers the refusal when no list
 * is chosen. Another switches the configuration to batch mode, checks the confirmation box and the
 * closed window, and then reads the first row of the batch report. The batch setting is restored
 * in a finally block so later tests on the shared host run without batching.
 */
using System;
using B1MailChimp.Control;
using B1MailChimp.Model;
using B1MailChimp.View;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1MailChimp.Tests
{
    /// <summary>The add-subscribers window, one by one and as a batch, and the batch report.</summary>
    public class SubscriberTests : HostTest
    {
        public SubscriberTests(StartedHost host) : base(host)
        {
        }

        private B1Form OpenAddSubscribers()
        {
            // Menu sends both passes for the menu, and the newest window of the form type is the
            // one just opened.
            Menu("BOY_18_SUBR");
            return Last(AddSubscribersForm.FormType);
        }

        /// <summary>Ticks the contacts' rows in the window's grid (the client then puts the window in update mode).</summary>
        private static void Include(B1Form form, params string[] emails)
        {
            // Each address must already be offered in the grid, or the test fails with a message
            // naming it.
            foreach (var email in emails)
            {
                var row = RowOf(form, "BOY_01", "BOY_01d", email);
                Assert.True(row >= 0, email + " is not offered");
                form.DataTables["BOY_01"].SetValue("BOY_01a", row, "Y");
            }
            // A single switch to update mode after all the ticks, as the client does on the first
            // edit.
            form.SwitchToUpdate();
        }

        [Fact]
        public void Contacts_ticked_in_the_window_are_added_to_the_chosen_list_with_the_chosen_interests()
        {
            var listId = NewList();
            var topics = Store.AddInterestCategory(listId, "Topics", "checkboxes");
            var news = Store.AddInterest(listId, topics, "News");
            var offers = Store.AddInterest(listId, topics, "Offers");
            var anna = NewEmail("anna");
            var bo = NewEmail("bo");
            AddContact("C3", anna);
            AddContact("C3", bo);

            var form = OpenAddSubscribers();
            Pick(form, "BOY_06", "BOY_07", listId);
            Pick(form, "BOY_11", "BOY_09", topics);
            // Only News is ticked in interest table BOY_13, so Offers must be false or absent on
            // each member.
            form.DataTables["BOY_13"].SetValue("BOY_13b", RowOf(form, "BOY_13", "BOY_13a", "News"), "Y");
            Include(form, anna, bo);
            Assert.True(Press(form, "1"));

            foreach (var email in new[] { anna, bo })
            {
                Assert.Equal("subscribed", Member(listId, email).Status);
                Assert.True(Member(listId, email).Interests[news]);
                Assert.False(Member(listId, email).Interests.ContainsKey(offers) && Member(listId, email).Interests[offers]);
            }
            // Contacts already on a list are no longer offered.
            Assert.Equal(-1, RowOf(form, "BOY_01", "BOY_01d", anna));
        }

        [Fact]
        public void Adding_needs_a_list()
        {
            var carl = NewEmail("carl");
            AddContact("C4", carl);
            var form = OpenAddSubscribers();
            Include(form, carl);

            // With no list picked in BOY_06 the before pass is refused, so Press returns false and
            // never sends the after pass.
            Assert.False(Press(form, "1"));

            Assert.Contains("Please select a list before adding", App.StatusBarTexts);
        }

        [Fact]
        public void In_batch_mode_the_contacts_go_as_one_batch_which_the_batch_report_lists()
        {
            var configuration = ConfigurationController.Instance.GetConfiguration();
            // Keeps the key and the configuration ID and turns on only the last argument, which
            // switches on batch mode.
            ConfigurationController.Instance.UpdateConfiguration(new Configuration(configuration.ApiKey, true, configuration.ConfigurationId, true));
            try
            {
                var listId = NewList();
                var dora = NewEmail("dora");
                var emil = NewEmail("emil");
                AddContact("C5", dora);
                AddContact("C5", emil);
                var form = OpenAddSubscribers();
                Pick(form, "BOY_06", "BOY_07", listId);
                Include(form, dora, emil);

                // In batch mode the add goes through a message-box confirmation. Afterwards both
                // addresses are expected to be subscribed and the window closed.
                Assert.True(Press(form, "1"));

                Assert.Contains("Send the batch to mail chimp", App.MessageBoxTexts);
                Assert.Equal("subscribed", Member(listId, dora).Status);
                Assert.Equal("subscribed", Member(listId, emil).Status);
                Assert.Contains(form.UniqueID, App.ClosedForms);
            }
            finally
            {
                ConfigurationController.Instance.UpdateConfiguration(configuration);
            }

            Menu("BOY_18_BATCHRE");
            var report = Last(BatchReportForm.FormType);
            var batches = report.DataTables["BOY_E0_D01"];
            // Row 0 of BOY_E0_D01 is expected to be this batch: finished in A, 2 in B for the two
            // addresses, and 0 in D.
            Assert.Equal("finished", batches.GetValueAsString("A", 0));
            Assert.Equal("2", batches.GetValueAsString("B", 0));
            Assert.Equal("0", batches.GetValueAsString("D", 0));
        }
    }
}
