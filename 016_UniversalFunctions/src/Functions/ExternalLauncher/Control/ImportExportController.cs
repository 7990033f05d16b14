/*
 * Moves one external launcher setting (arguments, program file, style, working directory) between
 * a form data source, an XML document and a user-defined object. The form and object methods use
 * the same four U_BOY_* field names, so a value written by one can be read back by the other. The
 * XML methods are a matched pair: SetXmlData writes one root element with four children, and
 * GetXmlData reads them back by element name.
 */
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.ExternalLauncher.Control
{
    public static class ImportExportController
    {
        /// <summary>GetFormData functions</summary>
        public static ConfigurationExternalLauncher GetFormData(SBO.UI.FormItems.B1DBDatasource dbds)
        {
            // Starts from an empty instance and fills all four properties from the data source
            // fields that SetFormData writes.
            ConfigurationExternalLauncher returnValue = ConfigurationExternalLauncher.CreateEmptyInstance();
            returnValue.Arguments = dbds.GetValueAsString("U_BOY_ARGSEX");
            returnValue.File = dbds.GetValueAsString("U_BOY_FILEEX");
            returnValue.Style = dbds.GetValueAsString("U_BOY_STY");
            returnValue.WorkDir = dbds.GetValueAsString("U_BOY_WDIR");
            return returnValue;
        }

        /// <summary>SetFormData functions</summary>
        public static void SetFormData(SBO.UI.FormItems.B1DBDatasource dbds, ConfigurationExternalLauncher externalLauncher)
        {
            dbds.SetValue("U_BOY_ARGSEX", externalLauncher.Arguments);
            dbds.SetValue("U_BOY_FILEEX", externalLauncher.File);
            dbds.SetValue("U_BOY_STY", externalLauncher.Style);
            dbds.SetValue("U_BOY_WDIR", externalLauncher.WorkDir);
        }

        #region XML
        /// <summary>
        /// Element names shared by SetXmlData and GetXmlData, so the written and read names cannot
        /// drift apart.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "ExternalLauncherRoot";
            public const string ExternalLauncherProgram = "ExternalLauncherProgram";
            public const string ExternalLauncherArguments = "ExternalLauncherArguments";
            public const string ExternalLauncherStyle = "ExternalLauncherStyle";
            public const string ExternalLauncherWorkingDirectory = "ExternalLauncherWorkingDirectory";
        }

        public static ConfigurationExternalLauncher GetXmlData(System.Xml.XmlDocument dd)
        {
            // If the root or any child element is missing, the matching property keeps its value
            // from the empty instance.
            ConfigurationExternalLauncher returnValue = ConfigurationExternalLauncher.CreateEmptyInstance();
            
            System.Xml.XmlNodeList rootMenus = dd.GetElementsByTagName(XmlStructure.Uid);
            // Only the first root element is read. For example,
            // <ExternalLauncherRoot><ExternalLauncherProgram>a.exe</ExternalLauncherProgram></ExternalLauncherRoot>
            // sets only File to "a.exe".
            if (rootMenus.Count > 0)
            {
                for (int i = 0; i < rootMenus[0].ChildNodes.Count; i++)
                {
                    string innerText = rootMenus[0].ChildNodes[i].InnerText;
                    // Children are matched by name, not by position, so their order does not
                    // matter. Unknown children are ignored, and a repeated child overwrites the
                    // earlier value.
                    switch (rootMenus[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.ExternalLauncherArguments:
                            returnValue.Arguments = innerText;
                            break;
                        case XmlStructure.ExternalLauncherProgram:
                            returnValue.File = innerText;
                            break;
                        case XmlStructure.ExternalLauncherStyle:
                            returnValue.Style = innerText;
                            break;
                        case XmlStructure.ExternalLauncherWorkingDirectory:
                            returnValue.WorkDir = innerText;
                            break;
                    }
                }
            }

            return returnValue;
        }

        public static void SetXmlData(System.Xml.XmlTextWriter tw, ConfigurationExternalLauncher externalLauncher)
        {
            // The caller must place the writer where an element is allowed. This method writes the
            // whole root element and leaves it closed.
            tw.WriteStartElement(XmlStructure.Uid);

            tw.WriteElementString(XmlStructure.ExternalLauncherArguments, externalLauncher.Arguments);
            tw.WriteElementString(XmlStructure.ExternalLauncherProgram, externalLauncher.File);
            tw.WriteElementString(XmlStructure.ExternalLauncherStyle, externalLauncher.Style);
            tw.WriteElementString(XmlStructure.ExternalLauncherWorkingDirectory, externalLauncher.WorkDir);

            tw.WriteEndElement();
        }
        #endregion

	    #region Udo Functions
		public static void AddUdoObject(SBO.DI.B1UserObjectMasterData udo, UniversalFunctions.Model.Configuration configuration)
		{
		    // Copies from the ExternalLauncher part of the whole configuration into the same UDF
		    // names the form data source uses.
		    udo["U_BOY_ARGSEX"].ValueAsString = configuration.ExternalLauncher.Arguments;
            udo["U_BOY_FILEEX"].ValueAsString = configuration.ExternalLauncher.File;
            udo["U_BOY_STY"].ValueAsString = configuration.ExternalLauncher.Style;
            udo["U_BOY_WDIR"].ValueAsString = configuration.ExternalLauncher.WorkDir;
		}

	    #endregion
    }
}
