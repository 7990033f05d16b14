/*
 * Tests the snippet form's hosted editor, a Scintilla control that the test finds among the client
 * form window's controls. A row is inserted straight into the snippet table, and the form is put
 * into find mode and searched by code. A load event then asks the module to fill the editor. The
 * test polls the editor's text up to 100 times at 100 ms, about ten seconds. It then changes the
 * text on the control's thread through Invoke and raises an update event. The event must bubble,
 * the form must stay in update mode, and the code field must hold the new text.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.UI;
using SBO.UI.Events;
using Shared.View;
using Xunit;

namespace Shared.Tests
{
    /// <summary>Windows Forms controls of the shared module hosted in the window of a client form.</summary>
    [Collection("host")]
    public class HostedControlTests : HostTest
    {
        public HostedControlTests(StartedHost host) : base(host)
        {
        }

        [Fact]
        public void SnippetOpenedForEditingShowsItsCodeInTheHostedEditorAndSavingStoresTheEditedText()
        {
            Query("INSERT INTO \"@BOY_B1UP_DOTNETCODE\" (Code, Name, U_BOY_DOTDYCO, U_BOY_DOTDYCOL, U_BOY_DOTDYCOR, U_BOY_DOTDYCOU) VALUES ('GREET', 'Greet', 'return \"Hi\";', '0', '', '')");
            DotNetCodeForm.OpenForm();
            // Last() is used because more than one form of this type can be open in the shared
            // host.
            var form = B1Form.GetFormsOfType(DotNetCodeForm.FormType).Last();
            // The user finds the snippet by its code; the client loads it and tells the module.
            var client = App.Forms.Item(form.UniqueID);
            client.Mode = BoFormMode.fm_FIND_MODE;
            form.DBDatasources["@BOY_B1UP_DOTNETCODE"].SetValue("Code", "GREET");
            client.Items.Item("1").Press();
            Host.Module.EventFormData(new B1FormDataEvent(true, false, BoEventTypes.et_FORM_DATA_LOAD, DotNetCodeForm.FormType, form.UniqueID, "", "BOY_B1UP_DOTNETCODE", true), form);

            var editor = client.Window.Controls.Find("Editor", true).OfType<ScintillaNET.Scintilla>().Single();
            for (var i = 0; i < 100 && editor.Text != "return \"Hi\";"; i++) Thread.Sleep(100);
            Assert.Equal("return \"Hi\";", editor.Text);

            // The user types in the editor, then saves.
            editor.Invoke(new MethodInvoker(() => editor.Text = "return \"Hello\";"));
            var update = new B1FormDataEvent(true, true, BoEventTypes.et_FORM_DATA_UPDATE, DotNetCodeForm.FormType, form.UniqueID, "", "BOY_B1UP_DOTNETCODE", true);
            Host.Module.EventFormData(update, form);

            Assert.True(update.BubbleEvent);
            Assert.Equal(BoFormMode.fm_UPDATE_MODE, client.Mode);
            Assert.Equal("return \"Hello\";", form.DBDatasources["@BOY_B1UP_DOTNETCODE"].GetValueAsString("U_BOY_DOTDYCO"));
        }
    }
}
