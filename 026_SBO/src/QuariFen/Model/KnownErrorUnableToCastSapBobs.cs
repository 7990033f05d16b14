/*
 * Defines a startup-only prompt for the COM cast failure from SAPbobsCOM.CompanyClass to the
 * ICompany interface. Its fix moves the SM_OBS_DLL folder under the temp path aside under a date,
 * minute and second suffix. It logs and returns false if that throws and returns true otherwise,
 * including when the folder is absent. No SolutionUrl is set, unlike the two other entries that
 * use the same fix.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.QuariFen.Model;
#region

#endregion

namespace SBO.QuariFen.Model
{
    public class KnownErrorUnableToCastSapBobs : KnownError
    {
        public KnownErrorUnableToCastSapBobs()
        {
            ErrorToLookFor = new List<string> { "Unable to cast COM object to type 'SAPbobsCOM.CompanyClass' to interface type 'SAPbobsCOM.ICompany'" };
            // The text keeps the #EXCEPTION_MESSAGE# token as written and asks a yes-or-no
            // question, matching the Prompt type set below.
            TextToDisplay = "Startup detected that it was unable to run '" + Addon.AddonData.AddonHumanName + "' due to a problem with the installed DI-API (#EXCEPTION_MESSAGE#)." +
                            System.Environment.NewLine + System.Environment.NewLine +
                            "Would you like the add-on to automatically try to fix this issue?";
            TextToDisplayAfterAction = "Error fix was tried. In order to continue, please restart the add-on. Should the error continue, then please check DI-API Installation (Install/Reinstall it) or contact your SAP partner";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.Prompt;
        }

        public override bool SolutionAction()
        {
            try
            {
                string tempdirpath = Path.GetTempPath() + "\\SM_OBS_DLL";
                // No folder means nothing to move, and the result is still true.
                if (Directory.Exists(tempdirpath))
                {
                    // Renaming keeps the old contents under a new name; an existing name with the
                    // same suffix makes Move throw.
                    Directory.Move(tempdirpath, tempdirpath + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
                }
            }

            catch (Exception e)
            {
                // The log labels this failure 'Resource Error' and includes the full exception
                // before false is returned.
                Log.WriteDefaultLogEntry(string.Format(CultureInfo.InvariantCulture, "Could not autofix known issue: Resource Error: {0}", e), LogEntryType.Error);
                return false;
                    
            }

            return true;
        }
    }
}
