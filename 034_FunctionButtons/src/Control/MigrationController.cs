/*
 * Migrates configurations from the old [@BOY_BUTTONS] table, where each row holds ten button slots
 * as column groups, into current configuration objects. ConvertOldSettingsToUserSpecific fills
 * missing U_BOY_FTEX values from Code. ConvertHeaderToLines then reads the rows not yet marked,
 * turns each into a Configuration with ten ConfigurationButtons, adds it through
 * ImportExportController and stamps the row with ConvertedTag in U_BOY_DCR. Both methods do
 * nothing when the old table does not exist. The stamp, together with the check against existing
 * configuration codes, keeps later runs from converting the same row again.
 */
namespace FunctionButtons.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    using FunctionButtons.Model;

    using Shared.Model;

    using SBO.DataAccess;
    using SBO.DI;
    using Metadata = SBO.DI.Metadata;

    /// <summary>
    ///     Handles old style configurations and lines, and performs migration to
    ///     modern versions.
    /// </summary>
    public static class MigrationController
    {
        /// <summary>
        /// Marker written to U_BOY_DCR of a migrated row; GetOldStyleDataFromDatabase excludes rows
        /// that carry it.
        /// </summary>
        private const string ConvertedTag = "B1UP6000_CONVERTED_TO_NEW_STYLE";

        public static void ConvertOldSettingsToUserSpecific()
        {
            if (Metadata.UserDefinedTables.ExistTable("BOY_BUTTONS"))
            {
                // A row with an empty or NULL U_BOY_FTEX takes its Code as that value; rows that
                // already have one are left unchanged.
                DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1}=Code WHERE (U_{2}='' OR U_{3} IS NULL)", "BOY_BUTTONS", "BOY_FTEX", "BOY_FTEX", "BOY_FTEX"));
                GC.Collect();
            }
        }

        public static void ConvertHeaderToLines()
        {
            if (Metadata.UserDefinedTables.ExistTable("BOY_BUTTONS"))
            {
                // Old rows whose Code already exists as a new-style configuration are skipped even
                // when unmarked, so they are never added twice.
                List<string> newConfigurationCodes = ConfigurationController.GetConfigurations().Select(x => x.Code).ToList();
                var oldStyles = GetOldStyleDataFromDatabase().Where(x => !newConfigurationCodes.Contains(x.Code)).ToList();

                if (oldStyles.Any())
                {
                    foreach (var oldStyle in oldStyles)
                    {
                        // The row is marked only after AddUdoObject returns; if it throws, the
                        // loop stops, the row stays unmarked and the next run picks it up again.
                        ImportExportController.AddUdoObject(oldStyle, false, null);
                        DataLayer.ExecuteCommand(
                            string.Format(
                                "UPDATE [@{0}] SET U_{1} = '{2}' WHERE Code = '{3}'",
                                "BOY_BUTTONS",
                                "BOY_DCR",
                                ConvertedTag,
                                oldStyle.Code == null ? null : oldStyle.Code.Replace("'", "''")));
                    }

                    // Reloads the configuration cache and event filter once after all additions,
                    // and only when at least one row was converted.
                    ConfigurationController.Refresh();
                    SBO.QuariFen.Addon.SetupEventFilter();
                }
            }
        }

        /// <summary>
        /// Reads every unmarked old row into a Configuration with ten buttons, one for each slot
        /// column group.
        /// </summary>
        private static IEnumerable<Configuration> GetOldStyleDataFromDatabase()
        {
            var configurations = new List<Configuration>();
            var query = new StringBuilder();
            query.AppendFormat("SELECT ");
            query.AppendFormat("Code, ");
            query.AppendFormat("U_{0}, ", "BOY_FTEX");
            query.AppendFormat("U_{0}, ", "BOY_WDT");
            query.AppendFormat("U_{0}, ", "BOY_HGT");
            query.AppendFormat("U_{0}, ", "BOY_BWDT");
            query.AppendFormat("U_{0}, ", "BOY_ISAC");
            query.AppendFormat("U_{0}, ", "BOY_USR");
            query.AppendFormat("U_{0}, ", "BOY_USRS");

            // Adds ten column groups; for i = 3 they are U_BOY_K3, U_BOY_K3O, U_BOY_K3T,
            // U_BOY_K3S, U_BOY_K3F, U_BOY_K3G, U_BOY_K3C, U_BOY_K3I, U_BOY_K3M and U_BOY_K3U, each
            // followed by a comma.
            for (var i = 1; i <= 10; i++)
            {
                query.AppendFormat("U_{0}{1}, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}O, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}T, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}S, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}F, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}G, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}C, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}I, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}M, ", "BOY_K", i);
                query.AppendFormat("U_{0}{1}U, ", "BOY_K", i);
            }

            // The last column has no trailing comma, which closes the column list before FROM.
            query.AppendFormat("U_{0} ", "BOY_DCR");
            query.AppendFormat("FROM [@{0}]", "BOY_BUTTONS");
            // In SQL a NULL is never different from anything, so rows whose U_BOY_DCR is NULL are
            // matched explicitly by this filter.
            query.AppendFormat(" WHERE (U_{0} IS NULL OR U_{0} <> '{1}')", "BOY_DCR", ConvertedTag);

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(query.ToString());

            try
            {
                foreach (var record in records.Rows)
                {
                    var code = record.GetValueAsString("Code");
                    var description = record.GetValueAsString("U_BOY_FTEX");
                    var width = record.GetValueAsInteger("U_BOY_WDT");
                    var height = record.GetValueAsInteger("U_BOY_HGT");
                    var borderWidth = record.GetValueAsInteger("U_BOY_BWDT");
                    var useAllCompanies = record.GetValueAsString("U_BOY_ISAC") == "Y";
                    var user = record.GetValueAsString("U_BOY_USR");
                    var converted = record.GetValueAsString("U_BOY_DCR");
                    // The stored integer is cast directly to the UserSetting enum.
                    var userSettings = (UserSetting)record.GetValueAsInteger("U_BOY_USRS");
                    var buttons = new List<ConfigurationButton>(10);

                    // Every row yields ten buttons with UIDs BOY_99_1 to BOY_99_10, whether or not
                    // a slot is used.
                    for (var buttonIndex = 1; buttonIndex <= 10; buttonIndex++)
                    {
                        // Defaults kept when the slot caption is empty: position kept, both
                        // placements on, function code 000 and all targets empty.
                        var keepPosition = true;
                        var placement7 = true;
                        var placement8 = true;
                        var function = "000";
                        var sapFunction = string.Empty;
                        var systemOrSubMenu = string.Empty;
                        var systemMenu = string.Empty;
                        var udoFunction = string.Empty;
                        var dataLauncherFunction = string.Empty;
                        var buttonUid = "BOY_99_" + buttonIndex;
                        var caption = record.GetValueAsString("U_BOY_K" + buttonIndex);

                        if (!string.IsNullOrEmpty(caption))
                        {
                            keepPosition = record.GetValueAsString("U_BOY_K" + buttonIndex + "O") == "Y";
                            placement7 = record.GetValueAsString("U_BOY_K" + buttonIndex + "T") == "Y";
                            placement8 = record.GetValueAsString("U_BOY_K" + buttonIndex + "S") == "Y";
                            function = record.GetValueAsString("U_BOY_K" + buttonIndex + "F");

                            // Only the columns that belong to the slot's function code are read:
                            // code 000 uses G, C and I; codes 035, 025 and 038 use M; code 036
                            // uses U. Any other code leaves all targets empty.
                            if (function == "000")
                            {
                                sapFunction = record.GetValueAsString("U_BOY_K" + buttonIndex + "G");
                                systemOrSubMenu = record.GetValueAsString("U_BOY_K" + buttonIndex + "C");
                                systemMenu = record.GetValueAsString("U_BOY_K" + buttonIndex + "I");
                            }

                            if (function == "035" || function == "025" || function == "038")
                            {
                                udoFunction = record.GetValueAsString("U_BOY_K" + buttonIndex + "M");
                            }

                            if (function == "036")
                            {
                                dataLauncherFunction = record.GetValueAsString("U_BOY_K" + buttonIndex + "U");
                            }
                        }

                        // The last two constructor values have no old-style column and are passed
                        // as empty strings.
                        buttons.Add(new ConfigurationButton(buttonUid, caption, keepPosition, placement7, placement8, function, sapFunction, systemOrSubMenu, systemMenu, udoFunction, dataLauncherFunction, string.Empty, string.Empty));
                    }

                    // The U_BOY_DCR value is passed on as read; for rows returned here it is any
                    // value other than ConvertedTag.
                    configurations.Add(new Configuration(code, description, width, height, borderWidth, user, userSettings, buttons, useAllCompanies, converted, string.Empty));
                }
            }
            finally
            {
                records.Close();
            }

            return configurations;
        }
    }
}
