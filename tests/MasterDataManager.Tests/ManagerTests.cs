/*
 * Drives each manager window of the module from start to finish against the host started once for
 * the "host" collection. A test creates records through the DI business objects and opens a
 * manager by its menu. It then writes a SQL condition into the window's data source, presses the
 * find item and counts the rows loaded into the window's data table. Next it sets the value to
 * apply and presses the execute item through PressAndWait, which blocks until a new result window
 * opens. Last, it reads the changed column back by SQL or DI. All tests share one database and one
 * application, so each test uses its own codes or remarks in its condition and finds only its own
 * rows.
 */
using System.Linq;
using SAPbobsCOM;
using SBO.UI;
using Xunit;

namespace MasterDataManager.Tests
{
    /// <summary>The managers: a condition finds rows, the selected rows get the chosen settings on Execute.</summary>
    public class ManagerTests : HostTest
    {
        /// <summary>
        /// The base constructor clears the status bar texts, the message box texts and the queued
        /// answers, so Last() on them sees only this test's messages.
        /// </summary>
        public ManagerTests(StartedHost host) : base(host)
        {
        }

        /// <summary>
        /// Asserting that Add returns 0 stops a test at its setup when a partner cannot be created,
        /// rather than at a puzzling find count later.
        /// </summary>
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
            // The condition goes straight into the user data source and not through an edit event.
            // The result of Press is not checked, so a stopped press shows only in the caller's
            // later asserts.
            form.UserDatasources["BOY_H_U2"].ValueAsString = condition;
            Press(form, "BOY_H_B3");
        }

        [Fact]
        public void Partner_manager_changes_the_type_of_the_partners_found()
        {
            AddPartner("BPM1", BoCardTypes.cCustomer);
            AddPartner("BPM2", BoCardTypes.cCustomer);
            // BPX does not match LIKE 'BPM%'. It is the control row that must stay a customer.
            AddPartner("BPX", BoCardTypes.cCustomer);
            Menu("BOY_81_BPMDM");
            var form = Last("BOY_81_BPMDM");
            Find(form, "WHERE CardCode LIKE 'BPM%'");
            Assert.Equal(2, form.DataTables["BOY_U1_DT1"].Rows.Count);
            // Combo values are the enum's integer written as a string: the cSupplier value is cast
            // to int and then ToString'd.
            Select(form, "BOY_19", ((int)BoCardTypes.cSupplier).ToString());

            // PressAndWait polls every 100 ms for at most 300 rounds (30 seconds) for one more
            // BOY_81_UR window. If none opens it still returns Last, which can be null or an older
            // window.
            var result = PressAndWait(form, "BOY_F_B1");
            Assert.NotNull(result);
            // The expected letters follow the order of the code array: the two found partners read
            // S, and the unfound BPX still reads C.
            Assert.Equal(new[] { "S", "S", "C" }, new[] { "BPM1", "BPM2", "BPX" }.Select(c => (string)Scalar("SELECT CardType FROM OCRD WHERE CardCode = '" + c + "'")));
        }

        [Fact]
        public void Partner_manager_reports_a_wrong_condition_and_then_finds_with_the_corrected_one()
        {
            AddPartner("BPW1", BoCardTypes.cCustomer);
            Menu("BOY_81_BPMDM");
            var form = Last("BOY_81_BPMDM");
            // The condition stops right after LIKE, so the find's SQL cannot run, and the handler
            // reports it in a message box.
            Find(form, "WHERE CardName LIKE");
            Assert.StartsWith("An error was found in the condition sql", App.MessageBoxTexts.Last());

            // The same window is used again, which shows the failed find left it able to search.
            Find(form, "WHERE CardCode LIKE 'BPW%'");
            Assert.Equal(1, form.DataTables["BOY_U1_DT1"].Rows.Count);
        }

        private static T New<T>(BoObjectTypes type)
        {
            return (T)SBO.DI.Connection.SboCompany.GetBusinessObject(type);
        }

