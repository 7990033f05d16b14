/*
 * Converts the MustHaveSpecificValue configuration, a list of lines, between the model and three
 * stores: the form's '@BOY_41_FUNC_L01' DB datasource with its matrix, an XML configuration
 * document, and the 'BOY_41_FUNC_L01' child of a user object. Each conversion handles the same
 * seven fields per line, so a field added to the line model has to be added to every method here
 * and to XmlStructure. IgnoreLastRow is kept as 'Y' or 'N' in XML and in the user object.
 * ValueType is kept as the integer value of DynamicItemDataFormatType in all three stores.
 */
namespace UniversalFunctions.Functions.MustHaveValue.Control
{
    using System;
    using System.Linq;
    using System.Xml;

    using SBO.Businesslogic;
    using SBO.DI;
    using SBO.UI;
    using SBO.UI.FormItems;

    using UniversalFunctions.Model;

    /// <summary>
    /// The import export controller.
    /// </summary>
    public static class ImportExportController
    {
        #region UI

        /// <summary>
        /// Reads one line per datasource record, indexes 0 to Size-1, so an empty datasource gives
        /// an empty Lines list. Only the exact text 'Y' in U_BOY_ILL sets IgnoreLastRow.
        /// </summary>
        public static ConfigurationMustHaveSpecificValue GetFormData(B1Form eventForm)
        {
            var mustHaveSpecificValue = ConfigurationMustHaveSpecificValue.CreateEmptyInstance();

            var dbMustHaveSpecificValueLines = eventForm.DBDatasources["@BOY_41_FUNC_L01"];
            for (var i = 0; i < dbMustHaveSpecificValueLines.Size; i++)
            {
                var mustHaveSpecificValueLine = ConfigurationMustHaveSpecificValueLine.CreateEmptyInstance();
                mustHaveSpecificValueLine.ColumnUid = dbMustHaveSpecificValueLines.GetValueAsString("U_BOY_COL", i);
                mustHaveSpecificValueLine.Description = dbMustHaveSpecificValueLines.GetValueAsString("U_BOY_DESC", i);
                mustHaveSpecificValueLine.EmptyValue = dbMustHaveSpecificValueLines.GetValueAsString("U_BOY_ETV", i);
                mustHaveSpecificValueLine.IgnoreLastRow = dbMustHaveSpecificValueLines.GetValueAsString("U_BOY_ILL", i) == "Y";
                mustHaveSpecificValueLine.ItemUid = dbMustHaveSpecificValueLines.GetValueAsString("U_BOY_ITM", i);
                mustHaveSpecificValueLine.ValidValues = dbMustHaveSpecificValueLines.GetValueAsString("U_BOY_VV", i);
                // The stored integer is cast without a range check, so a number outside
                // DynamicItemDataFormatType still becomes a ValueType; the function's IsValueValid
                // throws for it later.
                mustHaveSpecificValueLine.ValueType = (DynamicItemDataFormatType)dbMustHaveSpecificValueLines.GetValueAsInteger("U_BOY_VTYP", i);

                mustHaveSpecificValue.Lines.Add(mustHaveSpecificValueLine);
            }

            return mustHaveSpecificValue;
        }

