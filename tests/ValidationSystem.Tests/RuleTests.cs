/*
 * Each test stores a message function and a rule for its own client form type, opens a client
 * window whose item "4" holds a customer code, and raises events through the HostTest helpers. It
 * then reads App.MessageBoxTexts, which the HostTest constructor clears, so only the messages of
 * that test's events are seen. Rules and functions stay stored for the whole run. Distinct form
 * types keep one test's rule from firing on another test's window.
 */
using System.Collections.Generic;
using SAPbouiCOM;
using ValidationSystem.Control;
using ValidationSystem.Model;
using Xunit;

namespace ValidationSystem.Tests
{
    /// <summary>Stored rules run their universal function on the client's item, form data and menu events.</summary>
    public class RuleTests : HostTest
    {
        public RuleTests(StartedHost host) : base(host)
        {
        }

        /// <summary>Stores a rule as an import does and reloads the rules the module runs.</summary>
        private static void StoreRule(string name, string formType, BoEventTypes eventType, System.Action<ValidationConfig> fill)
        {
            // The empty configuration is filled in the order an import would: name, form type and
            // event first, then whatever the caller's fill sets (item, menu, condition, function).
            var rule = ValidationConfig.CreateEmptyConfiguration();
            rule.Name = name;
            rule.Trigger.FormType = formType;
            rule.Trigger.EventType = eventType;
            fill(rule);
            // Refresh follows the add, as StoreFunction does for functions, so the module's
            // handlers run against the rule just stored.
            UdoController.AddUdoObject(rule);
            ConfigurationController.Refresh();
        }

        [Fact]
        public void An_item_rule_without_condition_shows_its_message_and_blocks_the_press_of_its_item_only()
        {
            // The text holds the placeholder $[$4.0.0]; the assertion below expects it replaced by
            // the value of item "4", here C20000.
            StoreMessage("VAL_BLOCK", "Customer $[$4.0.0] is blocked", true);
            StoreRule("Block add", "70001", BoEventTypes.et_ITEM_PRESSED, r =>
            {
                // The trigger names item "1", so a press on any other item of the same window must
                // not run the function.
                r.Trigger.ItemUid = "1";
                r.NoCondition.UniversalFunction = "VAL_BLOCK";
            });
            var form = OpenClientForm("70001", "C20000");

            // Only the before phase is raised: a blocking message clears BubbleEvent there, which
            // is what Item returns.
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "2", true));
            Assert.Empty(App.MessageBoxTexts);

