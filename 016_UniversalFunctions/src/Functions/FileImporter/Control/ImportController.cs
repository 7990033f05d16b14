/*
 * Runs a configured file import. StartImporting loads the stored C# code by its GUID and compiles
 * it into an IImporter. It then builds a file handler configuration from the configured folders
 * and filter, with keywords substituted, and lets an Executor call Handler, passing the importer
 * through Arguments. DoImport logs each result entry and turns any exception into a single error
 * entry, so callers always receive a result.
 */
using System;
using Elderix.Utilities.FileHandler;
using Elderix.Utilities.FileHandler.Model;
using SBO.Businesslogic;
using SBO.DI;
using Shared.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;
using UniversalFunctions.Public.FileImporter;
using UniversalFunctions.Public.Log;
using Function = System.Func<Elderix.Utilities.FileHandler.Model.FileHandlerParameters, Elderix.Utilities.FileHandler.Model.FileHandlerResultEntry>;

namespace UniversalFunctions.Functions.FileImporter.Control {
  static class ImportController {
    /// <summary>
    /// Logging happens only after StartImporting returns. A failure there or in the logger is
    /// returned as a "Critical error" entry instead of being thrown.
    /// </summary>
    public static FileHandlerResult DoImport(ConfigurationFileImporter config, LogController logging) {
      try {
        var fileHandlerResult = StartImporting(config);

        // An empty result collection is logged as an import with no files found.
        if (fileHandlerResult.FileHandlerResultCollection.Count != 0) {
          logging.WriteLogEntry(Translation.ImportDoneResultBelow);

          foreach (var fileHandlerResultEntry in fileHandlerResult.FileHandlerResultCollection) {
            logging.WriteLogEntry(fileHandlerResultEntry.ToString());
          }

          logging.WriteLogEntry(Translation.ImportResultDone);
        } else {
          logging.WriteLogEntry(Translation.ImportDoneNoFilesFound);
        }

        return fileHandlerResult;
      } catch (Exception exception) {
        return new FileHandlerResult {
          FileHandlerResultCollection = { new FileHandlerResultEntry(FileHandlerResultStatus.Error, "Critical error in DoImport", exception) }
        };
      }
    }

    private static FileHandlerResult StartImporting(ConfigurationFileImporter config) {
      IImporter importer;

      try {
        var guidOfCSharpCode = config.GuidOfCSharpCode;
        // The code lives in ExtendedDataStore under the configured GUID. Blank or missing code and
        // compile errors both end up as the same "could not compile" result entry, with the
        // original exception attached.
        var code = new ExtendedDataStore().GetData(guidOfCSharpCode);

        if (!string.IsNullOrWhiteSpace(code)) {
          importer = CSharpImportController.GetImporter(code, config.CodeReferences);
        } else {
          throw new System.Exception("You do not have any code. Please navigate to the UF and add some code besides the default.");
        }
      } catch (Exception exception) {
        return new FileHandlerResult {
          FileHandlerResultCollection = { new FileHandlerResultEntry(FileHandlerResultStatus.Error, Translation.CouldNotCompileCodePleaseCheckYourCode, exception) }
        };
      }

      // Files are deleted on success and moved on error regardless of the configuration. One
      // importer instance is shared by every file in the run.
      var fileHandlerConfiguration = new FileHandlerConfiguration(ReplaceDynamicSyntax(config.WorkFolder), ReplaceDynamicSyntax(config.SuccessFolder), ReplaceDynamicSyntax(config.ErrorFolder), ReplaceDynamicSyntax(config.FileFilter), ActionOnSuccess.Delete, ActionOnError.Move) { Arguments = importer };
      return new Executor(fileHandlerConfiguration).DoWork(Handler);
    }

    /// <summary>
    /// Substitutes only the company, database, server and user names and the listed standard folder
    /// keywords. Any other dynamic syntax passes through unchanged.
    /// </summary>
    public static string ReplaceDynamicSyntax(string result) {
      result = B1DynamicSyntax.SpecialKeywords.ReplaceCompanyName(result);
      result = B1DynamicSyntax.SpecialKeywords.ReplaceDatabaseName(result);
      result = B1DynamicSyntax.SpecialKeywords.ReplaceServerName(result);
      result = B1DynamicSyntax.SpecialKeywords.ReplaceUserName(result);

      result = B1DynamicSyntax.SpecialKeywords.ReplaceAttactmentFolder(result);
      result = B1DynamicSyntax.SpecialKeywords.ReplaceBitmapFolder(result);
      result = B1DynamicSyntax.SpecialKeywords.ReplaceExcelFolder(result);
      result = B1DynamicSyntax.SpecialKeywords.ReplaceExtensionFolder(result);
      result = B1DynamicSyntax.SpecialKeywords.ReplaceWordFolder(result);
      result = B1DynamicSyntax.SpecialKeywords.ReplaceXmlFolder(result);

      return result;
    }

    /// <summary>
    /// GC.Collect runs after every file, including when Import throws.
    /// </summary>
    private static FileHandlerResultEntry Handler(FileHandlerParameters fileHandlerParameters) {
      try {
        return (fileHandlerParameters.Arguments as IImporter).Import(fileHandlerParameters);
      } finally {
        GC.Collect();
      }
    }
  }
}