        private static int NewKey()
        {
            // Reads the key of the latest Add, so it must be called right after the Add whose key
            // is wanted. int.Parse throws on a non-numeric key.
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
            // This manager has its own condition source and find item, not the shared header that
            // Find fills.
            form.UserDatasources["BOY_12"].ValueAsString = "WHERE ItemCode LIKE 'IMA%'";
            Press(form, "BOY_5");
            Assert.Equal(2, form.DataTables["BOY_10"].Rows.Count);
            Select(form, "BOY_64", ((int)BoYesNoEnum.tNO).ToString());

            PressAndWait(form, "BOY_14");
            // Both values are N, so the order in which the query returns the rows does not matter.
            Assert.Equal(new object[] { "N", "N" }, Query("SELECT SellItem FROM OITM WHERE ItemCode LIKE 'IMA%'").Rows.Cast<System.Data.DataRow>().Select(r => r[0]));

            // Setting row 1's flag to N keeps that row out of the delete pressed next, and the
            // assert then expects only IMA2 among the IMA codes.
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
            // The key of the new group is its code, and the assert at the end uses it to find the
            // group.
            var code = NewKey();
            Menu("BOY_81_ITGMDM");
            // The menu UID and the window's form type differ here, so Last looks up BOY_81_ITGDM.
            var form = Last("BOY_81_ITGDM");
            Find(form, "WHERE ItmsGrpNam = 'IGM group'");
            Assert.Equal(1, form.DataTables["BOY_R_DT1"].Rows.Count);
            form.UserDatasources["BOY_U1_U11"].ValueAsBoolean = true;
            form.UserDatasources["BOY_U1_U10"].ValueAsInteger = 7;

            PressAndWait(form, "BOY_F_B1");
            // Convert.ToInt64 makes the check hold whatever integer type the query returns for
            // LeadTime.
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
                // Each key is taken right after its own Add, since the next Add replaces it.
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
            // Here too the form type differs from the menu UID.
            var form = Last("BOY_81_PRDDM");
            Find(form, "WHERE Comments = 'PRM order'");
            Assert.Equal(1, form.DataTables["BOY_R_DT1"].Rows.Count);
            // This combo takes the literal value R and not an enum cast.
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
            // The priority is read back through the DI object by key, so the check compares the
            // enum and not a stored code.
            var updated = New<ServiceCalls>(BoObjectTypes.oServiceCalls);
            Assert.True(updated.GetByKey(key));
            Assert.Equal(BoSvcCallPriorities.scp_High, updated.Priority);
        }

        /// <summary>A sales order of a partner with one line.</summary>
        private static int AddOrder(string cardCode, string comments = "")
        {
            // Each order gets one line (2 of DOC-ITEM at 10) due today. The returned key is its
            // DocEntry, as the SQL checks use it.
            var order = New<Documents>(BoObjectTypes.oOrders);
            order.CardCode = cardCode;
            order.DocDueDate = System.DateTime.Today;
            order.Comments = comments;
            order.Lines.ItemCode = "DOC-ITEM";
            order.Lines.Quantity = 2;
            order.Lines.Price = 10;
            Assert.Equal(0, order.Add());
            return NewKey();
        }

        [Fact]
        public void Document_manager_writes_the_comment_on_the_orders_found_and_closes_the_selected_ones()
        {
            AddPartner("DOCM1", BoCardTypes.cCustomer);
            var first = AddOrder("DOCM1");
            var second = AddOrder("DOCM1");
            Menu("BOY_81_DOCMDM");
            var form = Last("BOY_81_DOCMDM");
            // The document table combo is set to ORDR before the find, and the assertions then
            // read the found orders from ORDR.
            Select(form, "BOY_CO1", "ORDR");
            form.UserDatasources["BOY_U1"].ValueAsString = "WHERE CardCode = 'DOCM1'";
            Press(form, "BOY_B1");
            Assert.Equal(2, form.DataTables["BOY_DT1"].Rows.Count);
            form.UserDatasources["BOY_U12"].ValueAsBoolean = true;
            form.UserDatasources["BOY_U8"].ValueAsString = "Set by the manager";

            PressAndWait(form, "BOY_B3");
            Assert.Equal(new object[] { "Set by the manager", "Set by the manager" },
                new[] { first, second }.Select(k => Scalar("SELECT Comments FROM ORDR WHERE DocEntry = " + k)));

            // Row 0's flag set to N keeps the first order out of the close. IFNULL maps a null
            // status to O, so the expected result is O then C.
            form.DataTables["BOY_DT1"].SetValue("BOY_DT1A", 0, "N");
            PressAndWait(form, "BOY_B4");
            Assert.Equal(new object[] { "O", "C" }, new[] { first, second }.Select(k => Scalar("SELECT IFNULL(DocStatus, 'O') FROM ORDR WHERE DocEntry = " + k)));
        }

