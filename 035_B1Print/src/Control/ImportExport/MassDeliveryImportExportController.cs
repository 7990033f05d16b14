/*
 * Moves mass-delivery configurations between the custom-print form, XML files and the user-defined
 * object table BOY_85_CUSTOMPRINT. Export sends one record from the form to a file through
 * GetFormData and then SetXmlData, and Import sends one file to the form through GetXmlData and
 * then SetFormData. ExportAll writes a supplied sequence to one file per record, and ImportAll
 * turns files straight into new database records through AddUdoObject. A MassDelivery is the
 * go-between on every path. Each record placed on the form or added to the table gets a fresh code
 * from MassDeliveryController.GetNextCode instead of the code it came with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using SBO.QuariFen;
using SBO.DataAccess;
using SBO.DI;
using B1Print.Model;
using B1Print.IXVONIX;
using SBO.UI;
using SBO.UI.FormItems;
using Shared.Model;
using System.Linq;

namespace B1Print.Control.ImportExport
{
    /// <summary>
    /// Holds no state of its own: every method works only on its arguments, the form and the
    /// database.
    /// </summary>
    public static class MassDeliveryImportExportController
    {
        private static MassDelivery GetFormData(B1Form eventForm)
        {
            B1DBDatasource formDatasource = eventForm.DBDatasources["@BOY_85_CUSTOMPRINT"];

            var code = formDatasource.GetValueAsString("Code");
            var name = formDatasource.GetValueAsString("Name");
            var active = formDatasource.GetValueAsBoolean("U_BOY_ACTIVE");
            var showInForm = formDatasource.GetValueAsBoolean("U_BOY_SHOWF");
            var showReportSelection = formDatasource.GetValueAsBoolean("U_BOY_SHOWRS");

            var configurationType = formDatasource.GetValueAsString("U_BOY_DTYPE");

            var remarks = formDatasource.GetValueAsString("U_BOY_RMKS");

            var sqlWhere = formDatasource.GetValueAsString("U_BOY_SQLCON");
            var orderBy = formDatasource.GetValueAsString("U_BOY_ORDERBY");
            var sqlVars = formDatasource.GetValueAsString("U_BOY_SQLVAR");
            var sqlVarsTitle = formDatasource.GetValueAsString("U_BOY_SQLVARTI");
            var additionalColumns = formDatasource.GetValueAsString("U_BOY_ACOL");
            var additionalColumnsFormat = formDatasource.GetValueAsString("U_BOY_ACOF");
            // IgnoreDistinct is compared with the literal "Y" rather than read with
            // GetValueAsBoolean, so any other stored text, including an empty value, yields false.
            var ignoreDistinct = formDatasource.GetValueAsString("U_BOY_IGNOREDIS") == "Y";

            var users = formDatasource.GetValueAsString("U_BOY_USR");
            // The stored integer is cast straight to UserSetting with no range check, so a number
            // outside the enum still becomes a value of that type.
            var userRestrictionSetting = (UserSetting)formDatasource.GetValueAsInteger("U_BOY_USRS");

            var customSql = formDatasource.GetValueAsString("U_BOY_SQLCUSTOM");
            var customFormType = formDatasource.GetValueAsString("U_BOY_CUSTOMFORMT");
            var customTable = formDatasource.GetValueAsString("U_BOY_CUSTOMTABLE");
            var customLangId = formDatasource.GetValueAsString("U_BOY_CUSTOMLANG");
            var customContractCode = formDatasource.GetValueAsString("U_BOY_CUSTOMCONT");
            var customDocKey = formDatasource.GetValueAsString("U_BOY_CUSTOMKEY");
            var customBpCode = formDatasource.GetValueAsString("U_BOY_CUSTOMCARD");

            var customLangIdDi = formDatasource.GetValueAsString("U_BOY_CUSTOMLANGDI");
            var customContractCodeDi = formDatasource.GetValueAsString("U_BOY_CUSTOMCONTDI");
            var customDocKeyDi = formDatasource.GetValueAsString("U_BOY_CUSTOMKEYDI");
            var customBpCodeDi = formDatasource.GetValueAsString("U_BOY_CUSTOMCARDDI");

            return new MassDelivery(code, name, configurationType, remarks, active, showInForm, showReportSelection, sqlWhere, orderBy, users, userRestrictionSetting, customSql, customFormType, customTable, customLangId, customContractCode, customDocKey, customBpCode, customLangIdDi, customContractCodeDi, customDocKeyDi, customBpCodeDi, ignoreDistinct, sqlVars, sqlVarsTitle, additionalColumns, additionalColumnsFormat);
        }

        /// <summary>
        /// Fills the form's datasource from a MassDelivery for Import. Nothing here adds a database
        /// record; AddUdoObject is the path that does that.
        /// </summary>
        private static void SetFormData(B1Form eventForm, MassDelivery massDelivery)
        {
            try
            {
                // Freeze is held by the using block, so the form is released even if one of the
                // SetValue calls throws, and Update runs only after the block has ended.
                using (eventForm.Freeze())
                {
                    B1DBDatasource formDatasource = eventForm.DBDatasources["@BOY_85_CUSTOMPRINT"];

                    // Set the code and name of the object
                    formDatasource.SetValue("Code", MassDeliveryController.GetNextCode());
                    formDatasource.SetValue("Name", massDelivery.Name);
                    formDatasource.SetValue("U_BOY_ACTIVE", massDelivery.Active);
                    formDatasource.SetValue("U_BOY_SHOWF", massDelivery.ShowInForm);
                    formDatasource.SetValue("U_BOY_SHOWRS", massDelivery.ShowReportSelection);

                    formDatasource.SetValue("U_BOY_DTYPE", massDelivery.ConfigurationType);

                    formDatasource.SetValue("U_BOY_RMKS", massDelivery.Remarks);
                    formDatasource.SetValue("U_BOY_SQLCON", massDelivery.SqlWhere);
                    formDatasource.SetValue("U_BOY_ORDERBY", massDelivery.SqlOrderBy);

                    formDatasource.SetValue("U_BOY_USR", massDelivery.Users);
                    // The enum is stored as its integer, the same form that GetFormData casts back
                    // and SetXmlData writes.
                    formDatasource.SetValue("U_BOY_USRS", Convert.ToInt32(massDelivery.UserSetting));

                    formDatasource.SetValue("U_BOY_SQLCUSTOM", massDelivery.CustomSql);
                    formDatasource.SetValue("U_BOY_CUSTOMTABLE", massDelivery.CustomTable);
                    formDatasource.SetValue("U_BOY_CUSTOMFORMT", massDelivery.CustomFormType);
                    formDatasource.SetValue("U_BOY_CUSTOMCARD", massDelivery.CustomBpCodeUi);
                    formDatasource.SetValue("U_BOY_CUSTOMCONT", massDelivery.CustomContactCodeUi);
                    formDatasource.SetValue("U_BOY_CUSTOMKEY", massDelivery.CustomDocKeyUi);
                    formDatasource.SetValue("U_BOY_CUSTOMLANG", massDelivery.CustomLangIdUi);
                    formDatasource.SetValue("U_BOY_CUSTOMCARDDI", massDelivery.CustomBpCodeDi);
                    formDatasource.SetValue("U_BOY_CUSTOMCONTDI", massDelivery.CustomContactCodeDi);
                    formDatasource.SetValue("U_BOY_CUSTOMKEYDI", massDelivery.CustomDocKeyDi);
                    formDatasource.SetValue("U_BOY_CUSTOMLANGDI", massDelivery.CustomLangIdDi);
                    formDatasource.SetValue("U_BOY_IGNOREDIS", massDelivery.IgnoreDistinct);
                    formDatasource.SetValue("U_BOY_SQLVAR", massDelivery.SqlVars);
                    formDatasource.SetValue("U_BOY_SQLVARTI", massDelivery.SqlVarsTitle);
                    formDatasource.SetValue("U_BOY_ACOL", massDelivery.AdditionalColumns);
                    formDatasource.SetValue("U_BOY_ACOF", massDelivery.AdditionalColumnsFormat);

                }

                eventForm.Update();
            }
            catch (Exception ex)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message, e.g. "Error setting data (x)".
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Builds a MassDelivery from an exported XML file. It loads the file, takes the first
        /// SearchCustomization element found anywhere in the document and walks that element's
        /// direct children, assigning each recognised element's text to its field. The result
        /// carries an empty Code and uses the Name element's text as its name.
        /// </summary>
        public static MassDelivery GetXmlData(string path)
        {
            // Defaults for elements the file lacks: Active and ShowInForm start true,
            // ShowReportSelection and IgnoreDistinct start false, UserSetting starts as Include,
            // and every text field starts empty.
            var code = string.Empty;
            var active = true;
            var showInForm = true;
            var showReportSelection = false;

            var configurationType = string.Empty;
            var remarks = string.Empty;
            var sqlWhere = string.Empty;
            var orderBy = string.Empty;
            var sqlVars = string.Empty;
            var sqlVarsTitle = string.Empty;
            var additionalColumns = string.Empty;
            var additionalColumnsFormat = string.Empty;
            var users = string.Empty;
            var userSetting = UserSetting.Include;
            var customSql = string.Empty;
            var customFormType = string.Empty;
            var customTable = string.Empty;
            var customLangId = string.Empty;
            var customContractCode = string.Empty;
            var customDocKey = string.Empty;
            var customBpCode = string.Empty;
            var customLangIdDi = string.Empty;
            var customContractCodeDi = string.Empty;
            var customDocKeyDi = string.Empty;
            var customBpCodeDi = string.Empty;
            var ignoreDistinct = false;


            try
            {
                // Setting XmlResolver to null stops the loader from fetching any external DTD or
                // entity that the file references.
                var xmlDocument = new XmlDocument { XmlResolver = null };
                try
                {
                    xmlDocument.Load(path);
                }
                catch
                {
                    // This message replaces the load failure and is then wrapped again by the
                    // outer catch, so the caller sees e.g. "Error parsing XML File (The file a.xml
                    // is not a valid xml file)".
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                // GetElementsByTagName searches the whole tree, so the matching element need not
                // be the document element; a file with no such element is rejected.
                if (xmlDocument.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception("XML File does not appear to be a valid Function Buttons SearchCustomizationuration");
                }

                var root = xmlDocument.GetElementsByTagName(XmlStructure.Root)[0];

                // Children are matched by name, so element order in the file does not matter. If a
                // name repeats, the last one wins, and nodes with other names, such as comments,
                // fall through the switch without effect.
                for (var i = 0; i < root.ChildNodes.Count; i++)
                {
                    var value = root.ChildNodes[i].InnerText;

                    switch (root.ChildNodes[i].Name)
                    {
                        case XmlStructure.Name:
                            // The Name element fills the local named code, which is passed as the
                            // name argument of the constructor below.
                            code = value;
                            break;
                        case XmlStructure.Remarks:
                            remarks = value;
                            break;
                        case XmlStructure.ConfigurationType:
                            configurationType = value;
                            break;
                        case XmlStructure.SqlWhere:
                            // SqlWhere, SqlOrderBy and the Custom* fields were wrapped by AddCData
                            // on export, and RemoveCdata strips those markers from the text read
                            // here.
                            sqlWhere = RemoveCdata(value);
                            break;
                        case XmlStructure.SqlOrderBy:
                            orderBy = RemoveCdata(value);
                            break;
                        case XmlStructure.Users:
                            users = value;
                            break;
                        case XmlStructure.UserSettings:
                            // Non-numeric or empty text makes Convert.ToInt32 throw
                            // FormatException, which the outer catch turns into an "Error parsing
                            // XML File" exception.
                            userSetting = (UserSetting)Convert.ToInt32(value);
                            break;
                        case XmlStructure.Active:
                            // Flags are true only for exactly "Y", matching the Y/N that
                            // SetXmlData writes; "y" or "true" read as false.
                            active = value == "Y";
                            break;
                        case XmlStructure.ShowInForm:
                            showInForm = value == "Y";
                            break;
                        case XmlStructure.ShowReportSelection:
                            showReportSelection = value == "Y";
                            break;
                        case XmlStructure.CustomSql:
                            customSql = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomFormType:
                            customFormType = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomTable:
                            customTable = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomLangIdUi:
                            customLangId = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomContactCodeUi:
                            customContractCode = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomDocKeyUi:
                            customDocKey = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomBpCodeUi:
                            customBpCode = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomLangIdDi:
                            customLangIdDi = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomContactCodeDi:
                            customContractCodeDi = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomDocKeyDi:
                            customDocKeyDi = RemoveCdata(value);
                            break;
                        case XmlStructure.CustomBpCodeDi:
                            customBpCodeDi = RemoveCdata(value);
                            break;
                        case XmlStructure.IgnoreDistinct:
                            ignoreDistinct = value == "Y";
                            break;
                        case XmlStructure.SqlVars:
                            // SqlVars, SqlVarsTitle and the additional-column fields are written
                            // without AddCData, so their text is used as read.
                            sqlVars = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.SqlVarsTitle:
                            sqlVarsTitle = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.AdditionalColumns:
                            additionalColumns = root.ChildNodes[i].InnerText;
                            break;
                        case XmlStructure.AdditionalColumnsFormat:
                            additionalColumnsFormat = root.ChildNodes[i].InnerText;
                            break;

                    }
                }

                // The first argument is Code and is left empty; the form path and the database
                // path assign a new code later through GetNextCode.
                return new MassDelivery(string.Empty, code, configurationType, remarks, active, showInForm, showReportSelection, sqlWhere,
                    orderBy, users, userSetting, customSql, customFormType, customTable, customLangId, customContractCode, customDocKey,
                    customBpCode, customLangIdDi, customContractCodeDi, customDocKeyDi, customBpCodeDi, ignoreDistinct, sqlVars,
                    sqlVarsTitle, additionalColumns, additionalColumnsFormat);
            }
            catch (Exception ex)
            {
                // Every exception from the steps above, including the invalid-file one, is wrapped
                // here with only its message kept.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Removes every occurrence of the CDATA start and end markers, wherever they appear.
        /// WriteElementString escapes the text it is given, so the markers added by AddCData are
        /// stored as ordinary characters and come back in InnerText. For example, "&lt;![CDATA[a
        /// &gt; 1]]&gt;" becomes "a &gt; 1". A "]]&gt;" inside the value itself is removed as well.
        /// </summary>
        private static string RemoveCdata(string rawValue)
        {
            return rawValue.Replace("<![CDATA[", string.Empty)
                           .Replace("]]>", string.Empty);
        }

        /// <summary>
        /// Writes one MassDelivery as an indented XML file at path, creating or overwriting it.
        /// Name is written but Code is not. The element order here need not match the reader, which
        /// matches elements by name.
        /// </summary>
        private static void SetXmlData(string path, MassDelivery massDelivert)
        {
            // Encoding.Default sets both the byte encoding and the encoding named in the XML
            // declaration that WriteStartDocument writes.
            var xmlWriter = new XmlTextWriter(path, System.Text.Encoding.Default)
            {
                Formatting = System.Xml.Formatting.Indented
            };
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteStartElement(XmlStructure.Root);
            // Add key objects
            xmlWriter.WriteElementString(XmlStructure.Name, massDelivert.Name);
            // Booleans are written as Y or N, the form GetXmlData reads back.
            xmlWriter.WriteElementString(XmlStructure.Active, massDelivert.Active ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ShowInForm, massDelivert.ShowInForm ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ShowReportSelection, massDelivert.ShowReportSelection ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.ConfigurationType, massDelivert.ConfigurationType);
            xmlWriter.WriteElementString(XmlStructure.Remarks, massDelivert.Remarks);
            // AddCData wraps the SQL and Custom* values in CDATA markers; these travel as escaped
            // text and are stripped by RemoveCdata on import.
            xmlWriter.WriteElementString(XmlStructure.SqlWhere, AddCData(massDelivert.SqlWhere));
            xmlWriter.WriteElementString(XmlStructure.SqlOrderBy, AddCData(massDelivert.SqlOrderBy));
            xmlWriter.WriteElementString(XmlStructure.Users, massDelivert.Users);
            // UserSetting is written as its integer so that GetXmlData can convert it back with
            // Convert.ToInt32.
            xmlWriter.WriteElementString(XmlStructure.UserSettings, Convert.ToInt32(massDelivert.UserSetting).ToString());
            xmlWriter.WriteElementString(XmlStructure.CustomFormType, AddCData(massDelivert.CustomFormType));
            xmlWriter.WriteElementString(XmlStructure.CustomSql, AddCData(massDelivert.CustomSql));
            xmlWriter.WriteElementString(XmlStructure.CustomTable, AddCData(massDelivert.CustomTable));
            xmlWriter.WriteElementString(XmlStructure.CustomLangIdUi, AddCData(massDelivert.CustomLangIdUi));
            xmlWriter.WriteElementString(XmlStructure.CustomContactCodeUi, AddCData(massDelivert.CustomContactCodeUi));
            xmlWriter.WriteElementString(XmlStructure.CustomDocKeyUi, AddCData(massDelivert.CustomDocKeyUi));
            xmlWriter.WriteElementString(XmlStructure.CustomBpCodeUi, AddCData(massDelivert.CustomBpCodeUi));
            xmlWriter.WriteElementString(XmlStructure.CustomLangIdDi, AddCData(massDelivert.CustomLangIdDi));
            xmlWriter.WriteElementString(XmlStructure.CustomContactCodeDi, AddCData(massDelivert.CustomContactCodeDi));
            xmlWriter.WriteElementString(XmlStructure.CustomDocKeyDi, AddCData(massDelivert.CustomDocKeyDi));
            xmlWriter.WriteElementString(XmlStructure.CustomBpCodeDi, AddCData(massDelivert.CustomBpCodeDi));
            xmlWriter.WriteElementString(XmlStructure.IgnoreDistinct, massDelivert.IgnoreDistinct ? "Y" : "N");
            xmlWriter.WriteElementString(XmlStructure.SqlVars, massDelivert.SqlVars);
            xmlWriter.WriteElementString(XmlStructure.SqlVarsTitle, massDelivert.SqlVarsTitle);
            xmlWriter.WriteElementString(XmlStructure.AdditionalColumns, massDelivert.AdditionalColumns);
            xmlWriter.WriteElementString(XmlStructure.AdditionalColumnsFormat, massDelivert.AdditionalColumnsFormat);

            // WriteEndDocument closes the still-open root element before the writer is flushed and
            // closed, which releases the file.
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
            xmlWriter.Close();
        }

        /// <summary>
        /// Returns the value between the CDATA start and end markers; a null field concatenates as
        /// empty, giving just the two markers.
        /// </summary>
        private static string AddCData(string field)
        {
            return "<![CDATA[" + field + "]]>";
        }

        /// <summary>
        /// Writes the configuration now on the form to path; the form's Code is read into the
        /// MassDelivery, but SetXmlData does not store it.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            var cfg = GetFormData(eventForm);
            SetXmlData(path, cfg);
        }


        /// <summary>
        /// Writes each supplied delivery to its own file in folder, creating the folder first if
        /// needed. File names follow "Mass Delivery - {Code} - {Name}.xml" with invalid characters
        /// replaced, so Code 7 and Name "A/B" give "Mass Delivery - 7 - A_B.xml". Two deliveries
        /// that yield the same name write to the same file, and the later one overwrites it.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<MassDelivery> massDeliveries)
        {
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            foreach (var massDelivery in massDeliveries)
            {
                var file = MakeNameFileSafe(string.Format("Mass Delivery - {0} - {1}.xml", massDelivery.Code, massDelivery.Name));
                SetXmlData(string.Format(folder + "\\" + file), massDelivery);
            }
        }

        /// <summary>
        /// Adds a new database record for each file's configuration and asks the user whether to
        /// continue after each failed add.
        /// </summary>
        public static void ImportAll(IEnumerable<string> files)
        {
            // The query is deferred, so each file is parsed only when the foreach reaches it. A
            // parse failure is therefore thrown by the loop itself, outside the inner try, and
            // ends the import without a prompt.
            var massDeliverysFromFile = from file in files
                                        select GetXmlData(file);
            try
            {
                bool cancelImport = false;
                foreach (var massDelivery in massDeliverysFromFile)
                {
                    // A declined prompt sets the flag, and the next pass returns before adding
                    // anything; records already added stay.
                    if (cancelImport)
                    {
                        return;
                    }

                    try
                    {
                        AddUdoObject(massDelivery);
                    }
                    catch (Exception ex)
                    {
                        // The translated message receives the delivery's code, the error text and
                        // a line break as its format arguments, and Prompt's answer decides
                        // whether the remaining files are imported.
                        var proceed = Notification.Prompt(string.Format(Translation.ErrorDuringImportOf, massDelivery.Code, ex.Message, Environment.NewLine));
                        if (!proceed) cancelImport = true;
                    }

                }
            }
            finally
            {
                // Runs on normal completion, on cancel and on an exception, so the controller, the
                // module cache and the event filter pick up the records added so far.
                MassDeliveryController.Refresh();
                Module.RefreshCache();
                Addon.SetupEventFilter();
            }
        }

        /// <summary>
        /// Creates and adds a new BOY_85_CUSTOMPRINT record from configuration with a fresh code
        /// from GetNextCode, so importing the same file twice gives two records.
        /// </summary>
        private static void AddUdoObject(MassDelivery configuration)
        {
            var boyMassDelivery = new B1UserObjectMasterData("BOY_85_CUSTOMPRINT");

            boyMassDelivery["Code"].ValueAsString = MassDeliveryController.GetNextCode();
            boyMassDelivery["Name"].ValueAsString = configuration.Name;
            // The flags are set as "Y"/"N" strings, while IgnoreDistinct below goes through
            // ValueAsBoolean.
            boyMassDelivery["U_BOY_ACTIVE"].ValueAsString = configuration.Active ? "Y" : "N";
            boyMassDelivery["U_BOY_SHOWF"].ValueAsString = configuration.ShowInForm ? "Y" : "N";
            boyMassDelivery["U_BOY_SHOWRS"].ValueAsString = configuration.ShowReportSelection ? "Y" : "N";

            boyMassDelivery["U_BOY_DTYPE"].ValueAsString = configuration.ConfigurationType;

            boyMassDelivery["U_BOY_RMKS"].ValueAsString = configuration.Remarks;
            boyMassDelivery["U_BOY_SQLCON"].ValueAsString = configuration.SqlWhere;
            boyMassDelivery["U_BOY_ORDERBY"].ValueAsString = configuration.SqlOrderBy;

            boyMassDelivery["U_BOY_USR"].ValueAsString = configuration.Users;
            // UserSetting is stored as the text of its integer value.
            boyMassDelivery["U_BOY_USRS"].ValueAsString = Convert.ToInt32(configuration.UserSetting).ToString();

            boyMassDelivery["U_BOY_SQLCUSTOM"].ValueAsString = configuration.CustomSql;
            boyMassDelivery["U_BOY_CUSTOMTABLE"].ValueAsString = configuration.CustomTable;
            boyMassDelivery["U_BOY_CUSTOMFORMT"].ValueAsString = configuration.CustomFormType;
            boyMassDelivery["U_BOY_CUSTOMCARD"].ValueAsString = configuration.CustomBpCodeUi;
            boyMassDelivery["U_BOY_CUSTOMCONT"].ValueAsString = configuration.CustomContactCodeUi;
            boyMassDelivery["U_BOY_CUSTOMKEY"].ValueAsString = configuration.CustomDocKeyUi;
            boyMassDelivery["U_BOY_CUSTOMLANG"].ValueAsString = configuration.CustomLangIdUi;

            boyMassDelivery["U_BOY_CUSTOMCARDDI"].ValueAsString = configuration.CustomBpCodeDi;
            boyMassDelivery["U_BOY_CUSTOMCONTDI"].ValueAsString = configuration.CustomContactCodeDi;
            boyMassDelivery["U_BOY_CUSTOMKEYDI"].ValueAsString = configuration.CustomDocKeyDi;
            boyMassDelivery["U_BOY_CUSTOMLANGDI"].ValueAsString = configuration.CustomLangIdDi;

            boyMassDelivery["U_BOY_IGNOREDIS"].ValueAsBoolean = configuration.IgnoreDistinct;
            boyMassDelivery["U_BOY_SQLVAR"].ValueAsString = configuration.SqlVars;
            boyMassDelivery["U_BOY_SQLVARTI"].ValueAsString = configuration.SqlVarsTitle;
            boyMassDelivery["U_BOY_ACOL"].ValueAsString = configuration.AdditionalColumns;
            boyMassDelivery["U_BOY_ACOF"].ValueAsString = configuration.AdditionalColumnsFormat;

            // Add stores the record; any exception it raises propagates to ImportAll's catch,
            // which prompts the user.
            boyMassDelivery.Add();
        }

        /// <summary>
        /// Folds over each character from Path.GetInvalidFileNameChars and replaces it in turn with
        /// an underscore, so "a/b.xml" becomes "a_b.xml".
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Loads a file onto the form without saving it; the form gets a new code plus the file's
        /// values.
        /// </summary>
        public static void Import(string path, B1Form eventForm)
        {
            var config = GetXmlData(path);
            SetFormData(eventForm, config);
        }

        /// <summary>
        /// Returns true when the file loads as XML and contains any SearchCustomization element;
        /// its children are not checked, and any load error gives false instead of an exception.
        /// </summary>
        public static bool IsMassDeliveryXml(string path)
        {
            var xmlDocument = new XmlDocument { XmlResolver = null };
            try
            {
                xmlDocument.Load(path);
                return xmlDocument.GetElementsByTagName(XmlStructure.Root).Count > 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Element names shared by SetXmlData and GetXmlData. Files already exported use these
        /// exact strings, so changing any value would leave that element unread in existing files.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "SearchCustomization";
            public const string SqlWhere = "SqlWhere";
            public const string SqlOrderBy = "SqlOrderBy";
            public const string ConfigurationType = "ConfigurationType";
            public const string Remarks = "Remarks";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string Active = "Active";
            public const string ShowInForm = "ShowInForm";
            public const string ShowReportSelection = "ShowReportSelection";
            public const string Name = "Name";
            public const string CustomFormType = "CustomFormType";
            public const string CustomSql = "CustomSql";
            public const string CustomTable = "CustomTable";
            public const string CustomLangIdUi = "CustomLangIdUi";
            public const string CustomContactCodeUi = "CustomContactCodeUi";
            public const string CustomDocKeyUi = "CustomDocKeyUi";
            public const string CustomBpCodeUi = "CustomBpCodeUi";
            public const string CustomLangIdDi = "CustomLangIdDi";
            public const string CustomContactCodeDi = "CustomContactCodeDi";
            public const string CustomDocKeyDi = "CustomDocKeyDi";
            public const string CustomBpCodeDi = "CustomBpCodeDi";
            public const string IgnoreDistinct = "IgnoreDistinct";
            public const string SqlVars = "SqlVars";
            public const string SqlVarsTitle = "SqlVarsTitle";
            public const string AdditionalColumns = "AddtionalColumns";
            public const string AdditionalColumnsFormat = "AddtionalColumnsFormat";
        }
    }
}
