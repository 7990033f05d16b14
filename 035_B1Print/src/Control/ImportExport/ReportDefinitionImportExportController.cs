/*
 * Moves report definitions between the definition form's data sources, the stored user-defined
 * object records and XML files. GetFormData and SetFormData convert between the form's header and
 * line data sources and a CrystalReportDefinition. GetReportDefinitionFromXmlData and SetXmlData
 * convert between that object and an XML file whose element names come from XmlStructure, so
 * export, import and duplication on the form are each a read followed by a write. ExportAll and
 * ImportAll handle many definitions at once: ImportAll assigns fresh codes where asked, adds new
 * records, and replaces existing ones after backing them up to XML. ImportResult reports whether
 * the user stopped the import and which codes were renumbered.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using B1Print.Model;
using SBO.DI;
using SBO.Enviroment;
using SBO.ID;
using SBO.UI;
using SBO.UI.FormItems;
using Elderix.Utilities;

namespace B1Print.Control.ImportExport
{
    public class ReportDefinitionImportExportController
    {
        /// <summary>
        /// Returns true only when the file loads as XML and contains at least one root definition
        /// element anywhere in it. Any load or parse error, including a missing file, gives false
        /// instead of an exception.
        /// </summary>
        public static bool IsCrystalReportDefinitionXmlFile(string file)
        {
            // With no resolver, external resources such as DTDs or entities referenced by the file
            // are not fetched while loading.
            var doc = new XmlDocument { XmlResolver = null };
            try
            {
                doc.Load(file);
                return doc.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Builds a definition from the form's header data source and its line data source. Every
        /// parameter gets the header's Code, and lines whose parameter name is empty are skipped.
        /// </summary>
        private CrystalReportDefinition GetFormData(B1Form eventForm)
        {
            var parameters = new List<CrystalReportDefinitionParameter>();
            B1DBDatasource ds1 = eventForm.DBDatasources["@BOY_85_REP_DEF"];

            string code = ds1.GetValueAsString("Code");
            string name = ds1.GetValueAsString("Name");
            string remarks = ds1.GetValueAsString("U_BOY_REMARKS");
            string file = ds1.GetValueAsString("U_BOY_FILE");
            // The source field is stored as an integer and cast straight to the enum, so an
            // unknown number gives an undefined ReportDatasource value rather than an error.
            ReportDatasource dataSource = (ReportDatasource) ds1.GetValueAsInteger("U_BOY_SOURCE");
            string customDataSource = ds1.GetValueAsString("U_BOY_CSOURCE");

            B1DBDatasource ds2 = eventForm.DBDatasources["@BOY_85_REP_DEF_L"];

            for (int i = 0; i < ds2.Size; i++)
            {
                string parameterName = ds2.GetValueAsString("U_BOY_PNAME", i);
                string parameterValue = ds2.GetValueAsString("U_BOY_PVALUE", i);
                string remarks2 = ds2.GetValueAsString("U_BOY_REMARKS", i);
                if (!string.IsNullOrEmpty(parameterName))
                {
                    var parameter = new CrystalReportDefinitionParameter(code, parameterName, parameterValue, remarks2);
                    parameters.Add(parameter);
                }
            }
            GC.Collect();
            return new CrystalReportDefinition(code, name, remarks, file, dataSource, parameters, customDataSource);
        }



        /// <summary>
        /// Writes a definition into the form in three steps: the header fields, then the line data
        /// source cleared and rebuilt row by row, then the matrix reloaded. Any failure is rethrown
        /// as a new exception that keeps only the original message.
        /// </summary>
        private void SetFormData(B1Form eventForm, string matrixUid, CrystalReportDefinition reportDefinition)
        {
            try
            {




                B1DBDatasource ds1 = eventForm.DBDatasources["@BOY_85_REP_DEF"];

                ds1.SetValue("Code", reportDefinition.Code);
                ds1.SetValue("Name", reportDefinition.Name);
                ds1.SetValue("U_BOY_FILE", reportDefinition.CrystalReportFilePath);
                ds1.SetValue("U_BOY_REMARKS", reportDefinition.Remarks);
                ds1.SetValue("U_BOY_SOURCE", (int)reportDefinition.ReportDataSource);
                ds1.SetValue("U_BOY_CSOURCE", reportDefinition.CustomReportDataSource);
                
                
                
                B1DBDatasource ds2 = eventForm.DBDatasources["@BOY_85_REP_DEF_L"];

                // Clearing first means the lines end up holding exactly the definition's
                // parameters, in list order, with no rows left from the record shown before.
                ds2.Clear();
                for (int i = 0; i < reportDefinition.Parameters.Count; i++)
                {
                    ds2.InsertRecord(i);
                    ds2.SetValue("U_BOY_PNAME", i, reportDefinition.Parameters[i].ParameterName);
                    ds2.SetValue("U_BOY_PVALUE", i, reportDefinition.Parameters[i].ParameterValue);
                    // Remarks are cut to at most 254 characters, while name and value are written
                    // unshortened.
                    ds2.SetValue("U_BOY_REMARKS", i, StringHelper.ShortenString(reportDefinition.Parameters[i].ParameterRemarks, 254));
                }

                B1Matrix m1 = eventForm.Matrixes[matrixUid];
                // The matrix shows what was just put into the data source only after this reload.
                m1.LoadFromDataSource();

                m1.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.AfterDelete);

                eventForm.Update();
                GC.Collect();
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Parses an exported definition file. Root-level children are matched by element name, so
        /// their order does not matter, unknown elements are ignored, and any missing one keeps its
        /// empty or None default. Every failure, including the not-a-definition case below,
        /// surfaces as an exception whose message starts with "Error parsing XML File".
        /// </summary>
        public static CrystalReportDefinition GetReportDefinitionFromXmlData(string path)
        {
            try
            {
                var doc = new XmlDocument { XmlResolver = null };
                doc.Load(path);

                // The literal is the same text as XmlStructure.Root, which the next lines use to
                // find the root element.
                if (doc.GetElementsByTagName("BOY_B1PRINT_REPORT_DEFINITION").Count != 0)
                {
                    var code = string.Empty;
                    var name = string.Empty;
                    var remarks = string.Empty;
                    var file = string.Empty;
                    var customDataSource = string.Empty;
                    var reportOption = ReportDatasource.None;

                    XmlNode root = doc.GetElementsByTagName(XmlStructure.Root)[0];

                    // Only direct children of the root are scanned here, so the "Name" elements
                    // inside parameter entries, which share their tag with the definition name,
                    // are not mistaken for it. The Parameters element itself matches no case.
                    for (int i = 0; i < root.ChildNodes.Count; i++)
                    {
                        switch (root.ChildNodes[i].Name)
                        {
                            case XmlStructure.Code:
                                code = root.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Name:
                                name = root.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.Remarks:
                                remarks = root.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.ReportFile:
                                file = root.ChildNodes[i].InnerText;
                                break;
                            case XmlStructure.ReportOption:
                                // Must be a plain integer, as SetXmlData writes it. Text that is
                                // not a number throws and ends the parse.
                                reportOption = (ReportDatasource)Convert.ToInt32(root.ChildNodes[i].InnerText);
                                break;
                            case XmlStructure.CustomReportDataSource:
                                customDataSource = root.ChildNodes[i].InnerText;
                                break;
                        }
                    }

                    var parameters = new List<CrystalReportDefinitionParameter>();
                    // Entry elements are gathered from the whole document, not only from under
                    // Parameters.
                    XmlNodeList parameterNodes = doc.GetElementsByTagName(XmlStructure.ParameterEntry);

                    for (int i = 0; i < parameterNodes.Count; i++)
                    {
                        XmlNode node = parameterNodes[i];

                        var parameterName = string.Empty;
                        var parameterValue = string.Empty;
                        var remarks2 = string.Empty;

                        for (int j = 0; j < node.ChildNodes.Count; j++)
                        {
                            switch (node.ChildNodes[j].Name)
                            {
                                case XmlStructure.ParameterEntryName:
                                    parameterName = node.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.ParameterEntryValue:
                                    parameterValue = node.ChildNodes[j].InnerText;
                                    break;
                                case XmlStructure.ParameterEntryRemark:
                                    // Remarks are shortened to 254 characters on import, the same
                                    // limit SetFormData applies on the form.
                                    remarks2 = StringHelper.ShortenString(node.ChildNodes[j].InnerText, 254);
                                    break;
                            }
                        }

                        // Entries without a name are dropped. Kept ones get an empty definition
                        // code rather than one read from the file.
                        if (!string.IsNullOrEmpty(parameterName))
                        {
                            var parameter = new CrystalReportDefinitionParameter(string.Empty, parameterName, parameterValue, remarks2);
                            parameters.Add(parameter);
                        }
                    }

                    return new CrystalReportDefinition(code, name, remarks, file, reportOption, parameters, customDataSource);
                }
                // Thrown inside the try, so the caller sees this text wrapped in the parse-error
                // message.
                throw new Exception("XML File does not appear to be a valid B1 Print Report Definition");
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }



        /// <summary>
        /// Writes a definition as indented XML in the system's default encoding, replacing any file
        /// already at path. The element layout is the one GetReportDefinitionFromXmlData reads
        /// back.
        /// </summary>
        private static void SetXmlData(string path, CrystalReportDefinition definition)
        {
            var writer = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };
            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);
            writer.WriteElementString(XmlStructure.Code, definition.Code);
            writer.WriteElementString(XmlStructure.Name, definition.Name);
            writer.WriteElementString(XmlStructure.Remarks, definition.Remarks);
            writer.WriteElementString(XmlStructure.ReportFile, definition.CrystalReportFilePath);
            // Stored as the enum's integer value formatted with the invariant culture, so reading
            // it back with Convert.ToInt32 yields the same value.
            writer.WriteElementString(XmlStructure.ReportOption, Convert.ToInt32(definition.ReportDataSource).ToString(CultureInfo.InvariantCulture));
            writer.WriteElementString(XmlStructure.CustomReportDataSource, definition.CustomReportDataSource);
            writer.WriteStartElement(XmlStructure.Parameters);
            foreach (CrystalReportDefinitionParameter param in definition.Parameters)
            {
                writer.WriteStartElement(XmlStructure.ParameterEntry);
                writer.WriteElementString(XmlStructure.ParameterEntryName, param.ParameterName);
                writer.WriteElementString(XmlStructure.ParameterEntryValue, param.ParameterValue);
                writer.WriteElementString(XmlStructure.ParameterEntryRemark, param.ParameterRemarks);
                writer.WriteEndElement();
            }

            // WriteEndDocument closes the still-open Parameters and root elements, so no explicit
            // end calls are needed for them.
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Writes one file per definition into folder, creating the folder if needed. Each file
        /// name is built from code and name and made file-safe with '_'. Definitions that produce
        /// the same name overwrite one another, and the last one written remains.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<CrystalReportDefinition> configurationsToExport)
        {
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            foreach (CrystalReportDefinition configuration in configurationsToExport)
            {
                var name = FileMapper.MakeNameFileSafe(string.Format("Crystal Report Definition - {0} - {1}.xml", configuration.Code, configuration.Name), '_');

                SetXmlData(string.Format("{0}\\{1}", folder, name), configuration);
            }
        }

        /// <summary>
        /// Imports definitions in passes. In definitionsToImport, a true value means the definition
        /// gets a new code and false means it keeps its own; both kinds are then added as new
        /// records. Every entry of definitionsToOverWrite, whatever its value, replaces the stored
        /// definition with the same code, but only when directoryPath is not null. If the user
        /// declines to continue after an error, the remaining work is skipped and the result is
        /// marked as cancelled.
        /// </summary>
        public static ImportResult ImportAll(Dictionary<CrystalReportDefinition, bool> definitionsToImport, Dictionary<CrystalReportDefinition, bool> definitionsToOverWrite, string directoryPath)
        {
            bool cancel = false;
            var newCodeMappings = new List<KeyValuePair<string, string>>();

            // Codes that stay as they are, from both kept imports and overwrites, are collected
            // first so that new codes are chosen with them already counted as taken.
            var existingCodes = (from x in definitionsToImport where !x.Value select x.Key.Code).ToList();
            existingCodes.AddRange(from x in definitionsToOverWrite select x.Key.Code);


            foreach (KeyValuePair<CrystalReportDefinition, bool> definition in definitionsToImport.Where(x=>x.Value))
            {
                if (definition.Value)
                {
                    var oldCode = definition.Key.Code;
                    // An empty list is passed as null. Each new code is added to the list straight
                    // away, so the next call sees it as taken too.
                    var code = existingCodes.Count == 0 ? CrystalReportDefinitionController.GetNextCode(null) : CrystalReportDefinitionController.GetNextCode(existingCodes);
                    existingCodes.Add(code);

                    definition.Key.Code = code;
                    // The definition object's own Code is replaced, and the old-to-new pair is
                    // kept for the result.
                    newCodeMappings.Add(new KeyValuePair<string, string>(oldCode, code));
                }
            }
            // Adds every entry of definitionsToImport, renumbered or not. A failed add asks the
            // user whether to go on; declining stops this loop and also skips the overwrite pass.
            foreach (KeyValuePair<CrystalReportDefinition, bool> definition in definitionsToImport)
            {
                if (cancel)
                {
                    break;
                }
                try
                {
                    CrystalReportDefinitionController.AddReportDefinitionToUdo(definition.Key);
                }
                catch (Exception ex)
                {
                    if (!Notification.Prompt(string.Format("Error during import of Crystal Report definition: {0} ({1}). {2}Continue import? ", definition.Key.Name, ex.Message, Environment.NewLine)))
                    {
                        cancel = true;
                    }
                }
            }

            if (directoryPath != null)
            {
                // One backup folder per call, named from the current time made file-safe. It is
                // created only when a stored definition is actually found to replace.
                var backUpFolder = directoryPath + "\\Orginal_" + FileMapper.MakeNameFileSafe(DateTime.Now.ToString(CultureInfo.InvariantCulture), '_');
                foreach (KeyValuePair<CrystalReportDefinition, bool> definition in definitionsToOverWrite)
                {
                    if (cancel)
                    {
                        break;
                    }
                    string backUpFile = null;
                    try
                    {
                        // The stored definition with the same code, if any. When none exists, the
                        // imported definition is simply added.
                        CrystalReportDefinition oldRule = CrystalReportDefinitionController.GetCrystalReportDefinitions().FirstOrDefault(x => x.Value.Code == definition.Key.Code).Value;

                        if (oldRule != null)
                        {
                            // Backup, removal and add all come after the transaction start, so if
                            // removal or add fails the catch can roll the change back and delete
                            // the backup file.
                            Transactions.Start();
                            if (!System.IO.Directory.Exists(backUpFolder))
                            {
                                System.IO.Directory.CreateDirectory(backUpFolder);
                            }
                            var name = FileMapper.MakeNameFileSafe(string.Format("Crystal Report Definition - {0} - {1}.xml", oldRule.Code, oldRule.Name), '_');

                            backUpFile = string.Format("{0}\\{1}", backUpFolder, name);
                            // The replaced definition is saved to XML before its record is
                            // removed.
                            SetXmlData(backUpFile, oldRule);

                            var oldRuleUdo = new B1UserObjectMasterData("BOY_85_REPORTDEF");
                            oldRuleUdo.GetByKey(oldRule.Code);
                            oldRuleUdo.Remove();
                        }
                        CrystalReportDefinitionController.AddReportDefinitionToUdo(definition.Key);
                        Transactions.EndAndCommit();
                    }
                    catch (Exception ex)
                    {
                        // Rollback and backup deletion happen only if a transaction is still open
                        // at the time of the error.
                        if (Transactions.InTransAction)
                        {
                            Transactions.EndAndRollback();
                            if (backUpFile != null && System.IO.File.Exists(backUpFile))
                            {
                                System.IO.File.Delete(backUpFile);
                            }
                        }
                        if (!Notification.Prompt(string.Format("Error during import of Crystal report definition: {0} ({1}). {2}Continue import?", definition.Key.Code, ex.Message, Environment.NewLine)))
                        {
                            cancel = true;
                        }
                    }
                }
            }

            return new ImportResult(cancel, newCodeMappings);
        }

        /// <summary>
        /// Saves the definition currently on the form to an XML file at path.
        /// </summary>
        public void ExportToXml(B1Form eventForm, string path)
        {
            CrystalReportDefinition def = GetFormData(eventForm);
            SetXmlData(path, def);
        }

        /// <summary>
        /// The file is parsed before the mode switch, so an invalid file throws and leaves the form
        /// as it was. A valid file is shown as a new record in add mode.
        /// </summary>
        public void ImportFromXml(string path, B1Form eventForm, string matrixUid)
        {
            CrystalReportDefinition reportDefinition = GetReportDefinitionFromXmlData(path);
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixUid, reportDefinition);
        }

        /// <summary>
        /// Copies the displayed definition, including its Code, into a new record. Its data is read
        /// before the switch to add mode and written back afterwards.
        /// </summary>
        public void Duplicate(B1Form eventForm, string matrixUid)
        {
            CrystalReportDefinition reportDefinition = GetFormData(eventForm);
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixUid,  reportDefinition);
        }

        /// <summary>
        /// Returns the values of the stored definitions dictionary as a list.
        /// </summary>
        public static List<CrystalReportDefinition> GetConfigurations()
        {
            return CrystalReportDefinitionController.GetCrystalReportDefinitions().Values.ToList();
        }

        #region Structs

        /// <summary>
        /// Tag names shared by the writer and the reader; changing one stops files already exported
        /// from being read back fully.
        /// </summary>
        private struct XmlStructure
        {
            //root
            public const string Root = "BOY_B1PRINT_REPORT_DEFINITION";
            public const string Code = "Code";
            public const string Name = "Name";
            public const string ReportFile = "ReportFile";
            public const string Remarks = "Remarks";
            public const string ReportOption = "ReportOption";
            //parameters
            public const string Parameters = "Parameters";

            public const string ParameterEntry = "Entry";
            /// <summary>
            /// Same text as Name; the reader tells the two apart only by where the element sits.
            /// </summary>
            public const string ParameterEntryName = "Name";
            public const string ParameterEntryValue = "Value";
            public const string ParameterEntryRemark = "Remark";
            public const string CustomReportDataSource = "CustomReportDataSource";
        }
        #endregion
    }

    /// <summary>
    /// Outcome of ImportAll: whether the user chose to stop after an error, and old-to-new code
    /// pairs for each renumbered definition.
    /// </summary>
    public class ImportResult
    {
        public bool Canceled
        {
            get;
            private set;
        }

        public List<KeyValuePair<string,string>> NewCodeMappings
        {
            get;
            private set;
        }

        public ImportResult(bool canceled, List<KeyValuePair<string, string>> newCodeMappings)
        {
            Canceled = canceled;
            NewCodeMappings = newCodeMappings;
        }
    }
}
