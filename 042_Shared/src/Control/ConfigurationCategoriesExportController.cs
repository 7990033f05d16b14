/*
 * Moves configuration categories between the UDO master data, open forms and XML files with a
 * CONFIGURATION_CATEGORY root holding Code, Description and Name elements. Export and ExportAll
 * take categories from a form's data source or from a given list, and SetXmlData writes one
 * indented file per category. ImportFromXml parses a file with GetXmlData and pushes the result
 * into a form. ImportAll parses each file and adds it as a new UDO record, either under a
 * generated code or under the code stored in the file. After ImportAll the shared cache in
 * ConfigurationCategoriesController is cleared, so later lookups see the added rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using SBO.DI;
using SBO.UI;
using Shared.LRF;
using Shared.Model;
using Elderix.Utilities.FileHandler.Control;

namespace Shared.Control
{
    /// <summary>
    /// Exports configuration categories to XML files and imports them again.
    /// </summary>
    class ConfigurationCategoriesExportController
    {
        #region Struct
        /// <summary>
        /// The writer and the parser both use these element names. Renaming one stops files written
        /// earlier from being read.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "CONFIGURATION_CATEGORY";

            public const string Code = "Code";
            public const string Description = "Description";
            public const string Name = "Name";
        }
        #endregion

        /// <summary>
        /// Import all configuration categories.
        /// </summary>
        /// <param name="configs">The files to import and whether each should get a new code.</param>
        /// <returns>True if the user has cancelled the run.</returns>
        public static bool ImportAll(Dictionary<string, bool> configs)
        {
            try
            {
                bool userHasCancelRun = false;
                // Each key is a file path. Its value chooses between a code from GetNextCode and
                // the code stored in the file.
                foreach (var item in configs)
                {
                    if (userHasCancelRun)
                    {
                        break;
                    }
                    // Parsing sits outside the inner try, so a malformed file never reaches the
                    // prompt. Its exception leaves the loop and the method, and the finally block
                    // still clears the cache.
                    var newConfiguration = GetXmlData(item.Key);
                    try
                    {
                        AddUdoObject(newConfiguration, item.Value);
                    }
                    catch (Exception exception)
                    {
                        // Any failure while adding asks the user whether to go on. Answering no
                        // sets the flag, and the loop stops before the next file.
                        if (Notification.Prompt(string.Format(Translation.ErrorDuringImportOf, newConfiguration.Code, exception.Message, Environment.NewLine)) == false)
                        {
                            userHasCancelRun = true;
                        }
                    }
                }
                return userHasCancelRun;
            }
            finally
            {
                // Runs on success, cancel and exception alike. Categories added before a failure
                // therefore show up in the next GetCategories call.
                ConfigurationCategoriesController.Refresh();
            }
        }

        public static void ImportFromXml(string path, B1Form eventForm)
        {
            var configuration = GetXmlData(path);
            SetFormData(eventForm, configuration);
        }

        public static void Export(B1Form eventForm, string path)
        {
            var configurationToExport = GetFormData(eventForm);
            SetXmlData(path, configurationToExport);

        }

        /// <summary>
        /// Export all Configuration categories.
        /// </summary>
        /// <param name="folder">The folder to export to.</param>
        /// <param name="configurationsToExport">The selection of configuration categories that should be exported.</param>
        public static void ExportAll(string folder, List<ConfigurationCategory> configurationsToExport, bool multiLanguageSupport)
        {
            if (Directory.Exists(folder) == false)
            {
                Directory.CreateDirectory(folder);
            }
            foreach (var lookupAssociation in configurationsToExport)
            {
                // Characters not allowed in file names become underscores, e.g. code A/B gives
                // 'Configuration Category - A_B.xml'. Two codes that map to the same name write to
                // the same file, and the later one replaces the earlier.
                var fileName = MakeNameFileSafe(string.Format("Configuration Category - {0}.xml", lookupAssociation.Code));
                SetXmlData(string.Format(string.Format("{0}\\{1}", folder, fileName)), lookupAssociation);
            }
        }

        private static void SetXmlData(string path, ConfigurationCategory configurationCategory)
        {
            // Encoding.Default is the machine's ANSI code page, so the bytes and the XML
            // declaration follow it. WriteEndDocument also closes the open root element.
            var writer = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };
            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);
            writer.WriteElementString(XmlStructure.Code, configurationCategory.Code);
            writer.WriteElementString(XmlStructure.Description, configurationCategory.Description);
            writer.WriteElementString(XmlStructure.Name, configurationCategory.Name);
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Any load error yields false. A file counts as a category when an element named
        /// CONFIGURATION_CATEGORY appears anywhere in it.
        /// </summary>
        public static bool IsConfigurationCategory(string path)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.XmlResolver = null;
            try
            {
                xDoc.Load(path);
                return xDoc.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }
        public static ConfigurationCategory GetXmlData(string path)
        {
            ConfigurationCategory newAssciation = new ConfigurationCategory();
            try
            {
                XmlDocument loadDocument = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                loadDocument.XmlResolver = null;
                loadDocument.Load(path);
                if (loadDocument.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid .NET code configuration");
                }
                // Only the direct children of the first root element are read. Unknown elements
                // are skipped, and a missing element leaves that property as the parameterless
                // constructor set it.
                foreach (XmlNode newConfigCategory in loadDocument.GetElementsByTagName(XmlStructure.Root)[0].ChildNodes)
                {
                    switch (newConfigCategory.Name)
                    {
                        case XmlStructure.Code:
                            newAssciation.Code = newConfigCategory.InnerText;
                            break;
                        case XmlStructure.Description:
                            newAssciation.Description = newConfigCategory.InnerText;
                            break;
                        case XmlStructure.Name:
                            newAssciation.Name = newConfigCategory.InnerText;
                            break;
                    }
                }
                return newAssciation;
            }
            catch (Exception ex)
            {
                // Every failure, including the root check above, is rewrapped. Callers get a plain
                // Exception with the inner message in parentheses, and the original exception type
                // is lost.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        private static ConfigurationCategory GetFormData(B1Form eventForm)
        {
            // The form's header data source is the @BOY_B1UP_CATE table. Its Code, Name and
            // U_BOY_DESCRIPTION columns match the field names that AddUdoObject sets.
            var header = eventForm.DBDatasources["@BOY_B1UP_CATE"];

            var code = header.GetValueAsString("Code");
            var name = header.GetValueAsString("Name");
            var description = header.GetValueAsString("U_BOY_DESCRIPTION");

            return new ConfigurationCategory(code, name, description);
        }

        private static void SetFormData(B1Form eventForm, ConfigurationCategory config)
        {
            try
            {
                // Redraw is suspended while the three fields are set. The catch also unfreezes, so
                // a failed SetValue does not leave the form frozen.
                eventForm.Freeze();
                var header = eventForm.DBDatasources["@BOY_B1UP_CATE"];
                header.SetValue("Code", config.Code);
                header.SetValue("Name", config.Name);
                header.SetValue("U_BOY_DESCRIPTION", config.Description);
                eventForm.UnFreeze();
                eventForm.Update();
            }
            catch (Exception ex)
            {
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        private static void AddUdoObject(ConfigurationCategory configuration, bool addNewCode)
        {
            // Each call builds a new master-data object and Add inserts it. Any exception from Add
            // reaches the prompt in ImportAll.
            B1UserObjectMasterData masterdUdoObject = new B1UserObjectMasterData("BOY_B1UP_CONFIGCATE");

            if (addNewCode)
            {
                masterdUdoObject["Code"].ValueAsString = GetNextCode();
            }
            else
            {
                masterdUdoObject["Code"].ValueAsString = configuration.Code;
            }
            masterdUdoObject["Name"].ValueAsString = configuration.Name;
            masterdUdoObject["U_BOY_DESCRIPTION"].ValueAsString = configuration.Description;
            masterdUdoObject.Add();

        }
        
        private static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        public static string GetNextCode()
        {
            // Code generation is left to SuggestNewMasterDataUdoController for table BOY_B1UP_CATE
            // with the C- prefix.
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_B1UP_CATE", "C-", null);
        }
    }
}
