using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Model;

namespace B1TimeTask.Control
{
  /// <summary>
  /// Builds billing proposals from billable tasks and their registrations, then marks registrations
  /// as billed once a target document exists.
  /// </summary>
  public static class BillingController
  {
    /// <summary>
    /// Gets Billingobjects with Lines
    /// </summary>
    public static BillingObjectCollection GetBillingObjectData(DateTime startDate, DateTime endDate, string cardCode, int? employeeId, int? ownerId)
    {
      // Tasks and registrations are loaded unfiltered by owner, so owner filtering can only happen
      // on the built billing objects below.
      var tasks = TaskController.GetBillableTasks();
      var registrations = RegistrationController.GetEntriesForBilling(startDate, endDate, employeeId, cardCode);

      var billingObjects = new BillingObjectCollection();
      // Sales order objects are built first; each helper keeps its own collection, so one card
      // code can appear in both and yield two billing objects.
      billingObjects.AddRange(GetBillingObjectsForSalesOrders(tasks, registrations));
      billingObjects.AddRange(GetBillingObjectsForBusinessPartners(tasks, registrations));

      // The card code is also passed to the registration query above; this filter removes
      // fixed-price objects built from tasks that have no registrations in the range.
      if (!string.IsNullOrEmpty(cardCode))
      {
        billingObjects = billingObjects.FilterByCardCode(cardCode);
      }

      if (employeeId.HasValue)
      {
        billingObjects = billingObjects.FilterByEmployee(employeeId);
      }

      if (ownerId.HasValue)
      {
        billingObjects = billingObjects.FilterByOwner(ownerId);
      }

      foreach (var billingObject in billingObjects)
      {
        // Lines are sorted by date, then task, then line type, so time lines and transport lines
        // for the same task sit together. Fixed price and sales order lines carry
        // DateTime.MinValue and therefore sort first.
        billingObject.Lines = billingObject.Lines.OrderBy(x => x.Date).ThenBy(x => x.TaskId).ThenBy(x => x.LineType).ToList();
      }

      return billingObjects;
    }

    /// <summary>
    /// Gets all billing objects for the business partners attached to a Task primarily by checking the lines that are calculated as fixed price
    /// and secondarily checking for registrations that has multidoc object type set to business partner
    /// </summary>
    /// <returns>A collection of billing objects</returns>
    private static IEnumerable<BillingObject> GetBillingObjectsForBusinessPartners(IEnumerable<Task> activeTasks, List<Registration> possibleRegistrations)
    {
      var result = new BillingObjectCollection();
      // Type "2" marks a task connected to a business partner, as in ConnectedObjectController.
      var businessPartnerTasks = activeTasks.Where(x => x.ConnectedObject.ConnectedObjectType == "2").ToList();

      // Get all registrations and tasks that are calculated using fixed prices first.
      GetBillingObjectsForBusinessPartnersFixedPrice(result, businessPartnerTasks, possibleRegistrations);
      // Hourly rate registrations are added after the fixed price objects, so AddRegistration can
      // find an object already created for the same card code.
      GetBillingObjectsForBusinessPartnersHourlyRate(result, businessPartnerTasks, possibleRegistrations);

      return result;
    }

    private static void GetBillingObjectsForBusinessPartnersHourlyRate(BillingObjectCollection result,
      IEnumerable<Task> businessPartnerTasks, IEnumerable<Registration> possibleRegistrations)
    {
      var tasks = businessPartnerTasks.Where(x => x.BillingType == BillingType.HourlyRate).ToList();
      var registrations = FilterByTask(tasks, possibleRegistrations);

      foreach (var registration in registrations)
      {
        result.AddRegistration(registration);
      }
    }

