/*
 * Builds export files by filling configured templates with data from SQL queries and C# snippets,
 * then saving each file through a temp folder. ActivateFunction serves a single form event: it
 * resolves the document key, resolves keywords in a copy of the configuration, and hands off to
 * ActivateFileExport. ActivateFunctionForBatch takes a list of document keys and either exports
 * each key on its own or writes one combined file inside a transaction. In every path, the
 * template text is run by ExecuteTemplate against a dictionary built from SQL results plus C#
 * results. Saving then tests write access, writes a temp file, marks the keys as handled and moves
 * the file into place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SBO;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using static SBO.Businesslogic.B1DynamicSyntax;
using SBO.DataAccess;
using SBO.DI;
using UniversalFunctions.Control;
using UniversalFunctions.Functions.FileExporter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Functions;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;
using UniversalFunctions.Functions.FileExporter.Model;
using UniversalFunctions.Model;
using UniversalFunctions.Public.Log;
using Log = SBO.Logging.Log;

namespace UniversalFunctions.Functions.FileExporter
{
    public class Function : IFunction
    {
        #region Private static fields

        /// <summary>
        /// Format for the start and finish timestamps written to the export log.
        /// </summary>
        private const string LogTimePattern = "MM/dd/yyyy HH:mm:ss";
        /// <summary>
        /// Shared static state set by both entry points from the configuration's save file type
        /// before any export starts. Because it is static, the most recent activation's value
        /// replaces any earlier one. Being internal, it can be read from anywhere in the assembly.
        /// </summary>
        internal static ConfigurationFileExporterFileType FileExportType;

        #endregion

        #region Implementation of IFunction

        /// <summary>
        /// Handles one activation from a form. It resolves the document key, substitutes keywords
        /// into a copy of the configuration, exports the file and logs the start and finish. It
        /// throws if the code has no file exporter configuration.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            var code = activationsArguments.Code;
            // Stays empty when no key can be resolved; the export still runs with the empty key,
            // and only a log entry records the failure.
            string docKey = string.Empty;
            // When the event carries a data object key, the lookup uses both the form type and
            // that key. If that lookup returns null, it falls back to a lookup by form alone.
            if (!string.IsNullOrEmpty(activationsArguments.CommonEvent.FormDataObjectKey))
            {
                var crDockey = SBO.Businesslogic.B1CrystalReportKeywords.GetCrystalReportDocKey(
                    activationsArguments.CurrentForm.TypeEx, activationsArguments.CommonEvent.FormDataObjectKey);
                if (crDockey != null)
                    docKey = crDockey.ToString();
                else
                {
                    var formDockey = B1CrystalReportKeywords.GetCrystalReportDocKey(activationsArguments.CurrentForm);
                    if (formDockey != null)
                        docKey = formDockey.ToString();
                    else
                        Log.WriteDefaultLogEntry("@DocKey could not be converted. Did you use a type that is not supported by UFFE yet?");
                }
            }
            else
            {                
                // Without an event object key, only the form-based lookup is tried.
                var crDockey = SBO.Businesslogic.B1CrystalReportKeywords.GetCrystalReportDocKey(
                    activationsArguments.CurrentForm);
                if (crDockey != null)
                    docKey = crDockey.ToString();
                else
                {
                    Log.WriteDefaultLogEntry("@DocKey could not be converted. Did you use a type that is not supported by UFFE yet?");
                }                
            }


            var configuration = ConfigurationController.GetConfiguration(code);
            if (configuration != null && configuration.FileExporter != null)
            {
                // The keyword substitutions below are assigned to the object returned by Clone,
                // not to the configuration object returned by GetConfiguration.
                var configurationFileExporter = configuration.FileExporter.Clone();

                // Special keywords are resolved in the save path and log folder first. This must
                // happen before the LogController is created, so the logger receives the
                // already-resolved folder.
                configurationFileExporter.SaveFilePath = ReplaceDynamicSyntax(configurationFileExporter.SaveFilePath);
                configurationFileExporter.LogFolder = ReplaceDynamicSyntax(configurationFileExporter.LogFolder);

                var logging = new LogController(configurationFileExporter.LogFolder, true);
                logging.WriteLogEntry(string.Format(LRF.Translation.FoundConfigurationToRun, configuration.Code));
                FileExportType = configurationFileExporter.SaveFileType;

                // C# data snippets use the default output style of the keyword replacement.
                configurationFileExporter.BodyDataCSharp = DynamicItemData.ReplaceDynamicKeywordsWithData(
                    activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm,
                    configurationFileExporter.BodyDataCSharp);
                configurationFileExporter.HeaderDataCSharp = DynamicItemData.ReplaceDynamicKeywordsWithData(
                    activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm,
                    configurationFileExporter.HeaderDataCSharp);
                configurationFileExporter.FooterDataCSharp = DynamicItemData.ReplaceDynamicKeywordsWithData(
                    activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm,
                    configurationFileExporter.FooterDataCSharp);

                // SQL data uses StringInFormSyntax, which differs from the C# snippets above.
                configurationFileExporter.BodyDataSql = DynamicItemData.ReplaceDynamicKeywordsWithData(
                    activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm,
                    configurationFileExporter.BodyDataSql, DynamicItemDataOutputStyle.StringInFormSyntax);
                configurationFileExporter.HeaderDataSql = DynamicItemData.ReplaceDynamicKeywordsWithData(
                    activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm,
                    configurationFileExporter.HeaderDataSql, DynamicItemDataOutputStyle.StringInFormSyntax);
                configurationFileExporter.FooterDataSql = DynamicItemData.ReplaceDynamicKeywordsWithData(
                    activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm,
                    configurationFileExporter.FooterDataSql, DynamicItemDataOutputStyle.StringInFormSyntax);

                // The save path is resolved in three steps, innermost first: form keywords are
                // replaced, then the document key is inserted, then SQL values are set by
                // GetSqlValuesToSet.
                configurationFileExporter.SaveFilePath = DocKeyReplaceController.ReplaceDocKeyWithData(docKey,
                    DynamicItemData.ReplaceDynamicKeywordsWithData(
                        activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm,
                        configurationFileExporter.SaveFilePath));
                configurationFileExporter.SaveFilePath = UniversalFunctionController.GetSqlValuesToSet(
                    activationsArguments.CurrentForm, activationsArguments.CommonEvent.SourceRow,
                    configurationFileExporter.SaveFilePath, activationsArguments);

                // Each body line's data is replaced in place, using the output style that matches
                // its type. Any data type other than Sql or CSharp throws before any start entry
                // is logged.
                foreach (var bodyLine in configurationFileExporter.BodyLines)
                {
                    switch (bodyLine.LineDataType)
                    {
                        case ConfigurationFileExporterDataTypes.Sql:
                            bodyLine.Data = DynamicItemData.ReplaceDynamicKeywordsWithData(
                                activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, bodyLine.Data,
                                DynamicItemDataOutputStyle.StringInFormSyntax);
                            break;
                        case ConfigurationFileExporterDataTypes.CSharp:
                            bodyLine.Data = DynamicItemData.ReplaceDynamicKeywordsWithData(
                                activationsArguments.CommonEvent.SourceRow, activationsArguments.CurrentForm, bodyLine.Data);
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }

                try
                {
                    logging.WriteLogEntry(string.Format(LRF.Translation.StartingFileExportAt, configuration.Code,
                        DateTime.Now.ToString(LogTimePattern)));
                    ActivateFileExport(configurationFileExporter, docKey, logging);
                }
                catch (SqlErrorException e)
                {
                    logging.WriteLogEntry(string.Format(LRF.Translation.ErrorInSQLFor, configuration.Code, e));
                    SqlErrorForm.OpenForm(e);
                }
                catch (Exception ex)
                {
                    logging.WriteLogEntry(string.Format("Exception during export of: {0} : {1}", configuration.Code,
                        ex));
                    throw;
                }

                logging.WriteLogEntry(string.Format(LRF.Translation.ExportForDoneAt, configuration.Code,
                    DateTime.Now.ToString(LogTimePattern)));
                return;
            }

            // Reached when the code has no configuration or the configuration has no FileExporter
            // section.
            throw new Exception(LRF.Translation.WantedFunctionNotFoundInConfiguration);
        }


        /// <summary>
        /// Runs each special-keyword replacement in turn, each one on the output of the previous.
        /// Callers get back the fully substituted string.
        /// </summary>
        private static string ReplaceDynamicSyntax(string result)
        {
            result = SpecialKeywords.ReplaceCompanyName(result);
            result = SpecialKeywords.ReplaceDatabaseName(result);
            result = SpecialKeywords.ReplaceServerName(result);
            result = SpecialKeywords.ReplaceUserName(result);
            result = SpecialKeywords.ReplaceAttactmentFolder(result);
            result = SpecialKeywords.ReplaceBitmapFolder(result);
            result = SpecialKeywords.ReplaceExcelFolder(result);
            result = SpecialKeywords.ReplaceExtensionFolder(result);
            result = SpecialKeywords.ReplaceWordFolder(result);
            result = SpecialKeywords.ReplaceXmlFolder(result);
            return result;
        }

        /// <summary>
        /// Exports a list of document keys. The result holds one status per key in Single mode and
        /// one "Batch run" status in Batch mode. Unlike ActivateFunction, it applies no form
        /// keywords and no ReplaceDynamicSyntax; the log folder from the configuration is used as
        /// stored, and doLogging decides whether the logger writes.
        /// </summary>
        public List<UniversalFunctionGenerationStatus> ActivateFunctionForBatch(List<string> docKeys,
            string universalFunction, bool doLogging)
        {
            var filesCreated = new List<UniversalFunctionGenerationStatus>();

            var configuration = ConfigurationController.GetConfiguration(universalFunction);
            if (configuration != null && configuration.FileExporter != null)
            {
                // Here the type is taken from the configuration before cloning, whereas
                // ActivateFunction reads it from the clone.
                FileExportType = configuration.FileExporter.SaveFileType;

                var logging = new LogController(configuration.FileExporter.LogFolder, doLogging);
                logging.WriteLogEntry(string.Format(LRF.Translation.FoundConfigurationToRun, configuration.Code));
                var configurationFileExporter = configuration.FileExporter.Clone();

                // Keeps the unresolved path as a template. Each iteration rebuilds its own path
                // from this copy, so the second key does not start from the path already filled in
                // for the first.
                var saveFilePath = configurationFileExporter.SaveFilePath;
                switch (configurationFileExporter.ExporterType)
                {
                    case ConfigurationFileExporterType.Single:
                        logging.WriteLogEntry("Doing single export");
                        // A failure for one key is recorded as a failed status with message and
                        // stack trace, and the loop moves on to the next key.
                        foreach (var docKey in docKeys)
                        {
                            try
                            {
                                configurationFileExporter.SaveFilePath = DocKeyReplaceController.ReplaceDocKeyWithData(docKey,
                                    saveFilePath);
                                // A path starting with "SQL:", in any letter case, is treated as a
                                // query. Substring(4) removes the four-character prefix, and the
                                // query's single value becomes the path. For example, "sql:SELECT
                                // ..." runs "SELECT ...".
                                if (configurationFileExporter.SaveFilePath.ToUpperInvariant().StartsWith("SQL:"))
                                {
                                    var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                                    configurationFileExporter.SaveFilePath =
                                        dataLayer.GetValueAsString(
                                            configurationFileExporter.SaveFilePath.Substring(4),
                                            QueryParsingOptions.BlockUdf);
                                }
                                
                                ActivateFileExport(configurationFileExporter, docKey, logging);

                                filesCreated.Add(new UniversalFunctionGenerationStatus(docKey, true,
                                    string.Empty));
                            }
                            catch (Exception ex)
                            {
                                filesCreated.Add(new UniversalFunctionGenerationStatus(docKey, false,
                                    "Could not execute docKey: " + docKey + ". Error: " + ex.Message + " : " +
                                    ex.StackTrace));
                            }
                        }
                        break;
                    // The whole key list produces one file, so the path is resolved from the first
                    // key only.
                    case ConfigurationFileExporterType.Batch:
                        try
                        {
                            // An empty key list makes First throw; the catch below records that as
                            // a failed batch status.
                            configurationFileExporter.SaveFilePath = DocKeyReplaceController.ReplaceDocKeyWithData(
                                docKeys.First(), configurationFileExporter.SaveFilePath);
                            if (configurationFileExporter.SaveFilePath.ToUpperInvariant().StartsWith("SQL:"))
                            {
                                var dataLayer = DataLayerHelper.GetBestPossibleDataLayerInstance();
                                configurationFileExporter.SaveFilePath =
                                    dataLayer.GetValueAsString(configurationFileExporter.SaveFilePath.Substring(4),
                                        QueryParsingOptions.BlockUdf);
                            }

                            logging.WriteLogEntry("Doing batch export");
                            logging.WriteLogEntry(string.Format(LRF.Translation.StartingFileExportAt, configuration.Code,
                                DateTime.Now.ToString(LogTimePattern)));
                            ActivateFileExportForBatch(configurationFileExporter, docKeys, logging);
                            logging.WriteLogEntry(string.Format(LRF.Translation.ExportForDoneAt, configuration.Code,
                                DateTime.Now.ToString(LogTimePattern)));
                            filesCreated.Add(new UniversalFunctionGenerationStatus("Batch run", true,
                                string.Format(LRF.Translation.DidABatchRunForKeys, docKeys.Count)));
                        }
                        catch (Exception ex)
                        {
                            // Any batch failure, including a rolled-back transaction from
                            // ActivateFileExportForBatch, becomes one failed status rather than an
                            // exception.
                            filesCreated.Add(new UniversalFunctionGenerationStatus("Batch run", false,
                                "Could not execute batch run. Error: " + ex.Message + " : " + ex));
                        }
                        break;
                    default:
                        // An unknown exporter type is not caught here and leaves the method as an
                        // exception.
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                throw new Exception(LRF.Translation.WantedFunctionNotFoundInConfiguration);
            }

            return filesCreated;
        }

        #endregion

        #region Not inplmenting IFunction

        /// <summary>
        /// Produces and saves the file for one key. In Single mode only the body template is
        /// filled. In Batch mode the header, body and footer are each filled with data for the same
        /// key and joined with nothing between them.
        /// </summary>
        private void ActivateFileExport(ConfigurationFileExporter configurationFileExporter, string key,
            LogController logging)
        {
            var valueFormat = new FileExporterValueFormat(configurationFileExporter.NumberGroupSeparator,
                configurationFileExporter.NumberDecimalSeparator, configurationFileExporter.NumberDecimalDigits,
                configurationFileExporter.DateTimeFormat);
            string createdTemplate;
            switch (configurationFileExporter.ExporterType)
            {
                case ConfigurationFileExporterType.Single:
                    createdTemplate = ExecuteTemplate(configurationFileExporter.BodyTemplate,
                        GetBodyExportDictionary(configurationFileExporter, key, logging), valueFormat, logging);
                    break;
                case ConfigurationFileExporterType.Batch:
                    var headerTemplate = ExecuteTemplate(configurationFileExporter.HeaderTemplate,
                        GetHeaderExportDictionary(configurationFileExporter, key, logging), valueFormat, logging);
                    var bodyTemplate = ExecuteTemplate(configurationFileExporter.BodyTemplate,
                        GetBodyExportDictionary(configurationFileExporter, key, logging), valueFormat, logging);
                    var footerTemplate = ExecuteTemplate(configurationFileExporter.FooterTemplate,
                        GetFooterExportDictionary(configurationFileExporter, key, logging), valueFormat, logging);

                    createdTemplate = headerTemplate + bodyTemplate + footerTemplate;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            logging.WriteLogEntry("Template and data collected");
            SaveFile(configurationFileExporter, key, logging, createdTemplate);
        }

        /// <summary>
        /// Builds one file from many keys inside a started transaction. The header and footer are
        /// filled once with an empty key, and the body is filled once per key. Saving, including
        /// marking every key as handled, happens before the commit.
        /// </summary>
        private void ActivateFileExportForBatch(ConfigurationFileExporter configurationFileExporter, List<string> keys,
            LogController logging)
        {
            try
            {
                Transactions.Start();

                var valueFormat =
                    new FileExporterValueFormat(configurationFileExporter.NumberGroupSeparator,
                    configurationFileExporter.NumberDecimalSeparator, configurationFileExporter.NumberDecimalDigits,
                    configurationFileExporter.DateTimeFormat);

                var headerTemplate = ExecuteTemplate(configurationFileExporter.HeaderTemplate,
                    GetHeaderExportDictionary(configurationFileExporter, string.Empty, logging), valueFormat, logging);

                var bodyTemplate = new StringBuilder();

                for (int i = 0; i < keys.Count; i++)
                {
                    var key = keys[i];

                    bodyTemplate.Append(ExecuteTemplate(configurationFileExporter.BodyTemplate,
                        GetBodyExportDictionary(configurationFileExporter, key, logging), valueFormat, logging));
                    // Puts a line break between body blocks only, never after the last one. For
                    // three keys, two breaks are added.
                    if (configurationFileExporter.AddLineBreakBetweenBody && i != keys.Count - 1)
                    {
                        bodyTemplate.Append(Environment.NewLine);
                    }
                }

                var footerTemplate = ExecuteTemplate(configurationFileExporter.FooterTemplate,
                    GetFooterExportDictionary(configurationFileExporter, string.Empty, logging), valueFormat, logging);

                // The body StringBuilder is converted to text by string concatenation.
                var createdTemplate = headerTemplate + bodyTemplate + footerTemplate;

                logging.WriteLogEntry("Template and data collected");
                SaveFileServerBatch(configurationFileExporter, keys, logging, createdTemplate);

                Transactions.EndAndCommit();
            }
            catch (Exception ex)
            {
                // On failure the transaction is rolled back, and any file found at the destination
                // path is deleted. That also covers a file already moved into place before a
                // failing commit. The error is then rethrown wrapped, with the original as inner
                // exception.
                Transactions.EndAndRollback();
                if (System.IO.File.Exists(configurationFileExporter.SaveFilePath))
                {
                    System.IO.File.Delete(configurationFileExporter.SaveFilePath);
                }

                throw new Exception("Something went wrong during batch. Transaction was rolled back.", ex);
            }
        }

        #region Saving

        /// <summary>
        /// Same sequence as SaveFile, but marks each of the keys as handled. All marking finishes
        /// before the temp file is moved to its destination.
        /// </summary>
        private static void SaveFileServerBatch(ConfigurationFileExporter configurationFileExporter, IEnumerable<string> keys,
            LogController logging, string createdTemplate)
        {
            logging.WriteLogEntry("Testing for write access");
            SaveController.TestForWriteAccess(configurationFileExporter, logging);

            logging.WriteLogEntry("Saving file to temp folder");
            var pathToTemplate =
                SaveController.SaveFileAndReturnTempPath(createdTemplate, configurationFileExporter);

            logging.WriteLogEntry("Saved file to: " + pathToTemplate);

            logging.WriteLogEntry("Running mark as handled");
            foreach (var key in keys)
            {
                MarkAsHandledController.MarkAsHandled(configurationFileExporter, key, logging);
            }
            logging.WriteLogEntry("Mark as handled executed");

            logging.WriteLogEntry("Moving temp file to destination folder");
            SaveController.MoveFileToCorrectLocationAndOpen(configurationFileExporter, pathToTemplate);
            logging.WriteLogEntry("File saved to destination: " + configurationFileExporter.SaveFilePath);
        }

        /// <summary>
        /// The order matters. Write access is checked before anything is written, and the file is
        /// first written to a temp path. The key is marked as handled before the move, so an
        /// exception while marking leaves the file in the temp location rather than at the
        /// destination.
        /// </summary>
        private static void SaveFile(ConfigurationFileExporter configurationFileExporter, string key,
            LogController logging, string createdTemplate)
        {
            logging.WriteLogEntry("Testing for write access");
            SaveController.TestForWriteAccess(configurationFileExporter, logging);

            logging.WriteLogEntry("Saving file to temp folder");
            var pathToTemplate =
                SaveController.SaveFileAndReturnTempPath(createdTemplate, configurationFileExporter);

            logging.WriteLogEntry("Saved file to: " + pathToTemplate);

            logging.WriteLogEntry("Running mark as handled");
            MarkAsHandledController.MarkAsHandled(configurationFileExporter, key, logging);
            logging.WriteLogEntry("Mark as handled executed");

            logging.WriteLogEntry("Moving temp file to destination folder");
            SaveController.MoveFileToCorrectLocationAndOpen(configurationFileExporter, pathToTemplate);
            logging.WriteLogEntry("File saved to destination: " + configurationFileExporter.SaveFilePath);
        }

        #endregion Saving

        /// <summary>
        /// Runs one template through the script parser with the given data dictionary and value
        /// format, and returns the text produced. Parse and execution errors are logged and thrown.
        /// The outer catch wraps them a second time, so callers see the message prefixed with
        /// "Error starting executing template".
        /// </summary>
        public string ExecuteTemplate(string template, Dictionary<string, object> dictionary,
            FileExporterValueFormat fileExporterValueFormat, LogController logging)
        {
            try
            {
                logging.WriteLogEntry("Parsing template");

                // Wraps the template in the SCRIPT/#BEGIN/#END frame the parser expects, with \r
                // as the only line separator. Every \n becomes \r, so a CRLF line end arrives as
                // two \r characters.
                var inp = "SCRIPT\r#BEGIN\r" + template.Replace("\n", "\r") + "\r#END";
                // $[TAB] is replaced before parsing, in any letter case, so the parser already
                // sees real tab characters.
                inp = ReplaceSpecialTemplateSyntax(inp);

                // Passes the text to the parser as a reader: it is encoded as UTF-16 and read back
                // with the same encoding.
                var reader =
                    new System.IO.StreamReader(new System.IO.MemoryStream(Encoding.Unicode.GetBytes(inp)),
                        Encoding.Unicode);
                var par = new ScriptParser(reader, dictionary, new Debugging(), fileExporterValueFormat);

                var root = par.StartParsing();
                reader.Close();

                var sb = new StringBuilder();

                logging.WriteLogEntry("Template parsed");

                // Classes are built and executed only when parsing succeeded. Otherwise the
                // template fails with a generic parse error.
                if (par.Sucess)
                {
                    Root c;
                    {
                        // The StringBuilder is passed in here and read after DoWork as the
                        // template's output.
                        c = LoadClasses.CreateClassFromNode(null, root, sb);
                        logging.WriteLogEntry("Created functions");
                        try
                        {
                            c.DoWork();
                            logging.WriteLogEntry("Template filled with data");
                        }
                        catch (Exception ex)
                        {
                            logging.WriteLogEntry("Error executing template: " + ex);
                            throw new Exception("Error executing template: " + ex.Message, ex);
                        }
                    }
                }
                else
                {
                    logging.WriteLogEntry("Error parsing template");
                    throw new Exception("Error parsing template");
                }

                var result = sb.ToString();
                // Drops exactly one trailing Environment.NewLine that the template run leaves
                // behind, so header, body and footer can be joined without a stray blank line. A
                // result that is only a line break stays unchanged.
                if (result.EndsWith(Environment.NewLine) && result.Length > Environment.NewLine.Length)
                {
                    result = result.Remove(result.Length - Environment.NewLine.Length);
                }
                // $[NEWLINE] is expanded only after the trailing line break is trimmed. A template
                // ending in $[NEWLINE] therefore keeps that final line break.
                result = ReplaceSpecialNewLineSyntax(result);
                return result;
            }
            catch (Exception ex)
            {
                logging.WriteLogEntry("Error starting executing template: " + ex);
                throw new Exception("Error starting executing template: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Replaces every $[NEWLINE] marker, in any letter case, with Environment.NewLine.
        /// </summary>
        private string ReplaceSpecialNewLineSyntax(string run)
        {
            return new Regex(@"\$\[NEWLINE\]", RegexOptions.IgnoreCase).Replace(run, Environment.NewLine);
        }

        /// <summary>
        /// Replaces every $[TAB] marker, in any letter case, with a tab character.
        /// </summary>
        private string ReplaceSpecialTemplateSyntax(string run)
        {
            return new Regex(@"\$\[TAB\]", RegexOptions.IgnoreCase).Replace(run, "\t");
        }

        #region Get Dictionaries

        /// <summary>
        /// Merges the SQL results and the C# results for one section into a single dictionary. The
        /// SQL dictionary is the base, and C# entries are added to it. A C# key that is already
        /// present throws, naming the key and its value, rather than overwriting the SQL value.
        /// </summary>
        private static Dictionary<string, object> GetDictionaryFromSqlAndCSharp(string datacSharp, string dataSql,
            string key, string codeReferences, LogController logging, string callingMethod)
        {
            var dictionary = SqlController.GetDictionaryFromSql(key, dataSql, logging, callingMethod);
            var cSharpDictionary = CShapController.GetHeaderLevelDictionaryFromCSharp(key, datacSharp,
                codeReferences, logging);
            foreach (var item in cSharpDictionary)
            {
                if (!dictionary.ContainsKey(item.Key))
                {
                    dictionary.Add(item.Key, item.Value);
                }
                else
                {
                    throw new Exception(
                        string.Format(
                            "GetDictionaryFromSqlAndCSharp: Key already exist. Please use a different name for: {0} with value: {1}",
                            item.Key, item.Value));
                }
            }
            return dictionary;
        }

        /// <summary>
        /// Header data for the batch header, or for the single-key header in ActivateFileExport. It
        /// passes its own method name as the calling-method label.
        /// </summary>
        private static Dictionary<string, object> GetHeaderExportDictionary(
            ConfigurationFileExporter configurationFileExporter, string key, LogController logging)
        {
            var dataSql = configurationFileExporter.HeaderDataSql;

            return GetDictionaryFromSqlAndCSharp(configurationFileExporter.HeaderDataCSharp, dataSql, key,
                configurationFileExporter.CodeReferences,
                logging, "GetHeaderExportDictionary");
        }

        /// <summary>
        /// Body data is the merged SQL and C# dictionary plus one nested entry per configured body
        /// line. Each nested entry holds that line's own dictionary, stored under the line key in
        /// upper case.
        /// </summary>
        private static Dictionary<string, object> GetBodyExportDictionary(ConfigurationFileExporter configurationFileExporter,
            string key, LogController logging)
        {
            var dataSql = configurationFileExporter.BodyDataSql;
            var dictionary = GetDictionaryFromSqlAndCSharp(configurationFileExporter.BodyDataCSharp, dataSql, key,
                configurationFileExporter.CodeReferences,
                logging, "GetBodyExportDictionary");

            foreach (var bodyLine in configurationFileExporter.BodyLines)
            {
                switch (bodyLine.LineDataType)
                {
                    case ConfigurationFileExporterDataTypes.Sql:
                        var sqlLineDictionary = SqlController.GetLineDictionaryFromSql(key, bodyLine.Data, logging,
                            "GetBodyExportDictionary");

                        // Line keys are stored in upper case, so a key "Lines" is added as
                        // "LINES". A second line with the same key, in any case, hits this check
                        // and throws after logging. The check also throws if a body field already
                        // uses that upper-case name.
                        if (!dictionary.ContainsKey(bodyLine.Key.ToUpperInvariant()))
                        {
                            dictionary.Add(bodyLine.Key.ToUpperInvariant(), sqlLineDictionary);
                        }
                        else
                        {
                            var error =
                                string.Format(
                                    "GetBodyExportDictionary (SQL): Key already exist. Please use a different name for: {0} with value: {1}",
                                    bodyLine.Key, bodyLine.Data);
                            logging.WriteLogEntry(error);
                            throw new Exception(error);
                        }
                        break;
                    case ConfigurationFileExporterDataTypes.CSharp:
                        var cSharpDictionary = CShapController.GetLineDictionaryFromCSharp(key, bodyLine.Data,
                            configurationFileExporter.CodeReferences, logging);

                        if (!dictionary.ContainsKey(bodyLine.Key.ToUpperInvariant()))
                        {
                            dictionary.Add(bodyLine.Key.ToUpperInvariant(), cSharpDictionary);
                        }
                        else
                        {
                            var error =
                                string.Format(
                                    "GetBodyExportDictionary (C#): Key already exist. Please use a different name for: {0} with value: {1}",
                                    bodyLine.Key, bodyLine.Data);
                            logging.WriteLogEntry(error);
                            throw new Exception(error);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            // The count covers top-level entries only; each body line adds one entry, however many
            // rows it contains.
            logging.WriteLogEntry(string.Format("Done collecting data - size of dictionary: {0} (Not including sub lists)",
                dictionary.Count));

            return dictionary;
        }

        /// <summary>
        /// Footer counterpart of GetHeaderExportDictionary, using the footer SQL and C# data.
        /// </summary>
        private static Dictionary<string, object> GetFooterExportDictionary(
            ConfigurationFileExporter configurationFileExporter, string key, LogController logging)
        {
            var dataSql = configurationFileExporter.FooterDataSql;

            return GetDictionaryFromSqlAndCSharp(configurationFileExporter.FooterDataCSharp, dataSql, key,
                configurationFileExporter.CodeReferences,
                logging, "GetFooterExportDictionary");
        }

        #endregion

        #endregion
    }
}
