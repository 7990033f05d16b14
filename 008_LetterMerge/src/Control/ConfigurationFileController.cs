/*
 * Caches the rows of the @BOY_20_BFCFG user table as ConfigurationFile objects and writes edits
 * back to that table. GetConfigurations loads the table on its first call and returns the same
 * sequence afterwards, while RefreshCache reloads it unconditionally. UpdateConfiguration first
 * deletes the given codes, then updates or inserts each supplied file, and reloads the cache after
 * each stage, so readers see what the table holds. A failed delete, update or insert throws.
 */
using System.Collections.Generic;
using System.Text;
using LetterMerge.Model;
using SBO.DataAccess;
using SBO.DI;

namespace LetterMerge.Control
{
    /// <summary>
    /// Kontroller til konfigurationsfilerne.
    /// </summary>
    public static class ConfigurationFileController
    {
        /// <summary>
        /// Null until the first load; IsCached reports this, and RefreshCache replaces the whole
        /// sequence.
        /// </summary>
        private static IEnumerable<ConfigurationFile> _configurationFile;

        /// <summary>
        /// Henter konfigurationsfiler fra databasen.
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<ConfigurationFile> GetFromDatabase()
        {
            // Reads every row into a new list. U_BOY_DEFA becomes Default, which is true only when
            // the stored value is exactly "Y"; "N", empty or any other value reads as false.
            var sb = new StringBuilder();
            sb.AppendFormat("SELECT ");
            sb.AppendFormat("Code, ");
            sb.AppendFormat("[{0}], ", "U_BOY_DEFA");
            sb.AppendFormat("[{0}], ", "U_BOY_DESC");
            sb.AppendFormat("[{0}] ", "U_BOY_PATH");
            sb.AppendFormat("FROM [{0}]", "@BOY_20_BFCFG");

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sb.ToString());

            var toReturn = new List<ConfigurationFile>();

            try
            {
                foreach (IDataLayerReaderRow r in records.Rows)
                {
                    toReturn.Add(new ConfigurationFile(r.GetValueAsString("Code"),
                                                       r.GetValueAsString(
                                                           "U_BOY_DEFA") ==
                                                       "Y",
                                                       r.GetValueAsString(
                                                           "U_BOY_DESC"),
                                                       r.GetValueAsString(
                                                           "U_BOY_PATH")));
                }
            }
            finally
            {
                // Closed in finally, so the reader is released even if building a
                // ConfigurationFile throws.
                records.Close();
            }

            return toReturn;
        }

        /// <summary>
        /// Angiver om cachen er sat.
        /// </summary>
        public static bool IsCached
        {
            get { return _configurationFile != null; }
        }

        /// <summary>
        /// Returnerer konfigurationsfilerne.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<ConfigurationFile> GetConfigurations()
        {
            if (_configurationFile == null)
            {
                _configurationFile = GetFromDatabase();
            }
            return _configurationFile;
        }

        /// <summary>
        /// Opdaterer cachen.
        /// </summary>
        public static void RefreshCache()
        {
            _configurationFile = GetFromDatabase();
        }

        /// <summary>
        /// Updates the configuration file table by deleting and udpating
        /// </summary>
        /// <param name="configurationFileCollection"></param>
        /// <param name="configurationFileCodesToRemove"></param>
        public static void UpdateConfiguration(IEnumerable<ConfigurationFile> configurationFileCollection, IEnumerable<string> configurationFileCodesToRemove)
        {
            // Both stages share one table object. RefreshCache runs at the end of each helper and
            // again below, so one call reads the table three times.
            var ut = new B1UserTable("@BOY_20_BFCFG");
            RemoveConfigurationFilesForDeletion(ut, configurationFileCodesToRemove);
            UpdateConfigurationFiles(ut, configurationFileCollection);
            System.GC.Collect();
            RefreshCache();
        }

        private static void UpdateConfigurationFiles(B1UserTable ut, IEnumerable<ConfigurationFile> configurationFileCollection)
        {
            foreach (var configurationFile in configurationFileCollection)
            {
                if (configurationFile.Code != string.Empty)
                {
                    //udpater
                    if (!ut.GetByKey(configurationFile.Code))
                        continue;
                    ut["U_BOY_DESC"].ValueAsString =
                           configurationFile.Description;
                    ut["U_BOY_PATH"].ValueAsString =
                        configurationFile.Path;
                    // Stored as "Y" or "N" to match what GetFromDatabase reads back.
                    ut["U_BOY_DEFA"].ValueAsString = configurationFile.Default
                                                                                                 ? "Y"
                                                                                                 : "N";
                    // Update and AddWithAutoCode results are checked. As with removals, a
                    // failed save here throws.
                    if (!ut.Update())
                    {
                        throw new System.Exception(GetLastError.ErrorDescription);
                    }
                }
                else if (configurationFile.Path != string.Empty)
                {
                    //indsætter
                    ut["U_BOY_DESC"].ValueAsString =
                        configurationFile.Description;
                    ut["U_BOY_PATH"].ValueAsString =
                        configurationFile.Path;
                    ut["U_BOY_DEFA"].ValueAsString = configurationFile.Default
                                                                                                 ? "Y"
                                                                                                 : "N";

                    string newcode;
                    if (!ut.AddWithAutoCode(true, out newcode))
                    {
                        throw new System.Exception(GetLastError.ErrorDescription);
                    }
                    configurationFile.Code = newcode;
                }
            }

            RefreshCache();
        }

        /// <summary>
        /// Codes not found in the table are skipped. A found row that fails to delete throws with
        /// the translated message and the last error description, so later codes stay in the table
        /// and the update stage in UpdateConfiguration does not run.
        /// </summary>
        private static void RemoveConfigurationFilesForDeletion(B1UserTable ut, IEnumerable<string> configurationFileCodesToRemove)
        {
            foreach (var code in configurationFileCodesToRemove)
            {
                if (ut.GetByKey(code))
                {
                    if (!ut.Remove())
                    {
                        throw new System.Exception(LRF.Translation.CouldNotDeleteFile + ": " + GetLastError.ErrorDescription);                        
                    }
                }
            }
            RefreshCache();
        }
    }
}
