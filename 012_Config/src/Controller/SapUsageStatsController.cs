/*
 * Gathers row counts of 22 document and master data tables in one database round trip and returns
 * them as a SapUsageStats object. GetStats builds a single SELECT whose columns are scalar COUNT
 * subqueries. It reads each column back by its alias and passes the values by position into the
 * SapUsageStats constructor. Any failure along the way yields null rather than an exception.
 */
using Elderix.Utilities;
using SBO.DataAccess;

namespace Config.Controller
{
    public class SapUsageStatsController
    {
        /// <summary>
        /// Returns null on any error, such as a connection or permission problem, so callers must
        /// check for null before reading counts.
        /// </summary>
        public SapUsageStats GetStats()
        {
            try
            {
                // The statement has no FROM clause; each subquery yields one number, so the result
                // is exactly one row.
                var sql = new SqlBuilder();

                sql.AppendFormat("SELECT");
                // WITH (NOLOCK) lets each count read without taking shared locks, so the query
                // does not wait on open transactions but may count uncommitted rows; the numbers
                // are a snapshot, not an exact figure.
                sql.AppendFormat("(SELECT COUNT(*) FROM OCRD WITH (NOLOCK)) AS NumberOfBusinessPartners,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OWOR WITH (NOLOCK)) AS NumberOfProductionOrder,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OITT WITH (NOLOCK)) AS NumberOfBilOfMaterials,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OOPR WITH (NOLOCK)) AS NumberOfOpportunities,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OCLG WITH (NOLOCK)) AS NumberOfActivities,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OITM WITH (NOLOCK)) AS NumberOfItems,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OSCL WITH (NOLOCK)) AS NumberOfServiceCalls,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OCTR WITH (NOLOCK)) AS NumberOfServiceContracts,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OSLT WITH (NOLOCK)) AS NumberOfSolutionKnowledgeBases,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OHEM WITH (NOLOCK)) AS NumberOfEmployees,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OQUT WITH (NOLOCK)) AS NumberOfSalesQuotations,");
                sql.AppendFormat("(SELECT COUNT(*) FROM ORDR WITH (NOLOCK)) AS NumberOfSalesOrders,");
                sql.AppendFormat("(SELECT COUNT(*) FROM ODLN WITH (NOLOCK)) AS NumberOfSalesDeliveries,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OINV WITH (NOLOCK)) AS NumberOfSalesInvoices,");
                sql.AppendFormat("(SELECT COUNT(*) FROM ORIN WITH (NOLOCK)) AS NumberOfSalesCreditNotes,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OPQT WITH (NOLOCK)) AS NumberOfPurchaseQuotations,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OPOR WITH (NOLOCK)) AS NumberOfPurchaseOrders,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OPDN WITH (NOLOCK)) AS NumberOfPurchaseDeliveries,");
                sql.AppendFormat("(SELECT COUNT(*) FROM OPCH WITH (NOLOCK)) AS NumberOfPurchaseInvoices,");
                sql.AppendFormat("(SELECT COUNT(*) FROM ORPC WITH (NOLOCK)) AS NumberOfPurchaseCreditNotes,");
                sql.AppendFormat("(SELECT COUNT(*) FROM ORCT WITH (NOLOCK)) AS NumberOfInPayments,");
                // The last column has no trailing comma; a column added after it needs a comma
                // here, and its alias must match the name read back below.
                sql.AppendFormat("(SELECT COUNT(*) FROM OVPM WITH (NOLOCK)) AS NumberOfOutPayments");

                // Picks the data layer the same way the configuration controller does.
                var dataLanyerInstance = DataLayerHelper.GetBestPossibleDataLayerInstance();

                // The using block disposes the record even when reading a column throws, and that
                // exception then lands in the catch below.
                using (var record = dataLanyerInstance.GetRecord(sql.ToString()))
                {
                    // Arguments go in by position and all are int, so the compiler cannot catch
                    // two swapped counts; the order here must follow the constructor's parameter
                    // order exactly.
                    return new SapUsageStats(
                        record.GetValueAsInteger("NumberOfBusinessPartners"),
                        record.GetValueAsInteger("NumberOfProductionOrder"),
                        record.GetValueAsInteger("NumberOfBilOfMaterials"),
                        record.GetValueAsInteger("NumberOfOpportunities"),
                        record.GetValueAsInteger("NumberOfActivities"),
                        record.GetValueAsInteger("NumberOfItems"),
                        record.GetValueAsInteger("NumberOfServiceCalls"),
                        record.GetValueAsInteger("NumberOfServiceContracts"),
                        record.GetValueAsInteger("NumberOfSolutionKnowledgeBases"),
                        record.GetValueAsInteger("NumberOfEmployees"),
                        record.GetValueAsInteger("NumberOfSalesQuotations"),
                        record.GetValueAsInteger("NumberOfSalesOrders"),
                        record.GetValueAsInteger("NumberOfSalesDeliveries"),
                        record.GetValueAsInteger("NumberOfSalesInvoices"),
                        record.GetValueAsInteger("NumberOfSalesCreditNotes"),
                        record.GetValueAsInteger("NumberOfPurchaseQuotations"),
                        record.GetValueAsInteger("NumberOfPurchaseOrders"),
                        record.GetValueAsInteger("NumberOfPurchaseDeliveries"),
                        record.GetValueAsInteger("NumberOfPurchaseInvoices"),
                        record.GetValueAsInteger("NumberOfPurchaseCreditNotes"),
                        record.GetValueAsInteger("NumberOfInPayments"),
                        record.GetValueAsInteger("NumberOfOutPayments"));
                }
            }
            catch
            {
                // The exception is discarded without logging, so a null result carries no hint of
                // its cause.
                return null;
            }
        }
    }

