/*
 * Moves a right-click menu configuration (a header plus its menu lines) between three places: the
 * form's header and line data sources, an XML file, and a stored user-defined object. Export reads
 * the form through GetFormData and writes the file with SetXmlData. Import reads the file with
 * GetXmlData and writes it into the form with SetFormData. ExportAll writes one file per
 * configuration into a folder. ImportAll saves each configuration through AddUdoObject, first
 * removing any stored configuration with the same form type, and refreshes the shared
 * configuration cache when it finishes. The XML element names in XmlStructure are the only link
 * between the writer and the reader, so both must agree on them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using RightClickMenuCreator.Model;
using SBO.DI;
using SBO.UI;
using SBO.UI.FormItems;
using Shared.Control;
using Shared.Model;

namespace RightClickMenuCreator.Control
{
    public static class ImportExportController
    {
        /// <summary>
        /// Element names for the XML format. Root must be present for a file to be accepted by
        /// GetXmlData and IsFunctionButtonConfiguration. The header names are direct children of
        /// Root. The line names are children of each Menue element, and the Menue elements are
        /// wrapped in a MenuList element.
        /// </summary>
        private struct XmlStructure
        {
            public const string Root = "BOY_I7_RCMC_CONFIG";
            public const string FormType = "Form";
            public const string Description = "Description";
            public const string Category = "Category";
            public const string Users = "Users";
            public const string IncludeExcludeUsers = "IncludeExcludeUsers";
            public const string Active = "Active";

            public const string Guid = "Guid";
            public const string ParentGuid = "ParentGuid";
            public const string Position = "Position";
            public const string Caption = "Caption";
            public const string IconPath = "IconPath";
            public const string AddMode = "AddMode";
            public const string OkMode = "OkMode";
            public const string FindMode = "FindMode";
            public const string FunctionType = "FunctionType";
            public const string FunctionToExecute = "FunctionToExecute";
            public const string SqlStatement = "SqlStatement";
            public const string ConditionResultsString = "ConditionResultsString";
            public const string UniversalFunction = "UniversalFunction";

            public const string MenuList = "Menues";
            public const string Menue = "Menue";

        }

        /// <summary>
        /// Copies the form's current header and line data into a new Configuration. The
        /// constructor's placeholder values are replaced field by field. Header Active is true only
        /// for the exact string "Y". The integer include/exclude setting is cast straight to
        /// UserSetting, so its value must match the enum. One ConfigurationLine is added per record
        /// in the line data source, in record order, so an empty matrix gives an empty Menues list.
        /// </summary>
        private static Configuration GetFormData(B1Form eventForm)
        {
            var configuration = new Configuration(0, true, string.Empty, string.Empty, string.Empty, UserSetting.Include, string.Empty, new List<ConfigurationLine>());

            var headerDataSource = eventForm.DBDatasources["@BOY_I7_RCMCHEAD"];
            configuration.FormType = headerDataSource.GetValueAsString("U_BOY_FORMTYPE");
            configuration.Description = headerDataSource.GetValueAsString("U_BOY_DESC");
            configuration.Category = headerDataSource.GetValueAsString("U_BOY_CAT");
            configuration.Users = headerDataSource.GetValueAsString("U_BOY_USERS");
            configuration.IncludeExcludeUsers = (UserSetting)headerDataSource.GetValueAsInteger("U_BOY_IEUSERS");
            configuration.Active = headerDataSource.GetValueAsString("U_BOY_ACTIVE") == "Y";
            var matrixDataSource = eventForm.DBDatasources["@BOY_I7_RCMCLINE"];
            for (var i = 0; i < matrixDataSource.Size; i++)
            {
                var caption = matrixDataSource.GetValueAsString("U_BOY_CAPTION", i);
                var okMode = matrixDataSource.GetValueAsBoolean("U_BOY_OK", i);
                var addMode = matrixDataSource.GetValueAsBoolean("U_BOY_ADD", i);
                var findMode = matrixDataSource.GetValueAsBoolean("U_BOY_FIND", i);
                var guid = matrixDataSource.GetValueAsString("U_BOY_GUID", i);
                var active = matrixDataSource.GetValueAsBoolean("U_BOY_ACTIVEMENU", i);
                var functionType = matrixDataSource.GetValueAsString("U_BOY_FUNCTIONTYPE", i);
                var conditionResultsString = matrixDataSource.GetValueAsString("U_BOY_RESULT", i);
                var functionToExecute = matrixDataSource.GetValueAsString("U_BOY_FUNCTOEXE", i);
                var universalFunction = matrixDataSource.GetValueAsString("U_BOY_UNIFUNC", i);
                var includeExcludeUsers = matrixDataSource.GetValueAsInteger("U_BOY_IEUSERS", i);
                var parentGuid = matrixDataSource.GetValueAsString("U_BOY_PARENT", i);
                var icon = matrixDataSource.GetValueAsString("U_BOY_ICON", i);
                var sql = matrixDataSource.GetValueAsString("U_BOY_SQL", i);
                var users = matrixDataSource.GetValueAsString("U_BOY_USERS", i);
                var position = matrixDataSource.GetValueAsInteger("U_BOY_POS", i);
                configuration.Menues.Add(new ConfigurationLine(conditionResultsString, universalFunction, functionToExecute, position, active, caption, icon, functionType, guid, parentGuid, okMode, findMode, addMode, sql,
                                                         users, (UserSetting)includeExcludeUsers));
            }
            return configuration;
        }

        /// <summary>
        /// Overwrites the form's header and all of its line records with the given configuration.
        /// The form is frozen during the bulk writes and unfrozen on both the success and error
        /// paths, so a failure does not leave it frozen. A category or universal function that does
        /// not exist in this database only triggers a message box, and the value is still written.
        /// Any exception is rethrown with its message wrapped in "Error setting data (...)", which
        /// drops the original exception type.
        /// </summary>
        private static void SetFormData(B1Form eventForm, Configuration configuration)
        {
            try
            {
                eventForm.Freeze();
                var headerDataSource = eventForm.DBDatasources["@BOY_I7_RCMCHEAD"];
                headerDataSource.SetValue("U_BOY_FORMTYPE", configuration.FormType);
                headerDataSource.SetValue("U_BOY_DESC", configuration.Description);
                headerDataSource.SetValue("U_BOY_CAT", configuration.Category);

                if (!string.IsNullOrEmpty(configuration.Category) && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
                {
                    Notification.MessageBox(String.Format(LRF.Translation.CategoryWithCodeDoesNotExistInThisDatabase, configuration.Category));
                }

                headerDataSource.SetValue("U_BOY_USERS", configuration.Users);
                headerDataSource.SetValue("U_BOY_IEUSERS", Convert.ToInt32(configuration.IncludeExcludeUsers));
                headerDataSource.SetValue("U_BOY_ACTIVE", configuration.Active);

                var childDataSource = eventForm.DBDatasources["@BOY_I7_RCMCLINE"];
                childDataSource.Clear();
                var line = 0;
                foreach (var menues in configuration.Menues)
                {
                    childDataSource.InsertRecord(line);
                    childDataSource.SetValue("U_BOY_CAPTION", line, menues.Caption);
                    childDataSource.SetValue("U_BOY_FIND", line, menues.FindMode);
                    childDataSource.SetValue("U_BOY_ADD", line, menues.AddMode);
                    childDataSource.SetValue("U_BOY_OK", line, menues.OkMode);
                    childDataSource.SetValue("U_BOY_FUNCTIONTYPE", line, menues.FunctionType);
                    childDataSource.SetValue("U_BOY_FUNCTOEXE", line, menues.FunctionToExecute);
                    childDataSource.SetValue("U_BOY_SQL", line, menues.SqlStatement);
                    childDataSource.SetValue("U_BOY_RESULT", line, menues.ConditionResults);
                    childDataSource.SetValue("U_BOY_IEUSERS", line, Convert.ToInt32(menues.IncludeExcludeUsers));
                    childDataSource.SetValue("U_BOY_USERS", line, menues.Users);
                    childDataSource.SetValue("U_BOY_GUID", line, menues.Guid);
                    childDataSource.SetValue("U_BOY_POS", line, menues.Position);
                    childDataSource.SetValue("U_BOY_ICON", line, menues.Icon);
                    childDataSource.SetValue("U_BOY_PARENT", line, menues.ParentGuid);
                    childDataSource.SetValue("U_BOY_ACTIVEMENU", line, menues.Active);

                    var menuUniversalFunction = menues.UniversalFunction;
                    if (!string.IsNullOrEmpty(menuUniversalFunction) && !UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(menuUniversalFunction))
                    {
                        Notification.MessageBox(string.Format(LRF.Translation.UniversalFunctionOnLinelevelDoesNotExist, menuUniversalFunction));
                    }

                    childDataSource.SetValue("U_BOY_UNIFUNC", line, menues.UniversalFunction);
                    line++;
                }
                // Update is called only after UnFreeze, so the form redraws once with all the new
                // values.
                eventForm.UnFreeze();
                eventForm.Update();
            }
            catch (Exception e)
            {
                eventForm.UnFreeze();
                throw new Exception("Error setting data (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Parses an XML configuration file into a Configuration. Header values come from the
        /// direct children of the first Root element, matched by exact, case-sensitive name.
        /// Unknown children, including the MenuList wrapper, are ignored, and missing elements keep
        /// the defaults. Every failure is rethrown as "Error parsing XML File (...)", including the
        /// inner "not a valid xml file" messages and FormatException from non-numeric integer
        /// fields.
        /// </summary>
        internal static Configuration GetXmlData(string path)
        {
            var configuration = new Configuration(0, true, string.Empty, string.Empty, string.Empty, UserSetting.Include, string.Empty, new List<ConfigurationLine>());
            try
            {
                XmlDocument document;
                try
                {
                    document = new XmlDocument();
                    // A null resolver stops XmlDocument from fetching external resources such as
                    // DTDs or external entities referenced by the file.
                    document.XmlResolver = null;
                    document.Load(path);
                }
                catch
                {
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }
                
                // A file that is well-formed XML but lacks the Root element is rejected with the
                // same message as a file that cannot be parsed.
                if(document.GetElementsByTagName(XmlStructure.Root).Count==0)
                {
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                var root = document.GetElementsByTagName(XmlStructure.Root)[0];
                for (var i = 0; i < root.ChildNodes.Count; i++)
                {
                    var value = root.ChildNodes[i].InnerText;
                    switch (root.ChildNodes[i].Name)
                    {
                        case XmlStructure.FormType:
                            configuration.FormType = value;
                            break;
                        case XmlStructure.Users:
                            configuration.Users = value;
                            break;
                        case XmlStructure.IncludeExcludeUsers:
                            configuration.IncludeExcludeUsers = (UserSetting)Convert.ToInt32(value);
                            break;
                        case XmlStructure.Active:
                            configuration.Active = value == "Y";
                            break;
                        case XmlStructure.Description:
                            configuration.Description = value;
                            break;
                        case XmlStructure.Category:
                            configuration.Category = value;
                            break;
                    }
                }
                // Menue elements are collected from the whole document in document order, not just
                // from under MenuList. A file with no Menue elements gives an empty line list.
                var mlist = document.GetElementsByTagName(XmlStructure.Menue).Cast<XmlNode>();
                foreach (var menuElement in mlist)
                {
                    // Line defaults before parsing: active, enabled in add, OK and find mode,
                    // position 0, UserSetting.Include, and empty strings elsewhere. A Menue
                    // element that omits a field keeps the default for it.
                    var line = new ConfigurationLine(string.Empty, string.Empty, string.Empty, 0, true, string.Empty, string.Empty, string.Empty,
                                                     string.Empty, string.Empty, true, true, true, string.Empty, string.Empty, UserSetting.Include);
                    for (var i = 0; i < menuElement.ChildNodes.Count; i++)
                    {
                        var value = menuElement.ChildNodes[i].InnerText;
                        switch (menuElement.ChildNodes[i].Name)
                        {
                            case XmlStructure.Active:
                                line.Active = value == "Y";
                                break;
                            case XmlStructure.AddMode:
                                line.AddMode = value == "Y";
                                break;
                            case XmlStructure.Caption:
                                line.Caption = value;
                                break;
                            case XmlStructure.ConditionResultsString:
                                line.ConditionResults = value;
                                break;
                            case XmlStructure.FindMode:
                                line.FindMode = value == "Y";
                                break;
                            case XmlStructure.FunctionToExecute:
                                line.FunctionToExecute = value;
                                break;
                            case XmlStructure.FunctionType:
                                line.FunctionType = value;
                                break;
                            case XmlStructure.Guid:
                                line.Guid = value;
                                break;
                            case XmlStructure.IncludeExcludeUsers:
                                line.IncludeExcludeUsers = (UserSetting)Convert.ToInt32(value);
                                break;
                            case XmlStructure.IconPath:
                                line.Icon = value;
                                break;
                            case XmlStructure.OkMode:
                                line.OkMode = value == "Y";
                                break;
                            case XmlStructure.ParentGuid:
                                line.ParentGuid = value;
                                break;
                            case XmlStructure.Position:
                                // A missing Position element keeps 0. Non-numeric text throws, and
                                // the outer catch wraps it.
                                line.Position = Convert.ToInt32(value);
                                break;
                            case XmlStructure.SqlStatement:
                                line.SqlStatement = value;
                                break;
                            case XmlStructure.UniversalFunction:
                                line.UniversalFunction = value;
                                break;
                            case XmlStructure.Users:
                                line.Users = value;
                                break;
                        }
                    }
                    configuration.Menues.Add(line);
                }
                return configuration;
            }
            catch (Exception e)
            {
                throw new Exception("Error parsing XML File (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Writes the configuration as indented XML to path, creating or overwriting the file.
        /// Booleans are written as "Y"/"N" and UserSetting as its integer value, matching how
        /// GetXmlData parses them back. Encoding.Default is the system's default encoding, and the
        /// XML declaration names it so a reader can decode the file.
        /// </summary>
        private static void SetXmlData(string path, Configuration configuration)
        {
            var writer = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };
            writer.WriteStartDocument();
            writer.WriteStartElement(XmlStructure.Root);

            writer.WriteElementString(XmlStructure.FormType, configuration.FormType);

            writer.WriteElementString(XmlStructure.Description, configuration.Description);
            writer.WriteElementString(XmlStructure.Category, configuration.Category);
            writer.WriteElementString(XmlStructure.Users, configuration.Users);
            writer.WriteElementString(XmlStructure.IncludeExcludeUsers, Convert.ToInt32(configuration.IncludeExcludeUsers).ToString());
            writer.WriteElementString(XmlStructure.Active, configuration.Active ? "Y" : "N");
            // This wrapper element and Root are left open here. WriteEndDocument closes every
            // element that is still open.
            writer.WriteStartElement(XmlStructure.MenuList);
            foreach (var line in configuration.Menues)
            {
                writer.WriteStartElement(XmlStructure.Menue); 
                writer.WriteElementString(XmlStructure.Caption, line.Caption);
                writer.WriteElementString(XmlStructure.AddMode, line.AddMode ? "Y" : "N");
                writer.WriteElementString(XmlStructure.Active, line.Active ? "Y" : "N");
                writer.WriteElementString(XmlStructure.FindMode, line.FindMode ? "Y" : "N");
                writer.WriteElementString(XmlStructure.OkMode, line.OkMode ? "Y" : "N");
                writer.WriteElementString(XmlStructure.ConditionResultsString, line.ConditionResults);
                writer.WriteElementString(XmlStructure.FunctionType, line.FunctionType);
                writer.WriteElementString(XmlStructure.FunctionToExecute, line.FunctionToExecute);
                writer.WriteElementString(XmlStructure.Guid, line.Guid);
                writer.WriteElementString(XmlStructure.UniversalFunction, line.UniversalFunction);
                writer.WriteElementString(XmlStructure.ParentGuid, line.ParentGuid);
                writer.WriteElementString(XmlStructure.IconPath, line.Icon);
                writer.WriteElementString(XmlStructure.SqlStatement, line.SqlStatement);
                writer.WriteElementString(XmlStructure.Position, line.Position.ToString());
                writer.WriteElementString(XmlStructure.IncludeExcludeUsers, Convert.ToInt32(line.IncludeExcludeUsers).ToString());
                writer.WriteElementString(XmlStructure.Active, line.Active ? "Y" : "N");
                writer.WriteEndElement();
            }
            writer.WriteEndDocument();
            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Round trip from form to file: the form data is read first, then written to path, so the
        /// file reflects the form's current unsaved values.
        /// </summary>
        public static void Export(B1Form eventForm, string path)
        {
            var configuration = GetFormData(eventForm);
            SetXmlData(path, configuration);
        }

        /// <summary>
        /// Round trip from file to form. If parsing fails, the exception is thrown before the form
        /// is touched, so a bad file leaves the form unchanged.
        /// </summary>
        public static void Import(string path, B1Form eventForm)
        {
            var configuration = GetXmlData(path);
            SetFormData(eventForm, configuration);
        }

        /// <summary>
        /// Reports whether path is an XML file containing the Root element anywhere. Load errors,
        /// including a missing file, return false instead of throwing, so callers can use it to
        /// test a file.
        /// </summary>
        public static bool IsFunctionButtonConfiguration(string path)
        {
            var document = new XmlDocument { XmlResolver = null };
            try
            {
                document.Load(path);
                return document.GetElementsByTagName(XmlStructure.Root).Count != 0;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Exports all configurations of right click menu creator into a file structure.
        /// </summary>
        /// <param name="folder">The folder in which to place the configurations.</param>
        /// <param name="configurationsToExport">The configurations to export.</param>
        public static void ExportAll(string folder, IEnumerable<Configuration> configurationsToExport)
        {
            if (!System.IO.Directory.Exists(folder))
            {
                System.IO.Directory.CreateDirectory(folder);
            }
            foreach (var cfg in configurationsToExport)
            {
                var filename = MakeNameFileSafe(string.Format("RightClick menu creator - {0} ({1}).xml", cfg.Description, cfg.FormType));
                SetXmlData(string.Format("{0}\\{1}", folder, filename), cfg);
            }
        }

        /// <summary>
        /// Saves each configuration as a stored object and returns true if the user chose to stop
        /// after an error. A configuration whose form type already exists replaces the stored one:
        /// the removal and the add run in one transaction, so a failed add rolls back the removal.
        /// Without an existing entry, no transaction is started. The cache refresh in finally runs
        /// even when an exception escapes.
        /// </summary>
        public static bool ImportAll(IEnumerable<Configuration> configurations)
        {
            try
            {
                var abort = false;
                foreach (var configuration in configurations)
                {
                    // Looked up before the abort check, so the lookup also runs on the iteration
                    // that then breaks.
                    var existingConfiguration = ConfigurationController.GetConfigurations().FirstOrDefault(x => (x.FormType == configuration.FormType));
                    if (abort)
                    {
                        break;
                    }
                    try
                    {
                        if (existingConfiguration != null)
                        {
                            Transactions.Start();
                            B1UserObject.RemoveUdoEntry(existingConfiguration);
                        }

                        AddUdoObject(configuration, true);

                        if (Transactions.InTransAction)
                        {
                            Transactions.EndAndCommit();
                        }
                    }
                    catch (Exception ex)
                    {
                        if (Transactions.InTransAction)
                        {
                            Transactions.EndAndRollback();
                        }
                        // The user chooses whether to go on. Declining sets abort, which stops the
                        // loop before the next configuration is processed. Configurations already
                        // committed stay saved.
                        if (!Notification.Prompt(string.Format(LRF.Translation.ErrorDuringImportOfRightclickMenuContinueImport, configuration.DocEntry, ex.Message, Environment.NewLine)))
                        {
                            abort = true;
                        }
                    }
                }
                return abort;
            }
            finally
            {
                // Refresh to get updated values
                ConfigurationController.RefreshCache();
            }
        }

        /// <summary>
        /// Builds a stored object document for the header and one child line per menu, then saves
        /// it with Add. Booleans on the lines for the modes use ValueAsBoolean, while both Active
        /// fields are written as "Y"/"N" strings. A missing category always triggers a warning. A
        /// missing universal function warns only when warnForMissingConfigurations is true. Neither
        /// warning stops the save.
        /// </summary>
        public static void AddUdoObject(Configuration configuration, bool warnForMissingConfigurations)
        {
            //Prepare Doc for UDO
            var document = new B1UserObjectDocument("BOY_I7_RCMCHEAD");
            document[@"U_BOY_DESC"].ValueAsString = configuration.Description;
            document[@"U_BOY_CAT"].ValueAsString = configuration.Category;

            if (!string.IsNullOrEmpty(configuration.Category) && !ConfigurationCategoriesController.DoesCategoryWithCodeExist(configuration.Category))
            {
                Notification.MessageBox(string.Format(LRF.Translation.CategoryWithFormtypeDoesNotExist, configuration.Category, configuration.FormType));
            }

            document[@"U_BOY_FORMTYPE"].ValueAsString = configuration.FormType;
            document[@"U_BOY_ACTIVE"].ValueAsString = configuration.Active ? "Y" : "N";
            document[@"U_BOY_USERS"].ValueAsString = configuration.Users;
            document[@"U_BOY_IEUSERS"].ValueAsString = Convert.ToInt32(configuration.IncludeExcludeUsers).ToString();
            var child = document.Childs["BOY_I7_RCMCLINE"];
            foreach (var menu in configuration.Menues)
            {
                var line = child.Lines.Add();
                line[@"U_BOY_ADD"].ValueAsBoolean = menu.AddMode;
                line[@"U_BOY_FIND"].ValueAsBoolean = menu.FindMode;
                line[@"U_BOY_OK"].ValueAsBoolean = menu.OkMode;
                line[@"U_BOY_FUNCTIONTYPE"].ValueAsString = menu.FunctionType;
                line[@"U_BOY_CAPTION"].ValueAsString = menu.Caption;
                line[@"U_BOY_FUNCTOEXE"].ValueAsString = menu.FunctionToExecute;
                line[@"U_BOY_SQL"].ValueAsString = menu.SqlStatement;
                line[@"U_BOY_RESULT"].ValueAsString = menu.ConditionResults;
                line[@"U_BOY_USERS"].ValueAsString = menu.Users;
                line[@"U_BOY_IEUSERS"].ValueAsString = Convert.ToInt32(menu.IncludeExcludeUsers).ToString();
                line[@"U_BOY_GUID"].ValueAsString = menu.Guid;
                line[@"U_BOY_PARENT"].ValueAsString = menu.ParentGuid;
                line[@"U_BOY_POS"].ValueAsInteger = menu.Position;
                line[@"U_BOY_ICON"].ValueAsString = menu.Icon;
                line[@"U_BOY_ACTIVEMENU"].ValueAsString = menu.Active ? "Y" : "N";
                var menuUniversalFunction = menu.UniversalFunction;
                if (warnForMissingConfigurations && !string.IsNullOrEmpty(menuUniversalFunction) && !UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(menuUniversalFunction))
                {
                    Notification.MessageBox(string.Format(LRF.Translation.UniversalFunctionDoesNotExist, menuUniversalFunction));
                }
                line[@"U_BOY_UNIFUNC"].ValueAsString = menu.UniversalFunction;
            }
            //Add the document
            document.Add();
        }

        /// <summary>
        /// Replaces each character that is not valid in a file name with '_'. For example,
        /// "RightClick menu creator - A/B (123).xml" becomes "RightClick menu creator - A_B
        /// (123).xml".
        /// </summary>
        private static string MakeNameFileSafe(string filename)
        {
            return System.IO.Path.GetInvalidFileNameChars().Aggregate(filename, (current, invalidFileNameChar) => current.Replace(invalidFileNameChar, '_'));
        }
    }
}
