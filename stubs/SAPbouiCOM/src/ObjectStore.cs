// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): what the client does when "1" is pressed
// in add or update mode on a user-defined object's form: form data event before (may be stopped), the
// object's record written from the form's DB data sources (main table and child tables) to the company
// database, the main table's CreateDate (add) and UpdateDate stamped with today, form data event after
// with the object's key, then a new record (add) or OK mode (update).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace SAPbouiCOM
{
    internal static class ObjectStore
    {
        /// <summary>Saves the object the form shows; false when a handler stopped it or the form has no object.</summary>
        public static bool Save(Form form)
        {
            var sources = form.ObjectSources();
            if (sources.Count == 0 || sources[0].Size == 0) return true;
            bool add = form.Mode == BoFormMode.fm_ADD_MODE;
            var type = add ? BoEventTypes.et_FORM_DATA_ADD : BoEventTypes.et_FORM_DATA_UPDATE;
            var app = form.App;
            if (!app.RaiseFormDataEvent(new BusinessObjectInfo { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, EventType = type, BeforeAction = true, ActionSuccess = false, Type = form.BusinessObject.Type }))
            {
                return false;
            }

            // What the user typed into matrices bound to the object's tables is what the client saves.
            foreach (Item item in form.Items)
            {
                if (item.Specific is Matrix matrix && matrix.Columns.List.Any(c => c.DataBind.DataBound && sources.Any(d => string.Equals(d.TableName, c.DataBind.TableName, StringComparison.OrdinalIgnoreCase))))
                {
                    matrix.FlushToDataSource();
                }
            }

            var main = sources[0];
            bool document = main.Fields.List.Any(f => f.Name == "DocNum");
            string keyName = document ? "DocEntry" : "Code";
            string key = main.GetValue(keyName, 0);
            foreach (string stamp in add ? new[] { "CreateDate", "UpdateDate" } : new[] { "UpdateDate" })
            {
                if (main.Fields.List.Any(f => f.Name == stamp)) main.SetValue(stamp, 0, Database.AsText(DateTime.Today));
            }

            if (add)
            {
                var next = Database.Query("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM [" + main.TableName + "]");
                string entry = Convert.ToString(next.Rows[0][0], CultureInfo.InvariantCulture);
                main.SetValue("DocEntry", 0, entry);
                if (document)
                {
                    key = entry;
                    // The record takes its series' number, numbered as the DI stand-in numbers documents (the form's is a preview).
                    main.SetValue("DocNum", 0, entry);
                }

                main.SetValue("Object", 0, form.BusinessObject.Type);
                Write(main, 0, null);
            }
            else
            {
                Write(main, 0, keyName);
            }

            foreach (DBDataSource child in sources.Skip(1))
            {
                Database.QueryWith("DELETE FROM [" + child.TableName + "] WHERE " + keyName + " = @k", "@k", key);
                for (int i = 0; i < child.Size; i++)
                {
                    child.SetValue(keyName, i, key);
                    child.SetValue("LineId", i, (i + 1).ToString(CultureInfo.InvariantCulture));
                    if (document) child.SetValue("VisOrder", i, i.ToString(CultureInfo.InvariantCulture));
                    child.SetValue("Object", i, form.BusinessObject.Type);
                    Write(child, i, null);
                }
            }

            string objectKey = "<?xml version=\"1.0\" encoding=\"UTF-16\" ?><" + form.BusinessObject.Type + "Params><" + keyName + ">" + System.Security.SecurityElement.Escape(key) + "</" + keyName + "></" + form.BusinessObject.Type + "Params>";
            app.RaiseFormDataEvent(new BusinessObjectInfo { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, EventType = type, BeforeAction = false, ActionSuccess = true, ObjectKey = objectKey, Type = form.BusinessObject.Type });
            app.SetStatusBarMessage("Operation completed successfully", BoMessageTime.bmt_Short, false);
            if (add) form.EnterMode(BoFormMode.fm_ADD_MODE);
            else form.Mode = BoFormMode.fm_OK_MODE;
            return true;
        }

        /// <summary>Inserts the record, or updates the row whose key column has its key; empty values are stored as NULL, dates (date user fields and the system dates) as the DI stand-in stores them.</summary>
        private static void Write(DBDataSource source, int record, string keyName)
        {
            var names = source.Fields.List.Select(f => f.Name).ToList();
            var dates = Database.DateFields(source.TableName);
            dates.UnionWith(new[] { "CreateDate", "UpdateDate" });
            var parameters = new List<object>();
            for (int i = 0; i < names.Count; i++)
            {
                string value = source.GetValue(names[i], record);
                parameters.Add("@p" + i);
                parameters.Add(value.Length == 0 ? DBNull.Value : Database.Stored(value, dates.Contains(names[i])));
            }

            string sql = keyName == null
                ? "INSERT INTO [" + source.TableName + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" + string.Join(", ", names.Select((n, i) => "@p" + i)) + ")"
                : "UPDATE [" + source.TableName + "] SET " + string.Join(", ", names.Select((n, i) => "[" + n + "] = @p" + i)) + " WHERE [" + keyName + "] = @p" + names.IndexOf(keyName);
            Database.QueryWith(sql, parameters.ToArray());
        }
    }
}
