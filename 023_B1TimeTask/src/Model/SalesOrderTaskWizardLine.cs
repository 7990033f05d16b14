/*
 * Holds the settings tied to one sales order line: the order's document entry and line number, a
 * card code, an include flag, and task fields. The task fields are name, description, budget
 * hours, billing type, transport and transport-time registration settings with their item codes,
 * start and expected end dates, owner id, type, remarks and status. The constructor only copies
 * its arguments, and every property has a public setter, so any value can be edited later.
 */
using System;

namespace B1TimeTask.Model
{
    public class SalesOrderTaskWizardLine
    {
        public int SalesOrderDocEntry { get; set; }
        public int LineNum { get; set; }
        public string CardCode { get; set; }
        public bool Include { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public double BudgetHours { get; set; }
        public BillingType BillingType { get; set; }
        public TransportRegistration TransportRegistration { get; set; }
        /// <summary>
        /// The item codes are plain strings set independently of the matching registration
        /// settings; nothing here requires a code when registration is enabled.
        /// </summary>
        public string TransportRegistrationItem { get; set; }
        public TransportTimeRegistration TransportTimeRegistration { get; set; }
        public string TransportTimeRegistrationItem { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpectedEndDate { get; set; }
        /// <summary>
        /// OwnerId is a plain int here, whereas Task holds a TaskOwner object.
        /// </summary>
        public int OwnerId { get; set; }
        public TaskType TaskType { get; set; }
        public string InternalRemark { get; set; }
        public string ExternalRemark { get; set; }
        public TaskStatus TaskStatus { get; set; }
        public SalesOrderTaskWizardLine(int salesOrderDocEntry, int lineNum, string cardCode, bool include, string name, string description, double budgetHours, BillingType billingType, TransportRegistration transportRegistration, string transportRegistrationItem, TransportTimeRegistration transportTimeRegistration, string transportTimeRegistrationItem, DateTime startDate, DateTime expectedEndDate, int ownerId, TaskType taskType, string internalRemark, string externalRemark, TaskStatus taskStatus)
        {
            SalesOrderDocEntry = salesOrderDocEntry;
            LineNum = lineNum;
            CardCode = cardCode;
            Include = include;
            Name = name;
            Description = description;
            BudgetHours = budgetHours;
            BillingType = billingType;
            TransportRegistration = transportRegistration;
            TransportRegistrationItem = transportRegistrationItem;
            TransportTimeRegistration = transportTimeRegistration;
            TransportTimeRegistrationItem = transportTimeRegistrationItem;
            StartDate = startDate;
            ExpectedEndDate = expectedEndDate;
            OwnerId = ownerId;
            TaskType = taskType;
            InternalRemark = internalRemark;
            ExternalRemark = externalRemark;
            TaskStatus = taskStatus;
        }
    }
}
