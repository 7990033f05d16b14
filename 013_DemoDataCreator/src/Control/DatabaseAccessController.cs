/*
 * Each read of Instance builds a new data layer over a B1 recordset provider, so callers share no
 * state through it.
 */
using SBO.DataAccess;
using SBO.DataAccess.DI;

namespace DemoDataCreator.Control
{
    internal static class DatabaseAccessController
    {
        public static DataLayerInstance Instance
        {
            get
            {
                return new DataLayerInstance(new B1RecordsetDataLayerProvider());
            }
        }
    }
}
