/*
 * Moves custom search definitions between the @BOY_63_SCONFIG form or records and XML files.
 * Export reads the open form's datasource through GetFormData and writes it with SetXmlData, and
 * Import parses one file with GetXmlData and fills the form through SetFormData. ExportAll writes
 * each supplied definition to its own file in a folder. Both ImportAll overloads add each
 * definition as a new user-defined object through AddUdoObject and prompt the user after each
 * failure. They then refresh the search customization cache and the event filter. Each stored copy
 * gets a fresh code from SearchCustomizationController rather than the code carried by the source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using B1Search.LRF;
using B1Search.Model;
using SBO.QuariFen;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using Shared.Model;

namespace B1Search.Control
{
    public static class ImportExportController
    {
        #region Data access

        /// <summary>
        /// Builds a SearchCustomization from the form's current datasource values. Flags count as
        /// true only for "Y", the user setting is cast from its stored integer, and the type is
        /// always Custom.
        /// </summary>
        private static SearchCustomization GetFormData(B1Form eventForm)
        {
            B1DBDatasource ds = eventForm.DBDatasources["@BOY_63_SCONFIG"];
            string code = ds.GetValueAsString("Code");
            string name = ds.GetValueAsString("Name");
            string remarks = ds.GetValueAsString("U_BOY_RMKS");
            string groupName = ds.GetValueAsString("U_BOY_GNAME");
            bool canDelete = ds.GetValueAsString("U_BOY_CANDELETE") ==
                             "Y";
            bool active = ds.GetValueAsString("U_BOY_ACTIVE") == "Y";
            string resultString = ds.GetValueAsString("U_BOY_RESTRING");
            string sql = ds.GetValueAsString("U_BOY_SQL");
            string uFunction = ds.GetValueAsString("U_BOY_UFUNCTION");
            string aString = ds.GetValueAsString("U_BOU_ACSTRING");
            string users = ds.GetValueAsString("U_BOY_USR");
            string category = ds.GetValueAsString("U_BOY_CATE");
            var us = (UserSetting) ds.GetValueAsInteger("U_BOY_USRS");
            return new SearchCustomization(code, name, remarks, groupName, SearchType.Custom, canDelete, active,
                                     resultString, sql, uFunction, aString, users, us, category);
        }

        /// <summary>
        /// Overwrites the form's datasource with the imported values under a new code, marks the
        /// entry deletable and Custom, then redraws the form. Any failure is rethrown as a plain
        /// Exception that carries only the original message.
        /// </summary>
        private static void SetFormData(B1Form eventForm, SearchCustomization searchCustomization)
        {
            try
            {
                // The form stays frozen for all the field writes and is released when the using
                // block disposes the freeze handle, before Update runs.
                using (eventForm.Freeze())
                {
                    B1DBDatasource ds = eventForm.DBDatasources["@BOY_63_SCONFIG"];
                    ds.SetValue("Code", SearchCustomizationController.Instance.GetNextCode());
                    ds.SetValue("Name", searchCustomization.Name);
                    ds.SetValue("U_BOY_RMKS", searchCustomization.Remarks);
                    ds.SetValue("U_BOY_GNAME", searchCustomization.GroupName);
                    ds.SetValue("U_BOY_CANDELETE", "Y");
                    ds.SetValue("U_BOY_STYPE", Convert.ToInt32(SearchType.Custom));
                    ds.SetValue("U_BOY_ACTIVE", searchCustomization.Active);
                    ds.SetValue("U_BOY_RESTRING", searchCustomization.ResultString);
                    ds.SetValue("U_BOY_SQL", searchCustomization.Sql);
                    ds.SetValue("U_BOY_UFUNCTION", searchCustomization.UniversalFunction);
                    ds.SetValue("U_BOU_ACSTRING", searchCustomization.ActivatorString);
                    ds.SetValue("U_BOY_USR", searchCustomization.Users);
                    ds.SetValue("U_BOY_CATE", searchCustomization.Category);
                    ds.SetValue("U_BOY_USRS", Convert.ToInt32(searchCustomization.UserSetting));
                }

                eventForm.Update();
            }
            catch (Exception ex)
            {
                throw new Exception("Error setting data (" + ex.Message + ")");
            }
        }

        #endregion

        #region Xml access

        /// <summary>
        /// Parses one exported file. Only the direct children of the first SearchCustomization
        /// element are read, unknown element names are ignored, and a missing element keeps its
        /// default (empty text, CanDelete and Active true, all users). The returned object has an
        /// empty code; SetFormData and AddUdoObject assign one when storing it.
        /// </summary>
        public static SearchCustomization GetXmlData(string path)
        {
            string name = string.Empty;
            string category = string.Empty;
            string groupName = string.Empty;
            string remarks = string.Empty;
            bool canDelete = true;
            bool active = true;
            string resultString = string.Empty;
            string sql = string.Empty;
            string uFunction = string.Empty;
            string aString = string.Empty;
            string users = string.Empty;
            UserSetting userSetting = UserSetting.AllUsers;
            try
            {
                // With XmlResolver set to null, the loader does not fetch external resources such
                // as DTDs referenced by the file.
                var doc = new XmlDocument {XmlResolver = null};
                doc.Load(path);

                if (doc.GetElementsByTagName(XmlStructure.Root).Count == 0)
                {
                    throw new Exception(
                        "XML File does not appear to be a valid Function Buttons SearchCustomizationuration");
                }

                XmlNode docElement = doc.GetElementsByTagName(XmlStructure.Root)[0];
                for (int i = 0; i < docElement.ChildNodes.Count; i++)
                {
                    string value = docElement.ChildNodes[i].InnerText;

                    switch (docElement.ChildNodes[i].Name)
                    {
                        case XmlStructure.Name:
                            name = value;
                            break;
                        case XmlStructure.Category:
                            category = value;
                            break;
                        case XmlStructure.Remarks:
                            remarks = value;
                            break;
                        case XmlStructure.GroupName:
                            groupName = value;
                            break;
                        case XmlStructure.CanDelete:
                            canDelete = value == "Y";
                            break;
                        case XmlStructure.Sql:
                            // SetXmlData writes the CDATA markers as ordinary escaped text, so
                            // InnerText returns them literally, and stripping them restores the
                            // plain SQL. A real CDATA section loses nothing here, since InnerText
                            // already excludes its markers.
                            sql = value.Replace("<![CDATA[", string.Empty).Replace("]]>", string.Empty);
                            break;
                        case XmlStructure.UniversalFunction:
                            uFunction = value;
                            break;
                        case XmlStructure.ActivatorString:
                            aString = value;
                            break;
                        case XmlStructure.ResultString:
                            resultString = value;
                            break;
                        case XmlStructure.Users:
                            users = value;
                            break;
                        case XmlStructure.UserSettings:
                            // The value must be the integer form of UserSetting; non-numeric or
                            // empty text throws and fails the whole parse.
                            userSetting = (UserSetting) Convert.ToInt32(value);
                            break;
                        case XmlStructure.Active:
                            active = value == "Y";
                            break;
                    }
                }

                return new SearchCustomization(string.Empty, name, remarks, groupName, SearchType.Custom, canDelete, active,
                                         resultString, sql, uFunction, aString, users, userSetting, category);
            }
            catch (Exception ex)
            {
                // Any failure, from a missing file to a bad number, surfaces as one Exception
                // whose message includes the original text. The inner exception is not kept.
                throw new Exception("Error parsing XML File (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Writes one definition as an indented XML file, replacing any file already at path.
        /// Element order does not matter to GetXmlData, which matches elements by name.
        /// </summary>
        private static void SetXmlData(string path, SearchCustomization searchCustomization)
        {
            var w = new XmlTextWriter(path, System.Text.Encoding.Default) {Formatting = Formatting.Indented};
            w.WriteStartDocument();
            //Start root
            w.WriteStartElement(XmlStructure.Root);

            w.WriteElementString(XmlStructure.Name, searchCustomization.Name);
            w.WriteElementString(XmlStructure.Category, searchCustomization.Category);
            w.WriteElementString(XmlStructure.GroupName, searchCustomization.GroupName);
            w.WriteElementString(XmlStructure.Remarks, searchCustomization.Remarks);
            // WriteElementString escapes the markers, so they reach the file as text rather than
            // as a CDATA section; GetXmlData strips them again on import.
            w.WriteElementString(XmlStructure.Sql, "<![CDATA[" + searchCustomization.Sql + "]]>");
            w.WriteElementString(XmlStructure.CanDelete, searchCustomization.CanDelete.ToString());
            w.WriteElementString(XmlStructure.ResultString, searchCustomization.ResultString);
            w.WriteElementString(XmlStructure.UniversalFunction, searchCustomization.UniversalFunction);
            w.WriteElementString(XmlStructure.ActivatorString, searchCustomization.ActivatorString);
            w.WriteElementString(XmlStructure.Users, searchCustomization.Users);
            w.WriteElementString(XmlStructure.UserSettings, Convert.ToInt32(searchCustomization.UserSetting).ToString());
            w.WriteElementString(XmlStructure.Active, searchCustomization.Active ? "Y" : "N");

            w.WriteEndDocument();
            w.Flush();
            w.Close();
        }

        #endregion

        #region Other methods

        /// <summary>
        /// Takes the values held by the form's datasource rather than querying the table.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            SearchCustomization searchCustomization = GetFormData(eventForm);
            SetXmlData(path, searchCustomization);
        }

        /// <summary>
        /// Creates the folder if needed and writes one file per definition, named from its code and
        /// name. For example, code 7 and name Stock give "Search Customization - 7 - Stock.xml".
        /// Two definitions that map to the same safe name overwrite each other.
        /// </summary>
        public static void ExportAll(string folder, IEnumerable<SearchCustomization> searchCustomizationurationsToExport)
        {
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            foreach (SearchCustomization configuration in searchCustomizationurationsToExport)
            {
                string fileName = MakeNameFileSafe(string.Format("Search Customization - {0} - {1}.xml", configuration.Code, configuration.Name));

                SetXmlData(string.Format("{0}\\{1}", folder, fileName), configuration);
            }
        }

        /// <summary>
        /// Adds each already-parsed definition as a new record. After a failed add the user is
        /// asked whether to continue, and declining stops the loop. Returns true when the user
        /// cancelled. The finally block refreshes the cached customizations and the event filter
        /// whether or not the loop completes.
        /// </summary>
        public static bool ImportAll(IEnumerable<SearchCustomization> configurations)
        {
            try
            {
                bool cancelImport = false;
                foreach (SearchCustomization configuration in configurations)
                {
                    if (cancelImport)
                        break;

                    try
                    {
                        AddUdoObject(configuration);
                    }
                    catch (Exception e)
                    {
                        // The format arguments are the definition's code, the error text and a
                        // line break. The code is the one carried by the definition, which is
                        // empty for definitions read by GetXmlData.
                        string message = string.Format(LRF.Translation.ErrorDuringImportOf, configuration.Code, e.Message, Environment.NewLine);
                        if (!Notification.Prompt(message))
                        {
                            cancelImport = true;
                        }
                    }
                }

                return cancelImport;
            }
            finally
            {
                SearchCustomizationController.Instance.Refresh();
                Addon.SetupEventFilter();
            }    
        }

        /// <summary>
        /// Same import flow for file paths, with no return value. The Select is lazy, so each file
        /// is parsed only when the loop reaches it.
        /// </summary>
        public static void ImportAll(IEnumerable<string> files)
        {
            try
            {
                IEnumerable<SearchCustomization> imports = files.Select(GetXmlData);

                bool cancelImport = false;
                foreach (SearchCustomization configuration in imports)
                {
                    if (cancelImport)
                        return;

                    try
                    {
                        AddUdoObject(configuration);
                    }
                    catch (Exception e)
                    {
                        string message = string.Format(LRF.Translation.ErrorDuringImportOf, configuration.Code, e.Message, Environment.NewLine);
                        if (!Notification.Prompt(message))
                        {
                            cancelImport = true;
                        }
                    }
                }
            }
            finally
            {
                SearchCustomizationController.Instance.Refresh();
                Addon.SetupEventFilter();
            }   
        }

        /// <summary>
        /// Inserts a new BOY_63_SCONFIG object under a fresh code. Type Custom and CanDelete "Y"
        /// are forced regardless of the incoming values. Flags and the user setting are converted
        /// to their stored text forms: "Y" or "N", and an integer string.
        /// </summary>
        private static void AddUdoObject(SearchCustomization configuration)
        {
            var ut = new B1UserObjectMasterData("BOY_63_SCONFIG");

            ut["Code"].ValueAsString = SearchCustomizationController.Instance.GetNextCode();
            ut["Name"].ValueAsString = configuration.Name;
            ut["U_BOY_CATE"].ValueAsString = configuration.Category;
            ut["U_BOY_RMKS"].ValueAsString = configuration.Remarks;
            ut["U_BOY_GNAME"].ValueAsString = configuration.GroupName;
            ut["U_BOY_STYPE"].ValueAsString = Convert.ToInt32(SearchType.Custom).ToString();
            ut["U_BOY_CANDELETE"].ValueAsString = "Y";
            ut["U_BOY_RESTRING"].ValueAsString = configuration.ResultString;
            ut["U_BOY_UFUNCTION"].ValueAsString = configuration.UniversalFunction;
            ut["U_BOU_ACSTRING"].ValueAsString = configuration.ActivatorString;
            ut["U_BOY_ACTIVE"].ValueAsString = configuration.Active ? "Y" : "N";
            ut["U_BOY_SQL"].ValueAsString = configuration.Sql;
            ut["U_BOY_USR"].ValueAsString = configuration.Users;
            ut["U_BOY_USRS"].ValueAsString = Convert.ToInt32(configuration.UserSetting).ToString();

            ut.Add();
        }

        /// <summary>
        /// Replaces every character reported by Path.GetInvalidFileNameChars with '_', one
        /// character kind at a time. On Windows, where ':' is invalid, "A:B" becomes "A_B".
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return System.IO.Path.GetInvalidFileNameChars()
                .Aggregate(filename, 
                (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }

        /// <summary>
        /// Fills the open form from one file; nothing is written to the table here.
        /// </summary>
        public static void Import(string path, B1Form eventForm)
        {
            SearchCustomization searchCustomization = GetXmlData(path);
            SetFormData(eventForm, searchCustomization);
        }

        /// <summary>
        /// Returns the definitions in every file of the folder, not its subfolders, that loads as
        /// XML with a SearchCustomization element; other files are skipped. A file that passes this
        /// check but fails parsing makes the whole call throw. Each accepted file is loaded twice.
        /// </summary>
        public static List<SearchCustomization> GetConfigurationsFromFolder(string folderPath)
        {
            return Directory.GetFiles(folderPath)
                .Where(IsSearchCustomization)
                .Select(GetXmlData)
                .ToList();
        }
        #endregion

        /// <summary>
        /// Any load error, such as an unreadable file or malformed XML, counts as not a
        /// customization file.
        /// </summary>
        public static bool IsSearchCustomization(string path)
        {
            try
            {
                var doc = new XmlDocument {XmlResolver = null};
                doc.Load(path);
                return doc.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        ///<summary>
        /// Structure of SearchCustomization configuration xml file, used in import/export.
        ///</summary>
        private struct XmlStructure
        {
            /// <summary>
            /// Element names of the file format. Renaming one makes files written under the old
            /// name lose that field on import, since unmatched names are ignored.
            /// </summary>
            public const string Root = "SearchCustomization";
            public const string Sql = "Sql";
            public const string Category = "Category";
            public const string ActivatorString = "ActivatorString";
            public const string ResultString = "ResultString";
            public const string Remarks = "Remarks";
            public const string Users = "Users";
            public const string UserSettings = "UserSettings";
            public const string Active = "Active";
            public const string CanDelete = "CanDelete";
            public const string GroupName = "GroupName";
            public const string Name = "Name";
            public const string UniversalFunction = "UniversalFunction";
        }
    }
}