        public static void SetFormData(B1Form eventForm, string matrixMustHaveSpecificValueUid, ConfigurationMustHaveSpecificValue mustHaveSpecificValue)
        {
            var dbMustHaveSpecificValueLines = eventForm.DBDatasources["@BOY_41_FUNC_L01"];

            // Clearing first keeps rows from earlier data from remaining behind the new ones; with
            // zero model lines the datasource ends up empty.
            dbMustHaveSpecificValueLines.Clear();

            for (int mustHaveSpecificValueLineIndex = 0; mustHaveSpecificValueLineIndex < mustHaveSpecificValue.Lines.Count; mustHaveSpecificValueLineIndex++)
            {
                // The record at this index has to exist before the SetValue calls that address it
                // by the same index.
                dbMustHaveSpecificValueLines.InsertRecord(mustHaveSpecificValueLineIndex);
                var mustHaveSpecificValueLine = mustHaveSpecificValue.Lines[mustHaveSpecificValueLineIndex];

                dbMustHaveSpecificValueLines.SetValue("U_BOY_COL", mustHaveSpecificValueLineIndex, mustHaveSpecificValueLine.ColumnUid);
                dbMustHaveSpecificValueLines.SetValue("U_BOY_DESC", mustHaveSpecificValueLineIndex, mustHaveSpecificValueLine.Description);
                dbMustHaveSpecificValueLines.SetValue("U_BOY_ETV", mustHaveSpecificValueLineIndex, mustHaveSpecificValueLine.EmptyValue);
                dbMustHaveSpecificValueLines.SetValue("U_BOY_ILL", mustHaveSpecificValueLineIndex, mustHaveSpecificValueLine.IgnoreLastRow);
                dbMustHaveSpecificValueLines.SetValue("U_BOY_ITM", mustHaveSpecificValueLineIndex, mustHaveSpecificValueLine.ItemUid);
                dbMustHaveSpecificValueLines.SetValue("U_BOY_VV", mustHaveSpecificValueLineIndex, mustHaveSpecificValueLine.ValidValues);
                // The enum goes in as its integer, the form that GetFormData reads back with
                // GetValueAsInteger.
                dbMustHaveSpecificValueLines.SetValue("U_BOY_VTYP", mustHaveSpecificValueLineIndex, Convert.ToInt32(mustHaveSpecificValueLine.ValueType));
            }

            var matrix800Lines = eventForm.Matrixes[matrixMustHaveSpecificValueUid];
            // The matrix shows the datasource changes made above only after LoadFromDataSource.
            matrix800Lines.LoadFromDataSource();
            // Row header numbers are renewed because the number of rows may have changed.
            matrix800Lines.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.UpdateRowHeaderNumbersReasonForUpdate_AddOrDeleteRow);
        }
        #endregion

        #region XML

        /// <summary>
        /// The xml structure.
        /// </summary>
        private struct XmlStructure
        {
            /// <summary>
            /// The uid.
            /// </summary>
            public const string Uid = "MustHaveSpecificValueRoot";

            /// <summary>
            /// The must have specific value lines.
            /// </summary>
            public const string MustHaveSpecificValueLines = "MustHaveSpecificValueLines";

            /// <summary>
            /// The must have specific value lines entry.
            /// </summary>
            public const string MustHaveSpecificValueLinesEntry = "MustHaveSpecificValueLinesEntry";

            /// <summary>
            /// The must have specific value lines item uid.
            /// </summary>
            public const string MustHaveSpecificValueLinesItemUid = "MustHaveSpecificValueLinesItemUid";

            /// <summary>
            /// The must have specific value lines column uid.
            /// </summary>
            public const string MustHaveSpecificValueLinesColumnUid = "MustHaveSpecificValueLinesColumnUid";

            /// <summary>
            /// The must have specific value lines description.
            /// </summary>
            public const string MustHaveSpecificValueLinesDescription = "MustHaveSpecificValueLinesDescription";

            /// <summary>
            /// The must have specific value lines ignore last row.
            /// </summary>
            public const string MustHaveSpecificValueLinesIgnoreLastRow = "MustHaveSpecificValueLinesIgnoreLastRow";

            /// <summary>
            /// The must have specific value lines value type.
            /// </summary>
            public const string MustHaveSpecificValueLinesValueType = "MustHaveSpecificValueLinesValueType";

            /// <summary>
            /// The must have specific value lines valid values.
            /// </summary>
            public const string MustHaveSpecificValueLinesValidValues = "MustHaveSpecificValueLinesValidValues";

            /// <summary>
            /// The must have specific value lines empty value.
            /// </summary>
            public const string MustHaveSpecificValueLinesEmptyValue = "MustHaveSpecificValueLinesEmptyValue";
        }

