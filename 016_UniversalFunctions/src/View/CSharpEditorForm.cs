using System;
using System.Drawing;
using System.Windows.Forms;
using SBO.QuariFen.LRF;

namespace UniversalFunctions.View
{
    /// <summary>
    /// Windows Forms editor for the C# of the file exporter and file importer. It runs on its own
    /// STA thread (see its callers) and hands the code and references back through SaveData,
    /// together with the unique id of the client form that opened it, the grid row and the field
    /// the code belongs to.
    /// </summary>
    public class CSharpEditorForm : Form
    {
        public delegate void SaveNow(string uniqueId, string code, string references, int? rowIndex, string cSharpField);

        public event SaveNow SaveData;

        private readonly string _uniqueId;
        private readonly int? _rowIndex;
        private readonly string _cSharpField;
        private readonly TextBox _code;
        private readonly TextBox _references;

        public CSharpEditorForm(string uniqueId, string code, string references, int? rowIndex = null, string cSharpField = null)
        {
            _uniqueId = uniqueId;
            _rowIndex = rowIndex;
            _cSharpField = cSharpField;

            Text = "C#";
            Size = new Size(900, 700);

            _code = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, WordWrap = false, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, Font = new Font(FontFamily.GenericMonospace, 10), Text = code ?? string.Empty };
            _references = new TextBox { Dock = DockStyle.Top, Text = references ?? string.Empty };
            var save = new Button { Dock = DockStyle.Bottom, Text = SboTranslation.Save };
            save.Click += (sender, e) => OnSaveData();

            Controls.Add(_code);
            Controls.Add(_references);
            Controls.Add(save);
        }

        private void OnSaveData()
        {
            var saveData = SaveData;
            if (saveData != null)
                saveData(_uniqueId, _code.Text, _references.Text, _rowIndex, _cSharpField);
            Close();
        }
    }
}
