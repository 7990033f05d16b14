/*
 * Looks up universal function configurations through ConfigurationController by code and resolves
 * values that start with "SQL:". The empty code is answered directly, false or null, without a
 * lookup. GetSqlValuesToSet runs the text after the prefix as a query once dynamic keywords are
 * filled from the form row, and returns the query result. Any other value comes back unchanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.DI;
using System.Windows.Forms;
using SBO.DataAccess;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.CrystalReport.Control;
using Shared.Control;
using JetBrains.Annotations;

namespace UniversalFunctions.Control
{
    /// <summary>
    /// Tells JetBrains code analysis that this class and its members are used even where no
    /// reference to them is visible.
    /// </summary>
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public static class UniversalFunctionController
    {
        public static bool ExistUniversalFunction(string universalFunction)
        {
            // Only the empty string is answered here; a null code goes on to the lookup.
            if (universalFunction == string.Empty)
            {
                return false;
            }

            var configuration = ConfigurationController.GetConfiguration(universalFunction);

            return configuration != null;
        }

        public static Configuration GetConfiguration(string universalFunction)
        {
            // Same empty-string rule as ExistUniversalFunction.
            if (universalFunction == string.Empty)
            {
                return null;
            }

            return ConfigurationController.GetConfiguration(universalFunction);
        }

        public static string GetUniversalFunctionType(string universalFunctionToActivate)
        {
            // Has no empty-string check, so every code, the empty one included, goes to the
            // lookup.
            var configuration = ConfigurationController.GetConfiguration(universalFunctionToActivate);

            // Returns the type number as stored text, or null when no configuration has this code.
            return configuration == null ? null : configuration.Function;
        }

        /// <summary>
        /// Gets the sql values to set.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="row">The row.</param>
        /// <param name="valueToSet">The value to set.</param>
        /// <param name="activationArguments">The activation arguments.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SQL"), SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "UniversalFunctions.LRF.Messages.String#ErrorDuringEventExecutionException")]
        public static string GetSqlValuesToSet(B1Form eventForm, int row, string valueToSet, IFunctionActivationArguments activationArguments)
        {
            // Should be sql value?
            if (valueToSet.ToUpperInvariant().StartsWith("SQL:"))
            {
                // Run sql, but first check which value is the master or detail one
                valueToSet = DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsString(SBO.Businesslogic.DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, valueToSet.Substring(4), activationArguments.CommonEvent.FormDataObjectKey), SBO.QueryParsingOptions.KeepRowOutputLimit);
            }

            // Holds the query result when the value began with "SQL:" in any letter case:
            // "sql:SELECT ..." runs "SELECT ..." once dynamic keywords are filled with data from
            // the given row and form. Any other text comes back unchanged, and valueToSet must not
            // be null.
            return valueToSet;
        }
    }
}
