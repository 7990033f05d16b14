/*
 * Handles add-on licensing against the company database and a remote license service, and also
 * holds plain permission-tree data types and menu ID constants. License text is fetched over HTTP
 * from a URL built from a stored template row plus environment details, checked by decrypting it,
 * then kept per product identifier in the BOY_SBO_LICDATA user table. Seat assignments live in
 * BOY_SBO_LICASSN: validation reads the assigned-user list, and auto-assignment adds the current
 * user when seats remain and then validates again. Each database helper builds its own command or
 * user-table object, so these helpers share no in-memory state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

using SBO.QuariFen.LRF;
using SBO.DI;
using SBO.Enviroment;
using SBO.Logging;
using SBOLicense;

namespace SBO.QuariFen
{
    /// <summary>
    /// A node in a permission hierarchy: an identifier, a display name, the form types it governs,
    /// whether full access is the default, and nested child entries.
    /// </summary>
    public class PermissionEntry
    {
        /// <summary>
        /// Single-form constructor: an empty or null form type leaves FormTypes as an empty list
        /// rather than holding a blank entry. With no children passed, the params array is empty,
        /// not null.
        /// </summary>
        public PermissionEntry(string id, string name, string formType, bool defaultFullAccess = true, params PermissionEntry[] permissionChildren)
        {
            Id = id;
            Name = name;
            DefaultFullAccess = defaultFullAccess;
            Children = permissionChildren;
            FormTypes = new List<string>();
            if (!string.IsNullOrEmpty(formType))
                FormTypes.Add(formType);
        }

        /// <summary>
        /// List constructor: the given list is stored as passed, not copied, so later changes to it
        /// show through FormTypes.
        /// </summary>
        public PermissionEntry(string id, string name, List<string> formTypes, bool defaultFullAccess = true, params PermissionEntry[] permissionChildren)
        {
            Id = id;
            Name = name;
            FormTypes = formTypes;
            DefaultFullAccess = defaultFullAccess;
            Children = permissionChildren;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public List<string> FormTypes { get; set; }
        public bool DefaultFullAccess { get; set; }
        public PermissionEntry[] Children { get; set; }
    }

    /// <summary>
    /// Groups top-level permission entries under one parent name.
    /// </summary>
    public class PermissionTree
    {
        /// <summary>
        /// ToList copies the params array into a new list, so Children can grow without touching
        /// the caller's array; passing an explicit null array throws from ToList.
        /// </summary>
        public PermissionTree(string parent, params PermissionEntry[] children)
        {
            Parent = parent;
            Children = children.ToList();
        }

        public string Parent { get; private set; }

        public List<PermissionEntry> Children { get; private set; }
    }

    public static class LicenseChecker
    {
        internal const string SpecialSupportUsername = "Support";
        /// <summary>
        /// Returns the user codes holding a seat for the product, one per matching row, so the same
        /// user stored twice appears twice.
        /// </summary>
        public static List<string> GetAssignedUsers(string productIdentifier)
        {
            //This makes sure that all assigned users are valid, ie the user exists in AddOn Manager but has been deleted from companies SAP database.
            B1Recordset.DoQuery("DELETE FROM [@BOY_SBO_LICASSN] WHERE U_BOY_USR IN (SELECT USER_CODE FROM OUSR WHERE GROUPS = 99)", QueryParsingOptions.Hana);

            var assignedUsers = new List<string>();
            // The table and field names are formatted in, while the product identifier goes
            // through the @ProductIdentifier parameter.
            var com = new B1RecordsetCommand(string.Format("SELECT U_{0} FROM [@{1}] WHERE U_{2}=@ProductIdentifier", "BOY_USR", "BOY_SBO_LICASSN", "BOY_ID"), 
                                             QueryParsingOptions.Hana);
            com.AddParameter("@ProductIdentifier", productIdentifier);
            B1Recordset rs = com.Execute();
            while (!rs.EoF)
            {
                assignedUsers.Add(rs.GetValueAsString("U_BOY_USR"));
                rs.MoveNext();
            }

            GC.Collect();

            return assignedUsers;
        }

        /// <summary>
        /// Counts seat rows for the product; unlike GetAssignedUsers it runs no purge first, so it
        /// counts whatever rows are stored.
        /// </summary>
        public static int GetAssignedUsersCount(string productIdentifier)
        {
            int numberOfAssignedUsers = 0;
            var sqlQuery = string.Format("SELECT Count(*) FROM [@{0}] WHERE U_{1}=@ProductIdentifier", "BOY_SBO_LICASSN", "BOY_ID");
            var com = new B1RecordsetCommand(sqlQuery, QueryParsingOptions.Hana);

            com.AddParameter("@ProductIdentifier", productIdentifier);
            var rs = com.Execute();
            // An empty recordset leaves the count at 0; otherwise the first field of the first row
            // holds COUNT(*).
            if (rs.RecordCount > 0)
                numberOfAssignedUsers = Convert.ToInt32((rs[0]).Value);

            GC.Collect();
            return numberOfAssignedUsers;
        }

        /// <summary>
        /// Assigns the current user only while free seats remain: with 5 licensed users and 4
        /// assigned, a row is added and the license is validated again; with 5 already assigned,
        /// nothing is added and no validation runs here.
        /// </summary>
        public static void AutoAssignLicenseToUserAndRevalidateLicense(AddonData addonData, License license)
        {
            string username = Addon.CurrentUsername;
            string productIdentifier = addonData.ProductIdentifier;

            List<string> users = GetAssignedUsers(productIdentifier);
            if (license.NumberOfUsers > users.Count)
            {
                Log.WriteDefaultLogEntry(string.Format("License check: Auto assigning '{0}' a license to '{1}'", username, productIdentifier),
                                                LogEntryType.Information);
                AutoAssignUserToValidUsers(username, productIdentifier);
                ValidateLicense(addonData, license);
            }
        }

        /// <summary>
        /// Hands the license, assembly version, product, current user, installation and fresh
        /// assigned-user list to LicenseController.ValidateLicense, together with the translated
        /// text for each failure kind. Only the database-limit message is formatted, with the
        /// add-on's human-readable name.
        /// </summary>
        public static void ValidateLicense(AddonData addonData, License license)
        {
            List<string> assignedUsers = GetAssignedUsers(addonData.ProductIdentifier);

            LicenseController.ValidateLicense(license, 
                                              addonData.AssemblyVersion, 
                                              addonData.ProductIdentifier, 
                                              Addon.CurrentUsername, 
                                              Addon.CurrentInstallationId, 
                                              assignedUsers,
                                              SboTranslation.TooHighVersion, 
                                              string.Format(SboTranslation.MaxNumberOfDatabasesExceeded, 
                                                            addonData.AddonHumanName),
                                              SboTranslation.LicenseIsOnlyValidFromTo,
                                              SboTranslation.UserNotAssignedLicense,
                                              SboTranslation.InvalidCustomerId,
                                              SboTranslation.InvalidProductId,
                                              SboTranslation.InvalidNumberOfAssignedUsers);
        }

        /// <summary>
        /// Inserts one seat row linking the product identifier to the user name, with the row code
        /// generated by AddWithAutoCode.
        /// </summary>
        public static void AutoAssignUserToValidUsers(string username, string identifier)
        {
            var userTable = new B1UserTable("BOY_SBO_LICASSN");
            userTable["U_BOY_ID"].ValueAsString = identifier;
            userTable["U_BOY_USR"].ValueAsString = username;
            userTable.AddWithAutoCode(true);

            GC.Collect();
        }

        /// <summary>
        /// Fetches the license text, returning it still encrypted once a trial decryption succeeds;
        /// the decrypted result is discarded.
        /// </summary>
        public static string DownloadEncryptedLicense(string customerIdentifier, AddonData addonData)
        {
            var request = (HttpWebRequest)WebRequest.Create(GetLicenseUrl(customerIdentifier, addonData));
            // The timeout is in milliseconds, so the request waits up to 30 seconds.
            request.Timeout = 30000;

            // The request keeps its default proxy unless a configured one is returned.
            WebProxy proxy = Proxy.GetWebProxy();
            if (proxy != null)
                request.Proxy = proxy;

            // Errors raised by GetResponse, such as timeouts or error status codes, propagate
            // unchanged because they occur before the try block.
            var response = (HttpWebResponse)request.GetResponse();

            Stream dataStream = response.GetResponseStream();
            var reader = new StreamReader(dataStream);
            string encryptedLicense = reader.ReadToEnd().Trim();
            try
            {
                // Any decryption failure is rethrown as a WebException whose message starts with
                // "Unexpected data:", so callers see a bad body as a download error.
                LicenseController.Decrypt(encryptedLicense);
            }
            catch (Exception ex)
            {
                throw new WebException("Unexpected data: " + ex.Message);
            }
            finally
            {
                response.Close();
                dataStream.Close();
                reader.Close();
                GC.Collect();
            }

            return encryptedLicense;
        }

        /// <summary>
        /// Builds the download URL from the template stored in the "setup" row of BOY_SBO_LICCONF.
        /// When that row is missing, a built-in template is written as the row first, so later
        /// calls read it from the table.
        /// </summary>
        private static string GetLicenseUrl(string customerIdentifier, AddonData addonData)
        {
            string url;
            var userTable = new B1UserTable("BOY_SBO_LICCONF");
            if (userTable.GetByKey("setup"))
            {
                url = userTable["U_BOY_URL"].ValueAsString;
            }
            else
            {
                url = "http://license.vendor.example/licensekey?ProductIdentifier=%1&CustomerIdentifier=%2";
                userTable.Code = "setup";
                userTable.Name = "setup";
                userTable["U_BOY_URL"].ValueAsString = url;
                userTable.Add();
            }
            GC.Collect();

            // The template carries %1 and %2 placeholders: with product "P1" and customer "C9",
            // "...?ProductIdentifier=%1&CustomerIdentifier=%2" becomes
            // "...?ProductIdentifier=P1&CustomerIdentifier=C9". The remaining values are appended
            // as extra query parameters.
            url = url.Replace("%1", addonData.ProductIdentifier);
            url = url.Replace("%2", customerIdentifier);
            url = url + "&ProductVersion=" + addonData.AssemblyVersion;
            url = url + "&SapVersion=" + SboVersion.Raw;
            // "v0.0" is sent when the framework lookup throws or returns null.
            string highestInstalledVersion = "v0.0";
            try
            {
                string getHighestInstalledVersion = DotNetFrameworkVersion.GetHighestInstalledVersion();
                if(getHighestInstalledVersion != null)
                {
                    highestInstalledVersion = getHighestInstalledVersion;
                }
            }
            catch
            {
            }
            url += "&DotNetFrameworkVersion=" + highestInstalledVersion;
            url = url + "&AssignedUsers=" + GetAssignedUsersCount(addonData.ProductIdentifier);
            // &, " and = in the database name become underscores so the name cannot split into
            // extra query fields: "A&B=C" is sent as "A_B_C".
            url = url + "&DbName=" + Addon.CurrentDatabaseName.Replace("&", "_").Replace("\"", "_").Replace("=", "_");

            // If reading the cockpit flag throws, the request reports "N".
            var hasCockpitEnabled = false;
            try
            {
                hasCockpitEnabled = UserInformation.CurrentUser.HasCockpitEnabled;
            }
            catch
            {
            }
            url = url + "&SapCockpit=" + (hasCockpitEnabled ? "Y" : "N");

            return url;
        }

        /// <summary>
        /// Upsert keyed by product identifier. An empty Code result means no row exists, so a new
        /// row is added with an auto code. Otherwise that row is loaded by its Code and its license
        /// data and date are overwritten. Either path stamps today's date with no time part.
        /// </summary>
        internal static void SaveEncryptedLicenseToDatabase(string encryptedLicense, string productIdentifier)
        {
            var updateLicensDataTable = new B1UserTable("BOY_SBO_LICDATA");
            var com = new B1RecordsetCommand(string.Format("SELECT Code FROM [@{0}] WHERE U_{1} = @ProductIdentifier", "BOY_SBO_LICDATA", "BOY_ID"), QueryParsingOptions.Hana);
            com.AddParameter("@ProductIdentifier", productIdentifier);
            string updateLicenseId = com.ExecuteAndGetStringValue();
            if (updateLicenseId == String.Empty)
            {
                updateLicensDataTable["U_BOY_ID"].ValueAsString = productIdentifier;
                updateLicensDataTable["U_BOY_DAT"].ValueAsString = encryptedLicense;
                updateLicensDataTable["U_BOY_LASTU"].ValueAsDateTimeEx = DateTime.Today;
                updateLicensDataTable.AddWithAutoCode(true);
            }
            else
            {
                updateLicensDataTable.GetByKey(updateLicenseId);
                updateLicensDataTable["U_BOY_DAT"].ValueAsString = encryptedLicense;
                updateLicensDataTable["U_BOY_LASTU"].ValueAsDateTimeEx = DateTime.Today;
                updateLicensDataTable.Update();
            }

            GC.Collect();
        }

        /// <summary>
        /// Returns the BOY_LASTU date, which SaveEncryptedLicenseToDatabase sets to the day of the
        /// last save.
        /// </summary>
        internal static DateTime GetLastUpdatedFromServer(string productIdentifier)
        {
            var rsLicense = new B1RecordsetCommand(string.Format("SELECT U_{0} FROM [@{1}] WHERE U_{2} = @ProductIdentifier", "BOY_LASTU", "BOY_SBO_LICDATA", "BOY_ID"), QueryParsingOptions.Hana);
            rsLicense.AddParameter("@ProductIdentifier", productIdentifier);
            return rsLicense.ExecuteAndGetDateTimeValue();
        }

        /// <summary>
        /// Returns the stored encrypted text for the product.
        /// </summary>
        internal static string GetEncryptedLicenseFromDatabase(string productIdentifier)
        {
            var rsLicense = new B1RecordsetCommand(string.Format("SELECT U_{0} FROM [@{1}] WHERE U_{2} = @ProductIdentifier", "BOY_DAT", "BOY_SBO_LICDATA", "BOY_ID"), QueryParsingOptions.Hana);
            rsLicense.AddParameter("@ProductIdentifier", productIdentifier);

            string license = rsLicense.ExecuteAndGetStringValue();

            // An empty value triggers saving an empty license. That creates the product's row when
            // the Code lookup finds none, or rewrites an existing row with empty data and today's
            // date. The caller still gets the empty string.
            if (license == String.Empty)
                SaveEncryptedLicenseToDatabase(String.Empty, productIdentifier);

            return license;
        }

        /// <summary>
        /// Activate the demo for the specified component identifier
        /// </summary>
        /// <returns>The result of the activation</returns>
        public static DemoActivationResult ActivateComponentDemo(string productIdentifier, string customerIdentifier, string componentIdentifier)
        {
            // A null proxy is passed on as-is to LicenseController, which builds the request.
            WebProxy proxy = Proxy.GetWebProxy();

            HttpWebRequest request = LicenseController.GetActivateComponentRequest(productIdentifier, customerIdentifier, componentIdentifier, proxy);

            var response = (HttpWebResponse)request.GetResponse();
            Stream dataStream = response.GetResponseStream();
            var reader = new StreamReader(dataStream);

            string result = reader.ReadToEnd().Trim();

            DemoActivationResult activationResult = DemoActivationResult.Unknown;
            int dummy;
            // The trimmed body must be an integer: " 2 " becomes 2 and is cast straight to
            // DemoActivationResult, even if 2 names no member. Non-numeric text is logged and
            // Unknown is returned.
            if (int.TryParse(result, out dummy))
            {
                // The result is valid
                activationResult = (DemoActivationResult)dummy;
            }
            else
            {
                Log.WriteDefaultLogEntry("Error activating component-demo for component " + componentIdentifier + ". (" + result + ")");
            }

            // The license-system check delegate runs after every activation attempt, whatever the
            // parse outcome, if Addon returns one.
            Addon.LicenseSystemCheck()?.Invoke();

            return activationResult;
        }

        /// <summary>
        /// Maps each license-library status to the add-on's Status value; a status value with no
        /// case throws ArgumentOutOfRangeException.
        /// </summary>
        public static Status ConvertSboLicenseStatus(SboLicenseStatus status)
        {
            switch (status)
            {
                case SboLicenseStatus.DecryptionFailed:
                    return Status.InvalidStructure;

                case SboLicenseStatus.UserNotAssignedLicense:
                    return Status.UserNotAssignedLicense;
                case SboLicenseStatus.InvalidNumberOfUsers:
                    return Status.InvalidNumberOfAssignedUsers;
                case SboLicenseStatus.InvalidProductId:
                    return Status.InvalidProductId;
                case SboLicenseStatus.InvalidCustomerId:
                    return Status.InvalidCustomerIdentifier;
                case SboLicenseStatus.LicenseExpired:
                    return Status.LicenseExpired;
                case SboLicenseStatus.Invalid:
                    return Status.NotValid;
                case SboLicenseStatus.Valid:
                    return Status.Valid;
                case SboLicenseStatus.NotFound:
                    return Status.LicenseDoesNotExist;
                case SboLicenseStatus.Timeout:
                    return Status.Timeout;
                case SboLicenseStatus.InvalidData:
                    return Status.InvalidData;
                default:
                    throw new ArgumentOutOfRangeException("status");
            }
        }
    }

    /// <summary>
    /// Menu item IDs for the add-on's tool functions and right-click copy actions. ShutdownAddon is
    /// a static field rather than a const, so it cannot be used as a switch case label and can be
    /// reassigned at run time.
    /// </summary>
    public struct SboFunctionMenuItems
    {
        public const string XmlMode = "BOY_SBO_XMLMODE";

        public const string UnfreezeCurrentWindow = "BOY_SBO_UNFREEZE_CURRENT";

        public const string FormSpy = "BOY_SBO_FORMSPY";
        public const string SaveCurrentWindowAsXml = "BOY_SBO_CURRENT_WINDOW_XML";

        public static string ShutdownAddon = "BOY_SBO_SHUTDOWN";

        public const string RightClickCopyDocEntry = "BOY_SBO_RCDOCENTRY";
        public const string RightClickCopyValue = "BOY_SBO_RCVALUE";
        public const string RightClickCopyFormType = "BOY_SBO_RCFORMTYPE";
        public const string CopyAdvanced = "BOY_SBO_RCCOPY";

        public const string RightClickCopyTableSyntax = "BOY_SBO_RCTABLESYN";
        public const string RightClickCopyTableName = "BOY_SBO_RCTABLE";
        public const string RightClickCopyObjectType = "BOY_SBO_RCOBJTYPE";
        public const string RightClickCopyTableField = "BOY_SBO_RCFIELD";

        public const string RightClickCopyItemSyntax = "BOY_SBO_RCITEMSYN";
        public const string RightClickCopyItemUid = "BOY_SBO_RCITEMUID";
        public const string RightClickCopyColUid = "BOY_SBO_RCCOLUID";

        public const string ClearStatusBar = "BOY_SBO_CLEARSTA";
    }
}