    /// <summary>
    /// Work With Tasks and Registrations that are calculated as Fixed Price
    /// </summary>
    private static void GetBillingObjectsForBusinessPartnersFixedPrice(BillingObjectCollection result, IEnumerable<Task> businessPartnerTasks, IEnumerable<Registration> possibleRegistrations)
    {
      var tasks = businessPartnerTasks.Where(x => x.BillingType == BillingType.FixedPrice).ToList();
      var registrations = FilterByTask(tasks, possibleRegistrations);
      // One billing object per card code, holding one fixed price line per task.
      var groups = tasks.GroupBy(x => x.ConnectedObject.CardCode).Select(y => new { CardCode = y.Key, Tasks = y });
      var config = ConfigurationController.GetConfiguration();

      foreach (var group in groups)
      {
        var billingObject = result.GetByCardCode(group.CardCode);
        // If the bill doesn't exist then create one
        var objectLines = new List<BillingObjectLine>();
        // The lines list is handed to the constructor before it is filled, so the AddRange calls
        // below fill the object through that list. When an existing object is found, those lines
        // go into a list the object never sees.
        if (billingObject == null)
        {
          billingObject = new BillingObject(
            group.CardCode,
            group.Tasks.First().ConnectedObject.CardName,
            config.DefaultBillingTargetType,
            config.DefaultBillingCreateAsDraft,
            objectLines);
        }

        foreach (var task in group.Tasks)
        {
          var tempTask = task;
          // A fixed price task gets its line even when it has no registrations in the range; the
          // line then shows zero hours.
          var lines = CreateFixedPriceBillingObjectLinesForBusinessPartner(task, registrations.Where(x => x.Task.DocEntry == tempTask.DocEntry).ToList());
          objectLines.AddRange(lines);
        }

        // Objects whose total is zero or less are dropped, such as those whose fixed prices are
        // all zero.
        if (billingObject.Total > 0)
        {
          result.Add(billingObject);
        }
      }

      // Transport is added for every fixed price registration, including those whose object was
      // dropped for a zero total.
      foreach (var registration in registrations)
      {
        result.AddTransportation(registration);
        result.AddTransportationTime(registration);
      }
    }

    /// <summary>
    /// Get the registrations that corresponds to the tasks 
    /// </summary>
    /// <param name="possibleTasks">All possible tasks</param>
    /// <param name="registrations">All possible registrations</param>
    private static List<Registration> FilterByTask(List<Task> possibleTasks, IEnumerable<Registration> registrations)
    {
      var result = new List<Registration>();

      foreach (var registration in registrations)
      {
        // Registrations are matched on task DocEntry only; a registration is kept once even if
        // several tasks share that DocEntry.
        if (possibleTasks.Any(y => y.DocEntry == registration.Task.DocEntry))
        {
          result.Add(registration);
        }
      }

      return result;
    }

    /// <summary>
    /// Creates Billing Object Lines based on COntents og Fixed Price Flag
    /// </summary>
    private static IEnumerable<BillingObjectLine> CreateFixedPriceBillingObjectLinesForBusinessPartner(Task task, List<Registration> registrations)
    {
      string remark;

      // Specification concatenates every registration's external remark with no separator.
      // Summarized, and any other value, uses the task's external remark.
      switch (task.BillingFormatType)
      {
        case BillingFormatType.Specification:
          remark = registrations.Aggregate(string.Empty, (current, x) => current + x.ExternalRemarks);
          break;
        case BillingFormatType.Summarized:
        default:
          remark = task.ExternalRemark;
          break;
      }

      double totalHours = registrations.Sum(r => r.BillableHours);

      //Not Using TaskDescription for this bill since it is the same for all lines
      var billingObjectLine = new BillingObjectLine(DateTime.MinValue, remark, task.DocEntry,
        task.Name, task.FixedPrice, 1, totalHours, task.ItemCode, task.ItemDescription,
        task.Project, task.ProfitCentre1, task.ProfitCentre2, task.ProfitCentre3,
        task.ProfitCentre4, task.ProfitCentre5, null, null,
        task.FixedPrice.Price, task.FixedPrice.Currency.CurrencyCode,
        BillingObjectLineAction.Include, LineType.Time, task.Owner.Id, task.InternalRemark, -999);

      billingObjectLine.Registrations.AddRange(registrations);

      return new List<BillingObjectLine> { billingObjectLine };
    }

