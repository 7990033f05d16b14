/*
 * Tracks the add-on version each company database was last set up for, stored as one row per
 * product identifier in the BOY_SBO_AVERSIONS user table. GetAddonVersionFromDatabase reads that
 * row into an AddonVersion. ShouldDoUpgradeLogic compares the stored version with the running one
 * to decide whether a given upgrade step is due. UpdateAddonVersion writes the new version back.
 * The Code returned by the read decides whether the write updates that row or inserts a new one,
 * so the read should come first.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using SAPbobsCOM;
using SBO.QuariFen.Model;
using SBO.DI;
using SBO.Logging;

namespace SBO.QuariFen.Control
{
    public class AddonVersionController
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShouldDoUpgradeLogic(Version previousVersion, Version runningVersion, Version versionToDoUpgradeFor)
        {
            return (previousVersion < versionToDoUpgradeFor && runningVersion >= versionToDoUpgradeFor);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AddonVersion GetAddonVersionFromDatabase(string productIdentifier)
        {
            const string cTable = "BOY_SBO_AVERSIONS";
            const string cAddonIdentifierField = "BOY_IDENTI";
            const string cMajorField = "BOY_MAJOR";
            const string cMinorField = "BOY_MINOR";
            const string cBuildField = "BOY_BUILD";
            const string cRevisionField = "BOY_REVISION";

            var commandText = new StringBuilder();
            commandText.AppendFormat("SELECT ");
            commandText.AppendFormat("T0.Code, ");
            commandText.AppendFormat("T0.U_{0}, ", cMajorField);
            commandText.AppendFormat("T0.U_{0}, ", cMinorField);
            commandText.AppendFormat("T0.U_{0}, ", cBuildField);
            commandText.AppendFormat("T0.U_{0} ", cRevisionField);
            commandText.AppendFormat("FROM [@{0}] T0 ", cTable);
            commandText.AppendFormat("WHERE T0.U_{0} = @ProductIdentifier", cAddonIdentifierField);
            var query = new B1RecordsetCommand(commandText, default(QueryParsingOptions));
            // The identifier is bound as a parameter rather than formatted into the SQL text.
            query.AddParameter("@ProductIdentifier", productIdentifier);
            var records = query.Execute();
            AddonVersion result;
            if (records.RecordCount != 0)
            {
                var code = records.GetValueAsString("Code");
                var major = records.GetValueAsInteger("U_" + cMajorField);
                var minor = records.GetValueAsInteger("U_" + cMinorField);
                var build = records.GetValueAsInteger("U_" + cBuildField);
                var revision = records.GetValueAsInteger("U_" + cRevisionField);
                // The Version constructor throws ArgumentOutOfRangeException if any stored part is
                // negative.
                result = new AddonVersion(code, productIdentifier, new Version(major, minor, build, revision));
            }
            else
            {
                // A null Code is what later tells UpdateAddonVersion to insert rather than update.
                result = new AddonVersion(null, productIdentifier, new Version(0, 0, 0, 0));
            }

            return result;
        }

        /// <summary>
        /// A null argument is ignored. A non-empty Code updates the four version fields of the
        /// existing row and leaves its product identifier as stored. An empty or null Code inserts
        /// a new row with an automatically assigned code. If GetByKey finds no row for a non-empty
        /// Code, nothing is written and no exception is thrown.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void UpdateAddonVersion(AddonVersion addonVersion)
        {
            if (addonVersion != null)
            {
                const string tableName = "BOY_SBO_AVERSIONS";
                const string cMajorField = "U_BOY_MAJOR";
                const string cMinorField = "U_BOY_MINOR";
                const string cBuildField = "U_BOY_BUILD";
                const string cRevisionField = "U_BOY_REVISION";
                const string cProductIdentifierField = "U_BOY_IDENTI";

                var userTable = new B1UserTable(tableName);
                if (!string.IsNullOrEmpty(addonVersion.Code))
                {
                    if (userTable.GetByKey(addonVersion.Code))
                    {
                        userTable[cMajorField].ValueAsInteger = addonVersion.Version.Major;
                        userTable[cMinorField].ValueAsInteger = addonVersion.Version.Minor;
                        userTable[cBuildField].ValueAsInteger = addonVersion.Version.Build;
                        userTable[cRevisionField].ValueAsInteger = addonVersion.Version.Revision;
                        if (!userTable.Update())
                        {
                            // A failed write raises an exception carrying the product identifier
                            // and the last DI error number and description.
                            throw new Exception(string.Format("Could not update the addon version for: {0} : {1}", addonVersion.ProductIdentifier, GetLastError.ErrorNumberAndDescription));
                        }
                    }
                }
                else
                {
                    userTable[cMajorField].ValueAsInteger = addonVersion.Version.Major;
                    userTable[cMinorField].ValueAsInteger = addonVersion.Version.Minor;
                    userTable[cBuildField].ValueAsInteger = addonVersion.Version.Build;
                    userTable[cRevisionField].ValueAsInteger = addonVersion.Version.Revision;
                    userTable[cProductIdentifierField].ValueAsString = addonVersion.ProductIdentifier;
                    if (!userTable.AddWithAutoCode(true))
                    {
                        throw new Exception(string.Format("Could not add the addon version for: {0} : {1}", addonVersion.ProductIdentifier, GetLastError.ErrorNumberAndDescription));
                    }
                }
            }
        }
    }
}
