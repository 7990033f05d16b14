/*
 * Moves a dashboard function's settings between three places: a UDO record, the configuration
 * form's data sources and matrix, and an XML element named Dashboard. AddUdoObject and SetFormData
 * take a ConfigurationDashboard and write it out, while GetFormData and GetXmlData each fill an
 * empty instance from their source. SetXmlData writes the XML that GetXmlData reads back. Header
 * values go to fields named after the Tables.FunctionConfiguration.Fields.Dashboard constants with
 * a U_ prefix, and the parameter list goes to line table BOY_41_FUNC_L07, reached as
 * @BOY_41_FUNC_L07 on the form. Booleans are Y or N in XML, and FileType is kept as its integer
 * value in every place.
 */
using System;
using System.Xml;
using Elderix.Utilities;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using Shared.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Dashboard.Control
{
    /// <summary>
    /// All members are static, so no state is kept between calls; each method works only on the
    /// objects passed to it.
    /// </summary>
    class ImportExportController
    {
        /// <summary>
        /// Reads only the Dashboard part of headerConfiguration. FileType is written as the text of
        /// its integer value, so a member with value 2 becomes "2" in U_BOY_DBFT, the same field
        /// GetFormData reads back as an integer.
        /// </summary>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration headerConfiguration)
        {
            var config = headerConfiguration.Dashboard;

            udo["U_BOY_DASHBOARD"].ValueAsString = config.DashboardCode;
            udo["U_BOY_STA"].ValueAsString = config.FormState;
            udo["U_BOY_TIT"].ValueAsString = config.FormTitle;
            udo["U_BOY_HGT"].ValueAsInteger = config.FormHeight;
            udo["U_BOY_WDT"].ValueAsInteger = config.FormWidth;
            udo["U_BOY_SHOWDB"].ValueAsBoolean = config.ShowDashboard;
            udo["U_BOY_SAVEDB"].ValueAsBoolean = config.SaveDashboard;
            udo["U_BOY_OSDB"].ValueAsBoolean = config.OpenSavedDashboard;
            udo["U_BOY_DBFP"].ValueAsString = config.FilePath;
            udo["U_BOY_DBFT"].ValueAsString = Convert.ToInt32(config.FileType).ToString();

            // The child key has no @ prefix, unlike the form data source name used by GetFormData
            // and SetFormData.
            var udoChild = udo.Childs["BOY_41_FUNC_L07"];

            foreach (var parameter in config.Parameters)
            {
                // Each parameter appends one line, in list order.
                var udoLine = udoChild.Lines.Add();
                udoLine["U_BOY_PAR"].ValueAsString = parameter.Parameter;
                udoLine["U_BOY_VAL"].ValueAsString = parameter.Value;
                // Remark passes through ShortenString(254) here and in both XML methods, but
                // SetFormData writes it unchanged.
                udoLine["U_BOY_REMARKS"].ValueAsString = parameter.Remark.ShortenString(254);
            }
        }

        /// <summary>
        /// Reads the header from dbds and every row of the form's parameter data source, rows 0 to
        /// Size - 1, so a data source with no rows gives an empty Parameters list.
        /// </summary>
        public static ConfigurationDashboard GetFormData(B1Form eventForm, B1DBDatasource dbds)
        {
            var result = ConfigurationDashboard.CreateEmptyInstance();

            result.DashboardCode = dbds.GetValueAsString("U_BOY_DASHBOARD");
            result.FormState = dbds.GetValueAsString("U_BOY_STA");
            result.FormTitle = dbds.GetValueAsString("U_BOY_TIT");
            result.FormHeight = dbds.GetValueAsInteger("U_BOY_HGT");
            result.FormWidth = dbds.GetValueAsInteger("U_BOY_WDT");
            result.ShowDashboard = dbds.GetValueAsBoolean("U_BOY_SHOWDB");
            result.SaveDashboard = dbds.GetValueAsBoolean("U_BOY_SAVEDB");
            result.OpenSavedDashboard = dbds.GetValueAsBoolean("U_BOY_OSDB");
            result.FilePath = dbds.GetValueAsString("U_BOY_DBFP");
            // The cast does no range check, so a stored integer that matches no
            // B1DashboardSaveFormat member is kept as that bare number.
            result.FileType = (B1DashboardSaveFormat)dbds.GetValueAsInteger("U_BOY_DBFT");

            var dbdsParameters = eventForm.DBDatasources["@BOY_41_FUNC_L07"];
            for (var i = 0; i < dbdsParameters.Size; i++)
            {
                var parameter = dbdsParameters.GetValueAsString("U_BOY_PAR", i);
                var value = dbdsParameters.GetValueAsString("U_BOY_VAL", i);
                var remark = dbdsParameters.GetValueAsString("U_BOY_REMARKS", i);

                result.Parameters.Add(new ConfigurationDashboardParameter(parameter, value, remark));
            }

            return result;
        }

        /// <summary>
        /// Writes the header into dbds, rebuilds the parameter rows and then refreshes the matrix
        /// named by matrixDashboardUid, reversing GetFormData.
        /// </summary>
        public static void SetFormData(B1Form eventForm, B1DBDatasource dbds, string matrixDashboardUid, ConfigurationDashboard config)
        {
            dbds.SetValue("U_BOY_DASHBOARD", config.DashboardCode);
            dbds.SetValue("U_BOY_STA", config.FormState);
            dbds.SetValue("U_BOY_TIT", config.FormTitle);
            dbds.SetValue("U_BOY_HGT", config.FormHeight);
            dbds.SetValue("U_BOY_WDT", config.FormWidth);
            dbds.SetValue("U_BOY_SHOWDB", config.ShowDashboard);
            dbds.SetValue("U_BOY_SAVEDB", config.SaveDashboard);
            dbds.SetValue("U_BOY_OSDB", config.OpenSavedDashboard);
            dbds.SetValue("U_BOY_DBFP", config.FilePath);
            dbds.SetValue("U_BOY_DBFT", Convert.ToInt32(config.FileType));

            var dbdsAction = eventForm.DBDatasources["@BOY_41_FUNC_L07"];
            // Clearing first means the rows are replaced, not added to; with an empty Parameters
            // list the data source, and after the reload the matrix, ends up with no rows.
            dbdsAction.Clear();

            for (var i = 0; i < config.Parameters.Count; i++)
            {
                // Row i has to exist before SetValue can address it, so each pass inserts the
                // record before setting its three values.
                dbdsAction.InsertRecord(i);
                var parameter = config.Parameters[i];

                dbdsAction.SetValue("U_BOY_PAR", i, parameter.Parameter);
                dbdsAction.SetValue("U_BOY_VAL", i, parameter.Value);
                dbdsAction.SetValue("U_BOY_REMARKS", i, parameter.Remark);
            }

            var matrixParameters = eventForm.Matrixes[matrixDashboardUid];
            // Loads the rebuilt data source rows into the matrix, after which the row headers are
            // renumbered for the new row count.
            matrixParameters.LoadFromDataSource();
            matrixParameters.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.UrhnNoTable);
        }

        /// <summary>
        /// Element names shared by GetXmlData and SetXmlData; renaming one changes the XML format,
        /// and files that use the old name no longer have that value read. OpenSavedDashboard is
        /// written as the element OpenFileAfterSave, and Uid equals the Dashboard root name that
        /// both methods use as a literal.
        /// </summary>
        struct XmlStructure
        {
            #region constants

            public const string Uid = "Dashboard";
            public const string DashboardCode = "DashboardCode";
            public const string FormState = "FormState";
            public const string FormTitle = "FormTitle";
            public const string FormHeight = "FormHeight";
            public const string FormWidth = "FormWidth";
            public const string DashboardReportLines = "DashboardReportLines";
            public const string DashboardReportLinesEntry = "DashboardReportLinesEntry";
            public const string DashboardReportLinesName = "DashboardReportLinesName";
            public const string DashboardReportLinesValue = "DashboardReportLinesValue";
            public const string DashboardReportLinesRemark = "DashboardReportLinesRemark";
            public const string ShowDashBoard = "ShowDashBoard";
            public const string SaveDashBoard = "SaveDashBoard";
            public const string OpenSavedDashboard = "OpenFileAfterSave";
            public const string FilePath = "FilePath";
            public const string FileType = "FileType";

            #endregion
        }

        /// <summary>
        /// Starts from an empty instance, so a missing element keeps its default and unknown
        /// element names are skipped. A document without any Dashboard element returns the empty
        /// instance, and only the first Dashboard element is read.
        /// </summary>
        public static ConfigurationDashboard GetXmlData(XmlDocument xmlDocument)
        {
            var result = ConfigurationDashboard.CreateEmptyInstance();

            var mainChilds = xmlDocument.GetElementsByTagName("Dashboard");

            if (mainChilds.Count <= 0) return result;

            foreach (XmlNode node in mainChilds[0].ChildNodes)
            {
                switch (node.Name)
                {
                    case XmlStructure.DashboardCode:
                        result.DashboardCode = node.InnerText;
                        break;

                    case XmlStructure.FormState:
                        result.FormState = node.InnerText;
                        break;

                    case XmlStructure.FormTitle:
                        result.FormTitle = node.InnerText;
                        break;

                    case XmlStructure.FormHeight:
                        // Convert.ToInt32 throws FormatException on non-numeric or empty text,
                        // which ends the whole read; FormWidth and FileType behave the same way.
                        result.FormHeight = Convert.ToInt32(node.InnerText);
                        break;

                    case XmlStructure.FormWidth:
                        result.FormWidth = Convert.ToInt32(node.InnerText);
                        break;

                    case XmlStructure.ShowDashBoard:
                        // Only the exact text Y gives true; y, N or an empty element all give
                        // false.
                        result.ShowDashboard = node.InnerText == "Y" ? true : false;
                        break;

                    case XmlStructure.SaveDashBoard:
                        result.SaveDashboard = node.InnerText == "Y" ? true : false;
                        break;

                    case XmlStructure.OpenSavedDashboard:
                        result.OpenSavedDashboard = node.InnerText == "Y" ? true : false;
                        break;

                    case XmlStructure.FilePath:
                        result.FilePath = node.InnerText;
                        break;

                    case XmlStructure.FileType:
                        result.FileType = (B1DashboardSaveFormat)Convert.ToInt32(node.InnerText);
                        break;

                    case XmlStructure.DashboardReportLines:

                        // Searches the whole document, not only this node, so every
                        // DashboardReportLinesEntry element anywhere in the document becomes a
                        // parameter.
                        var childNodeLines = xmlDocument.GetElementsByTagName("DashboardReportLinesEntry");

                        for (int i = 0; i < childNodeLines.Count; i++)
                        {
                            // Each entry gets a new instance, and a missing Name, Value or Remark
                            // child leaves that property at the empty default.
                            var report = ConfigurationDashboardParameter.CreateEmptyInstance();

                            XmlNode childNode = childNodeLines[i];

                            for (int j = 0; j < childNode.ChildNodes.Count; j++)
                            {
                                switch (childNode.ChildNodes[j].Name)
                                {
                                    case XmlStructure.DashboardReportLinesName:
                                        report.Parameter = childNode.ChildNodes[j].InnerText;
                                        break;
                                    case XmlStructure.DashboardReportLinesValue:
                                        report.Value = childNode.ChildNodes[j].InnerText;
                                        break;
                                    case XmlStructure.DashboardReportLinesRemark:
                                        report.Remark = childNode.ChildNodes[j].InnerText.ShortenString(254);
                                        break;
                                }
                            }

                            result.Parameters.Add(report);
                        }
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Writes one Dashboard element at the writer's current position; the caller owns the
        /// writer and any enclosing document. Children are written in a fixed order, but GetXmlData
        /// matches them by name, so the order does not matter when reading. For example,
        /// ShowDashboard true writes Y in the ShowDashBoard element, which GetXmlData reads back as
        /// true.
        /// </summary>
        public static void SetXmlData(XmlTextWriter xmlTextWriter, ConfigurationDashboard config)
        {
            xmlTextWriter.WriteStartElement("Dashboard");

            xmlTextWriter.WriteElementString(XmlStructure.DashboardCode, config.DashboardCode);
            xmlTextWriter.WriteElementString(XmlStructure.FormState, config.FormState);
            xmlTextWriter.WriteElementString(XmlStructure.FormTitle, config.FormTitle);
            xmlTextWriter.WriteElementString(XmlStructure.FormHeight, config.FormHeight.ToString());
            xmlTextWriter.WriteElementString(XmlStructure.FormWidth, config.FormWidth.ToString());
            xmlTextWriter.WriteElementString(XmlStructure.ShowDashBoard, config.ShowDashboard ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.SaveDashBoard, config.SaveDashboard ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.OpenSavedDashboard, config.OpenSavedDashboard ? "Y" : "N");
            xmlTextWriter.WriteElementString(XmlStructure.FilePath, config.FilePath);
            xmlTextWriter.WriteElementString(XmlStructure.FileType, Convert.ToInt32(config.FileType).ToString());

            // The matrix items
            xmlTextWriter.WriteStartElement(XmlStructure.DashboardReportLines);
            foreach (var report in config.Parameters)
            {
                xmlTextWriter.WriteStartElement(XmlStructure.DashboardReportLinesEntry);

                xmlTextWriter.WriteElementString(XmlStructure.DashboardReportLinesName, report.Parameter);
                xmlTextWriter.WriteElementString(XmlStructure.DashboardReportLinesValue, report.Value);
                xmlTextWriter.WriteElementString(XmlStructure.DashboardReportLinesRemark, report.Remark.ShortenString(254));

                xmlTextWriter.WriteEndElement(); // DashboardReportLinesEntry
            }
            xmlTextWriter.WriteEndElement(); // DashboardReportLines

            // Closes the element opened at the start, so the writer ends at the same nesting level
            // it had before the call.
            xmlTextWriter.WriteEndElement(); // Dashboard
        }
    }
}
