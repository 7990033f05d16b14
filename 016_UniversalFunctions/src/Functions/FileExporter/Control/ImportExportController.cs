/*
 * Moves a file-exporter configuration between three stores: a user-defined object record, an XML
 * document, and a form's header and line data sources. AddUdoObject, SetXmlData and SetFormData
 * write a ConfigurationFileExporter out, while GetXmlData and GetFormData fill a blank instance
 * from CreateEmptyInstance. The object and form paths share the U_BOY_FE_ column names, and the
 * XML path uses the element names in XmlStructure. A field added to the configuration therefore
 * has to be added to every method here to survive a round trip. Enum values travel as their
 * integers in every store, and booleans travel as Y or N in XML.
 */
using System;
using System.Xml;
using UniversalFunctions.Model;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;


namespace UniversalFunctions.Functions.FileExporter.Control
{

    class ImportExportController
    {
        #region XmlContractStructure
        /// <summary>
        /// Element names of the XML layout, written by SetXmlData and matched by GetXmlData. If one
        /// is renamed, files already written under the old name import without that field, with no
        /// error, because unmatched names are skipped.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "FileExportRoot";
            public const string HeaderDataSql = "FileExportHeaderDataSql";
            public const string HeaderDataCSharp = "FileExportHeaderDataCSharp";
            public const string BodyDataSql = "FileExportBodyDataSql";
            public const string BodyDataCSharp = "FileExportBodyDataCSharp";
            public const string FooterDataSql = "FileExportFooterDataSql";
            public const string FooterDataCSharp = "FileExportFooterDataCSharp";
            public const string HeaderTemplate = "FileExportHeaderTemplate";
            public const string BodyTemplate = "FileExportBodyTemplate";
            public const string FooterTemplate = "FileExportFooterTemplate";
            public const string MarkAsHandledSql = "FileExportMarkAsHandledSql";
            public const string MarkAsHandledCSharp = "FileExportMarkAsHandledCSharp";
            public const string NumberGroupSeparator = "FileExportNumberGroupSeparator";
            public const string NumberDecimalSeparator = "FileExportNumberDecimalSeparator";
            public const string NumberDecimalDigits = "FileExportNumberDecimalDigits";
            public const string DateTimeFormat = "FileExportDateTimeFormat";
            public const string ExporterType = "FileExportExporterType";
            public const string SaveFilePath = "FileExportSaveFilePath";
            public const string FileEncoding = "FileExportFileEncoding";
            public const string SaveFileType = "FileExportSaveFileType";
            public const string OpenAfterGenerating = "FileExportOpenAfterGenerating";
            public const string AddLineBreakBetweenBody = "FileExportAddLineBreakBetweenBody";
            public const string CodeReferences = "FileExportCodeReferences";
            public const string LogFolder = "FileExportLogFolder";
            public const string BodyLines = "FileExportBodyLines";
            public const string BodyLine = "FileExportBodyLine";
            public const string BodyLineKey = "FileExportBodyLineKey";
            public const string BodyLineData = "FileExportBodyLineDate";
            public const string BodyLineType = "FileExportBodyLineType";
        }
        #endregion

