/*
 * Holds the filter settings for an account balance run: an age method, whether reconciled
 * transactions are included, a branch, and three date ranges for document, due and posting dates.
 * The constructor turns any unset date, meaning DateTime.MinValue, into an open bound, so callers
 * can pass default(DateTime) for a limit they do not want.
 */
using System;

namespace B1Print.Model
{
    public class AccountBalanceRunOptions
    {
        /// <summary>
        /// AgeMethod and IncludeReconciledTransactions can change after construction, while the
        /// dates and branch are fixed by the constructor.
        /// </summary>
        public AccountBalanceAgeMethod AgeMethod { get; set; }
        public bool IncludeReconciledTransactions { get; set; }
        public DateTime PostingFromDate { get; private set; }
        public DateTime PostingToDate { get; private set; }
        public DateTime DueFromDate { get; private set; }
        public DateTime DueToDate { get; private set; }
        public DateTime DocFromDate { get; private set; }
        public DateTime DocToDate { get; private set; }
        public int Branch { get; private set; }
         
        public AccountBalanceRunOptions(DateTime docFromDate, DateTime docToDate, DateTime dueFromDate, DateTime dueToDate, DateTime postingFromDate, DateTime postingToDate, AccountBalanceAgeMethod ageMethod, bool includeReconciledTransactions, int branch)
        {
            AgeMethod = ageMethod;
            IncludeReconciledTransactions = includeReconciledTransactions;
            // A From date equal to DateTime.MinValue becomes 1 January 1753 and a To date equal to
            // MinValue becomes DateTime.MaxValue. For example, default(DateTime) for both posting
            // dates yields 1753-01-01 to MaxValue.
            DocFromDate = docFromDate == DateTime.MinValue ? new DateTime(1753, 1, 1) : docFromDate;
            DocToDate = docToDate == DateTime.MinValue ? DateTime.MaxValue : docToDate;
            DueFromDate = dueFromDate == DateTime.MinValue ? new DateTime(1753, 1, 1) : dueFromDate;
            DueToDate = dueToDate == DateTime.MinValue ? DateTime.MaxValue : dueToDate;
            PostingFromDate = postingFromDate == DateTime.MinValue ? new DateTime(1753, 1, 1) : postingFromDate;
            PostingToDate = postingToDate == DateTime.MinValue ? DateTime.MaxValue : postingToDate;
            Branch = branch;
        }
    }
}
