// Stand-in for the ERP client's UI API (Interop.SAPbouiCOM): the client's own process. The add-on
// looks for it by name (ProcessController, Process.GetProcessesByName) before it shows an error
// window. The stand-in's client lives inside the add-on's process, so on request this starts a
// process carrying the client's name: a copy of the system's `cat` reading a pipe from this process,
// which ends when this process ends (or on Stop). Mono names another process after its executable file.
using System;
using System.Diagnostics;
using System.IO;

namespace SAPbouiCOM
{
    public static class ClientProcess
    {
        public const string Name = "SAP Business One";

        private static Process _process;
        private static string _folder;

        public static bool Running
        {
            get { return _process != null && !_process.HasExited; }
        }

        /// <summary>Starts the client's process (once).</summary>
        public static void Start()
        {
            if (Running) return;
            _folder = Path.Combine(Path.GetTempPath(), "sbo-standin-client-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            string file = Path.Combine(_folder, Name);
            File.Copy("/bin/cat", file);
            _process = Process.Start(new ProcessStartInfo(file) { UseShellExecute = false, RedirectStandardInput = true });
        }

        /// <summary>Ends the client's process.</summary>
        public static void Stop()
        {
            if (_process == null) return;
            _process.StandardInput.Close();
            _process.WaitForExit(5000);
            _process.Dispose();
            _process = null;
            Directory.Delete(_folder, true);
        }
    }
}
