/*
 * Holds one month's totals of worked hours and transportation hours, plus a list of employee ids
 * that starts empty.
 */
using System.Collections.Generic;

namespace B1TimeTask.Model
{
    public class ReportMonth
    {
        public Month Month;
        public double HoursWorked;
        public double TransportationHoursWorked;
        public List<int> EmployeeIds;

        public ReportMonth(Month month, double hoursWorked, double transportationHoursWorked)
        {
            Month = month;
            HoursWorked = hoursWorked;
            TransportationHoursWorked = transportationHoursWorked;    
            EmployeeIds = new List<int>();
        }
    }    
}
