using System;
using System.IO;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.Businesslogic;
using System.Collections.Generic;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Xunit;

namespace B1TimeTask.Tests
{
    /// <summary>
    /// Starts the framework once on the stand-in host with the time/task module and the shared
    /// module, as the program joins them (tables, fields, UDOs and seed data are created).
    /// </summary>
    public class StartedHost
    {
        public StartedHost()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            Application.Reset();
            SAPbobsCOM.StandInDatabase.Reset();
            Addon.ScriptingMode = true;
            AddonData = new AddonData("TORLAVIK", "Test add-on", true, true, "Manual.chm");
            Module = new Module(AddonData);
            SBO.DataAccess.DataLayerHelper.RequireFileForAdo = true;
            Addon.Start(AddonData, new AddonModules { Module, new Shared.Module(AddonData) });
            App = Application.Current;

            // The company's data the jobs read: a customer, a service item with its price and two
            // employees on the standard work week (entered as the client does), Ann linked to the
            // signed-in user and managing Bob.
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OCRD (CardCode, CardName, CardType, ListNum, DscntObjct, DscntRel) VALUES ('C20000', 'Maxi Teq', 'C', 1, 52, 'L')");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO OITM (ItemCode, ItemName, ItmsGrpCod) VALUES ('S100', 'Service hour', 100)");
            SAPbobsCOM.StandInDatabase.Query("INSERT INTO ITM1 (ItemCode, PriceList, Price, Currency) VALUES ('S100', 1, 95, 'EUR')");
            var template = SAPbobsCOM.StandInDatabase.Query("SELECT DocEntry FROM [@BOY_38_WWT]").Rows[0][0].ToString();
            Ann = AddEmployee("Ann", "Lee", 0, template);
            Bob = AddEmployee("Bob", "Stone", Ann, template);
            SAPbobsCOM.StandInDatabase.Query("UPDATE OHEM SET userId = " + SBO.Enviroment.UserInformation.CurrentUser.InternalKey + " WHERE empID = " + Ann);
            CacheController.RefreshAllCache();
        }

        public AddonData AddonData { get; }
        public Module Module { get; }
        public Application App { get; }

        public static int Ann { get; private set; }
        public static int Bob { get; private set; }

        private static int AddEmployee(string firstName, string lastName, int manager, string template)
        {
            var employee = (SAPbobsCOM.EmployeesInfo)SBO.DI.Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oEmployeesInfo);
            employee.FirstName = firstName;
            employee.MiddleName = "";
            employee.LastName = lastName;
            employee.Manager = manager;
            employee.UserFields.Fields.Item("U_BOY_38_WWT").Value = template;
            Assert.Equal(0, employee.Add());
            // The start's licence check runs on a background thread and may add a record of its own
            // meanwhile, which moves the company's new object key; so the key is read back by name.
            return Convert.ToInt32(SAPbobsCOM.StandInDatabase.Query("SELECT empID FROM OHEM WHERE firstName = '" + firstName + "'").Rows[0][0]);
        }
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

        protected static int Ann { get { return StartedHost.Ann; } }
        protected static int Bob { get { return StartedHost.Bob; } }

        protected StartedHost Host { get; }
        protected Application App { get; }

        protected static System.Data.DataTable Query(string sql)
        {
            return SAPbobsCOM.StandInDatabase.Query(sql);
        }

        protected static int Count(string sql)
        {
            return Convert.ToInt32(Query(sql).Rows[0][0]);
        }

        /// <summary>Adds a task for the customer, allocated to the given employees, and reloads the task cache.</summary>
        protected static int AddTask(string name, BillingType billingType = BillingType.HourlyRate, string status = "O", string taskType = null, int? owner = null, BillingFormatType format = BillingFormatType.Specification, params int[] employees)
        {
            var price = new B1Price(new B1Currency("EUR"), 0);
            var allocated = new List<AllocatedEmployee>();
            foreach (var id in employees)
            {
                allocated.Add(new AllocatedEmployee(EmployeeController.GetEmployeeById(id), 10));
            }

            var task = new Model.Task(0, name, "Install", new DateTime(2026, 3, 2), DateTime.MinValue, 40,
                new ConnectedObjectAdapter("C20000", "Maxi Teq", "2", "C20000", "Maxi Teq"), "S100", "", "", "", "", "", "", "",
                taskType == null ? null : TaskTypeController.GetTaskTypeByCode(taskType), "", "", billingType, format, price, price,
                TaskStatusController.GetTaskStatusFromCode(status), allocated,
                TransportRegistration.No, "", TransportTimeRegistration.No, "", new TaskOwner(owner ?? StartedHost.Ann, ""));
            var docEntry = TaskController.AddTaskToUdo(task);
            TaskController.RefreshCache();
            return docEntry;
        }

        /// <summary>Stores a registration of hours on a task for an employee.</summary>
        protected static void AddRegistration(int task, int employee, DateTime date, double hours, bool approved = false)
        {
            var result = RegistrationController.AddTimeRegistration(new Registration(0, TaskController.GetTaskByDocEntry(task), EmployeeController.GetEmployeeById(employee),
                hours, hours, 0, 0, 0, 0, "", "", date, false, approved));
            Assert.True(result.Success);
        }

        /// <summary>Chooses a menu (before and after) as the client passes it to the module.</summary>
        protected bool Menu(string menuUid, B1Form form = null)
        {
            // The client passes the active form with every menu event.
            form = form ?? (App.Forms.Count > 0 ? B1Form.ActiveForm : new B1Form("Main Menu", "169", BoFormBorderStyle.fbs_Fixed, 400, 300, false));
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

        protected bool Item(B1Form form, BoEventTypes type, string itemUid, bool before, string colUid = null, int row = -1)
        {
            var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row, FormMode = (int)form.Mode, EventType = type, BeforeAction = before, ActionSuccess = !before }, true);
            Host.Module.EventItem(pVal, form);
            return pVal.BubbleEvent;
        }

        /// <summary>Picks the rows the query returns in a choose-from-list (before and after).</summary>
        protected bool Choose(B1Form form, string itemUid, string cflUid, string sql, string colUid = null, int row = -1)
        {
            var selected = new SAPbouiCOM.DataTable();
            selected.ExecuteQuery(sql);
            var bubble = true;
            foreach (var before in new[] { true, false })
            {
                var pVal = new B1ItemEvent(new ItemEvent { FormUID = form.UniqueID, FormTypeEx = form.TypeEx, ItemUID = itemUid, ColUID = colUid ?? "", Row = row, FormMode = (int)form.Mode, EventType = BoEventTypes.et_CHOOSE_FROM_LIST, BeforeAction = before, ActionSuccess = !before, ChooseFromListUID = cflUid, SelectedObjects = before ? null : selected }, true);
                Host.Module.EventItem(pVal, form);
                bubble &= pVal.BubbleEvent;
            }
            return bubble;
        }

        /// <summary>
        /// Presses "1" on the stand-in, which saves the form's object and raises the form data events with
        /// its key; the add-on's own event hub stops them behind the licence check, so they are passed here
        /// to the module's handler.
        /// </summary>
        protected void PressOk(B1Form form)
        {
            _IApplicationEvents_FormDataEventEventHandler toModule = (ref BusinessObjectInfo info, out bool bubble) =>
            {
                var pVal = new B1FormDataEvent(info, true);
                Host.Module.EventFormData(pVal, form);
                bubble = pVal.BubbleEvent;
            };
            App.FormDataEvent += toModule;
            try
            {
                form.Items["1"].InnerItem.Press();
            }
            finally
            {
                App.FormDataEvent -= toModule;
            }
        }

        /// <summary>Presses a button: the before pass, then (unless refused) the after pass.</summary>
        protected bool Press(B1Form form, string itemUid)
        {
            return Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, true) && Item(form, BoEventTypes.et_ITEM_PRESSED, itemUid, false);
        }
    }
}
