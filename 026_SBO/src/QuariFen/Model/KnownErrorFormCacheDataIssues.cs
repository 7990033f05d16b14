/*
 * Describes a known error in cached form data and offers an automatic repair. Two message
 * fragments are listed to look for, and the user gets a yes/no prompt. SolutionAction then deletes
 * every file in the user's cached-data folder when a UI connection exists, and it logs the outcome
 * either way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SBO.Logging;

namespace SBO.QuariFen.Model
{
    internal class KnownErrorFormCacheDataIssues : KnownError
    {
        #region Constructors

        public KnownErrorFormCacheDataIssues()
        {
            ErrorToLookFor = new List<string>(new[] { "Could not find Item with UID", "Error working with userdatasource" });
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem with it's cached data." + Environment.NewLine +
                            " Would you like the add-on to automatically try to fix this issue?";
            TextToDisplayAfterAction = "Error fix was successfull. In order to continue, close the troubled window and retry you last action. Should the error continue, then press no to previous prompt, take screenshot and contact your SAP partner";
            ErrorSourcesToReactTo = new List<ErrorSource>(new[] { ErrorSource.All });
            // Prompt rather than MessageBox, which matches the yes/no question asked in
            // TextToDisplay.
            Type = KnownErrorType.Prompt;
        }

        #endregion

        #region Public overrides

        /// <summary>
        /// Returns false only when listing or deleting the files throws. With no UI connection,
        /// nothing is deleted and an error is logged, but the method still returns true.
        /// </summary>
        public override bool SolutionAction()
        {
            try
            {
                if (Addon.AddonData.ConnectedToUi)
                {
                    // Only files directly inside the folder are deleted; subfolders and their
                    // contents are left in place.
                    foreach (string s in Directory.GetFiles(Addon.AddonData.GetUserCachedDataFolder()))
                        File.Delete(s);
                    Log.WriteDefaultLogEntry("XML reset executed by user", LogEntryType.Information);
                }
                else
                    Log.WriteDefaultLogEntry("Could not autofix known issue (No UI-API Connection)", LogEntryType.Error);
            }
            catch (Exception exception)
            {
                Log.WriteDefaultLogEntry(string.Format("Could not autofix known issue: CouldNotFindItem: {0}", exception), LogEntryType.Error);
                return false;
            }
            return true;
        }

        #endregion
    }
}