        /// <summary>
        /// Load Model from Xml.
        /// </summary>
        /// <param name="xml">Xml from Configuration Document as XmlDocument</param>
        /// <returns>Model with all values.</returns>
        public static ConfigurationMustHaveSpecificValue GetXmlData(XmlDocument xml)
        {
            // Starting from an empty instance means a document without the root element yields a
            // configuration with no lines, not null.
            var mustHaveSpecificValue = ConfigurationMustHaveSpecificValue.CreateEmptyInstance();

            // If several root elements are present, only the first is read.
            XmlNodeList xmlMustHaveSpecificValueRootList = xml.GetElementsByTagName(XmlStructure.Uid);
            if (xmlMustHaveSpecificValueRootList.Count > 0)
            {
                for (int i = 0; i < xmlMustHaveSpecificValueRootList[0].ChildNodes.Count; i++)
                {
                    string xmlNodeName = xmlMustHaveSpecificValueRootList[0].ChildNodes[i].Name;
                    switch (xmlNodeName)
                    {
                        // Only the lines container is handled; any other child of the root is
                        // ignored.
                        case XmlStructure.MustHaveSpecificValueLines:
                            {
                                // this is a list containing multiple lines
                                XmlNodeList xmlMultipleMustHaveSpecificValueLinesList = xml.GetElementsByTagName(XmlStructure.MustHaveSpecificValueLinesEntry);
                                // The entries are found by tag name in the whole document, not
                                // only below this container, and each becomes one line in document
                                // order.
                                for (int j = 0; j < xmlMultipleMustHaveSpecificValueLinesList.Count; j++)
                                {
                                    var mustHaveSpecificValueLine = ConfigurationMustHaveSpecificValueLine.CreateEmptyInstance();
                                    XmlNode xmlMustHaveSpecificValueLineEntry = xmlMultipleMustHaveSpecificValueLinesList[j];
                                    // Child elements are matched by name, so their order doesn't
                                    // matter. Unknown names are skipped, and missing ones keep the
                                    // defaults from CreateEmptyInstance.
                                    for (int k = 0; k < xmlMustHaveSpecificValueLineEntry.ChildNodes.Count; k++)
                                    {
                                        string xmlInnerText = xmlMustHaveSpecificValueLineEntry.ChildNodes[k].InnerText;
                                        xmlNodeName = xmlMustHaveSpecificValueLineEntry.ChildNodes[k].Name;
                                        switch (xmlNodeName)
                                        {
                                            case XmlStructure.MustHaveSpecificValueLinesColumnUid:
                                                mustHaveSpecificValueLine.ColumnUid = xmlInnerText;
                                                break;
                                            case XmlStructure.MustHaveSpecificValueLinesDescription:
                                                mustHaveSpecificValueLine.Description = xmlInnerText;
                                                break;
                                            case XmlStructure.MustHaveSpecificValueLinesEmptyValue:
                                                mustHaveSpecificValueLine.EmptyValue = xmlInnerText;
                                                break;
                                            case XmlStructure.MustHaveSpecificValueLinesIgnoreLastRow:
                                                // Any text other than 'Y', including 'y', gives
                                                // false.
                                                mustHaveSpecificValueLine.IgnoreLastRow = xmlInnerText == "Y";
                                                break;
                                            case XmlStructure.MustHaveSpecificValueLinesItemUid:
                                                mustHaveSpecificValueLine.ItemUid = xmlInnerText;
                                                break;
                                            case XmlStructure.MustHaveSpecificValueLinesValidValues:
                                                mustHaveSpecificValueLine.ValidValues = xmlInnerText;
                                                break;
                                            case XmlStructure.MustHaveSpecificValueLinesValueType:
                                                // Non-numeric or empty text makes Convert.ToInt32
                                                // throw a FormatException, which leaves this method.
                                                mustHaveSpecificValueLine.ValueType = (DynamicItemDataFormatType)Convert.ToInt32(xmlInnerText);
                                                break;
                                        }
                                    }

                                    mustHaveSpecificValue.Lines.Add(mustHaveSpecificValueLine);
                                }

                                break;
                            }
                    }
                }
            }

            return mustHaveSpecificValue;
        }

