/*
 * Tests that right-clicking a form of type "139" adds the configured menu entries whose condition
 * and form mode match, that choosing an entry runs its function, and that the entries go away
 * again. EntryUid reads the stored configuration to build each entry's menu ID. ClientForm,
 * RightClick and Menu come from HostTest. Each test ends with RightClick(..., false) so that no
 * entry is left in the menu for the next test.
 */
using System.Linq;
using RightClickMenuCreator.Control;
using Xunit;

namespace RightClickMenuCreator.Tests
{
    /// <summary>The stored configuration for sales orders, shown and run on right-click.</summary>
    public class RightClickMenuTests : HostTest
    {
        public RightClickMenuTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// Finds the configuration for form type "139" and its menu line at the given position,
        /// then builds the menu ID from that line's DocEntry and LineId. For example, DocEntry 3
        /// and LineId 2 give "BOY_I7_3_2". Single throws unless exactly one configuration and
        /// exactly one line match.
        /// </summary>
        private static string EntryUid(int position)
        {
            var line = ConfigurationController.GetConfigurations().Single(x => x.FormType == "139").Menues.Single(x => x.Position == position);
            return string.Format("BOY_I7_{0}_{1}", line.DocEntry, line.LineId);
        }

        [Fact]
        public void Right_click_shows_the_configured_entries_whose_sql_condition_matches()
        {
            var salesOrder = ClientForm("139");

            // With true the entries are added. With false (as below) they are removed again, which
            // the check that follows confirms.
            RightClick(salesOrder, true);

            Assert.True(App.Menus.Exists(EntryUid(0)));
            Assert.True(App.Menus.Exists(EntryUid(1)));
            // The entry at position 2 is configured, but its condition does not match this form,
            // so it must not appear.
            Assert.False(App.Menus.Exists(EntryUid(2)));

            RightClick(salesOrder, false);
            Assert.False(App.Menus.Exists(EntryUid(0)));
        }

        /// <summary>The SQL answers 'A', for which the entry names function 009: the posting periods window (menu 1596).</summary>
        [Fact]
        public void Choosing_an_entry_runs_the_function_it_names()
        {
            var salesOrder = ClientForm("139");
            RightClick(salesOrder, true);
            // Only output written after this count is searched, so lines from earlier tests cannot
            // satisfy the assertion.
            var before = App.Output.Count;

            Menu(EntryUid(1), salesOrder);

            Assert.Contains(App.Output.Skip(before), l => l.StartsWith("[menu] 1596"));
            RightClick(salesOrder, false);
        }

        [Fact]
        public void Entries_are_shown_only_in_the_form_modes_they_are_configured_for()
        {
            var salesOrder = ClientForm("139");
            // In find mode the entry at position 0 must be hidden while the entry at position 1 is
            // still shown. This is how the test checks the filter on configured form modes.
            salesOrder.SwitchToFind();

            RightClick(salesOrder, true);

            Assert.False(App.Menus.Exists(EntryUid(0)));
            Assert.True(App.Menus.Exists(EntryUid(1)));
            RightClick(salesOrder, false);
        }
    }
}
