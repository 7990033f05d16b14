/*
 * Holds one add-on's fixed settings and connection flags, and answers questions that need a live
 * DI connection by querying the company database. The constructor stores identity and options.
 * Both connection flags start false and can only be changed from inside the assembly through
 * internal setters. Several getters check a flag first and either throw or return a fallback
 * value. Version and id lookups match the product identifier plus ".exe" against the SARI add-on
 * registry, choose HANA or SQL Server syntax per connection, and add a platform filter on newer
 * versions. Each folder lookup delegates to a new FolderController built around this instance.
 */
using SBO.Enviroment;
using System;
using SBO.DI;
using SBO.UI;
using System.Windows.Forms;

namespace SBO.QuariFen
{
    public class AddonData
    {
        public const string ElderixNamespace = "BOY"; 

        /// <summary>
        /// Used with ".exe" appended as the EName to look up the add-on in SARI, e.g. "MyAddon"
        /// becomes "MyAddon.exe".
        /// </summary>
        private readonly string _productIdentifier;
        /// <summary>
        /// Both flags start false, and the menu, error, key, version and id getters below depend on
        /// them.
        /// </summary>
        private bool _connectedToUi;
        private bool _connectedToDi;
        private readonly string _helpFileName;
        private readonly string _addonHumanname;
        private readonly bool _doValidSystemCheck;
        private readonly bool _singleSignOn;
        /// <summary>
        /// Can be assigned at any time, but can only be read while connected to the UI.
        /// </summary>
        private B1MenuItem _addonMenuItemHeader;
        /// <summary>
        /// Null means not yet loaded. The SQL Server version query fills it, and both version
        /// getters return it unchanged once it is non-null.
        /// </summary>
        private string _cachedAddOnVersion;

        /// <summary>
        /// helpFileName defaults to "Manual.chm" when omitted. The other arguments are stored as
        /// given, with no validation.
        /// </summary>
        public AddonData(string productIdentifier, string addonHumanName, bool doValidSystemCheck, bool singleSignon, string helpFileName = "Manual.chm")
        {
            _productIdentifier = productIdentifier;
            _addonHumanname = addonHumanName;
            _doValidSystemCheck = doValidSystemCheck;
            _singleSignOn = singleSignon;
            _helpFileName = helpFileName;

            _connectedToDi = false;
            _connectedToUi = false;
            _cachedAddOnVersion = null;
        }

        public string HelpFileName 
        {
            get { return _helpFileName; }
        }

        public string AddonHumanName
        {
            get { return _addonHumanname; }
        }

        public string ProductIdentifier
        {
            get { return _productIdentifier; }
        }

        public bool DoValidSystemCheck
        {
            get { return _doValidSystemCheck; }
        }

        public bool SingleSignOn
        {
            get { return _singleSignOn; }
        }

        #region Connection properties

        public bool ConnectedToUi
        {
            get { return _connectedToUi; }
            internal set { _connectedToUi = value; }
        }

        public bool ConnectedToDi
        {
            get { return _connectedToDi; }
            internal set { _connectedToDi = value; }
        }

        #endregion

        #region Addon Properties

        /// <summary>
        /// Directory of the executable that started the process, as Windows Forms reports it, not
        /// necessarily the folder of this library.
        /// </summary>
        public string AddonPath
        {
            get
            {
                return Application.StartupPath;
            }
        }

        public B1MenuItem AddonMenuItemHeader
        {
            get
            {
                // Throws NotConnectedToUiException while _connectedToUi is false, even if a value
                // was already assigned.
                if (!_connectedToUi)
                    throw new NotConnectedToUiException();

                return _addonMenuItemHeader;
            }
            set
            {
                _addonMenuItemHeader = value;
            }
        }

        /// <summary>
        /// Each read returns a new GetLastError object, or throws NotConnectedToDiException when
        /// there is no DI connection.
        /// </summary>
        public GetLastError LastError
        {
            get
            {
                if (!ConnectedToDi)
                    throw new NotConnectedToDiException();

                return new GetLastError();
            }
        }

        /// <summary>
        /// Same rule as LastError: each read returns a new GetNewObjectKey, but only once DI is
        /// connected.
        /// </summary>
        public GetNewObjectKey NewObjectKey
        {
            get
            {
                if (!ConnectedToDi)
                    throw new NotConnectedToDiException();

                return new GetNewObjectKey();
            }
        }

        #endregion

        #region Static props

        /// <summary>
        /// Static, so every AddonData instance in the process shares this one flag.
        /// </summary>
        public static bool IsXmlMode { get; set; }

        /// <summary>
        /// True only when the UI connection string equals this exact literal; any other string
        /// gives false.
        /// </summary>
        public static bool IsDevelopmentMode
        {
            get { return ("0030002C0030002C00530041005000420044005F00440061007400650076002C0050004" == UI.Connection.ConnectionString); }
        }

