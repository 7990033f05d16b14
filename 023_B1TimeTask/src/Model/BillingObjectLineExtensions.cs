/*
 * Builds and updates billing lines from time registrations, with one family of methods each for
 * worked hours, transportation and transportation time. Each public Add method picks a mode from
 * the task's BillingFormatType. Specification adds one dated line per registration. Any other
 * value keeps one summarized line per task and line type, found through GetByTask, and accumulates
 * into it. Every line records the registrations it came from, computes its total as billable
 * quantity times unit price, and takes the price's currency code, the task owner's id and the
 * task's project and profit centres.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using SBO.Businesslogic;
using Elderix.Utilities;

namespace B1TimeTask.Model
{
    public static class BillingObjectLineExtensions
    {
        /// <summary>
        /// Matches on the task's DocEntry and the line type, so one task can hold separate time,
        /// transport and transport-time lines. Returns the first match or null.
        /// </summary>
        public static BillingObjectLine GetByTask(this List<BillingObjectLine> lines, Task task, LineType lineType)
        {
            return lines.FirstOrDefault(x => x.TaskId == task.DocEntry && x.LineType == lineType);
        }

        /// <summary>
        /// Picks the lines with at least one registration for the given employee id. The returned
        /// list holds the same line objects, not copies.
        /// </summary>
        public static List<BillingObjectLine> GetByEmployeeId(this List<BillingObjectLine> lines, int employeeId)
        {
            var employeeLines = new List<BillingObjectLine>();

            foreach (var line in lines)
            {
                var registrations = line.Registrations.GetByEmployee(employeeId);
                if (registrations.Count() > 0)
                {
                    BillingObjectLine newLine = line;
                    newLine.Registrations.AddRange(registrations);
                    employeeLines.Add(newLine);
                }
            }
            return employeeLines;
        }
        /// <summary>
        /// Every BillingFormatType other than Specification goes to the summarized path.
        /// </summary>
        public static void AddTime(this List<BillingObjectLine> lines, Registration entry, B1Price price)
        {
            BillingFormatType billingFormatType = entry.Task.BillingFormatType;
            if (billingFormatType == BillingFormatType.Specification)
            {
                lines.AddTimeSpecification(entry, price);
            }
            else
            {
                lines.AddTimeSummarized(entry, price);
            }
        }

        /// <summary>
        /// Example: a summarized line at quantity 2 and total 160 receives a registration with 1.5
        /// billable hours at price 80. It ends at quantity 3.5 and total 280, with the registration
        /// appended. The line keeps the price it was created with; a later price only affects the
        /// amount that is added.
        /// </summary>
        private static void AddTimeSummarized(this List<BillingObjectLine> lines, Registration entry, B1Price price)
        {
            var line = lines.GetByTask(entry.Task, LineType.Time);
            if (line != null)
            {
                if (line.Date > entry.Date)
                {
                    line.Date = entry.Date;
                }

                // Quantity accumulates billable hours while Hours accumulates registered hours, so
                // the two can differ.
                line.Quantity += entry.BillableHours;
                line.Hours += entry.Hours;
                line.TotalAmount += entry.BillableHours * price.Price;
                line.Registrations.Add(entry);
            }
            else
            {
                // A new summarized line starts dated DateTime.MinValue and takes both its
                // description and its internal remark from the task.
                line = new BillingObjectLine(
                    DateTime.MinValue,
                    entry.Task.ExternalRemark,
                    entry.Task.DocEntry,
                    entry.Task.Name,
                    price,
                    entry.BillableHours,
                    entry.Hours,
                    entry.Task.ItemCode,
                    entry.Task.ItemDescription,
                    entry.Task.Project,
                    entry.Task.ProfitCentre1,
                    entry.Task.ProfitCentre2,
                    entry.Task.ProfitCentre3,
                    entry.Task.ProfitCentre4,
                    entry.Task.ProfitCentre5,
                    null,
                    null,
                    entry.BillableHours * price.Price,
                    price.Currency.CurrencyCode,
                    BillingObjectLineAction.Include,
                    LineType.Time,
                    entry.Task.Owner.Id,
                    entry.Task.InternalRemark,
                    -999);
                // The registration is attached after construction on every path, so each line can
                // be traced back to its registrations.
                line.Registrations.Add(entry);
                lines.Add(line);
            }
        }

        /// <summary>
        /// Creates a new line on every call and never merges. The line is dated with the
        /// registration and described as its short date (current culture), a dash and its external
        /// remarks, so "Site visit" becomes the date followed by " - Site visit". The internal
        /// remark comes from the registration, not the task.
        /// </summary>
        private static void AddTimeSpecification(this List<BillingObjectLine> lines, Registration entry, B1Price price)
        {
            var line = new BillingObjectLine(
                entry.Date,
                string.Format("{0} - {1}", entry.Date.ToShortDateString(), entry.ExternalRemarks),
                entry.Task.DocEntry,
                entry.Task.Name,
                price,
                entry.BillableHours,
                entry.Hours,
                entry.Task.ItemCode,
                entry.Task.ItemDescription,
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableHours * price.Price,
                price.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.Time,
                entry.Task.Owner.Id,
                entry.InternalRemark,
                -999);
            line.Registrations.Add(entry);
            lines.Add(line);
        }

        /// <summary>
        /// This method checks nothing itself; the collection's AddTransportation calls it only for
        /// positive billable transportation when the task includes transport in billing.
        /// </summary>
        public static void AddTransportation(this List<BillingObjectLine> lines, Registration entry, B1Price transportationPrice)
        {
            BillingFormatType billingFormatType = entry.Task.BillingFormatType;
            if (billingFormatType == BillingFormatType.Specification)
            {
                lines.AddTransportationSpecification(entry, transportationPrice);
            }
            else
            {
                lines.AddTransportationSummarized(entry, transportationPrice);
            }
        }

        /// <summary>
        /// A match only grows Quantity and TotalAmount. For example, 40 plus 15 billable units at
        /// price 0.5 gives quantity 55 and adds 7.5 to the total.
        /// </summary>
        private static void AddTransportationSummarized(this List<BillingObjectLine> lines, Registration entry, B1Price transportationPrice)
        {
            var line = lines.GetByTask(entry.Task, LineType.Transport);
            if (line != null)
            {
                line.Quantity += entry.BillableTransportation;
                line.TotalAmount += entry.BillableTransportation*transportationPrice.Price;
                line.Registrations.Add(entry);
            }
            else
            {
                // A transport line uses the transport item code and an empty item description. Its
                // name is the task name passed through StringHelper.ShortenString with 100, and
                // its description is the external remark followed by the translated transportation
                // label in parentheses.
                line = new BillingObjectLine(
                    DateTime.MinValue,
                    string.Format("{0} ({1})", entry.Task.ExternalRemark, Translation.Transportation),
                    entry.Task.DocEntry,
                    StringHelper.ShortenString(entry.Task.Name, 100),
                    transportationPrice,
                    entry.BillableTransportation,
                    entry.Tranportation,
                    entry.Task.TransportRegistrationItemCode,
                    string.Empty,
                    entry.Task.Project,
                    entry.Task.ProfitCentre1,
                    entry.Task.ProfitCentre2,
                    entry.Task.ProfitCentre3,
                    entry.Task.ProfitCentre4,
                    entry.Task.ProfitCentre5,
                    null,
                    null,
                    entry.BillableTransportation*transportationPrice.Price,
                    transportationPrice.Currency.CurrencyCode,
                    BillingObjectLineAction.Include,
                    LineType.Transport,
                    entry.Task.Owner.Id,
                    entry.InternalRemark,
                    -999);
                line.Registrations.Add(entry);
                lines.Add(line);
            }
        }

        /// <summary>
        /// Adds one line per registration, described as the short date, the external remarks and
        /// the transportation label in parentheses.
        /// </summary>
        private static void AddTransportationSpecification(this List<BillingObjectLine> lines, Registration entry, B1Price transportationPrice)
        {
            // Quantity is the billable transportation, and the hours argument is the
            // registration's raw transportation figure.
            var line = new BillingObjectLine(
                entry.Date,
                string.Format("{0} - {1} ({2})", entry.Date.ToShortDateString(), entry.ExternalRemarks, Translation.Transportation),
                entry.Task.DocEntry,
                StringHelper.ShortenString(entry.Task.Name, 100),
                transportationPrice,
                entry.BillableTransportation,
                entry.Tranportation,
                entry.Task.TransportRegistrationItemCode,
                string.Empty,
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableTransportation * transportationPrice.Price,
                transportationPrice.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.Transport,
                entry.Task.Owner.Id,
                entry.InternalRemark,
                -999);
            line.Registrations.Add(entry);
            lines.Add(line);
        }

        /// <summary>
        /// Dispatches like AddTime and checks nothing itself; the collection gates it on billable
        /// transportation time and the task's setting.
        /// </summary>
        public static void AddTransportationTime(this List<BillingObjectLine> lines, Registration entry, B1Price transportationTimePrice)
        {
            BillingFormatType billingFormatType = entry.Task.BillingFormatType;
            if (billingFormatType == BillingFormatType.Specification)
            {
                lines.AddTransportationTimeSpecification(entry, transportationTimePrice);
            }
            else
            {
                lines.AddTransportationTimeSummarized(entry, transportationTimePrice);
            }
        }

        /// <summary>
        /// Mirrors AddTransportationSummarized but accumulates billable transportation time. A new
        /// line takes the task's internal remark.
        /// </summary>
        private static void AddTransportationTimeSummarized(this List<BillingObjectLine> lines, Registration entry, B1Price transportationTimePrice)
        {
            var line = lines.GetByTask(entry.Task, LineType.TransportTime);
            if (line != null)
            {
                line.Quantity += entry.BillableTransportationTime;
                line.TotalAmount += entry.BillableTransportationTime*transportationTimePrice.Price;
                line.Registrations.Add(entry);
            }
            else
            {
                // The line is described as the task's external remark with the translated
                // transportation-time label in parentheses, and is booked on the transport-time
                // item code.
                line = new BillingObjectLine(
                    DateTime.MinValue,
                    string.Format("{0} ({1})", entry.Task.ExternalRemark, Translation.TransportationTime),
                    entry.Task.DocEntry,
                    StringHelper.ShortenString(entry.Task.Name, 100),
                    transportationTimePrice,
                    entry.BillableTransportationTime,
                    entry.TransportationTime,
                    entry.Task.TransportTimeRegistrationItemCode,
                    string.Empty,
                    entry.Task.Project,
                    entry.Task.ProfitCentre1,
                    entry.Task.ProfitCentre2,
                    entry.Task.ProfitCentre3,
                    entry.Task.ProfitCentre4,
                    entry.Task.ProfitCentre5,
                    null,
                    null,
                    entry.BillableTransportationTime * transportationTimePrice.Price,
                    transportationTimePrice.Currency.CurrencyCode,
                    BillingObjectLineAction.Include,
                    LineType.TransportTime,
                    entry.Task.Owner.Id,
                    entry.Task.InternalRemark,
                    -999);
                line.Registrations.Add(entry);
                lines.Add(line);
            }
        }

        /// <summary>
        /// Adds one line per registration, with the registration's internal remark and its
        /// date-prefixed remarks followed by the transportation-time label.
        /// </summary>
        private static void AddTransportationTimeSpecification(this List<BillingObjectLine> lines, Registration entry, B1Price transportationTimePrice)
        {
            var line = new BillingObjectLine(
                entry.Date,
                string.Format("{0} - {1} ({2})", entry.Date.ToShortDateString(), entry.ExternalRemarks, Translation.TransportationTime),
                entry.Task.DocEntry,
                StringHelper.ShortenString(entry.Task.Name, 100),
                transportationTimePrice,
                entry.BillableTransportationTime,
                entry.TransportationTime,
                entry.Task.TransportTimeRegistrationItemCode,
                string.Empty,
                entry.Task.Project,
                entry.Task.ProfitCentre1,
                entry.Task.ProfitCentre2,
                entry.Task.ProfitCentre3,
                entry.Task.ProfitCentre4,
                entry.Task.ProfitCentre5,
                null,
                null,
                entry.BillableTransportationTime * transportationTimePrice.Price,
                transportationTimePrice.Currency.CurrencyCode,
                BillingObjectLineAction.Include,
                LineType.TransportTime,
                entry.Task.Owner.Id,
                entry.InternalRemark,
                -999);
            line.Registrations.Add(entry);
            lines.Add(line);
        }
    }
}