        [Fact]
        public void Document_manager_copies_a_property_of_each_order_found_into_a_user_field()
        {
            var field = New<UserFieldsMD>(BoObjectTypes.oUserFields);
            field.TableName = "ORDR";
            field.Name = "DOCCOPY";
            field.EditSize = 50;
            // A new user field DOCCOPY on ORDR, stored in the column U_DOCCOPY that the last
            // assert reads.
            Assert.Equal(0, field.Add());
            AddPartner("DOCM2", BoCardTypes.cCustomer);
            var key = AddOrder("DOCM2", "Copied comment");
            Menu("BOY_81_DOCMDM");
            var form = Last("BOY_81_DOCMDM");
            Select(form, "BOY_CO1", "ORDR");
            form.UserDatasources["BOY_U1"].ValueAsString = "WHERE CardCode = 'DOCM2'";
            Press(form, "BOY_B1");
            var udfs = form.DataTables["BOY_DT2"];
            // Single throws unless exactly one row of the field list names DOCCOPY, so the new
            // field must be listed once.
            var row = Enumerable.Range(0, udfs.Rows.Count).Single(i => udfs.GetValueAsString("BOY_DT2B", i) == "DOCCOPY");
            udfs.SetValue("BOY_DT2I", row, "Y");
            // With the field's row ticked, its value PROPERTY:Comments is expected to copy each
            // found order's Comments into the field.
            udfs.SetValue("BOY_DT2J", row, "PROPERTY:Comments");

            PressAndWait(form, "BOY_B3");
            Assert.Equal("Copied comment", Scalar("SELECT U_DOCCOPY FROM ORDR WHERE DocEntry = " + key));
        }

        [Fact]
        public void Employee_manager_sets_the_job_title_of_the_employees_found()
        {
            var employee = New<EmployeesInfo>(BoObjectTypes.oEmployeesInfo);
            employee.FirstName = "Emma";
            employee.LastName = "Managed";
            Assert.Equal(0, employee.Add());
            var key = NewKey();
            Menu("BOY_81_EMDMI");
            var form = Last("BOY_81_EMDM");
            // The employee manager has its own condition source and find item, not the shared
            // header.
            form.UserDatasources["BOY_U12"].ValueAsString = "WHERE lastName = 'Managed'";
            Press(form, "BOY_B2");
            Assert.Equal(1, form.DataTables["BOY_DT1"].Rows.Count);
            form.UserDatasources["BOY_U3"].ValueAsBoolean = true;
            form.UserDatasources["BOY_U2"].ValueAsString = "Tester";

            PressAndWait(form, "BOY_B4");

            Assert.Equal("Tester", Scalar("SELECT jobTitle FROM OHEM WHERE empID = " + key));
        }

        [Fact]
        public void Gl_account_manager_marks_the_accounts_found_confidential_and_opens_its_import_window()
        {
            var account = New<ChartOfAccounts>(BoObjectTypes.oChartOfAccounts);
            account.Code = "GLM100";
            account.Name = "GLM account";
            Assert.Equal(0, account.Add());
            // Postable is set to Y by SQL after the DI Add and before the manager searches for the
            // account.
            Query("UPDATE OACT SET Postable = 'Y' WHERE AcctCode = 'GLM100'");
            Menu("BOY_81_GLADM");
            var form = Last("BOY_81_GLADM");
            form.UserDatasources["BOY_U5"].ValueAsString = "WHERE AcctName = 'GLM account'";
            Press(form, "BOY_B3");
            Assert.Equal(1, form.DataTables["BOY_DT1"].Rows.Count);
            Select(form, "BOY_CB4", ((int)BoYesNoEnum.tYES).ToString());

            PressAndWait(form, "BOY_B4");

            Assert.Equal("Y", Scalar("SELECT Protected FROM OACT WHERE AcctCode = 'GLM100'"));
            // After the update, pressing BOY_B6 must open a BOY_81_GLADMI window. Last returns
            // null when none is open.
            Press(form, "BOY_B6");
            Assert.NotNull(Last("BOY_81_GLADMI"));
        }

