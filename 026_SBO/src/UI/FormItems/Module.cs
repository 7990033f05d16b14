using System.IO;
using System.Runtime.CompilerServices;
using SBO.Logging;

namespace SBO.UI.FormItems
{
    /// <summary>
    /// Trace logging for the item wrappers: Module.Logger.Trace() writes the calling class and
    /// member as an extended (debug) log entry, which is only kept when debug logging is on.
    /// </summary>
    internal static class Module
    {
        internal static class Logger
        {
            public static void Trace([CallerFilePath] string file = "", [CallerMemberName] string member = "")
            {
                Log.WriteExtendedDefaultLogEntry(Path.GetFileNameWithoutExtension(file.Replace('\\', '/')) + "." + member, ExtendedLogCategory.Debug);
            }
        }
    }
}
