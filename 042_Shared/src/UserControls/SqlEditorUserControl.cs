/*
 * Hosts a ScintillaNET editor whose container lexer leaves SQL colouring to this class, and keeps
 * the text in step with an edit text on a parent B1Form. SQL comes in through SetSql, guarded by
 * OutSettingValue so it is not echoed back. It goes out through Editor_TextChanged or
 * SendSqlBackToUdo. On each StyleNeeded event, ApplyStyle resets a range to Default and then
 * paints keywords, operators, functions, quoted strings, type-specific placeholders and "--"
 * comments in that order, so later passes override earlier ones. The context menu gains a HANA
 * conversion entry and, for some editor types, a .NET code entry. SelectCommonSql replaces the
 * text with a template chosen through a user datasource.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using ScintillaNET;
using Shared.LRF;
using Shared.Model;
using Shared.UserControls.ContextMenu;
using Shared.UserControls.Controller;
using Shared.View;
using BoFormMode = SAPbouiCOM.BoFormMode;

namespace Shared.UserControls
{
    public partial class SqlEditorUserControl : UserControl
    {
        /// <summary>
        /// Style indices passed to SetStyling; their look comes only from the colours that
        /// ConfigureEditor assigns to the same indices.
        /// </summary>
        private const int Default = 0;
        private const int Keywords = 1;
        private const int Operators = 2;
        private const int Comments = 3;
        private const int DynamicSyntax = 4;
        private const int Functions = 5;
        private const int Quote = 6;

        /// <summary>
        /// Four dot-separated parts inside $[$...], e.g. $[$a.b.c.d]; the row part also admits '-'.
        /// The leading '.' in each group takes any single character before the class.
        /// </summary>
        private const string ItemSyntaxPatternExtended = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\.(?<row>.[a-zA-Z0-9_-]*)]";
        /// <summary>
        /// Three-part form $[$a.b.c]; the row group is empty and matches no characters.
        /// </summary>
        private const string ItemSyntaxPattern = @"\$\[\$(?<item>.[a-zA-Z0-9_]*)\.(?<col>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\](?<row>)";
        private const string DatasourceSyntaxPatternExtended = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\.(?<type>.[a-zA-Z0-9_]*)\]";
        /// <summary>
        /// Two-part form $[a.b] with an empty type group; the three-part form above also takes
        /// $[a.b.c].
        /// </summary>
        private const string DatasourceSyntaxPattern = @"\$\[(?<table>.[a-zA-Z0-9_]*)\.(?<field>.[a-zA-Z0-9_]*)\](?<type>)";
        /// <summary>
        /// Matches [%0] through [%19]. For "[%12]", the first alternative takes '1' and then fails
        /// on '2' before ']', so the engine backtracks into 1[0-9].
        /// </summary>
        private const string InputVariable = @"\[%([0-9]|1[0-9])]";

        /// <summary>
        /// Matched as whole words against lower-cased text, so every entry has to be lower case to
        /// match.
        /// </summary>
        private readonly string[] _keywords = "add;alter;as;asc;authorization;backup;begin;break;browse;bulk;by;cascade;case;check;checkpoint;close;clustered;column;commit;compute;constraint;containstable;continue;create;current;current_date;cursor;database;dbcc;deallocate;declare;default;delete;deny;desc;disk;distinct;distributed;double;drop;dump;else;end;errlvl;escape;except;exec;execute;exit;external;fetch;file;fillfactor;for;foreign;freetext;freetexttable;from;full;function;goto;grant;group;having;holdlock;identity;identity_insert;identitycol;if;index;insert;intersect;into;key;kill;lineno;load;merge;national;nocheck;nonclustered;of;off;offsets;on;open;opendatasource;openquery;openrowset;openxml;option;order;over;percent;plan;precision;primary;print;proc;procedure;public;raiserror;read;readtext;reconfigure;references;replication;restore;restrict;return;revert;revoke;rollback;rowcount;rowguidcol;rule;save;schema;securityaudit;select;semantickeyphrasetable;semanticsimilaritydetailstable;semanticsimilaritytable;set;setuser;shutdown;statistics;table;tablesample;textsize;then;to;top;tran;transaction;trigger;truncate;union;unique;updatetext;use;user;values;varying;view;waitfor;when;where;while;with;within;group;writetext".Split(';');
        private readonly string[] _operatorWords = "all and any between cross exists in inner is join left like not null or outer pivot right some unpivot".Split(' ');
        /// <summary>
        /// These contain regex metacharacters such as '*' and '+', so they are escaped and matched
        /// without word boundaries; "=" therefore also matches inside "&gt;=" and "&lt;=", which
        /// get the same colour.
        /// </summary>
        private readonly string[] _operatorSymbols = "+ - * / % != = <> < > >= <= !< !> ;".Split(' ');
        private readonly string[] _functions = "ifnull dateadd coalesce collate contains convert current_time current_timestamp current_user nullif session_user system_user try_convert tsequal update isnull year day month count sum avg".Split(' ');
        private readonly string _partentFormUid;
        private readonly EditorUserControlType _editorUserControlType;
        private readonly string _editTextUidForSqlEditor;
        /// <summary>
        /// Null when the constructor gets no argument, and SelectCommonSql then does nothing.
        /// </summary>
        private readonly string _commonSqlUserDataSource;

        public SqlEditorUserControl(string partentFormUid, EditorUserControlType editorUserControlType, string editTextUidForSqlEditor, string commonSqlUserDataSource = null)
        {
            _partentFormUid = partentFormUid;
            _editorUserControlType = editorUserControlType;
            _editTextUidForSqlEditor = editTextUidForSqlEditor;
            _commonSqlUserDataSource = commonSqlUserDataSource;
            InitializeComponent();
            ConfigureEditor(editorUserControlType);
        }

        /// <summary>
        /// Uses the same reset, font and StyleClearAll order as the code editor, so the colours set
        /// afterwards are not wiped.
        /// </summary>
        private void ConfigureEditor(EditorUserControlType editorUserControlType)
        {
            // set RightToLeft to Inherit from Parent form, for languages like hebrew and arabic
            Editor.RightToLeft = RightToLeft.Inherit;

            Editor.Margins[1].Width = 0; // set linenumber off
            // Reset the styles
            Editor.StyleResetDefault();
            Editor.Styles[ScintillaNET.Style.Default].Font = "Consolas";
            Editor.Styles[ScintillaNET.Style.Default].Size = 10;
            Editor.StyleClearAll();
            // Set the styles
            Editor.Styles[Default].ForeColor = System.Drawing.Color.Black;
            Editor.Styles[Comments].ForeColor = System.Drawing.Color.Green;
            Editor.Styles[Keywords].ForeColor = System.Drawing.Color.Blue;
            Editor.Styles[Operators].ForeColor = System.Drawing.Color.Gray;
            Editor.Styles[DynamicSyntax].ForeColor = System.Drawing.Color.FromArgb(163, 21, 21); // Red
            Editor.Styles[Functions].ForeColor = System.Drawing.Color.Fuchsia;
            Editor.Styles[Quote].ForeColor = System.Drawing.Color.Red;

            Editor.AutoCIgnoreCase = true;
            Editor.AutoCAutoHide = true;
            Editor.AutoCOrder = Order.PerformSort;
            Editor.StyleNeeded += Editor_StyleNeeded;
            // With the container lexer, Scintilla raises StyleNeeded and does no colouring itself,
            // so Editor_StyleNeeded does all of it.
            Editor.Lexer = Lexer.Container;

            // Configure context menu
            Editor.ContextMenu = new DefaultContextMenu(Editor);
            AddExtraMenuItemsToContextMenu(editorUserControlType);
        }

        /// <summary>
        /// Always adds a separator and the HANA conversion item; the .NET code item is added only
        /// for LineLoop and ValidationSystem.
        /// </summary>
        private void AddExtraMenuItemsToContextMenu(EditorUserControlType editorUserControlType)
        {
            var convertToHanaMenuItem = new MenuItem(SboTranslation.HanaConversionTool, OnHanaConversionToolItemClick);
            Editor.ContextMenu.MenuItems.Add("-");
            Editor.ContextMenu.MenuItems.Add(convertToHanaMenuItem);

            if (editorUserControlType == EditorUserControlType.LineLoop || editorUserControlType == EditorUserControlType.ValidationSystem)
            {
                var openDotNetFormItem = new MenuItem(Translation.DotNetCode, OnDotNetCodeMenuItemClicked);
                Editor.ContextMenu.MenuItems.Add(openDotNetFormItem);
            }
        }

        private void OnHanaConversionToolItemClick(object sender, EventArgs e)
        {
            HanaHelpConverterForm.OpenForm(Editor.Text);
        }

        /// <summary>
        /// Invoke makes the form open on the UI thread before the handler returns.
        /// </summary>
        private void OnDotNetCodeMenuItemClicked(object sender,
                                                 EventArgs eventArgs)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(DotNetCodeForm.OpenForm));
                return;
            }
            DotNetCodeForm.OpenForm();
        }

        private B1Form GetForm
        {
            get { return B1Form.GetForm(_partentFormUid); }
        }

        public void SendSqlBackToUdo()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => { GetForm.EditTexts[_editTextUidForSqlEditor].ValueAsString = Editor.Text.Trim(); }));
                return;
            }
            GetForm.EditTexts[_editTextUidForSqlEditor].ValueAsString = Editor.Text.Trim();
        }

        /// <summary>
        /// Activates the menu item on a background task; the caller does not wait for it.
        /// </summary>
        private void OpenHelp()
        {
            Task.Factory.StartNew(() => { B1MenuItem.GetMenuItem("275").Activate(); });
        }

        /// <summary>
        /// No OutSettingValue guard, so the emptied text is handled by Editor_TextChanged like a
        /// user edit.
        /// </summary>
        public void ResetSqlTextField()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { Editor.Text = string.Empty; }));
                return;
            }
            Editor.Text = string.Empty;
        }

        /// <summary>
        /// Same role as _outSettingValue in the code editor: true only while SetSql assigns the
        /// text.
        /// </summary>
        private bool OutSettingValue { get; set; }

        /// <summary>
        /// The flag is raised and cleared inside the queued delegate, because BeginInvoke may run
        /// the assignment after SetSql returns.
        /// </summary>
        public void SetSql(string sql)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        OutSettingValue = true;
                        Editor.Text = sql;
                    }
                    finally
                    {
                        OutSettingValue = false;
                    }
                }));
                return;
            }

            try
            {
                OutSettingValue = true;
                Editor.Text = sql;
            }
            finally
            {
                OutSettingValue = false;
            }
        }

        /// <summary>
        /// Writes only when the form is in OK mode, switching it to update mode first; Wait keeps
        /// the UI thread blocked until the task ends.
        /// </summary>
        private void Editor_TextChanged(object sender, EventArgs e)
        {
            if (OutSettingValue) return;
            var sql = Editor.Text.Trim();
            Task.Factory.StartNew(() =>
            {
                var f = GetForm;
                if (f.Mode == BoFormMode.fm_OK_MODE)
                {
                    f.SwitchToUpdate();
                    f.EditTexts[_editTextUidForSqlEditor].ValueAsString = sql;
                }
            }).Wait();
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

        public void SetAsReadOnly()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { Editor.ReadOnly = true; }));
                return;
            }
            Editor.ReadOnly = true;
        }

        /// <summary>
        /// Queued with BeginInvoke from other threads, so the visibility can change after this call
        /// returns.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(() => { Visible = visible; }));
                return;
            }
            Visible = visible;
        }

        /// <summary>
        /// Restyles from the start of the caret's line up to e.Position, the point Scintilla needs
        /// styled. Any exception in colouring ends here as a status-bar warning and does not leave
        /// the handler, for example a Substring out of range when the computed length is negative.
        /// </summary>
        private void Editor_StyleNeeded(object sender, StyleNeededEventArgs e)
        {
            try
            {
                var startPosition = Editor.Lines[Editor.CurrentLine].Position;
                var endPosition = e.Position;
                ApplyStyle(startPosition, endPosition);
            }
            catch (Exception exception)
            {
                Notification.StatusbarWarning("Error appling color coding. This is only a visual error and will not affect the macro itself: " + exception.Message);
            }
        }

        /// <summary>
        /// Resets the whole range to Default first, then paints over it; the last pass wins.
        /// Example: "select 'a' -- b" styled from 0 to 15 makes "select" Keywords and "'a'" Quote,
        /// and "--" at index 11 turns positions 11 to the line end into Comments.
        /// </summary>
        private void ApplyStyle(int startPosition, int endPosition)
        {
            var lengthToStyle = endPosition - startPosition;
            Editor.StartStyling(startPosition);
            Editor.SetStyling(lengthToStyle, Default);

            // Lower-casing lets the lower-case word lists match "SELECT" or "Select"; the offsets
            // still line up with the editor text because the indices are added to startPosition.
            var textToStyle = Editor.Text.Substring(startPosition, lengthToStyle).ToLowerInvariant();
            ColorCollectionRegex(startPosition, textToStyle, _keywords, Keywords);
            ColorCollectionRegex(startPosition, textToStyle, _operatorWords, Operators);
            ColorCollectionRegex(startPosition, textToStyle, _operatorSymbols, Operators, true);
            ColorCollectionRegex(startPosition, textToStyle, _functions, Functions);

            // Runs after the word passes, so words inside quotes take the Quote colour. The
            // pattern needs both quotes, so an unclosed string stays uncoloured, and [^'] also
            // crosses line breaks.
            ColorRegEx(startPosition, textToStyle, "'[^']*'", Quote);

            // Each editor type colours its own placeholders. FileExporter gets only "<NEW SQL>"
            // without the general set, and a type not listed gets no DynamicSyntax colouring.
            switch (_editorUserControlType)
            {
                case EditorUserControlType.SqlReport:
                    AddGeneralDynamicSyntaxt(startPosition, textToStyle);
                    ColorRegEx(startPosition, textToStyle, InputVariable, DynamicSyntax);
                    ColorRegEx(startPosition, textToStyle, @"\$\[LLRESULT.STRING\]", DynamicSyntax);
                    ColorRegEx(startPosition, textToStyle, @"\$\[LLRESULT.NUMBER\]", DynamicSyntax);
                    ColorRegEx(startPosition, textToStyle, @"\$\[B1SRESULT.STRING\]", DynamicSyntax);
                    ColorRegEx(startPosition, textToStyle, @"\$\[B1SRESULT.NUMBER\]", DynamicSyntax);
                    ColorRegEx(startPosition, textToStyle, @"\$\[CRYSTAL_KEY\]", DynamicSyntax);
                    break;
                case EditorUserControlType.LineLoop:
                    AddGeneralDynamicSyntaxt(startPosition, textToStyle);
                    ColorRegEx(startPosition, textToStyle, @"\$\[LINNUM\]", DynamicSyntax);
                    ColorRegEx(startPosition, textToStyle, "<NEWLINE>", DynamicSyntax);
                    break;
                case EditorUserControlType.ValidationSystem:
                    AddGeneralDynamicSyntaxt(startPosition, textToStyle);
                    break;
                case EditorUserControlType.RightClickMenuCreator:
                    AddGeneralDynamicSyntaxt(startPosition, textToStyle);
                    ColorRegEx(startPosition, textToStyle, @"\$\[CURRENT_ITEM\]", DynamicSyntax);
                    ColorRegEx(startPosition, textToStyle, @"\$\[CURRENT_COLUMN\]", DynamicSyntax);
                    ColorRegEx(startPosition, textToStyle, @"\$\[CURRENT_ROW\]", DynamicSyntax);
                    break;
                case EditorUserControlType.FileExporter:
                    ColorRegEx(startPosition, textToStyle, "<NEW SQL>", DynamicSyntax);
                    break;
            }

            // Comments go last, so everything from "--" to the end of its line turns green,
            // including "--" inside a quoted string.
            ColorRestOfLineRegex(startPosition, textToStyle, "--", Comments);
        }

        /// <summary>
        /// Placeholders shared by SqlReport, LineLoop, ValidationSystem and RightClickMenuCreator.
        /// They are written in upper case but still match the lower-cased text, because ColorRegEx
        /// uses IgnoreCase.
        /// </summary>
        private void AddGeneralDynamicSyntaxt(int startPosition, string textToStyle)
        {
            ColorRegEx(startPosition, textToStyle, ItemSyntaxPattern, DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, ItemSyntaxPatternExtended, DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, DatasourceSyntaxPatternExtended, DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, DatasourceSyntaxPattern, DynamicSyntax);

            ColorRegEx(startPosition, textToStyle, @"\$\[OBJECTNAME\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[OBJECTNAME_BP\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[USER\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[PERIOD\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[USERNAME\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[DATABASENAME\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[LOCALIZATION\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[COMPANYNAME\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[SERVERNAME\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[SERVERDATE\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[SERVERTIME\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[SYSTEMID\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[INSTALLATIONID\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[ATTACHMENT_FOLDER\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[WORD_FOLDER\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[BITMAP_FOLDER\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[EXCEL_FOLDER\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[EXTENSION_FOLDER\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[XML_FOLDER\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[ROW\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[CURRENT_PANE\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[CURRENT_LANGUAGE\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, "SCHEMA@", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[BRANCH\]", DynamicSyntax);
            ColorRegEx(startPosition, textToStyle, @"\$\[BRANCH_NAME\]", DynamicSyntax);
        }

        /// <summary>
        /// Wraps each word in \b...\b so "order" does not colour part of "orders". With
        /// useRegexEscape the word is matched literally anywhere instead. Match indices are
        /// relative to textToStyle, so startPosition is added back.
        /// </summary>
        private void ColorCollectionRegex(int startPosition, string textToStyle, IEnumerable<string> keywordCollection, int color, bool useRegexEscape = false)
        {
            foreach (var keyword in keywordCollection)
            {
                var matches = useRegexEscape ? Regex.Matches(textToStyle, Regex.Escape(keyword)) : Regex.Matches(textToStyle, string.Format(@"\b{0}\b", keyword));
                foreach (Match match in matches)
                {
                    var index = match.Index + startPosition;
                    Editor.StartStyling(index);
                    Editor.SetStyling(match.Length, color);
                }
            }
        }

        /// <summary>
        /// Colours from each match to the EndPosition of the line holding it. For example, "a -- b"
        /// styled from position 10 puts the match at 12 and colours 12 up to that line's end. A
        /// second "--" on the same line restyles the same span.
        /// </summary>
        private void ColorRestOfLineRegex(int startPosition, string textToStyle, string pattern, int color)
        {
            var regex = new Regex(Regex.Escape(pattern));
            var matches = regex.Matches(textToStyle);
            foreach (Match match in matches)
            {
                var index = match.Index + startPosition;
                Editor.StartStyling(index);
                var lineIndex = Editor.Lines[Editor.LineFromPosition(index)].EndPosition;
                var length = lineIndex - index;
                Editor.SetStyling(length, color);
            }
        }

        /// <summary>
        /// IgnoreCase is needed because the patterns are upper case and the text is lower case;
        /// Multiline only changes how ^ and $ behave.
        /// </summary>
        private void ColorRegEx(int startPosition, string textToStyle, string pattern, int color)
        {
            var matches = Regex.Matches(textToStyle, pattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            foreach (Match match in matches)
            {
                var index = match.Index + startPosition;
                Editor.StartStyling(index);
                Editor.SetStyling(match.Length, color);
            }
        }

        private void Editor_KeyDown(object sender, KeyEventArgs e)
        {
            KeyEventController.Instance.HandKeyDownEvent(e, GetForm);
        }

        /// <summary>
        /// Returns at once when no user datasource name was passed to the constructor.
        /// </summary>
        public void SelectCommonSql()
        {
            if (string.IsNullOrWhiteSpace(_commonSqlUserDataSource))
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(GetCommonSql));
                return;
            }
            GetCommonSql();
        }

        /// <summary>
        /// A datasource value of default(int) means no template was chosen. If the editor already
        /// holds text, the user is asked first; on refusal the datasource is set back to
        /// SqlStructures.None and the text stays.
        /// </summary>
        private void GetCommonSql()
        {
            var userDatasource = GetForm.UserDatasources[_commonSqlUserDataSource];
            if (userDatasource.ValueAsInteger != default(int))
            {
                if (!string.IsNullOrEmpty(Editor.Text))
                {
                    if (!Notification.Prompt(Translation.ReplaceCurrentSql))
                    {
                        userDatasource.ValueAsInteger = Convert.ToInt32(SqlStructures.None);
                        return;
                    }
                    SelectCommonSqlValue(userDatasource);
                    return;
                }
                SelectCommonSqlValue(userDatasource);
            }
        }

        /// <summary>
        /// Assigns Editor.Text without OutSettingValue, so the template counts as a user edit and
        /// reaches the form through Editor_TextChanged. Values outside the four listed cases leave
        /// the text unchanged.
        /// </summary>
        private void SelectCommonSqlValue(SBO.UI.FormItems.B1UserDatasource userDatasource)
        {
            if (Addon.IsHanaConnection)
            {
                SelectCommonSqlValueHana(userDatasource);
                return;
            }

            switch ((SqlStructures)userDatasource.ValueAsInteger)
            {
                case SqlStructures.If:
                    Editor.Text = string.Format("IF(<Boolean_expression>){0}BEGIN{0}SELECT '<Action>' FOR BROWSE{0}END", System.Environment.NewLine);
                    break;
                case SqlStructures.IfElse:
                    Editor.Text = string.Format("IF(<Boolean_expression>){0}BEGIN{0}SELECT '<Action1>' FOR BROWSE{0}END{0}ELSE{0}BEGIN{0}SELECT '<Action2>' FOR BROWSE{0}END", System.Environment.NewLine);
                    break;
                case SqlStructures.CaseSimple:
                    Editor.Text = string.Format("SELECT CASE <FieldToTest>{0}WHEN <Value1> THEN '<Action1>'{0}WHEN <Value2> THEN '<Action2>'{0}WHEN <Value3> THEN '<Action3>'{0}END FOR BROWSE", System.Environment.NewLine);
                    break;
                case SqlStructures.CaseAdvanced:
                    Editor.Text = string.Format("SELECT CASE{0}WHEN <Boolean_expression> THEN '<Action1>'{0}WHEN <Boolean_expression> THEN '<Action2>'{0}WHEN <Boolean_expression> THEN '<Action3>'{0}END FOR BROWSE", System.Environment.NewLine);
                    break;
            }
        }

        /// <summary>
        /// Only the two CASE structures have templates here, ending in FROM DUMMY; If and IfElse
        /// leave the text unchanged on a HANA connection.
        /// </summary>
        private void SelectCommonSqlValueHana(SBO.UI.FormItems.B1UserDatasource userDatasource)
        {
            switch ((SqlStructures)userDatasource.ValueAsInteger)
            {
                case SqlStructures.CaseSimple:
                    Editor.Text = string.Format("SELECT CASE <FieldToTest>{0}WHEN <Value1> THEN '<Action1>'{0}WHEN <Value2> THEN '<Action2>'{0}WHEN <Value3> THEN '<Action3>'{0}END FROM DUMMY", System.Environment.NewLine);
                    break;
                case SqlStructures.CaseAdvanced:
                    Editor.Text = string.Format("SELECT CASE{0}WHEN <Boolean_expression> THEN '<Action1>'{0}WHEN <Boolean_expression> THEN '<Action2>'{0}WHEN <Boolean_expression> THEN '<Action3>'{0}END FROM DUMMY", System.Environment.NewLine);
                    break;
            }
        }
    }
}