    /// <summary>
    /// Gets the return all billing objects for the sales orders attached to a Task by checking the lines on the sales order for lines thad aren't closed
    /// </summary>
    /// <param name="activeTasks">The tasks fetched from the database that has been selected by the user to filter by</param>
    /// <param name="possibleRegistrations">The preliminary registrations selected by the user on date ranges</param>
    /// <returns>A collection of billing objects</returns>
    private static IEnumerable<BillingObject> GetBillingObjectsForSalesOrders(IEnumerable<Task> activeTasks, IEnumerable<Registration> possibleRegistrations)
    {
      var result = new BillingObjectCollection();
      // Type "17" marks a task connected to a sales order.
      var salesOrderTasks = activeTasks.Where(x => x.ConnectedObject.ConnectedObjectType == "17").ToList();
      var possibleRegs = FilterByTask(salesOrderTasks, possibleRegistrations);

      var possibleTasksGroupedByCardCode = salesOrderTasks.GroupBy(task => task.ConnectedObject.CardCode).Select(x => new { CardCode = x.Key, Tasks = x });

      // All sales order lines for all tasks are fetched in one call and split per task afterwards.
      var relevantSalesOrderLineForTasks = SalesOrderController.GetSalesOrderLinesForTaskIds(possibleTasksGroupedByCardCode.SelectMany(x => x.Tasks.Select(y => y.DocEntry)));

      var config = ConfigurationController.GetConfiguration();

      // Collects DocEntries of registrations that ended up on a kept line; transport is added only
      // for these.
      var allPossibleRegs = new List<int>();

      foreach (var tasksGroupedByCardCode in possibleTasksGroupedByCardCode)
      {
        var billingObject = result.GetByCardCode(tasksGroupedByCardCode.CardCode);
        // If the bill doesn't exist then create one
        var objectLines = new List<BillingObjectLine>();
        if (billingObject == null)
        {
          billingObject = new BillingObject(
            tasksGroupedByCardCode.CardCode,
            tasksGroupedByCardCode.Tasks.First().ConnectedObject.CardName,
            config.DefaultBillingTargetType,
            config.DefaultBillingCreateAsDraft,
            objectLines);
        }

        //foreach task for cardcode
        foreach (var task in tasksGroupedByCardCode.Tasks)
        {
          var tempTask = task;

          var relevantSalesOrderLinesForTask = relevantSalesOrderLineForTasks.Where(x => x.TaskDocEntry == tempTask.DocEntry).ToList();

          var lines = CreateBillingObjectLinesFromSalesOrderLines(task, relevantSalesOrderLinesForTask, possibleRegs.Where(x => x.Task.DocEntry == tempTask.DocEntry).ToList());
          
          objectLines.AddRange(lines);
        }

        // Only objects with a positive total are kept, and only their registrations get transport
        // lines.
        if (billingObject.Total > 0)
        {
          //Add registrations from lines to the list of billed registrations.
          foreach (var line in billingObject.Lines)
          {
            allPossibleRegs.AddRange(line.Registrations.Select(registration => registration.DocEntry));
          }

          //Add Billing object to list for "has to bill"
          result.Add(billingObject);
        }
      }

      //Add transport and transport time for the registrations that were billed by sales order
      foreach (var registration in possibleRegs)
        {
          if (allPossibleRegs.Contains(registration.DocEntry))
          {
            result.AddTransportation(registration);
            result.AddTransportationTime(registration);
          }
        }

      return result;
    }

