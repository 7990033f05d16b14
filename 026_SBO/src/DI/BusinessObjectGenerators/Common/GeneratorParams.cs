using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Class containing parameters which are used to call the generation methods
    /// </summary>
    internal class GeneratorParams
    {
        /// <summary>
        /// Initializes the class
        /// </summary>
        public GeneratorParams(IEnumerable<IB1BusinessObject> documents, bool useTransactions, bool tryAllIfFailing)
        {
            // The sequence is stored as given and not copied.
            Documents = documents;
            UseTransactions = useTransactions;
            // Meaningful mainly together with UseTransactions, when a failing batch may be retried
            // one object at a time.
            TryAllIfFailing = tryAllIfFailing;
        }

        /// <summary>
        /// Business object which should be generated
        /// </summary>
        public IEnumerable<IB1BusinessObject> Documents { get; private set; }

        /// <summary>
        /// Whether business objects should be added as a single transaction or added individually
        /// </summary>
        public bool UseTransactions { get; private set; }

        /// <summary>
        /// Whether the batch generator should try to add all business object one by one in case of a single failure
        /// </summary>
        public bool TryAllIfFailing { get; private set; }

    }
}
