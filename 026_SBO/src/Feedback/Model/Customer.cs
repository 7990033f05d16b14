/*
 * Holds a customer's raw and major SBO version, either of which may be null, and a database type
 * string; only the constructor assigns them, since the setters are private.
 */
using SBO.QuariFen;

namespace SBO.Feedback.Model
{
    internal class Customer
    {
        internal int? SboVersionRaw { get; private set; }
        internal SBO.Enviroment.SboVersionMajor? SboVersionMajor { get; private set; }
        internal string DatabaseType { get; private set; }

        public Customer(
        SBO.Enviroment.SboVersionMajor? sboVersionMajor,
        int? sboVersionRaw,
        string databaseType
        )
        {
            this.SboVersionMajor = sboVersionMajor;
            this.SboVersionRaw = sboVersionRaw;
            this.DatabaseType = databaseType;
        }
    }
}