    /// <summary>
    /// Creates a list of Bililng Object Lines for Sales order Orders
    /// </summary>
    private static IEnumerable<BillingObjectLine> CreateBillingObjectLinesFromSalesOrderLines(Task task,
      IEnumerable<SalesOrderLine> relevantSalesOrderLinesForTask, List<Registration> registrations)
    {

      var result = new List<BillingObjectLine>();

      foreach (var row in relevantSalesOrderLinesForTask)
      {


        var salesOrderDocEntry = (int?)row.DocEntry;
        var salesOrderLineNumber = (int?)row.LineNum;

        // A closed sales order line is still billed, but without the base document link, so the
        // target is not drawn from the closed line.
        if (row.LineIsOpen == false)
        {
          salesOrderDocEntry = null;
          salesOrderLineNumber = null;
        }

        if (string.IsNullOrEmpty(row.Remark))
        {
          // This writes back into the sales order line object. Other tasks sharing that row later
          // see the task remark instead of an empty one.
          row.Remark = task.ExternalRemark;
        }

        var billingObjectLine = new BillingObjectLine(DateTime.MinValue, row.Remark, task.DocEntry,
          task.Name, row.Price, 0, 0, row.ItemCode, row.ItemDescription,
          row.Project, row.ProfitCenter1, row.ProfitCenter2, row.ProfitCenter3,
          row.ProfitCenter4, row.ProfitCenter5, salesOrderDocEntry, salesOrderLineNumber,
          0, string.Empty, BillingObjectLineAction.Include, LineType.Time, task.Owner.Id, task.InternalRemark, row.SlpCode);

        switch (task.BillingType)
        {
          case BillingType.HourlyRate:
            // Example: registrations of 1.5 and 2.25 billable hours at a price of 100 give
            // quantity 3.75 and an amount of 375.
            double totalBillableHours = registrations.Sum(x => x.BillableHours);

            if (totalBillableHours > 0)
            {
              billingObjectLine.Quantity = totalBillableHours;
              billingObjectLine.Hours = totalBillableHours;
              billingObjectLine.Registrations.AddRange(registrations);

              billingObjectLine.TotalAmount = totalBillableHours * row.Price.Price;

              billingObjectLine.TotalAmountCurrency = row.Price.Currency.CurrencyCode;
            }
            else
            {
              // With no billable hours the sales order line is skipped for an hourly rate task.
              billingObjectLine = null;
            }
            break;
          case BillingType.FixedPrice:

            billingObjectLine.Registrations.AddRange(registrations);
            // Fixed price bills the order line's open quantity, not the hours. Hours here use
            // Hours rather than BillableHours and serve only as information.
            billingObjectLine.Quantity = row.OpenQuantity;
            billingObjectLine.Hours = billingObjectLine.Registrations.Sum(r => r.Hours);
            billingObjectLine.TotalAmount = row.OpenQuantity * row.Price.Price;
            billingObjectLine.TotalAmountCurrency = row.HeaderCurrency;

            break;
        }

        // Lines with zero quantity, such as a fully delivered fixed price row, are left out.
        if (billingObjectLine != null && billingObjectLine.Quantity > 0)
        {
          if (task.BillingFormatType == BillingFormatType.Specification)
          {

            foreach (var registration in billingObjectLine.Registrations)
            {
              // Each remark is followed by a newline and appended after the row remark.
              billingObjectLine.Remark = billingObjectLine.Remark + registration.ExternalRemarks + System.Environment.NewLine;
            }

          }
          else
          {
            // Restores the row remark; for any billing type other than the two cases above, the
            // line was built with it already.
            billingObjectLine.Remark = row.Remark;
          }
          result.Add(billingObjectLine);
        }
      }

      return result;
    }

    /// <summary>
    /// Updates Registrations as Billed wth the BillingObject and Updates Tasks with Billed Amount
    /// </summary>
    public static void UpdateRegistrationsWithTargetAndBilledAmount(IEnumerable<BillingObject> billingObjects)
    {
      foreach (var billingObject in billingObjects)
      {
        // A TargetDocEntry of 0 means no document was created for this object, so nothing is
        // marked.
        if (billingObject.TargetDocEntry != 0)
        {
          // Only time lines update tasks and registrations. Transport lines are left untouched
          // here.
          foreach (var billingObjectLine in billingObject.Lines.Where(x => x.LineType == LineType.Time))
          {
            if (billingObjectLine.Action == BillingObjectLineAction.Include)
            {
              TaskController.UpdateBilledAmount(billingObjectLine.TaskId, billingObjectLine.TotalAmount);
            }
            else if (billingObjectLine.Action == BillingObjectLineAction.RemovePermanently)
            {
              // Closing the task leaves its billed amount unchanged. Its registrations are still
              // marked below with the RemovePermanently action.
              TaskController.CloseTask(billingObjectLine.TaskId);
            }

            foreach (var registration in billingObjectLine.Registrations)
            {
              var action = billingObjectLine.Action;
              RegistrationController.UpdateWithTargetAndMarkAsBilled(registration.DocEntry, action, billingObject.TargetObjectType, billingObject.TargetDocEntry);
            }

            // Invoke the garbage collector to release COM object
            GC.Collect();
          }
        }
      }
    }
  }
}
