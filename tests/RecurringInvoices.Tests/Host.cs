using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace RecurringInvoices.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the recurring invoice module, as the program
    /// joins it (tables, fields, the template object and menus are made), and adds a customer (with a
    /// contact person) and an item on her price list.
    /// </summary>
    public class StartedHost
    {
        public StartedHost()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Module = new Module(addonData);
            Addon.Start(addonData, new AddonModules { Module });
            App = Application.Current;

            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, ListNum, DscntObjct, DscntRel, Currency, SlpCode, CntctPrsn) VALUES ('C100', 'Nordic Water', 'C', 1, 52, 'L', 'EUR', -1, 'Ann Berg')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCPR (CntctCode, CardCode, Name, Active) VALUES (1, 'C100', 'Ann Berg', 'Y')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OITM (ItemCode, ItemName, ItmsGrpCod, VatGourpSa, DfltWH) VALUES ('S1', 'Service plan', 100, '', '')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ITM1 (ItemCode, PriceList, Price, Currency) VALUES ('S1', 1, 40, 'EUR')");
        }

        public Module Module { get; }
        public Application App { get; }
    }

    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<StartedHost>
    {
    }

    /// <summary>Calls the module's own handlers with the stand-in's event objects, as the client passes them.</summary>
    [Collection("host")]
    public abstract class HostTest
    {
        protected HostTest(StartedHost host)
        {
            Host = host;
            App = host.App;
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
        }

        protected StartedHost Host { get; }
        protected Application App { get; }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>Chooses a menu (before and after) as the client passes it to the module with the active form.</summary>
        protected bool Menu(string menuUid, B1Form form = null)
        {
            form = form ?? (App.Forms.Count > 0 ? B1Form.ActiveForm : null);
            var bubble = true;
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true);
                Host.Module.EventMenu(pVal, form);
                bubble &= pVal.BubbleEvent;
                if (!bubble) break;
            }
            return bubble;
        }

        /// <summary>The last opened form of a type.</summary>
        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = null, int row = -1, bool itemChanged = false)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row, FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = itemChanged }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid, string colUid = null, int row = -1)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true, colUid, row) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false, colUid, row);
        }

        /// <summary>Picks the rows the query returns in a choose-from-list (before and after).</summary>
        protected void Choose(B1Form form, string itemUid, string cflUid, string sql, string colUid = null, int row = -1)
        {
            var selected = new SAPbouiCOM.DataTable();
            selected.ExecuteQuery(sql);
            foreach (var before in new[] { true, false })
            {
                Host.Module.EventItem(new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row, FormMode = (int)form.Mode, EventType = BoEventTypes.et_CHOOSE_FROM_LIST, BeforeAction = before, ActionSuccess = !before, ChooseFromListUID = cflUid, SelectedObjects = before ? null : selected }, true), form);
            }
        }

        /// <summary>
        /// The client's part of OK in add mode on an object's form: the record in the form's data
        /// source of the main table, and the rows of its lines table, are stored under the next number.
        /// </summary>
        protected int ClientAdds(B1Form form, string table, string linesTable)
        {
            var sources = App.Forms.Item(form.UniqueID).DataSources.DBDataSources;
            var entry = Convert.ToInt32(Query("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM [" + table + "]").Rows[0][0]);
            sources.Item(table).SetValue("DocEntry", 0, entry.ToString());
            sources.Item(table).SetValue("DocNum", 0, entry.ToString());
            Insert(sources.Item(table), 0, table, new Dictionary<string, object>());
            for (var line = 0; line < sources.Item(linesTable).Size; line++)
            {
                Insert(sources.Item(linesTable), line, linesTable, new Dictionary<string, object> { { "DocEntry", entry }, { "LineId", line + 1 } });
            }

            return entry;
        }

        private static void Insert(DBDataSource source, int record, string table, Dictionary<string, object> keys)
        {
            var values = new Dictionary<string, object>(keys);
            foreach (Field field in source.Fields)
            {
                var value = source.GetValue(field.Name, record);
                if (!values.ContainsKey(field.Name) && value.Length > 0) values[field.Name] = value;
            }

            var names = values.Keys.ToList();
            var parameters = names.SelectMany((n, i) => new object[] { "@p" + i, values[n] }).ToArray();
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO [" + table + "] (" + string.Join(", ", names.Select(n => "[" + n + "]")) + ") VALUES (" +
                string.Join(", ", names.Select((n, i) => "@p" + i)) + ")", parameters);
        }

        /// <summary>Raises a form data event after the client's action.</summary>
        protected void FormData(B1Form form, BoEventTypes type, string objectType, string key = "")
        {
            Host.Module.EventFormData(new B1FormDataEvent(true, false, type, form.TypeEx, form.UniqueID, key, objectType, true), form);
        }
    }
}
