using System;
using System.Drawing;
using System.Windows.Forms;

namespace Elderix.HtmlEditor
{
    /// <summary>The editor window: the HTML source on the left, its rendering on the right, and a Save button.</summary>
    public class HtmlEditorForm : Form
    {
        private readonly string _formUid;
        private readonly string _item;
        private readonly TextBox _source;
        private readonly WebBrowser _preview;

        public HtmlEditorForm(string html, string formUid, string item, Rectangle bounds)
        {
            _formUid = formUid;
            _item = item;

            Text = "HTML";
            StartPosition = FormStartPosition.Manual;
            Bounds = bounds;
            TopMost = true;

            _source = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, AcceptsTab = true, Text = html ?? string.Empty };
            _preview = new WebBrowser { Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
            _source.TextChanged += (s, e) => ShowPreview();

            var split = new SplitContainer { Dock = DockStyle.Fill };
            split.Panel1.Controls.Add(_source);
            split.Panel2.Controls.Add(_preview);

            var save = new Button { Text = "Save", Dock = DockStyle.Bottom };
            save.Click += (s, e) => Save();

            Controls.Add(split);
            Controls.Add(save);
            Load += (s, e) => ShowPreview();
        }

        /// <summary>Hands the text back to the form it came from and closes the editor.</summary>
        public void Save()
        {
            HtmlEditor.OnSaveClicked(_formUid, _source.Text, _item);
            Close();
        }

        private void ShowPreview()
        {
            try
            {
                _preview.DocumentText = _source.Text;
            }
            catch (Exception)
            {
                // No rendering engine on this machine: the source can still be edited and saved.
            }
        }
    }
}
