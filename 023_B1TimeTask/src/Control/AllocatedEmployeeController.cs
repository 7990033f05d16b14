/*
 * Decides whether an employee may work on a task. A task with no allocated employees is open to
 * everyone; otherwise the id must match one of the task's allocations. The Employee overload
 * rejects null and then passes the id to the int overload.
 */
using System.Linq;
using B1TimeTask.Model;

namespace B1TimeTask.Control
{
    public static class AllocatedEmployeeController
    {
        public static bool IsValidForEmployee(Task task, Employee employee)
        {
            if (employee == null)
            {
                throw new System.ArgumentNullException("employee","Employee for IsValidForEmployee was null. Please try to restart the add-on to check if it is a caching problen and check if all allocated employee ids are in the database (In OHEM)");
            }
            return IsValidForEmployee(task, employee.Id);
        }

        public static bool IsValidForEmployee(Task task, int employeeId)
        {
            // An empty allocation list means no restriction, so this returns true for any id.
            if (task.AllocatedEmployees.Count == 0)
            {
                return true;
            }

            return task.AllocatedEmployees.Any(x => x.Employee.Id == employeeId);
        }
    }
}
