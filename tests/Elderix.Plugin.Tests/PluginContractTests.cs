/*
 * Checks the plug-in contract through a sample subclass of PluginAdapter, and the merge rules of
 * AddonEventFilter. SamplePlugin fills the adapter's own EventFilter and overrides only the menu
 * handler. The first test calls it through IPlugin, so every other handler is the adapter's
 * default. The other two tests use a fresh filter to show how form types for one event type are
 * merged.
 */
using System.Linq;
using Elderix.Plugin;
using SAPbouiCOM;
using Xunit;

namespace Elderix.Plugin.Tests
{
    /// <summary>A partner plug-in as partners write one: it overrides only what it needs.</summary>
    public class SamplePlugin : PluginAdapter
    {
        public override AddonEventFilter SetupEventFilter()
        {
            // Adds to the inherited EventFilter instead of making a new one; the first test relies
            // on the returned object being plugin.EventFilter.
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "139", "140");
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            EventFilter.CatchStatusbarEvent = true;
            return EventFilter;
        }

        public override void MenuEvent(ref MenuEvent pVal, out bool bubbleEvent)
        {
            // Blocks the menu it handles itself.
            bubbleEvent = pVal.MenuUID != "SAMPLE_MENU";
        }
    }

    public class PluginContractTests
    {
        [Fact]
        public void Plugin_declares_its_filter_and_handles_or_bubbles_events()
        {
            IPlugin plugin = new SamplePlugin();

            var filter = plugin.SetupEventFilter();
            var own = new MenuEvent { MenuUID = "SAMPLE_MENU" };
            var other = new MenuEvent { MenuUID = "1282" };
            ItemEvent item = null;
            plugin.MenuEvent(ref own, out var ownBubbles);
            plugin.MenuEvent(ref other, out var otherBubbles);
            // ItemEvent is not overridden, so this checks the adapter's default with a null event:
            // it must leave bubbling on.
            plugin.ItemEvent("F_1", ref item, out var itemBubbles);

            Assert.Same(plugin.EventFilter, filter);
            // Entries keep insertion order, one per event type: item press first, then menu click.
            Assert.Equal(new[] { BoEventTypes.et_ITEM_PRESSED, BoEventTypes.et_MENU_CLICK }, Enumerable.Range(0, filter.Count).Select(i => filter[i].EventType).ToArray());
            Assert.True(filter.CatchStatusbarEvent);
            Assert.False(ownBubbles);
            Assert.True(otherBubbles);
            Assert.True(itemBubbles);
        }

        [Fact]
        public void Filter_merges_form_types_per_event_and_skips_empty_and_repeated_ones()
        {
            var filter = new AddonEventFilter();

            // The empty string and the second "139" are dropped, so this entry holds only "139".
            filter.Add(BoEventTypes.et_ITEM_PRESSED, "139", "", "139");
            // An entry for an event type already present merges into it: "140" is appended and
            // "139" is skipped again, giving Count 1 and {"139", "140"}.
            filter.Add(new AddonFilterEntry(BoEventTypes.et_ITEM_PRESSED, "140", "139"));

            Assert.Equal(1, filter.Count);
            Assert.Equal(new[] { "139", "140" }, filter[0].FormTypes);
        }

        [Fact]
        public void Filter_entry_without_form_types_covers_all_forms_for_good()
        {
            var filter = new AddonEventFilter();

            filter.Add(BoEventTypes.et_FORM_LOAD, "139");
            // No form types means all forms. The "140" added next does not narrow it again, so
            // FormTypes stays empty.
            filter.Add(BoEventTypes.et_FORM_LOAD);
            filter.Add(BoEventTypes.et_FORM_LOAD, "140");

            Assert.Empty(filter[0].FormTypes);
        }
    }
}