        #region Udo Object
        /// <summary>
        /// Copies every configuration field onto the object's U_BOY_FE_ fields, then adds one line
        /// to the BOY_41_FUNC_L06 child for each body line, in list order. Only the FileExporter
        /// part of headerConfiguration is read.
        /// </summary>
        public static void AddUdoObject(B1UserObjectMasterData udo, UniversalFunctions.Model.Configuration headerConfiguration)
        {
            ConfigurationFileExporter fileExporter = headerConfiguration.FileExporter;

            // These field names are the same columns that SetFormData writes and GetFormData
            // reads, so a rename has to be made in all three methods.
            udo["U_BOY_FE_HEADERDATAS"].ValueAsString = fileExporter.HeaderDataSql;
            udo["U_BOY_FE_HEADERDATAC"].ValueAsString = fileExporter.HeaderDataCSharp;
            udo["U_BOY_FE_BODYDATAS"].ValueAsString = fileExporter.BodyDataSql;
            udo["U_BOY_FE_BODYDATAC"].ValueAsString = fileExporter.BodyDataCSharp;
            udo["U_BOY_FE_FOOTERDATAS"].ValueAsString = fileExporter.FooterDataSql;
            udo["U_BOY_FE_FOOTERDATAC"].ValueAsString = fileExporter.FooterDataCSharp;
            // Template text gets Environment.NewLine breaks, so on Windows a template "A\nB" is
            // stored as "A\r\nB". SetFormData does the same, but the XML methods keep the text as
            // it is.
            udo["U_BOY_FE_HTEMPLATE"].ValueAsString = fileExporter.HeaderTemplate.Replace("\n", Environment.NewLine);
            udo["U_BOY_FE_BTEMPLATE"].ValueAsString = fileExporter.BodyTemplate.Replace("\n", Environment.NewLine);
            udo["U_BOY_FE_FTEMPLATE"].ValueAsString = fileExporter.FooterTemplate.Replace("\n", Environment.NewLine);
            udo["U_BOY_FE_MAHS"].ValueAsString = fileExporter.MarkAsHandledSql;
            udo["U_BOY_FE_MAHC"].ValueAsString = fileExporter.MarkAsHandledCSharp;
            udo["U_BOY_FE_FORNGS"].ValueAsString = fileExporter.NumberGroupSeparator;
            udo["U_BOY_FE_FORNDS"].ValueAsString = fileExporter.NumberDecimalSeparator;
            // Digits and the two enums go into integer fields; the enums are stored as their
            // underlying integer values.
            udo["U_BOY_FE_FORNDD"].ValueAsInteger = fileExporter.NumberDecimalDigits;
            udo["U_BOY_FE_FORDTF"].ValueAsString = fileExporter.DateTimeFormat;
            udo["U_BOY_FE_EXPORTTYPE"].ValueAsInteger = Convert.ToInt32(fileExporter.ExporterType);
            udo["U_BOY_FE_FILENAME"].ValueAsString = fileExporter.SaveFilePath;
            udo["U_BOY_FE_ENCODING"].ValueAsString = fileExporter.FileEncoding;
            udo["U_BOY_FE_FILETYPE"].ValueAsInteger = Convert.ToInt32(fileExporter.SaveFileType);
            udo["U_BOY_FE_OPENDOC"].ValueAsBoolean = fileExporter.OpenAfterGenerating;
            udo["U_BOY_FE_ADDBREAK"].ValueAsBoolean = fileExporter.AddLineBreakBetweenBody;
            udo["U_BOY_FE_CODER"].ValueAsString = fileExporter.CodeReferences;
            udo["U_BOY_FE_LOG"].ValueAsString = fileExporter.LogFolder;

            // The child is looked up by name without the "@" prefix that the form's line data
            // source uses. Each body line adds a new line here carrying only key, data and type.
            B1UserObjectChild udotChild = udo.Childs["BOY_41_FUNC_L06"];
            foreach (ConfigurationFileExporterBodyLines line in fileExporter.BodyLines)
            {
                B1UserObjectLine udotLine = udotChild.Lines.Add();
                udotLine["U_BOY_FE_KEY"].ValueAsString = line.Key;
                udotLine["U_BOY_FE_DATA"].ValueAsString = line.Data;
                udotLine["U_BOY_FE_TYPE"].ValueAsInteger = Convert.ToInt32(line.LineDataType);
            }
        }
        #endregion

