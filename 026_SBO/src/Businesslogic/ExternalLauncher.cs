/*
 * Starts external programs on a separate thread so that the caller is not held up by
 * Process.Start. Each Run overload creates a new ThreadClass, fills it through one of its SetData
 * overloads, then starts a thread on StartListener, which reads that data to decide how to start
 * the process. The ProcessStartInfo overload also keeps the calling thread in a polling loop until
 * the worker ends or the timeout passes, and reports which one happened through its out parameter.
 * Errors from starting the process are caught on the worker thread and shown as a message, so they
 * never reach the caller.
 */
using System;
using System.Threading;
using System.Diagnostics;
using SBO.UI;

namespace SBO.Businesslogic
{  
    public class ExternalLauncher
    {

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Run(string fileName, string arguments)
        {
            // Each call gets its own ThreadClass, so launches that run at the same time never
            // share fields.
            var startingClass = new ThreadClass();            
            startingClass.SetData(fileName, arguments);            
            Thread t = new Thread(new ThreadStart(startingClass.StartListener));
            t.Start();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Run(ProcessStartInfo psi, bool waitForExit, int timeoutInMiliseconds, out bool timeout)
        {
            timeout = false;           
            var startingClass = new ThreadClass();            
            startingClass.SetData(psi, waitForExit);
            Thread t = new Thread(new ThreadStart(startingClass.StartListener));
            var now = DateTime.Now;
            t.Start();
            // The loop spins without sleeping. It ends when StartListener returns, which with
            // waitForExit true means the process has exited, or once more than
            // timeoutInMiliseconds have passed. For example, with 5000 it stops at the first check
            // above 5000 ms. Returning on timeout leaves the worker thread running.
            while (t.IsAlive && !timeout)
            {
                var span = DateTime.Now - now;
                if (span.TotalMilliseconds > timeoutInMiliseconds)
                {
                    timeout = true;
                }                
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void Run(string fileName)
        {
            Run(fileName, string.Empty);
        }
    }

    class ThreadClass
    {

        private string _fileName;
        private string _arguments;
        private ProcessStartInfo _psi;
        private bool _waitUntilExit;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void StartListener()
        {
            try
            {
                // Once _psi is set, it takes precedence over the file name and argument fields.
                if (_psi != null)
                {
                    var process = Process.Start(_psi);
                    if (_waitUntilExit)
                    {
                        while (!process.HasExited) ;
                    }
                }
                else if (!string.IsNullOrEmpty(_arguments))
                {
                    Process.Start(_fileName, _arguments);
                }
                else
                {
                    Process.Start(_fileName);
                }
                
            }
            catch(Exception ex)
            {
                
                Notification.MessageBox(ex.Message);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]        
        public void SetData(string fileName, string arguments)
        {
            _fileName = fileName;
            _arguments = arguments;           
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetData(ProcessStartInfo psi, bool waitUntilExit)
        {
            _psi = psi;
            _waitUntilExit = waitUntilExit;
        }
    }
}
