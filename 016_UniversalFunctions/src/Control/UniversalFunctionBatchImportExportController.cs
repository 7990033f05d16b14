/*
 * Moves batch configurations between XML files, the batch form's data source and the database.
 * Export reads a configuration from the form, or ExportAll takes it from a given list, and
 * SetXmlData writes one XML file per batch. Import reads a file with GetXmlData and puts the
 * values on the form through SetFormData. ImportAll gives fresh codes to the entries flagged for
 * it, adds every entry as a UDO object, and clears the batch cache when it finishes. Booleans
 * travel as "Y"/"N" and the user-setting enum as its integer value.
 */
namespace UniversalFunctions.Control
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Xml;

    using SBO.UI;
    using SBO.UI.FormItems;

    using UniversalFunctions.LRF;
    using UniversalFunctions.Model;
    #endregion

    public static class UniversalFunctionBatchImportExportController
    {
        /// <summary>
        /// Element names shared by writer and reader; renaming one stops earlier exported files
        /// from being read back into that field.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_UNIVERSALFUNCTIONBATCH";
            public const string Code = "Code";
            public const string Name = "Name";
            public const string Remarks = "Remarks";
            public const string UniversalFunction = "UniversalFunction";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string Sql = "SQL";
            public const string Active = "Active";
            public const string LoggingEnabled = "LoggingEnabled";
            public const string ShowInBatchRunnerForm = "ShowInBatchRunnerForm";
        }

        private static string MakeNameFileSafe(string filename)
        {
            // Each character the file system rejects becomes '_'. For example, code "BA-1" with
            // name "Tax/VAT" yields "Universal Function Batch - BA-1 - Tax_VAT.xml".
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        #region Public Methods
        public static void ExportAll(string folder, IEnumerable<UniversalFunctionBatch> configurationsToExport)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (UniversalFunctionBatch configuration in configurationsToExport)
            {
                string filename = MakeNameFileSafe(string.Format("Universal Function Batch - {0} - {1}.xml", configuration.Code, configuration.Name));

                // Two batches whose safe names come out equal map to the same path, so the later
                // one's file replaces the earlier one.
                SetXmlData(string.Format("{0}\\{1}", folder, filename), configuration);
            }
        }

        /// <summary>
        /// Reads the form's data source, so whatever the form currently shows is written, including
        /// values not yet saved.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            UniversalFunctionBatch configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>
        /// A dictionary value of true means the batch gets a new code; false keeps its own code.
        /// The result carries the abort flag and the pairs of old and new codes.
        /// </summary>
        public static ImportResult ImportAll(Dictionary<UniversalFunctionBatch, bool> configurations)
        {
            try
            {
                List<KeyValuePair<string, string>> suggestions = new List < KeyValuePair < string, string >> ();
                // Codes of the entries that keep their own code are collected first and passed to
                // GetNextCode along with each newly issued code.
                List<string> alreadyReservedCodes = configurations.Where(x => !x.Value)
                                                                                        .Select(configuration => configuration.Key.Code)
                                                                                        .ToList();

                foreach
                    (
                    KeyValuePair
                        <UniversalFunctionBatch, bool> configuration in
                            configurations.Where(x => x.Value))
                {
                    if (configuration.Value)
                    {
                        string oldCode = configuration.Key.Code;
                        // While nothing is reserved, the parameterless overload is used. Example:
                        // two entries flagged true and none false; the first gets a code from
                        // GetNextCode(), that code is added to the list, and the second call
                        // receives a list holding it.
                        string newCode = alreadyReservedCodes.Count == 0 ? UniversalFunctionBatchController.GetNextCode() : UniversalFunctionBatchController.GetNextCode(alreadyReservedCodes);
                        alreadyReservedCodes.Add(newCode);
                        // The caller's batch object is changed in place, so the caller sees the
                        // new code on it as well.
                        configuration.Key.Code = newCode;

                        suggestions.Add(new KeyValuePair < string, string >(oldCode, newCode));
                    }
                }

                

                bool abortImport = false;

                // Walks all entries, renamed or not, in the dictionary's enumeration order.
                foreach (KeyValuePair<UniversalFunctionBatch, bool> configuration in configurations)
                {
                    if (abortImport)
                    {
                        break;
                    }

                    try
                    {
                        // A failed add does not stop the loop unless the user declines to continue
                        // in the prompt below.
                        UdoController.AddUdoObject(configuration.Key);
                    }
                    catch (Exception ex)
                    {
                        // When the user answers no, abortImport is set and the loop breaks at the
                        // start of the next pass, so the remaining entries are not added.
                        if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOfUfContinueImport, configuration.Key.Code, ex.Message, Environment.NewLine)))
                        {
                            abortImport = true;
                        }
                    }
                }

                // The suggestions list includes every renamed entry, even one whose add failed.
                return new ImportResult(abortImport, suggestions);
            }
            finally
            {
                // Runs even if code assignment or a prompt throws, so the next GetConfigurations
                // call reloads from the database.
                UniversalFunctionBatchController.Refresh();
            }
        }

        /// <summary>
        /// Only fills the form; nothing is written to the database here.
        /// </summary>
        public static void Import(string path, B1Form eventForm)
        {
            UniversalFunctionBatch configuration = GetXmlData(path);
            SetFormData(eventForm, configuration);
        }

        #endregion
        #region Public Methods and Operators

        public static bool IsUfBatchXmlFile(string file)
        {
            XmlDocument myXMLDoc = new XmlDocument();
            // With no resolver, external resources referenced by the file, such as a DTD, are not
            // fetched during Load.
            myXMLDoc.XmlResolver = null;

            try
            {
                // A missing file or malformed XML throws here and is reported as false by the
                // catch. The tag search covers the whole document, not only the top element.
                myXMLDoc.Load(file);

                // Check for the Universal Function Batch tag
                return myXMLDoc.GetElementsByTagName(XmlStructure.Root).Count > 0;
            }
            catch
            {
                return false;
            }
        }

    #endregion
        #region Methods

        /// <summary>
        /// The form is frozen while the fields are set and unfrozen on both the success and the
        /// error path.
        /// </summary>
        private static void SetFormData(B1Form eventForm, UniversalFunctionBatch configuration)
        {
            try
            {
                eventForm.Freeze();

                B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_41_UFBATCHES"];

                dataSource.SetValue("Code", configuration.Code);
                dataSource.SetValue("Name", configuration.Name);
                dataSource.SetValue("U_BOY_REMARK", configuration.Remarks);
                // Booleans are passed as they are; UserSettings is stored as its integer value.
                dataSource.SetValue("U_BOY_ACTIVE", configuration.Active);
                dataSource.SetValue("U_BOY_LOGGING", configuration.LoggingEnabled);
                dataSource.SetValue("U_BOY_SHOWIF", configuration.ShowInForm);
                dataSource.SetValue("U_BOY_SQL", configuration.Sql);
                dataSource.SetValue("U_BOY_UNI", configuration.UniversalFunction);
                dataSource.SetValue("U_BOY_USETTINGS", Convert.ToInt32(configuration.UserSettings));
                dataSource.SetValue("U_BOY_USERS", configuration.Users);


                // Only a named function is checked. A missing function shows a message, but the
                // imported values stay on the form.
                if (!String.IsNullOrEmpty(configuration.UniversalFunction))
                {
                    if (!UniversalFunctionController.ExistUniversalFunction(configuration.UniversalFunction))
                    {
                        Notification.MessageBox(string.Format(Translation.UniversalFunctionDoesNotExistInThisDatabasePleaseCheckYourConfigurationAfterTheImport));
                    }
                }
                
                eventForm.UnFreeze();
                eventForm.Update();

            }
            catch (Exception ex)
            {
                // Unfreezes so the form is not left frozen, then rethrows with the original
                // message embedded in the new text.
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Reads the same columns SetFormData writes, which lets Duplicate read the values and then
        /// write them back.
        /// </summary>
        private static UniversalFunctionBatch GetFormData(B1Form eventForm)
        {
            UniversalFunctionBatch configuration = UniversalFunctionBatch.CreateEmptyInstance();
            B1DBDatasource dataSource = eventForm.DBDatasources["@BOY_41_UFBATCHES"];

            configuration.Code = dataSource.GetValueAsString("Code");
            configuration.Name = dataSource.GetValueAsString("Name");
            configuration.Remarks = dataSource.GetValueAsString("U_BOY_REMARK");
            configuration.UniversalFunction = dataSource.GetValueAsString("U_BOY_UNI");
            configuration.Active = dataSource.GetValueAsBoolean("U_BOY_ACTIVE");
            configuration.ShowInForm = dataSource.GetValueAsBoolean("U_BOY_SHOWIF");
            configuration.Sql = dataSource.GetValueAsString("U_BOY_SQL");
            configuration.Users = dataSource.GetValueAsString("U_BOY_USERS");
            // The stored integer is cast straight to UserSetting.
            configuration.UserSettings = (Shared.Model.UserSetting)dataSource.GetValueAsInteger("U_BOY_USETTINGS");
            configuration.LoggingEnabled = dataSource.GetValueAsBoolean("U_BOY_LOGGING");
            return configuration;
        }

        private static void SetXmlData(string path, UniversalFunctionBatch configuration)
        {
            // Creates the file at path, replacing any existing file there.
            XmlTextWriter textWriter = new XmlTextWriter(path, Encoding.Default)
            {
                Formatting = Formatting.Indented
            };

            // Gerar o arquivo XML
            textWriter.WriteStartDocument();
            textWriter.WriteStartElement(XmlStructure.Root);

            textWriter.WriteElementString(XmlStructure.Code, configuration.Code);
            textWriter.WriteElementString(XmlStructure.Name, configuration.Name);
            textWriter.WriteElementString(XmlStructure.Remarks, configuration.Remarks);
            textWriter.WriteElementString(XmlStructure.UniversalFunction, configuration.UniversalFunction);
            textWriter.WriteElementString(XmlStructure.Users, configuration.Users);
            // The enum is written as its integer, so a setting with value 2 becomes "2".
            textWriter.WriteElementString(XmlStructure.UserSettings, Convert.ToInt32(configuration.UserSettings).ToString());
            textWriter.WriteElementString(XmlStructure.Sql, configuration.Sql);
            textWriter.WriteElementString(XmlStructure.Active, configuration.Active ? "Y" : "N");
            textWriter.WriteElementString(XmlStructure.LoggingEnabled, configuration.LoggingEnabled ? "Y" : "N");
            textWriter.WriteElementString(XmlStructure.ShowInBatchRunnerForm, configuration.ShowInForm ? "Y" : "N");
            textWriter.WriteEndElement();
            textWriter.WriteEndDocument();

            textWriter.Flush();
            textWriter.Close();
        }

        public static UniversalFunctionBatch GetXmlData(string path)
        {
            // Elements missing from the file leave the defaults of CreateEmptyInstance, and
            // unknown elements are ignored, so element order does not matter.
            UniversalFunctionBatch configuration = UniversalFunctionBatch.CreateEmptyInstance();

            try
            {
                // Recupera o XML do conteúdo.
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;

                // Carrega o arquivo informado
                xml.Load(path);

                // Only the first root element found anywhere in the document is read.
                if (xml.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid Universal Function Configuration");
                }

                XmlNode mainXmlNode = xml.GetElementsByTagName(XmlStructure.Root)[0];
                for (int index = 0; index < mainXmlNode.ChildNodes.Count; index++)
                {
                    switch (mainXmlNode.ChildNodes[index].Name)
                    {
                        case XmlStructure.Code:
                            configuration.Code = mainXmlNode.ChildNodes[index].InnerText;
                            break;

                        case XmlStructure.Name:
                            configuration.Name = mainXmlNode.ChildNodes[index].InnerText;
                            break;

                        case XmlStructure.Remarks:
                            configuration.Remarks = mainXmlNode.ChildNodes[index].InnerText;
                            break;

                        case XmlStructure.UniversalFunction:
                            configuration.UniversalFunction = mainXmlNode.ChildNodes[index].InnerText;
                            break;

                        case XmlStructure.Users:
                            configuration.Users = mainXmlNode.ChildNodes[index].InnerText;
                            break;

                        case XmlStructure.UserSettings:
                            // Non-numeric or empty text makes Convert.ToInt32 throw a
                            // FormatException, which the catch below wraps.
                            configuration.UserSettings = (Shared.Model.UserSetting)Convert.ToInt32(mainXmlNode.ChildNodes[index].InnerText);
                            break;

                        case XmlStructure.Sql:
                            configuration.Sql = mainXmlNode.ChildNodes[index].InnerText;
                            break;

                        case XmlStructure.Active:
                            // Only an exact "Y" gives true; "y", "Yes" or an empty element read as
                            // false.
                            configuration.Active = (mainXmlNode.ChildNodes[index].InnerText == "Y");
                            break;

                        case XmlStructure.LoggingEnabled:
                            configuration.LoggingEnabled = (mainXmlNode.ChildNodes[index].InnerText == "Y");
                            break;

                        case XmlStructure.ShowInBatchRunnerForm:
                            configuration.ShowInForm = (mainXmlNode.ChildNodes[index].InnerText == "Y");
                            break;
                    }
                }

                return configuration;
            }
            catch (Exception ex)
            {
                // Every failure, including the missing-root check, surfaces as "Error parsing XML
                // File (...)" with the inner message in the brackets.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Values are read before switching to add mode, so they come from the record on display.
        /// The code is copied unchanged along with everything else.
        /// </summary>
        public static void Duplicate(B1Form eventForm)
        {
            UniversalFunctionBatch configuration = GetFormData(eventForm);
            eventForm.SwitchToAdd();
            
            SetFormData(eventForm, configuration);
        }
        #endregion
    }
}
