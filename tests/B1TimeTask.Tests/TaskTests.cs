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
            Menu("BOY_38_TASK");
            var form = Last("BOY_38_TASK");
            var task = form.DBDatasources["@BOY_38_TASK"];
            Assert.Equal(BoFormMode.fm_ADD_MODE, form.Mode);
            Assert.Equal("O", task.GetValueAsString("U_BOY_STAT"));
            Assert.Equal(Ann.ToString(), task.GetValueAsString("U_BOY_OWNER"));

            Assert.False(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));
            Assert.Contains(App.StatusBarTexts, t => t.StartsWith("The following fields are missing") && t.Contains("[Name]") && t.Contains("[Connection]"));

            form.ComboBoxes["BOY_48"].SetDatasourceValue("2");
            Item(form, BoEventTypes.et_COMBO_SELECT, "BOY_48", false);
            Choose(form, "BOY_24", "BOY_40", "SELECT CardCode FROM OCRD WHERE CardCode = 'C20000'");
            Assert.Equal("Maxi Teq", task.GetValueAsString("U_BOY_BP_N"));
            task.SetValue("U_BOY_NAME", "Window task");
            task.SetValue("U_BOY_BILLT", "1");
            task.SetValue("U_BOY_INV_FORM", "1");
            task.SetValue("U_BOY_ITM", "S100");
            Assert.True(Item(form, BoEventTypes.et_ITEM_PRESSED, "1", true));

            var docEntry = ClientAdds(form, "@BOY_38_TASK", "@BOY_38_ALLOC_EMP");
            FormData(form, BoEventTypes.et_FORM_DATA_ADD, "BOY_38_TASK", docEntry.ToString());
            Item(form, BoEventTypes.et_ITEM_PRESSED, "1", false);

            Assert.Equal("Window task", TaskController.GetTaskByDocEntry(docEntry).Name);
            Assert.Equal("C20000", TaskController.GetTaskByDocEntry(docEntry).ConnectedObject.CardCode);
        }
    }
}
