// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): plays a file of user actions (named
// by the environment variable SBO_STANDIN_ACTIONS) once the add-on runs its message loop, then
// sends the shut-down event. Format: see stubs/SAPbouiCOM/README.md.
using System;
using System.IO;
using System.Linq;

namespace SAPbouiCOM
{
    public static class Replay
    {
        public const string EnvironmentVariable = "SBO_STANDIN_ACTIONS";

        private static bool _scheduled;

        /// <summary>Called on the add-on's UI thread when it gets the application: the actions start
        /// with the first tick of its message loop.</summary>
        internal static void ScheduleFromEnvironment(Application app)
        {
            string path = Environment.GetEnvironmentVariable(EnvironmentVariable);
            if (_scheduled || string.IsNullOrEmpty(path)) return;
            _scheduled = true;
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                timer.Dispose();
                Run(app, File.ReadAllLines(path));
                app.RaiseAppEvent(BoAppEventTypes.aet_ShutDown);
                System.Windows.Forms.Application.Exit();
            };
            timer.Start();
        }

        /// <summary>Plays the actions one by one; a failing action is reported and the next one runs.</summary>
        public static void Run(Application app, string[] lines)
        {
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                app.Show("action", line);
                try
                {
                    Do(app, line);
                }
                catch (Exception e)
                {
                    app.Show("error", "line " + (n + 1) + ": " + e.Message);
                }
            }
        }

        private static string[] Split(string line, int parts)
        {
            // The last part keeps the rest of the line (a value may hold spaces).
            return line.Split(new[] { ' ', '\t' }, parts, StringSplitOptions.RemoveEmptyEntries);
        }

        private static Form FindForm(Application app, string key)
        {
            if (key == "active") return app.Forms.ActiveForm;
            if (key.StartsWith("type:")) return app.Forms.GetForm(key.Substring(5), 1);
            return app.Forms.Item(key);
        }

        private static void Do(Application app, string line)
        {
            string verb = Split(line, 2)[0].ToLowerInvariant();
            string[] p;
            switch (verb)
            {
                case "menu":
                    p = Split(line, 2);
                    app.ActivateMenuItem(p[1].Trim());
                    break;
                case "answer":
                    p = Split(line, 2);
                    app.MessageBoxAnswers.Enqueue(int.Parse(p[1].Trim()));
                    break;
                case "press":
                    p = Split(line, 3);
                    FindForm(app, p[1]).Items.Item(p[2].Trim()).Press();
                    break;
                case "close":
                    p = Split(line, 2);
                    FindForm(app, p[1].Trim()).Close();
                    break;
                case "set":
                    p = Split(line, 4);
                    Set(FindForm(app, p[1]).Items.Item(p[2]), p.Length > 3 ? p[3] : "");
                    break;
                case "choose":
                    p = Split(line, 4);
                    Choose(FindForm(app, p[1]), p[2], p.Length > 3 ? p[3] : "");
                    break;
                case "setcell":
                    p = Split(line, 6);
                    SetCell(FindForm(app, p[1]), p[2], p[3], int.Parse(p[4]), p.Length > 5 ? p[5] : "");
                    break;
                case "get":
                    p = Split(line, 3);
                    Get(app, FindForm(app, p[1]), p[2].Trim());
                    break;
                case "rightclick":
                    p = Split(line, 5);
                    RightClick(app, FindForm(app, p[1]), p.Length > 2 ? p[2] : "", p.Length > 3 ? p[3] : "", p.Length > 4 ? int.Parse(p[4]) : -1);
                    break;
                case "forms":
                    foreach (Form f in app.Forms) app.Show("form", f.UniqueID + " (type " + f.TypeEx + ")" + (f.Visible ? "" : " hidden"));
                    break;
                default:
                    throw Error.Com("Unknown action '" + verb + "'");
            }
        }

        private static void Set(Item item, string value)
        {
            var form = item.Form;
            var app = form.App;
            switch (item.Specific)
            {
                case ComboBox combo:
                    if (!app.RaiseItemEvent(form, BoEventTypes.et_COMBO_SELECT, true, item.UniqueID)) return;
                    ValidValue v = combo.ValidValues.Find(value, BoSearchKey.psk_ByValue) ?? combo.ValidValues.Find(value, BoSearchKey.psk_ByDescription);
                    if (v == null) throw Error.Com("ComboBox - Value not found [" + value + "]");
                    combo.RawValue = v.Value;
                    item.UserChanged();
                    app.Show("set", form.UniqueID + "." + item.UniqueID + " = " + v.Value + " (" + v.Description + ")");
                    app.RaiseItemEvent(form, BoEventTypes.et_COMBO_SELECT, false, item.UniqueID, itemChanged: true);
                    break;
                case CheckBox check:
                    bool on = value == check.ValOn || value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
                    if (check.Checked != on) item.Press();
                    break;
                case ItemSpecific s:
                    s.UserSets(value);
                    break;
                default:
                    throw Error.Com("Item " + item.UniqueID + " takes no value");
            }
        }

        /// <summary>
        /// Picks, in the choose-from-list of an edit text or button, the row of the list's object whose key (the
        /// edit text's alias, else Code) is the value: choose-from-list event before, the key written to the edit
        /// text, the event after with the picked row as SelectedObjects.
        /// </summary>
        private static void Choose(Form form, string itemUid, string value)
        {
            var app = form.App;
            Item item = form.Items.Item(itemUid);
            var edit = item.Specific as EditText;
            string cflUid = edit != null ? edit.ChooseFromListUID : ((Button)item.Specific).ChooseFromListUID;
            ChooseFromList cfl = form.ChooseFromLists.Item(cflUid);
            string alias = edit != null && edit.ChooseFromListAlias.Length > 0 ? edit.ChooseFromListAlias : "Code";
            var udo = Database.TryQuery("SELECT TableName FROM OUDO WHERE Code = @c", "@c", cfl.ObjectType);
            if (udo == null || udo.Rows.Count == 0) throw Error.Com("ChooseFromList - the object " + cfl.ObjectType + " is not held by the stand-in");
            string table = "[@" + Convert.ToString(udo.Rows[0][0]).TrimStart('@').Replace("]", "]]") + "]";
            var rows = Database.TryQuery("SELECT * FROM " + table + " WHERE [" + alias.Replace("]", "]]") + "] = @v", "@v", value);
            if (rows == null || rows.Rows.Count == 0) throw Error.Com("ChooseFromList - no " + cfl.ObjectType + " with " + alias + " " + value);
            var info = new ItemEvent
            {
                FormUID = form.UniqueID, FormTypeEx = form.TypeEx, FormTypeCount = form.TypeCount, FormMode = (int)form.Mode,
                EventType = BoEventTypes.et_CHOOSE_FROM_LIST, BeforeAction = true, ItemUID = itemUid, ChooseFromListUID = cflUid,
            };
            if (!app.RaiseItemEvent(info)) return;
            var selected = new DataTable();
            selected.Load(rows);
            if (edit != null) edit.RawValue = value;
            item.UserChanged();
            app.Show("set", form.UniqueID + "." + itemUid + " = " + value + " (chosen)");
            info = new ItemEvent
            {
                FormUID = form.UniqueID, FormTypeEx = form.TypeEx, FormTypeCount = form.TypeCount, FormMode = (int)form.Mode,
                EventType = BoEventTypes.et_CHOOSE_FROM_LIST, BeforeAction = false, ItemUID = itemUid, ChooseFromListUID = cflUid,
                SelectedObjects = selected, ItemChanged = true,
            };
            app.RaiseItemEvent(info);
        }

        private static void SetCell(Form form, string itemUid, string colUid, int row, string value)
        {
            var app = form.App;
            Column col = ((Matrix)form.Items.Item(itemUid).Specific).Columns.Item(colUid);
            col.SetCell(row, value);
            app.Show("set", form.UniqueID + "." + itemUid + "." + colUid + "[" + row + "] = " + value);
            if (!app.RaiseItemEvent(form, BoEventTypes.et_VALIDATE, true, itemUid, colUid, row, true)) return;
            app.RaiseItemEvent(form, BoEventTypes.et_VALIDATE, false, itemUid, colUid, row, true);
        }

        private static void Get(Application app, Form form, string itemUid)
        {
            Item item = form.Items.Item(itemUid);
            string value;
            switch (item.Specific)
            {
                case Matrix m:
                    value = m.RowCount + " rows" + string.Concat(Enumerable.Range(1, m.RowCount).Select(r => "\n  " + r + ": " + string.Join(" | ", m.Columns.List.Select(c => c.GetCell(r)))));
                    break;
                case Grid g when g.DataTable != null:
                    var t = g.DataTable;
                    value = t.Rows.Count + " rows: " + string.Join(" | ", t.Columns.List.Select(c => c.Name))
                            + string.Concat(Enumerable.Range(0, t.Rows.Count).Select(r => "\n  " + string.Join(" | ", t.Columns.List.Select(c => Database.AsText(t.GetValue(c.Name, r))))));
                    break;
                case StaticText st: value = st.Caption; break;
                case Button b: value = b.Caption; break;
                case Folder f: value = f.Caption + (f.Selected ? " (selected)" : ""); break;
                case ItemSpecific s: value = s.RawValue; break;
                default: value = ""; break;
            }

            app.Show("value", form.UniqueID + "." + itemUid + " = " + value);
        }

        private static void RightClick(Application app, Form form, string itemUid, string colUid, int row)
        {
            var info = new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, ColUID = colUid, Row = row, BeforeAction = true };
            if (!app.RaiseRightClickEvent(info)) return;
            info = new ContextMenuInfo { FormUID = form.UniqueID, ItemUID = itemUid, ColUID = colUid, Row = row, BeforeAction = false };
            app.RaiseRightClickEvent(info);
        }
    }
}
