/*
 * Defines a prompt-type known error matched on the .NET protected-memory message for all error
 * sources. Its solution moves the SM_OBS_DLL folder under the temp path aside under a timestamped
 * name and returns false only when that throws; the after-action text then asks for a restart.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
using SBO.Logging;
#region

#endregion

namespace SBO.QuariFen.Model
{
	internal class KnownErrorProtectedMemory : KnownError
    {
        public KnownErrorProtectedMemory()
        {
            ErrorToLookFor = new List<string> { "Attempted to read or write protected memory. This is often an indication that other memory is corrupt." };
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from working correctly " +
                            "(Attempted to read or write protected memory). Would you like the add-on to automatically try to fix this issue?";
	        // Help page kept on the entry; SolutionAction itself does not open it.
	        SolutionUrl = "http://www.addon-vendor.example/Link/AttemptedToReadOrWriteProtectedMemory";
            TextToDisplayAfterAction = "Error fix was tried. In order to continue, please restart the add-on. Should the error continue, then please contact your SAP partner";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.All };
            Type = KnownErrorType.Prompt;
        }

	    public override bool SolutionAction()
	    {
	        try
	        {
	            string tempdirpath = Path.GetTempPath() + "\\SM_OBS_DLL";
	            // A missing folder is not an error: nothing is moved and the method returns true.
	            if (Directory.Exists(tempdirpath))
	            {
	                // The suffix holds the date, then minutes and seconds (mm_ss) with no hour; if
	                // a folder of that name already exists, Move throws and the catch returns
	                // false.
	                Directory.Move(tempdirpath, tempdirpath + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
	            }
	        }
	        catch (Exception e)
	        {
	            // Any failure of the check or the move is logged with the full exception and
	            // reported as false.
	            Log.WriteDefaultLogEntry(string.Format(CultureInfo.InvariantCulture, "Could not autofix known issue: Attempted to read or write protected memory: {0}", e), LogEntryType.Error);
	            return false;
	        }
            return true;
		}

    }
}
