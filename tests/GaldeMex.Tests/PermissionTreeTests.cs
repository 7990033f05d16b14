/*
 * Checks the permission tree the plug-in sets up after its menus. The group CALRALOR_MRP must
 * exist, with CALRALOR_MPlanGen under it as a non-item entry for form type CALRALOR_MPlan_Gen.
 * Application and database are reset first.
 */
using SAPbobsCOM;
using Xunit;

namespace GaldeMex.Tests
{
    [Collection("StandInHost")]
    public class PermissionTreeTests
    {
        [Fact]
        public void Planning_authorizations_are_a_group_holding_one_form_entry_per_window()
        {
            SAPbouiCOM.Application application = SAPbouiCOM.Application.Reset();
            StandInDatabase.Reset();
            SAPbobsCOM.Company company = new CompanyClass();
            company.Connect();
            var plugin = new GaldeMex { SboApplication = application, SboCompany = company };

            plugin.SetupMenuItems();
            plugin.SetupUserPermissionTree();

            // Separate business objects are used so loading the window entry leaves the group's
            // loaded record untouched.
            var group = (UserPermissionTree)company.GetBusinessObject(BoObjectTypes.oUserPermissionTree);
            Assert.True(group.GetByKey("CALRALOR_MRP"));
            var window = (UserPermissionTree)company.GetBusinessObject(BoObjectTypes.oUserPermissionTree);
            Assert.True(window.GetByKey("CALRALOR_MPlanGen"));
            Assert.Equal("CALRALOR_MRP", window.ParentID);
            Assert.Equal(BoYesNoEnum.tNO, window.IsItem);
            Assert.Equal("CALRALOR_MPlan_Gen", window.UserPermissionForms.FormType);
        }
    }
}
