/*
 * Moves a universal function configuration between the configuration form's data source, XML files
 * and the database records of the user-defined object. In each direction the shared header fields
 * (code, name, remarks, category, function type) are handled first. Function is then parsed as an
 * integer and the type-specific part goes to that type's own ImportExportController. Export reads
 * the form and writes XML, Import reads XML and fills the form, and Duplicate copies the form into
 * a new record. ImportAll adds many parsed configurations to the database, renumbering some and
 * replacing stored ones after a file backup. XmlStructure holds the header element names that
 * reading and writing share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using SBO.UI.FormItems;
using SBO.UI;
using UniversalFunctions.Model;
using System.Xml;

namespace UniversalFunctions.Control
{
    /// <summary>
    /// Holds no fields: all state lives in the form, the XML files and the database records reached
    /// through the other controllers, so calls need no setup order.
    /// </summary>
    public static class ImportExportController
    {
        #region Get form data

        /// <summary>
        /// Get's the current values from the form.
        /// </summary>
        /// <param name="eventForm"></param>
        private static Configuration GetFormData(B1Form eventForm)
        {
            // Starts from an empty instance, so the sections of the other function types keep
            // whatever the empty instance gives them; only the section that matches the type is
            // replaced below.
            Configuration configuration = Configuration.CreateEmptyInstance();

            // The column names read here must match those written by SetFormData and by
            // UdoController.AddUdoObject.
            var buds = eventForm.DBDatasources["@BOY_41_FUNCTIONS"];

            configuration.Code = buds.GetValueAsString("Code");
            configuration.Function = buds.GetValueAsString("U_BOY_FUNC");
            configuration.Name = buds.GetValueAsString("Name");
            configuration.Remarks = buds.GetValueAsString("U_BOY_RMKS");
            configuration.Category = buds.GetValueAsString("U_BOY_CATE");

            // An empty function type means no type is chosen yet, so only the header fields are
            // returned.
            if (configuration.Function != string.Empty)
            {
                // Function holds the type number as text, and Convert.ToInt32 accepts leading
                // zeros, so "00000005" gives 5; a non-numeric value throws FormatException, which
                // is not caught in this method.
                var type = Convert.ToInt32(configuration.Function);
                // A number that matches no case leaves every type-specific section as the empty
                // instance created it.
                switch (type)
                {
                    case UniversalFunctionTypes.ContentCreator:
                        // Some readers also take the form because part of their data sits in
                        // matrices rather than in the header data source; the MustHaveValue reader
                        // takes only the form.
                        configuration.ContentCreator = Functions.ContentCreator.Control.ImportExportController.GetFormData(eventForm, buds);
                        break;
                    case UniversalFunctionTypes.ExternalLauncher:
                        configuration.ExternalLauncher = Functions.ExternalLauncher.Control.ImportExportController.GetFormData(buds);
                        break;
                    case UniversalFunctionTypes.Macro:
                        configuration.Macro = Functions.Macro.Control.ImportExportController.GetFormData(buds);
                        break;
                    case UniversalFunctionTypes.Message:
                        configuration.Message = Functions.Message.Control.ImportExportController.GetFormData(buds);
                        break;
                    case UniversalFunctionTypes.MustHaveValue:
                        configuration.MustHaveSpecificValue = Functions.MustHaveValue.Control.ImportExportController.GetFormData(eventForm);
                        break;
                    case UniversalFunctionTypes.SqlReport:
                        configuration.SqlReport = Functions.SqlReport.Control.ImportExportController.GetFormData(buds);
                        break;
                    case UniversalFunctionTypes.CrystalReport:
                        configuration.CrystalReport = Functions.CrystalReport.Control.ImportExportController.GetFormData(eventForm, buds);
                        break;
                    case UniversalFunctionTypes.LineLoop:
                        configuration.LineLoop = Functions.LineLoop.Control.ImportExportController.GetFormData(eventForm, buds);
                        break;
                    case UniversalFunctionTypes.DynamicCode:
                        configuration.DynamicCode = Functions.DynamicCode.Control.ImportExportController.GetFormData(buds);
                        break;
                    case UniversalFunctionTypes.FileExporter:
                        configuration.FileExporter = Functions.FileExporter.Control.ImportExportController.GetFormData(eventForm, buds);
                        break;
                    case UniversalFunctionTypes.FileImporter:
                        configuration.FileImporter = Functions.FileImporter.Control.ImportExportController.GetFormData(buds);
                        break;
                    case UniversalFunctionTypes.Dashboard:
                        configuration.Dashboard = Functions.Dashboard.Control.ImportExportController.GetFormData(eventForm, buds);
                        break;
                }
            }

            return configuration;
        }

        #endregion

        #region Set form data
 
        /// <summary>
        /// Sets the current values of the This instance.
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="comboTypeUid">The uid of the combo type item.</param>
        /// <param name="matrixLineLoopSqlUid">The uid of the matrix item for the linelooop sql.</param>
        /// <param name="matrixLineLoopFinalResultUid">The uid of the matrix item for the linelooop finalresult.</param>
        /// <param name="matrixCrystalReportUid">The uid of the matrix item for the crystal report parameters.</param>
        /// <param name="matrixContentCreatorUid">The uid of the matrix item for the contentcreator lines.</param>
        /// <param name="matrixMustHaveSpecificValueUid">The uid of the matrix item for the mustnhavespecificvalue lines.</param>
        /// <param name="matrixDashboardUid">The uid of the matrix item for the dashboard panels.</param>
        private static void SetFormData(B1Form eventForm, string comboTypeUid, string matrixLineLoopSqlUid, string matrixLineLoopFinalResultUid, string matrixCrystalReportUid, string matrixContentCreatorUid, string matrixMustHaveSpecificValueUid, string matrixDashboardUid, UniversalFunctions.Model.Configuration configuration)
        {
            // Any failure, including a non-numeric type or an error in a type-specific writer, is
            // rethrown as a plain Exception that carries only the original message inside its own
            // text.
            try
            {
                var buds = eventForm.DBDatasources["@BOY_41_FUNCTIONS"];

                // Header values are written before the type check so they reach the form even when
                // the function type is empty.
                buds.SetValue("Code", configuration.Code);
                buds.SetValue("Name", configuration.Name);
                buds.SetValue("U_BOY_RMKS", configuration.Remarks);
                buds.SetValue("U_BOY_CATE", configuration.Category);
                buds.SetValue("U_BOY_FUNC", configuration.Function);

                // An unknown category only shows a message box; the value stays set and loading
                // goes on.
                if( !string.IsNullOrEmpty(configuration.Category) && !Shared.Control.ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
                {
                    SBO.UI.Notification.MessageBox(String.Format(LRF.Translation.CategoryWithCodeDoesNotExistInThisDatabase, configuration.Category));
                }
                
                if (configuration.Function != string.Empty)
                {
                    var type = Convert.ToInt32(configuration.Function);
                    // Combo values are eight-digit zero-padded strings: type 5 becomes "00000005",
                    // so the right entry is selected whether or not Function was stored with
                    // padding.
                    eventForm.ComboBoxes[comboTypeUid].SelectByValue(type.ToString().PadLeft(8, '0'));
                    // The pane level is set to the type number itself, so each type shows the pane
                    // that has the same number.
                    eventForm.PaneLevel = type;
                    // Combo selection and pane level are set before the type-specific writers run,
                    // so those writers fill the pane that is already shown.
                    switch (type)
                    {
                        case UniversalFunctionTypes.ContentCreator:
                            Functions.ContentCreator.Control.ImportExportController.SetFormData(eventForm, buds, matrixContentCreatorUid, configuration.ContentCreator);
                            break;
                        case UniversalFunctionTypes.ExternalLauncher:
                            Functions.ExternalLauncher.Control.ImportExportController.SetFormData(buds, configuration.ExternalLauncher);
                            break;
                        case UniversalFunctionTypes.Macro:
                            Functions.Macro.Control.ImportExportController.SetFormData(buds, configuration.Macro);
                            break;
                        case UniversalFunctionTypes.Message:
                            Functions.Message.Control.ImportExportController.SetFormData(buds, configuration.Message);
                            break;
                        case UniversalFunctionTypes.MustHaveValue:
                            Functions.MustHaveValue.Control.ImportExportController.SetFormData(eventForm, matrixMustHaveSpecificValueUid, configuration.MustHaveSpecificValue);
                            break;
                        case UniversalFunctionTypes.SqlReport:
                            Functions.SqlReport.Control.ImportExportController.SetFormData(buds, configuration.SqlReport);
                            break;
                        case UniversalFunctionTypes.CrystalReport:
                            Functions.CrystalReport.Control.ImportExportController.SetFormData(eventForm, buds, matrixCrystalReportUid, configuration.CrystalReport);
                            break;
                        case UniversalFunctionTypes.LineLoop:
                            Functions.LineLoop.Control.ImportExportController.SetFormData(eventForm, buds, matrixLineLoopSqlUid, matrixLineLoopFinalResultUid, configuration.LineLoop);
                            break;
                        case UniversalFunctionTypes.DynamicCode:
                            Functions.DynamicCode.Control.ImportExportController.SetFormData(buds, configuration.DynamicCode);
                            break;
                        case UniversalFunctionTypes.FileExporter:
                            Functions.FileExporter.Control.ImportExportController.SetFormData(eventForm, buds, configuration.FileExporter);
                            break;
                        case UniversalFunctionTypes.FileImporter:
                            Functions.FileImporter.Control.ImportExportController.SetFormData(buds, configuration.FileImporter);
                            break;
                        case UniversalFunctionTypes.Dashboard:
                            Functions.Dashboard.Control.ImportExportController.SetFormData(eventForm, buds, matrixDashboardUid, configuration.Dashboard);
                            break;
                    }
                    // Update runs once, after the header and all type-specific values and matrices
                    // are set, and is skipped when no function type is set.
                    eventForm.Update();
                }
            }
            catch (Exception ex)
            {
                // The wrapped message reads "Error setting data (...)" with the original message
                // inside the brackets.
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        #endregion

        #region Get xml data

        /// <summary>
        /// Checks a file if it is an universal function
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static bool IsUniversalFunction(string path)
        {
            // Clearing XmlResolver stops the parser from fetching external DTDs or entities that
            // the file refers to.
            var doc = new XmlDocument { XmlResolver = null };
            try
            {
                doc.Load(path);
                // GetElementsByTagName searches the whole document, so the marker element counts
                // even when it is not the document's root.
                return doc.GetElementsByTagName(XmlStructure.Root).Count > 0;
            }
            catch
            {
                // Any failure to open or parse the file, such as a missing file or malformed XML,
                // yields false instead of an exception.
                return false;
            }
        }

        /// <summary>
        /// Gets an instance of this class from a XML file.
        /// </summary>
        /// <param name="path">The file path</param>
        /// <returns>A configuration instance</returns>
        public static Configuration GetXmlData(string path)
        {
            // Header elements missing from the file keep the values of the empty instance.
            Configuration configuration = Configuration.CreateEmptyInstance();

            try
            {
                var doc = new XmlDocument { XmlResolver = null };
                doc.Load(path);

                // The marker check is repeated here because Import calls this method directly,
                // without IsUniversalFunction; the thrown message is then wrapped by the catch
                // below.
                if (doc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid Universal Function Configuration");
                }

                // Only the first marker element and its direct children are read; unknown element
                // names are ignored, and a header element that appears twice keeps its last value.
                var root = doc.GetElementsByTagName(XmlStructure.Root)[0];
                for (var i = 0; i < root.ChildNodes.Count; i++)
                {
                    switch (root.ChildNodes[i].Name)
                    {
                        case XmlStructure.Code:
                            configuration.Code = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.Name:
                            configuration.Name = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.Remarks:
                            configuration.Remarks = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.Category:
                            configuration.Category = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.FunctionType:
                            configuration.Function = root.ChildNodes[i].InnerText;
                            break;
                    }
                }

                // With an empty function type the result holds only header fields.
                if (configuration.Function != string.Empty)
                {
                    var type = Convert.ToInt32(configuration.Function);
                    switch (type)
                    {
                        case UniversalFunctionTypes.ContentCreator:
                            // Each type-specific reader gets the whole XmlDocument rather than the
                            // root node and finds its own elements in it.
                            configuration.ContentCreator = Functions.ContentCreator.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.ExternalLauncher:
                            configuration.ExternalLauncher = Functions.ExternalLauncher.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.Macro:
                            configuration.Macro = Functions.Macro.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.Message:
                            configuration.Message = Functions.Message.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.MustHaveValue:
                            configuration.MustHaveSpecificValue = Functions.MustHaveValue.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.SqlReport:
                            configuration.SqlReport = Functions.SqlReport.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.CrystalReport:
                            configuration.CrystalReport = Functions.CrystalReport.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.LineLoop:
                            configuration.LineLoop = Functions.LineLoop.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.DynamicCode:
                            configuration.DynamicCode = Functions.DynamicCode.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.FileExporter:
                            configuration.FileExporter = Functions.FileExporter.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.FileImporter:
                            configuration.FileImporter = Functions.FileImporter.Control.ImportExportController.GetXmlData(doc);
                            break;
                        case UniversalFunctionTypes.Dashboard:
                            configuration.Dashboard = Functions.Dashboard.Control.ImportExportController.GetXmlData(doc);
                            break;
                    }
                }

                return configuration;
            }
            catch (Exception ex)
            {
                // Both the failed marker check and any error from a reader or from Convert.ToInt32
                // end up as one "Error parsing XML File (...)" message.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Sets the current instance in a given file path
        /// </summary>
        /// <param name="path">The file path</param>
        /// <param name="configuration"></param>
        private static void SetXmlData(string path, Configuration configuration)
        {
            // The writer creates or overwrites the file at path, encodes text with
            // Encoding.Default and, through Indented formatting, puts each element on its own
            // line.
            var writer = new XmlTextWriter(path, System.Text.Encoding.Default)
                             {
                                 Formatting = Formatting.Indented
                             };

            // The root element stays open so the type-specific writers below add their elements
            // inside it.
            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);

            // GetXmlData matches header elements by name, so reading does not depend on this
            // order.
            writer.WriteElementString(XmlStructure.Code, configuration.Code);
            writer.WriteElementString(XmlStructure.Name, configuration.Name);
            writer.WriteElementString(XmlStructure.Remarks, configuration.Remarks);
            writer.WriteElementString(XmlStructure.Category, configuration.Category);
            writer.WriteElementString(XmlStructure.FunctionType, configuration.Function);

            // With an empty function type the file holds only the header elements.
            if (configuration.Function != string.Empty)
            {
                var type = Convert.ToInt32(configuration.Function);
                switch (type)
                {
                    case UniversalFunctionTypes.ContentCreator:
                        Functions.ContentCreator.Control.ImportExportController.SetXmlData(writer, configuration.ContentCreator);
                        break;
                    case UniversalFunctionTypes.ExternalLauncher:
                        Functions.ExternalLauncher.Control.ImportExportController.SetXmlData(writer, configuration.ExternalLauncher);
                        break;
                    case UniversalFunctionTypes.Macro:
                        Functions.Macro.Control.ImportExportController.SetXmlData(writer, configuration.Macro);
                        break;
                    case UniversalFunctionTypes.Message:
                        Functions.Message.Control.ImportExportController.SetXmlData(writer, configuration.Message);
                        break;
                    case UniversalFunctionTypes.MustHaveValue:
                        Functions.MustHaveValue.Control.ImportExportController.SetXmlData(writer, configuration.MustHaveSpecificValue);
                        break;
                    case UniversalFunctionTypes.SqlReport:
                        Functions.SqlReport.Control.ImportExportController.SetXmlData(writer, configuration.SqlReport);
                        break;
                    case UniversalFunctionTypes.CrystalReport:
                        Functions.CrystalReport.Control.ImportExportController.SetXmlData(writer, configuration.CrystalReport);
                        break;
                    case UniversalFunctionTypes.LineLoop:
                        Functions.LineLoop.Control.ImportExportController.SetXmlData(writer, configuration.LineLoop);
                        break;
                    case UniversalFunctionTypes.DynamicCode:
                        Functions.DynamicCode.Control.ImportExportController.SetXmlData(writer, configuration.DynamicCode);
                        break;
                    case UniversalFunctionTypes.FileExporter:
                        Functions.FileExporter.Control.ImportExportController.SetXmlData(writer, configuration.FileExporter);
                        break;
                    case UniversalFunctionTypes.FileImporter:
                        Functions.FileImporter.Control.ImportExportController.SetXmlData(writer, configuration.FileImporter);
                        break;
                    case UniversalFunctionTypes.Dashboard:
                        Functions.Dashboard.Control.ImportExportController.SetXmlData(writer, configuration.Dashboard);
                        break;
                }
            }

            // WriteEndDocument closes every element still open, including the root; Close then
            // releases the file.
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        #endregion

        #region Import / Export

        /// <summary>
        /// Export
        /// </summary>
        /// <param name="eventForm"></param>
        /// <param name="path"></param>
        public static void Export(B1Form eventForm, string path)
        {
            // The exported values come from the form's data source, not from a new read of the
            // database.
            Configuration configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>
        /// Writes one file per configuration into folder, creating the folder first if it does not
        /// exist.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<Configuration> configurations)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var configuration in configurations)
            {
                // Two configurations with the same code and name get the same file name, so the
                // later file overwrites the earlier one.
                string fileName = String.Format("UniversalFunction - {0} - {1}.xml", configuration.Code, configuration.Name);
                fileName = MakeNameFileSafe(fileName);
                // Folder and file name are joined with a backslash, e.g. "C:\Out" and
                // "UniversalFunction - 12 - A_B.xml" give "C:\Out\UniversalFunction - 12 -
                // A_B.xml".
                SetXmlData(string.Format("{0}\\{1}", folder, fileName), configuration);
            }
        }

        /// <summary>
        /// Replaces every character that Path.GetInvalidFileNameChars lists with an underscore.
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            // Aggregate starts from the original name and replaces one invalid character after
            // another, so on Windows "A/B:C" becomes "A_B_C".
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Duplicate
        /// </summary>
        /// <param name="eventForm">The event form.</param>
        /// <param name="comboTypeUid">The uid of the combo type item.</param>
        /// <param name="matrixLineLoopSqlUid">The uid of the matrix item for the linelooop sql.</param>
        /// <param name="matrixLineLoopFinalResultUid">The uid of the matrix item for the linelooop finalresult.</param>
        /// <param name="matrixCrystalReportUid">The uid of the matrix item for the crystal report parameters.</param>
        /// <param name="matrixContentCreatorUid">The uid of the matrix item for the contentcreator lines.</param>
        /// <param name="matrixMustHaveSpecificValueUid">The uid of the matrix item for the mustnhavespecificvalue lines.</param>
        /// <param name="matrixDashboardUid">The uid of the matrix item for the dashboard panels.</param>
        public static void Duplicate(B1Form eventForm, string comboTypeUid, string matrixLineLoopSqlUid, string matrixLineLoopFinalResultUid, string matrixCrystalReportUid, string matrixContentCreatorUid, string matrixMustHaveSpecificValueUid, string matrixDashboardUid)
        {
            // The values are read before switching to add mode and then written back, so the new
            // record starts with all data of the current one, Code included.
            var configuration = GetFormData(eventForm);
            // Switching first means SetFormData fills a record in add mode instead of changing the
            // one that is loaded.
            eventForm.SwitchToAdd();
            SetFormData(eventForm, comboTypeUid, matrixLineLoopSqlUid, matrixLineLoopFinalResultUid, matrixCrystalReportUid, matrixContentCreatorUid, matrixMustHaveSpecificValueUid, matrixDashboardUid, configuration);
        }

        /// <summary>
        /// Import
        /// </summary>
        /// <param name="path">The file path</param>
        /// <param name="eventForm">The event form.</param>
        /// <param name="comboTypeUid">The uid of the combo type item.</param>
        /// <param name="matrixLineLoopSqlUid">The uid of the matrix item for the linelooop sql.</param>
        /// <param name="matrixLineLoopFinalResultUid">The uid of the matrix item for the linelooop finalresult.</param>
        /// <param name="matrixCrystalReportUid">The uid of the matrix item for the crystal report parameters.</param>
        /// <param name="matrixContentCreatorUid">The uid of the matrix item for the contentcreator lines.</param>
        /// <param name="matrixMustHaveSpecificValueUid">The uid of the matrix item for the mustnhavespecificvalue lines.</param>
        /// <param name="matrixDashboardUid">The uid of the matrix item for the dashboard panels.</param>
        public static void Import(string path, B1Form eventForm, string comboTypeUid, string matrixLineLoopSqlUid, string matrixLineLoopFinalResultUid, string matrixCrystalReportUid, string matrixContentCreatorUid, string matrixMustHaveSpecificValueUid, string matrixDashboardUid)
        {
            // The file is parsed completely before the form is touched, so a parse error leaves
            // the form unchanged.
            var configuration = GetXmlData(path);
            SetFormData(eventForm, comboTypeUid, matrixLineLoopSqlUid, matrixLineLoopFinalResultUid, matrixCrystalReportUid, matrixContentCreatorUid, matrixMustHaveSpecificValueUid, matrixDashboardUid, configuration);
        }
        
        /// <summary>
        /// configurations maps each parsed configuration to whether it needs a new code, and every
        /// one of them is added as a new record. overwriteConfigurations replace stored records,
        /// each step in its own transaction, and this step runs only when directoryPath is not
        /// null. The result tells whether the user cancelled and holds the old-to-new code pairs.
        /// </summary>
        public static ImportResult ImportAll(Dictionary<Configuration, bool> configurations, List<Configuration> overwriteConfigurations, string directoryPath)
        {
            try
            {
                var newCodeMappings = new List<KeyValuePair<string, string>>();
                // Codes of entries kept as they are (flag false) are reserved first, so renumbered
                // entries are not given them.
                var usedCodes = configurations
                    .Where(x => !x.Value)
                    .Select(configuration => configuration.Key.Code)
                    .ToList();

                // Add the to be overwritten codes to the used codes to prevent numbering collisions
                usedCodes.AddRange(overwriteConfigurations.Select(x => x.Code));

                // The Key objects are changed in place, so the caller's Configuration instances
                // carry the new codes afterwards.
                foreach (var configuration in configurations.Where(x => x.Value))
                {
                    if (configuration.Value)
                    {
                        var originalCode = configuration.Key.Code;
                        // When nothing is reserved yet, GetNextCode gets null instead of an empty
                        // list; each new code is then added to usedCodes so later calls are given
                        // it too.
                        var newCode = (usedCodes.Count == 0) ? ConfigurationController.GetNextCode(null) : ConfigurationController.GetNextCode(usedCodes);
                        usedCodes.Add(newCode);
                        configuration.Key.Code = newCode;
                        // Each pair holds the original code first and the new code second, in the
                        // order the entries were renumbered.
                        newCodeMappings.Add(new KeyValuePair<string, string>(originalCode, newCode));
                    }
                }

                // Once the user declines to go on after an error, cancel stops both remaining
                // loops; records already added stay in the database.
                var cancel = false;
                // Every entry is added, renumbered or not; the flag only decided whether its code
                // changed.
                foreach (var configuration in configurations)
                {
                    if (cancel)
                    {
                        break;
                    }
                    try
                    {
                        // assignNewCode is false because the codes were already settled above.
                        UdoController.AddUdoObject(configuration.Key, false);

                    }
                    catch (Exception ex)
                    {
                        // The prompt gets the code, the error message and a newline as format
                        // arguments; answering no sets cancel, and the loop stops at its next
                        // pass.
                        if (!SBO.UI.Notification.Prompt(string.Format(LRF.Translation.ErrorDuringImportOfUfContinueImport, configuration.Key.Code, ex.Message, Environment.NewLine)))
                        {
                            cancel = true;
                        }
                    }
                }

                if (directoryPath != null)
                {
                    // One backup folder per run, named after the current time in invariant
                    // culture, with its slashes and colons turned into underscores by
                    // MakeNameFileSafe.
                    var backupDirectoryPath = directoryPath + "\\Orginal_" + MakeNameFileSafe(DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));

                    foreach (var configuration in overwriteConfigurations)
                    {
                        if (cancel)
                        {
                            break;
                        }
                        string backupFilePath = null;
                        try
                        {
                            // The stored record must match both code and function type; when none
                            // does, nothing is backed up or removed, no transaction starts, and
                            // the configuration is just added.
                            var currentSaved = ConfigurationController.GetConfigurations().FirstOrDefault(x => x.Value.Code == configuration.Code && x.Value.Function == configuration.Function).Value;
                            if (currentSaved != null)
                            {
                                //Save to File backup
                                SBO.DI.Transactions.Start();
                                // The backup folder is created only when a stored record is
                                // actually replaced.
                                if (!Directory.Exists(backupDirectoryPath))
                                {
                                    Directory.CreateDirectory(backupDirectoryPath);
                                }
                                // Backup files use the same naming scheme as ExportAll.
                                var fileName = MakeNameFileSafe(String.Format("UniversalFunction - {0} - {1}.xml", configuration.Code, configuration.Name));
                                backupFilePath = string.Format("{0}\\{1}", backupDirectoryPath, fileName);
                                // The backup holds the stored record, not the imported one, and is
                                // written before the removal so the old data remains on disk.
                                SetXmlData(backupFilePath, currentSaved);

                                //Remove
                                var doc = new SBO.DI.B1UserObjectMasterData("BOY_41_FUNCTIONS");
                                // The stored record is loaded by its code and removed, so the
                                // imported one can be added with the same code.
                                doc.GetByKey(currentSaved.Code);
                                doc.Remove();
                            }

                            UdoController.AddUdoObject(configuration, false);

                            // A commit is needed only when a transaction was started, which
                            // happens only when a stored record was replaced.
                            if (SBO.DI.Transactions.InTransAction)
                            {
                                SBO.DI.Transactions.EndAndCommit();
                            }
                        }
                        catch (Exception ex)
                        {
                            // On failure the removal is rolled back and the backup file is
                            // deleted, because the stored record still exists; File.Exists returns
                            // false for a null path, which covers a failure before the path was
                            // set.
                            if (SBO.DI.Transactions.InTransAction)
                            {
                                SBO.DI.Transactions.EndAndRollback();
                                if (File.Exists(backupFilePath))
                                {
                                    File.Delete(backupFilePath);
                                }
                            }

                            // Same prompt as for new records; answering no stops the overwrite
                            // loop.
                            if (!SBO.UI.Notification.Prompt(string.Format(LRF.Translation.ErrorDuringImportOfUfContinueImport, configuration.Code, ex.Message, Environment.NewLine)))
                            {
                                cancel = true;
                            }
                        }
                    }
                }

                // Canceled is true only when the user answered no to one of the prompts.
                return new ImportResult(cancel, newCodeMappings);
            }
            finally
            {
                // Running Refresh in finally brings ConfigurationController up to date after
                // partial changes, even when an exception leaves this method.
                ConfigurationController.Refresh();
            }
        }

        /// <summary>
        /// Lists only the files directly inside folderPath. Each file is loaded once by the test
        /// and again by the parse, and a file that passes the test but then fails to parse throws
        /// and ends the whole call.
        /// </summary>
        public static List<Configuration> GetConfigurationsFromFolder(string folderPath)
        {
            return Directory.GetFiles(folderPath).Where(IsUniversalFunction).Select(GetXmlData).ToList();
        }

        #endregion

        #region XML Structure

        /// <summary>
        /// Structure of XML import/export
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1815:OverrideEqualsAndOperatorEqualsOnValueTypes")]
        struct XmlStructure
        {
            /// <summary>
            /// Marker element by which IsUniversalFunction and GetXmlData recognise a file;
            /// changing it or the names below makes files written before the change unreadable.
            /// </summary>
            public const string Root = "BOY_UNIVERSALFUNCTION";

            /// <summary>
            /// The main configuration code
            /// </summary>
            public const string Code = "Code";

            /// <summary>
            /// The main configuration name
            /// </summary>
            public const string Name = "Name";

            /// <summary>
            /// The main configuration remarks
            /// </summary>
            public const string Remarks = "Remarks";

            /// <summary>
            /// The category the function possibly belongs to
            /// </summary>
            public const string Category = "Category";

            /// <summary>
            /// The main configuration function
            /// </summary>
            public const string FunctionType = "FunctionType";
        }

        #endregion
    }
}
