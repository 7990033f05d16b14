using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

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

    /// <summary>
    /// Calls the module's own handlers (they run behind the licence check) with the host's events.
    /// </summary>
    [Collection("StandInHost")]
    public class ModuleTests
    {
        private readonly Module _module;
        private readonly Application _app;

        public ModuleTests(HostFixture host)
        {
            _module = host.Module;
            _app = Application.Current;
            _app.Output.Clear();
        }

        private bool Opened(string formType)
        {
            return _app.Output.Any(x => x.Contains("[form opened]") && x.Contains("(type " + formType + ")"))
                && !_app.Output.Any(x => x.StartsWith("[status Error]"));
        }

        /// <summary>A master-data form with empty code (5) and name (7) fields and its button 1.</summary>
        private static B1Form MasterDataForm(string formType)
        {
            var form = new B1Form("Master data", formType, BoFormBorderStyle.fbs_Fixed, 400, 300, false);
            form.UserDatasources.Add("U5", BoDataType.dt_SHORT_TEXT, 50);
            form.UserDatasources.Add("U7", BoDataType.dt_SHORT_TEXT, 100);
            form.EditTexts.Add("5", "Code", "U5", 100);
            form.EditTexts.Add("7", "Name", "U7", 100);
            form.Buttons.Add("1", "Add");
            return form;
        }

        private void PressEnd(B1Form form, string itemUid)
        {
            var key = new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, EventType = BoEventTypes.et_KEY_DOWN,
                BeforeAction = true, CharPressed = 35, FormMode = (int)BoFormMode.fm_ADD_MODE };
            _module.EventItem(new B1ItemEvent(key, true), form);
        }

        [Fact]
        public void End_in_an_empty_business_partner_code_opens_quick_create_business_partner()
        {
            PressEnd(MasterDataForm("134"), "5");

            Assert.True(Opened(View.QuickCreateBusinessPartnerForm.FormType));
        }

        [Fact]
        public void Adding_in_quick_create_business_partner_creates_the_partner_and_closes_the_window()
        {
            var parent = MasterDataForm("134");
            PressEnd(parent, "5");
            var uid = _app.Forms.Cast<Form>().Last(x => x.TypeEx == View.QuickCreateBusinessPartnerForm.FormType).UniqueID;
            var form = B1Form.GetForm(uid);
            form.UserDatasources[View.QuickCreateBusinessPartnerForm.UserDatasources.Code].ValueAsString = "C90000";
            form.UserDatasources[View.QuickCreateBusinessPartnerForm.UserDatasources.Name].ValueAsString = "Quick customer";

            var press = new ItemEvent { FormUID = uid, FormTypeEx = form.TypeEx, ItemUID = View.QuickCreateBusinessPartnerForm.Buttons.Add, EventType = BoEventTypes.et_ITEM_PRESSED };
            new View.QuickCreateBusinessPartnerForm(Addon.AddonData).EventItem(new B1ItemEvent(press, true), form);

            var row = SAPbobsCOM.StandInDatabase.Query("SELECT CardName, CardType, GroupCode FROM OCRD WHERE CardCode = 'C90000'").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Quick customer", row["CardName"]);
            Assert.Equal("C", row["CardType"]);
            Assert.Contains(uid, _app.ClosedForms);
            Assert.Equal("C90000", parent.EditTexts["5"].ValueAsString);
        }

        [Fact]
        public void End_in_an_empty_item_code_opens_quick_create_item()
        {
            PressEnd(MasterDataForm("150"), "5");

            Assert.True(Opened(View.QuickCreateItemForm.FormType));
        }

        [Fact]
        public void Adding_in_quick_create_item_creates_the_item()
        {
            PressEnd(MasterDataForm("150"), "5");
            var uid = _app.Forms.Cast<Form>().Last(x => x.TypeEx == View.QuickCreateItemForm.FormType).UniqueID;
            var form = B1Form.GetForm(uid);
            form.UserDatasources[View.QuickCreateItemForm.FormType].ValueAsString = "I90000";
            form.UserDatasources[View.QuickCreateItemForm.Userdatasource.ItemDescription].ValueAsString = "Quick item";

            // BOY_23_17: the window's Add button.
            var press = new ItemEvent { FormUID = uid, FormTypeEx = form.TypeEx, ItemUID = "BOY_23_17", EventType = BoEventTypes.et_ITEM_PRESSED };
            new View.QuickCreateItemForm(Addon.AddonData).EventItem(new B1ItemEvent(press, true), form);

            var row = SAPbobsCOM.StandInDatabase.Query("SELECT ItemName, ItmsGrpCod FROM OITM WHERE ItemCode = 'I90000'").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Quick item", row["ItemName"]);
            Assert.Equal(100L, System.Convert.ToInt64(row["ItmsGrpCod"]));
            Assert.Contains(uid, _app.ClosedForms);
        }

        [Fact]
        public void End_in_a_filled_code_does_not_open_quick_create()
        {
            var form = MasterDataForm("134");
            form.UserDatasources["U5"].ValueAsString = "C20000";
            form.UserDatasources["U7"].ValueAsString = "Customer";

            PressEnd(form, "5");

            Assert.False(Opened(View.QuickCreateBusinessPartnerForm.FormType));
        }

        [Fact]
        public void Configuration_menu_opens_the_configuration_form()
        {
            new View.ConfigurationForm(Addon.AddonData).EventMenu(new B1MenuEvent(new MenuEvent { MenuUID = "BOY_23_QCCONF", BeforeAction = true }, true), null);

            Assert.True(Opened(View.ConfigurationForm.FormType));
        }
    }
}
