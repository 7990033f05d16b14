using SBO.DataAccess;

namespace SBO.Businesslogic
{
    /// <summary>
    /// Helper class in regards to posting periods. As this must be implmented appropriately, 
    /// this helper class can help avoiding "hardcoding" Y, N and S string comparisons 
    /// </summary>
    public static class PostingPeriodHelper
    {
        /// <summary>
        /// Wheter the posting period is locked 
        /// </summary>
        /// <param name="docDate"></param>
        /// <returns></returns>
        public static bool IsPostingPeriodLocked(System.DateTime docDate)
        {
            return GetPostingPeriodStatus(docDate) == PostingPeriodStatus.Locked;
        }
        /// <summary>
        /// Gets the status of the posting period 
        /// </summary>
        /// <param name="docDate"></param>
        /// <returns></returns>
        public static PostingPeriodStatus GetPostingPeriodStatus(System.DateTime docDate)
        {
            // The status is taken from the OFPR row whose date range includes docDate. Only the
            // date part of docDate is compared.
            var cmd = new DataLayerCommand("SELECT PeriodStat FROM OFPR WHERE @DocDate BETWEEN F_RefDate AND T_RefDate");
            cmd.AddParameter("@DocDate", docDate, DateTimeParameterOptions.DateOnly);
            var statusValue = DataLayer.GetValueAsString(cmd);
            // Any code other than N, S, C or Y maps to Unknown.
            switch (statusValue.ToUpperInvariant())
            {
                case "N":
                    return PostingPeriodStatus.Unlocked;
                case "S":
                    return PostingPeriodStatus.UnlockedExceptSales;
                case "C":
                    return PostingPeriodStatus.ClosingPeriod;
                case "Y":
                    return PostingPeriodStatus.Locked;
            }
            return PostingPeriodStatus.Unknown;
        }

        /// <summary>
        /// Gets the posting period from OFPR given a docDate.
        /// </summary>
        /// <param name="docDate"></param>
        /// <returns></returns>
        public static int GetPostingPeriodFromDate(System.DateTime docDate)
        {
            // Returns the AbsEntry of the OFPR period that contains docDate.
            var cmd = new DataLayerCommand("SELECT AbsEntry FROM OFPR WHERE @DocDate BETWEEN F_RefDate AND T_RefDate");
            cmd.AddParameter("@DocDate", docDate, DateTimeParameterOptions.DateOnly);
            return DataLayer.GetValueAsInteger(cmd);
        }
    }
}
