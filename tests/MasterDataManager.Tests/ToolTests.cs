/*
 * Exercises four tools through their windows with menu, item and dialog events, each against rows
 * the test writes itself. Users go straight into OUSR and form settings into CPRF. Partners and
 * orders are added through the DI business objects, which fill in their documents. Most tests
 * first press a button before the needed selection is made and check the message, then make the
 * selection and check the rows the tool changed.
 */
using System.Linq;
using SAPbobsCOM;
using SBO.UI;
using Xunit;

namespace MasterDataManager.Tests
{
    /// <summary>The tools beside the managers: form settings, authorizations, sales employees, document lines.</summary>
    public class ToolTests : HostTest
    {
        public ToolTests(StartedHost host) : base(host)
        {
        }

        private static void AddUser(int key, string code, bool superUser = false)
        {
            // The same number fills USERID and INTERNAL_K, so a number such as 801 used as
            // UserSign in CPRF refers to this user; GROUPS is 0.
            Query("INSERT INTO OUSR (USERID, INTERNAL_K, USER_CODE, U_NAME, SUPERUSER, GROUPS) VALUES (@k, @k, @c, @c, @s, 0)", "@k", key, "@c", code, "@s", superUser ? "Y" : "N");
        }

        [Fact]
        public void Form_settings_manager_copies_a_users_column_settings_to_the_users_ticked()
        {
            AddUser(801, "fsm_source");
            AddUser(802, "fsm_target");
            // One column setting of user 801 on form 134 (item 38, column 1, not visible,
            // editable, width 77) that the copy must carry to user 802.
            Query("INSERT INTO CPRF (FormID, UserSign, ItemID, ColID, VisInForm, EditInForm, Width) VALUES ('134', 801, '38', '1', 'N', 'Y', 77)");
            Menu("BOY_81_FSM");
            var form = Last("BOY_81_FSM");
            Select(form, "BOY_7", "fsm_source");
            // No target user ticked yet: the window says what is missing.
            Press(form, "BOY_27");
            Assert.Contains("No target users selected", App.StatusBarTexts.Last());
            var users = form.DataTables["BOY_17"];
            users.SetValue("BOY_17a", Enumerable.Range(0, users.Rows.Count).Single(i => users.GetValueAsString("BOY_17b", i) == "fsm_target"), "Y");

            Press(form, "BOY_27");

            Assert.Contains("Copy complete", App.MessageBoxTexts.Last());
            var copied = Query("SELECT ItemID, ColID, VisInForm, Width FROM CPRF WHERE FormID = '134' AND UserSign = 802").Rows[0].ItemArray;
            // The width may come back as int or long, so ints are widened to long before comparing
            // with 77L.
            Assert.Equal(new object[] { "38", "1", "N", 77L }, copied.Select(v => v is int i ? (long)i : v));
        }

        [Fact]
        public void Authorization_manager_copies_a_users_permissions_through_a_file_to_another_user()
        {
            AddUser(811, "au_source");
            AddUser(812, "au_target");
            // Gives the source user read access on permission 7, the value checked on the target
            // at the end.
            new SBO.DI.B1BOB().SetSystemPermission("au_source", "7", BoPermission.boper_Read);
            var file = System.IO.Path.Combine(NewFolder(), "permissions.xml");
            Menu("BOY_81_AM");
            var form = Last("BOY_81_AM");
            Select(form, "BOY_7", "au_source");
            AnswerDialog("Save As", file);
            // Button 12 asks for a save path; the chosen path must land in the BOY_21 user data
            // source.
            Press(form, "BOY_12");
            Assert.Equal(file, form.UserDatasources["BOY_21"].ValueAsString);

            // With a file named and no user ticked, this copy writes the file, as the File.Exists
            // check shows.
            Press(form, "BOY_27");

            Assert.True(System.IO.File.Exists(file));
            Assert.Contains("Copy complete", App.MessageBoxTexts.Last());
            AnswerDialog("Open", file);
            // Button 13 asks for a file to open; the same file is given back.
            Press(form, "BOY_13");
            // Ticking a user in the grid makes the users the target again.
            var users = form.DataTables["BOY_17"];
            var row = Enumerable.Range(0, users.Rows.Count).Single(i => users.GetValueAsString("BOY_17b", i) == "au_target");
            users.SetValue("BOY_17a", row, "Y");
            Press(form, "BOY_15", "BOY_17a", row);
            Press(form, "BOY_27");
            Assert.Equal(BoPermission.boper_Read, new SBO.DI.B1BOB().GetSystemPermission("au_target", "7"));
        }

