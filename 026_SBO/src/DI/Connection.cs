/*
 * Keeps one DI API company object for the whole process, which other classes here reach through
 * Connection.SboCompany. The object is created when the type is first used. It is then connected
 * either through a running UI application, using a method chosen by default or by a file setting,
 * or through explicit server credentials, which also initialise the data layer. Disconnect drops
 * the connection and clears the metadata and environment caches that belong to the company just
 * left.
 */
using System;
using SAPbobsCOM;
using SAPbouiCOM;
using Company = SAPbobsCOM.Company;

namespace SBO.DI
{
    public abstract class Connection
    {
        /// <summary>
        /// GetContextCookie, doesn't work when having multiple companies<br />
        /// but don't use the method<br />
        /// Company.Application = SboApplication;<br />
        /// else you will get errors when ending application, takes a long time (approx. 1 min)
        /// </summary>
        public static DiApiConnectionMethod DefaultConnectionMethod = DiApiConnectionMethod.Cookie;

        /// <summary>
        /// If creating the COM object fails on all attempts, the static initializer throws and the
        /// Connection type cannot be used at all.
        /// </summary>
        private static Company _sboCompany = GetCompanyClass();
        
        /// <summary>
        /// Tries to create the COM company object up to three times, 100 ms apart; the third
        /// failure propagates to the caller.
        /// </summary>
        private static CompanyClass GetCompanyClass()
        {
            try
            {
                return new CompanyClass();
            }
            catch
            {
                try
                {
                    System.Threading.Thread.Sleep(100);
                    return new CompanyClass();
                }
                catch
                {
                    System.Threading.Thread.Sleep(100);
                    return new CompanyClass();
                }
            }
        }

        public enum DiApiConnectionMethod
        {
            Cookie,
            CompanySetApplication,
            ApplicationGetCompany
        }

        /// <summary>
        /// Attaches the shared company to a running UI session; the argument must be a UI API
        /// Application, otherwise the cast throws InvalidCastException.
        /// </summary>
        public static void Connect(object sboApplication)
        {
            var sboApplicationSpecific = (Application) sboApplication;
            var connectionMethod = DefaultConnectionMethod;
            // An integer read through FileOptionController from the user or add-on folder
            // overrides DefaultConnectionMethod and is cast straight to the enum, so 0 means
            // Cookie, 1 CompanySetApplication and 2 ApplicationGetCompany.
            var fileOpt = new QuariFen.Control.FileOptionController(QuariFen.Control.FileType.DiApiConnectMethod);
            var ravenMethod = fileOpt.GetFileContentAsInteger(new[]{QuariFen.Control.FileLocation.UserFolder, QuariFen.Control.FileLocation.AddOnFolder});
            if(ravenMethod != null) connectionMethod = (DiApiConnectionMethod)ravenMethod;
            switch (connectionMethod)
            {
                case DiApiConnectionMethod.CompanySetApplication:
                    SboCompany.Application = sboApplicationSpecific;
                    break;
                // Replaces the shared company object with the one the UI client holds, so a
                // reference to the previous SboCompany kept elsewhere no longer points at the
                // connected object.
                case DiApiConnectionMethod.ApplicationGetCompany:
                    SboCompany = (Company)sboApplicationSpecific.Company.GetDICompany();
                    break;
                // Cookie handshake: the DI company issues a cookie, the UI turns it into a login
                // context, and the DI company adopts that context; any value not matching the
                // other two cases also lands here.
                default:
                    string cookie = SboCompany.GetContextCookie();
                    string sboLoginContextSpecific = GetConnectionContext(sboApplicationSpecific, cookie);
                    SboCompany.SetSboLoginContext(sboLoginContextSpecific);
                    break;
            }

            // Connect is called only if the chosen method left the company disconnected; a
            // non-zero return raises DiConnectionException with the DI error code and text.
            if (!SboCompany.Connected)
            {
                if (SboCompany.Connect() != 0)
                    throw new DiConnectionException(GetLastError.ErrorNumberAndDescription);
            }
        }

        /// <summary>
        /// Wraps the UI call that turns the cookie into a login context in the same three-attempt,
        /// 100 ms retry used by GetCompanyClass.
        /// </summary>
        private static string GetConnectionContext(Application sboApplicationSpecific, string cookie)
        {
            try
            {
                return sboApplicationSpecific.Company.GetConnectionContext(cookie);
            }
            catch
            {
                try
                {
                    System.Threading.Thread.Sleep(100);
                    return sboApplicationSpecific.Company.GetConnectionContext(cookie);
                }
                catch
                {
                    System.Threading.Thread.Sleep(100);
                    return sboApplicationSpecific.Company.GetConnectionContext(cookie);
                }
            }
        }

