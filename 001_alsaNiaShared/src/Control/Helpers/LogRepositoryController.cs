/*
 * Writes gateway action log lines to a user table, reads them back through optional filters, and
 * moves old lines to an archive table. The data layer instance is taken once when the object is
 * created. Archiving reuses the filter query, so it depends on how GetLogLines treats its
 * no-filter values.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Elderix.Utilities.ADO;
using alsaNia.Shared.Interfaces;
using alsaNia.Shared.Model;
using SBO.DataAccess;

namespace alsaNia.Shared.Control.Helpers
{
    public class LogRepositoryController : ILogRepositoryController
    {
        /// <summary>
        /// Taken from the data access controller once, at construction.
        /// </summary>
        private readonly DataLayerInstance _dataLayerInstance;

        public LogRepositoryController(IDataAccessController dataAccessController)
        {
            _dataLayerInstance = dataAccessController.Instance;
        }

     

        /// <summary>
        /// DateTime.MinValue falls outside the SQL Server datetime range, so an unset date is
        /// replaced with SqlDateTime.MinValue before saving. Note that this changes the caller's
        /// object.
        /// </summary>
        public void SaveToLog(LogActionLine logLine)
        {
            if (logLine.SettleDueDate == DateTime.MinValue)
            {
                logLine.SettleDueDate = SqlDateTime.MinValue.AsDateTime();
            }
            if (logLine.Date == DateTime.MinValue)
            {
                logLine.Date = SqlDateTime.MinValue.AsDateTime();
            }
            _dataLayerInstance.UserTable.AddRecord(logLine);
        }

        /// <summary>
        /// Each filter is skipped when its option holds a no-filter value: MinValue for either
        /// date, -1 for Action, "-2" for User, blank for CardCode, "-1" for ObjectType, zero for
        /// Amount and SettledAmount, and 0 for DocEntry. Filters that apply are combined with AND.
        /// </summary>
        public List<LogActionLine> GetLogLines(LogFilterOptions logFilterOptions)
        {
            var retVal = _dataLayerInstance.ObjectGenerator<LogActionLine>().AsQueryable();

            // The date range applies only when both ends are set, and it includes both ends. A
            // single date on its own is ignored.
            if (logFilterOptions.FromDate != DateTime.MinValue && logFilterOptions.ToDate != DateTime.MinValue)
            {
                retVal = retVal.Where(x => x.Date >= logFilterOptions.FromDate && x.Date <= logFilterOptions.ToDate);
            }

            if (logFilterOptions.Action != -1)
            {
                // ActionType is compared as its integer value.
                retVal = retVal.Where(x => (int)x.ActionType == logFilterOptions.Action);
            }

            #region User

            if (logFilterOptions.User != "-2")
            {
                retVal = retVal.Where(x => x.UserCode == logFilterOptions.User);
            }

            #endregion

            #region Card code

            if (!string.IsNullOrWhiteSpace(logFilterOptions.CardCode))
            {
                retVal = retVal.Where(x => x.Cardcode == logFilterOptions.CardCode);
            }
            #endregion

            #region Object type

            if (logFilterOptions.ObjectType != "-1")
            {
                retVal = retVal.Where(x => x.ObjectType == logFilterOptions.ObjectType);
            }
            #endregion

            #region Amount

            if (logFilterOptions.Amount != decimal.Zero)
            {
                retVal = retVal.Where(x => x.Amount == logFilterOptions.Amount);
            }
            #endregion

            #region Settled amount

            if (logFilterOptions.SettledAmount != decimal.Zero)
            {
                retVal = retVal.Where(x => x.SettledAmount == logFilterOptions.SettledAmount);
            }
            #endregion

            #region DocEntry

            if (logFilterOptions.DocEntry != 0)
            {
                retVal = retVal.Where(x => x.DocEntry == logFilterOptions.DocEntry);
            }
            #endregion

            #region Text search

            var textSearch = logFilterOptions.TextSearch;
            if (!string.IsNullOrWhiteSpace(textSearch))
            {
                // A line matches when the text occurs as a substring of any of these fields.
                retVal = retVal.Where(x => x.CreditCardTransactionReference.Contains(textSearch) ||
                                           x.CustomerProfileTransactionReference.Contains(textSearch) ||
                                           x.AuthCode.Contains(textSearch) || x.TransactionReference.Contains(textSearch) ||
                                           x.CardNumber.Contains(textSearch) ||
                                           x.ResponseReasonCode.Contains(textSearch) ||
                                           x.ResponseMessage.Contains(textSearch) ||
                                           x.ParentTransactionReference.Contains(textSearch) ||
                                           x.CardType.Contains(textSearch) ||
                                           x.OwnTransactionReferenceForAuth.Contains(textSearch) ||
                                           x.SystemMessage.Contains(textSearch) ||
                                           x.GatewayAccountDetailsUsed.Contains(textSearch));
            }

            #endregion

            // The query is run first, and the results are then sorted newest first in memory.
            return retVal.ToList().OrderByDescending(x => x.Date).ToList();
        }



        public void ArchiveTransactionsOlderThan90Days()
        {
            // The options cover dates from 1 January 2000 up to midnight 90 days before today. The
            // other values match what GetLogLines treats as no filter. Because the end is
            // midnight, lines later on that cutoff day stay, and lines dated before 2000 are never
            // archived.
            LogFilterOptions options = new LogFilterOptions(string.Empty,  
                           new DateTime(2000, 1, 1),DateTime.Today.AddDays(-90),
                                            -1,"-2", "", "-1", 0,
                                            decimal.Zero, decimal.Zero);
            List<LogActionLine> toArchive = GetLogLines(options);
            foreach (LogActionLine logActionLine in toArchive)
            {
                // Copies every field of the live line into an archived line.
                LogActionLineArchived line = new LogActionLineArchived(logActionLine.Code, logActionLine.Name,
                                                                      logActionLine.ActionType, logActionLine.Gateway,
                                                                      logActionLine.UserCode, logActionLine.Timestamp,
                                                                      logActionLine.Live, logActionLine.CreditCardTransactionReference,
                                                                      logActionLine.CustomerProfileTransactionReference,
                                                                      logActionLine.DocEntry, logActionLine.ObjectType,
                                                                      logActionLine.Cardcode, logActionLine.AuthCode, logActionLine.Date,
                                                                      logActionLine.TransactionReference, logActionLine.Currency,
                                                                      logActionLine.Amount, logActionLine.AuthorizedMarkupAmount,
                                                                      logActionLine.ReponseCode, logActionLine.ResponseMessage,
                                                                      logActionLine.ResponseReasonCode,
                                                                      logActionLine.ParentTransactionReference,
                                                                      logActionLine.SettleDueDate, logActionLine.GatewayStatus,
                                                                      logActionLine.CardType, logActionLine.CardNumber,
                                                                      logActionLine.SettledAmount, logActionLine.OwnTransactionReferenceForAuth,
                                                                      logActionLine.OnTimeCreditCard, logActionLine.SystemMessage,
                                                                      logActionLine.GatewayAccountDetailsUsed);
                // The copy is added before the original is removed, so a failure in between leaves
                // the original in place. A later run then skips the existing copy instead of
                // adding it twice.
                _dataLayerInstance.UserTable.AddRecordIfItDoesNotExist(line);
                _dataLayerInstance.UserTable.RemoveRecord(logActionLine);
            }
        }
    }
}
