/*
 * Copies the four dynamic code settings (code text, language, references and using imports)
 * between a ConfigurationDynamicCode and three stores: the form's DB datasource, an XML element
 * and a user-defined object. The datasource and the object use the same four U_BOY_DYCO fields,
 * while the XML uses child elements named in XmlStructure. The language is stored everywhere as
 * the integer value of the ProgrammingLanguage enum.
 */
using SBO.DI;
using SBO.UI.FormItems;
using System;
using System.Xml;
using UniversalFunctions.Model;
using UniversalFunctions.Functions.DynamicCode.Model;

namespace UniversalFunctions.Functions.DynamicCode.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// Element names for the XML form: Uid names the wrapper element and the other constants
        /// name its children.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "DynamicCode";
            public const string Code = "Code";
            public const string References = "References";
            public const string UsingImports = "UsingImports";
            public const string Language = "Language";
        }

        /// <summary>
        /// Starts from CreateEmptyInstance and overwrites all four fields from the datasource. The
        /// language column is read as an integer and cast, so a number outside the enum still casts
        /// without error.
        /// </summary>
        public static ConfigurationDynamicCode GetFormData(B1DBDatasource dbds)
        {
            ConfigurationDynamicCode dynamicCode = ConfigurationDynamicCode.CreateEmptyInstance();
            dynamicCode.Code = dbds.GetValueAsString("U_BOY_DYCO");
            dynamicCode.Language = (ProgrammingLanguage)dbds.GetValueAsInteger("U_BOY_DYCOL");
            dynamicCode.References = dbds.GetValueAsString("U_BOY_DYCOR");
            dynamicCode.UsingImports = dbds.GetValueAsString("U_BOY_DYCOU");

            return dynamicCode;
        }

        public static void SetFormData(B1DBDatasource dbds, ConfigurationDynamicCode dynamicCode)
        {
            dbds.SetValue("U_BOY_DYCO", dynamicCode.Code);
            dbds.SetValue("U_BOY_DYCOL", Convert.ToInt32(dynamicCode.Language));
            dbds.SetValue("U_BOY_DYCOR", dynamicCode.References);
            dbds.SetValue("U_BOY_DYCOU", dynamicCode.UsingImports);
        }

        /// <summary>
        /// Only the first DynamicCode element in the document is read, wherever it sits. Its
        /// children are matched by name in any order, unknown names are ignored, and missing ones
        /// keep the values from CreateEmptyInstance. A document without that element returns the
        /// empty instance.
        /// </summary>
        public static ConfigurationDynamicCode GetXmlData(XmlDocument dd)
        {
            ConfigurationDynamicCode dynamicCode = ConfigurationDynamicCode.CreateEmptyInstance();
            XmlNodeList xmlNodeList = dd.GetElementsByTagName(XmlStructure.Uid);

            if (xmlNodeList.Count > 0)
            {
                for (int i = 0; i < xmlNodeList[0].ChildNodes.Count; i++)
                {
                    string value = xmlNodeList[0].ChildNodes[i].InnerText;

                    switch (xmlNodeList[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.Code:
                            dynamicCode.Code = value;
                            break;

                        case XmlStructure.Language:
                            // Convert.ToInt32 throws FormatException when the text is empty or not
                            // a number, and this ends the whole read.
                            dynamicCode.Language = (ProgrammingLanguage)Convert.ToInt32(value);
                            break;
                            
                        case XmlStructure.References:
                            dynamicCode.References = value;
                            break;

                        case XmlStructure.UsingImports:
                            dynamicCode.UsingImports = value;
                            break;
                    }
                }
            }

            return dynamicCode;
        }

        /// <summary>
        /// Writes one DynamicCode element with its four children at the writer's current position;
        /// GetXmlData reads it back in the same shape.
        /// </summary>
        public static void SetXmlData(System.Xml.XmlTextWriter tw, ConfigurationDynamicCode dynamicCode)
        {
            tw.WriteStartElement(XmlStructure.Uid);

            tw.WriteElementString(XmlStructure.Code, dynamicCode.Code);
            // The language is written as its numeric value, so a member with value 1 is written as
            // "1".
            tw.WriteElementString(XmlStructure.Language, Convert.ToInt32(dynamicCode.Language).ToString());
            tw.WriteElementString(XmlStructure.References, dynamicCode.References);
            tw.WriteElementString(XmlStructure.UsingImports, dynamicCode.UsingImports);

            tw.WriteEndElement();
        }

        /// <summary>
        /// Reads configuration.DynamicCode, so a null DynamicCode throws NullReferenceException.
        /// Every field is set as a string, including the language number.
        /// </summary>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            udo["U_BOY_DYCO"].ValueAsString = configuration.DynamicCode.Code;
            udo["U_BOY_DYCOL"].ValueAsString = Convert.ToInt32(configuration.DynamicCode.Language).ToString();
            udo["U_BOY_DYCOR"].ValueAsString = configuration.DynamicCode.References;
            udo["U_BOY_DYCOU"].ValueAsString = configuration.DynamicCode.UsingImports;
        }
    }
}
