/*
 * Reads and writes the folder setup kept in the row with code "Setup" of the folder configuration
 * user table, caching it in a static field. GetConfiguration loads it on first use and creates the
 * row when it is missing. UpdateConfiguration first checks the root folders against the file
 * system, then adds or updates the row and clears the cache so the next read reloads it.
 */
using System;
using System.IO;
using B1DocumentManager.LRF;
using B1DocumentManager.Model;
using SBO.DataAccess;
using SBO.DI;

namespace B1DocumentManager.Control.Caches
{
    /// <summary>
    /// The folder setup (root folders and active flags) held in the single "Setup" row of the
    /// folder configuration table; read once and kept until it is updated.
    /// </summary>
    public static class FolderConfigurationController
    {
        private const string SetupCode = "Setup";

        /// <summary>
        /// Null until the first read, and null again after each accepted update.
        /// </summary>
        private static FolderConfig _cachedConfiguration;

        public static bool IsCached
        {
            get { return _cachedConfiguration != null; }
        }

        /// <summary>
        /// Creates the "Setup" row when it is missing, so the configuration form always has a
        /// record to show.
        /// </summary>
        public static FolderConfig GetConfiguration()
        {
            if (_cachedConfiguration == null)
                _cachedConfiguration = GetFromDatabase(true);

            return _cachedConfiguration;
        }

        /// <summary>
        /// Each active root type needs a root folder that exists.
        /// </summary>
        public static ConfigurationValidationResult IsConfigurationValid(FolderConfig config)
        {
            var result = new ConfigurationValidationResult();

            // A root type that is not active is not checked, so its folder may be empty or
            // missing.
            if (config.BpActive && !FolderExists(config.BpRootFolder))
            {
                result.AddErrorMessage(string.Format("{0}: {1} {2}", Translation.BusinessPartnerRootFolder, Translation.InvalidFolderName, config.BpRootFolder));
            }

            if (config.ItemsActive && !FolderExists(config.ItemsRootFolder))
            {
                result.AddErrorMessage(string.Format("{0}: {1} {2}", Translation.ItemsRootFolder, Translation.InvalidFolderName, config.ItemsRootFolder));
            }

            return result;
        }

        /// <summary>
        /// Saves the configuration when it is valid; the cache is reloaded on the next read.
        /// </summary>
        public static ConfigurationValidationResult UpdateConfiguration(FolderConfig config)
        {
            // Validation runs against the passed settings, not the cached ones.
            var result = IsConfigurationValid(config);

            // An invalid configuration is returned with its messages and nothing is written; the
            // cache stays as it was.
            if (result.Success)
            {
                var table = new B1UserTable(Tables.FolderConfiguration.Uid);
                bool exists = table.GetByKey(SetupCode);
                // When no row exists yet, the key and name are set and Add is used instead of
                // Update.
                if (!exists)
                {
                    table.Code = SetupCode;
                    table.Name = SetupCode;
                }

                table["U_" + Tables.FolderConfiguration.Fields.BpRootFolder].ValueAsString = config.BpRootFolder;
                table["U_" + Tables.FolderConfiguration.Fields.ItemRootFolder].ValueAsString = config.ItemsRootFolder;
                table["U_" + Tables.FolderConfiguration.Fields.BpActive].ValueAsBool = config.BpActive;
                table["U_" + Tables.FolderConfiguration.Fields.ItemActive].ValueAsBool = config.ItemsActive;

                // A failed save adds the client's last error to the result; the cache is cleared
                // in either case.
                if (!(exists ? table.Update() : table.Add()))
                {
                    result.AddErrorMessage(GetLastError.ErrorNumberAndDescription);
                }

                GC.Collect();
                _cachedConfiguration = null;
            }

            return result;
        }

        private static bool FolderExists(string folder)
        {
            // A null or empty name fails without touching the disk.
            return !string.IsNullOrEmpty(folder) && Directory.Exists(folder);
        }

        private static FolderConfig GetFromDatabase(bool createIfNotFound)
        {
            IDataLayerCommand cmd = new DataLayerCommand(string.Format("SELECT U_{0}, U_{1}, U_{2}, U_{3} FROM [@{4}] WHERE Code = @Code",
                Tables.FolderConfiguration.Fields.BpRootFolder, Tables.FolderConfiguration.Fields.ItemRootFolder,
                Tables.FolderConfiguration.Fields.BpActive, Tables.FolderConfiguration.Fields.ItemActive,
                Tables.FolderConfiguration.Uid));
            cmd.AddParameter("@Code", SetupCode);

            using (IDataLayerRecord record = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(cmd))
            {
                // A missing row is added and read once more with createIfNotFound false, so the
                // recursion goes at most one level deep; if the row is still absent, the second
                // call throws.
                if (!record.HasRow)
                {
                    if (!createIfNotFound)
                        throw new Exception("The folder configuration (Code 'Setup') could not be created");

                    var table = new B1UserTable(Tables.FolderConfiguration.Uid);
                    table.Code = SetupCode;
                    table.Name = SetupCode;
                    // Whether the add worked is decided by the repeat read that follows.
                    table.Add();
                    GC.Collect();
                    return GetFromDatabase(false);
                }

                // Fields are read under the same U_ prefixed names that UpdateConfiguration
                // writes.
                return new FolderConfig(
                    record.GetValueAsString("U_" + Tables.FolderConfiguration.Fields.BpRootFolder),
                    record.GetValueAsString("U_" + Tables.FolderConfiguration.Fields.ItemRootFolder),
                    record.GetValueAsBoolean("U_" + Tables.FolderConfiguration.Fields.BpActive),
                    record.GetValueAsBoolean("U_" + Tables.FolderConfiguration.Fields.ItemActive));
            }
        }
    }
}