    /// <summary>
    /// Holder for the counts; values are set once in the constructor, and every setter is private,
    /// so nothing outside the class can change them.
    /// </summary>
    public class SapUsageStats
    {        
        /// <summary>
        /// Each property mirrors the column alias of the same name in GetStats; NumberOfItems, for
        /// instance, holds the row count of OITM.
        /// </summary>
        public int NumberOfBusinessPartners { get; private set; }
        public int NumberOfProductionOrder { get; private set; }
        public int NumberOfBilOfMaterials { get; private set; }
        public int NumberOfOpportunities { get; private set; }
        public int NumberOfActivities { get; private set; }
        public int NumberOfItems { get; private set; }
        public int NumberOfServiceCalls { get; private set; }
        public int NumberOfServiceContracts { get; private set; }
        public int NumberOfSolutionKnowledgeBases { get; private set; }
        public int NumberOfEmployees { get; private set; }
        public int NumberOfSalesQuotations { get; private set; }
        public int NumberOfSalesOrders { get; private set; }
        public int NumberOfSalesDeliveries { get; private set; }
        public int NumberOfSalesInvoices { get; private set; }
        public int NumberOfSalesCreditNotes { get; private set; }
        public int NumberOfPurchaseQuotations { get; private set; }
        public int NumberOfPurchaseOrders { get; private set; }
        public int NumberOfPurchaseDeliveries { get; private set; }
        public int NumberOfPurchaseInvoices { get; private set; }
        public int NumberOfPurchaseCreditNotes { get; private set; }
        public int NumberOfInPayments { get; private set; }
        public int NumberOfOutPayments { get; private set; }
        
        /// <summary>
        /// Takes the 22 counts in the order the properties are declared; a new count needs a
        /// parameter, a property and an assignment in matching positions, plus its column and
        /// read-back in GetStats.
        /// </summary>
        public SapUsageStats(
            int numberOfBusinessPartners, 
            int numberOfProductionOrder, 
            int numberOfBilOfMaterials, 
            int numberOfOpportunities, 
            int numberOfActivities, 
            int numberOfItems, 
            int numberOfServiceCalls, 
            int numberOfServiceContracts, 
            int numberOfSolutionKnowledgeBases, 
            int numberOfEmployees, 
            int numberOfSalesQuotations, 
            int numberOfSalesOrders, 
            int numberOfSalesDeliveries, 
            int numberOfSalesInvoices, 
            int numberOfSalesCreditNotes, 
            int numberOfPurchaseQuotations, 
            int numberOfPurchaseOrders, 
            int numberOfPurchaseDeliveries, 
            int numberOfPurchaseInvoices, 
            int numberOfPurchaseCreditNotes, 
            int numberOfInPayments, 
            int numberOfOutPayments)
        {
            // Straight copy with no checks; any value passed in is stored as given.
            NumberOfBusinessPartners = numberOfBusinessPartners;
            NumberOfProductionOrder = numberOfProductionOrder;
            NumberOfBilOfMaterials = numberOfBilOfMaterials;
            NumberOfOpportunities = numberOfOpportunities;
            NumberOfActivities = numberOfActivities;
            NumberOfItems = numberOfItems;
            NumberOfServiceCalls = numberOfServiceCalls;
            NumberOfServiceContracts = numberOfServiceContracts;
            NumberOfSolutionKnowledgeBases = numberOfSolutionKnowledgeBases;
            NumberOfEmployees = numberOfEmployees;
            NumberOfSalesQuotations = numberOfSalesQuotations;
            NumberOfSalesOrders = numberOfSalesOrders;
            NumberOfSalesDeliveries = numberOfSalesDeliveries;
            NumberOfSalesInvoices = numberOfSalesInvoices;
            NumberOfSalesCreditNotes = numberOfSalesCreditNotes;
            NumberOfPurchaseQuotations = numberOfPurchaseQuotations;
            NumberOfPurchaseOrders = numberOfPurchaseOrders;
            NumberOfPurchaseDeliveries = numberOfPurchaseDeliveries;
            NumberOfPurchaseInvoices = numberOfPurchaseInvoices;
            NumberOfPurchaseCreditNotes = numberOfPurchaseCreditNotes;
            NumberOfInPayments = numberOfInPayments;
            NumberOfOutPayments = numberOfOutPayments;
        }
    }
}
