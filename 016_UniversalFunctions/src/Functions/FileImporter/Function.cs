/*
 * Runs the configured file import for a function code. The client path signals failure by
 * throwing, and the server path returns the import result. Both look the code up through
 * ConfigurationController and open a LogController in the FileImporter log folder after
 * ReplaceDynamicSyntax. They log before and after ImportController.DoImport, and they treat a
 * missing configuration or a missing FileImporter section as the not-found case.
 */
using Elderix.Utilities.FileHandler.Model;
using System;
using System.Linq;
using UniversalFunctions.Functions.FileImporter.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.FileImporter
{
    public class Function : IFunction
    {
        /// <summary>
        /// Timestamp pattern handed to LogController when it is created; it avoids colons, which
        /// Windows does not allow in file names.
        /// </summary>
        private const string LogFileName = "yy-MM-dd HH.mm.ss";
        /// <summary>
        /// Timestamp pattern for the start and end times inside log entries; unlike LogFileName it
        /// keeps colons and a four-digit year.
        /// </summary>
        private const string LogFileTime = "MM/dd/yyyy HH:mm:ss";

        /// <summary>
        /// Client entry point: logging is always on, and the caller learns of failure only through
        /// one of the two exceptions below.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            Configuration conf = UniversalFunctions.Control.ConfigurationController.GetConfiguration(activationsArguments.Code);

            if (conf != null && conf.FileImporter != null)
            {
                Public.Log.LogController logger = new Public.Log.LogController(ImportController.ReplaceDynamicSyntax(conf.FileImporter.LogFolder), true, DateTime.Now.ToString(LogFileName));
                logger.WriteLogEntry(string.Format(Translation.FoundConfigurationToRunClient, conf.Code));
                logger.WriteLogEntry(string.Format(Translation.StartingFileImportFor, conf.Code, DateTime.Now.ToString(LogFileTime)));
                Elderix.Utilities.FileHandler.Model.FileHandlerResult result = ImportController.DoImport(conf.FileImporter, logger);
                logger.WriteLogEntry(string.Format(Translation.ImportForDoneAt,conf.Code, DateTime.Now.ToString(LogFileTime)));

                // The import counts as failed when any result entry has status Error or
                // ErrorFileHandler; any other status lets the call finish normally.
                if(result.FileHandlerResultCollection.Any(x => x.FileHandlerResultStatus == FileHandlerResultStatus.Error || x.FileHandlerResultStatus == FileHandlerResultStatus.ErrorFileHandler))
                {
                    throw new Exception(Translation.ErrorDuringImportPleaseLookAtTheEventlogForMoreInformation);
                }
            }
            else
            {
                // Reached when the code has no configuration or its configuration has no
                // FileImporter section.
                throw new Exception(Translation.WantedFunctionNotFoundInConfiguration);
            }
        }

        /// <summary>
        /// Server entry point: the caller chooses whether to log, and a missing configuration is
        /// returned inside the result instead of thrown.
        /// </summary>
        public Elderix.Utilities.FileHandler.Model.FileHandlerResult ActivateFunctionServer(string universalFunction, bool doLogging)
        {
            Elderix.Utilities.FileHandler.Model.FileHandlerResult result = new Elderix.Utilities.FileHandler.Model.FileHandlerResult();

            if (UniversalFunctions.Control.ConfigurationController.GetConfiguration(universalFunction) != null && UniversalFunctions.Control.ConfigurationController.GetConfiguration(universalFunction).FileImporter != null)
            {
                Public.Log.LogController logger = new Public.Log.LogController(ImportController.ReplaceDynamicSyntax(UniversalFunctions.Control.ConfigurationController.GetConfiguration(universalFunction).FileImporter.LogFolder), doLogging, DateTime.Now.ToString(LogFileName));
                logger.WriteLogEntry(string.Format(Translation.FoundConfigurationToRunServer, UniversalFunctions.Control.ConfigurationController.GetConfiguration(universalFunction).Code));
                logger.WriteLogEntry(string.Format(Translation.StartingFileImportFor, UniversalFunctions.Control.ConfigurationController.GetConfiguration(universalFunction).Code, DateTime.Now.ToString(LogFileTime)));
                result = ImportController.DoImport(UniversalFunctions.Control.ConfigurationController.GetConfiguration(universalFunction).FileImporter, logger);
                logger.WriteLogEntry(string.Format(Translation.ImportForDoneAt, UniversalFunctions.Control.ConfigurationController.GetConfiguration(universalFunction).Code, DateTime.Now.ToString(LogFileTime)));
            }
            else
            {
                // The not-found case becomes one Error entry, so a caller that scans for Error
                // statuses handles it like a failed import.
                result.FileHandlerResultCollection.Add(new FileHandlerResultEntry(FileHandlerResultStatus.Error, Translation.WantedFunctionNotFoundInConfiguration, new Exception(Translation.WantedFunctionNotFoundInConfiguration)));
            }

            return result;
        }
    }
}
