/*
 * Copies SAP Business One authorizations between a user, an XML file and a list of users, after
 * validating the chosen source and target options on the UI. Execute collects every validation
 * problem into one bracketed message, asks for confirmation, and then routes to one of three copy
 * paths: file to users, user to file, or user to users. Reading from a user combines system
 * permission ids probed through the B1BOB object, user permission rows queried from the USR3 and
 * OUSR tables, and the user's general limits, which are read only when system permissions are
 * included. Writing goes either to an XML file through SaveAsXml or to each target user through
 * SetPermissions, and GetFromXml reads back the same layout. Every long loop posts a status bar
 * update every 25 items.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Elderix.Utilities;
using MasterDataManager.AuthorizationManager.Model;
using MasterDataManager.SharedMasterData.Control;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;

namespace MasterDataManager.AuthorizationManager.Control
{
    /// <summary>
    /// Stateless entry point for the authorization copy screen; all work happens through Execute
    /// and its private helpers.
    /// </summary>
    public static class AuthorizationManagerController
    {
        /// <summary>
        /// Runs every validation before any decision, so the status bar can list all problems at
        /// once, e.g. "[no source user] [no target users] ". The sourcePath, sourceUser, targetFile
        /// and targetUsers arguments are only checked for the chosen options; the others may be
        /// empty.
        /// </summary>
        public static void Execute(AuthorizationSource sourceOption, AuthorizationTarget targetOption, bool includeSystemPermissions, bool includeUserPermissions, string sourcePath, string sourceUser, string targetFile, List <string> targetUsers)
        {
            // Accumulates messages in the form "[text] "; an empty string at the end is the only
            // signal that the copy may proceed.
            string error = string.Empty;
            
            // At least one of the two include flags must be set for any copy path to run.
            if ((includeSystemPermissions == false) && (includeUserPermissions == false))
            {
                error += string.Format("[{0}] ", LRF.Translation.NoIncludeOptionsSelected);
            }

            //Source and destination must be different
            if ((sourceOption == AuthorizationSource.File) && (targetOption == AuthorizationTarget.File))
            {
                error += "[" + LRF.Translation.FilesAsBothSourceAndTargetIsNotAnOption + "] ";
            }

            //Source is selected correctly
            switch (sourceOption)
            {
                case AuthorizationSource.File :
                    // Usage counters are incremented as soon as an option is seen, even when
                    // validation later fails and nothing is copied.
                    FeedbackController.UsageOfAuthorizationFromFolder++;
                    //Source path must be defined
                    if (sourcePath == String.Empty)
                    {
                        error += "[" + LRF.Translation.NoSourceFileSelected + "] ";
                    }
                    //Source file must exist
                    else
                    {
                        // Existence is checked only when a path was given, so an empty path yields
                        // one message rather than two.
                        if (File.Exists(sourcePath) == false)
                        {
                            error += "[" + LRF.Translation.SourceFileDoesNotExist + "] ";
                        }
                    }

                    break;
                case AuthorizationSource.User :
                    FeedbackController.UsageOfAuthorizationFromUser++;
                    if (sourceUser == String.Empty)
                    {
                        error += "[" + LRF.Translation.NoSourceUserSelected + "] ";
                    }
                    break;
                default :
                    throw new Exception("Unknown source");
            }

            //Target is selected correctly
            switch (targetOption)
            {
                case AuthorizationTarget.File :
                    FeedbackController.UsageOfAuthorizationToFolder++;
                    if (targetFile == String.Empty)
                    {
                        error += "[" + LRF.Translation.NoTargetFileSelected + "] ";
                    }
                    // The extension test runs even when the name is empty, so an empty target file
                    // adds both the missing-file and the wrong-extension messages.
                    if (targetFile.ToUpperInvariant().EndsWith(".XML") == false)
                    {
                        error += "[" + LRF.Translation.TargetFileDoesNotHaveTheCorrectXmlExtension + "] ";
                    }
                    break;
                case AuthorizationTarget.Users :
                    FeedbackController.UsageOfAuthorizationToUser++;
                    if (targetUsers.Count == 0)
                    {
                        error += "[" + LRF.Translation.NoTargetUsersSelected + "] ";
                    }
                    break;
                default :
                    throw new Exception("Unknown source");
            }

            if (error == string.Empty)
            {
                // Nothing is changed unless the user confirms; declining leaves no message and
                // skips the completion box.
                if (Notification.Prompt(LRF.Translation.AreYouSureYouWishToContinueThisCanTakeSeveralMinutes))
                {
                    //Copy permissions
                    if (sourceOption == AuthorizationSource.File)
                    {
                        if (targetOption == AuthorizationTarget.Users)
                        {
                            CopyFromXmlToUsers(sourcePath, targetUsers);
                        }
                    }
                    else
                    {
                        if (targetOption == AuthorizationTarget.File)
                        {
                            CopyFromUserToXml(sourceUser, includeSystemPermissions, includeUserPermissions, targetFile);
                        }
                        else
                        {
                            CopyFromUserToUsers(sourceUser, includeSystemPermissions, includeUserPermissions, targetUsers);
                        }
                    }

                    // The status bar is cleared and the completion box is shown after any of the
                    // three routes returns.
                    Notification.StatusbarClear();
                    Notification.MessageBox(LRF.Translation.CopyComplete);

                }
            }
            else
            {
                Notification.StatusbarError(LRF.Translation.OneOrMoreOptionsAreNotConfiguredCorrectly + error);
            }
        }

        /// <summary>
        /// Reads the file once and applies the same permission list and general limits to each
        /// target user in turn.
        /// </summary>
        private static void CopyFromXmlToUsers(string sourcePath, IEnumerable<string> targetUsers)
        {
            // Key holds the general limits, or null when the file has no single General element,
            // and Value holds the permission list.
            KeyValuePair<UserGeneralPermissions, List<AuthorizationPermission>> collection = GetFromXml(sourcePath);

            foreach (string value in targetUsers)
            {
                SetPermissions(value, collection.Value, collection.Key);
            }
        }

        /// <summary>
        /// Builds the permission list from one source user and applies it to every target. System
        /// permissions come before user permissions in the list, and the general limits stay null
        /// unless system permissions are included.
        /// </summary>
        private static void CopyFromUserToUsers(string soureceUser, bool includeSystemPermissions, bool includeUserPermissions, IEnumerable<string> targetUsers)
        {
            UserGeneralPermissions userGeneralPermissions = null;
            List<AuthorizationPermission> authorizationPermissions = new List<AuthorizationPermission>();
            // General limits travel with the system permissions; if the source user is not found,
            // the limits stay null and SetPermissions leaves the targets' limits untouched.
            if (includeSystemPermissions)
            {
                authorizationPermissions.AddRange(GetSystemPermissions(soureceUser));
                Users users = B1BusinessObjects.Users.GetByKey(soureceUser);
                if (users != null)
                {
                    userGeneralPermissions = new UserGeneralPermissions(users.CashLimit, users.MaxCashAmtForIncmngPayts, users.MaxDiscountGeneral, users.MaxDiscountPurchase, users.MaxDiscountSales);
                }
            }
            // User permission rows are appended after the system ones, so SetPermissions applies
            // them in that order.
            if (includeUserPermissions)
            {
                authorizationPermissions.AddRange(GetUserPermissions(soureceUser));
            }

            foreach (string value in targetUsers)
            {
                SetPermissions(value, authorizationPermissions, userGeneralPermissions);
            }
        }
        /// <summary>
        /// Gathers the same data as CopyFromUserToUsers and writes it to targetPath instead of
        /// applying it to users.
        /// </summary>
        private static void CopyFromUserToXml(string soureceUser, bool includeSystemPermissions, bool includeUserPermissions, string targetPath)
        {
            UserGeneralPermissions userGeneralPermissions = null;
            List<AuthorizationPermission> authorizationPermissions = new List<AuthorizationPermission>();
            if (includeSystemPermissions)
            {
                authorizationPermissions.AddRange(GetSystemPermissions(soureceUser));
                Users users = B1BusinessObjects.Users.GetByKey(soureceUser);
                if (users != null)
                {
                    userGeneralPermissions = new UserGeneralPermissions(users.CashLimit, users.MaxCashAmtForIncmngPayts, users.MaxDiscountGeneral, users.MaxDiscountPurchase, users.MaxDiscountSales);
                }
            }
            if (includeUserPermissions)
            {
                authorizationPermissions.AddRange(GetUserPermissions(soureceUser));
            }
            // A null userGeneralPermissions means the file gets no General element.
            SaveAsXml(authorizationPermissions, userGeneralPermissions, targetPath);
        }

        /// <summary>
        /// Probes every system permission id from 0 to 1999 for the user and keeps only ids whose
        /// value differs from BoPermission.User, so ids left at that value are not exported or
        /// copied.
        /// </summary>
        private static IEnumerable<AuthorizationPermission> GetSystemPermissions(string username)
        {
            B1BOB b1Bob = new B1BOB();
            List<AuthorizationPermission> permissions = new List<AuthorizationPermission>();
            lock (b1Bob)
            {
                // The id range is fixed at 2000 values; each id is passed as an invariant-culture
                // string such as "0" or "1999".
                for (int i = 0; i < 2000; i++)
                {
                    // Every 25 ids (0, 25, 50, ...), pending timer messages are removed and the
                    // status bar shows progress out of 2000.
                    if (i % 25 == 0)
                    {
                        SBO.UI.Connection.SboApplication.RemoveWindowsMessage(BoWindowsMessageType.bo_WM_TIMER, false);
                        Notification.StatusbarWarning("{0} '{1}' ({2}/{3})", LRF.Translation.GettingUserPermissionsFromUser, username, i, 2000);
                    }
                    string permissionId = i.ToString(CultureInfo.InvariantCulture);
                    BoPermission systemPermission = b1Bob.GetSystemPermission(username, permissionId);
                    if (systemPermission != BoPermission.User)
                    {
                        permissions.Add(new AuthorizationPermission(PermissionType.SystemPermission, permissionId, systemPermission));
                    }
                }
            }
            return permissions;
        }

        /// <summary>
        /// Reads the user's user-defined permission rows through a direct query and keeps only
        /// those mapped to Full, ReadOnly or None.
        /// </summary>
        private static IEnumerable<AuthorizationPermission> GetUserPermissions(string username)
        {
            List<AuthorizationPermission> permissions = new List<AuthorizationPermission>();
            // The user code is passed through PrepareAsSqlValue before being placed in the quoted
            // N'' literal.
            string query = "SELECT T0.PermId, Permission FROM USR3 T0 JOIN OUSR T1 ON T0.UserLink = T1.INTERNAL_K WHERE T1.USER_CODE=N'" + Elderix.Utilities.StringHelper.PrepareAsSqlValue(username) + "'";
            IDataLayerReader records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query);
            try
            {
                int rowCount = 0;
                foreach (IDataLayerReaderRow dataLayerReaderRow in records.Rows)
                {
                    // The status bar shows the running row count every 25 rows, starting with the
                    // first row, where the count is 0.
                    if (rowCount % 25 == 0)
                    {
                        Notification.StatusbarWarning(LRF.Translation.GettingUserPermissionsFromUser + " '" + username + "' (" + rowCount + ")");
                    }
                    rowCount++;
                    // Any letter other than F, R, N or V leaves the value at User, which the
                    // filter below then drops.
                    BoPermission boPermission = BoPermission.User;
                    switch (dataLayerReaderRow.GetValueAsString("Permission"))
                    {
                        case "F":
                            boPermission = BoPermission.Full;
                            break;
                        case "R":
                            boPermission = BoPermission.ReadOnly;
                            break;
                        case "N":
                            boPermission = BoPermission.None;
                            break;
                        case "V":
                            boPermission = BoPermission.Add;
                            break;
                    }
                    // Both User and Add are skipped, so a row stored as "V" is read but never
                    // exported or copied.
                    if (((boPermission != BoPermission.User) && (boPermission != BoPermission.Add)))
                    {
                        permissions.Add(new AuthorizationPermission(PermissionType.UserPermission, dataLayerReaderRow.GetValueAsString("PermId"), boPermission));
                    }
                }
            }
            finally
            {
                // The reader is closed in the finally block, so it is closed even when a row
                // conversion throws part way through.
                records.Close();
            }
            return permissions;
        }

        /// <summary>
        /// Writes an indented UTF-8 document with a Root element, one SystemPermission or
        /// UserPermission element per entry carrying an Id attribute, and an optional General
        /// element with the five limits. GetFromXml reads back this same layout.
        /// </summary>
        private static void SaveAsXml(IEnumerable<AuthorizationPermission> collection, UserGeneralPermissions userGeneralPermissions, string path)
        {
            XmlTextWriter xmlTextWriter = new XmlTextWriter(path, Encoding.UTF8)
            {
                Formatting = Formatting.Indented
            };
            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement("Root");
            foreach (AuthorizationPermission authorizationPermission in collection)
            {
                // The element name is the only place the permission type is recorded, and
                // GetFromXml relies on it to rebuild the Type.
                xmlTextWriter.WriteStartElement(authorizationPermission.Type == PermissionType.SystemPermission ? "SystemPermission" : "UserPermission");
                xmlTextWriter.WriteAttributeString("Id", authorizationPermission.Id);
                // The permission is stored as the enum's integer value in invariant culture, and
                // GetFromXml casts it back to BoPermission.
                xmlTextWriter.WriteValue(Convert.ToInt32(authorizationPermission.Permission).ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();
            }
            if (userGeneralPermissions != null)
            {
                xmlTextWriter.WriteStartElement("General");
                // CashLimit is written as "Y" or "N"; on reading, only "Y" maps back to tYES.
                xmlTextWriter.WriteElementString("CashLimit", userGeneralPermissions.CashLimit == BoYesNoEnum.tYES ? "Y" : "N");
                xmlTextWriter.WriteElementString("MaxCashAmtForIncmngPayts", userGeneralPermissions.MaxCashAmtForIncmngPayts.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteElementString("MaxDiscountGeneral", userGeneralPermissions.MaxDiscountGeneral.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteElementString("MaxDiscountPurchase", userGeneralPermissions.MaxDiscountPurchase.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteElementString("MaxDiscountSales", userGeneralPermissions.MaxDiscountSales.ToString(CultureInfo.InvariantCulture));
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndDocument();
            xmlTextWriter.Flush();
            xmlTextWriter.Close();
        }

        /// <summary>
        /// Parses a file in the layout written by SaveAsXml and returns the general limits as the
        /// Key (null when absent) and the permission list as the Value.
        /// </summary>
        private static KeyValuePair<UserGeneralPermissions, List<AuthorizationPermission>> GetFromXml(string path)
        {
            List<AuthorizationPermission> permissions = new List<AuthorizationPermission>();
            XmlDocument xmlDocument = new XmlDocument();
            // A null resolver keeps the loader from fetching external DTDs or entities referenced
            // by the file.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(path);
            // Elements are found by tag name anywhere in the document, not only directly under
            // Root.
            XmlNodeList systemPermissionNodes = xmlDocument.GetElementsByTagName("SystemPermission");
            for (int i = 0; i < systemPermissionNodes.Count; i++)
            {
                if (i % 25 == 0)
                {
                    Notification.StatusbarWarning("{0} ({1}/{2})", LRF.Translation.GettingSystemPermissionsFromXml, i, systemPermissionNodes.Count);
                }
                string id = systemPermissionNodes[i].Attributes["Id"].Value;
                int permission;
                // Entries whose text is not an integer are skipped without a message; integers are
                // cast straight to BoPermission without a range check.
                if (int.TryParse(systemPermissionNodes[i].InnerText, out permission))
                {
                    permissions.Add(new AuthorizationPermission(PermissionType.SystemPermission, id, (BoPermission)permission));
                }
            }
            // User permissions are appended after all system permissions, so the result has the
            // same order that CopyFromUserToXml produced.
            XmlNodeList userPermissionNodes = xmlDocument.GetElementsByTagName("UserPermission");
            for (int j = 0; j < userPermissionNodes.Count; j++)
            {
                if (j % 25 == 0)
                {
                    Notification.StatusbarWarning("{0} ({1}/{2})", LRF.Translation.GettingUserPermissionsFromXml, j, userPermissionNodes.Count);
                }
                string id = userPermissionNodes[j].Attributes["Id"].Value;
                // Only the parse and add are inside the try; an exception here is written to the
                // console and that entry is skipped.
                try
                {
                    int permission;
                    if (int.TryParse(userPermissionNodes[j].InnerText, out permission))
                    {
                        permissions.Add(new AuthorizationPermission(PermissionType.UserPermission, id, (BoPermission)permission));
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            }
            UserGeneralPermissions userGeneralPermissions = null;
            XmlNodeList generalNodes = xmlDocument.GetElementsByTagName("General");
            // General limits are read only when exactly one General element exists; zero or
            // several elements leave the result null.
            if (generalNodes.Count == 1)
            {
                // The defaults are tNO and 0.0, so any child element missing from the file keeps
                // its default value.
                userGeneralPermissions = new UserGeneralPermissions(BoYesNoEnum.tNO, 0.0, 0.0, 0.0, 0.0);
                foreach (XmlNode childNode in generalNodes[0])
                {
                    switch (childNode.Name)
                    {
                        case "CashLimit":
                            userGeneralPermissions.CashLimit = childNode.InnerText == "Y" ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                            break;
                        case "MaxDiscountSales":
                            userGeneralPermissions.MaxDiscountSales = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "MaxDiscountPurchase":
                            userGeneralPermissions.MaxDiscountPurchase = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "MaxDiscountGeneral":
                            userGeneralPermissions.MaxDiscountGeneral = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                        case "MaxCashAmtForIncmngPayts":
                            userGeneralPermissions.MaxCashAmtForIncmngPayts = Convert.ToDouble(childNode.InnerText, CultureInfo.InvariantCulture);
                            break;
                    }
                }
            }
            return new KeyValuePair<UserGeneralPermissions, List<AuthorizationPermission>>(userGeneralPermissions, permissions);
        }

        /// <summary>
        /// Applies each entry through SetSystemPermission, including user permission entries, and
        /// then writes the general limits to the user record when both the limits and the user
        /// exist.
        /// </summary>
        private static void SetPermissions(string username, List<AuthorizationPermission> collection, UserGeneralPermissions userGeneralPermissions)
        {
            B1BOB b1Bob = new B1BOB();
            // The status bar shows progress every 25 entries, and pending timer messages are
            // removed at the same point.
            for (int i = 0; i < collection.Count; i++)
            {
                if (i % 25 == 0)
                {
                    SBO.UI.Connection.SboApplication.RemoveWindowsMessage(BoWindowsMessageType.bo_WM_TIMER, false);
                    Notification.StatusbarWarning("{0} '{1}' ({2}/{3})", LRF.Translation.SettingPermissionsForUser, username, i, collection.Count);
                }
                // An entry that throws is passed over, so the remaining entries are still applied
                // and no failure reaches the caller.
                try
                {
                    AuthorizationPermission authorizationPermission = collection[i];
                    b1Bob.SetSystemPermission(username, authorizationPermission.Id, authorizationPermission.Permission);
                }
                catch
                {
                }
            }
            GC.Collect();
            // A null value, from a file without General or a copy without system permissions,
            // leaves the target's limits as they were.
            if (userGeneralPermissions != null)
            {
                Users users = B1BusinessObjects.Users.GetByKey(username);
                if (users != null)
                {
                    users.MaxDiscountSales = userGeneralPermissions.MaxDiscountSales;
                    users.MaxDiscountPurchase = userGeneralPermissions.MaxDiscountPurchase;
                    users.MaxDiscountGeneral = userGeneralPermissions.MaxDiscountGeneral;
                    users.MaxCashAmtForIncmngPayts = userGeneralPermissions.MaxCashAmtForIncmngPayts;
                    users.CashLimit = userGeneralPermissions.CashLimit;
                    // All five limits are changed together in a single Update call on the fetched
                    // user object.
                    users.Update();
                }
            }
        }
    }
}
