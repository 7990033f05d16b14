/*
 * Finds the process id of the parent of the running process by asking ntdll for the basic process
 * information and reading its inherited-from id. The public GetParentProcess logs the start and
 * the result and passes the current process handle to the private overload.
 */
namespace SBO.QuariFen.Control {
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using SBO.Logging;

    public class ParentProcessController {
        /// <summary>
        /// Field order and count must mirror the native PROCESS_BASIC_INFORMATION layout, since the
        /// struct is passed by reference and filled field by field in that order.
        /// </summary>
        public struct ParentProcessUtilities {
            // These members must match PROCESS_BASIC_INFORMATION
            internal IntPtr Reserved1;
            internal IntPtr PebBaseAddress;
            internal IntPtr Reserved2_0;
            internal IntPtr Reserved2_1;
            internal IntPtr UniqueProcessId;
            internal IntPtr InheritedFromUniqueProcessId;

            [DllImport("ntdll.dll")]
            private static extern int NtQueryInformationProcess(IntPtr processHandle, int processInformationClass, ref ParentProcessUtilities processInformation, int processInformationLength, out int returnLength);

            public static int GetParentProcess()
            {
                Log.WriteExtendedDefaultLogEntry("Get ParentProcessId - Begin",
                                                 ExtendedLogCategory.Startup);
                int value = GetParentProcess(Process.GetCurrentProcess()
                                                    .Handle);
                Log.WriteExtendedDefaultLogEntry("Get ParentProcessId - End (Was: " + value + ")",
                                                 ExtendedLogCategory.Startup);

                return value;
            }

            private static int GetParentProcess(IntPtr handle) {
                ParentProcessUtilities pbi = new ParentProcessUtilities();
                int returnLength;
                // Information class 0 requests the basic information block, and the size passed is
                // the managed struct's marshalled size.
                int status = NtQueryInformationProcess(handle, 0, ref pbi, Marshal.SizeOf(pbi), out returnLength);

                // Any non-zero status means failure, and it is raised as a Win32Exception carrying
                // that status code.
                if (status != 0)
                    throw new Win32Exception(status);

                // The inherited-from id is the parent's process id, narrowed to an int.
                return pbi.InheritedFromUniqueProcessId.ToInt32();
            }
        }
    }
}
