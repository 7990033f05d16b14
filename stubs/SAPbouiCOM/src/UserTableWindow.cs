// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the client's user-defined windows. Every user
// table without an object has an entry under Tools > User-Defined Windows (menu 51200) titled
// "TABLE - Description"; choosing it opens the table's window: matrix "3" with its rows (Code, Name and its
// user fields) and an empty row for a new one, and buttons "1" and "2". "1" in update mode saves the rows.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbouiCOM
{
    internal static class UserTableWindow
    {
        public const string MenuUid = "51200";

        // The table each open window shows, by form id.
        private static readonly Dictionary<string, string> Tables = new Dictionary<string, string>();

        /// <summary>Adds the entries of user tables without an object that are not listed yet.</summary>
        public static void AddMenus(Menus entries)
        {
            var tables = Database.TryQuery("SELECT TableName, Descr FROM OUTB WHERE ObjectType = 0 ORDER BY TableName");
            foreach (System.Data.DataRow row in tables?.Rows.Cast<System.Data.DataRow>() ?? Enumerable.Empty<System.Data.DataRow>())
            {
                string table = Convert.ToString(row[0]);
                if (!entries.Exists(MenuUid + "_" + table)) entries.Add(MenuUid + "_" + table, table + " - " + row[1], BoMenuType.mt_STRING, -1);
            }
        }

        /// <summary>Opens the window of the entry's table, in OK mode, as the active form.</summary>
        public static void Open(Application app, MenuItem entry)
        {
            string table = entry.UID.Substring(MenuUid.Length + 1);
            Form form = app.Forms.Add(entry.UID);
            form.Title = entry.String;
            DBDataSource rows = form.DataSources.DBDataSources.Add("@" + table);
            var matrix = (Matrix)form.Items.Add("3", BoFormItemTypes.it_MATRIX).Specific;
            var fields = Database.TryQuery("SELECT AliasID FROM CUFD WHERE TableID = @t ORDER BY FieldID", "@t", "@" + table);
            foreach (string field in new[] { "Code", "Name" }.Concat(fields?.Rows.Cast<System.Data.DataRow>().Select(r => "U_" + r[0]) ?? Enumerable.Empty<string>()))
            {
                matrix.Columns.Add(field, BoFormItemTypes.it_EDIT).DataBind.SetBound(true, rows.TableName, field);
            }

            rows.Query();
            matrix.LoadFromDataSource();
            matrix.AddRow();
            form.Items.Add("1", BoFormItemTypes.it_BUTTON);
            form.Items.Add("2", BoFormItemTypes.it_BUTTON);
            Tables[form.UniqueID] = table;
            form.Visible = true;
        }

        /// <summary>"1" in update mode on a table's window: writes every row with a code; false on a failure.</summary>
        public static bool Save(Form form)
        {
            if (!Tables.TryGetValue(form.UniqueID, out string table)) return true;
            var matrix = (Matrix)form.Items.Item("3").Specific;
            matrix.FlushToDataSource();
            DBDataSource rows = form.DataSources.DBDataSources.Item("@" + table);
            var names = rows.Fields.List.Select(f => f.Name).ToList();
            var dates = Database.DateFields(rows.TableName);
            try
            {
                for (int r = 0; r < rows.Size; r++)
                {
                    if (rows.GetValue("Code", r).Length == 0) continue;
                    var parameters = names.SelectMany((n, i) => new object[] { "@p" + i, Database.Stored(rows.GetValue(n, r), dates.Contains(n)) }).ToArray();
                    Database.QueryWith("INSERT OR REPLACE INTO [@" + table + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES ("
                        + string.Join(", ", names.Select((n, i) => "@p" + i)) + ")", parameters);
                }
            }
            catch (Exception e)
            {
                form.App.SetStatusBarMessage(e.Message, BoMessageTime.bmt_Short, true);
                return false;
            }

            form.Mode = BoFormMode.fm_OK_MODE;
            return true;
        }
    }
}
