/*
 * Counts running processes by name, mainly to find how many client instances are open.
 */
namespace SBO.QuariFen.Control {
    using System.Diagnostics;

    public static class ProcessController {
        /// <summary>
        /// Retrieves the number of active B1 clients
        /// </summary>
        /// <returns>Number of active clients</returns>
        internal static int GetNumberOfB1ClientsRunning()
        {
            // The process name is matched without its ".exe" extension.
            return GetNumberofProcessesRunning("SAP BUSINESS ONE");
        }

        internal static int GetNumberofProcessesRunning(string executeableName)
        {
            try
            {
                return Process.GetProcessesByName(executeableName)
                              .Length;
            }
            catch (System.Exception e)
            {
                Logging.Log.WriteDefaultLogEntry("Errror in GetNumberofProcessesRunning: " + e);
                return 0;
            }
        }
    }
}
