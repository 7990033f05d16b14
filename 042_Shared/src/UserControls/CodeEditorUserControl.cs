/*
 * Hosts a ScintillaNET editor coloured for C#-style code and keeps its text in step with an edit
 * text on a parent B1Form, which is looked up by UID. Code comes in through SetCode, which raises
 * a flag so the TextChanged event that follows is ignored. Text typed by the user goes out through
 * Editor_TextChanged, which moves an OK-mode form into update mode and writes the trimmed text to
 * the edit text. SendCodeBackTextToUdo pushes the text on demand. Public setters marshal onto the
 * control's UI thread, and key presses are passed to the shared KeyEventController together with
 * the parent form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using SBO.UI;
using ScintillaNET;
using Shared.UserControls.Controller;
using BoFormMode = SAPbouiCOM.BoFormMode;

namespace Shared.UserControls
{
    public partial class CodeEditorUserControl : UserControl
    {
        private readonly string _partentFormUid;
        private readonly string _editTextUidForFieldWithCode;
        /// <summary>
        /// True only while SetCode assigns Editor.Text, so Editor_TextChanged can tell a
        /// programmatic load from a user edit; without it, loading code would switch an OK-mode
        /// form into update mode.
        /// </summary>
        private bool _outSettingValue;

        public CodeEditorUserControl(string partentFormUid, string editTextUidForFieldWithCode)
        {
            _partentFormUid = partentFormUid;
            _editTextUidForFieldWithCode = editTextUidForFieldWithCode;
            InitializeComponent();
            ConfigureEditor();
        }

        /// <summary>
        /// Must run after InitializeComponent so Editor exists. StyleClearAll copies the default
        /// font to every style, so the per-token colours are set after it; set before it, they
        /// would be wiped.
        /// </summary>
        private void ConfigureEditor()
        {
            Editor.Margins[1].Width = 0; // set linenumber off

            // Reset the styles
            Editor.StyleResetDefault();
            Editor.Styles[ScintillaNET.Style.Default].Font = "Consolas";
            Editor.Styles[ScintillaNET.Style.Default].Size = 10;
            Editor.StyleClearAll();

            // Set the styles
            Editor.Styles[ScintillaNET.Style.Cpp.Default].ForeColor = Color.Silver;
            Editor.Styles[ScintillaNET.Style.Cpp.Comment].ForeColor = Color.FromArgb(0, 128, 0); // Green
            Editor.Styles[ScintillaNET.Style.Cpp.CommentLine].ForeColor = Color.FromArgb(0, 128, 0); // Green
            Editor.Styles[ScintillaNET.Style.Cpp.CommentLineDoc].ForeColor = Color.FromArgb(128, 128, 128); // Gray
            Editor.Styles[ScintillaNET.Style.Cpp.Number].ForeColor = Color.Olive;
            Editor.Styles[ScintillaNET.Style.Cpp.Word].ForeColor = Color.Blue;
            Editor.Styles[ScintillaNET.Style.Cpp.Word2].ForeColor = Color.Blue;
            Editor.Styles[ScintillaNET.Style.Cpp.String].ForeColor = Color.FromArgb(163, 21, 21); // Red
            Editor.Styles[ScintillaNET.Style.Cpp.Character].ForeColor = Color.FromArgb(163, 21, 21); // Red
            Editor.Styles[ScintillaNET.Style.Cpp.Verbatim].ForeColor = Color.FromArgb(163, 21, 21); // Red
            Editor.Styles[ScintillaNET.Style.Cpp.StringEol].BackColor = Color.Pink;
            Editor.Styles[ScintillaNET.Style.Cpp.Operator].ForeColor = Color.Purple;
            Editor.Styles[ScintillaNET.Style.Cpp.Preprocessor].ForeColor = Color.Maroon;

            // Set the keywords
            Editor.SetKeywords(0, @"abstract as base break case catch checked continue default delegate do else event explicit extern false finally fixed for foreach goto if implicit in interface internal is lock namespace new null object operator out override params private protected public readonly ref return sealed sizeof stackalloc switch this throw true try typeof unchecked unsafe using virtual while");
            // Set 0 is coloured through Cpp.Word and set 1 through Cpp.Word2, which is why each
            // list gets its own index.
            Editor.SetKeywords(1, @"bool byte char class const decimal double enum float int long sbyte short static string struct uint ulong ushort void");
        }

        /// <summary>
        /// Looks the parent form up again on every access; nothing is cached.
        /// </summary>
        private B1Form GetForm
        {
            get { return B1Form.GetForm(_partentFormUid); }
        }

        /// <summary>
        /// Uses Invoke rather than BeginInvoke, so the edit text already holds the trimmed code
        /// when this method returns.
        /// </summary>
        public void SendCodeBackTextToUdo()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { GetForm.EditTexts[_editTextUidForFieldWithCode].ValueAsString = Editor.Text.Trim(); }));
                return;
            }
            GetForm.EditTexts[_editTextUidForFieldWithCode].ValueAsString = Editor.Text.Trim();
        }

        /// <summary>
        /// From another thread the assignment is queued with BeginInvoke and may run after SetCode
        /// returns. The flag is therefore raised and cleared inside the queued delegate, around the
        /// TextChanged that the assignment fires, and finally clears it even if the assignment
        /// throws.
        /// </summary>
        public void SetCode(string code)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                                                  {
                                                      try
                                                      {
                                                          _outSettingValue = true;
                                                          Editor.Text = code;
                                                      }
                                                      finally
                                                      {
                                                          _outSettingValue = false;
                                                      }
                                                  }));
                return;
            }

            try
            {
                _outSettingValue = true;
                Editor.Text = code;
            }
            finally
            {
                _outSettingValue = false;
            }
        }

        /// <summary>
        /// The form is changed only when it is in OK mode; in any other mode nothing is written
        /// here. The task runs on the thread pool, but Wait blocks the UI thread until it finishes.
        /// </summary>
        private void Editor_TextChanged(object sender, EventArgs e)
        {
            if (_outSettingValue) return;
            // The text is read and trimmed on the UI thread before the task starts, so the task
            // never touches the control.
            var code = Editor.Text.Trim();
            Task.Factory.StartNew(() =>
            {
                var f = GetForm;
                if (f.Mode == BoFormMode.fm_OK_MODE)
                {
                    f.SwitchToUpdate();
                    f.EditTexts[_editTextUidForFieldWithCode].ValueAsString = code;
                }
            }).Wait();
            // Gives keyboard focus back to the editor once the form update has finished.
            SetEditFocus();
        }

        private void SetEditFocus()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { Editor.Focus(); }));
                return;
            }
            Editor.Focus();
        }

        /// <summary>
        /// One-way: nothing in this control clears ReadOnly again.
        /// </summary>
        public void SetAsReadOnly()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { Editor.ReadOnly = true; }));
                return;
            }
            Editor.ReadOnly = true;
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            KeyEventController.Instance.HandKeyDownEvent(e, GetForm);
        }

        /// <summary>
        /// Clearing does not raise _outSettingValue, so the resulting TextChanged counts as a user
        /// edit and can switch an OK-mode form into update mode.
        /// </summary>
        public void ResetCodeField()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { Editor.Text = string.Empty; }));
                return;
            }
            Editor.Text = string.Empty;
        }
    }
}