        /// <summary>
        /// Creates and Writes the Xml based on the Model.
        /// </summary>
        /// <param name="tw">The tw.</param>
        /// <param name="mustHaveSpecificValue">The must have specific value.</param>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationMustHaveSpecificValue mustHaveSpecificValue)
        {
            // Writes the root, one lines container and one entry per line. The caller supplies the
            // writer and must have it at a point where an element can start. With no lines, an
            // empty container is still written.
            tw.WriteStartElement(XmlStructure.Uid);
            tw.WriteStartElement(XmlStructure.MustHaveSpecificValueLines);
            foreach (var mustHaveSpecificValueLine in mustHaveSpecificValue.Lines)
            {
                tw.WriteStartElement(XmlStructure.MustHaveSpecificValueLinesEntry);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesColumnUid, mustHaveSpecificValueLine.ColumnUid);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesDescription, mustHaveSpecificValueLine.Description);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesEmptyValue, mustHaveSpecificValueLine.EmptyValue);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesIgnoreLastRow, mustHaveSpecificValueLine.IgnoreLastRow ? "Y" : "N");
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesItemUid, mustHaveSpecificValueLine.ItemUid);
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesValidValues, mustHaveSpecificValueLine.ValidValues);
                // Written as the enum's integer text, the form that GetXmlData converts back with
                // Convert.ToInt32.
                tw.WriteElementString(XmlStructure.MustHaveSpecificValueLinesValueType, Convert.ToInt32(mustHaveSpecificValueLine.ValueType).ToString());
                tw.WriteEndElement();
            }

            // The first end call closes the lines container and the second closes the root, giving
            // the nesting that GetXmlData expects.
            tw.WriteEndElement();
            tw.WriteEndElement();
        }
        #endregion

        #region Udo

        /// <summary>
        /// Adds objects to the udo if needed
        /// </summary>
        /// <param name="udo">
        /// The udo.
        /// </param>
        /// <param name="configuration">
        /// The configuration.
        /// </param>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            // The child is addressed by the table name without the '@' that the form datasource
            // name carries.
            var udoMustHaveSpecificValueLinesChild = udo.Childs["BOY_41_FUNC_L01"];

            foreach (var mustHaveSpecificValueLine in configuration.MustHaveSpecificValue.Lines)
            {
                // Each model line adds one child line through Lines.Add; with no model lines the
                // child gets none from this method.
                var udoMustHaveSpecificValueLinesChildLine = udoMustHaveSpecificValueLinesChild.Lines.Add();

                udoMustHaveSpecificValueLinesChildLine["U_BOY_COL"].ValueAsString = mustHaveSpecificValueLine.ColumnUid;
                udoMustHaveSpecificValueLinesChildLine["U_BOY_DESC"].ValueAsString = mustHaveSpecificValueLine.Description;
                udoMustHaveSpecificValueLinesChildLine["U_BOY_ETV"].ValueAsString = mustHaveSpecificValueLine.EmptyValue;
                // The boolean goes in as 'Y' or 'N' text, the same as in the XML.
                udoMustHaveSpecificValueLinesChildLine["U_BOY_ILL"].ValueAsString = mustHaveSpecificValueLine.IgnoreLastRow ? "Y" : "N";
                udoMustHaveSpecificValueLinesChildLine["U_BOY_ITM"].ValueAsString = mustHaveSpecificValueLine.ItemUid;
                udoMustHaveSpecificValueLinesChildLine["U_BOY_VV"].ValueAsString = mustHaveSpecificValueLine.ValidValues;
                // ValueType is set through ValueAsInteger, unlike the text fields.
                udoMustHaveSpecificValueLinesChildLine["U_BOY_VTYP"].ValueAsInteger = Convert.ToInt32(mustHaveSpecificValueLine.ValueType);
            }
        }

        #endregion
    }
}
