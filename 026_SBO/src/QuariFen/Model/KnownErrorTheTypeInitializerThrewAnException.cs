/*
 * Defines a startup-only prompt for a failing static initializer of SBO.DI.Connection, matched on
 * wording in two languages. Its solution moves the SM_OBS_DLL folder under the temp path aside
 * under a timestamped name and returns false only if that throws. The text of both the COM and
 * FileNotFound variants contains this entry's first match string, so one error can match more than
 * one entry.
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
    internal class KnownErrorTheTypeInitializerThrewAnException : KnownError
    {
        public KnownErrorTheTypeInitializerThrewAnException()
        {
            ErrorToLookFor = new List<string> { "The type initializer for 'SBO.DI.Connection' threw an exception", 
                                                "De type-initialisatiefunctie voor SBO.DI.Connection heeft een utzondering veroorzaakt"};
            TextToDisplay = Addon.AddonData.AddonHumanName + " has encountered a problem in your SAP Business One installation that prevent the add-on from running " +
                            "(The type initializer for 'SBO.DI.Connection' threw an exception). Would you like the add-on to automatically fix this issue?";
	        // Help page kept on the entry; the ComException variant's SolutionAction opens this
	        // same address.
	        SolutionUrl = "http://www.addon-vendor.example/Link/TheTypeInitializerError";
            TextToDisplayAfterAction = "Error fix was successfull. In order to continue, please restart the add-on. Should the error continue, then please try to reinstall the DI-API on the machine.";
            ErrorSourcesToReactTo = new List<ErrorSource> { ErrorSource.Startup };
            Type = KnownErrorType.Prompt;
        }

	    public override bool SolutionAction()
	    {
	        try
	        {
	            // Path.GetTempPath returns a path ending in a separator, so the joined path holds
	            // a double backslash, which Windows path calls accept.
	            string tempdirpath = Path.GetTempPath() + "\\SM_OBS_DLL";
	            if (Directory.Exists(tempdirpath))
	            {
	                // The suffix is the date plus minutes and seconds with no hour; an existing
	                // target name makes Move throw, which the catch turns into false.
	                Directory.Move(tempdirpath, tempdirpath + "_old_" + DateTime.Now.ToString("yyyyMMdd_mm_ss"));
	            }
	        }

	        catch (Exception e)
	        {
	            // The log line names this known issue and includes the full exception, so the
	            // cause of a failed move can be traced.
	            Log.WriteDefaultLogEntry(string.Format(CultureInfo.InvariantCulture, "Could not autofix known issue: The type initializer for 'SBO.DI.Connection' threw an exception: {0}", e), LogEntryType.Error);
	            return false;

	        }
            return true;
	    }
	}
}
