/*
 * Drives the quick create windows through the shared test host. Pressing End in an empty code
 * field of a master-data form or a document matrix opens a quick create form, and pressing its Add
 * stores a business partner or an item, which each test reads back from OCRD or OITM with SQL. The
 * browser-access test changes static state and restores it in a finally block, so later tests in
 * the collection see a desktop client again.
 */
using System.Linq;
using SAPbouiCOM;
using SBO.UI;
using Xunit;

namespace QuickCreate.Tests
{
    /// <summary>Quick create opened by End in an empty code, and what its Add creates.</summary>
    [Collection("StandInHost")]
    public class ModuleTests : HostTest
    {
        public ModuleTests(HostFixture host) : base(host)
        {
        }

        [Fact]
        public void End_in_an_empty_business_partner_code_opens_quick_create_business_partner()
        {
            // Field 5 is still empty, which is the case that opens quick create; the filled case
            // is tested further down.
            PressEnd(MasterDataForm("134"), "5");

            Assert.True(Opened(View.QuickCreateBusinessPartnerForm.FormType));
        }

        [Fact]
        public void Adding_in_quick_create_business_partner_creates_the_partner_and_closes_the_window()
        {
            var parent = MasterDataForm("134");
            PressEnd(parent, "5");
            var form = Last(View.QuickCreateBusinessPartnerForm.FormType);
            form.UserDatasources[View.QuickCreateBusinessPartnerForm.UserDatasources.Code].ValueAsString = "C90000";
            form.UserDatasources[View.QuickCreateBusinessPartnerForm.UserDatasources.Name].ValueAsString = "Quick customer";

            Press(form, View.QuickCreateBusinessPartnerForm.Buttons.Add);

            // Single fails the test unless the Add stored exactly one partner row under this code.
            var row = Query("SELECT CardName, CardType, GroupCode FROM OCRD WHERE CardCode = 'C90000'").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Quick customer", row["CardName"]);
            // The test never sets a type, so the stored C comes from the quick create form itself.
            Assert.Equal("C", row["CardType"]);
            Assert.Contains(form.UniqueID, App.ClosedForms);
            // The new code is written back into field 5 of the parent form that opened quick
            // create.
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
            var form = Last(View.QuickCreateItemForm.FormType);
            form.UserDatasources[View.QuickCreateItemForm.FormType].ValueAsString = "I90000";
            form.UserDatasources[View.QuickCreateItemForm.Userdatasource.ItemDescription].ValueAsString = "Quick item";

            // BOY_23_17: the window's Add button.
            Press(form, "BOY_23_17");

            var row = Query("SELECT ItemName, ItmsGrpCod FROM OITM WHERE ItemCode = 'I90000'").Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Quick item", row["ItemName"]);
            Assert.Equal(100L, System.Convert.ToInt64(row["ItmsGrpCod"]));
            Assert.Contains(form.UniqueID, App.ClosedForms);
        }

        /// <summary>
        /// End in the item column of an empty line of a sales order's matrix 38 opens quick create item; its Add puts the
        /// new item on the line and asks the client for a new line (menu 5902).
        /// </summary>
        [Fact]
        public void End_in_an_empty_document_line_opens_quick_create_item_whose_add_fills_the_line()
        {
            // The order is built by hand with only matrix 38, an item column bound to
            // RDR1.ItemCode and one empty record, and it is put in add mode, the state in which
            // End is pressed.
            var order = new B1Form("Sales Order", "139", BoFormBorderStyle.fbs_Sizable, 600, 400, false);
            order.DBDatasources.Add("RDR1");
            order.Matrixes.Add("38", 500, 200, BoMatrixSelect.ms_Auto);
            order.Matrixes["38"].Columns.AddEditText("1", "Item No.", 80, true, true, "RDR1", "ItemCode");
            order.DBDatasources["RDR1"].InsertRecord(0);
            order.Matrixes["38"].LoadFromDataSource();
            order.Mode = BoFormMode.fm_ADD_MODE;

            // End goes to column 1 of matrix row 1, the empty record loaded from the data source.
            PressEnd(order, "38", "1", 1);
            var form = Last(View.QuickCreateItemForm.FormType);
            form.UserDatasources[View.QuickCreateItemForm.FormType].ValueAsString = "I91000";
            form.UserDatasources[View.QuickCreateItemForm.Userdatasource.ItemDescription].ValueAsString = "Line item";
            Press(form, "BOY_23_17");

            Assert.Equal("Line item", Query("SELECT ItemName FROM OITM WHERE ItemCode = 'I91000'").Rows[0][0]);
            Assert.Equal("I91000", order.Matrixes["38"].Columns["1"].GetValueAsString(1));
            // The host logs chosen menus as output lines starting with [menu], which is how the
            // request for menu 5902 is seen.
            Assert.Contains(App.Output, l => l.StartsWith("[menu] 5902"));
        }

        [Fact]
        public void End_in_a_filled_code_does_not_open_quick_create()
        {
            var form = MasterDataForm("134");
            // With U5 and U7 filled, the form already carries a code, so End must not open quick
            // create.
            form.UserDatasources["U5"].ValueAsString = "C20000";
            form.UserDatasources["U7"].ValueAsString = "Customer";

            PressEnd(form, "5");

            Assert.False(Opened(View.QuickCreateBusinessPartnerForm.FormType));
        }

        /// <summary>
        /// Under browser access the right-click menu of a partner window in add mode offers quick create, which opens
        /// for that window.
        /// </summary>
        [Fact]
        public void Browser_access_right_click_offers_quick_create_business_partner()
        {
            // The add-on caches whether it runs under browser access in this private static field.
            // Resetting it to null after changing the client type makes the next check read
            // ct_Browser instead of the cached answer.
            var cache = typeof(SBO.QuariFen.Addon).GetField("_isBrowserAccessCache", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            App.ClientType = BoClientType.ct_Browser;
            cache.SetValue(null, null);
            try
            {
                var partner = MasterDataForm("134");

                // The before pass of the right-click adds the entry and the after pass removes it
                // again, as the two Exists checks confirm.
                RightClick(partner, true);
                Assert.True(App.Menus.Exists("BOY_23_ACTBP"));
                Menu("BOY_23_ACTBP", partner);
                RightClick(partner, false);

                Assert.False(App.Menus.Exists("BOY_23_ACTBP"));
                Assert.Equal(partner.UniqueID, Last(View.QuickCreateBusinessPartnerForm.FormType).UserDatasources[View.QuickCreateBusinessPartnerForm.UserDatasources.ParentFormUid].ValueAsString);
            }
            finally
            {
                // Restoring the desktop client and clearing the cache again keeps the browser
                // answer out of other tests that share the host.
                App.ClientType = BoClientType.ct_Desktop;
                cache.SetValue(null, null);
            }
        }
    }
}
