/*
 * Holds the connection details for one extra database as a row of a Business One user table, with
 * each property tied by B1Field to the column it is read from or written to.
 */
using System;
using SAPbobsCOM;
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_B1UP_ADDDBINFO")]
    public class AdditionalDatabaseInformation : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }
        
        [B1Field("Name")]
        public string Name { get; set; }
        
        [B1Field("U_BOY_DB_SERVER")]
        public string DatabaseServer { get; set; }
        
        [B1Field("U_BOY_DB_USER")]
        public string DatabaseUsername { get; set; }
        
        [B1Field("U_BOY_DB_PASS")]
        public string DatabasePassword { get; set; }
        
        [B1Field("U_BOY_UIS")]
        public bool UseIntegratedSecurity { get; set; }
        
        [B1Field("U_BOY_DB_DATABASE")]
        public string Database { get; set; }
        
        [B1Field("U_BOY_DB_SERVTYPE")]
        public string ServerType { get; set; }

        /// <summary>
        /// Parses the stored ServerType text as an integer and casts it to BoDataServerTypes; the
        /// cast checks no range, so "6" yields (BoDataServerTypes)6 whether or not such a member
        /// exists, null yields 0, and non-numeric text throws FormatException.
        /// </summary>
        public BoDataServerTypes ServerTypeAsEnum
        {
            get { return (BoDataServerTypes)Convert.ToInt32(ServerType); }
        }

        public AdditionalDatabaseInformation(string code, string name, string databaseServer, string databaseUsername, string databasePassword, bool useIntegratedSecurity, string database, string serverType)
        {
            Code = code;
            Name = name;
            DatabaseServer = databaseServer;
            DatabaseUsername = databaseUsername;
            DatabasePassword = databasePassword;
            UseIntegratedSecurity = useIntegratedSecurity;
            Database = database;
            ServerType = serverType;
        }

        public AdditionalDatabaseInformation()
        {
        }
    }
}
