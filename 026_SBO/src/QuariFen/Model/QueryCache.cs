using System;
using SBO.QuariFen;

namespace SBO.QuariFen.Model
{
    /// <summary>
    /// One row per cached query, holding a SQL Server and a HANA text so the caller can choose by
    /// database type.
    /// </summary>
    [B1Table("@BOY_SBO_QUERYCACHE")]
    public class QueryCache : IB1Object
    {
        /// <summary>
        /// The query code
        /// </summary>
        [B1Field("Code")]
        public string Code { get; private set; }

        /// <summary>
        /// The query name
        /// </summary>
        [B1Field("Name")]
        public string Name { get; private set; }

        /// <summary>
        /// The tsql
        /// </summary>
        [B1Field("U_BOY_TSQL")]
        public string Tsql { get;  set; }

        /// <summary>
        /// The hana
        /// </summary>
        [B1Field("U_BOY_HANA")]
        public string Hana { get;  set; }

        /// <summary>
        /// The version number of the query
        /// </summary>
        [B1Field("U_BOY_VERSION")]
        public int Version { get;  set; }

        /// <summary>
        /// Needed so the mapping layer can create the instance and then set fields from a stored
        /// row.
        /// </summary>
        public QueryCache()
        {
            
        }

        /// <summary>
        /// Code and Name are not set here, so a row built this way has no key until the mapping
        /// layer or caller supplies one.
        /// </summary>
        public QueryCache(string tsql, string hana, int version)
        {
            Tsql = tsql;
            Hana = hana;
            Version = version;
        }
    }
}
