/*
 * Moves multi button configurations between the open form's DB data sources, the
 * MultiButtonConfiguration model, XML files and the BOY_99_MBC user-defined object with its
 * BOY_99_MBCL lines. GetFormData and SetFormData read from and write to the form, GetXmlData and
 * SetXmlData read and write files, and both XML directions use the XmlStructure tag names, so an
 * exported file can be imported again. Bulk import assigns new codes where asked, adds each
 * configuration as a UDO record, and refreshes the multi button cache and event filter afterwards.
 * A universal function that does not exist is reported but still stored.
 */
namespace FunctionButtons.Control
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;

    using FunctionButtons.LRF;
    using FunctionButtons.Model;

    using SBO.Businesslogic;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.FormItems;

    using UniversalFunctions.Control;

    public static class MultiButtonImportExportController
    {
        /// <summary>
        /// Reads the header from the form's current record and replaces its Lines with all line
        /// records from the form.
        /// </summary>
        private static MultiButtonConfiguration GetFormData(B1Form eventForm)
        {
            var output = B1DBDatasource.ObjectGenerator<MultiButtonConfiguration>.GetCurrentRecord(eventForm);
            output.Lines = B1DBDatasource.ObjectGenerator<MultiButtonConfigurationLine>.GetRecords(eventForm);
            return output;
        }

        /// <summary>
        /// Overwrites the form's header Code and Name, replaces all lines with the configuration's
        /// lines, then reloads the matrix. The form is frozen while the data sources change and is
        /// unfrozen on both success and failure; a failure is rethrown with only the original
        /// message kept.
        /// </summary>
        private static void SetFormData(B1Form eventForm, MultiButtonConfiguration configuration, string matrixLineUid)
        {
            try
            {
                eventForm.Freeze();
                B1DBDatasource mainDatasource = eventForm.DBDatasources["@BOY_99_MBC"];
                mainDatasource.SetValue("Code", configuration.Code);
                mainDatasource.SetValue("Name", configuration.Name);

                B1DBDatasource childDatasource = eventForm.DBDatasources["@BOY_99_MBCL"];
                // Clearing first leaves the form with exactly the configuration's lines and none
                // from before.
                childDatasource.Clear();

                var currentRow = 0;
                foreach (var line in configuration.Lines)
                {
                    // Rows are inserted at indexes 0, 1, 2 and so on, which keeps the
                    // configuration's line order.
                    childDatasource.InsertRecord(currentRow);
                    childDatasource.SetValue("U_BOY_CAP", currentRow, line.Caption);
                    childDatasource.SetValue("U_BOY_TYPE", currentRow, line.Function);

                    var universalFunction = line.UniversalFunction;
                    // A universal function that does not exist triggers a message box, but the
                    // value is still written.
                    if (!string.IsNullOrEmpty(universalFunction) && !UniversalFunctionController.ExistUniversalFunction(universalFunction))
                    {
                        Notification.MessageBox(string.Format(Translation.UniversalFunctionOnLinelevelDoesNotExist, universalFunction));
                    }

                    childDatasource.SetValue("U_BOY_UF", currentRow, universalFunction);

                    currentRow++;
                }

                B1Matrix matrix = eventForm.Matrixes[matrixLineUid];
                matrix.LoadFromDataSource();
                // Row numbers are rebuilt after loading so the matrix headers match the new rows.
                matrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.RemoveAll);
                eventForm.UnFreeze();
                eventForm.Update();
            }
            catch (Exception exception)
            {
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + exception.Message + ")");
            }
        }

        /// <summary>
        ///    Reads a multi button configuration from the given xml file. 
        /// </summary>
        /// <param name="path">
        ///   The path of the file to import from
        /// </param>
        /// <returns>
        ///    The configuration read from the given xml file
        /// </returns>
        public static MultiButtonConfiguration GetXmlData(string path)
        {
            // Starting from an empty configuration means elements missing from the file keep their
            // default values.
            var newConfiguration = MultiButtonConfiguration.CreateEmptyConfiguration();

            try
            {
                XmlDocument document;
                try
                {
                    // With XmlResolver set to null, external references such as DTDs are not
                    // fetched during loading.
                    document = new XmlDocument { XmlResolver = null }; 
                    document.Load(path);
                }
                catch
                {
                    // Any load failure is reported as an invalid file, and the outer catch wraps
                    // it again as "Error parsing XML File (The file ... is not a valid xml file)".
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                if (document.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                // Only direct children of the first root element are read as header values; tag
                // names are matched case-sensitively and unknown tags are ignored.
                var configurationElement = document.GetElementsByTagName(XmlStructure.Root)[0];
                for (var n = 0; n < configurationElement.ChildNodes.Count; n++)
                {
                    var value = configurationElement.ChildNodes[n].InnerText;
                    switch (configurationElement.ChildNodes[n].Name)
                    {
                        case XmlStructure.Code:
                            newConfiguration.Code = value;
                            break;
                        case XmlStructure.Name:
                            newConfiguration.Name = value;
                            break;
                    }
                }

                // Line elements are found anywhere in the document, not only under Lines, and each
                // one becomes a line in document order.
                var lines = document.GetElementsByTagName(XmlStructure.Line).Cast<XmlNode>();
                foreach (var line in lines)
                {
                    var newLine = MultiButtonConfigurationLine.CreateEmpty();

                    for (var m = 0; m < line.ChildNodes.Count; m++)
                    {
                        var value = line.ChildNodes[m].InnerText;
                        switch (line.ChildNodes[m].Name)
                        {
                            case XmlStructure.Caption:
                                newLine.Caption = value;
                                break;
                            case XmlStructure.Function:
                                newLine.Function = value;
                                break;
                            case XmlStructure.UniversalFunction:
                                newLine.UniversalFunction = value;
                                break;
                        }
                    }

                    newConfiguration.Lines.Add(newLine);
                }

                return newConfiguration;
            }
            catch (Exception exception)
            {
                throw new Exception("Error parsing XML File (" + exception.Message + ")");
            }
        }

        /// <summary>
        /// Writes the layout that GetXmlData reads: root, Code, Name, then Lines with one Line per
        /// configuration line holding Caption, Function and UniversalFunction. An existing file at
        /// path is overwritten.
        /// </summary>
        private static void SetXmlData(string path, MultiButtonConfiguration configuration)
        {
            var xmlDocument = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };
            xmlDocument.WriteStartDocument();
            xmlDocument.WriteStartElement(XmlStructure.Root);
            xmlDocument.WriteElementString(XmlStructure.Code, configuration.Code);
            xmlDocument.WriteElementString(XmlStructure.Name, configuration.Name);
            xmlDocument.WriteStartElement(XmlStructure.Lines);
            foreach (var line in configuration.Lines)
            {
                xmlDocument.WriteStartElement(XmlStructure.Line);
                xmlDocument.WriteElementString(XmlStructure.Caption, line.Caption);
                xmlDocument.WriteElementString(XmlStructure.Function, line.Function);
                xmlDocument.WriteElementString(XmlStructure.UniversalFunction, line.UniversalFunction);
                xmlDocument.WriteEndElement();
            }

            // WriteEndDocument closes the Lines and root elements that are still open.
            xmlDocument.WriteEndDocument();
            xmlDocument.Flush();
            xmlDocument.Close();
        }

        public static void Export(B1Form eventForm, string path)
        {
            var configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>
        /// Writes each configuration to its own file in folder and creates the folder if needed.
        /// For Code MB1 and Name Sales/Ops the file is "MultiButton - MB1 - MB1 (Sales_Ops).xml",
        /// because / is not allowed in file names. Configurations that produce the same file name
        /// overwrite each other.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<MultiButtonConfiguration> configurationsToExport)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var configuration in configurationsToExport)
            {
                var fileName = string.Format("MultiButton - {0} - {1} ({2}).xml", configuration.Code, configuration.Code, configuration.Name);
                var safeFileName = MakeNameFileSafe(fileName);
                SetXmlData(string.Format("{0}\\{1}", folder, safeFileName), configuration);
            }
        }

        /// <summary>
        /// Imports configurations; a true value asks for a new code and false keeps the file's
        /// code. All codes are reassigned before anything is added, which changes each affected
        /// configuration's Code and records the old-new pair. Each configuration is then added, and
        /// the cache and event filter are refreshed in finally, even when an exception escapes.
        /// </summary>
        public static ImportResult ImportAll(Dictionary<MultiButtonConfiguration, bool> configurations)
        {
            try
            {
                var canceled = false;
                var changedCodes = new List<KeyValuePair<string, string>>();

                var newCodes = configurations.Where(x => x.Value == false).Select(configuration => configuration.Key.Code).ToList();
                foreach (var toBeAdded in configurations.Where(x => x.Value).Where(x => x.Value))
                {
                    var oldCode = toBeAdded.Key.Code;
                    // Each call is passed the codes claimed so far in this import, meaning the
                    // kept codes plus those assigned in earlier iterations; null is passed when
                    // that list is empty.
                    var newCode = newCodes.Count == 0 ? MultiButtonController.GetNextCode(null) : MultiButtonController.GetNextCode(newCodes);
                    newCodes.Add(newCode);
                    toBeAdded.Key.Code = newCode;
                    changedCodes.Add(new KeyValuePair<string, string>(oldCode, newCode));
                }

                foreach (var configuration in configurations)
                {
                    if (canceled)
                    {
                        break;
                    }

                    try
                    {
                        AddUdoObject(configuration.Key, true);
                    }
                    catch (Exception exception)
                    {
                        // Answering no sets canceled, which stops the loop before the next
                        // configuration; the result still reports the codes that were changed.
                        if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfMultiButtonsContinueImport, configuration.Key.Code, exception.Message, Environment.NewLine)))
                        {
                            canceled = true;
                        }
                    }
                }

                return new ImportResult(canceled, changedCodes);
            }
            finally
            { 
                MultiButtonController.Refresh();
                SBO.QuariFen.Addon.SetupEventFilter();
            }
        }

        /// <summary>
        /// Builds a BOY_99_MBC record with one BOY_99_MBCL child line for each configuration line
        /// and adds it. When warnForMissingConfigurations is set, each line naming a universal
        /// function that does not exist shows a message, but the value is stored anyway.
        /// </summary>
        public static void AddUdoObject(MultiButtonConfiguration configuration, bool warnForMissingConfigurations)
        {
            B1UserObjectMasterData masterData = new B1UserObjectMasterData("BOY_99_MBC");
            masterData["Code"].ValueAsString = configuration.Code;
            masterData["Name"].ValueAsString = configuration.Name;

            var childs = masterData.Childs["BOY_99_MBCL"];
            foreach (var line in configuration.Lines)
            {
                var childLine = childs.Lines.Add();
                childLine["U_BOY_CAP"].ValueAsString = line.Caption;
                childLine["U_BOY_TYPE"].ValueAsString = line.Function;
                if (warnForMissingConfigurations && !string.IsNullOrEmpty(line.UniversalFunction) && !UniversalFunctionController.ExistUniversalFunction(line.UniversalFunction))
                {
                    Notification.MessageBox(string.Format(Translation.UniversalFunctionForConfigurationDoesNotExist, configuration.Code, line.UniversalFunction));
                }

                childLine["U_BOY_UF"].ValueAsString = line.UniversalFunction;
            }

            masterData.Add();
        }

        /// <summary>
        /// Replaces each character that Path rejects in file names with an underscore.
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(
                filename,
                (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Copies the form's current configuration into a new one: the data is captured before
        /// SwitchToAdd and written back after it.
        /// </summary>
        public static void Duplicate(B1Form eventForm, string matrixLineUid)
        {
            var configuration = GetFormData(eventForm);
            eventForm.SwitchToAdd();
            SetFormData(eventForm, configuration, matrixLineUid);
        }

        /// <summary>
        /// Fills the form from an XML file; this call stores nothing.
        /// </summary>
        public static void Import(string path, B1Form eventForm, string matrixLineUid)
        {
            var configuration = GetXmlData(path);
            SetFormData(eventForm, configuration, matrixLineUid);
        }

        /// <summary>
        /// True when the file loads as XML and contains the root tag anywhere; any load error
        /// returns false instead of throwing.
        /// </summary>
        public static bool IsMultiButtonConfiguration(string path)
        {
            var document = new XmlDocument { XmlResolver = null };

            try
            {
                document.Load(path);
                return document.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parses every file directly in the folder, but not in subfolders, that passes
        /// IsMultiButtonConfiguration; a file that passes the check but fails parsing throws and
        /// ends the whole call.
        /// </summary>
        public static List<MultiButtonConfiguration> GetConfigurationsFromFolder(string folderPath)
        {
            return Directory
                .GetFiles(folderPath)
                .Where(IsMultiButtonConfiguration)
                .Select(GetXmlData)
                .ToList();
        }

        /// <summary>
        /// Tag names shared by the reader and the writer. After renaming a tag, files written with
        /// the old name have that value ignored on import, or fail completely if the renamed tag is
        /// Root.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_MBUTTON_CONFIG";

            public const string Code = "Code";
            public const string Name = "Name";

            public const string Caption = "Caption";
            public const string Function = "Function";
            public const string UniversalFunction = "UniversalFunction";

            public const string Lines = "Lines";
            public const string Line = "Line";
        }
    }

    /// <summary>
    /// Result of ImportAll: Canceled is true when the user chose to stop, and NewCodeMappings lists
    /// the (old code, new code) pairs for configurations that were given new codes.
    /// </summary>
    public class ImportResult
    {
        public bool Canceled { get; private set; }

        public List<KeyValuePair<string, string>> NewCodeMappings { get; private set; }

        public ImportResult(bool canceled, List<KeyValuePair<string, string>> newCodeMappings)
        {
            this.Canceled = canceled;
            this.NewCodeMappings = newCodeMappings;
        }
    }
}
