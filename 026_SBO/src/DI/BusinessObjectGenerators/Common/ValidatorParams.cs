using System.Collections.Generic;

namespace SBO.DI.BusinessObjectGenerators.Common
{
    /// <summary>
    /// Class containing parameters which are used to call the validation methods
    /// </summary>
    internal class ValidatorParams
    {
        public IEnumerable<IB1BusinessObject> BusinessObjects { get; private set; }

        public ValidatorParams(IEnumerable<IB1BusinessObject> businessObjects)
        {
            // Stored as given; enumerated later on the worker thread.
            BusinessObjects = businessObjects;
        }
    }
}
