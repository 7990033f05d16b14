/*
 * Moves menu customization rows in both directions between the add-and-edit-menus form's two DB
 * datasources and an XML file. Export reads both datasources into the private _data buffer
 * (GetFormData) and writes that buffer out as nested XML elements (SetXmlData). Import parses a
 * file into the same buffer (GetXmlData) and then rebuilds both datasources and reloads the two
 * matrices from it (SetFormData). _data is the only state these steps share, and each read step
 * resets it first, so the public methods always run a read step before its matching write step.
 * Rows without their required keys are dropped when read from the form or the file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.FormItems;
using Shared.Control;

namespace AddAndEditMenus.Control
{
    /// <summary>
    /// Controller for importing/exporting xml
    /// </summary>
    public class ImportExportController
    {
        #region struct

        /// <summary>
        /// Element names of the file format, used both when writing and when reading, so renaming a
        /// constant changes the format and files written with the old name stop importing. Only the
        /// root name and the entry and field names are looked up on import. The AddMenus and
        /// EditMenus group names are written but never checked.
        /// </summary>
        private struct XmlStructure
        {
            ///<summary>
            /// Root Element: "BOY_ADD_AND_EDIT_MENUS"
            ///</summary>
            public struct Root
            {
                ///<summary>
                /// Root Element: "BOY_ADD_AND_EDIT_MENUS"
                ///</summary>
                public const string Uid = "BOY_ADD_AND_EDIT_MENUS";

                ///<summary>
                /// Add Menu: "AddMenus"
                ///</summary>
                public struct AddMenus
                {
                    ///<summary>
                    /// Add Menu: "AddMenus"
                    ///</summary>
                    public const string Uid = "AddMenus";

                    ///<summary>
                    /// "AddMenusEntry"
                    ///</summary>
                    public const string AddMenusEntry = "AddMenusEntry";

                    ///<summary>
                    /// "Include"
                    ///</summary>
                    public const string Include = "Include";

                    ///<summary>
                    /// "MenuUid"
                    ///</summary>
                    public const string MenuUid = "MenuUid";

                    ///<summary>
                    /// "Title"
                    ///</summary>
                    public const string Title = "Title";

                    ///<summary>
                    /// "ParentMenuUid"
                    ///</summary>
                    public const string ParentMenuUid = "ParentMenuUid";

                    ///<summary>
                    /// "Position"
                    ///</summary>
                    public const string Position = "Position";

                    ///<summary>
                    /// "Users"
                    ///</summary>
                    public const string Users = "Users";

                    ///<summary>
                    /// "UserSettings"
                    ///</summary>
                    public const string UserSettings = "UserSettings";

                    ///<summary>
                    /// "Function"
                    ///</summary>
                    public const string Function = "Function";

                    ///<summary>
                    /// "ImagePath"
                    ///</summary>
                    public const string ImagePath = "ImagePath";
                    
                    ///<summary>
                    /// "Category"
                    ///</summary>
                    public const string Category = "Category";
                }

                ///<summary>
                /// Edit Menu: "EditMenus"
                ///</summary>
                public struct EditMenus
                {
                    ///<summary>
                    /// Edit Menu: "EditMenus"
                    ///</summary>
                    public const string Uid = "EditMenus";

                    ///<summary>
                    /// "EditMenusEntry"
                    ///</summary>
                    public const string EditMenusEntry = "EditMenusEntry";

                    ///<summary>
                    /// "MenuUid"
                    ///</summary>
                    public const string MenuUid = "MenuUid";

                    ///<summary>
                    /// "NewTitle"
                    ///</summary>
                    public const string NewTitle = "NewTitle";
                    
                    ///<summary>
                    /// "Category"
                    ///</summary>
                    public const string Category = "Category";
                }
            }
            
        }

        #endregion

        /// <summary>
        /// Holds the rows between the read half and the write half of one export or import. The
        /// reference is readonly, but Reset swaps the lists inside it, so rows never carry over
        /// from one call to the next.
        /// </summary>
        private readonly Data _data;

        /// <summary>
        /// constructor
        /// </summary>
        public ImportExportController()
        {
            // One buffer is created per controller and reused by every later export or import on
            // this instance.
            _data = new Data();
        }

        /// <summary>
        /// Sets the data from the UI to <see cref="_data"/>
        /// </summary>
        private void GetFormData(B1Form addAndEditMenusForm)
        {
            // Drops rows left from an earlier export or import, so the file that follows contains
            // only what the form holds now.
            _data.Reset();

            #region Add Menus

            // The datasource key is "@" plus the table uid, and each column below is "U_" plus the
            // field constant. For example, the Active column is "U_" + "BOY_60_AC".
            B1DBDatasource addNewMenusDatasource = addAndEditMenusForm.DBDatasources["@" + Tables.AddNewMenus.Uid];

            // Walks every row the datasource holds, including blank rows, which the filter below
            // removes.
            for (int rowIndex = 0; rowIndex < addNewMenusDatasource.Size; rowIndex++)
            {
                string active = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.Active, rowIndex);
                string menuUid = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.MenuUid, rowIndex);
                string title = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.Title, rowIndex);
                string parentMenu = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.ParentMenuUid, rowIndex);
                string position = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.Position, rowIndex);
                string users = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.Users, rowIndex);
                string userSettings = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.UserSettings,rowIndex);
                string function = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.Function, rowIndex);
                string imagePath = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.ImagePath, rowIndex);
                string category = addNewMenusDatasource.GetValueAsString("U_" + Tables.AddNewMenus.Fields.Category, rowIndex);

                // A row is kept only when MenuUid, Title and ParentMenuUid are all non-empty.
                // Position, Users, UserSettings, Function, ImagePath, Category and the Include
                // flag may be empty. The comparison is with string.Empty only, so a value of
                // spaces counts as present.
                if (menuUid != string.Empty && title != string.Empty && parentMenu != string.Empty)
                {
                    var dataLine = new DataLineAddMenus
                        {
                            Include = active,
                            MenuUid = menuUid,
                            Title = title,
                            ParentMenuUid = parentMenu,
                            Position = position,
                            Users = users,
                            UserSettings = userSettings,
                            Function = function,
                            ImagePath = imagePath,
                            Category = category
                        };

                    // Kept rows stay in datasource order, and the file lists them in that order.
                    _data.AddMenusList.Add(dataLine);
                }
            }

            #endregion

            #region Edit Menus

            // Same walk for the edit table. Only MenuUid, NewTitle and Category are read, so the
            // table's OriginalTitle column is not exported.
            B1DBDatasource editExistingMenusDatasource = addAndEditMenusForm.DBDatasources["@" + Tables.EditExistingMenus.Uid];

            for (int rowIndex = 0; rowIndex < editExistingMenusDatasource.Size; rowIndex++)
            {
                string menuUid = editExistingMenusDatasource.GetValueAsString("U_" + Tables.EditExistingMenus.Fields.MenuUid, rowIndex);
                string newTitle = editExistingMenusDatasource.GetValueAsString("U_" + Tables.EditExistingMenus.Fields.NewTitle, rowIndex);
                string category = editExistingMenusDatasource.GetValueAsString("U_" + Tables.EditExistingMenus.Fields.Category, rowIndex);

                // An edit row needs both MenuUid and NewTitle. Category is optional and is carried
                // as it is, even when empty.
                if (menuUid != string.Empty && newTitle != string.Empty)
                {
                    var dataLine = new DataLineEditMenus
                    {
                        MenuUid = menuUid,
                        NewTitle = newTitle,
                        Category = category
                    };

                    _data.EditMenusList.Add(dataLine);
                }
            }

            #endregion
        }

        /// <summary>
        /// Replaces the contents of both datasources with the rows in _data, then reloads the
        /// matrices named matrixAddUid and matrixEditUid. It relies on GetXmlData having filled
        /// _data just before. Any exception inside is rethrown as a plain Exception that keeps only
        /// ErrorSettingData and the original message.
        /// </summary>
        private void SetFormData(B1Form addAndEditMenusForm, string matrixAddUid, string matrixEditUid)
        {
            try
            {
                #region Set Add Menus

                B1DBDatasource addNewMenusDatasource = addAndEditMenusForm.DBDatasources["@" + Tables.AddNewMenus.Uid];
                // Clearing first makes an import replace the table contents instead of appending
                // to them.
                addNewMenusDatasource.Clear();

                for (int rowIndex = 0; rowIndex < _data.AddMenusList.Count; rowIndex++)
                {
                    // A record is inserted for every list entry before the key check, so the
                    // datasource ends up with exactly as many rows as the list. For example, 3
                    // entries give rows 0, 1 and 2. An entry that fails the check stays a blank
                    // row.
                    addNewMenusDatasource.InsertRecord(rowIndex);

                    string active = _data.AddMenusList[rowIndex].Include;
                    string menuUid = _data.AddMenusList[rowIndex].MenuUid;
                    string title = _data.AddMenusList[rowIndex].Title;
                    string parentMenu = _data.AddMenusList[rowIndex].ParentMenuUid;
                    string category = _data.AddMenusList[rowIndex].Category;

                    // Entries coming from GetXmlData have already passed this same check, so on
                    // the import path it is true for each of them.
                    if (menuUid != string.Empty && title != string.Empty && parentMenu != string.Empty)
                    {
                        string function = _data.AddMenusList[rowIndex].Function;

                        #region Check Category

                        // The category check only warns. The category value is still written
                        // further down whether or not it exists.
                        if (!string.IsNullOrEmpty(category))
                        {
                            if (!ConfigurationCategoriesController.DoesCategoryWithCodeExist(category))
                            {
                                // One message box is shown per unknown category, so a file naming
                                // the same unknown code in 4 entries shows 4 dialogs. The import
                                // continues after each one.
                                SBO.UI.Notification.MessageBox(SboTranslation.Category + ": " + category + " " + LRF.Translation.DoesNotExitsInThisDatabasePleaseCheckYourConfigurationAfterTheImport);
                            }
                        }

                        #endregion

                        #region Check Function

                        // Unlike Category, Function is written only when the universal function
                        // exists. Otherwise a warning is shown and the column keeps whatever the
                        // inserted record holds. That is why it is set here and not with the other
                        // columns below.
                        if (!string.IsNullOrEmpty(function))
                        {
                            if (UniversalFunctions.Control.UniversalFunctionController.ExistUniversalFunction(function))
                            {
                                addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.Function, rowIndex, function);
                            }
                            else
                            {
                                SBO.UI.Notification.MessageBox(LRF.Translation.UniversalFunction + ": " + function + " " + LRF.Translation.DoesNotExitsInThisDatabasePleaseCheckYourConfigurationAfterTheImport);
                            }
                        }
                        

                        #endregion

                        string position = _data.AddMenusList[rowIndex].Position;

                        string users = _data.AddMenusList[rowIndex].Users;
                        string userSettings = _data.AddMenusList[rowIndex].UserSettings;
                        string imagePath = _data.AddMenusList[rowIndex].ImagePath;

                        // The remaining columns are copied as they are. Position, Users and the
                        // other values are not parsed or checked.
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.Active, rowIndex, active);
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.MenuUid, rowIndex, menuUid);
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.ParentMenuUid, rowIndex, parentMenu);
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.Position, rowIndex, position);
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.Title, rowIndex, title);
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.Users, rowIndex, users);
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.UserSettings, rowIndex, userSettings);
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.ImagePath, rowIndex, imagePath);
                        addNewMenusDatasource.SetValue("U_" + Tables.AddNewMenus.Fields.Category, rowIndex, category);
                    }
                }

                // Copies the refilled datasource rows into the matrix named matrixAddUid, then
                // updates the form.
                addAndEditMenusForm.Matrixes[matrixAddUid].LoadFromDataSource();
                addAndEditMenusForm.Update();

                #endregion

                #region Set Edit Menus

                B1DBDatasource editExistingMenusDatasource = addAndEditMenusForm.DBDatasources["@" + Tables.EditExistingMenus.Uid];

                // Cleared for the same reason as the add table, so an import also replaces all
                // existing edit rows.
                editExistingMenusDatasource.Clear();

                for (int rowIndex = 0; rowIndex < _data.EditMenusList.Count; rowIndex++)
                {
                    // As above, every entry gets a record, so the row count equals
                    // EditMenusList.Count.
                    editExistingMenusDatasource.InsertRecord(rowIndex);

                    string menuUid = _data.EditMenusList[rowIndex].MenuUid;
                    string newTitle = _data.EditMenusList[rowIndex].NewTitle;
                    string category = _data.EditMenusList[rowIndex].Category;

                    // Same required keys as when reading: MenuUid and NewTitle.
                    if (menuUid != string.Empty && newTitle != string.Empty)
                    {
                        if (!string.IsNullOrEmpty(category))
                        {
                            if (!ConfigurationCategoriesController.DoesCategoryWithCodeExist(category))
                            {
                                // Warning only, shown once per row with an unknown category.
                                SBO.UI.Notification.MessageBox(SboTranslation.Category + ": " + category + " " + LRF.Translation.DoesNotExitsInThisDatabasePleaseCheckYourConfigurationAfterTheImport);
                            }
                        }

                        // All three columns are written, including a category that failed the
                        // check above.
                        editExistingMenusDatasource.SetValue(
                            "U_" + Tables.EditExistingMenus.Fields.MenuUid, rowIndex, menuUid);
                        editExistingMenusDatasource.SetValue(
                            "U_" + Tables.EditExistingMenus.Fields.NewTitle, rowIndex, newTitle);
                        editExistingMenusDatasource.SetValue(
                            "U_" + Tables.EditExistingMenus.Fields.Category, rowIndex, category);
                    }
                }

                addAndEditMenusForm.Matrixes[matrixEditUid].LoadFromDataSource();
                addAndEditMenusForm.Update();

                #endregion

                // Forces a garbage collection once both datasources and matrices have been
                // refilled.
                GC.Collect();
            }
            catch (Exception exception)
            {
                // Every failure in this method reaches the caller under ErrorSettingData. By then
                // some rows may already have been written to the datasources.
                throw new Exception(string.Format("{0} ({1})",
                    LRF.Translation.ErrorSettingData, exception.Message));
            }
        }

        /// <summary>
        /// Gets the data from an xml file
        /// </summary>
        private void GetXmlData(string path)
        {
            // Reset happens before loading, so if the file cannot be parsed, _data is left empty
            // and not holding stale rows.
            _data.Reset();
            try
            {
                //Create XML doc
                var xDoc = new XmlDocument { XmlResolver = null };

                //Load File
                try
                {
                    // The document's XmlResolver is null, so external resources referenced by the
                    // file are not resolved while it loads.
                    xDoc.Load(path);
                }
                catch
                {
                    // Any load failure becomes this message. The outer catch wraps it again, so
                    // the caller sees ErrorParsingXmlFile followed by this text in parentheses.
                    throw new Exception(string.Format("The file {0} is not a valid xml file", path));
                }

                //Get all nodes as list
                if (xDoc.GetElementsByTagName(XmlStructure.Root.Uid).Count > 0)
                {
                    //Add Menus
                    XmlNodeList addNodeList = xDoc.GetElementsByTagName(XmlStructure.Root.AddMenus.AddMenusEntry);

                    // GetElementsByTagName searches the whole document, so AddMenusEntry elements
                    // are found at any depth, inside or outside an AddMenus group. The root test
                    // above only requires at least one root-named element somewhere in the
                    // document.
                    for (int addNodeListIndex = 0; addNodeListIndex < addNodeList.Count; addNodeListIndex++)
                    {
                        // Each entry is read on its own, and its values do not depend on the other
                        // entries.
                        XmlNode addNode = addNodeList[addNodeListIndex];

                        // Every value starts empty, so a missing child element simply yields an
                        // empty string. Missing MenuUid, Title or ParentMenuUid then fail the
                        // check below.
                        string include = string.Empty;
                        string menuUid = string.Empty;
                        string title = string.Empty;
                        string parentMenuUid = string.Empty;
                        string position = string.Empty;
                        string users = string.Empty;
                        string userSettings = string.Empty;
                        string function = string.Empty;
                        string imagePath = string.Empty;
                        string category = string.Empty;

                        // Child text and comment nodes have names such as "#text" that match no
                        // case, and unknown element names are ignored as well. If an element name
                        // repeats, the last occurrence wins. InnerText joins all text nested
                        // inside the child.
                        for (int innerNodeIndex = 0; innerNodeIndex < addNode.ChildNodes.Count; innerNodeIndex++)
                        {
                            switch (addNode.ChildNodes[innerNodeIndex].Name)
                            {
                                case XmlStructure.Root.AddMenus.Include:
                                    include = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.MenuUid:
                                    menuUid = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Category:
                                    category = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Title:
                                    title = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.ParentMenuUid:
                                    parentMenuUid = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Position:
                                    position = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Users:
                                    users = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.UserSettings:
                                    userSettings = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.Function:
                                    function = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.AddMenus.ImagePath:
                                    imagePath = addNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                            }
                        }

                        // Same required keys as GetFormData. An entry with MenuUid and Title but
                        // no ParentMenuUid element is dropped without any message.
                        if (menuUid != string.Empty && title != string.Empty && parentMenuUid != string.Empty)
                        {
                            var dataLine = new DataLineAddMenus
                            {
                                Include = include,
                                MenuUid = menuUid,
                                Title = title,
                                ParentMenuUid = parentMenuUid,
                                Position = position,
                                Users = users,
                                UserSettings = userSettings,
                                Function = function,
                                ImagePath = imagePath,
                                Category = category
                            };

                            _data.AddMenusList.Add(dataLine);
                        }
                    }

                    //Edit Menus

                    XmlNodeList editNodeList = xDoc.GetElementsByTagName(XmlStructure.Root.EditMenus.EditMenusEntry);

                    // Edit entries are also searched document-wide and read independently of the
                    // add entries.
                    for (int editNodeListIndex = 0; editNodeListIndex < editNodeList.Count; editNodeListIndex++)
                    {
                        XmlNode editNode = editNodeList[editNodeListIndex];

                        // Missing children again default to empty strings.
                        string menuUid = string.Empty;
                        string newTitle = string.Empty;
                        string category = string.Empty;

                        // Only MenuUid, NewTitle and Category are recognised. Any other child of
                        // an edit entry is ignored.
                        for (int innerNodeIndex = 0; innerNodeIndex < editNode.ChildNodes.Count; innerNodeIndex++)
                        {
                            switch (editNode.ChildNodes[innerNodeIndex].Name)
                            {
                                case XmlStructure.Root.EditMenus.MenuUid:
                                    menuUid = editNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.EditMenus.Category:
                                    category = editNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                                case XmlStructure.Root.EditMenus.NewTitle:
                                    newTitle = editNode.ChildNodes[innerNodeIndex].InnerText;
                                    break;
                            }
                        }

                        // An entry is kept only with both MenuUid and NewTitle. An empty Category
                        // is allowed.
                        if (menuUid != string.Empty && newTitle != string.Empty)
                        {
                            var dataLine = new DataLineEditMenus
                            {
                                MenuUid = menuUid,
                                NewTitle = newTitle,
                                Category = category
                            };

                            _data.EditMenusList.Add(dataLine);
                        }
                    }
                }
                else
                {
                    // Thrown inside the try, so the catch below adds the ErrorParsingXmlFile
                    // prefix to this message too.
                    throw new Exception(LRF.Translation.XmlFileDoesNotAppearToBeAValidAddAndEditMenusConfiguration);
                }
            }
            catch (Exception exception)
            {
                // Every failure in this method, including the two thrown above, reaches the caller
                // as one Exception whose message is ErrorParsingXmlFile followed by the inner
                // message.
                throw new Exception(LRF.Translation.ErrorParsingXmlFile + " (" + exception.Message + ")");
            }
        }

        /// <summary>
        /// Sets data to an xml file
        /// </summary>
        private void SetXmlData(string path)
        {
            // Creates or overwrites the file at path. Encoding.Default is the platform's default
            // encoding, so the bytes depend on the machine that exports. Formatting.Indented only
            // adds whitespace, which the importer skips.
            var xmlText = new XmlTextWriter(path, Encoding.Default) { Formatting = Formatting.Indented };

            // The document is written as root, then the AddMenus group with its entries, then the
            // EditMenus group with its entries.
            xmlText.WriteStartDocument();
            xmlText.WriteStartElement(XmlStructure.Root.Uid);

            #region Add Menus
            xmlText.WriteStartElement(XmlStructure.Root.AddMenus.Uid);

            foreach (DataLineAddMenus addMenu in _data.AddMenusList)
            {
                xmlText.WriteStartElement(XmlStructure.Root.AddMenus.AddMenusEntry);

                // The field order here differs from the order in which GetXmlData's switch lists
                // the names. This is harmless, because the import matches children by name and not
                // by position.
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.Function, addMenu.Function);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.Include, addMenu.Include);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.MenuUid, addMenu.MenuUid);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.ParentMenuUid, addMenu.ParentMenuUid);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.Position, addMenu.Position);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.Title, addMenu.Title);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.Users, addMenu.Users);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.UserSettings, addMenu.UserSettings);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.ImagePath, addMenu.ImagePath);
                xmlText.WriteElementString(XmlStructure.Root.AddMenus.Category, addMenu.Category);

                // Closes one AddMenusEntry, so each data line becomes exactly one entry element.
                xmlText.WriteEndElement();
            }

            // The group element is written even when the list is empty, so an export with no rows
            // still produces both groups.
            xmlText.WriteEndElement();
            #endregion

            #region Edit Menus
            xmlText.WriteStartElement(XmlStructure.Root.EditMenus.Uid);

            foreach (DataLineEditMenus editMenu in _data.EditMenusList)
            {
                xmlText.WriteStartElement(XmlStructure.Root.EditMenus.EditMenusEntry);

                // Only these three fields are written, mirroring DataLineEditMenus.
                xmlText.WriteElementString(XmlStructure.Root.EditMenus.MenuUid, editMenu.MenuUid);
                xmlText.WriteElementString(XmlStructure.Root.EditMenus.NewTitle, editMenu.NewTitle);
                xmlText.WriteElementString(XmlStructure.Root.EditMenus.Category, editMenu.Category);

                xmlText.WriteEndElement();
            }

            xmlText.WriteEndElement();
            #endregion

            // Closes the root element. WriteEndDocument then ends the document.
            xmlText.WriteEndElement();
            xmlText.WriteEndDocument();

            // Flush pushes buffered output to the file, and Close releases the file handle.
            xmlText.Flush();
            xmlText.Close();
        }

        /// <summary>
        /// Always reads the form before writing, so the file reflects the form's current datasource
        /// rows and not the result of any earlier import.
        /// </summary>
        public void ExportToXml(B1Form eventForm, string path)
        {
            GetFormData(eventForm);
            SetXmlData(path);
        }

        /// <summary>
        /// Parsing runs first. If it throws, SetFormData is never reached and the form's
        /// datasources stay as they were.
        /// </summary>
        public void ImportFromXml(string path, B1Form eventForm, string matrixAddUid, string matrixEditUid)
        {
            GetXmlData(path);
            SetFormData(eventForm, matrixAddUid, matrixEditUid);
        }

        /// <summary>
        /// Buffer of the two row lists. Reset assigns new lists instead of clearing the old ones,
        /// so anything still holding an earlier list keeps its rows.
        /// </summary>
        private class Data
        {
            public List<DataLineAddMenus> AddMenusList;

            public List<DataLineEditMenus> EditMenusList;

            /// <summary>
            /// Constructor
            /// </summary>
            public Data()
            {
                AddMenusList = new List<DataLineAddMenus>();
                EditMenusList = new List<DataLineEditMenus>();
            }

            internal void Reset()
            {
                AddMenusList = new List<DataLineAddMenus>();
                EditMenusList = new List<DataLineEditMenus>();
            }
        }

        /// <summary>
        /// One add-menu row. Every value is kept as the string read from the form or the file and
        /// passes unchanged to the other side.
        /// </summary>
        private class DataLineAddMenus
        {
            public string Include;
            public string MenuUid;
            public string Title;
            public string ParentMenuUid;
            public string Position;
            public string Users;
            public string UserSettings;
            public string Function;
            public string ImagePath;
            public string Category;
        }

        /// <summary>
        /// One edit-menu row. The table's OriginalTitle column has no field here, so it is neither
        /// exported nor imported.
        /// </summary>
        private class DataLineEditMenus
        {
            public string MenuUid;
            public string NewTitle;
            public string Category;
        }
    }
}
