/*
 * Handles the file side of an export: writing the generated text to a random temp file, checking
 * that the target folder is writable, and moving the temp file to the configured path, optionally
 * opening it afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using SBO.Businesslogic;
using UniversalFunctions.Model;
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Functions.FileExporter.Control
{
   internal class SaveController
   {
      public static string SaveFileAndReturnTempPath(string createdTemplate, ConfigurationFileExporter configurationFileExporter)
      {
         // Path.GetRandomFileName gives a fresh name in the temp folder, so the text is written
         // away from the target path first.
         var tempFilePath = Path.GetTempPath() + Path.GetRandomFileName();

         // Xml and Custom are written the same way; any other file type throws.
         switch (configurationFileExporter.SaveFileType)
         {
            case ConfigurationFileExporterFileType.Xml:
            case ConfigurationFileExporterFileType.Custom:
               File.WriteAllText(tempFilePath, createdTemplate, Encoding.GetEncoding(configurationFileExporter.FileEncoding));
               break;
            default:
               throw new ArgumentOutOfRangeException();
         }

         return tempFilePath;
      }

      public static void TestForWriteAccess(ConfigurationFileExporter configurationFileExporter, LogController logController)
      {
         // SaveFilePath is treated as a full file path. For example, C:\Out\a.xml gives the probe
         // file C:\Out\a.xmltest.b1uptemp, whose folder C:\Out is created if missing, then written
         // to and cleaned up.
         var testFile = configurationFileExporter.SaveFilePath + "test.b1uptemp";
         var directoryPath = Path.GetDirectoryName(testFile);

         try
         {
            if (string.IsNullOrEmpty(directoryPath)) throw new Exception("Invalid save path. Could not extract folder from the path");

            if(!Directory.Exists(directoryPath)) Directory.CreateDirectory(directoryPath);

            using (var stream = File.Create(testFile))
            {
               stream.Close();
               stream.Dispose();
            }

            File.Delete(testFile);
         }
         catch (Exception exception)
         {
            // Any failure, including the empty-folder case above, is logged and rethrown with the
            // folder and the original exception text.
            var errorMessage = string.Format("Could not write a file to the defined path: {0}. Please make sure that the folder exist and that you have access to it. {1}", directoryPath, exception);
            logController.WriteLogEntry(errorMessage);
            throw new Exception(errorMessage);
         }
      }

      public static void MoveFileToCorrectLocationAndOpen(ConfigurationFileExporter configurationFileExporter, string saveFileAndReturnTempPath)
      {
         var fullPath = configurationFileExporter.SaveFilePath;
         // File.Move throws when the destination exists, so an earlier file at that path is
         // deleted first.
         if (File.Exists(fullPath))
         {
            File.Delete(fullPath);
         }

         File.Move(saveFileAndReturnTempPath, fullPath);

         // Opening is skipped under browser access.
         if (configurationFileExporter.OpenAfterGenerating && !SBO.QuariFen.Addon.IsBrowserAccess())
         {
            SBO.Businesslogic.ExternalLauncher.Run(fullPath);
         }
      }
   }
}