        /// <summary>
        /// Writes one FileExportRoot element holding one child element per field, followed by a
        /// FileExportBodyLines element with one FileExportBodyLine per body line, in list order.
        /// This method neither starts nor ends the document and does not close the writer; those
        /// steps belong to the caller.
        /// </summary>
        public static void SetXmlData(XmlTextWriter xmlTextWriter, ConfigurationFileExporter fileExporter)
        {
            xmlTextWriter.WriteStartElement(XmlStructure.Uid);
            {
                xmlTextWriter.WriteElementString(XmlStructure.HeaderDataSql, fileExporter.HeaderDataSql);
                xmlTextWriter.WriteElementString(XmlStructure.HeaderDataCSharp, fileExporter.HeaderDataCSharp);
                xmlTextWriter.WriteElementString(XmlStructure.BodyDataSql, fileExporter.BodyDataSql);
                xmlTextWriter.WriteElementString(XmlStructure.BodyDataCSharp, fileExporter.BodyDataCSharp);
                xmlTextWriter.WriteElementString(XmlStructure.FooterDataSql, fileExporter.FooterDataSql);
                xmlTextWriter.WriteElementString(XmlStructure.FooterDataCSharp, fileExporter.FooterDataCSharp);
                xmlTextWriter.WriteElementString(XmlStructure.HeaderTemplate, fileExporter.HeaderTemplate);
                xmlTextWriter.WriteElementString(XmlStructure.BodyTemplate, fileExporter.BodyTemplate);
                xmlTextWriter.WriteElementString(XmlStructure.FooterTemplate, fileExporter.FooterTemplate);
                xmlTextWriter.WriteElementString(XmlStructure.MarkAsHandledSql, fileExporter.MarkAsHandledSql);
                xmlTextWriter.WriteElementString(XmlStructure.MarkAsHandledCSharp, fileExporter.MarkAsHandledCSharp);
                xmlTextWriter.WriteElementString(XmlStructure.NumberGroupSeparator, fileExporter.NumberGroupSeparator);
                xmlTextWriter.WriteElementString(XmlStructure.NumberDecimalSeparator, fileExporter.NumberDecimalSeparator);
                // Numbers and enums are written as decimal text so GetXmlData can parse them with
                // Convert.ToInt32. For example, an exporter type whose value is 2 is written as
                // "2".
                xmlTextWriter.WriteElementString(XmlStructure.NumberDecimalDigits, fileExporter.NumberDecimalDigits.ToString());
                xmlTextWriter.WriteElementString(XmlStructure.DateTimeFormat, fileExporter.DateTimeFormat);
                xmlTextWriter.WriteElementString(XmlStructure.ExporterType, Convert.ToInt32(fileExporter.ExporterType).ToString());
                xmlTextWriter.WriteElementString(XmlStructure.SaveFilePath, fileExporter.SaveFilePath);
                xmlTextWriter.WriteElementString(XmlStructure.FileEncoding, fileExporter.FileEncoding);
                xmlTextWriter.WriteElementString(XmlStructure.SaveFileType, Convert.ToInt32(fileExporter.SaveFileType).ToString());
                // Booleans are written as Y or N, and GetXmlData treats only the exact text Y as
                // true.
                xmlTextWriter.WriteElementString(XmlStructure.OpenAfterGenerating, fileExporter.OpenAfterGenerating == true ? "Y" : "N");
                xmlTextWriter.WriteElementString(XmlStructure.AddLineBreakBetweenBody, fileExporter.AddLineBreakBetweenBody == true ? "Y" : "N");
                xmlTextWriter.WriteElementString(XmlStructure.CodeReferences, fileExporter.CodeReferences);
                xmlTextWriter.WriteElementString(XmlStructure.LogFolder, fileExporter.LogFolder);

                // Each body line becomes its own element holding key, data and the type integer,
                // so the line count is kept in the file.
                xmlTextWriter.WriteStartElement(XmlStructure.BodyLines);
                {
                    foreach (ConfigurationFileExporterBodyLines line in fileExporter.BodyLines)
                    {
                        xmlTextWriter.WriteStartElement(XmlStructure.BodyLine);
                        {
                            xmlTextWriter.WriteElementString(XmlStructure.BodyLineKey, line.Key);
                            xmlTextWriter.WriteElementString(XmlStructure.BodyLineData, line.Data);
                            xmlTextWriter.WriteElementString(XmlStructure.BodyLineType, Convert.ToInt32(line.LineDataType).ToString());
                        }
                        xmlTextWriter.WriteEndElement();
                    }
                }
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Starts from a blank instance, so any element missing from the document leaves that field
        /// at the blank instance's value. Only the first FileExportRoot element found anywhere in
        /// the document is read; if there is none, the blank instance is returned unchanged.
        /// </summary>
        public static ConfigurationFileExporter GetXmlData(XmlDocument XmlDocument)
        {
            ConfigurationFileExporter result = ConfigurationFileExporter.CreateEmptyInstance();

            XmlNodeList rootNode = XmlDocument.GetElementsByTagName(XmlStructure.Uid);
            if (rootNode.Count > 0)
            {
                foreach (XmlNode node in rootNode[0].ChildNodes)
                {
                    // Children are matched by name, so their order does not matter, unknown names
                    // are skipped, and a repeated name overwrites the earlier value.
                    switch (node.Name)
                    {
                        case XmlStructure.HeaderDataSql:
                            result.HeaderDataSql = node.InnerText;
                            break;
                        case XmlStructure.HeaderDataCSharp:
                            result.HeaderDataCSharp = node.InnerText;
                            break;
                        case XmlStructure.BodyDataSql:
                            result.BodyDataSql = node.InnerText;
                            break;
                        case XmlStructure.BodyDataCSharp:
                            result.BodyDataCSharp = node.InnerText;
                            break;
                        case XmlStructure.FooterDataSql:
                            result.FooterDataSql = node.InnerText;
                            break;
                        case XmlStructure.FooterDataCSharp:
                            result.FooterDataCSharp = node.InnerText;
                            break;
                        case XmlStructure.HeaderTemplate:
                            result.HeaderTemplate = node.InnerText;
                            break;
                        case XmlStructure.BodyTemplate:
                            result.BodyTemplate = node.InnerText;
                            break;
                        case XmlStructure.FooterTemplate:
                            result.FooterTemplate = node.InnerText;
                            break;
                        case XmlStructure.MarkAsHandledSql:
                            result.MarkAsHandledSql = node.InnerText;
                            break;
                        case XmlStructure.MarkAsHandledCSharp:
                            result.MarkAsHandledCSharp = node.InnerText;
                            break;
                        case XmlStructure.NumberGroupSeparator:
                            result.NumberGroupSeparator = node.InnerText;
                            break;
                        case XmlStructure.NumberDecimalSeparator:
                            result.NumberDecimalSeparator = node.InnerText;
                            break;
                        case XmlStructure.NumberDecimalDigits:
                            // Convert.ToInt32 throws a FormatException on empty or non-numeric
                            // text, so a bad number element ends the whole import with that
                            // exception.
                            result.NumberDecimalDigits = Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.DateTimeFormat:
                            result.DateTimeFormat = node.InnerText;
                            break;
                        case XmlStructure.ExporterType:
                            // The integer is cast to the enum without a range check, so a number
                            // that matches no member is kept as it is.
                            result.ExporterType = (ConfigurationFileExporterType)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.SaveFilePath:
                            result.SaveFilePath = node.InnerText;
                            break;
                        case XmlStructure.SaveFileType:
                            result.SaveFileType = (ConfigurationFileExporterFileType)Convert.ToInt32(node.InnerText);
                            break;
                        case XmlStructure.OpenAfterGenerating:
                            // Any text other than exactly Y, including y or an empty element,
                            // reads as false.
                            result.OpenAfterGenerating = node.InnerText == "Y";
                            break;
                        case XmlStructure.AddLineBreakBetweenBody:
                            result.AddLineBreakBetweenBody = node.InnerText == "Y";
                            break;
                        case XmlStructure.CodeReferences:
                            result.CodeReferences = node.InnerText;
                            break;
                        case XmlStructure.LogFolder:
                            result.LogFolder = node.InnerText;
                            break;
                        case XmlStructure.FileEncoding:
                            result.FileEncoding = node.InnerText;
                            break;
                        // Every child of FileExportBodyLines becomes one body line, whatever its
                        // element name. Its key, data and type are filled from matching
                        // grandchildren, and anything absent keeps the blank line's value. If
                        // FileExportBodyLines appears twice, lines from both are appended.
                        case XmlStructure.BodyLines:
                            foreach (XmlNode bodyLine in node.ChildNodes)
                            {
                                ConfigurationFileExporterBodyLines bodyLineInstance = ConfigurationFileExporterBodyLines.CreateEmptyInstance();
                                foreach (XmlNode line in bodyLine.ChildNodes)
                                {
                                    switch (line.Name)
                                    {
                                        case XmlStructure.BodyLineKey:
                                            bodyLineInstance.Key = line.InnerText;
                                            break;
                                        case XmlStructure.BodyLineData:
                                            bodyLineInstance.Data = line.InnerText;
                                            break;
                                        case XmlStructure.BodyLineType:
                                            bodyLineInstance.LineDataType = (ConfigurationFileExporterDataTypes)Convert.ToInt32(line.InnerText);
                                            break;
                                    }
                                }
                                // Lines are appended in document order, so the order written by
                                // SetXmlData is restored.
                                result.BodyLines.Add(bodyLineInstance);
                            }
                            break;
                    }
                }
            }

            return result;
        }

        public static void SetFormData(B1Form eventForm, B1DBDatasource dbds, ConfigurationFileExporter fileExporter)
        {
            dbds.SetValue("U_BOY_FE_HEADERDATAS", fileExporter.HeaderDataSql);
            dbds.SetValue("U_BOY_FE_HEADERDATAC", fileExporter.HeaderDataCSharp);
            dbds.SetValue("U_BOY_FE_BODYDATAS", fileExporter.BodyDataSql);
            dbds.SetValue("U_BOY_FE_BODYDATAC", fileExporter.BodyDataCSharp);
            dbds.SetValue("U_BOY_FE_FOOTERDATAS", fileExporter.FooterDataSql);
            dbds.SetValue("U_BOY_FE_FOOTERDATAC", fileExporter.FooterDataCSharp);
            dbds.SetValue("U_BOY_FE_HTEMPLATE", fileExporter.HeaderTemplate.Replace("\n", Environment.NewLine));
            dbds.SetValue("U_BOY_FE_BTEMPLATE", fileExporter.BodyTemplate.Replace("\n", Environment.NewLine));
            dbds.SetValue("U_BOY_FE_FTEMPLATE", fileExporter.FooterTemplate.Replace("\n", Environment.NewLine));
            dbds.SetValue("U_BOY_FE_MAHS", fileExporter.MarkAsHandledSql);
            dbds.SetValue("U_BOY_FE_MAHC", fileExporter.MarkAsHandledCSharp);
            dbds.SetValue("U_BOY_FE_FORNGS", fileExporter.NumberGroupSeparator);
            dbds.SetValue("U_BOY_FE_FORNDS", fileExporter.NumberDecimalSeparator);
            // Numbers, enum integers and booleans are passed to SetValue as typed values, matching
            // the GetValueAsInteger and GetValueAsBoolean reads in GetFormData.
            dbds.SetValue("U_BOY_FE_FORNDD", fileExporter.NumberDecimalDigits);
            dbds.SetValue("U_BOY_FE_FORDTF", fileExporter.DateTimeFormat);
            dbds.SetValue("U_BOY_FE_EXPORTTYPE", Convert.ToInt32(fileExporter.ExporterType));
            dbds.SetValue("U_BOY_FE_FILENAME", fileExporter.SaveFilePath);
            dbds.SetValue("U_BOY_FE_ENCODING", fileExporter.FileEncoding);
            dbds.SetValue("U_BOY_FE_FILETYPE", Convert.ToInt32(fileExporter.SaveFileType));
            dbds.SetValue("U_BOY_FE_OPENDOC", fileExporter.OpenAfterGenerating);
            dbds.SetValue("U_BOY_FE_ADDBREAK", fileExporter.AddLineBreakBetweenBody);
            dbds.SetValue("U_BOY_FE_CODER", fileExporter.CodeReferences);
            dbds.SetValue("U_BOY_FE_LOG", fileExporter.LogFolder);

            // Clearing before the loop keeps rows from an earlier load from mixing with the new
            // lines. With an empty BodyLines list the data source is left without rows.
            B1DBDatasource bodyLinesDbds = eventForm.DBDatasources["@BOY_41_FUNC_L06"];
            bodyLinesDbds.Clear();
            for (int i = 0; i < fileExporter.BodyLines.Count; i++)
            {
                // Row i is inserted and then filled, so after three body lines the data source
                // holds rows 0, 1 and 2 in list order.
                bodyLinesDbds.InsertRecord(i);
                ConfigurationFileExporterBodyLines line = fileExporter.BodyLines[i];
                bodyLinesDbds.SetValue("U_BOY_FE_KEY", i, line.Key);
                bodyLinesDbds.SetValue("U_BOY_FE_DATA", i, line.Data);
                bodyLinesDbds.SetValue("U_BOY_FE_TYPE", i, Convert.ToInt32(line.LineDataType));
            }
        }

        /// <summary>
        /// Builds a new configuration from the form's current values, the reverse of SetFormData.
        /// Template texts are read as the form holds them, without turning Environment.NewLine back
        /// into \n.
        /// </summary>
        public static ConfigurationFileExporter GetFormData(B1Form eventForm, B1DBDatasource dbds)
        {
            ConfigurationFileExporter result = ConfigurationFileExporter.CreateEmptyInstance();
            result.HeaderDataSql = dbds.GetValueAsString("U_BOY_FE_HEADERDATAS");
            result.HeaderDataCSharp = dbds.GetValueAsString("U_BOY_FE_HEADERDATAC");
            result.BodyDataSql = dbds.GetValueAsString("U_BOY_FE_BODYDATAS");
            result.BodyDataCSharp = dbds.GetValueAsString("U_BOY_FE_BODYDATAC");
            result.FooterDataSql = dbds.GetValueAsString("U_BOY_FE_FOOTERDATAS");
            result.FooterDataCSharp = dbds.GetValueAsString("U_BOY_FE_FOOTERDATAC");
            result.HeaderTemplate = dbds.GetValueAsString("U_BOY_FE_HTEMPLATE");
            result.BodyTemplate = dbds.GetValueAsString("U_BOY_FE_BTEMPLATE");        
            result.FooterTemplate = dbds.GetValueAsString("U_BOY_FE_FTEMPLATE");
            result.MarkAsHandledSql = dbds.GetValueAsString("U_BOY_FE_MAHS");
            result.MarkAsHandledCSharp = dbds.GetValueAsString("U_BOY_FE_MAHC");
            result.NumberGroupSeparator = dbds.GetValueAsString("U_BOY_FE_FORNGS");
            result.NumberDecimalSeparator = dbds.GetValueAsString("U_BOY_FE_FORNDS");
            result.NumberDecimalDigits = dbds.GetValueAsInteger("U_BOY_FE_FORNDD");
            result.DateTimeFormat = dbds.GetValueAsString("U_BOY_FE_FORDTF");
            // The integer is cast without a range check, like the file type a few lines below.
            int exportType = dbds.GetValueAsInteger("U_BOY_FE_EXPORTTYPE");
            result.ExporterType = (ConfigurationFileExporterType)exportType;
            result.SaveFilePath = dbds.GetValueAsString("U_BOY_FE_FILENAME");
            result.FileEncoding = dbds.GetValueAsString("U_BOY_FE_ENCODING");
            result.SaveFileType = (ConfigurationFileExporterFileType)dbds.GetValueAsInteger("U_BOY_FE_FILETYPE");
            result.OpenAfterGenerating = dbds.GetValueAsBoolean("U_BOY_FE_OPENDOC");
            result.AddLineBreakBetweenBody = dbds.GetValueAsBoolean("U_BOY_FE_ADDBREAK");
            result.CodeReferences = dbds.GetValueAsString("U_BOY_FE_CODER");
            result.LogFolder = dbds.GetValueAsString("U_BOY_FE_LOG");

            // Lines are read from eventForm's own line data source rather than from dbds, so
            // eventForm must be the form that owns both.
            B1DBDatasource bodyLineDbds = eventForm.DBDatasources["@BOY_41_FUNC_L06"];
            // Rows are read by index from 0 to Size - 1. With Size 0 the loop adds nothing, and
            // BodyLines stays as CreateEmptyInstance left it.
            for (int i = 0; i < bodyLineDbds.Size; i++)
            {
                ConfigurationFileExporterBodyLines line = ConfigurationFileExporterBodyLines.CreateEmptyInstance();
                line.Key = bodyLineDbds.GetValueAsString("U_BOY_FE_KEY", i);
                line.Data = bodyLineDbds.GetValueAsString("U_BOY_FE_DATA", i);
                line.LineDataType = (ConfigurationFileExporterDataTypes)bodyLineDbds.GetValueAsInteger("U_BOY_FE_TYPE", i);
                result.BodyLines.Add(line);
            }
            
            return result;
        }
    }
}
