/*
 * Moves .NET snippet definitions between XML files, the snippet editing form and the
 * BOY_B1UP_DOTNETCODE user-defined object. Export reads the form's @BOY_B1UP_DOTNETCODE datasource
 * or a given list of DotNetCode objects and writes one XML document per snippet through
 * SetXmlData. Import parses files with GetXmlData and either fills the form or adds a new UDO
 * record. The element names in XmlStructure must stay in step between writing and reading. The
 * field aliases Code, Name, U_BOY_DOTDYCO, U_BOY_DOTDYCOL, U_BOY_DOTDYCOR and U_BOY_DOTDYCOU must
 * likewise stay in step across the form, the UDO and both directions, since every mapping is done
 * by name.
 */
using SBO.DI;
using SBO.UI;
using Shared.LRF;
using Shared.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using Environment = System.Environment;

namespace Shared.Control
{
    internal class DotNetCodeImportExportController
    {
        /// <summary>
        /// Element names of the XML format. Root is the document element and the others are its
        /// direct children.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "DOTNET_CODE";
            public const string Code = "Code";
            public const string Description = "Description";
            public const string CodeToRun = "CodeToRun";
            public const string Language = "Language";
            public const string References = "References";
            public const string UsingImports = "UsingImports";
        }

        /// <summary>
        /// Each key is an XML file path, and its value says whether the record gets a freshly
        /// generated code instead of the one in the file. Returns true if the user cancelled. After
        /// a failed add the user is prompted, and declining skips all remaining files.
        /// </summary>
        public static bool ImportAll(Dictionary<string, bool> configs)
        {
            var userCancel = false;
            
            // Loop through a list of the xml files with value of the checkbox
            foreach (var config in configs)
            {
                if (userCancel)
                {
                    break;
                }
                
                // Parsing sits outside the try, so an unreadable file throws out of ImportAll and
                // ends the loop without a prompt.
                var dotNetCode = GetXmlData(config.Key);
                
                try
                {
                    AddUdoObject(dotNetCode, config.Value);
                }
                catch (Exception e)
                {
                    // The format receives the snippet code, the error message and a newline as
                    // arguments 0, 1 and 2.
                    if (!Notification.Prompt(string.Format(Translation.ErrorDuringImportOf, dotNetCode.Code, e.Message, Environment.NewLine)))
                    {
                        userCancel = true;
                    }
                }
            }

            return userCancel;
        }

        public static void ImportFromXml(string path, B1Form eventForm)
        {
            var dotNetcode = GetXmlData(path);
            SetFormData(eventForm, dotNetcode);
        }

        public static void Export(B1Form eventForm, string path)
        {
            var dotNetcode = GetFormData(eventForm);
            SetXmlData(path, dotNetcode);
        }
        
