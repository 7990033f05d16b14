/*
 * Blocks the calling thread for the argument's whole seconds, e.g. "2" sleeps 2000 ms.
 */
using System;
using System.Threading;

namespace UniversalFunctions.Functions.Macro.Control
{
    public static class SleepController
    {
        public static void SleepCommand(string arguments)
        {
            Thread.Sleep(Convert.ToInt32(arguments.Trim()) * 1000);
        }
    }
}
