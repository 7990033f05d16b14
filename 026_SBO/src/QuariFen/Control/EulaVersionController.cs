/*
 * Records which EULA version has been accepted for a product, along with an integer user value, as
 * one row per product identifier in the BOY_SBO_EULA user table. GetEulaVersionFromDatabase reads
 * the row, or a zero version when none exists. ShouldShowEula compares it with the version the
 * add-on wants accepted. UpdateEulaVersion writes the accepted version back, updating the row
 * found by Code or inserting a new one. Reading before writing matters because the Code from the
 * read selects update over insert.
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
    public class EulaVersionController
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShouldShowEula(Version versionToShow)
        {
            var realEulaVersion = GetEulaVersionFromDatabase(Addon.AddonData.ProductIdentifier);
            return (realEulaVersion.Version < versionToShow);
        }

        /// <summary>
        /// Runs a parameterized SELECT over the EULA table for the product and returns Code, user
        /// and version. With no matching row it returns a null Code, user 0 and version 0.0.0.0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static EulaVersion GetEulaVersionFromDatabase(string productIdentifier)
        {
            const string cTable = "BOY_SBO_EULA";
            const string cAddonIdentifierField = "BOY_IDENTI";
            const string cMajorField = "BOY_MAJOR";
            const string cMinorField = "BOY_MINOR";
            const string cBuildField = "BOY_BUILD";
            const string cRevisionField = "BOY_REVISION";
            const string cEulaUserField = "BOY_USER";

            var commandText = new StringBuilder();

            commandText.AppendFormat("SELECT ");
            commandText.AppendFormat("T0.Code, ");
            commandText.AppendFormat("T0.U_{0}, ", cEulaUserField);
            commandText.AppendFormat("T0.U_{0}, ", cMajorField);
            commandText.AppendFormat("T0.U_{0}, ", cMinorField);
            commandText.AppendFormat("T0.U_{0}, ", cBuildField);
            commandText.AppendFormat("T0.U_{0} ", cRevisionField);
            commandText.AppendFormat("FROM [@{0}] T0 ", cTable);
            commandText.AppendFormat("WHERE T0.U_{0} = @ProductIdentifier", cAddonIdentifierField);
            var query = new B1RecordsetCommand(commandText, default(QueryParsingOptions));
            query.AddParameter("@ProductIdentifier", productIdentifier);
            var records = query.Execute();
            EulaVersion result;
            if (records.RecordCount != 0)
            {
                var code = records.GetValueAsString("Code");
                // The user column is read as an integer, not as a name.
                var user = records.GetValueAsInteger("U_" + cEulaUserField);
                var major = records.GetValueAsInteger("U_" + cMajorField);
                var minor = records.GetValueAsInteger("U_" + cMinorField);
                var build = records.GetValueAsInteger("U_" + cBuildField);
                var revision = records.GetValueAsInteger("U_" + cRevisionField);
                // The Version constructor throws ArgumentOutOfRangeException if any stored part is
                // negative.
                result = new EulaVersion(code, productIdentifier, user, new Version(major, minor, build, revision));
            }
            else
            {
                result = new EulaVersion(null, productIdentifier, 0, new Version(0, 0, 0, 0));
            }

            return result;
        }

        /// <summary>
        /// A null argument does nothing. With a Code, the existing row's version and user are
        /// overwritten while its product identifier stays as stored. If GetByKey finds no row for
        /// that Code, nothing is written and no exception is thrown. Without a Code, a new row with
        /// an automatically assigned code is inserted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void UpdateEulaVersion(EulaVersion eulaVersion)
        {
            if (eulaVersion != null)
            {
                const string tableName = "BOY_SBO_EULA";
                const string cProductIdentifierField = "U_BOY_IDENTI";
                const string cUserField = "U_BOY_USER";
                const string cMajorField = "U_BOY_MAJOR";
                const string cMinorField = "U_BOY_MINOR";
                const string cBuildField = "U_BOY_BUILD";
                const string cRevisionField = "U_BOY_REVISION";

                var userTable = new B1UserTable(tableName);
                if (!string.IsNullOrEmpty(eulaVersion.Code))
                {
                    if (userTable.GetByKey(eulaVersion.Code))
                    {
                        userTable[cMajorField].ValueAsInteger = eulaVersion.Version.Major;
                        userTable[cMinorField].ValueAsInteger = eulaVersion.Version.Minor;
                        userTable[cBuildField].ValueAsInteger = eulaVersion.Version.Build;
                        userTable[cRevisionField].ValueAsInteger = eulaVersion.Version.Revision;
                        userTable[cUserField].ValueAsInteger = eulaVersion.User;
                        if (!userTable.Update())
                        {
                            throw new Exception(string.Format("Could not update the EULA version for: {0} : {1}", eulaVersion.ProductIdentifier, GetLastError.ErrorNumberAndDescription));
                        }
                    }
                }
                else
                {
                    userTable[cMajorField].ValueAsInteger = eulaVersion.Version.Major;
                    userTable[cMinorField].ValueAsInteger = eulaVersion.Version.Minor;
                    userTable[cBuildField].ValueAsInteger = eulaVersion.Version.Build;
                    userTable[cRevisionField].ValueAsInteger = eulaVersion.Version.Revision;
                    userTable[cProductIdentifierField].ValueAsString = eulaVersion.ProductIdentifier;
                    userTable[cUserField].ValueAsInteger = eulaVersion.User;
                    if (!userTable.AddWithAutoCode(true))
                    {
                        // Insert and update failures both throw with the product identifier and
                        // the last DI error.
                        throw new Exception(string.Format("Could not add the EULA version for: {0} : {1}", eulaVersion.ProductIdentifier, GetLastError.ErrorNumberAndDescription));
                    }
                }
            }
        }
    }
}