        [Fact]
        public void Sales_employee_is_replaced_on_the_partners_and_open_orders_ticked()
        {
            // Two sales employees are written directly. The partner and the order are both put on
            // 21, so both can be moved to 22.
            Query("INSERT INTO OSLP (SlpCode, SlpName) VALUES (21, 'Old seller'), (22, 'New seller')");
            var bp = (BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
            bp.CardCode = "RSE1";
            bp.CardName = "Partner RSE1";
            bp.CardType = BoCardTypes.cCustomer;
            bp.SalesPersonCode = 21;
            Assert.Equal(0, bp.Add());
            var order = (Documents)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oOrders);
            order.CardCode = "RSE1";
            order.DocDueDate = System.DateTime.Today;
            order.SalesPersonCode = 21;
            order.Lines.ItemCode = "RSE-ITEM";
            order.Lines.Quantity = 1;
            Assert.Equal(0, order.Add());
            // The key of the order just added, used to check its SlpCode at the end.
            var orderKey = SBO.DI.Connection.SboCompany.GetNewObjectKey();
            Menu("BOY_81_RSEF");
            var form = Last("BOY_81_RSEF");
            Select(form, "BOY_CB1", "21");
            Select(form, "BOY_CB2", "22");
            // Nothing found yet: nothing to replace.
            Press(form, "BOY_B2");
            Assert.Equal("No data has been loaded", App.StatusBarTexts.Last());
            Press(form, "BOY_B1");
            // The search for employee 21 finds exactly the one partner added above.
            Assert.Equal(1, form.DataTables["BOY_DT1"].Rows.Count);
            // Presses on the first column of grids BOY_G1 and BOY_G3 with row -1, the column
            // header, before the replacement.
            Press(form, "BOY_G1", "BOY_DT1A");
            Press(form, "BOY_G3", "BOY_DT3A");

            // Waits for form BOY_81_URSEF after pressing replace, so the database checks run after
            // the update.
            PressAndWait(form, "BOY_B2", "BOY_81_URSEF");

            Assert.Equal(22L, System.Convert.ToInt64(Scalar("SELECT SlpCode FROM OCRD WHERE CardCode = 'RSE1'")));
            Assert.Equal(22L, System.Convert.ToInt64(Scalar("SELECT SlpCode FROM ORDR WHERE DocEntry = " + orderKey)));
        }

        [Fact]
        public void Lines_ticked_in_the_mass_update_window_of_a_sales_order_are_closed()
        {
            var bp = (BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
            bp.CardCode = "MUL1";
            bp.CardName = "Partner MUL1";
            Assert.Equal(0, bp.Add());
            var order = (Documents)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oOrders);
            order.CardCode = "MUL1";
            order.DocDueDate = System.DateTime.Today;
            order.Lines.ItemCode = "MUL-A";
            order.Lines.Quantity = 1;
            // Lines.Add starts a second line, so the order holds MUL-A with quantity 1 and MUL-B
            // with quantity 2.
            order.Lines.Add();
            order.Lines.ItemCode = "MUL-B";
            order.Lines.Quantity = 2;
            Assert.Equal(0, order.Add());
            var docEntry = SBO.DI.Connection.SboCompany.GetNewObjectKey();
            // A sales order window of type 139 is built by hand with only item 8, which holds the
            // document number of the order just added.
            var orderForm = new B1Form("Sales order", "139", SAPbouiCOM.BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            orderForm.UserDatasources.Add("DOCNUM", SAPbouiCOM.BoDataType.dt_SHORT_TEXT, 20);
            orderForm.EditTexts.Add("8", "No.", "DOCNUM", 80);
            orderForm.UserDatasources["DOCNUM"].ValueAsString = Scalar("SELECT DocNum FROM ORDR WHERE DocEntry = " + docEntry).ToString();
            orderForm.Mode = SAPbouiCOM.BoFormMode.fm_OK_MODE;

            // The before right click on the order window must add the BOY_81_MSDL menu entry.
            RightClick(orderForm);
            Assert.True(App.Menus.Exists("BOY_81_MSDL"));
            Menu("BOY_81_MSDL", orderForm);
            RightClick(orderForm, false);
            var form = Last("BOY_81_MUPL");
            var lines = form.DataTables["BOY_D1"];
            Assert.Equal(2, lines.Rows.Count);
            lines.SetValue("BOY_D1h", Enumerable.Range(0, 2).Single(i => lines.GetValueAsString("BOY_D1e", i) == "MUL-B"), "Y");

            Press(form, "BOY_B1");

            // Ordered by item code, MUL-A stays open (O) and the ticked MUL-B is closed (C).
            Assert.Equal(new object[] { "O", "C" }, Query("SELECT LineStatus FROM RDR1 WHERE DocEntry = " + docEntry + " ORDER BY ItemCode").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));
            // A document without open lines gets a message instead of the window.
            Query("UPDATE RDR1 SET LineStatus = 'C' WHERE DocEntry = " + docEntry);
            Menu("BOY_81_MSDL", orderForm);
            Assert.Equal("The selected document does not have any open lines", App.MessageBoxTexts.Last());
        }
    }
}