            // Pressing "1" on form 70001 matches the rule; the blocking message sets BubbleEvent
            // to false and shows "Customer C20000 is blocked".
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.MessageBoxTexts, t => t.StartsWith("Customer") && t.Contains("C20000") && t.Contains("is blocked"));
        }

        [Fact]
        public void A_form_data_rule_with_a_simple_condition_runs_only_when_the_item_value_matches()
        {
            StoreMessage("VAL_BIG", "Big customer", false);
            StoreRule("Big customer", "70002", BoEventTypes.et_FORM_DATA_ADD, r =>
            {
                // The trigger asks for a bubbling event; FormData raises the before phase with
                // BubbleEvent still true, so the rule is eligible.
                r.Trigger.BubbleEvent = Validation3State.True;
                r.ConditionType = ValidationConditionType.Simple;
                r.SimpleCondition.ItemUid = "4";
                // StartsWith with "C2" as a string: "C10000" fails and nothing is shown, "C20000"
                // passes and VAL_BIG runs.
                r.SimpleCondition.ConditionComparer = ValidationComparer.StartsWith;
                r.SimpleCondition.Value = "C2";
                r.SimpleCondition.ValueType = SBO.Businesslogic.DynamicItemDataFormatType.String;
                r.SimpleCondition.UniversalFunction = "VAL_BIG";
            });

            // The message is not blocking, so the add still bubbles (true) even when the condition
            // holds.
            Assert.True(FormData(OpenClientForm("70002", "C10000"), BoEventTypes.et_FORM_DATA_ADD, true));
            Assert.Empty(App.MessageBoxTexts);

            Assert.True(FormData(OpenClientForm("70002", "C20000"), BoEventTypes.et_FORM_DATA_ADD, true));
            Assert.Contains("Big customer", App.MessageBoxTexts);
        }

        [Fact]
        public void A_menu_rule_with_an_sql_condition_runs_the_function_of_the_result_the_sql_returns()
        {
            StoreMessage("VAL_KNOWN", "Known customer", false);
            StoreMessage("VAL_NEW", "New customer", false);
            StoreRule("Menu check", "70003", BoEventTypes.et_MENU_CLICK, r =>
            {
                // Two menu IDs in one field, separated by "; "; the test chooses the second of
                // them and expects a match.
                r.Trigger.MenuUid = "1282; 1281";
                r.ConditionType = ValidationConditionType.Advanced;
                // The SQL receives the value of item "4" through the placeholder; its single
                // result selects the condition line whose key equals it.
                r.SqlCondition.Sql = "SELECT CASE WHEN $[$4.0.0] = 'C20000' THEN 'KNOWN' ELSE 'NEW' END";
                r.SqlCondition.ConditionResults = new List<ValidationConfigLine> { new ValidationConfigLine("KNOWN", "VAL_KNOWN"), new ValidationConfigLine("NEW", "VAL_NEW") };
            });

            // Menu raises both the before and the after phase, yet exactly one message is
            // expected, so the rule runs on only one of them.
            Assert.True(Menu("1281", OpenClientForm("70003", "C20000")));
            Assert.Equal(new[] { "Known customer" }, App.MessageBoxTexts);

            // Cleared between windows so each Equal sees only the messages of its own menu choice.
            App.MessageBoxTexts.Clear();
            // C99999 is not C20000, so the CASE yields NEW and only VAL_NEW's text appears.
            Menu("1281", OpenClientForm("70003", "C99999"));
            Assert.Equal(new[] { "New customer" }, App.MessageBoxTexts);

            // A menu the rule does not name runs nothing.
            App.MessageBoxTexts.Clear();
            Menu("1288", OpenClientForm("70003", "C20000"));
            Assert.Empty(App.MessageBoxTexts);
        }

        [Fact]
        public void A_menu_rule_that_needs_a_bubbling_event_runs_on_the_menu()
        {
            StoreMessage("VAL_BUBBLE", "Menu chosen", false);
            StoreRule("Bubble check", "70005", BoEventTypes.et_MENU_CLICK, r =>
            {
                r.Trigger.MenuUid = "1282";
                // The rule is limited to a bubbling event; the menu's before phase bubbles, and
                // the message must still appear.
                r.Trigger.BubbleEvent = Validation3State.True;
                r.NoCondition.UniversalFunction = "VAL_BUBBLE";
            });

            // The BubbleEvent returned is not checked; only the message matters here.
            Menu("1282", OpenClientForm("70005", ""));

            Assert.Contains("Menu chosen", App.MessageBoxTexts);
        }

        [Fact]
        public void A_rule_whose_sql_fails_names_itself_in_the_error_shown()
        {
            StoreRule("Broken", "70004", BoEventTypes.et_MENU_CLICK, r =>
            {
                r.Trigger.MenuUid = "1282";
                r.ConditionType = ValidationConditionType.Advanced;
                // The query names a table that does not exist, so running the condition fails.
                r.SqlCondition.Sql = "SELECT Nothing FROM NoSuchTable";
                r.SqlCondition.ConditionResults = new List<ValidationConfigLine> { new ValidationConfigLine("X", "VAL_NONE") };
            });
            // The rule's DocEntry is read back after storing, because the error shown must carry
            // it as "ID=" followed by that number.
            var docEntry = ConfigurationController.GetConfigurationsByFormType("70004")[0].DocEntry;

            Menu("1282", OpenClientForm("70004", ""));

            Assert.Contains(App.MessageBoxTexts, t => t.Contains("ID=" + docEntry));
        }
    }
}