        [Fact]
        public void Gl_account_manager_runs_no_update_when_the_user_declines_a_udf_value_outside_its_list()
        {
            var field = New<UserFieldsMD>(BoObjectTypes.oUserFields);
            field.TableName = "OACT";
            field.Name = "GLMGRADE";
            field.EditSize = 1;
            field.ValidValues.Value = "A";
            field.ValidValues.Description = "Grade A";
            // The field's only valid value is A, so the Z set below lies outside its list.
            Assert.Equal(0, field.Add());
            var account = New<ChartOfAccounts>(BoObjectTypes.oChartOfAccounts);
            account.Code = "GLM200";
            account.Name = "GLM declined";
            Assert.Equal(0, account.Add());
            Query("UPDATE OACT SET Postable = 'Y' WHERE AcctCode = 'GLM200'");
            Menu("BOY_81_GLADM");
            var form = Last("BOY_81_GLADM");
            // The account combo is set to the new account before the find.
            Select(form, "BOY_CB1", "GLM200");
            form.UserDatasources["BOY_U5"].ValueAsString = "WHERE AcctName = 'GLM declined'";
            Press(form, "BOY_B3");
            Assert.Equal(1, form.DataTables["BOY_DT1"].Rows.Count);
            Select(form, "BOY_CB4", ((int)BoYesNoEnum.tYES).ToString());
            var udfs = form.DataTables["BOY_DT2"];
            var row = Enumerable.Range(0, udfs.Rows.Count).Single(i => udfs.GetValueAsString("BOY_DT2D", i) == "GLMGRADE");
            udfs.SetValue("BOY_DT2I", row, "Z");
            udfs.SetValue("BOY_DT2J", row, "Y");
            // Yes to updating the account, No to going on with the value outside the list.
            App.MessageBoxAnswers.Enqueue(1);
            // The answers are used in queue order: 1 for the first message box, 2 for the second.
            App.MessageBoxAnswers.Enqueue(2);

            // A plain Press with a fixed two-second sleep is used, as no result window is waited
            // for here. The sleep gives the background work time to finish before the check.
            Press(form, "BOY_B4");
            System.Threading.Thread.Sleep(2000);

            // IFNULL maps a null flag to N, so an account never marked counts as not confidential.
            Assert.Equal("N", Scalar("SELECT IFNULL(Protected, 'N') FROM OACT WHERE AcctCode = 'GLM200'"));
        }

        [Fact]
        public void Payment_manager_writes_the_remarks_of_the_incoming_payments_found()
        {
            AddPartner("PAYM1", BoCardTypes.cCustomer);
            var payment = New<Payments>(BoObjectTypes.oIncomingPayments);
            payment.CardCode = "PAYM1";
            payment.DocDate = System.DateTime.Today;
            payment.CashSum = 25;
            Assert.Equal(0, payment.Add());
            var key = NewKey();
            Menu("BOY_81_PAYMDM");
            // The window's form type BOY_81_PM differs from the menu UID.
            var form = Last("BOY_81_PM");
            // Nothing found yet: nothing to update.
            Press(form, "BOY_B4");
            // Pressing the execute item before any find only writes a status bar text, and no
            // update runs.
            Assert.Contains("No documents selected", App.StatusBarTexts.Last());
            form.UserDatasources["BOY_U4"].ValueAsString = "WHERE CardCode = 'PAYM1'";
            Press(form, "BOY_B3");
            Assert.Equal(1, form.DataTables["BOY_DT1"].Rows.Count);
            form.UserDatasources["BOY_U10"].ValueAsBoolean = true;
            form.UserDatasources["BOY_U7"].ValueAsString = "Checked by the manager";

            PressAndWait(form, "BOY_B4");

            // Incoming payments are read from ORCT by the DocEntry taken right after the payment's
            // Add.
            Assert.Equal("Checked by the manager", Scalar("SELECT Comments FROM ORCT WHERE DocEntry = " + key));
        }
    }
}
