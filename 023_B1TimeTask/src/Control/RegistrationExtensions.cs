/*
 * Copies into a new list the registrations whose Employee.Id matches, so the filter runs once,
 * when the method is called.
 */
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Model;

namespace B1TimeTask.Control
{
    public static class RegistrationExtensions
    {
        public static IEnumerable<Registration> GetByEmployee(this IEnumerable<Registration> list, int employeeId)
        {
            var tempList = new List<Registration>();

            var retVal = list.Where(x => x.Employee.Id == employeeId);

            tempList.AddRange(retVal);

            return tempList;
        }

    }
}
