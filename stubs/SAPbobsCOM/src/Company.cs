// Stand-in for the ERP client's DI API: the company. It connects without a server (the context
// cookie calls succeed) to the stand-in's SQLite company database and reports SQL Server.
using System;
using System.Globalization;

namespace SAPbobsCOM
{
    /// <summary>
    /// Emulates the DI API company without a server: Connect seeds the SQLite company database
    /// through ClientTables.EnsureCompany and marks the object connected. The last error, the last
    /// new object key and the transaction flag live in the static StandInState, so every
    /// CompanyClass in the process shares them.
    /// </summary>
    public interface ICompany
    {
        object Application { get; set; }
        string Server { get; set; }
        string CompanyDB { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        string DbUserName { get; set; }
        string DbPassword { get; set; }
        string LicenseServer { get; set; }
        bool UseTrusted { get; set; }
        BoSuppLangs language { get; set; }
        BoDataServerTypes DbServerType { get; set; }
        bool Connected { get; }
        bool InTransaction { get; }
        string CompanyName { get; }
        UserTables UserTables { get; }
        string GetContextCookie();
        int SetSboLoginContext(string context);
        int Connect();
        void Disconnect();
        object GetBusinessObject(BoObjectTypes objectType);
        CompanyService GetCompanyService();
        void GetLastError(out int errCode, out string errMsg);
        int GetLastErrorCode();
        string GetLastErrorDescription();
        string GetNewObjectKey();
        void GetNewObjectCode(out string newObjectCode);
        string GetNewObjectType();
        void StartTransaction();
        void EndTransaction(BoWfTransOpt endType);
        Recordset GetCompanyList();
    }

    public interface Company : ICompany
    {
    }

    /// <summary>The company object the add-on creates with new CompanyClass().</summary>
    public class CompanyClass : Company
    {
        private UserTables _userTables;

        public CompanyClass()
        {
            // The database server the client reports: the SQL Server stand-in (stubs/SqlServer) when one runs.
            Server = Environment.GetEnvironmentVariable("SBO_STANDIN_SQLSERVER") ?? "localhost";
            CompanyDB = Environment.GetEnvironmentVariable("SBO_STANDIN_COMPANY") ?? "STANDIN";
            UserName = "manager";
            language = BoSuppLangs.ln_English;
            DbServerType = BoDataServerTypes.dst_MSSQL2012;
        }

        public object Application { get; set; }
        public string Server { get; set; }
        public string CompanyDB { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string DbUserName { get; set; }
        public string DbPassword { get; set; }
        public string LicenseServer { get; set; }
        public bool UseTrusted { get; set; }
        public BoSuppLangs language { get; set; }

        /// <summary>Always SQL Server: the stand-in's SQL is the add-on's T-SQL, rewritten for SQLite.</summary>
        public BoDataServerTypes DbServerType
        {
            // Always reports SQL Server 2012 and ignores the value set, unlike the DI API, which
            // keeps and returns the server type assigned before Connect.
            get { return BoDataServerTypes.dst_MSSQL2012; }
            set { }
        }

        public bool Connected { get; private set; }

        public bool InTransaction
        {
            get { return StandInState.InTransaction; }
        }

        public string CompanyName
        {
            // Gives the database name, unlike the DI API, which gives the company's own name.
            get { return CompanyDB; }
        }

        public UserTables UserTables
        {
            get { return _userTables ?? (_userTables = new UserTables()); }
        }

        public string GetContextCookie()
        {
            return "STANDIN-" + Guid.NewGuid().ToString("N");
        }

        /// <summary>Takes the company and user from the client's context ("STANDIN;cookie;database;user").</summary>
        public int SetSboLoginContext(string context)
        {
            var parts = (context ?? string.Empty).Split(';');
            if (parts.Length >= 4)
            {
                if (parts[2].Length > 0) CompanyDB = parts[2];
                if (parts[3].Length > 0) UserName = parts[3];
            }
            return 0;
        }

        public int Connect()
        {
            // Succeeds without checking server, user or password, unlike the DI API, whose Connect
            // returns a nonzero code when the logon fails.
            ClientTables.EnsureCompany(CompanyDB, UserName);
            Connected = true;
            StandInState.ClearError();
            return 0;
        }

        public void Disconnect()
        {
            Connected = false;
        }

        public object GetBusinessObject(BoObjectTypes objectType)
        {
            return BusinessObjectFactory.Create(objectType);
        }

        public CompanyService GetCompanyService()
        {
            return new CompanyService();
        }

        public void GetLastError(out int errCode, out string errMsg)
        {
            errCode = StandInState.LastErrorCode;
            errMsg = StandInState.LastErrorMessage;
        }

        public int GetLastErrorCode()
        {
            return StandInState.LastErrorCode;
        }

        public string GetLastErrorDescription()
        {
            return StandInState.LastErrorMessage;
        }

        public string GetNewObjectKey()
        {
            return StandInState.NewObjectKey;
        }

        /// <summary>The key of the object the last Add created.</summary>
        public void GetNewObjectCode(out string newObjectCode)
        {
            newObjectCode = StandInState.NewObjectKey;
        }

        public string GetNewObjectType()
        {
            return StandInState.NewObjectType;
        }

        public void StartTransaction()
        {
            if (StandInState.InTransaction)
            {
                throw new System.Runtime.InteropServices.COMException("A transaction is already running");
            }
            StandInDatabase.Execute("BEGIN TRANSACTION");
            StandInState.InTransaction = true;
        }

        public void EndTransaction(BoWfTransOpt endType)
        {
            if (!StandInState.InTransaction)
            {
                throw new System.Runtime.InteropServices.COMException("No transaction is running");
            }
            StandInState.InTransaction = false;
            StandInDatabase.Execute(endType == BoWfTransOpt.wf_Commit ? "COMMIT" : "ROLLBACK");
        }

        /// <summary>The one company database of the stand-in.</summary>
        public Recordset GetCompanyList()
        {
            var rs = new Recordset();
            rs.Load(new QueryResult
            {
                Names = { "dbName", "cmpName", "versStr", "dbUser" },
                DeclaredTypes = { "NVARCHAR", "NVARCHAR", "NVARCHAR", "NVARCHAR" },
                Rows = { new object[] { CompanyDB, CompanyName, "stand-in", UserName } }
            });
            return rs;
        }
    }

    /// <summary>Process-wide state of the one company: last error, last new key, transaction.</summary>
    internal static class StandInState
    {
        internal static int LastErrorCode;
        internal static string LastErrorMessage = string.Empty;
        internal static string NewObjectKey = string.Empty;
        internal static string NewObjectType = string.Empty;
        internal static bool InTransaction;

        internal static void ClearError()
        {
            LastErrorCode = 0;
            LastErrorMessage = string.Empty;
        }

        /// <summary>Records an error and returns its code, the value Add/Update/Remove hand back.</summary>
        internal static int Fail(int code, string message)
        {
            LastErrorCode = code;
            LastErrorMessage = message;
            return code;
        }

        internal static int Succeed(string newKey = null, BoObjectTypes? type = null)
        {
            ClearError();
            if (newKey != null)
            {
                NewObjectKey = newKey;
                NewObjectType = type.HasValue ? ((int)type.Value).ToString(CultureInfo.InvariantCulture) : string.Empty;
            }
            return 0;
        }
    }
}