        #endregion
        
        #region Elderix properties

        public string ElderixItInstallNoDenmark
        {
            get { return "0020162055"; }
        }

        public string ElderixItInstallNoDenmarkHana
        {
            get { return "0020732393"; }
        }

        public string ElderixItInstallNoNorway
        {
            get { return "0020160236"; }
        }

        public string ElderixItInstallNoNorway2
        {
            get { return "0020617834"; }
        }

        public string ElderixItInstallNoNorway3
        {
            get { return "0020617967"; }
        }

        public string ElderixItInstallNoNorway4
        {
            get { return "0020617970"; }
        }

        public string ElderixItNamespace
        {
            get { return ElderixNamespace; }
        }

        public string ElderixItCompanyName
        {
            get { return "Elderix IT A/S"; }
        }
        
        #endregion

        /// <summary>
        /// Compares Addon.CurrentInstallationId against the six fixed numbers by exact string
        /// equality. No trimming is done, so a value with padding or a different number of leading
        /// zeros does not match.
        /// </summary>
        public bool IsElderixInstallNo()
        {
            string currentInstallId = Addon.CurrentInstallationId;
            return currentInstallId == ElderixItInstallNoDenmark || currentInstallId == ElderixItInstallNoNorway ||
                currentInstallId == ElderixItInstallNoNorway2 || currentInstallId == ElderixItInstallNoNorway3 ||
                currentInstallId == ElderixItInstallNoNorway4 || currentInstallId == ElderixItInstallNoDenmarkHana;
        }

        /// <summary>
        /// Returns string.Empty when there is no DI connection. Otherwise it picks the HANA or SQL
        /// Server path by Addon.IsHanaConnection, and each path also returns string.Empty if the
        /// query throws.
        /// </summary>
        public string AddOnVersion
        {
            get
            {
                if (!_connectedToDi) return string.Empty;

                if (Addon.IsHanaConnection) return GetAddonVersionHana();
                else return GetAddonVersionMsSql();
            }
        }

