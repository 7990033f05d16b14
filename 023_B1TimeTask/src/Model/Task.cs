/*
 * Represents a task linked to a customer object, carrying its billing settings, item, project and
 * profit centres, transport options, allocated employees and owner. Identity rests on DocEntry
 * alone: Equals, GetHashCode and CompareTo all use it. Two instances with the same DocEntry
 * therefore count as equal and can stand in for each other as hash keys. The billing line code
 * finds a task's existing line by DocEntry and reads the item codes, remarks, owner and
 * BillingFormatType set here.
 */
using System;
using System.Collections.Generic;

namespace B1TimeTask.Model
{
    using SBO.Businesslogic;

    public class Task : IComparable<Task>
    {
        /// <summary>
        /// The endDate argument is stored as ExpectedBillingDate and invoiceFormatType as
        /// BillingFormatType; there is no property under either parameter name.
        /// </summary>
        public Task(
            int docEntry,
            string name,
            string description,
            DateTime startDate,
            DateTime endDate,
            double budgetHours,
            IConnectedObject connectedObject,
            string itemCode,
            string itemDescription,
            string profitCentre1,
            string profitCentre2,
            string profitCentre3,
            string profitCentre4,
            string profitCentre5,
            string project,
            TaskType type, string internalRemark, string externalRemark, BillingType billingType, BillingFormatType invoiceFormatType, B1Price fixedPrice, B1Price invoicedAmount, TaskStatus status, List<AllocatedEmployee> allocatedEmployees, TransportRegistration transportRegistration, string transportRegistrationItemCode, TransportTimeRegistration transportTimeRegistration, string transportTimeRegistrationItemCode, TaskOwner owner)
        {
            Status = status;
            BillingType = billingType;
            InvoicedAmount = invoicedAmount;
            BudgetHours = budgetHours;
            ConnectedObject = connectedObject;
            Description = description;
            DocEntry = docEntry;
            ExpectedBillingDate = endDate;
            ExternalRemark = externalRemark;
            FixedPrice = fixedPrice;
            InternalRemark = internalRemark;
            BillingFormatType = invoiceFormatType;
            ItemCode = itemCode;
            ItemDescription = itemDescription;
            Name = name;
            ProfitCentre1 = profitCentre1;
            ProfitCentre2 = profitCentre2;
            ProfitCentre3 = profitCentre3;
            ProfitCentre4 = profitCentre4;
            ProfitCentre5 = profitCentre5;
            Project = project;
            StartDate = startDate;
            Type = type;
            AllocatedEmployees = allocatedEmployees;
            TransportRegistration = transportRegistration;
            TransportRegistrationItemCode = transportRegistrationItemCode;
            TransportTimeRegistration = transportTimeRegistration;
            TransportTimeRegistrationItemCode = transportTimeRegistrationItemCode;
            Owner = owner;
        }

        public B1Price InvoicedAmount { get; private set; }
        public TaskStatus Status { get; private set; }
        public B1Price FixedPrice { get; private set; }
        public BillingType BillingType { get; private set; }
        public BillingFormatType BillingFormatType { get; private set; }
        public string InternalRemark { get; private set; }
        public string ExternalRemark { get; private set; }
        /// <summary>
        /// The list passed to the constructor is stored as the same reference.
        /// </summary>
        public List<AllocatedEmployee> AllocatedEmployees { get; private set; }
        public TransportRegistration TransportRegistration { get; private set; }
        public string TransportRegistrationItemCode { get; private set; }
        public TransportTimeRegistration TransportTimeRegistration { get; private set; }
        public string TransportTimeRegistrationItemCode { get; private set; }
        /// <summary>
        /// Owner is the only property with a public setter; every other property is fixed by the
        /// constructor.
        /// </summary>
        public TaskOwner Owner { get; set; }
        public int DocEntry { get; private set; }
        public string Description { get; private set; }
        public double BudgetHours { get; private set; }
        public DateTime ExpectedBillingDate { get; private set; }
        public string ItemCode { get; private set; }
        public string ItemDescription { get; private set; }
        public string ProfitCentre1 { get; private set; }
        public string ProfitCentre2 { get; private set; }
        public string ProfitCentre3 { get; private set; }
        public string ProfitCentre4 { get; private set; }
        public string ProfitCentre5 { get; private set; }
        public string Project { get; private set; }
        public TaskType Type { get; private set; }
        public string Name { get; private set; }
        public DateTime StartDate { get; private set; }
        /// <summary>
        /// ConnectedObject supplies the CardCode and CardName that the billing code groups by.
        /// </summary>
        public IConnectedObject ConnectedObject { get; private set; }


        /// <summary>
        /// Reads the type and card code of ConnectedObject, so it needs a non-null ConnectedObject.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} - {1} ({2} - {3})", DocEntry, Name, ConnectedObject.ConnectedObjectType, ConnectedObject.CardCode);
        }

        /// <summary>
        /// Typed helper that Equals(object) calls once the type is known; two tasks are equal when
        /// their DocEntry values match.
        /// </summary>
        private bool Equals(Task other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return other.DocEntry == DocEntry;
        }

        /// <summary>
        /// Orders tasks by DocEntry ascending, which agrees with Equals.
        /// </summary>
        public int CompareTo(Task other)
        {
            return DocEntry.CompareTo(other.DocEntry);
        }

        /// <summary>
        /// Requires the exact type Task, so an instance of a derived type never equals a Task, even
        /// with the same DocEntry.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != typeof(Task))
            {
                return false;
            }

            return Equals((Task) obj);
        }

        /// <summary>
        /// Returns DocEntry itself, so equal tasks produce the same hash, as the equality rule
        /// needs.
        /// </summary>
        public override int GetHashCode()
        {
            return DocEntry;
        }
    }
}
