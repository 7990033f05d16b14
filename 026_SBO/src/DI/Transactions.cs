using SAPbobsCOM;

namespace SBO.DI
{
    /// <summary>
    /// Each call checks InTransaction on SboCompany first, so repeated Start or End calls do
    /// nothing instead of failing. Nested transactions are not supported.
    /// </summary>
    public abstract class Transactions
    {
        /// <summary>
        /// Start transaction
        /// </summary>
        public static void Start()
        {
            // If a transaction is already open, Start joins it silently, and a later commit or
            // rollback ends the outer transaction as well.
            if (!InTransAction)
                Connection.SboCompany.StartTransaction();
        }

        /// <summary>
        /// End transaction and commit
        /// </summary>
        public static void EndAndCommit()
        {
            if (InTransAction)
                Connection.SboCompany.EndTransaction(BoWfTransOpt.wf_Commit);
        }
        
        /// <summary>
        /// End transaction and roll back
        /// </summary>
        public static void EndAndRollback()
        {
            if (InTransAction)
                Connection.SboCompany.EndTransaction(BoWfTransOpt.wf_RollBack);
        }

        public static bool InTransAction { get { return Connection.SboCompany.InTransaction; } }
    }
}
