using System.Linq;
using SAPbobsCOM;
using SBO.UI;
using Xunit;

namespace MasterDataManager.Tests
{
    /// <summary>The managers: a condition finds rows, the selected rows get the chosen settings on Execute.</summary>
    public class ManagerTests : HostTest
    {
        public ManagerTests(StartedHost host) : base(host)
        {
        }

        private static void AddPartner(string code, BoCardTypes type)
        {
            var bp = (BusinessPartners)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oBusinessPartners);
            bp.CardCode = code;
            bp.CardName = "Partner " + code;
            bp.CardType = type;
            Assert.Equal(0, bp.Add());
        }

        /// <summary>Types the condition and presses Find in a manager's shared header.</summary>
        private void Find(B1Form form, string condition)
        {
            form.UserDatasources["BOY_H_U2"].ValueAsString = condition;
            Press(form, "BOY_H_B3");
        }

        [Fact]
        public void Partner_manager_changes_the_type_of_the_partners_found()
        {
            AddPartner("BPM1", BoCardTypes.cCustomer);
            AddPartner("BPM2", BoCardTypes.cCustomer);
            AddPartner("BPX", BoCardTypes.cCustomer);
            Menu("BOY_81_BPMDM");
            var form = Last("BOY_81_BPMDM");
            Find(form, "WHERE CardCode LIKE 'BPM%'");
            Assert.Equal(2, form.DataTables["BOY_U1_DT1"].Rows.Count);
            Select(form, "BOY_19", ((int)BoCardTypes.cSupplier).ToString());

            var result = PressAndWait(form, "BOY_F_B1");
            Assert.NotNull(result);
            Assert.Equal(new[] { "S", "S", "C" }, new[] { "BPM1", "BPM2", "BPX" }.Select(c => (string)Scalar("SELECT CardType FROM OCRD WHERE CardCode = '" + c + "'")));
        }

        private static T New<T>(BoObjectTypes type)
        {
            return (T)SBO.DI.Connection.SboCompany.GetBusinessObject(type);
        }

        private static int NewKey()
        {
            return int.Parse(SBO.DI.Connection.SboCompany.GetNewObjectKey());
        }

        [Fact]
        public void Item_manager_sets_the_chosen_option_on_the_items_found_and_deletes_the_selected_ones()
        {
            foreach (var code in new[] { "IMA1", "IMA2" })
            {
                var item = New<Items>(BoObjectTypes.oItems);
                item.ItemCode = code;
                item.ItemName = "Item " + code;
                Assert.Equal(0, item.Add());
            }
            Menu("BOY_81_ITMMDM");
            var form = Last("BOY_81_ITMMDM");
            form.UserDatasources["BOY_12"].ValueAsString = "WHERE ItemCode LIKE 'IMA%'";
            Press(form, "BOY_5");
            Assert.Equal(2, form.DataTables["BOY_10"].Rows.Count);
            Select(form, "BOY_64", ((int)BoYesNoEnum.tNO).ToString());

            PressAndWait(form, "BOY_14");
            Assert.Equal(new object[] { "N", "N" }, Query("SELECT SellItem FROM OITM WHERE ItemCode LIKE 'IMA%'").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));

            form.DataTables["BOY_10"].SetValue("BOY_10E", 1, "N");
            PressAndWait(form, "BOY_130");
            Assert.Equal("IMA2", Scalar("SELECT ItemCode FROM OITM WHERE ItemCode LIKE 'IMA%'"));
        }

        [Fact]
        public void Item_group_manager_sets_the_lead_time_of_the_groups_found()
        {
            var group = New<ItemGroups>(BoObjectTypes.oItemGroups);
            group.GroupName = "IGM group";
            Assert.Equal(0, group.Add());
            var code = NewKey();
            Menu("BOY_81_ITGMDM");
            var form = Last("BOY_81_ITGDM");
            Find(form, "WHERE ItmsGrpNam = 'IGM group'");
            Assert.Equal(1, form.DataTables["BOY_R_DT1"].Rows.Count);
            form.UserDatasources["BOY_U1_U11"].ValueAsBoolean = true;
            form.UserDatasources["BOY_U1_U10"].ValueAsInteger = 7;

            PressAndWait(form, "BOY_F_B1");
            Assert.Equal(7L, System.Convert.ToInt64(Scalar("SELECT LeadTime FROM OITB WHERE ItmsGrpCod = " + code)));
        }

        [Fact]
        public void Activity_manager_marks_the_activities_found_personal()
        {
            var keys = new int[2];
            for (var i = 0; i < 2; i++)
            {
                var activity = New<Contacts>(BoObjectTypes.oContacts);
                activity.Details = "ACM activity";
                Assert.Equal(0, activity.Add());
                keys[i] = NewKey();
            }
            Menu("BOY_81_ACTDM");
            var form = Last("BOY_81_ACTDM");
            Find(form, "WHERE Details = 'ACM activity'");
            Assert.Equal(2, form.DataTables["BOY_U1_DT1"].Rows.Count);
            Select(form, "BOY_U6_CB1", ((int)BoYesNoEnum.tYES).ToString());

            PressAndWait(form, "BOY_F_B1");
            Assert.Equal(new object[] { "Y", "Y" }, keys.Select(k => Scalar("SELECT personal FROM OCLG WHERE ClgCode = " + k)));
        }

        [Fact]
        public void Production_manager_releases_the_orders_found()
        {
            var order = New<ProductionOrders>(BoObjectTypes.oProductionOrders);
            order.ItemNo = "PRM1";
            order.PlannedQuantity = 5;
            order.Remarks = "PRM order";
            Assert.Equal(0, order.Add());
            var key = NewKey();
            Menu("BOY_81_PRODM");
            var form = Last("BOY_81_PRDDM");
            Find(form, "WHERE Comments = 'PRM order'");
            Assert.Equal(1, form.DataTables["BOY_R_DT1"].Rows.Count);
            Select(form, "BOY_U1_CB1", "R");

            PressAndWait(form, "BOY_F_B1");
            Assert.Equal("R", Scalar("SELECT Status FROM OWOR WHERE DocEntry = " + key));
        }

        [Fact]
        public void Service_call_manager_raises_the_priority_of_the_calls_found()
        {
            AddPartner("SCM1", BoCardTypes.cCustomer);
            var call = New<ServiceCalls>(BoObjectTypes.oServiceCalls);
            call.CustomerCode = "SCM1";
            call.Subject = "SCM call";
            Assert.Equal(0, call.Add());
            var key = NewKey();
            Menu("BOY_81_SERDM");
            var form = Last("BOY_81_SCLDM");
            Find(form, "WHERE subject = 'SCM call'");
            Assert.Equal(1, form.DataTables["BOY_R_DT1"].Rows.Count);
            Select(form, "BOY_U1_CB1", ((int)BoSvcCallPriorities.scp_High).ToString());

            PressAndWait(form, "BOY_F_B1");
            var updated = New<ServiceCalls>(BoObjectTypes.oServiceCalls);
            Assert.True(updated.GetByKey(key));
            Assert.Equal(BoSvcCallPriorities.scp_High, updated.Priority);
        }
    }
}
