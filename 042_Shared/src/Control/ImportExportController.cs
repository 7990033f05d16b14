/*
 * Moves user-group configurations between an open B1 form's header and line data sources, the
 * UserGroup model and XML files. Export and Import go from form to file and from file to form
 * through GetFormData/SetXmlData and GetXmlData/SetFormData. ExportAll writes one file per
 * configuration into a folder. ImportAll parses files and adds each one as a new user-defined
 * object record through AddUdoObject. User codes not found in the system only raise a message and
 * are still written. XmlStructure fixes the element names that both the writer and the parser use.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Shared.LRF;
using Shared.Model;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using reasonForUpdate = SBO.UI.FormItems.UpdateRowHeaderNumbersReasonForUpdate;

namespace Shared.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// Element names must match exactly, because the parser compares them in a case-sensitive
        /// switch.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_USERGROUP_CONFIG";
            public const string Code = "Code";
            public const string Name = "Name";
            public const string Lines = "Lines";
            public const string UserCode = "UserCode";
        }

        /// <summary>
        /// Reads the header code and name and every non-empty user line, lowercasing the user
        /// codes. For example, line values 'Manager', '' and 'Clerk' give the lines 'manager' and
        /// 'clerk', each tagged with the header code.
        /// </summary>
        private static UserGroup GetFormData(B1Form eventForm)
        {
            // Get header data
            var dbdsH = eventForm.DBDatasources["@BOY_B1UP_USERGROUP"];
            var code = dbdsH.GetValueAsString("Code");
            var name = dbdsH.GetValueAsString("Name");

            // Get lines
            var userGroupLines = new List<UserGroupLine>();
            var dbdsL = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];
            for (var i = 0; i < dbdsL.Size; i++)
            {
                var userCode = dbdsL.GetValueAsString("U_BOY_USER", i).ToLowerInvariant();
                if (string.IsNullOrEmpty(userCode)) continue;
                var userGroupLine = new UserGroupLine(code, userCode);
                userGroupLines.Add(userGroupLine);
            }
            return new UserGroup(code, name, userGroupLines);
        }

        /// <summary>
        /// Replaces the form's header values and all line records with the configuration, then
        /// reloads the matrix. The form stays frozen while this runs and is unfrozen in finally.
        /// </summary>
        private static void SetFormData(B1Form eventForm, UserGroup configuration, string matrixUid)
        {
            try
            {
                eventForm.Freeze();

                // Set header
                var dbdsH = eventForm.DBDatasources["@BOY_B1UP_USERGROUP"];
                dbdsH.SetValue("Code", configuration.Code);
                dbdsH.SetValue("Name", configuration.Name);

                // Set lines
                var dbdsL = eventForm.DBDatasources["@BOY_B1UP_USERGROUPL"];
                dbdsL.Clear();
                var allUsersLowerCase = UserController.GetAllUsersLowerCase();
                for (var i = 0; i < configuration.Lines.Count; i++)
                {
                    dbdsL.InsertRecord(i);
                    var userCode = configuration.Lines[i].UserCode;
                    // A missing user only shows a message; the line is still written with that
                    // code.
                    if (!allUsersLowerCase.Contains(userCode))
                    {
                        Notification.MessageBox(string.Format(Translation.UserAreMissing, userCode));
                    }
                    dbdsL.SetValue("U_BOY_USER", i, userCode);
                }

                // Update matrix
                var matrix = eventForm.Matrixes[matrixUid];
                matrix.LoadFromDataSource();
                matrix.UpdateRowHeaderNumbers(reasonForUpdate.Remove);
                GC.Collect();
            }
            catch (Exception ex)
            {
                eventForm.UnFreeze();
                // The rethrown exception is a plain Exception that carries only the original
                // message text.
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Parses a user-group file into a UserGroup. Any failure, including a file without a
        /// BOY_USERGROUP_CONFIG element, is rethrown as an 'Error parsing XML File' exception.
        /// </summary>
        public static UserGroup GetXmlData(string path)
        {
            try
            {
                // Load XML document
                var xmlDocument = new XmlDocument { XmlResolver = null };
                xmlDocument.Load(path);
                // This check loads the file a second time from the path.
                if (!IsUsergroupConfiguration(path))
                {
                    throw new Exception("XML File does not appear to be a valid Usergroup Configuration");
                }

                // Parse XML document
                var code = string.Empty;
                var name = string.Empty;
                var userGroupLines = new List<UserGroupLine>();
                // Only the first element with the root name is read, wherever it sits in the
                // document.
                var rootElement = xmlDocument.GetElementsByTagName(XmlStructure.Root)[0];
                for (var i = 0; i < rootElement.ChildNodes.Count; i++)
                {
                    var value = rootElement.ChildNodes[i].InnerText;
                    var elementName = rootElement.ChildNodes[i].Name;
                    switch (elementName)
                    {
                        case XmlStructure.Code:
                            code = value;
                            break;
                        case XmlStructure.Name:
                            name = value;
                            break;
                        case XmlStructure.Lines:
                            // Each UserCode line takes the code read so far, so a Lines element
                            // placed before Code yields lines with an empty code. SetXmlData
                            // always writes Code first. Other child elements are ignored.
                            foreach (XmlNode rootLines in rootElement.ChildNodes[i].ChildNodes)
                            {
                                elementName = rootLines.Name;
                                switch (elementName)
                                {
                                    case XmlStructure.UserCode:
                                        userGroupLines.Add(new UserGroupLine(code, rootLines.InnerText));
                                        break;
                                }
                            }
                            break;
                    }
                }
                return new UserGroup( code, name, userGroupLines);
            }
            catch (Exception ex)
            {
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        private static void SetXmlData(string path, UserGroup configuration)
        {
            // With Encoding.Default, the bytes written for non-ASCII names depend on the runtime
            // and the machine. An existing file at the path is overwritten.
            var writer = new XmlTextWriter(path, System.Text.Encoding.Default) { Formatting = Formatting.Indented };
            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);
            writer.WriteElementString(XmlStructure.Code, configuration.Code);
            writer.WriteElementString(XmlStructure.Name, configuration.Name);
            writer.WriteStartElement(XmlStructure.Lines);
            foreach (var line in configuration.Lines)
            {
                writer.WriteElementString(XmlStructure.UserCode, line.UserCode);
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        public static void Export(B1Form eventForm, string path)
        {
            // Read data from form
            var userGroupConfiguration = GetFormData(eventForm);

            // Create XML file and write all XML data
            SetXmlData(path, userGroupConfiguration);
        }

        /// <summary>
        /// Creates the folder when needed and writes one file per configuration, named 'Usergroup -
        /// {Code} - {Name}.xml' with unsafe characters replaced. Two configurations whose names end
        /// up equal write to the same file, and the later one wins.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<UserGroup> configurationsToExport)
        {
            // Create folder if not exist
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            // Export all configurations from database to one by one
            foreach (var configuration in configurationsToExport)
            {
                var filename = string.Format("Usergroup - {0} - {1}.xml", configuration.Code, configuration.Name);
                var filenameSafe = MakeNameFileSafe(filename);
                SetXmlData(string.Format("{0}\\{1}", folder, filenameSafe), configuration);
            }
        }

        /// <summary>
        /// Each key is a file path, and each value says whether the record gets a new code instead
        /// of the one in the file. A failed add asks the user whether to continue, and declining
        /// stops the loop. UserGroupController.Refresh runs after the loop.
        /// </summary>
        public static void ImportAll(Dictionary<string, bool> files)
        {
            var stop = false;
            foreach (var item in files)
            {
                // Parsing happens outside the try, so a file that fails to parse ends the import
                // with an exception. It also happens before the stop check, so after the user
                // declines, the next file is still parsed before the loop exits.
                var configuration = GetXmlData(item.Key);
                if (stop) break;
                try
                {
                    AddUdoObject(configuration, item.Value);
                }
                catch (Exception e)
                {
                    var prompt = Notification.Prompt(string.Format(Translation.ErrorDuringImportOfUsergrupsContinueImport, configuration.Code, e.Message, Environment.NewLine));
                    if (!prompt)
                    {
                        stop = true;
                    }
                }
            }
            UserGroupController.Refresh();
        }

        /// <summary>
        /// Builds a new master-data record for BOY_B1UP_USERGROUP with the header and one child
        /// line per user, then adds it in one call.
        /// </summary>
        private static void AddUdoObject(UserGroup configuration, bool assignNewCode)
        {
            // Create data source and set header
            var dbdsH = new B1UserObjectMasterData("BOY_B1UP_USERGROUP");
            // A new code comes from SuggestNewMasterDataUdoController with the prefix 'UG-';
            // otherwise the code from the file is reused.
            var codeH = assignNewCode ? GetNextCode() : configuration.Code;
            dbdsH["Code"].ValueAsString = codeH;
            dbdsH["Name"].ValueAsString = configuration.Name;

            // Set lines
            var allUsersLowerCase = UserController.GetAllUsersLowerCase();
            var dbdsL = dbdsH.Childs["BOY_B1UP_USERGROUPL"].Lines;
            foreach (var line in configuration.Lines)
            {
                var newLine = dbdsL.Add();
                if (!allUsersLowerCase.Contains(line.UserCode))
                {
                    Notification.MessageBox(string.Format(Translation.UserAreMissing, line.UserCode));
                }

                newLine["U_BOY_USER"].ValueAsString = line.UserCode;
            }

            // Add to system
            dbdsH.Add();
        }

        private static string GetNextCode()
        {
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_B1UP_USERGROUP", "UG-");
        }

        /// <summary>
        /// Replaces each character that is invalid in file names with '_'. For example,
        /// 'Sales/East' becomes 'Sales_East'.
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            var invalidFileNameChars = Path.GetInvalidFileNameChars();
            return invalidFileNameChars.Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        public static void Import(string path, B1Form eventForm, string matrixUid)
        {
            // Read data from XML file
            var userGroupConfiguration = GetXmlData(path);

            // Set data i form
            SetFormData(eventForm, userGroupConfiguration, matrixUid);
        }

        /// <summary>
        /// Returns false when the file cannot be loaded as XML. Otherwise it returns true if any
        /// element named BOY_USERGROUP_CONFIG exists anywhere in the document.
        /// </summary>
        public static bool IsUsergroupConfiguration(string path)
        {
            // Load XML document
            var xmlDocument = new XmlDocument { XmlResolver = null };
            try
            {
                xmlDocument.Load(path);
            }
            catch (Exception)
            {
                return false;
            }

            var rootElements = xmlDocument.GetElementsByTagName(XmlStructure.Root);
            return rootElements.Count != 0;
        }
    }
}
