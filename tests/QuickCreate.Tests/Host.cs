using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;

namespace QuickCreate.Tests
{
    /// <summary>
    /// Starts the framework once with the module on the stand-in host (as 020 and 012 do, without
    /// the message loop); the module's tables and its configuration row are created.
    /// </summary>
    public class HostFixture
    {
        public HostFixture()
        {
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.ScriptingMode = true;
            var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true);
            Module = new Module(addonData);
            Addon.Start(addonData, new AddonModules { Module });
            // Master data every company has: business partner and item groups, a price list.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRG (GroupCode, GroupName, GroupType) VALUES (100, 'Customers', 'C'), (101, 'Suppliers', 'S')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OITB (ItmsGrpCod, ItmsGrpNam) VALUES (100, 'Items')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OPLN (ListNum, ListName) VALUES (1, 'Base price')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OLGT (UnitCode, UnitName, VolDisply) VALUES (1, 'cm', 'cc')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OWGT (UnitCode, UnitName) VALUES (1, 'kg')");
            // Manual numbering series (the code is typed) for customers and items, default for each.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO NNM1 (Series, SeriesName, ObjectCode, DocSubType, IsManual, Locked, BeginStr, NextNumber, EndStr, NumSize) " +
                "VALUES (1, 'Manual', '2', 'C', 'Y', 'N', '', 1, '', 0), (2, 'Manual', '4', '--', 'Y', 'N', '', 1, '', 0)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ONNM (ObjectCode, DocSubType, DfltSeries) VALUES ('2', 'C', 1), ('4', '--', 2)");
        }

        public Module Module { get; private set; }
    }

    /// <summary>Calls the module's own handlers (they run behind the licence check) with the host's events.</summary>
    public abstract class HostTest
    {
        protected HostTest(HostFixture host)
        {
            Module = host.Module;
            App = Application.Current;
            App.Output.Clear();
            App.StatusBarTexts.Clear();
            App.MessageBoxTexts.Clear();
        }

        protected Module Module { get; private set; }
        protected Application App { get; private set; }

        protected bool Opened(string formType)
        {
            return App.Output.Any(x => x.Contains("[form opened]") && x.Contains("(type " + formType + ")"))
                && !App.Output.Any(x => x.StartsWith("[status Error]"));
        }

        /// <summary>The last opened form of a type.</summary>
        protected static B1Form Last(string formType)
        {
            return B1Form.GetFormsOfType(formType).LastOrDefault();
        }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        /// <summary>A master-data form in add mode with empty code (5) and name (7) fields and its button 1.</summary>
        protected static B1Form MasterDataForm(string formType)
        {
            var form = new B1Form("Master data", formType, BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U5", BoDataType.dt_SHORT_TEXT, 50);
            form.UserDatasources.Add("U7", BoDataType.dt_SHORT_TEXT, 100);
            form.EditTexts.Add("5", "Code", "U5", 100);
            form.EditTexts.Add("7", "Name", "U7", 100);
            form.Buttons.Add("1", "Add");
            form.Mode = BoFormMode.fm_ADD_MODE;
            return form;
        }

        /// <summary>The End key (before) in an item of the form, or in a matrix cell.</summary>
        protected void PressEnd(B1Form form, string itemUid, string colUid = "", int row = -1)
        {
            var key = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid, Row = row, EventType = BoEventTypes.et_KEY_DOWN,
                BeforeAction = true, CharPressed = 35, FormMode = (int)form.Mode };
            Module.EventItem(new B1ItemEvent(key, true), form);
        }

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = "", int row = -1)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid, Row = row,
                FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before, ItemChanged = type == BoEventTypes.et_VALIDATE }, true);
            Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid, string colUid = "", int row = -1)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true, colUid, row) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false, colUid, row);
        }

        /// <summary>Chooses a menu (before and after) with the form active, as the client passes it to the module.</summary>
        protected void Menu(string menuUid, B1Form form = null)
        {
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1MenuEvent(new MenuEvent { MenuUID = menuUid, BeforeAction = before }, true);
                Module.EventMenu(pVal, form);
                if (!pVal.BubbleEvent) break;
            }
        }

        protected void RightClick(B1Form form, bool before)
        {
            Module.EventRightClick(new B1RightClickEvent(new ContextMenuInfo { FormUID = form.UniqueID, BeforeAction = before }, true), form);
        }
    }
}
