/*
 * Starts the add-on: the entry point builds the add-on's data and its two modules, sets a
 * data-layer flag and hands them to Addon.Start. Any exception thrown during startup is reported,
 * and then the process ends.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using SBO.QuariFen;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using SBO.Feedback.Control;

// The add-on's version (AddonData.AssemblyVersion): the modules' upgrade steps run up to it, the latest being 2017.0.1.0 (016 Module.cs).
[assembly: System.Reflection.AssemblyVersion("2017.0.1.0")]

namespace SBO
{
    public static class MainClass
    {
        /// <summary>
        /// Keeps the module list in a static field, so it stays referenced for the life of the
        /// process once Addon.Start receives it.
        /// </summary>
        private static AddonModules _addonModules;

        [STAThread, MethodImpl(MethodImplOptions.NoInlining)]
        private static void Main()
        {
            StartAddon();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void StartAddon()
        {
            try
            {
                var addonData = new AddonData("TORLAVIK", "B1 Usability Package", true, true, "Manual.chm");
                _addonModules = new AddonModules
                {
                    new Config.Module(addonData),
                    new Shared.Module(addonData)
                };
                DataLayerHelper.RequireFileForAdo = true;
                Addon.Start(addonData, _addonModules);
            }
            catch (Exception ex)
            {
                ShowError(ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowError(Exception e)
        {
            try
            {
                Addon.ShowError(e, ErrorSource.Unknown, (SendErrorCategory)0);
            }
            catch
            {
                // If the add-on's own error report throws, a plain message box shows the original
                // startup exception instead.
                HandleShowErrorException(e);
            }
            // Both report paths fall through to here, so a failed startup ends the process with
            // exit code 0.
            Environment.Exit(0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void HandleShowErrorException(Exception e)
        {
            MessageBox.Show(string.Format("An error prevented B1UP from running: {0}. \\r\\r Please contact your SAP partner and include a screenshot of this error.", e));
        }
    }
}
