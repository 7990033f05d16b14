using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace B1TimeTask.Model
{
    /// <summary>
    /// One time registration (a row of the time registration table): hours, transport and
    /// remarks an employee booked on a task for one day.
    /// </summary>
    public class Registration
    {
        public Registration(int docEntry, Task task, Employee employee, double hours, double billableHours, double tranportation,
                            double billableTransportation, double transportationTime, double billableTransportationTime,
                            string internalRemark, string externalRemarks, DateTime date, bool billed, bool isApproved)
        {
            DocEntry = docEntry;
            Task = task;
            Employee = employee;
            Hours = hours;
            BillableHours = billableHours;
            Tranportation = tranportation;
            BillableTransportation = billableTransportation;
            TransportationTime = transportationTime;
            BillableTransportationTime = billableTransportationTime;
            InternalRemark = internalRemark;
            ExternalRemarks = externalRemarks;
            Date = date;
            Billed = billed;
            IsApproved = isApproved;
        }

        public int DocEntry { get; private set; }
        public Task Task { get; private set; }
        public Employee Employee { get; private set; }
        public double Hours { get; private set; }
        public double BillableHours { get; private set; }
        public double Tranportation { get; private set; }
        public double BillableTransportation { get; private set; }
        public double TransportationTime { get; private set; }
        public double BillableTransportationTime { get; private set; }
        public string InternalRemark { get; private set; }
        public string ExternalRemarks { get; private set; }
        public DateTime Date { get; private set; }
        public bool Billed { get; private set; }
        public bool IsApproved { get; private set; }
    }

    /// <summary>
    /// One week-sheet cell: the registrations of one task on one day, summed.
    /// </summary>
    public class TaskViewRegistration
    {
        private readonly List<Registration> _registrations;

        public TaskViewRegistration(List<Registration> registrations)
        {
            _registrations = registrations ?? new List<Registration>();
        }

        public static TaskViewRegistration GetEmptyTaskViewRegistration()
        {
            return new TaskViewRegistration(new List<Registration>());
        }

        public bool IsEmpty
        {
            get { return _registrations.Count == 0; }
        }

        public double Hours
        {
            get { return _registrations.Sum(r => r.Hours); }
        }

        /// <summary>
        /// The registrations' DocEntries separated by ';' (the week sheet's hidden code column).
        /// </summary>
        public string DocEntries
        {
            get { return string.Join(";", _registrations.Select(r => r.DocEntry.ToString(CultureInfo.InvariantCulture))); }
        }

        public string InternalComment
        {
            get { return JoinRemarks(_registrations.Select(r => r.InternalRemark)); }
        }

        public string ExternalComment
        {
            get { return JoinRemarks(_registrations.Select(r => r.ExternalRemarks)); }
        }

        private static string JoinRemarks(IEnumerable<string> remarks)
        {
            return string.Join(Environment.NewLine, remarks.Where(r => !string.IsNullOrEmpty(r)));
        }
    }

    /// <summary>
    /// Outcome of the billing wizard: the documents created per object type and the errors.
    /// </summary>
    public class BillingObjectCreationResult
    {
        private readonly StringBuilder _errors = new StringBuilder();
        private readonly List<KeyValuePair<string, int>> _createdDocuments = new List<KeyValuePair<string, int>>();

        public bool Success
        {
            get { return _errors.Length == 0; }
        }

        public string ErrorString
        {
            get { return _errors.ToString(); }
        }

        public void AddErrorMessageLine(string message)
        {
            _errors.AppendLine(message);
        }

        public void AddErrorMessageLine(BillingObject billingObject, string message)
        {
            _errors.AppendLine(string.Format("{0} - {1}: {2}", billingObject.CardCode, billingObject.CardName, message));
        }

        public void AddCreatedDocumentDocEntry(int docEntry, string objectType)
        {
            _createdDocuments.Add(new KeyValuePair<string, int>(objectType, docEntry));
        }

        /// <summary>
        /// The lowest DocEntry created of the object type, or null when none was created.
        /// </summary>
        public int? GetFirstDocEntry(string objectType)
        {
            var entries = DocEntriesOf(objectType);
            return entries.Count == 0 ? (int?)null : entries.Min();
        }

        public int? GetLastDocEntry(string objectType)
        {
            var entries = DocEntriesOf(objectType);
            return entries.Count == 0 ? (int?)null : entries.Max();
        }

        private List<int> DocEntriesOf(string objectType)
        {
            return _createdDocuments.Where(d => d.Key == objectType).Select(d => d.Value).ToList();
        }
    }

    /// <summary>
    /// Object types the billing wizard creates documents as, and the sales order a task can be
    /// connected to.
    /// </summary>
    public struct DocumentTargetObjectType
    {
        public const string Invoice = "13";
        public const string Delivery = "15";
        public const string SalesOrder = "17";
        public const string Draft = "112";
    }

    /// <summary>
    /// A user field: its name with "U_" (FieldName) and without (FieldNameWithoutPrefix).
    /// </summary>
    public class UserFieldName
    {
        public UserFieldName(string fieldNameWithoutPrefix)
        {
            FieldNameWithoutPrefix = fieldNameWithoutPrefix;
        }

        public string FieldNameWithoutPrefix { get; private set; }

        public string FieldName
        {
            get { return "U_" + FieldNameWithoutPrefix; }
        }
    }

    /// <summary>
    /// Fields of the time registration table.
    /// </summary>
    public static class TimeRegistrationUserFields
    {
        public const string TableNameWithoutAtSign = Tables.Registrations.Uid;
        public static readonly UserFieldName EmployeeForeignKey = new UserFieldName(Tables.Registrations.Fields.EmployeeId);
        public static readonly UserFieldName DocumentDate = new UserFieldName(Tables.Registrations.Fields.Date);
        public static readonly UserFieldName EmployeeApproved = new UserFieldName(Tables.Registrations.Fields.IsApproved);
        /// <summary>
        /// The external remark as the billing wizard copies it onto the document lines (the INV1
        /// field), the only place it is written.
        /// </summary>
        public static readonly UserFieldName ExternalComment = new UserFieldName(Tables.DocumentLines.Fields.ExternalRemarks);
    }

    /// <summary>
    /// The time-registration fields on the lines of the documents the billing wizard creates.
    /// </summary>
    public static class TimeRegistrationLineUserFields
    {
        public static readonly UserFieldName TaskId = new UserFieldName(Tables.DocumentLines.Fields.TaskDocEntry);
        public static readonly UserFieldName TimeRegistrationIds = new UserFieldName(Tables.DocumentLines.Fields.InvoicedTimeRegistrations);
    }

    /// <summary>
    /// The task field on the business partner master data.
    /// </summary>
    public static class TaskUserFields
    {
        public static readonly UserFieldName TaskBillingCurrency = new UserFieldName(Tables.BusinessPartnerMasterData.BillingCurrency);
    }
}
