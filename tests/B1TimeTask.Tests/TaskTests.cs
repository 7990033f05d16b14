/*
 * These tests cover the task window and the task entries that the module adds to the sales order's
 * right-click menu. AddOrder creates an order through the DI API, and OpenOrder builds a sales
 * order form bound to only the line fields the tests need. RightClick calls the module's
 * right-click handler directly, so the tests can check which menu entries a line gets and then run
 * them through Menu. Results are checked in the task cache and by querying the task table and the
 * RDR1 lines.
 */
using System;
using System.Linq;
using B1TimeTask.Control;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace B1TimeTask.Tests
{
    /// <summary>The task window and the sales order's right-click entries.</summary>
    public class TaskTests : HostTest
    {
        public TaskTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void A_new_task_names_its_missing_fields_and_once_complete_is_added_and_cached()
        {
            // A new task opens in add mode, with status O and the current user's employee, Ann, as
            // owner.
            Menu("BOY_38_TASK");
            var form = Last("BOY_38_TASK");
            var task = form.DBDatasources["@BOY_38_TASK"];
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);
            Assert.Equal("O", task.GetValueAsString("U_BOY_STAT"));
            Assert.Equal(Ann.ToString(), task.GetValueAsString("U_BOY_OWNER"));

            // Pressing OK on the empty form is refused, and the status text lists each missing
            // field in brackets.
            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.StatusBarTexts, t => t.StartsWith("The following fields are missing") && t.Contains("[Name]") && t.Contains("[Connection]"));

            // BOY_48 is set to 2 and its combo-select event raised before choosing through BOY_40.
            // Choosing C20000 then fills the partner name.
            form.ComboBoxes["BOY_48"].SetDatasourceValue("2");
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_48", false);
            Choose(form, "BOY_24", "BOY_40", "SELECT CardCode FROM OCRD WHERE CardCode = 'C20000'");
            Assert.Equal("Maxi Teq", task.GetValueAsString("U_BOY_BP_N"));
            task.SetValue("U_BOY_NAME", "Window task");
            task.SetValue("U_BOY_BILLT", "1");
            task.SetValue("U_BOY_INV_FORM", "1");
            task.SetValue("U_BOY_ITM", "S100");
            // With name, billing type, invoice form and item filled, the before-event press
            // passes; PressOk then adds the task.
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));

            PressOk(form);
            // The highest DocEntry is taken as the task just added.
            var docEntry = Count("SELECT MAX(DocEntry) FROM [@BOY_38_TASK]");

            Assert.Equal("Window task", TaskController.GetTaskByDocEntry(docEntry).Name);
            Assert.Equal("C20000", TaskController.GetTaskByDocEntry(docEntry).ConnectedObject.CardCode);
            // The start date defaults to today.
            Assert.Equal(DateTime.Today, Query("SELECT U_BOY_ST_DT FROM [@BOY_38_TASK] WHERE DocEntry = " + docEntry).Rows[0][0]);
        }

        /// <summary>A sales order for the customer with one open line per description, entered as the client does.</summary>
        private static int AddOrder(params string[] lines)
        {
            // A new Documents object already holds one empty line, so Lines.Add is called only
            // from the second description on. Three descriptions give two Add calls.
            var order = (SAPbobsCOM.Documents)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oOrders);
            order.CardCode = "C20000";
            order.CardName = "Maxi Teq";
            order.DocCurrency = "EUR";
            for (var n = 0; n < lines.Length; n++)
            {
                if (n > 0) order.Lines.Add();
                order.Lines.ItemCode = "S100";
                order.Lines.ItemDescription = lines[n];
                order.Lines.Quantity = 4;
                order.Lines.ShipDate = new DateTime(2026, 4, 30);
            }

            // Add returns 0 on success, and GetNewObjectKey then gives the new DocEntry as text.
            Assert.Equal(0, order.Add());
            var docEntry = int.Parse(SBO.DI.Connection.SboCompany.GetNewObjectKey());
            // The order and its lines are forced open and any task link on the lines is cleared,
            // so each line starts unlinked.
            Query("UPDATE ORDR SET DocStatus = 'O' WHERE DocEntry = " + docEntry);
            Query("UPDATE RDR1 SET LineStatus = 'O', U_BOY_38_TASK_ID = NULL WHERE DocEntry = " + docEntry);
            return docEntry;
        }

        /// <summary>The client's sales order window showing the order (its form-load event reaches the module first).</summary>
        private B1Form OpenOrder(int docEntry)
        {
            // The form-load event is raised right after the form is created, before its data
            // sources and matrix exist, so the module handles the load first.
            var form = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 400, true);
            Item(form, BoEventTypes.et_FORM_LOAD, "", true);
            form.DBDatasources.Add("ORDR");
            form.DBDatasources.Add("RDR1");
            form.Matrixes.Add("38", 500, 200, BoMatrixSelect.ms_Auto);
            var matrix = (Matrix)App.Forms.Item(form.UniqueID).Items.Item("38").Specific;
            // Each entry holds a column UID and an RDR1 field, separated by a colon. Only item
            // code, line status and task link are bound.
            foreach (var column in new[] { "1:ItemCode", "40:LineStatus", "U_BOY_38_TASK_ID:U_BOY_38_TASK_ID" })
            {
                matrix.Columns.Add(column.Split(':')[0], BoFormItemTypes.it_EDIT).DataBind.SetBound(true, "RDR1", column.Split(':')[1]);
            }
            ShowOrder(form, docEntry);
            return form;
        }

        private static void ShowOrder(B1Form form, int docEntry)
        {
            // This reloads the header and lines of the order, refills matrix 38 from RDR1 and sets
            // OK mode, so links written to RDR1 appear on the form.
            form.DBDatasources["ORDR"].Query(new B1Conditions("DocEntry", docEntry.ToString()));
            form.DBDatasources["RDR1"].Query(new B1Conditions("DocEntry", docEntry.ToString()));
            form.Matrixes["38"].LoadFromDataSource();
            form.Mode = BoFormMode.fm_OK_MODE;
        }

        private void RightClick(B1Form form, int row)
        {
            // The module's right-click handler is called with a before-action event on matrix 38
            // at the given row. The entries it adds depend on that line's task link.
            Host.Module.EventRightClick(new SBO.UI.Events.B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = "38", Row = row, BeforeAction = true }, true), form);
        }

        [Fact]
        public void A_sales_order_line_is_linked_to_a_new_task_which_it_then_opens_and_unlinks()
        {
            var docEntry = AddOrder("Install printers");
            var order = OpenOrder(docEntry);

            // An unlinked line must offer adding a task but not opening one.
            RightClick(order, 1);
            Assert.True(App.Menus.Exists("BOY_38_ORDER_LINE_ADD"));
            Assert.False(App.Menus.Exists("BOY_38_GOTOTASK"));
            Menu("BOY_38_ORDER_LINE_ADD", order);

            var form = Last("BOY_38_TASK");
            var task = form.DBDatasources["@BOY_38_TASK"];
            // The task window opened from the line is filled with connection type 17 and named
            // after the line description.
            Assert.Equal("17", task.GetValueAsString("U_BOY_CONNOBJ"));
            Assert.Equal("Install printers", task.GetValueAsString("U_BOY_NAME"));
            task.SetValue("U_BOY_BILLT", "1");
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            PressOk(form);
            var taskId = Count("SELECT MAX(DocEntry) FROM [@BOY_38_TASK]");
            // After the add, the line's U_BOY_38_TASK_ID holds the new task's DocEntry.
            Assert.Equal(taskId, Count("SELECT U_BOY_38_TASK_ID FROM RDR1 WHERE DocEntry = " + docEntry));

            // The order is reloaded so the form shows the new link before the next right-click;
            // now the go-to entry exists and opens the task in OK mode.
            ShowOrder(order, docEntry);
            RightClick(order, 1);
            Assert.True(App.Menus.Exists("BOY_38_GOTOTASK"));
            Menu("BOY_38_GOTOTASK", order);
            var opened = Last("BOY_38_TASK");
            Assert.Equal(BoFormMode.fm_OK_MODE, opened.Mode);
            Assert.Equal("Install printers", opened.DBDatasources["@BOY_38_TASK"].GetValueAsString("U_BOY_NAME"));

            RightClick(order, 1);
            Menu("BOY_38_ORDER_LINE_REM", order);
            // Removing the link empties the task ID cell of row 1 on the open order form.
            Assert.Equal(string.Empty, order.Matrixes["38"].Columns["U_BOY_38_TASK_ID"].GetValueAsString(1));
        }

        [Fact]
        public void Tasks_are_made_for_several_sales_order_lines_once_each_has_a_billing_type()
        {
            var docEntry = AddOrder("Plan", "Build");
            var order = OpenOrder(docEntry);
            RightClick(order, 1);
            // Running the several-lines entry from a line of a two-line order opens BOY_38_LTTM
            // with one row per line.
            Menu("BOY_38_ORDER_LINE_ADDM", order);

            var form = Last("BOY_38_LTTM");
            var lines = form.DataTables["BOY_DT1"];
            Assert.Equal(2, lines.Rows.Count);
            // Both lines are included but have no billing type, so the first press is refused.
            lines.SetValue("BOY_DT1c", 0, "Y");
            lines.SetValue("BOY_DT1c", 1, "Y");
            Press(form, "BOY_BT1");
            Assert.Equal("One or more included lines is missing a billing type", App.StatusBarTexts.Last());

            // With billing types 1 and 3 set, the press creates one task per line. Each task is
            // named after its line description, in LineNum order.
            lines.SetValue("BOY_DT1h", 0, 1);
            lines.SetValue("BOY_DT1h", 1, 3);
            Press(form, "BOY_BT1");

            Assert.Equal("Tasks were created successfully", App.StatusBarTexts.Last());
            var linked = Query("SELECT T1.U_BOY_NAME FROM RDR1 T0 JOIN [@BOY_38_TASK] T1 ON T1.DocEntry = T0.U_BOY_38_TASK_ID WHERE T0.DocEntry = " + docEntry + " ORDER BY T0.LineNum");
            Assert.Equal(new object[] { "Plan", "Build" }, linked.Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
        }

        [Fact]
        public void Fractional_budget_hours_of_a_sales_order_line_are_kept_on_its_new_task()
        {
            var docEntry = AddOrder("Half a day");
            var order = OpenOrder(docEntry);
            RightClick(order, 1);
            Menu("BOY_38_ORDER_LINE_ADDM", order);

            var form = Last("BOY_38_LTTM");
            var lines = form.DataTables["BOY_DT1"];
            lines.SetValue("BOY_DT1c", 0, "Y");
            lines.SetValue("BOY_DT1h", 0, 1);
            // Setting 2.5 budget hours in BOY_DT1g must carry over unrounded to the task's
            // U_BOY_HOURS.
            lines.SetValue("BOY_DT1g", 0, 2.5);
            Press(form, "BOY_BT1");

            var hours = Query("SELECT T1.U_BOY_HOURS FROM RDR1 T0 JOIN [@BOY_38_TASK] T1 ON T1.DocEntry = T0.U_BOY_38_TASK_ID WHERE T0.DocEntry = " + docEntry);
            Assert.Equal(2.5, Convert.ToDouble(hours.Rows[0][0]));
        }
    }
}