        /// <summary>
        /// Uses quoted identifiers and the SBOCOMMON schema and passes DoParse to the command. The
        /// join with the unqualified OARI table keeps only SARI rows whose AddOnId also appears
        /// there.
        /// </summary>
        private string GetAddonVersionHana()
        {
            try
            {
                if (_cachedAddOnVersion == null)
                {
                    // Below raw version 900046 the lookup matches on EName only. From 900046 up it
                    // also filters on AddPlat, which separates 32-bit and 64-bit registrations of
                    // the same executable.
                    if (SboVersion.Raw < 900046)
                    {
                        B1RecordsetCommand query = new B1RecordsetCommand("SELECT T0.\"AddOnVer\" FROM \"SBOCOMMON\".\"SARI\" T0 JOIN \"OARI\" T1 ON T0.\"AddOnId\" = T1.\"AddOnID\" WHERE T0.\"EName\"= @ProductIdentifier ", QueryParsingOptions.DoParse);
                        query.AddParameter("@ProductIdentifier", _productIdentifier + ".exe");
                        return query.ExecuteAndGetStringValue();
                    }
                    else
                    {
                        // The AddPlat value is "X" in a 64-bit process and "N" otherwise.
                        String platform = AddonProcess.Is64BitProcess ? "X" : "N";
                        B1RecordsetCommand query = new B1RecordsetCommand("SELECT T0.\"AddOnVer\" FROM \"SBOCOMMON\".\"SARI\" T0 JOIN \"OARI\" T1 ON T0.\"AddOnId\" = T1.\"AddOnID\" WHERE T0.\"EName\"= @ProductIdentifier AND T0.\"AddPlat\"=@PlatForm ", QueryParsingOptions.DoParse);
                        query.AddParameter("@ProductIdentifier", _productIdentifier + ".exe");
                        query.AddParameter("@PlatForm", platform);
                        return query.ExecuteAndGetStringValue();
                    }
                }
                else
                {
                    return _cachedAddOnVersion;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// SQL Server form of the same lookup. It names [SBO-COMMON].[dbo].[SARI] directly and
        /// passes DontParse. The result is stored in _cachedAddOnVersion, so later reads on this
        /// instance skip the query.
        /// </summary>
        private string GetAddonVersionMsSql()
        {
            try
            {
                if (_cachedAddOnVersion == null)
                {
                    if (SboVersion.Raw < 900046)
                    {
                        B1RecordsetCommand query = new B1RecordsetCommand("SELECT T0.AddonVer FROM [SBO-COMMON].[dbo].[SARI] T0 JOIN OARI T1 ON T0.AddOnId = T1.AddonId WHERE T0.EName= @ProductIdentifier ", QueryParsingOptions.DontParse);
                        query.AddParameter("@ProductIdentifier", _productIdentifier + ".exe");
                        _cachedAddOnVersion = query.ExecuteAndGetStringValue();
                        return _cachedAddOnVersion;
                    }
                    else
                    {
                        String platform = AddonProcess.Is64BitProcess ? "X" : "N";
                        B1RecordsetCommand query = new B1RecordsetCommand("SELECT T0.AddonVer FROM [SBO-COMMON].[dbo].[SARI] T0 JOIN OARI T1 ON T0.AddOnId = T1.AddonId WHERE T0.EName= @ProductIdentifier AND T0.AddPlat=@PlatForm ", QueryParsingOptions.DontParse);
                        query.AddParameter("@ProductIdentifier", _productIdentifier + ".exe");
                        query.AddParameter("@PlatForm", platform);
                        _cachedAddOnVersion = query.ExecuteAndGetStringValue();
                        return _cachedAddOnVersion;
                    }
                }
                else
                {
                    return _cachedAddOnVersion;
                }
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns -1 when not connected to DI or when the query throws, so callers must read -1 as
        /// not found. Unlike the SQL Server version path, this lookup runs the query on every read.
        /// </summary>
        public int AddOnIdInSboCommon
        {
            get
            {
                if (!_connectedToDi) return -1;

                try
                {
                    if (SboVersion.Raw < 900046)
                    {
                        B1RecordsetCommand query = Addon.IsHanaConnection
                            ? new B1RecordsetCommand("SELECT T0.\"AddOnId\" FROM \"SBOCOMMON\".\"SARI\" T0 JOIN \"OARI\" T1 ON T0.\"AddOnId\" = T1.\"AddOnID\" WHERE T0.\"EName\"= @ProductIdentifier ", QueryParsingOptions.DoParse)
                            : new B1RecordsetCommand("SELECT T0.AddOnId FROM [SBO-COMMON].[dbo].[SARI] T0 JOIN OARI T1 ON T0.AddOnId = T1.AddonId WHERE EName= @ProductIdentifier ", QueryParsingOptions.DontParse);
                        query.AddParameter("@ProductIdentifier", _productIdentifier + ".exe");
                        return query.ExecuteAndGetIntegerValue();
                    }
                    else
                    {
                        // On newer versions the AddPlat filter is added, e.g. a 64-bit process
                        // looks for EName "MyAddon.exe" with AddPlat "X".
                        String platform = AddonProcess.Is64BitProcess ? "X" : "N";
                        B1RecordsetCommand query = Addon.IsHanaConnection
                            ? new B1RecordsetCommand("SELECT T0.\"AddOnId\" FROM \"SBOCOMMON\".\"SARI\" T0 JOIN \"OARI\" T1 ON T0.\"AddOnId\" = T1.\"AddOnID\" WHERE T0.\"EName\"= @ProductIdentifier AND T0.\"AddPlat\"=@PlatForm ", QueryParsingOptions.DoParse)
                            : new B1RecordsetCommand("SELECT T0.AddOnId FROM [SBO-COMMON].[dbo].[SARI] T0 JOIN OARI T1 ON T0.AddOnId = T1.AddonId WHERE EName= @ProductIdentifier AND AddPlat=@PlatForm  ", QueryParsingOptions.DontParse);
                        query.AddParameter("@ProductIdentifier", _productIdentifier + ".exe");
                        query.AddParameter("@PlatForm", platform);
                        return query.ExecuteAndGetIntegerValue();
                    }
                }
                catch
                {
                    return -1;
                }
            }
        }

        /// <summary>
        /// Version of the process entry assembly, meaning the executable that started the process,
        /// not the assembly that holds this class.
        /// </summary>
        public Version AssemblyVersion
        {
            get
            {
                //http://msdn.microsoft.com/en-us/library/system.reflection.assembly.getentryassembly.aspx
                return System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            }
        }

        /// <summary>
        /// Each folder method builds a new FolderController around this instance and delegates to
        /// it. Nothing is cached here.
        /// </summary>
        public string GetAddonResourceFolder()
        {
            return new Control.FolderController(this).GetAddonResourceFolder();
        }

        public string GetAddonDocumentationFolder()
        {
            return new Control.FolderController(this).GetAddonDocumentationFolder();
        }

        public string GetAddonFolder()
        {
            return new Control.FolderController(this).GetAddonFolder();
        }

        public string GetUserEventlogFolder()
        {
            return new Control.FolderController(this).GetUserEventlogFolder();
        }

        public string GetUserCachedDataFolder()
        {
            return new Control.FolderController(this).GetUserCachedDataFolder();
        }

        public string GetUserFolder()
        {
            return new Control.FolderController(this).GetUserFolder();
        }
    }
}