        /// <summary>
        /// Connect via DI (wrapper class)
        /// No assign methode with die com.application
        /// </summary>
        public static void Connect(
            string server,
            string username,
            string password,
            string databaseName,
            string licenseServer,
            BoSuppLangs language,
            BoDataServerTypes serverType)
        {
            // Server, user and database must not be blank; password and license server may be.
            if (string.IsNullOrWhiteSpace(server))
                throw new DiConnectionException("No server defined");
            if (string.IsNullOrWhiteSpace(username))
                throw new DiConnectionException("No username defined");
            if (string.IsNullOrWhiteSpace(databaseName))
                throw new DiConnectionException("No Database defined");
            // Calling again for the same server, database and user, compared case-insensitively,
            // does nothing; a different target or user throws instead of reconnecting.
            if (SboCompany.Connected)
            {
                if (!string.Equals(SboCompany.Server, server, StringComparison.InvariantCultureIgnoreCase) ||
                    !string.Equals(SboCompany.CompanyDB, databaseName, StringComparison.InvariantCultureIgnoreCase))
                    throw new DiConnectionException("Already connected. Disconnect before connecting to another company");
                if (!string.Equals(SboCompany.UserName, username, StringComparison.InvariantCultureIgnoreCase))
                    throw new DiConnectionException("Already connected. Disconnect before connection with another user");
            }
            if (!SboCompany.Connected)
            {
                SboCompany.Server = server;
                SboCompany.UserName = username;
                SboCompany.Password = password;
                SboCompany.CompanyDB = databaseName;
                // A blank license server leaves whatever value the company object already holds.
                if (!string.IsNullOrWhiteSpace(licenseServer))
                    SboCompany.LicenseServer = licenseServer;
                SboCompany.language = language;
                SboCompany.DbServerType = serverType;
                if (SboCompany.Connect() != 0)
                    throw new DiConnectionException(GetLastError.ErrorNumberAndDescription);
                // The data layer is initialised only after a new connection succeeds, not when the
                // company was already connected.
                DataAccess.DataLayer.Initialize(new DataAccess.DI.B1RecordsetDataLayerProvider());
            }
        }

        /// <summary>
        /// Connect via DI (wrapper class)
        /// </summary>
        public static void Connect(
            string server,
            string username,
            string password,
            string databaseName,
            string dbUsername,
            string dbPassword,
            string licenseServer,
            bool useTrusted,
            BoSuppLangs language,
            BoDataServerTypes serverType)
        {
            // Unlike the overload above, no argument is checked for blanks, and every property,
            // including the license server, is written before connecting.
            if (SboCompany.Connected)
            {
                if (!string.Equals(SboCompany.Server, server, StringComparison.InvariantCultureIgnoreCase) ||
                    !string.Equals(SboCompany.CompanyDB, databaseName, StringComparison.InvariantCultureIgnoreCase))
                    throw new DiConnectionException("Already connected. Disconnect before connecting to another company");
                if (!string.Equals(SboCompany.UserName, username, StringComparison.InvariantCultureIgnoreCase))
                    throw new DiConnectionException("Already connected. Disconnect before connection with another user");
            }
            if (!SboCompany.Connected)
            {
                SboCompany.Server = server;
                SboCompany.UserName = username;
                SboCompany.Password = password;
                SboCompany.CompanyDB = databaseName;
                SboCompany.DbUserName = dbUsername;
                SboCompany.DbPassword = dbPassword;
                SboCompany.LicenseServer = licenseServer;
                SboCompany.UseTrusted = useTrusted;
                SboCompany.language = language;
                SboCompany.DbServerType = serverType;
                if (SboCompany.Connect() != 0)
                    throw new DiConnectionException(GetLastError.ErrorNumberAndDescription);
                DataAccess.DataLayer.Initialize(new DataAccess.DI.B1RecordsetDataLayerProvider());
            }
        }

        /// <summary>
        /// Uses a separate company object with only Server set, so listing databases does not touch
        /// the shared and possibly connected SboCompany.
        /// </summary>
        public static Recordset GetCompanyList(string server)
        {
            var compClass = new CompanyClass();
            compClass.Server = server;
            return compClass.GetCompanyList();
        }

        /// <summary>
        /// Disconnect from Database
        /// </summary>
        public static void Disconnect()
        {
            // Returns early when not connected, so the caches are cleared only after an actual
            // disconnect.
            if (!SboCompany.Connected)
                return;
            SboCompany.Disconnect();
            // Cached metadata, user, version and company information describe the company just
            // left and are dropped, so a later connection to another company does not read them.
            Metadata.UserDefinedTables.ClearCache();
            Metadata.UserDefinedFields.ClearCache();
            Metadata.UserDefinedKeys.ClearCache();
            Metadata.UserDefinedObjects.ClearCache();
            QuariFen.Control.DatabaseInformationController.ClearCache();
            QuariFen.Control.PartnerInformationController.ClearCache();
            Enviroment.UserInformation.ClearCache();
            Enviroment.SboVersion.ClearCache();
            Businesslogic.B1CompanyInfo.ClearCache();
        }

        /// <summary>
        /// The setter is what lets ApplicationGetCompany swap in the UI's company object.
        /// </summary>
        public static Company SboCompany { get { return _sboCompany; } set { _sboCompany = value; } }

        /// <summary>
        /// Replaces the shared object with a new one created through the same retry; the old object
        /// is not disconnected here.
        /// </summary>
        internal static void ResetCompanyObject()
        {
            _sboCompany = GetCompanyClass();
        }
    }
}
