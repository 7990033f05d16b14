/*
 * Reads every start and end date pair from the HLD1 table, with no WHERE clause, and returns them
 * as Holiday objects in the order the reader yields them.
 */
using System.Collections.Generic;
using B1TimeTask.Model;
using SBO.DataAccess;

namespace B1TimeTask.Control
{
    public class HolidayController
    {
        /// <summary>
        /// Returns a list of Holiday.
        /// </summary>
        public static List<Holiday> GetHolidays()
        {
            List<Holiday> holidays = new List<Holiday>();

            // The using block disposes the reader even if reading a row throws.
            using (IDataLayerReader reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(
                    string.Format("SELECT {0}, {1} FROM {2}", "StrDate", "EndDate", "HLD1")))
            {
                foreach (IDataLayerReaderRow row in reader.Rows)
                {
                    var start  = row.GetValueAsDateTime("StrDate");
                    var end = row.GetValueAsDateTime("EndDate");

                    // Start and end stay together, so a holiday spanning several days is a single
                    // entry.
                    holidays.Add(new Holiday(start, end));
                }
            }
            return holidays;
        }
    }
}
