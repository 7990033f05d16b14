/*
 * Collects billing objects, one per customer card code, matched without regard to case.
 * AddRegistration turns one time registration into up to three kinds of lines: worked hours,
 * transportation and transportation time. Each kind is priced through ItemPriceController and is
 * either appended to the customer's existing billing object or placed in a new one that takes the
 * configured default target type and draft flag. AddRange merges incoming objects in the same way.
 * The Filter methods build new collections whose billing objects reuse the source line objects
 * rather than copies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using SBO.Businesslogic;
using SBO.Businesslogic.ItemPriceHelper.Control;
using SBO.Businesslogic.ItemPriceHelper.Model;

namespace B1TimeTask.Model
{
    public class BillingObjectCollection : List<BillingObject>
    {
        /// <summary>
        /// Compares upper-invariant forms, so "c100" finds "C100", and returns the first match or
        /// null. The base List.Add does not stop two objects from sharing a card code, and only the
        /// first of them would be found.
        /// </summary>
        public BillingObject GetByCardCode(string cardCode)
        {
            return this.FirstOrDefault(x => x.CardCode.ToUpperInvariant() == cardCode.ToUpperInvariant());
        }

        /// <summary>
        /// Each step looks up the billing object again, so when the hours step creates it, the two
        /// transport steps append to it. Hours are always added; the other two steps add nothing
        /// unless their own conditions hold.
        /// </summary>
        public void AddRegistration(Registration registration)
        {
            AddHours(registration);
            AddTransportation(registration);
            AddTransportationTime(registration);
        }

        /// <summary>
        /// The price is requested for the task's item and this customer at today's date, with the
        /// billable hours as quantity. After appending, the lines are re-sorted so an existing
        /// object stays ordered.
        /// </summary>
        private void AddHours(Registration registration)
        {
            var itemPrice = ItemPriceController.GetItemPrice(registration.Task.ConnectedObject.CardCode, registration.Task.ItemCode, DateTime.Today, registration.BillableHours);
            var price = new B1Price(new B1Currency(itemPrice.Currency), itemPrice.Price);

            var configuration = ConfigurationController.GetConfiguration();
            var billingObject = GetByCardCode(registration.Task.ConnectedObject.CardCode);
            if (billingObject != null)
            {
                billingObject.Lines.AddTime(registration, price);
                billingObject.Lines.Sort();
            }
            else
            {
                var lines = new List<BillingObjectLine>();
                lines.AddTime(registration, price);
                // A new object takes its target type and draft flag from the configuration, not
                // from the task.
                Add(new BillingObject(registration.Task.ConnectedObject.CardCode, registration.Task.ConnectedObject.CardName, configuration.DefaultBillingTargetType, configuration.DefaultBillingCreateAsDraft, lines));
            }
        }

        /// <summary>
        /// This method is declared on this class, so the merge only runs for calls made through a
        /// BillingObjectCollection reference; a List&lt;BillingObject&gt; reference runs the base
        /// AddRange. An incoming object whose card code already exists is not added itself: its
        /// lines are appended to the existing object, which is then re-sorted.
        /// </summary>
        public void AddRange(IEnumerable<BillingObject> billingObjects)
        {
            foreach (var billingObject in billingObjects)
            {
                var dbBillingObject = GetByCardCode(billingObject.CardCode);

                if (dbBillingObject != null)
                {
                    dbBillingObject.Lines.AddRange(billingObject.Lines);
                    dbBillingObject.Lines.Sort();
                }
                else
                {
                    Add(billingObject);
                }
            }
        }

        /// <summary>
        /// The matches go through the merging AddRange. Objects whose card codes differ only in
        /// case therefore become one object, the first match, holding all their lines. That first
        /// object is the same instance that sits in this collection, so the merge changes it there
        /// too.
        /// </summary>
        public BillingObjectCollection FilterByCardCode(string cardCode)
        {
            var billingObjectCollection = new BillingObjectCollection();
            var filteredByCardCode = this.Where(x => x.CardCode.ToUpperInvariant() == cardCode.ToUpperInvariant());
            billingObjectCollection.AddRange(filteredByCardCode);
            return billingObjectCollection;
        }

        /// <summary>
        /// Each kept customer gets a new billing object with only the lines that GetByEmployeeId
        /// returns, configuration defaults for target type and draft flag, and Include set to true.
        /// Customers with no such lines are dropped.
        /// </summary>
        public BillingObjectCollection FilterByEmployee(int? employeeId)
        {
            var configuration = ConfigurationController.GetConfiguration();
            var filteredCollection = new BillingObjectCollection();
            foreach (var billingObject in this)
            {
                var employeeLines = billingObject.Lines.GetByEmployeeId(employeeId.Value);
                if (employeeLines.Count > 0)
                {
                    filteredCollection.Add(
                        new BillingObject(
                            billingObject.CardCode,
                            billingObject.CardName,
                            configuration.DefaultBillingTargetType,
                            configuration.DefaultBillingCreateAsDraft,
                            employeeLines));
                }
            }

            return filteredCollection;
        }

        /// <summary>
        /// A null owner id yields an empty collection. Otherwise a line is kept when its
        /// TaskOwnerId equals the id, and each customer with at least one such line gets a new
        /// object built like those in FilterByEmployee.
        /// </summary>
        public BillingObjectCollection FilterByOwner(int? ownerId)
        {
            var configuration = ConfigurationController.GetConfiguration();
            var filteredCollection = new BillingObjectCollection();
            if (ownerId != null)
            {
                foreach (var billingObject in this)
                {
                    var selectedLines = billingObject.Lines.Where(x => x.TaskOwnerId == ownerId.Value).ToList();

                    if (selectedLines.Count > 0)
                    {
                        filteredCollection.Add(
                            new BillingObject(
                                billingObject.CardCode,
                                billingObject.CardName,
                                configuration.DefaultBillingTargetType,
                                configuration.DefaultBillingCreateAsDraft,
                                selectedLines));
                    }
                }
            }

            return filteredCollection;
        }

        /// <summary>
        /// Adds nothing unless billable transportation is above zero and the task is set to
        /// YesAndIncludeInBilling. The price uses the task's transport item, with the billable
        /// transportation as quantity.
        /// </summary>
        public void AddTransportation(Registration registration)
        {
            if (registration.BillableTransportation > 0 && registration.Task.TransportRegistration == TransportRegistration.YesAndIncludeInBilling)
            {
                var itemPrice = ItemPriceController.GetItemPrice(registration.Task.ConnectedObject.CardCode, registration.Task.TransportRegistrationItemCode, DateTime.Today, registration.BillableTransportation);
                var price = new B1Price(new B1Currency(itemPrice.Currency), itemPrice.Price);
                var configuration = ConfigurationController.GetConfiguration();
                var billingObject = GetByCardCode(registration.Task.ConnectedObject.CardCode);
                if (billingObject != null)
                {
                    billingObject.Lines.AddTransportation(registration, price);
                    billingObject.Lines.Sort();
                }
                else
                {
                    var lines = new List<BillingObjectLine>();
                    lines.AddTransportation(registration, price);
                    Add(new BillingObject(registration.Task.ConnectedObject.CardCode,
                                          registration.Task.ConnectedObject.CardName, configuration.DefaultBillingTargetType, configuration.DefaultBillingCreateAsDraft, lines));
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as AddTransportation, but is gated on billable transportation
        /// time and the task's TransportTimeRegistration setting, and is priced with the
        /// transport-time item code.
        /// </summary>
        public void AddTransportationTime(Registration registration)
        {
            if (registration.BillableTransportationTime > 0 && registration.Task.TransportTimeRegistration == TransportTimeRegistration.YesAndIncludeInBilling)
            {
                var itemPrice = ItemPriceController.GetItemPrice(registration.Task.ConnectedObject.CardCode, registration.Task.TransportTimeRegistrationItemCode, DateTime.Today, registration.BillableTransportationTime);
                var price = new B1Price(new B1Currency(itemPrice.Currency), itemPrice.Price);
                var configuration = ConfigurationController.GetConfiguration();
                var billingObject = GetByCardCode(registration.Task.ConnectedObject.CardCode);
                if (billingObject != null)
                {
                    billingObject.Lines.AddTransportationTime(registration, price);
                    billingObject.Lines.Sort();
                }
                else
                {
                    var lines = new List<BillingObjectLine>();
                    lines.AddTransportationTime(registration, price);
                    Add(new BillingObject(registration.Task.ConnectedObject.CardCode,
                                          registration.Task.ConnectedObject.CardName, configuration.DefaultBillingTargetType, configuration.DefaultBillingCreateAsDraft, lines));
                }
            }
        }
    }
}
