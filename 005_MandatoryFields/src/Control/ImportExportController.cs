/*
 * Moves mandatory-field configurations between the open configuration form's header and line data
 * sources, XML files, and new user-defined object records. GetFormData and SetFormData read and
 * write the form, GetXmlData and SetXmlData read and write one XML file, and AddUdoObject creates
 * one database record. The public methods chain these: ExportToXml reads the form and then writes
 * a file, ImportFromXml parses a file and then fills the form, and ImportAll adds records one by
 * one. GetXmlData reads line children by position in the order SetXmlData writes them, so the two
 * must change together. Flags travel as "Y"/"N" strings and ShowMessageAs as its numeric value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using MandatoryFields.Model;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using Shared;
using Shared.Model;

namespace MandatoryFields.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// Copies the form's header data source into a fresh configuration and appends one field
        /// per row of the lines data source, in row order. The check flags and Active become true
        /// only for the exact string "Y", so any other value, including empty, gives false.
        /// </summary>
        private static MandatoryFieldConfiguration GetFormData(B1Form eventForm)
        {
            var configuration = MandatoryFieldConfiguration.CreateEmptyConfiguration();
            var dbHeader = eventForm.DBDatasources["@BOY_MANDATORY"];
            configuration.FormType = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.FormType);
            configuration.Description = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.Description);
            configuration.CheckInAddMode = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.CheckAdd) == "Y";
            configuration.CheckInUpdateMode = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.CheckUpdate) == "Y";
            configuration.CheckInOkMode = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.CheckOk) == "Y";
            configuration.AddUpdateItemUid = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.AddUpdateItemUid);
            configuration.Users = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.Users);
            // The stored integer is cast straight to the enum with no range check, so a number
            // outside UserSetting's members is kept as it is.
            configuration.UserSetting = (UserSetting) dbHeader.GetValueAsInteger("U_" + Tables.ManHeader.Fields.UserSettings);
            configuration.BackColor = dbHeader.GetValueAsInteger("U_" + Tables.ManHeader.Fields.BackColor);
            configuration.ForeColor = dbHeader.GetValueAsInteger("U_" + Tables.ManHeader.Fields.ForeColor);
            configuration.Active = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.Active) == "Y";
            configuration.Category = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.Category);
            configuration.CustomMessagePrefix = dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.CustomMessagePrefix);
            // ShowMessageAs is held as a numeric string, matching the ToString("d") that
            // SetFormData writes; for example "1" becomes MessageBox.
            configuration.ShowMessageAs = (ShowMessageAsEnum) Convert.ToInt32(dbHeader.GetValueAsString("U_" + Tables.ManHeader.Fields.ShowMessageAs));

            // A lines data source with no rows leaves MandatoryFields empty.
            var dbLines = eventForm.DBDatasources["@BOY_MANDATORY_LINES"];
            for (var i = 0; i < dbLines.Size; i++)
            {
                // The constructor takes item UID, description, column UID, empty value,
                // ignore-last-row flag, category and warning-only flag, in that order; GetXmlData
                // passes the same order.
                configuration.MandatoryFields.Add(
                    new MandatoryFieldConfigurationField
                        (
                        dbLines.GetValueAsString("U_" + Tables.ManLines.Fields.ItemUid, i),
                        dbLines.GetValueAsString("U_" + Tables.ManLines.Fields.Description, i),
                        dbLines.GetValueAsString("U_" + Tables.ManLines.Fields.ColumnUid, i),
                        dbLines.GetValueAsString("U_" + Tables.ManLines.Fields.EmptyValue, i),
                        dbLines.GetValueAsString("U_" + Tables.ManLines.Fields.IgnoreLastRow, i) == "Y",
                        dbLines.GetValueAsString("U_" + Tables.ManLines.Fields.Category, i),
                        dbLines.GetValueAsBoolean("U_" + Tables.ManLines.Fields.WarningOnly, i)
                        )
                        );
            }
            GC.Collect();
            return configuration;
        }
        /// <summary>
        /// Writes a configuration into the form's data sources and reloads the matrix named by
        /// matrixUid. All writes happen inside the scope returned by Freeze, and Update in the
        /// finally block runs whether or not the writes succeed.
        /// </summary>
        private static void SetFormData(B1Form eventForm, string matrixUid, MandatoryFieldConfiguration configuration)
        {
            try
            {
                using (eventForm.Freeze())
                {
                    var dbHeader = eventForm.DBDatasources["@BOY_MANDATORY"];
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.FormType, configuration.FormType);
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.Description, configuration.Description);
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.CheckAdd, configuration.CheckInAddMode);
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.CheckUpdate, configuration.CheckInUpdateMode);
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.CheckOk, configuration.CheckInOkMode);
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.AddUpdateItemUid, configuration.AddUpdateItemUid);
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.Users, configuration.Users);
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.UserSettings, Convert.ToInt32(configuration.UserSetting));
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.Category, configuration.Category);
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.ShowMessageAs, configuration.ShowMessageAs.ToString("d"));
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.CustomMessagePrefix, configuration.CustomMessagePrefix);
                    // A colour of 0 is skipped, so the form keeps the colour value it already held
                    // instead of being set to 0.
                    if (configuration.BackColor != 0)
                    {
                        dbHeader.SetValue("U_" + Tables.ManHeader.Fields.BackColor, configuration.BackColor);
                    }
                    if (configuration.ForeColor != 0)
                    {
                        dbHeader.SetValue("U_" + Tables.ManHeader.Fields.ForeColor, configuration.ForeColor);
                    }
                    dbHeader.SetValue("U_" + Tables.ManHeader.Fields.Active, configuration.Active);

                    // Resolves to the same lines table that GetFormData reads as
                    // "@BOY_MANDATORY_LINES".
                    var dbLines = eventForm.DBDatasources["@" + Tables.ManLines.Uid];
                    // Clearing first keeps rows from the previous configuration from surviving.
                    // Record i is then inserted and filled for field i, so three fields give rows
                    // 0, 1 and 2.
                    dbLines.Clear();

                    for (var i = 0; i < configuration.MandatoryFields.Count; i++)
                    {
                        dbLines.InsertRecord(i);
                        var field = configuration.MandatoryFields[i];
                        dbLines.SetValue("U_" + Tables.ManLines.Fields.ItemUid, i, field.ItemUid);
                        dbLines.SetValue("U_" + Tables.ManLines.Fields.Description, i, field.Description);
                        dbLines.SetValue("U_" + Tables.ManLines.Fields.EmptyValue, i, field.EmptyValuesRaw);
                        dbLines.SetValue("U_" + Tables.ManLines.Fields.ColumnUid, i, field.ColumnUid);
                        dbLines.SetValue("U_" + Tables.ManLines.Fields.IgnoreLastRow, i, field.IgnoreLastLine);
                        dbLines.SetValue("U_" + Tables.ManLines.Fields.Category, i, field.Category);
                        dbLines.SetValue("U_" + Tables.ManLines.Fields.WarningOnly, i, field.WarningOnly);
                    }
                    // Update the matrix
                    var oMatrix = eventForm.Matrixes[matrixUid];
                    // The matrix shows the new rows only after LoadFromDataSource, and the row
                    // headers are renumbered because the row count may have changed.
                    oMatrix.LoadFromDataSource();
                    oMatrix.UpdateRowHeaderNumbers(UpdateRowHeaderNumbersReasonForUpdate.DataSourceChanged); 
                    GC.Collect();

                }
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message, so the original exception type and stack trace are lost.
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
            finally
            {
                eventForm.Update();
            }

        }

        /// <summary>
        /// Parses one configuration file into a fresh configuration. Elements are found by tag name
        /// anywhere in the document, and the first match is used. Header elements are written
        /// before Lines, so the first "Description" is the header's and not a line's, even though
        /// lines use the same tag.
        /// </summary>
        public static MandatoryFieldConfiguration GetXmlData(string path)
        {
            var configuration = MandatoryFieldConfiguration.CreateEmptyConfiguration();
            try
            {

                var warningOnlyPresent = false;

                var xmlFile = new XmlDocument();
                // With no resolver, Load does not fetch external DTDs or entities that the file
                // refers to.
                xmlFile.XmlResolver = null;
                xmlFile.Load(path);

                // A file without the root element is rejected here, and the catch below wraps this
                // message like any other error.
                if (xmlFile.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid Mandatory Fields configuration");
                }

                // Read general stuff
                configuration.FormType = xmlFile.GetElementsByTagName(XmlStructure.Form)[0].InnerText;
                // Form, Description, Category and the three check flags are required. If one is
                // missing, indexing [0] on the empty node list returns null and reading InnerText
                // throws, which ends in the wrapped parse error.
                configuration.Description = xmlFile.GetElementsByTagName(XmlStructure.Description)[0].InnerText;
                configuration.Category = xmlFile.GetElementsByTagName(XmlStructure.Category)[0].InnerText;
                configuration.CheckInAddMode = xmlFile.GetElementsByTagName(XmlStructure.CheckAdd)[0].InnerText == "Y";
                configuration.CheckInUpdateMode = xmlFile.GetElementsByTagName(XmlStructure.CheckUpdate)[0].InnerText == "Y";
                configuration.CheckInOkMode = xmlFile.GetElementsByTagName(XmlStructure.CheckOk)[0].InnerText == "Y";
                // Optional elements are read only when present; otherwise the value from
                // CreateEmptyConfiguration is kept, so files without these elements still load.
                if (xmlFile.GetElementsByTagName(XmlStructure.AddUpdateUid).Count > 0)
                {
                    configuration.AddUpdateItemUid = xmlFile.GetElementsByTagName(XmlStructure.AddUpdateUid)[0].InnerText;
                }
                if (xmlFile.GetElementsByTagName(XmlStructure.Users).Count > 0)
                {
                    configuration.Users = xmlFile.GetElementsByTagName(XmlStructure.Users)[0].InnerText;
                }
                if (xmlFile.GetElementsByTagName(XmlStructure.UserSettings).Count > 0)
                {
                    configuration.UserSetting = (UserSetting)Convert.ToInt32(xmlFile.GetElementsByTagName(XmlStructure.UserSettings)[0].InnerText);
                }
                // The header-level WarningOnly flag is not stored on the configuration. It only
                // serves as the default for lines that have no warning flag of their own.
                if (xmlFile.GetElementsByTagName(XmlStructure.WarningOnly).Count > 0)
                {
                    warningOnlyPresent = xmlFile.GetElementsByTagName(XmlStructure.WarningOnly)[0].InnerText == "Y";
                }
                if (xmlFile.GetElementsByTagName(XmlStructure.BackColor).Count > 0)
                {
                    configuration.BackColor = Convert.ToInt32(xmlFile.GetElementsByTagName(XmlStructure.BackColor)[0].InnerText);
                }
                if (xmlFile.GetElementsByTagName(XmlStructure.ForeColor).Count > 0)
                {
                    configuration.ForeColor = Convert.ToInt32(xmlFile.GetElementsByTagName(XmlStructure.ForeColor)[0].InnerText);
                }
                if (xmlFile.GetElementsByTagName(XmlStructure.Active).Count > 0)
                {
                    configuration.Active = xmlFile.GetElementsByTagName(XmlStructure.Active)[0].InnerText == "Y";
                }
                if (xmlFile.GetElementsByTagName(XmlStructure.ShowMessageAs).Count > 0)
                {
                    configuration.ShowMessageAs = (ShowMessageAsEnum)Convert.ToInt32(xmlFile.GetElementsByTagName(XmlStructure.ShowMessageAs)[0].InnerText);
                }
                if (xmlFile.GetElementsByTagName(XmlStructure.CustomMessagePrefix).Count > 0)
                {
                    configuration.CustomMessagePrefix = xmlFile.GetElementsByTagName(XmlStructure.CustomMessagePrefix)[0].InnerText;
                }
                // Read lines
                var nodeLines = xmlFile.GetElementsByTagName(XmlStructure.Lines)[0];
                // Every child of the first Lines element is treated as one line, without checking
                // its tag name.
                for (var i = 0; i < nodeLines.ChildNodes.Count; i++)
                {
                    var nodeLine = nodeLines.ChildNodes[i];
                    // A line with seven children carries its own warning flag at index 6. A line
                    // with any other count takes the header flag instead but still reads children
                    // 0 to 5, so a line with fewer than six children throws on a null node.
                    if (nodeLine.ChildNodes.Count == 7) // Warning only field was introduced later, so it may not be present in all files
                    {
                        // Children are read by position in the order SetXmlData writes them: 0
                        // item UID, 1 description, 2 empty value, 3 column. Indices 3 and 2 are
                        // swapped here because the constructor takes the column before the empty
                        // value.
                        configuration.MandatoryFields.Add(
                            new MandatoryFieldConfigurationField
                                (
                                nodeLine.ChildNodes[(0)].InnerText,
                                nodeLine.ChildNodes[(1)].InnerText,
                                nodeLine.ChildNodes[(3)].InnerText,
                                nodeLine.ChildNodes[(2)].InnerText,
                                nodeLine.ChildNodes[(4)].InnerText == "Y",
                                nodeLine.ChildNodes[(5)].InnerText,
                                nodeLine.ChildNodes[(6)].InnerText == "Y"
                                ));
                    }
                    else
                    {
                        configuration.MandatoryFields.Add(
                            new MandatoryFieldConfigurationField
                                (
                                nodeLine.ChildNodes[(0)].InnerText,
                                nodeLine.ChildNodes[(1)].InnerText,
                                nodeLine.ChildNodes[(3)].InnerText,
                                nodeLine.ChildNodes[(2)].InnerText,
                                nodeLine.ChildNodes[(4)].InnerText == "Y",
                                nodeLine.ChildNodes[(5)].InnerText,
                                warningOnlyPresent 
                                ));
                    }
                }

                return configuration;
            }
            catch (Exception ex)
            {
                // Every parse error, including a missing root or required element, reaches the
                // caller as one Exception with the original message in parentheses.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes one configuration as indented XML using Encoding.Default, creating the file at
        /// path or overwriting one that is already there.
        /// </summary>
        private static void SetXmlData(string path, MandatoryFieldConfiguration configuration)
        {
            var xmlFile = new XmlTextWriter(path, Encoding.Default);
            xmlFile.Formatting = Formatting.Indented;

            xmlFile.WriteStartDocument();
            xmlFile.WriteStartElement(XmlStructure.Root); // Root

            xmlFile.WriteElementString(XmlStructure.Form, configuration.FormType);
            xmlFile.WriteElementString(XmlStructure.Description, configuration.Description);
            xmlFile.WriteElementString(XmlStructure.Category, configuration.Category);
            // Flags are written as "Y" or "N", and the readers only test for "Y".
            xmlFile.WriteElementString(XmlStructure.CheckAdd, configuration.CheckInAddMode ? "Y" : "N");
            xmlFile.WriteElementString(XmlStructure.CheckUpdate, configuration.CheckInUpdateMode ? "Y" : "N");
            xmlFile.WriteElementString(XmlStructure.CheckOk, configuration.CheckInOkMode ? "Y" : "N");
            xmlFile.WriteElementString(XmlStructure.AddUpdateUid, configuration.AddUpdateItemUid);
            xmlFile.WriteElementString(XmlStructure.Users, configuration.Users);
            // Numbers are written with the invariant culture so that GetXmlData's Convert.ToInt32
            // parses them back as the same values.
            xmlFile.WriteElementString(XmlStructure.UserSettings, Convert.ToInt32(configuration.UserSetting).ToString(CultureInfo.InvariantCulture));
            // Colours are written even when they are 0; on import a 0 colour is then skipped when
            // writing to the form or to a new record.
            xmlFile.WriteElementString(XmlStructure.BackColor, configuration.BackColor.ToString(CultureInfo.InvariantCulture));
            xmlFile.WriteElementString(XmlStructure.ForeColor, configuration.ForeColor.ToString(CultureInfo.InvariantCulture));
            xmlFile.WriteElementString(XmlStructure.Active, configuration.Active ? "Y" : "N");
            xmlFile.WriteElementString(XmlStructure.ShowMessageAs, configuration.ShowMessageAs.ToString("d"));
            xmlFile.WriteElementString(XmlStructure.CustomMessagePrefix, configuration.CustomMessagePrefix);

            xmlFile.WriteStartElement(XmlStructure.Lines); //Lines

            foreach (var field in configuration.MandatoryFields)
            {
                // Each line gets exactly seven children in this order, which is the count
                // GetXmlData uses to detect the per-line warning flag.
                xmlFile.WriteStartElement(XmlStructure.LineEntry);
                xmlFile.WriteElementString(XmlStructure.LineItemUid, field.ItemUid);
                xmlFile.WriteElementString(XmlStructure.LineDescription, field.Description);
                xmlFile.WriteElementString(XmlStructure.LineEmptyValue, field.EmptyValuesRaw);
                xmlFile.WriteElementString(XmlStructure.LineColumn, field.ColumnUid);
                xmlFile.WriteElementString(XmlStructure.LineIgnoreLastRow, field.IgnoreLastLine ? "Y" : "N");
                xmlFile.WriteElementString(XmlStructure.LineCategory, field.Category);
                xmlFile.WriteElementString(XmlStructure.LineWarningOnly, field.WarningOnly ? "Y" : "N");
                xmlFile.WriteEndElement();
            }

            // WriteEndDocument also closes the Lines and root elements that are still open.
            xmlFile.WriteEndDocument(); // End Root
            xmlFile.Flush();
            xmlFile.Close();
        }

        /// <summary>
        /// Exports the configuration as it stands in the form's data sources to one file.
        /// </summary>
        public static void ExportToXml(B1Form eventForm, string path)
        {
            var configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>
        /// Writes one file per configuration into folder, creating the folder if needed. For
        /// example, code 5, description "Sales/Order" and form type 139 give "MandatoryFields - 5 -
        /// Sales_Order (139).xml". A repeated name overwrites the earlier file.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<MandatoryFieldConfiguration> configurations)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var configuration in configurations)
            {
                var fileName = MakeNameFileSafe("MandatoryFields - " + configuration.Code + " - " + configuration.Description + " (" + configuration.FormType + ").xml");
                // The separator is added after sanitising because MakeNameFileSafe would turn a
                // backslash into an underscore.
                SetXmlData(folder + @"\" + fileName, configuration);
            }
        }

        /// <summary>
        /// Adds each configuration as a new record. After a failure the user is asked whether to
        /// continue, and declining stops the loop before the next configuration. The method returns
        /// true only in that case, and configurations added before the failure stay added.
        /// </summary>
        public static bool ImportAll(IEnumerable<MandatoryFieldConfiguration> configurations)
        {
            try
            {
                var aborted = false;
                foreach (var configuration in configurations)
                {
                    if (aborted)
                    {
                        break;
                    }
                    try
                    {
                        AddUdoObject(configuration);
                    }
                    catch (Exception ex)
                    {
                        if (!SBO.UI.Notification.Prompt(String.Format(LRF.Translation.ErrorDuringImportOfMandatoryFieldContinueImport, configuration.Description,
                                                       ex.Message, Environment.NewLine)))
                        {
                            aborted = true;
                        }
                    }
                }
                return aborted;
            }
            finally
            {
                // Being in finally, Refresh and SetupEventFilter run after every import, including
                // one that ends in an exception.
                ConfigurationController.Refresh();
                Addon.SetupEventFilter();
            }
        }

        /// <summary>
        /// Builds a new record under a code from GetNextCode, so the configuration's own Code is
        /// not used. Nothing is saved until Add is called at the end.
        /// </summary>
        private static void AddUdoObject(MandatoryFieldConfiguration configuration)
        {
            var newConfiguration = new B1UserObjectMasterData(Udo.MandatoryFields);

            newConfiguration["Code"].ValueAsString = ConfigurationController.GetNextCode();
            newConfiguration["U_" + Tables.ManHeader.Fields.Active].ValueAsString = configuration.Active ? "Y" : "N";
            newConfiguration["U_" + Tables.ManHeader.Fields.AddUpdateItemUid].ValueAsString = configuration.AddUpdateItemUid;
            newConfiguration["U_" + Tables.ManHeader.Fields.CheckAdd].ValueAsString = configuration.CheckInAddMode ? "Y" : "N";
            newConfiguration["U_" + Tables.ManHeader.Fields.CheckUpdate].ValueAsString = configuration.CheckInUpdateMode ? "Y" : "N";
            newConfiguration["U_" + Tables.ManHeader.Fields.CheckOk].ValueAsString = configuration.CheckInOkMode ? "Y" : "N";
            newConfiguration["U_" + Tables.ManHeader.Fields.Description].ValueAsString = configuration.Description;
            newConfiguration["U_" + Tables.ManHeader.Fields.Category].ValueAsString = configuration.Category;
            newConfiguration["U_" + Tables.ManHeader.Fields.FormType].ValueAsString = configuration.FormType;
            newConfiguration["U_" + Tables.ManHeader.Fields.ShowMessageAs].ValueAsString = configuration.ShowMessageAs.ToString("d");
            newConfiguration["U_" + Tables.ManHeader.Fields.CustomMessagePrefix].ValueAsString = configuration.CustomMessagePrefix;
            // As in SetFormData, a colour of 0 is left unset on the new record.
            if (configuration.BackColor != 0)
            {
                newConfiguration["U_" + Tables.ManHeader.Fields.BackColor].ValueAsInteger = Convert.ToInt32(configuration.BackColor);
            }
            if (configuration.ForeColor != 0)
            {
                newConfiguration["U_" + Tables.ManHeader.Fields.ForeColor].ValueAsInteger = Convert.ToInt32(configuration.ForeColor);
            }
            newConfiguration["U_" + Tables.ManHeader.Fields.Users].ValueAsString = configuration.Users;
            newConfiguration["U_" + Tables.ManHeader.Fields.UserSettings].ValueAsString = Convert.ToInt32(configuration.UserSetting).ToString(CultureInfo.InvariantCulture);


            var mandatoryFieldsLines = newConfiguration.Childs[Tables.ManLines.Uid];
            foreach (var configurationField in configuration.MandatoryFields)
            {
                var newline = mandatoryFieldsLines.Lines.Add();
                newline["U_" + Tables.ManLines.Fields.ItemUid].ValueAsString = configurationField.ItemUid;
                newline["U_" + Tables.ManLines.Fields.ColumnUid].ValueAsString = configurationField.ColumnUid;
                newline["U_" + Tables.ManLines.Fields.Description].ValueAsString = configurationField.Description;
                newline["U_" + Tables.ManLines.Fields.EmptyValue].ValueAsString = configurationField.EmptyValuesRaw;
                newline["U_" + Tables.ManLines.Fields.Category].ValueAsString = configurationField.Category;
                newline["U_" + Tables.ManLines.Fields.IgnoreLastRow].ValueAsBoolean = configurationField.IgnoreLastLine;
                newline["U_" + Tables.ManLines.Fields.WarningOnly].ValueAsBoolean = configurationField.WarningOnly;

            }
            // A configuration with no fields still gets one blank line, so the child collection is
            // not empty when the record is added.
            if (configuration.MandatoryFields.Count == 0)
            {
                mandatoryFieldsLines.Lines.Add();
            }
            newConfiguration.Add();
        }


        /// <summary>
        /// Replaces each character that is invalid in a file name with '_', one invalid character
        /// at a time; for example "A:B?" becomes "A_B_".
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Reads the record on screen before SwitchToAdd and writes it back afterwards, so the form
        /// holds the same values in add mode.
        /// </summary>
        public static void Duplicate(B1Form eventForm, string matrixUid)
        {
            var configuration = GetFormData(eventForm);
            eventForm.SwitchToAdd();
            SetFormData(eventForm, matrixUid, configuration);
        }

        /// <summary>
        /// If GetXmlData throws, the form is left untouched, because SetFormData runs only after
        /// parsing succeeds.
        /// </summary>
        public static void ImportFromXml(string path, B1Form eventForm, string matrixUid)
        {
            var configuration = GetXmlData(path);
            SetFormData(eventForm, matrixUid, configuration);
        }

        /// <summary>
        /// Tag names of the export format. Description and LineDescription share one tag, so
        /// lookups rely on the header elements being written first.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_MANDATORY_CONFIG";

            public const string Form = "Form";
            public const string Description = "Description";
            public const string Category = "Category";
            public const string CheckAdd = "CheckDuringAdd";
            public const string CheckUpdate = "CheckDuringUpdate";
            public const string CheckOk = "CheckDuringOk";
            public const string AddUpdateUid = "AddUpdateUid";
            /// <summary>
            /// Only read on import, as the fallback for lines without their own flag; SetXmlData
            /// never writes this element.
            /// </summary>
            public const string WarningOnly = "WarningOnly";
            public const string BackColor = "MarkWithColor";
            public const string ForeColor = "MarkWithTextColor";
            public const string Active = "Active";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";

            public const string Lines = "Lines";
            public const string LineEntry = "Line";

            public const string LineItemUid = "ItemUID";
            public const string LineDescription = "Description";
            public const string LineEmptyValue = "EmptyValue";
            public const string LineColumn = "Column";
            public const string LineIgnoreLastRow = "IgnoreLastRow";
            public const string LineCategory = "LineCategory";
            public const string LineWarningOnly = "LineWarningOnly";

            public const string ShowMessageAs = "ShowMessageAs";
            public const string CustomMessagePrefix = "CustomMessagePrefix";
        }

        /// <summary>
        /// Returns false for a file that cannot be loaded as XML and for XML without the root
        /// element. A true result does not guarantee that GetXmlData will succeed.
        /// </summary>
        public static bool IsMandatoryFieldConfigFile(string path)
        {
            var xmlFile = new XmlDocument();
            xmlFile.XmlResolver = null;
            try
            {
                xmlFile.Load(path);
                return xmlFile.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Checks only files directly in folderPath and loads each twice, once to test it and once
        /// to parse it. A file that passes the test but fails to parse makes the whole call throw.
        /// </summary>
        public static List<MandatoryFieldConfiguration> GetConfigurationsFromFolder(string folderPath)
        {
            var files = Directory.GetFiles(folderPath).Where(IsMandatoryFieldConfigFile);
            return files.Select(GetXmlData).ToList();

        }
    }
}
