/*
 * Builds one employee's week view. It takes the first day of the selected date's week, loads the
 * employee's tasks and that week's registrations once, and gives each task seven day slots. Tasks
 * with no slot whose IsEmpty is false are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Model;

namespace B1TimeTask.Control
{
    public static class TaskViewController
    {

        public static List<TaskView> GetTasksForWeek(DateTime selectedDate, Employee employee)
        {
            DateTime monday = DateTimeController.GetFirstDayOfWeek(selectedDate);
            List<Task> tasks = TaskController.GetTasksForEmployeeWeek(employee).ToList();

            // Registrations for days 0 through 6 are fetched in one call and then filtered in
            // memory per task and day.
            List<Registration> entriesForPeriod = RegistrationController.GetEntriesForPeriodAsEmployee(monday, monday.AddDays(6), employee).ToList();
            
            var taskViews = tasks.Select(task => new {task, entries = GetEntriesForTask(task, monday, employee, entriesForPeriod)})
                                 .Where(x => x.entries.Any(y => !y.IsEmpty)).Select(y => new TaskView(y.task, y.entries));
            
            return taskViews.ToList();
        }

        private static List<TaskViewRegistration> GetEntriesForTask(Task task, DateTime monday, Employee employee, List<Registration> entriesForPeriod)
        {
            var currentTaskEntries = new List<TaskViewRegistration>();
            for (int day = 0; day < 7; day++)
            {
                DateTime currentDate = monday.AddDays(day);
                var taskDateEntry = entriesForPeriod.Where(x => x.Date == currentDate && 
                                                                x.Employee.Id == employee.Id && 
                                                                x.Task.DocEntry == task.DocEntry).ToList();

                // All registrations of one task on one day go into a single slot; a day with none
                // gets the empty placeholder.
                currentTaskEntries.Add(taskDateEntry.Count > 0
                    ? new TaskViewRegistration(taskDateEntry)
                    : TaskViewRegistration.GetEmptyTaskViewRegistration());
            }
            return currentTaskEntries;
        }
    }
}
