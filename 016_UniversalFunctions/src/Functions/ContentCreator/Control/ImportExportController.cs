/*
 * Converts a content creator configuration between a ConfigurationContentCreator object and three
 * other forms: the form's header datasource together with the "@BOY_41_FUNC_L02" line datasource,
 * an XML fragment whose element names come from the private XmlStructure, and the header and child
 * lines of a UDO record. The object sits between them: GetFormData and GetXmlData build it, and
 * SetFormData, SetXmlData and AddUdoObject write it out. When reading from the form or from XML, a
 * flag is true only when its text is exactly "Y", and enums are stored as their integer values.
 * The form and UDO writers skip zero-valued colours, font size, size and position, whereas the XML
 * writer emits every field it knows.
 */
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using SAPbouiCOM;
using System;
using System.Xml;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.ContentCreator.Control
{
    /// <summary>
    /// Hält die Export und Importlogik für den Content Creator
    /// </summary>
    public static class ImportExportController
    {

        /// <summary>
        /// Gibt ein gefülltes Content Creator-Konfigurationsobjekt zurück
        /// </summary>
        /// <returns></returns>
        public static ConfigurationContentCreator GetFormData(B1Form eventForm, B1DBDatasource dbds)
        {
            // The result starts as an empty instance. The render mode comes from the header
            // datasource passed in as dbds, and its integer is cast straight to the enum without a
            // range check.
            ConfigurationContentCreator contentCreator = ConfigurationContentCreator.CreateEmptyInstance();
            contentCreator.RenderMode = (Model.RenderMode)dbds.GetValueAsInteger("U_BOY_CCRENMODE");

            // The line table is looked up on the form by its datasource name, so dbds is used only
            // for the header field above.
            B1DBDatasource mtxdbds = eventForm.DBDatasources["@BOY_41_FUNC_L02"];
            // Each datasource record becomes one line, kept in record order. A datasource with
            // Size 0 gives an empty Lines list.
            for (int i = 0; i < mtxdbds.Size; i++)
            {
                ConfigurationContentCreatorLine contentCreatorLine = ConfigurationContentCreatorLine.CreateEmptyInstance();
                // Only the exact text "Y" counts as true. "N", an empty cell or a lowercase "y"
                // all give false, because the comparison is ordinal and case-sensitive.
                contentCreatorLine.Active = mtxdbds.GetValueAsString("U_BOY_ACT", i) == "Y";
                contentCreatorLine.AffectsFormMode = mtxdbds.GetValueAsString("U_BOY_AFM", i) == "Y";
                contentCreatorLine.BackColor = mtxdbds.GetValueAsInteger("U_BOY_BC", i);
                contentCreatorLine.BindingField = mtxdbds.GetValueAsString("U_BOY_BFLD", i);
                contentCreatorLine.BindingTable = mtxdbds.GetValueAsString("U_BOY_BTBL", i);
                contentCreatorLine.DescriptionAndCaption = mtxdbds.GetValueAsString("U_BOY_DESC", i);
                contentCreatorLine.EditAbleInAdd = mtxdbds.GetValueAsString("U_BOY_EAD", i) == "Y";
                contentCreatorLine.EditAbleInFind = mtxdbds.GetValueAsString("U_BOY_EFI", i) == "Y";
                contentCreatorLine.EditableInOk = mtxdbds.GetValueAsString("U_BOY_EOK", i) == "Y";
                contentCreatorLine.FontSize = mtxdbds.GetValueAsInteger("U_BOY_FS", i);
                contentCreatorLine.ForeColor = mtxdbds.GetValueAsInteger("U_BOY_FC", i);
                contentCreatorLine.FromPane = mtxdbds.GetValueAsInteger("U_BOY_FPN", i);
                contentCreatorLine.GroupWith = mtxdbds.GetValueAsString("U_BOY_GW", i);
                contentCreatorLine.Height = mtxdbds.GetValueAsInteger("U_BOY_HGT", i);
                contentCreatorLine.ItemUid = mtxdbds.GetValueAsString("U_BOY_UID", i);
                contentCreatorLine.Left = mtxdbds.GetValueAsInteger("U_BOY_LFT", i);
                // Enum casts from an integer do not check that the value is defined, so an unknown
                // number is kept as an undefined enum value rather than raising an error. The same
                // applies to LinkedObject and TextStyle below.
                contentCreatorLine.Type = (Model.ItemType)mtxdbds.GetValueAsInteger("U_BOY_TYP", i);
                contentCreatorLine.LinkedObject = (BoLinkedObject)mtxdbds.GetValueAsInteger("U_BOY_LO", i);
                contentCreatorLine.LinkTo = mtxdbds.GetValueAsString("U_BOY_LT", i);
                contentCreatorLine.RightJustified = mtxdbds.GetValueAsString("U_BOY_RJ", i) == "Y";
                contentCreatorLine.SuppressZeroes = mtxdbds.GetValueAsString("U_BOY_SZ", i) == "Y";
                contentCreatorLine.TextStyle = (BoTextStyle)mtxdbds.GetValueAsInteger("U_BOY_TS", i);
                contentCreatorLine.Top = mtxdbds.GetValueAsInteger("U_BOY_TOP", i);
                contentCreatorLine.ToPane = mtxdbds.GetValueAsInteger("U_BOY_TPN", i);
                contentCreatorLine.ValidValues = mtxdbds.GetValueAsString("U_BOY_VV", i);
                contentCreatorLine.ValOff = mtxdbds.GetValueAsString("U_BOY_VOFF", i);
                contentCreatorLine.ValOn = mtxdbds.GetValueAsString("U_BOY_VON", i);
                contentCreatorLine.Width = mtxdbds.GetValueAsInteger("U_BOY_WDT", i);
                // IsPassword is read last but follows the same "Y" rule as the other flags.
                contentCreatorLine.IsPassword = mtxdbds.GetValueAsString("U_BOY_ISPASS", i) == "Y";
                contentCreator.Lines.Add(contentCreatorLine);
            }
            // The returned object is filled purely from the current datasource contents; nothing
            // is read from the matrix control itself.
            return contentCreator;

        }

        /// <summary>
        /// Writes the render mode into the header datasource, replaces every record of the line
        /// datasource with the configuration's lines, and then reloads the matrix named by
        /// matrixContentCreatorUid so that it shows the new records.
        /// </summary>
        public static void SetFormData(B1Form eventForm, B1DBDatasource dbds, string matrixContentCreatorUid, ConfigurationContentCreator contentCreator)
        {
            // The enum is stored as its integer value, matching the cast in GetFormData.
            dbds.SetValue("U_BOY_CCRENMODE", Convert.ToInt32(contentCreator.RenderMode));
            B1DBDatasource mtxdbds = eventForm.DBDatasources["@BOY_41_FUNC_L02"];
            // Clearing first means the result holds exactly contentCreator.Lines.Count records.
            // Without it, earlier rows would remain and be mixed with the new ones.
            mtxdbds.Clear();
            for (int i = 0; i < contentCreator.Lines.Count; i++)
            {
                // Records are inserted at index i as the loop advances, so record i always
                // corresponds to Lines[i], and the SetValue calls below address that same index.
                mtxdbds.InsertRecord(i);
                ConfigurationContentCreatorLine contentCreatorLine = contentCreator.Lines[i];
                mtxdbds.SetValue("U_BOY_ACT", i, contentCreatorLine.Active);
                mtxdbds.SetValue("U_BOY_AFM", i, contentCreatorLine.AffectsFormMode);
                // Zero is treated as "not set" and is not written, so the field keeps whatever
                // value the freshly inserted record starts with. The same rule applies to
                // FontSize, ForeColor, Height, Left, Top and Width. FromPane and ToPane are always
                // written, even when they are 0.
                if (contentCreatorLine.BackColor != 0)
                {
                    mtxdbds.SetValue("U_BOY_BC", i, contentCreatorLine.BackColor);
                }
                mtxdbds.SetValue("U_BOY_BFLD", i, contentCreatorLine.BindingField);
                mtxdbds.SetValue("U_BOY_BTBL", i, contentCreatorLine.BindingTable);
                mtxdbds.SetValue("U_BOY_DESC", i, contentCreatorLine.DescriptionAndCaption);
                mtxdbds.SetValue("U_BOY_EAD", i, contentCreatorLine.EditAbleInAdd);
                mtxdbds.SetValue("U_BOY_EFI", i, contentCreatorLine.EditAbleInFind);
                mtxdbds.SetValue("U_BOY_EOK", i, contentCreatorLine.EditableInOk);
                if (contentCreatorLine.FontSize != 0)
                {
                    mtxdbds.SetValue("U_BOY_FS", i, contentCreatorLine.FontSize);
                }
                if (contentCreatorLine.ForeColor != 0)
                {
                    mtxdbds.SetValue("U_BOY_FC", i, contentCreatorLine.ForeColor);
                }
                // Pane numbers are written without a zero check, so a 0 here is stored as it
                // stands.
                mtxdbds.SetValue("U_BOY_FPN", i, contentCreatorLine.FromPane);
                mtxdbds.SetValue("U_BOY_GW", i, contentCreatorLine.GroupWith);
                if (contentCreatorLine.Height != 0)
                {
                    mtxdbds.SetValue("U_BOY_HGT", i, contentCreatorLine.Height);
                }
                mtxdbds.SetValue("U_BOY_UID", i, contentCreatorLine.ItemUid);
                if (contentCreatorLine.Left != 0)
                {
                    mtxdbds.SetValue("U_BOY_LFT", i, contentCreatorLine.Left);
                }
                // Type, LinkedObject and TextStyle are written as integers via Convert.ToInt32,
                // mirroring the integer casts used when reading them back.
                mtxdbds.SetValue("U_BOY_TYP", i, Convert.ToInt32(contentCreatorLine.Type));
                mtxdbds.SetValue("U_BOY_LO", i, Convert.ToInt32(contentCreatorLine.LinkedObject));
                mtxdbds.SetValue("U_BOY_LT", i, contentCreatorLine.LinkTo);
                mtxdbds.SetValue("U_BOY_RJ", i, contentCreatorLine.RightJustified);
                mtxdbds.SetValue("U_BOY_SZ", i, contentCreatorLine.SuppressZeroes);
                mtxdbds.SetValue("U_BOY_TS", i, Convert.ToInt32(contentCreatorLine.TextStyle));
                if (contentCreatorLine.Top != 0)
                {
                    mtxdbds.SetValue("U_BOY_TOP", i, contentCreatorLine.Top);
                }
                mtxdbds.SetValue("U_BOY_TPN", i, contentCreatorLine.ToPane);
                mtxdbds.SetValue("U_BOY_VV", i, contentCreatorLine.ValidValues);
                mtxdbds.SetValue("U_BOY_VOFF", i, contentCreatorLine.ValOff);
                mtxdbds.SetValue("U_BOY_VON", i, contentCreatorLine.ValOn);
                if (contentCreatorLine.Width != 0)
                {
                    mtxdbds.SetValue("U_BOY_WDT", i, contentCreatorLine.Width);
                }
                mtxdbds.SetValue("U_BOY_ISPASS", i, contentCreatorLine.IsPassword);
            }

            // The matrix is refreshed only once, after all records are written. It is found by the
            // caller-supplied UID, and the row headers are renumbered to match the reloaded rows.
            B1Matrix mtx = eventForm.Matrixes[matrixContentCreatorUid];
            mtx.LoadFromDataSource();
            mtx.UpdateRowHeaderNumbers();
        }

        /// <summary>
        /// These element names define the XML format that both SetXmlData and GetXmlData use.
        /// GetXmlData matches names exactly, so renaming any constant makes XML written earlier
        /// unreadable for that field. Uid is the name of the root element.
        /// </summary>
        private struct XmlStructure
        {
            public const string Uid = "ContentCreatorRoot";
            public const string ContentCreatorRenderMode = "ContentCreatorRenderMode";
            public const string ContentCreatorLines = "ContentCreatorLines";
            public const string ContentCreatorLinesActive = "ContentCreatorLinesActive";
            public const string ContentCreatorLinesAffectsFormMode = "ContentCreatorLinesAffectsFormMode";
            public const string ContentCreatorLinesBackColor = "ContentCreatorLinesBackColor";
            public const string ContentCreatorLinesDbdsField = "ContentCreatorLinesDbdsField";
            public const string ContentCreatorLinesDbdsTable = "ContentCreatorLinesDbdsTable";
            public const string ContentCreatorLinesDescription = "ContentCreatorLinesDescription";
            public const string ContentCreatorLinesEditAdd = "ContentCreatorLinesEditAdd";
            public const string ContentCreatorLinesEditFind = "ContentCreatorLinesEditFind";
            public const string ContentCreatorLinesEditOk = "ContentCreatorLinesEditOk";
            public const string ContentCreatorLinesEntry = "ContentCreatorLinesEntry";
            public const string ContentCreatorLinesFontSize = "ContentCreatorLinesFontSize";
            public const string ContentCreatorLinesForeColor = "ContentCreatorLinesForeColor";
            public const string ContentCreatorLinesFromPane = "ContentCreatorLinesFromPane";
            public const string ContentCreatorLinesGroupWith = "ContentCreatorLinesGroupWith";
            public const string ContentCreatorLinesHeight = "ContentCreatorLinesHeight";
            public const string ContentCreatorLinesItemUid = "ContentCreatorLinesItemUid";
            public const string ContentCreatorLinesLeft = "ContentCreatorLinesLeft";
            public const string ContentCreatorLinesLinkedObject = "ContentCreatorLinesLinkedObject";
            public const string ContentCreatorLinesLinkTo = "ContentCreatorLinesLinkTo";
            public const string ContentCreatorLinesRightJustified = "ContentCreatorLinesRightJustified";
            public const string ContentCreatorLinesSuppressZeroes = "ContentCreatorLinesSuppressZeroes";
            public const string ContentCreatorLinesTextStyle = "ContentCreatorLinesTextStyle";
            public const string ContentCreatorLinesTop = "ContentCreatorLinesTop";
            public const string ContentCreatorLinesToPane = "ContentCreatorLinesToPane";
            public const string ContentCreatorLinesType = "ContentCreatorLinesType";
            public const string ContentCreatorLinesValidValues = "ContentCreatorLinesValidValues";
            public const string ContentCreatorLinesValOff = "ContentCreatorLinesValOff";
            public const string ContentCreatorLinesValOn = "ContentCreatorLinesValOn";
            public const string ContentCreatorLinesWidth = "ContentCreatorLinesWidth";
            public const string ContentCreatorLinesIsPassword = "ContentCreatorLinesIsPassword";
        }

        /// <summary>
        /// Gibt ein gefülltes Content Creator-Konfigurationsobjekt aus einem XmlDokument zurück
        /// </summary>
        /// <param name="dd"></param>
        /// <returns></returns>
        public static ConfigurationContentCreator GetXmlData(XmlDocument dd)
        {
            // Starts from an empty instance, so any element missing from the XML leaves its
            // default value from CreateEmptyInstance.
            ConfigurationContentCreator contentCreator = ConfigurationContentCreator.CreateEmptyInstance();
            // GetElementsByTagName searches the whole document, so the root can sit at any depth.
            // Only the first match, root[0], is used. If there is no match, the empty instance is
            // returned unchanged.
            XmlNodeList root = dd.GetElementsByTagName(XmlStructure.Uid);
            if (root.Count > 0)
            {
                // Only the direct children of the root are examined. Names the switch does not
                // know are skipped without an error.
                for (int i = 0; i < root[0].ChildNodes.Count; i++)
                {
                    switch (root[0].ChildNodes[i].Name)
                    {
                        case XmlStructure.ContentCreatorRenderMode:
                            // Unlike the numeric line fields, the render mode has no fallback for
                            // empty text: an empty or non-numeric value makes Convert.ToInt32
                            // throw a FormatException.
                            contentCreator.RenderMode = (Model.RenderMode)Convert.ToInt32(root[0].ChildNodes[i].InnerText);
                            break;
                        case XmlStructure.ContentCreatorLines:
                            // Entries are collected from the whole document dd, not only from
                            // beneath this element. Every ContentCreatorLinesEntry element is
                            // found wherever it sits, and each becomes one line in document order.
                            XmlNodeList lines = dd.GetElementsByTagName(XmlStructure.ContentCreatorLinesEntry);
                            for (int j = 0; j < lines.Count; j++)
                            {
                                ConfigurationContentCreatorLine contentCreatorLine = ConfigurationContentCreatorLine.CreateEmptyInstance();
                                XmlNode line = lines[j];
                                // Each child element sets one property, chosen by its name. A
                                // child that is missing leaves the default, and a child that
                                // appears twice overwrites the earlier value.
                                for (int k = 0; k < line.ChildNodes.Count; k++)
                                {
                                    // InnerText of an empty element is an empty string, which the
                                    // numeric cases below handle explicitly.
                                    string val = line.ChildNodes[k].InnerText;
                                    switch (line.ChildNodes[k].Name)
                                    {
                                        case XmlStructure.ContentCreatorLinesActive:
                                            // SetXmlData writes "Y" or "N", so only "Y" maps to
                                            // true here. Any other text, such as "yes" or "1",
                                            // gives false.
                                            contentCreatorLine.Active = val == "Y";
                                            break;
                                        case XmlStructure.ContentCreatorLinesAffectsFormMode:
                                            contentCreatorLine.AffectsFormMode = val == "Y";
                                            break;
                                        case XmlStructure.ContentCreatorLinesBackColor:
                                            // An empty element is read as 0, so
                                            // <ContentCreatorLinesBackColor/> gives 0 and "255"
                                            // gives 255. Text that is neither empty nor numeric
                                            // still throws a FormatException.
                                            contentCreatorLine.BackColor = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesDbdsField:
                                            contentCreatorLine.BindingField = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesDbdsTable:
                                            contentCreatorLine.BindingTable = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesDescription:
                                            contentCreatorLine.DescriptionAndCaption = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesEditAdd:
                                            contentCreatorLine.EditAbleInAdd = val == "Y";
                                            break;
                                        case XmlStructure.ContentCreatorLinesEditFind:
                                            contentCreatorLine.EditAbleInFind = val == "Y";
                                            break;
                                        case XmlStructure.ContentCreatorLinesEditOk:
                                            contentCreatorLine.EditableInOk = val == "Y";
                                            break;
                                        case XmlStructure.ContentCreatorLinesFontSize:
                                            contentCreatorLine.FontSize = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesForeColor:
                                            contentCreatorLine.ForeColor = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesFromPane:
                                            contentCreatorLine.FromPane = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesGroupWith:
                                            contentCreatorLine.GroupWith = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesHeight:
                                            contentCreatorLine.Height = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesItemUid:
                                            contentCreatorLine.ItemUid = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesLeft:
                                            contentCreatorLine.Left = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesLinkedObject:
                                            // LinkedObject, TextStyle and Type have no empty-text
                                            // fallback, so an empty element throws a
                                            // FormatException instead of becoming 0. The number is
                                            // cast to the enum without a range check.
                                            contentCreatorLine.LinkedObject = (BoLinkedObject)Convert.ToInt32(val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesLinkTo:
                                            contentCreatorLine.LinkTo = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesRightJustified:
                                            contentCreatorLine.RightJustified = val == "Y";
                                            break;
                                        case XmlStructure.ContentCreatorLinesSuppressZeroes:
                                            contentCreatorLine.SuppressZeroes = val == "Y";
                                            break;
                                        case XmlStructure.ContentCreatorLinesTextStyle:
                                            contentCreatorLine.TextStyle = (BoTextStyle)Convert.ToInt32(val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesTop:
                                            contentCreatorLine.Top = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesToPane:
                                            contentCreatorLine.ToPane = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesType:
                                            contentCreatorLine.Type = (Model.ItemType)Convert.ToInt32(val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesValidValues:
                                            contentCreatorLine.ValidValues = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesValOff:
                                            contentCreatorLine.ValOff = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesValOn:
                                            contentCreatorLine.ValOn = val;
                                            break;
                                        case XmlStructure.ContentCreatorLinesWidth:
                                            contentCreatorLine.Width = Convert.ToInt32(val == string.Empty ? "0" : val);
                                            break;
                                        case XmlStructure.ContentCreatorLinesIsPassword:
                                            contentCreatorLine.IsPassword = val == "Y";
                                            break;
                                    }
                                }
                                // A line is added even when its entry has no recognised children,
                                // in which case it keeps all its default values.
                                contentCreator.Lines.Add(contentCreatorLine);
                            }
                            break;
                    }
                }
            }

            return contentCreator;
        }

        /// <summary>
        /// Writes one root element at the writer's current position; the caller owns the start and
        /// end of the document. The nesting is root, then a RenderMode element and a Lines
        /// container, with one Entry per line inside the container. The three closing calls must
        /// stay balanced with the three opening calls, or the writer produces malformed nesting.
        /// </summary>
        public static void SetXmlData(XmlTextWriter tw, ConfigurationContentCreator configurationContentCreator)
        {
            //Root öffnen
            tw.WriteStartElement(XmlStructure.Uid);
            // RenderMode is written before Lines. GetXmlData matches children by name, so reading
            // does not depend on this order.
            tw.WriteElementString(XmlStructure.ContentCreatorRenderMode, Convert.ToInt32(configurationContentCreator.RenderMode).ToString());
            // Lines öffnen
            tw.WriteStartElement(XmlStructure.ContentCreatorLines);
            foreach (ConfigurationContentCreatorLine contentCreatorLine in configurationContentCreator.Lines)
            {
                // Every field is written for every line, zero values included. This differs from
                // SetFormData and AddUdoObject, and GetXmlData reads the zeros back as 0.
                tw.WriteStartElement(XmlStructure.ContentCreatorLinesEntry);
                // Booleans are written as "Y" or "N", which is the form GetXmlData expects.
                tw.WriteElementString(XmlStructure.ContentCreatorLinesActive, contentCreatorLine.Active ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesAffectsFormMode, contentCreatorLine.AffectsFormMode ? "Y" : "N");
                // Integers are written with the parameterless ToString(). A value such as 16777215
                // appears as that plain digit string and is read back by Convert.ToInt32.
                tw.WriteElementString(XmlStructure.ContentCreatorLinesBackColor, contentCreatorLine.BackColor.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesDbdsField, contentCreatorLine.BindingField);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesDbdsTable, contentCreatorLine.BindingTable);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesDescription, contentCreatorLine.DescriptionAndCaption);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesEditAdd, contentCreatorLine.EditAbleInAdd ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesEditFind, contentCreatorLine.EditAbleInFind ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesEditOk, contentCreatorLine.EditableInOk ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesFontSize, contentCreatorLine.FontSize.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesForeColor, contentCreatorLine.ForeColor.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesFromPane, contentCreatorLine.FromPane.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesGroupWith, contentCreatorLine.GroupWith);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesHeight, contentCreatorLine.Height.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesItemUid, contentCreatorLine.ItemUid);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesLeft, contentCreatorLine.Left.ToString());
                // Enums are written as their integer text. GetXmlData turns this back into the
                // enum with Convert.ToInt32 and a cast.
                tw.WriteElementString(XmlStructure.ContentCreatorLinesLinkedObject, Convert.ToInt32(contentCreatorLine.LinkedObject).ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesLinkTo, contentCreatorLine.LinkTo);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesRightJustified, contentCreatorLine.RightJustified ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesSuppressZeroes, contentCreatorLine.SuppressZeroes ? "Y" : "N");
                tw.WriteElementString(XmlStructure.ContentCreatorLinesTextStyle, Convert.ToInt32(contentCreatorLine.TextStyle).ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesTop, contentCreatorLine.Top.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesToPane, contentCreatorLine.ToPane.ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesType, Convert.ToInt32(contentCreatorLine.Type).ToString());
                tw.WriteElementString(XmlStructure.ContentCreatorLinesValidValues, contentCreatorLine.ValidValues);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesValOff, contentCreatorLine.ValOff);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesValOn, contentCreatorLine.ValOn);
                tw.WriteElementString(XmlStructure.ContentCreatorLinesWidth, contentCreatorLine.Width.ToString());
                // IsPassword comes after Width here, but GetXmlData reads children by name, so the
                // element order has no effect when parsing.
                tw.WriteElementString(XmlStructure.ContentCreatorLinesIsPassword, contentCreatorLine.IsPassword ? "Y" : "N");
                //Entry schließen
                tw.WriteEndElement();
            }

            // Lines schließen
            tw.WriteEndElement();
            // Root schließen
            tw.WriteEndElement();
        }

        /// <summary>
        /// Fügt ein Content Creator Konfigurationsobjekt einer UDO hinzu
        /// </summary>
        /// <param name="udo"></param>
        /// <param name="configuration"></param>
        public static void AddUdoObject(B1UserObjectMasterData udo, Configuration configuration)
        {
            // Only the ContentCreator part of the configuration is used. The render mode goes into
            // the UDO header as an integer.
            udo["U_BOY_CCRENMODE"].ValueAsInteger = Convert.ToInt32(configuration.ContentCreator.RenderMode);
            // The child table is addressed by name without the leading "@" that the form's
            // datasource name carries.
            B1UserObjectChild contentCreatorUdoChild = udo.Childs["BOY_41_FUNC_L02"];
            // Lines are appended to the child table; existing child lines are not removed here.
            foreach (ConfigurationContentCreatorLine contentCreatorLine in configuration.ContentCreator.Lines)
            {
                // Lines.Add() returns the new child line, which the assignments below then fill
                // field by field.
                B1UserObjectLine contentCreatorNewLine = contentCreatorUdoChild.Lines.Add();
                // The UDO fields take text, so booleans are converted to "Y" or "N" here, matching
                // the "Y" check used when reading.
                contentCreatorNewLine["U_BOY_ACT"].ValueAsString = contentCreatorLine.Active ? "Y" : "N";
                contentCreatorNewLine["U_BOY_AFM"].ValueAsString = contentCreatorLine.AffectsFormMode ? "Y" : "N";
                // As in SetFormData, a zero value is treated as unset and is not assigned, leaving
                // the new line's initial value in place.
                if (contentCreatorLine.BackColor != 0)
                {
                    contentCreatorNewLine["U_BOY_BC"].ValueAsInteger = contentCreatorLine.BackColor;
                }
                contentCreatorNewLine["U_BOY_BFLD"].ValueAsString = contentCreatorLine.BindingField;
                contentCreatorNewLine["U_BOY_BTBL"].ValueAsString = contentCreatorLine.BindingTable;
                contentCreatorNewLine["U_BOY_DESC"].ValueAsString = contentCreatorLine.DescriptionAndCaption;
                contentCreatorNewLine["U_BOY_EAD"].ValueAsString = contentCreatorLine.EditAbleInAdd ? "Y" : "N";
                contentCreatorNewLine["U_BOY_EFI"].ValueAsString = contentCreatorLine.EditAbleInFind ? "Y" : "N";
                contentCreatorNewLine["U_BOY_EOK"].ValueAsString = contentCreatorLine.EditableInOk ? "Y" : "N";
                if (contentCreatorLine.FontSize != 0)
                {
                    contentCreatorNewLine["U_BOY_FS"].ValueAsInteger = contentCreatorLine.FontSize;
                }
                if (contentCreatorLine.ForeColor != 0)
                {
                    contentCreatorNewLine["U_BOY_FC"].ValueAsInteger = contentCreatorLine.ForeColor;
                }
                // FromPane and ToPane are assigned even when they are 0.
                contentCreatorNewLine["U_BOY_FPN"].ValueAsInteger = contentCreatorLine.FromPane;
                contentCreatorNewLine["U_BOY_GW"].ValueAsString = contentCreatorLine.GroupWith;
                if (contentCreatorLine.Height != 0)
                {
                    contentCreatorNewLine["U_BOY_HGT"].ValueAsInteger = contentCreatorLine.Height;
                }
                // IsPassword is set before the UID and other fields here. Each assignment targets
                // a separate field, so the order does not change the result.
                contentCreatorNewLine["U_BOY_ISPASS"].ValueAsString = contentCreatorLine.IsPassword ? "Y" : "N";
                contentCreatorNewLine["U_BOY_UID"].ValueAsString = contentCreatorLine.ItemUid;
                if (contentCreatorLine.Left != 0)
                {
                    contentCreatorNewLine["U_BOY_LFT"].ValueAsInteger = contentCreatorLine.Left;
                }
                // LinkedObject, TextStyle and Type are stored through ValueAsString as integer
                // text, while the other numeric fields use ValueAsInteger.
                contentCreatorNewLine["U_BOY_LO"].ValueAsString = Convert.ToInt32(contentCreatorLine.LinkedObject).ToString();

                contentCreatorNewLine["U_BOY_LT"].ValueAsString = contentCreatorLine.LinkTo;
                contentCreatorNewLine["U_BOY_RJ"].ValueAsString = contentCreatorLine.RightJustified ? "Y" : "N";
                contentCreatorNewLine["U_BOY_SZ"].ValueAsString = contentCreatorLine.SuppressZeroes ? "Y" : "N";
                contentCreatorNewLine["U_BOY_TS"].ValueAsString = Convert.ToInt32(contentCreatorLine.TextStyle).ToString();
                if (contentCreatorLine.Top != 0)
                {
                    contentCreatorNewLine["U_BOY_TOP"].ValueAsInteger = contentCreatorLine.Top;
                }
                // The pane number is assigned without a zero check, so a 0 is written as it
                // stands.
                contentCreatorNewLine["U_BOY_TPN"].ValueAsInteger =
                    contentCreatorLine.ToPane;
                // The item type is stored as its enum integer in text form. Example: a member
                // whose value is 3 is stored as "3".
                contentCreatorNewLine["U_BOY_TYP"].ValueAsString = Convert.ToInt32(contentCreatorLine.Type).ToString();
                contentCreatorNewLine["U_BOY_VV"].ValueAsString = contentCreatorLine.ValidValues;
                contentCreatorNewLine["U_BOY_VOFF"].ValueAsString = contentCreatorLine.ValOff;
                contentCreatorNewLine["U_BOY_VON"].ValueAsString = contentCreatorLine.ValOn;

                // Width is the last field written, and a zero width is skipped like the other size
                // and position fields.
                if (contentCreatorLine.Width != 0)
                {
                    contentCreatorNewLine["U_BOY_WDT"].ValueAsInteger = contentCreatorLine.Width;
                }
            }
        }
    }
}
