/*
 * Marks a document as handled by running the configured SQL and then the configured C#, both with
 * the same key. Each step skips itself when its text is empty, and a SQL failure stops the C# step
 * from running.
 */
using UniversalFunctions.Model;
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Functions.FileExporter.Control
{
   internal class MarkAsHandledController
   {
      public static void MarkAsHandled(ConfigurationFileExporter configurationFileExporter, string key, LogController logController)
      {
         SqlController.ExecuteMarkAsHandled(key, configurationFileExporter.MarkAsHandledSql, logController);
         CShapController.ExecuteMarkAsHandled(key, configurationFileExporter.MarkAsHandledCSharp, 
            configurationFileExporter.CodeReferences, logController);
      }
   }
}