        public static void ExportAll(string folder, List<DotNetCode> configurationsToExport, bool multiLanguageSupport)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            foreach (var dotNetCode in configurationsToExport)
            {
                // Characters that are invalid in file names become underscores, so code A/B gives
                // "dot NET code - A_B.xml". The folder is joined to the name with a backslash.
                var xmlName = MakeNameFileSafe(string.Format("dot NET code - {0}.xml", dotNetCode.Code));
                SetXmlData(string.Format(String.Format("{0}\\{1}", folder, xmlName)), dotNetCode);
            }
        }
 
        #region Backend
        /// <summary>
        /// Writes one DotNetCode as an indented XML document, creating or overwriting the file at
        /// path. WriteElementString escapes the CDATA markers along with the code, so the file
        /// holds them as ordinary text. GetXmlData removes them again after reading InnerText.
        /// </summary>
        private static void SetXmlData(string path, DotNetCode dotNetcode)
        {
            var xmlDoc = new XmlTextWriter(path, System.Text.Encoding.Default);
            xmlDoc.Formatting = Formatting.Indented;
            xmlDoc.WriteStartDocument();
            xmlDoc.WriteStartElement(XmlStructure.Root);

            xmlDoc.WriteElementString(XmlStructure.Code, dotNetcode.Code);

            xmlDoc.WriteElementString(XmlStructure.Description, dotNetcode.Description);
            // Wrap in CDATA to avoid conflicts with < and > e.g. in case of xml data
            xmlDoc.WriteElementString(XmlStructure.CodeToRun, string.Format("<![CDATA[{0}]]>", dotNetcode.CodeToRun));
            // Language is stored as its integer value. GetXmlData turns it back with
            // Convert.ToUInt32 and a cast.
            xmlDoc.WriteElementString(XmlStructure.Language, Convert.ToInt32(dotNetcode.Language).ToString());
            xmlDoc.WriteElementString(XmlStructure.References, dotNetcode.References);
            xmlDoc.WriteElementString(XmlStructure.UsingImports, dotNetcode.UsingImports);

            xmlDoc.WriteEndDocument();
            xmlDoc.Flush();
            xmlDoc.Close();
        }

        /// <summary>
        /// Returns true only when the file loads as XML and contains a DOTNET_CODE element anywhere
        /// in it. Any load or parse failure gives false. Clearing XmlResolver stops the document
        /// from fetching external DTDs or entities.
        /// </summary>
        public static bool IsDotNetCode(string path)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;

            try
            {
                xmlDocument.Load(path);
                return xmlDocument.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }
        
        /// <summary>
        /// Reads only the children of the first DOTNET_CODE element and ignores unknown element
        /// names. Absent elements leave the property as the parameterless constructor set it. Every
        /// failure, including a missing root, is rethrown with the original message wrapped, e.g.
        /// "Error parsing XML File (XML File does not appear to be a valid .NET code
        /// configuration)".
        /// </summary>
        public static DotNetCode GetXmlData(string path)
        {
            var dotNetCode = new DotNetCode();

            try
            {
                var doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);

                if (doc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid .NET code configuration");
                }

                foreach (XmlNode xmlNode in doc.GetElementsByTagName(XmlStructure.Root)[0].ChildNodes)
                {
                    switch (xmlNode.Name)
                    {
                        case XmlStructure.Code:
                            dotNetCode.Code = xmlNode.InnerText;
                            break;
                        case XmlStructure.Description:
                            dotNetCode.Description = xmlNode.InnerText;
                            break;
                        case XmlStructure.CodeToRun:
                            // Removes the literal CDATA markers that SetXmlData wrote around the
                            // code.
                            dotNetCode.CodeToRun = xmlNode.InnerText.Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
                            break;
                        case XmlStructure.Language:
                            // A non-numeric value throws a FormatException, which is reported
                            // through the catch below.
                            dotNetCode.Language = (DotNetProgrammingLanauge)Convert.ToUInt32(xmlNode.InnerText);
                            break;
                        case XmlStructure.References:
                            dotNetCode.References = xmlNode.InnerText;
                            break;
                        case XmlStructure.UsingImports:
                            dotNetCode.UsingImports = xmlNode.InnerText;
                            break;
                    }
                }

                return dotNetCode;
            }
            catch (Exception e)
            {
                throw new Exception("Error parsing XML File (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Reads the snippet currently shown in the form; these aliases match SetFormData and
        /// AddUdoObject.
        /// </summary>
        private static DotNetCode GetFormData(B1Form eventForm)
        {
            var ds = eventForm.DBDatasources["@BOY_B1UP_DOTNETCODE"];
            
            var code = ds.GetValueAsString("Code");
            var description = ds.GetValueAsString("Name");
            
            var codeToRun = ds.GetValueAsString("U_BOY_DOTDYCO");
            var language = (DotNetProgrammingLanauge)ds.GetValueAsInteger("U_BOY_DOTDYCOL");
            var references = ds.GetValueAsString("U_BOY_DOTDYCOR");
            var usings = ds.GetValueAsString("U_BOY_DOTDYCOU");
            
            return new DotNetCode(code, description, codeToRun, language, references, usings);
        }

        /// <summary>
        /// Writes a snippet into the form while it is frozen. The form is unfrozen on both success
        /// and failure, but refreshed with Update only on success.
        /// </summary>
        private static void SetFormData(B1Form eventForm, DotNetCode config)
        {
            try
            {
                eventForm.Freeze();
                var ds = eventForm.DBDatasources["@BOY_B1UP_DOTNETCODE"];
                
                ds.SetValue("Code", config.Code);
                ds.SetValue("Name", config.Description);
                ds.SetValue("U_BOY_DOTDYCO", config.CodeToRun);
                ds.SetValue("U_BOY_DOTDYCOL", Convert.ToInt32(config.Language));
                ds.SetValue("U_BOY_DOTDYCOR", config.References);
                ds.SetValue("U_BOY_DOTDYCOU", config.UsingImports);
                
                eventForm.UnFreeze();
                eventForm.Update();
            }
            catch (Exception e)
            {
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + e.Message + ")");
            }
        }

        /// <summary>
        /// When addNewCode is true the record gets the next free code with prefix "Snippet-" from
        /// GetNextCode; otherwise it keeps the code read from the file. Exceptions propagate to the
        /// prompt in ImportAll.
        /// </summary>
        private static void AddUdoObject(DotNetCode configuration, bool addNewCode)
        {
            var newUdo = new B1UserObjectMasterData("BOY_B1UP_DOTNETCODE");

            newUdo["Code"].ValueAsString = addNewCode ? GetNextCode() : configuration.Code;
            newUdo["Name"].ValueAsString = configuration.Description;
            newUdo["U_BOY_DOTDYCO"].ValueAsString = configuration.CodeToRun;
            newUdo["U_BOY_DOTDYCOL"].ValueAsString = Convert.ToInt32(configuration.Language).ToString();
            newUdo["U_BOY_DOTDYCOR"].ValueAsString = configuration.References;
            newUdo["U_BOY_DOTDYCOU"].ValueAsString = configuration.UsingImports;

            newUdo.Add();
        }

        private static string MakeNameFileSafe(string filename)
        {
            var invalidFileNameChars = Path.GetInvalidFileNameChars();
            return invalidFileNameChars.Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        public static string GetNextCode()
        {
            return SuggestNewMasterDataUdoController.GetNextCode("BOY_B1UP_DOTNETCODE", "Snippet-");
        }
        #endregion
    }
}
