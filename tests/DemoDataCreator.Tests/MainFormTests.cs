using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SAPbobsCOM;
using SBO.DI.External;
using Xunit;

namespace DemoDataCreator.Tests
{
    /// <summary>
    /// The tool as a user runs it: its window opens the log-on window, the user logs on to the stand-in company,
    /// chooses what to create and presses Create.
    /// </summary>
    [Collection("StandInHost")]
    public class MainFormTests
    {
        public MainFormTests()
        {
            StandInDatabase.Reset();
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            SBO.DI.Connection.SboCompany = new CompanyClass();
            // The company's master data the creators pick from: a customer, a vendor, a sales employee, an item
            // made from a production bill of materials in an open warehouse, and the service call's code tables.
            StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, Currency, validFor, frozenFor) VALUES ('C-DEMO', 'Demo customer', 'C', 'EUR', 'Y', 'N'), ('V-DEMO', 'Demo vendor', 'S', 'EUR', 'Y', 'N')");
            StandInDatabase.Query("INSERT INTO OSLP (SlpCode, SlpName, Active) VALUES (3, 'Seller', 'Y')");
            StandInDatabase.Query("INSERT INTO OITM (ItemCode, ItemName, SellItem, PrchseItem, InvntItem, ManSerNum, ManBtchNum, validFor, frozenFor, ItemType, DfltWH, PrcrmntMtd, CompoWH, TreeType) " +
                                  "VALUES ('I-DEMO', 'Demo item', 'Y', 'Y', 'Y', 'N', 'N', 'Y', 'N', 'I', '01', 'M', 'B', 'P')");
            StandInDatabase.Query("INSERT INTO OWHS (WhsCode, WhsName, BinActivat) VALUES ('01', 'Main', 'N')");
            StandInDatabase.Query("INSERT INTO OITW (ItemCode, WhsCode, Locked, Freezed) VALUES ('I-DEMO', '01', 'N', 'N')");
            StandInDatabase.Query("INSERT INTO OSCO (originID, Name) VALUES (1, 'Phone')");
            StandInDatabase.Query("INSERT INTO OSCS (statusID, Name) VALUES (-3, 'Open')");
            StandInDatabase.Query("INSERT INTO OSCP (prblmTypID, Name) VALUES (1, 'Broken')");
            StandInDatabase.Query("INSERT INTO OSCT (callTypeID, Name) VALUES (1, 'Repair')");
        }

        private static T Field<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        private static TextBox LoginField(LoginForm login, int column, int row)
        {
            var layout = (TableLayoutPanel)login.Controls.OfType<UserControlLogin>().Single().Controls[0];
            return (TextBox)layout.GetControlFromPosition(column, row);
        }

        /// <summary>
        /// Shows the tool's window (its log-on window first) and plays the steps on the message loop, one per tick
        /// once the previous one is done; the window closes when the last step returns true or after a minute.
        /// </summary>
        private static void Run(MainForm main, params Func<bool>[] steps)
        {
            var next = 0;
            var wait = System.Diagnostics.Stopwatch.StartNew();
            using (var timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    if (wait.Elapsed.TotalSeconds > 60)
                    {
                        foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f != main).ToList()) f.Close();
                        main.Close();
                    }
                    else if (next < steps.Length && steps[next]()) next++;
                    else if (next == steps.Length) main.Close();
                };
                timer.Start();
                Application.Run(main);
            }
        }

        private static LoginForm Login()
        {
            return Application.OpenForms.OfType<LoginForm>().FirstOrDefault();
        }

        private static int Count(string sql)
        {
            return Convert.ToInt32(StandInDatabase.Query(sql).Rows[0][0]);
        }

        [Fact]
        public void After_logging_on_Create_makes_sales_and_purchase_documents_production_orders_and_service_calls()
        {
            var main = new MainForm();
            var log = Field<ListBox>(main, "_log");
            Run(main,
                () =>
                {
                    var login = Login();
                    if (login == null) return false;
                    LoginField(login, 1, 1).Text = "standin";
                    LoginField(login, 1, 2).Text = "SBODEMO";
                    LoginField(login, 1, 3).Text = "manager";
                    LoginField(login, 3, 3).Text = "Secret-9";
                    login.Controls.OfType<UserControlLogin>().Single().buttonOK.PerformClick();
                    return true;
                },
                () =>
                {
                    if (Login() != null) return false;
                    Field<DateTimePicker>(main, "_from").Value = DateTime.Today.AddDays(-10);
                    Field<NumericUpDown>(main, "_count").Value = 3;
                    Field<CheckBox>(main, "_production").Checked = true;
                    Field<CheckBox>(main, "_serviceCalls").Checked = true;
                    Field<Button>(main, "_create").PerformClick();
                    return true;
                },
                () => log.Items.Cast<string>().Any(l => l.EndsWith(": Done") || l.StartsWith("ERROR")));

            Assert.True(SBO.DI.Connection.SboCompany.Connected);
            var lines = log.Items.Cast<string>().ToList();
            Assert.True(lines.Last().EndsWith(": Done"), string.Join(Environment.NewLine, lines));
            Assert.DoesNotContain(lines, l => l.StartsWith("ERROR") || l.Contains("Could not"));
            // Three documents of each side, of the kinds chosen, for the partners.
            Assert.Equal(3, new[] { "OQUT", "ORDR", "ODLN", "OINV" }.Sum(t => Count("SELECT COUNT(*) FROM " + t + " WHERE CardCode = 'C-DEMO'")));
            Assert.Equal(3, new[] { "OPOR", "OPDN", "OPCH" }.Sum(t => Count("SELECT COUNT(*) FROM " + t + " WHERE CardCode = 'V-DEMO'")));
            // Production orders are added, released, and those closed got their receipt first.
            Assert.Equal(3, Count("SELECT COUNT(*) FROM OWOR WHERE ItemCode = 'I-DEMO' AND Status IN ('R', 'L')"));
            Assert.Equal(Count("SELECT COUNT(*) FROM OWOR WHERE Status = 'L'"), Count("SELECT COUNT(*) FROM IGN1 WHERE BaseType = 202"));
            Assert.Equal(3, Count("SELECT COUNT(*) FROM OSCL WHERE customer = 'C-DEMO'"));
        }
    }
}
