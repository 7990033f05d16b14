/*
 * Routes the F1 help menu event to an add-on form and, when the form leaves the event bubbling,
 * opens a compiled help file through hh.exe. The two entry points cover the two form adapter
 * kinds. Each ignores browser access, other menus, system forms and the after-action phase. Each
 * then lets the form fill in the help arguments and hands them to ActivateContextSensitiveHelp,
 * which resolves the file through LaunchHelpFileIfRequired and stops further handling of the menu
 * event once a file was opened.
 */
using System;
using System.IO;
using SBO.QuariFen.Model;
using SBO.Businesslogic;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;

namespace SBO.QuariFen.Control
{
    /// <summary>
    /// Handles Help Events (F1) for forms and add-on modules.
    /// </summary>
    internal static class HelpController
    {
        internal static void ProcessHelpEventModuleFormAdapterEx(B1MenuEvent pVal, ModuleAdapter moduleAdapter, ModuleFormAdapterEx activeForm)
        {
            if (Addon.IsBrowserAccess())
            {
                return;
            }

            switch (pVal.MenuUID)
            {
                case "275": //Help

                    if (activeForm.IsSystem)
                    {
                        return;
                    }

                    if (pVal.BeforeAction)
                    {
                        HelpEventArgs helpEventArgs = new HelpEventArgs(true, activeForm.FormType);
                        // The arguments go to the form before any file is looked up, so the topic
                        // and BubbleEvent it leaves in them decide what follows.
                        activeForm.ShowHelp(helpEventArgs);

                        ActivateContextSensitiveHelp(pVal, moduleAdapter, helpEventArgs);
                    }

                    break;
            }
        }

        internal static void ProcessHelpEventModuleFormAdapter(B1MenuEvent pVal, ModuleAdapter moduleAdapter, ModuleFormAdapter expectedForm, B1Form eventForm)
        {
            if (Addon.IsBrowserAccess())
            {
                return;
            }

            switch (pVal.MenuUID)
            {
                case "275": //Help

                    if (eventForm.IsSystem)
                    {
                        return;
                    }

                    // Only the adapter whose defined form type matches the form that raised the
                    // event handles it; help for other forms is left alone here.
                    if (pVal.BeforeAction && expectedForm != null && expectedForm.DefinedFormType == eventForm.TypeEx)
                    {
                        HelpEventArgs helpEventArgs = new HelpEventArgs(true, eventForm.TypeEx);
                        expectedForm.ShowHelp(eventForm, helpEventArgs);

                        ActivateContextSensitiveHelp(pVal, moduleAdapter, helpEventArgs);
                    }

                    break;
            }
        }

        private static void ActivateContextSensitiveHelp(B1MenuEvent pVal, ModuleAdapter moduleAdapter, HelpEventArgs helpEventArgs)
        {
            try
            {
                // The menu event's BubbleEvent is cleared only after a file was actually launched,
                // so the default help behaviour remains when no file is found or the form cleared
                // BubbleEvent.
                if (helpEventArgs.BubbleEvent && LaunchHelpFileIfRequired(moduleAdapter, helpEventArgs))
                {
                    pVal.BubbleEvent = false;
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and shown in the status bar but not rethrown, so a failed help
                // launch does not abort menu event processing.
                Log.WriteDefaultLogEntry("Error during help activation: " + ex);
                Notification.StatusbarError("Could not show F1 help: " + ex.Message);
            }
        }

        internal static bool LaunchHelpFileIfRequired(IModule moduleAdapter, HelpEventArgs helpEventArgs)
        {
            string helpFileName = Addon.AddonData.HelpFileName;
            // A module's own non-blank help file name takes precedence over the add-on default.
            if (!string.IsNullOrWhiteSpace(moduleAdapter.OverwrittenHelpFileName))
            {
                helpFileName = moduleAdapter.OverwrittenHelpFileName;
            }

            if (!string.IsNullOrWhiteSpace(helpFileName))
            {
                // Absolute filename
                string completeHelpFileName;
                // A name that exists as given is used unchanged; otherwise it is treated as
                // relative to the add-on documentation folder.
                if (File.Exists(helpFileName))
                    completeHelpFileName = helpFileName;
                else
                    completeHelpFileName = Addon.AddonData.GetAddonDocumentationFolder() + @"\" + helpFileName;
            
                if (File.Exists(completeHelpFileName))
                {
                    // With a topic the help file is opened at that page, for example Manual.chm
                    // and topic Orders give Manual.chm::/Orders.html.
                    if (!string.IsNullOrWhiteSpace(helpEventArgs.TopicId))
                    {
                        ExternalLauncher.Run("hh.exe", completeHelpFileName + "::/" + helpEventArgs.TopicId + ".html");
                    }
                    else
                    {
                        ExternalLauncher.Run("hh.exe", completeHelpFileName);
                    }
                    // True only when hh.exe was started; a blank name or a missing file returns
                    // false.
                    return true;
                }
            }
            return false;
        }
    }
}
