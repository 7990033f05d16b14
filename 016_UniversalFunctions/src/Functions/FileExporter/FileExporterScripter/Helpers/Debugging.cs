/*
 * Log accepts a message and returns without doing anything with it.
 */
namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers
{
    public class Debugging
    {
        public void Log(string message)
        {
        }
    }
}
