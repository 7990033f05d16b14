/*
 * Moves the two macro settings, the macro text and its debug flag, between a form's database
 * datasource, an XML export and a user-defined object. Each Get method starts from an empty
 * ConfigurationMacro and fills it, so a field that is absent keeps its empty value. The Set
 * methods write the same two fields back under the same names, so each pair round-trips.
 */
namespace UniversalFunctions.Functions.Macro.Control
{
    using SBO.DI;
    using SBO.UI.FormItems;

    using System.Xml;

    using UniversalFunctions.Model;

    public static class ImportExportController
    {
        // Form
        public static ConfigurationMacro GetFormData(B1DBDatasource dbds)
        {
            var rg = ConfigurationMacro.CreateEmptyInstance();

            rg.Macro = dbds.GetValueAsString("U_BOY_MCRO");
            rg.Debug = dbds.GetValueAsBoolean("U_BOY_MCRODEBUG");

            return rg;
        }

        public static void SetFormData(B1DBDatasource dbds, ConfigurationMacro macro)
        {
            dbds.SetValue("U_BOY_MCRO", macro.Macro);
            dbds.SetValue("U_BOY_MCRODEBUG", macro.Debug);
        }

        // Xml Structure
        private struct XmlStructure
        {
            /// <summary>
            /// These element names are shared by the reader and the writer; if one is renamed,
            /// files written under the old name are no longer read.
            /// </summary>
            public const string Uid = "MacroRoot";
            public const string MacroMacro = "MacroMacro";
            public const string MacroDebug = "MacroDebug";
        }

        // Xml
        public static ConfigurationMacro GetXmlData(XmlDocument dd)
        {
            var rg = ConfigurationMacro.CreateEmptyInstance();

            // Only the first MacroRoot element is read, and its children with other names are
            // skipped. If there is no such element, the empty instance is returned.
            XmlNodeList elements = dd.GetElementsByTagName(XmlStructure.Uid);
            if (elements.Count > 0)
            {
                for (int i = 0; i < elements[0].ChildNodes.Count; i++)
                {
                    switch (elements[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.MacroMacro:
                            rg.Macro = elements[0].ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.MacroDebug:
                            // Any text other than exactly "Y", such as "y" or "true", reads as
                            // false, which matches the Y/N that SetXmlData writes.
                            rg.Debug = elements[0].ChildNodes[i].InnerText == "Y";
                            break;
                    }
                }
            }

            return rg;
        }

        public static void SetXmlData(XmlTextWriter tw, ConfigurationMacro macro)
        {
            tw.WriteStartElement(XmlStructure.Uid);

            tw.WriteElementString(XmlStructure.MacroMacro, macro.Macro);
            tw.WriteElementString(XmlStructure.MacroDebug, macro.Debug ? "Y" : "N");

            tw.WriteEndElement();
        }

        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            ((B1UserObject)udo)["U_BOY_MCRO"].ValueAsString = configuration.Macro.Macro;
            ((B1UserObject)udo)["U_BOY_MCRODEBUG"].ValueAsBoolean = configuration.Macro.Debug;
        }
    }
}
