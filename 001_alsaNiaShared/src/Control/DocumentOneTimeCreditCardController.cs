/*
 * Decides whether a sales document must use a one-time credit card. It maps the document's object
 * type to its header table, reads the document's own flag and falls back to the business partner's
 * flag. When no matching row is found it returns false.
 */
namespace alsaNia.Shared.Control
{
    using Elderix.Utilities;
    using alsaNia.Shared.Interfaces;
    using SBO.DataAccess;

    public class DocumentOneTimeCreditCardController : IDocumentOneTimeCreditCardRepositoryController
    {
        #region Private Fields

        private readonly IDataAccessController _dataAccessController;

        #endregion Private Fields

        #region Public Constructors

        public DocumentOneTimeCreditCardController(IDataAccessController dataAccessController)
        {
            _dataAccessController = dataAccessController;
        }

        #endregion Public Constructors

        #region Public Methods

        public bool IsOneTimeCreditCardDocument(int docEntry, string objectType)
        {
            string table = string.Empty;
            // Seven object type codes are mapped to their header tables; any other code leaves
            // table as string.Empty.
            switch (objectType)
            {
                case "23": //Quote
                    table = "OQUT";
                    break;

                case "17": //Order
                    table = "ORDR";
                    break;

                case "15": //Delivery
                    table = "ODLN";
                    break;

                case "16": //Return
                    table = "ORDN";
                    break;

                case "203": //Down Payment
                    table = "ODPI";
                    break;

                case "13": //Invoice
                    table = "OINV";
                    break;

                case "14": //Credit
                    table = "ORIN";
                    break;
            }

            SqlBuilder builder = new SqlBuilder();
            builder.AppendFormat(@"SELECT ");
            builder.AppendFormat(@"CASE ");
            // A document flag that is NULL or 'N' defers to the partner's flag, which defaults to
            // 'N'. For example, document 'N' with partner 'Y' gives 'Y', and document 'Y' gives
            // 'Y' whatever the partner holds.
            builder.AppendFormat(@"WHEN ISNULL(T0.U_{0}, 'N') = 'N' THEN ISNULL(T1.U_{1}, 'N')", "BOY_E0_ONETIMCC", "BOY_E0_OTCC");
            builder.AppendFormat(@"ELSE T0.U_{0} ", "BOY_E0_ONETIMCC");
            builder.AppendFormat(@"END AS OneTimeCreditCard");
            builder.AppendFormat(@"FROM " + table + @" T0");
            // An inner join, so a document whose CardCode has no OCRD row returns no row, and the
            // method returns false.
            builder.AppendFormat(@"JOIN OCRD T1 ON T0.CardCode = T1.CardCode");
            builder.AppendFormat(@"WHERE T0.DocEntry = @DocEntry");

            DataLayerCommand command = new DataLayerCommand(builder.ToString());
            // DocEntry is passed as a parameter; the table name comes only from the switch above.
            command.AddParameter("@DocEntry", docEntry);

            DataLayerInstance instance = _dataAccessController.Instance;

            // The using block disposes the record on both return paths.
            using (IDataLayerRecord record = instance.GetRecord(command))
            {
                if (record.HasRow)
                {
                    return record.GetValueAsBoolean("OneTimeCreditCard");
                }
                return false;
            }
        }

        #endregion Public Methods
    }
}
