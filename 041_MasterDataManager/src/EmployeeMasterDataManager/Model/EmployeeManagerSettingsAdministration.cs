/*
 * Holds the administration changes. Each date is paired with its own changed flag, while Status
 * and TerminationReason use -999 for no change.
 */
using System;

namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public class EmployeeManagerSettingsAdministration
    {
        public bool StartDateChanged { get; private set; }
        public DateTime StartDate { get; private set; }
        public int Status { get; private set; }
        public bool TerminationDateChanged { get; private set; }
        public DateTime TerminationDate { get; private set; }
        public int TerminationReason { get; private set; }

        /// <summary>
        /// The termination date comes before its flag here, while the start date comes after its
        /// flag.
        /// </summary>
        public EmployeeManagerSettingsAdministration(bool startDateChanged, DateTime startDate, int status, DateTime terminationDate, bool terminationDateChanged, int terminationReason)
        {
            StartDateChanged = startDateChanged;
            StartDate = startDate;
            Status = status;
            TerminationDate = terminationDate;
            TerminationDateChanged = terminationDateChanged;
            TerminationReason = terminationReason;
        }
    }
}
