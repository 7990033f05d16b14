using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using SBO.UI;
using BoFormMode = SAPbouiCOM.BoFormMode;

namespace UniversalFunctions.View
{
    /// <summary>
    /// The macro text editor placed on the configuration form. It edits the text of the form's
    /// macro field (edit text BOY_50, which ConfigurationForm.EditTextMacroMacroText names), like
    /// 042's CodeEditorUserControl does for code.
    /// </summary>
    public class ConfigurationFormMacroEditorUserControl : UserControl
    {
        private const string EditTextUidForMacroText = "BOY_50";

        private readonly string _parentFormUid;
        private readonly TextBox _editor;
        /// <summary>
        /// True only while SetMacroText assigns the text, so the TextChanged it raises is ignored.
        /// </summary>
        private bool _outSettingValue;

        public ConfigurationFormMacroEditorUserControl(string parentFormUid)
        {
            _parentFormUid = parentFormUid;
            _editor = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10) };
            _editor.TextChanged += EditorTextChanged;
            Controls.Add(_editor);
        }

        private B1Form GetForm
        {
            get { return B1Form.GetForm(_parentFormUid); }
        }

        public void SendMacroTextBackToUdo()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(SendMacroTextBackToUdo));
                return;
            }
            GetForm.EditTexts[EditTextUidForMacroText].ValueAsString = _editor.Text.Trim();
        }

        public void SetMacroText(string macroText)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => SetMacroText(macroText)));
                return;
            }
            try
            {
                _outSettingValue = true;
                _editor.Text = macroText;
            }
            finally
            {
                _outSettingValue = false;
            }
        }

        /// <summary>
        /// Inserts a command (from the macro wizard) at the caret, replacing any selection.
        /// </summary>
        public void InsertMacroTextAsPostion(string macroText)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => InsertMacroTextAsPostion(macroText)));
                return;
            }
            _editor.SelectedText = macroText;
        }

        public void SetAsReadOnly()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(SetAsReadOnly));
                return;
            }
            _editor.ReadOnly = true;
        }

        private void EditorTextChanged(object sender, EventArgs e)
        {
            // Loads made through SetMacroText must not switch the form to update mode.
            if (_outSettingValue) return;
            var macroText = _editor.Text.Trim();
            Task.Factory.StartNew(() =>
            {
                var form = GetForm;
                // A form in OK mode is switched to update mode and the field is written. In any
                // other mode the field is left for SendMacroTextBackToUdo.
                if (form.Mode == BoFormMode.fm_OK_MODE)
                {
                    form.SwitchToUpdate();
                    form.EditTexts[EditTextUidForMacroText].ValueAsString = macroText;
                }
            }).Wait();
        }
    }
}
