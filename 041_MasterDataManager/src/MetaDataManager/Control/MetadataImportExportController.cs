/*
 * Moves user-defined metadata (tables, fields, objects and keys) between a folder of four XML
 * files and the connected company. Export first widens the selection with the child tables of
 * chosen objects, tables referenced by link fields, the fields of each chosen table and the keys
 * on chosen tables, then writes one file per kind. The Load methods and ImportUdfKeys read those
 * files back into model lists, and Import passes each list to an Add method for that kind. Import
 * creates tables, fields, objects and keys in that order, with metadata auto-refresh turned off,
 * and returns one result entry per item. The XmlStructure structs hold the tag names that the
 * writers and readers share, so exported files can be read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using MasterDataManager.LRF;
using MasterDataManager.MetaDataManager.Model;
using SAPbobsCOM;
using SBO.DI.Metadata;
using SBO.UI;
using SBO.QuariFen.LRF;

namespace MasterDataManager.MetaDataManager.Control
{
    public static class MetadataImportExportController
    {
        #region Constants

        /// <summary>
        /// The four file names are joined to one folder with a backslash by the loaders, the
        /// writers and ValidateImportFolder, so every import or export uses one directory holding
        /// all four files.
        /// </summary>
        private const string UdfTablesFileName = "UdfTables.xml";
        private const string UdfFieldsFileName = "UdfFields.xml";
        private const string UdoFileName = "Udos.xml";
        private const string UdfKeysFileName = "UdfKeys.xml";

        #endregion

        #region Import

        /// <summary>
        /// Returns one MetadataImportResult per input item, marked Ok, Error or AlreadyExist. A
        /// failure on one item is caught and recorded, and the loop goes on with the next item. The
        /// tables list is passed to the object step as well, which uses it to find each object's
        /// child tables.
        /// </summary>
        public static List<MetadataImportResult> Import(IEnumerable<UdfTable> tables, IEnumerable<UdfField> fields, IEnumerable<Udo> udos, IEnumerable<UdfKeys> keys)
        {
            // Every Add method appends to this shared list, so entries appear in step order: all
            // tables, then fields, then objects, then keys.
            var result = new List<MetadataImportResult>();

            try
            {
                // Force a Garbage Collect.
                GC.Collect();

                // Auto-refresh stays off for the whole batch. The finally block turns it back on
                // even when an exception escapes one of the steps.
                Connection.SboApplication.MetadataAutoRefresh = false;
                // Passed by ref through every Add call. It starts false and lets the status-bar
                // message below show only when at least one step reports a change.
                var metadataChanges = false;

                // Each step clears its cache right before its own existence checks. The objects
                // cleared here are created by the step before it.
                UserDefinedTables.ClearCache();
                AddUserDefinedTables(tables, ref metadataChanges, result);

                UserDefinedFields.ClearCache();
                AddUserDefinedFields(fields, ref metadataChanges, result);

                UserDefinedObjects.ClearCache();
                // Tables go first and fields second, so objects are created after the tables they
                // name and keys after the fields they list.
                AddUserDefinedObjects(udos, ref metadataChanges, result, tables);

                UserDefinedKeys.ClearCache();
                AddUserDefinedKeys(keys, ref metadataChanges, result);

                // If every item already existed or failed and nothing was changed, no message is
                // shown.
                if (metadataChanges)
                {
                    Notification.StatusbarSuccess(string.Format(SboTranslation.AddOnHaveCreatedNewDataAndNeedsARestartOfSapBusinessOne, "B1UP"));
                }
            }
            finally
            {
                Connection.SboApplication.MetadataAutoRefresh = true;
            }

            return result;
        }

        #endregion

        #region Load

        /// <summary>
        /// Builds a UdfTable for every Item element in the file, but only when the file has a root
        /// element with the expected name. If that root is missing, the list comes back empty.
        /// Throws if the file cannot be read or is not well-formed XML.
        /// </summary>
        public static List<UdfTable> LoadUdfTables(string folder)
        {
            var lstUdfTables = new List<UdfTable>();

            var fileName = string.Format("{0}\\{1}", folder, UdfTablesFileName);
            var document = new XmlDocument();
            // With the resolver set to null, no external resources referenced by the document are
            // fetched while loading.
            document.XmlResolver = null;
            document.Load(fileName);
            if (document.GetElementsByTagName(XmlStructureUdfTables.Root).Count > 0)
            {
                // GetElementsByTagName searches the whole document, so Item elements at any depth
                // are read, not only direct children of the root.
                foreach (XmlNode xmlNode in document.GetElementsByTagName(XmlStructureUdfTables.Item))
                {
                    var tableName = string.Empty;
                    var description = string.Empty;
                    // UsedInObj and LogTable stay null if their elements are absent. TableName and
                    // Descr fall back to empty strings instead.
                    string usedInObjectCode = null;
                    string logTable = null;
                    // Without an ObjectType element, the table type is the enum's zero value.
                    var objectType = new BoUTBTableType();

                    foreach (XmlNode table in xmlNode.ChildNodes)
                    {
                        switch (table.Name)
                        {
                            case XmlStructureUdfTables.TableName:
                                tableName = table.InnerText;
                                break;

                            case XmlStructureUdfTables.Descr:
                                description = table.InnerText;
                                break;

                            case XmlStructureUdfTables.ObjectType:
                                // Non-numeric text makes Convert.ToInt32 throw, which stops the
                                // whole load. The number is cast to the enum without any range
                                // check.
                                objectType = (BoUTBTableType)Convert.ToInt32(table.InnerText);
                                break;

                            case XmlStructureUdfTables.UsedInObj:
                                usedInObjectCode = table.InnerText;
                                break;

                            case XmlStructureUdfTables.LogTable:
                                logTable = table.InnerText;
                                break;
                        }
                    }

                    var udfTable = new UdfTable(tableName, description, objectType, usedInObjectCode, logTable);
                    lstUdfTables.Add(udfTable);
                }
            }

            return lstUdfTables;
        }

        /// <summary>
        /// A table is added only when ExistTable reports it missing; otherwise it is recorded as
        /// AlreadyExist. The result text has the form "NAME - Description".
        /// </summary>
        private static void AddUserDefinedTables(IEnumerable<UdfTable> udfTables, ref bool metadataChanges, ICollection<MetadataImportResult> resultOfImport)
        {
            foreach (var udfTable in udfTables)
            {
                if (!UserDefinedTables.ExistTable(udfTable.TableName))
                {
                    try
                    {
                        // When the first Add throws, the same call is made once more. An exception
                        // from the second attempt goes to the outer catch and is recorded as an
                        // Error with its message.
                        try
                        {
                            UserDefinedTables.Add(udfTable.TableName, udfTable.Description, udfTable.Type, ref metadataChanges, true);
                        }
                        catch
                        {
                            UserDefinedTables.Add(udfTable.TableName, udfTable.Description, udfTable.Type, ref metadataChanges, true);
                        }

                        resultOfImport.Add(new MetadataImportResult(ImportResult.Ok, "User Defined Table", string.Format("{0} - {1}", udfTable.TableName, udfTable.Description),string.Empty));
                    }
                    catch (Exception ex)
                    {
                        resultOfImport.Add(new MetadataImportResult(ImportResult.Error, "User Defined Table", string.Format("{0} - {1}", udfTable.TableName, udfTable.Description), ex.Message));
                    }
                }
                else
                {
                    resultOfImport.Add(new MetadataImportResult(ImportResult.AlreadyExist, "User Defined Table", string.Format("{0} - {1}", udfTable.TableName, udfTable.Description), Translation.AlreadyExist));
                }
            }
        }

        /// <summary>
        /// Tag names for UdfTables.xml. ExportUdfTables writes them and LoadUdfTables matches them,
        /// so changing one name changes both the format and the reader.
        /// </summary>
        private struct XmlStructureUdfTables
        {
            public const string Root = "BOY_81_UDF_TABLES";
            public const string Item = "Item";
            public const string TableName = "TableName";
            public const string Descr = "Descr";
            public const string ObjectType = "ObjectType";
            public const string UsedInObj = "UsedInObj";
            public const string LogTable = "LogTable";
        }

        /// <summary>
        /// Reads UdfFields.xml into UdfField objects in the same way as LoadUdfTables. Elements
        /// that are missing leave empty strings, and EditSize is left at 0.
        /// </summary>
        public static List<UdfField> LoadUdfFields(string folder)
        {
            var lstUdfFields = new List<UdfField>();

            var fileName = string.Format("{0}\\{1}", folder, UdfFieldsFileName);
            var document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            if (document.GetElementsByTagName(XmlStructureUdfFields.Root).Count > 0)
            {
                foreach (XmlNode xmlNode in document.GetElementsByTagName(XmlStructureUdfFields.Item))
                {
                    var tableId = string.Empty;
                    var aliasId = string.Empty;
                    var typeId = string.Empty;
                    var description = string.Empty;
                    var editType = string.Empty;
                    var editSize = 0;
                    var dflt = string.Empty;
                    var notNull = string.Empty;
                    var rTable = string.Empty;
                    // Each ValidValue child adds one key/value pair here. Dictionary.Add throws on
                    // a repeated Key within one field, and that exception aborts the whole load.
                    var validValues = new Dictionary<string, string>();

                    foreach (XmlNode field in xmlNode.ChildNodes)
                    {
                        switch (field.Name)
                        {
                            case XmlStructureUdfFields.TableId:
                                tableId = field.InnerText;
                                break;

                            case XmlStructureUdfFields.AliasId:
                                aliasId = field.InnerText;
                                break;

                            case XmlStructureUdfFields.TypeId:
                                typeId = field.InnerText;
                                break;

                            case XmlStructureUdfFields.Descr:
                                description = field.InnerText;
                                break;

                            case XmlStructureUdfFields.EditType:
                                editType = field.InnerText;
                                break;

                            case XmlStructureUdfFields.EditSize:
                                // Convert.ToInt32 throws on non-numeric text. Empty text throws as
                                // well, because Convert.ToInt32 on an empty string is a format
                                // error.
                                editSize = Convert.ToInt32(field.InnerText);
                                break;

                            case XmlStructureUdfFields.Dflt:
                                dflt = field.InnerText;
                                break;

                            case XmlStructureUdfFields.NotNull:
                                notNull = field.InnerText;
                                break;

                            case XmlStructureUdfFields.RTable:
                                rTable = field.InnerText;
                                break;

                            case XmlStructureUdfFields.ValidValues.ValidValue:
                                // If a ValidValue element lacks Key or Value, the missing part is
                                // stored as an empty string.
                                var key = string.Empty;
                                var value = string.Empty;

                                foreach (XmlNode validValue in field)
                                {
                                    switch (validValue.Name)
                                    {
                                        case XmlStructureUdfFields.ValidValues.Key:
                                            key = validValue.InnerText;
                                            break;

                                        case XmlStructureUdfFields.ValidValues.Value:
                                            value = validValue.InnerText;
                                            break;
                                    }
                                }

                                validValues.Add(key, value);
                                break;
                        }
                    }

                    // Fields from the file are built with -1 in the second constructor argument.
                    var udfField = new UdfField(tableId, -1, aliasId, description, typeId, editType, editSize, dflt, notNull, rTable, validValues);
                    lstUdfFields.Add(udfField);
                }
            }

            return lstUdfFields;
        }

        /// <summary>
        /// Tag names for UdfFields.xml, shared by ExportUdfFields and LoadUdfFields. The nested
        /// struct names the repeated ValidValue element and its Key and Value children.
        /// </summary>
        private struct XmlStructureUdfFields
        {
            public const string Root = "BOY_81_UDF_FIELDS";
            public const string Item = "Item";
            public const string TableId = "TableID";
            public const string AliasId = "AliasID";
            public const string Descr = "Descr";
            public const string TypeId = "TypeID";
            public const string EditType = "EditType";
            public const string EditSize = "EditSize";
            public const string Dflt = "Dflt";
            public const string NotNull = "NotNull";
            public const string RTable = "RTable";

            public struct ValidValues
            {
                public const string ValidValue = "ValidValue";
                public const string Key = "Key";
                public const string Value = "Value";
            }
        }

        private static void AddUserDefinedFields(IEnumerable<UdfField> udfFields, ref bool metadataChanges, ICollection<MetadataImportResult> resultOfImport)
        {
            foreach (var udfField in udfFields)
            {
                var tableId = udfField.TableId;
                // Both codes are mapped before the existence check. Unrecognised codes become each
                // enum's zero value rather than an error.
                var editType = GetEditType(udfField.EditType);
                var typeId = GetTypeId(udfField.TypeId);

                if (tableId.StartsWith("@"))
                {
                    tableId = tableId.Remove(0, 1);
                }

                if (!UserDefinedFields.ExistField(tableId, udfField.AliasId))
                {
                    // Force a Garbage Collect.
                    GC.Collect();

                    try
                    {
                        // Link, image and time fields have their own Add methods, which take only
                        // table, alias and description. Every other edit type goes through the
                        // general Add, which takes size, type, default, mandatory flag, linked
                        // table and valid values.
                        switch (editType)
                        {
                            // Each branch retries its Add call once after the first exception. A
                            // second failure is recorded as an Error result.
                            case BoFldSubTypes.st_Link:
                                try
                                {
                                    UserDefinedFields.AddLink(tableId, udfField.AliasId, udfField.Description, ref metadataChanges);
                                }
                                catch
                                {
                                    UserDefinedFields.AddLink(tableId, udfField.AliasId, udfField.Description, ref metadataChanges);
                                }

                                break;

                            case BoFldSubTypes.st_Image:
                                try
                                {
                                    UserDefinedFields.AddImage(tableId, udfField.AliasId, udfField.Description, ref metadataChanges);
                                }
                                catch
                                {
                                    UserDefinedFields.AddImage(tableId, udfField.AliasId, udfField.Description, ref metadataChanges);
                                }

                                break;

                            case BoFldSubTypes.st_Time:
                                try
                                {
                                    UserDefinedFields.AddTime(tableId, udfField.AliasId, udfField.Description, ref metadataChanges);
                                }
                                catch
                                {
                                    UserDefinedFields.AddTime(tableId, udfField.AliasId, udfField.Description, ref metadataChanges);
                                }

                                break;

                            default:
                                // The valid-values dictionary read from the file is turned into
                                // the collection type that UserDefinedFields.Add expects.
                                var validValues = UserDefinedFieldsValidValues.CreateValidValuesCollection(udfField.ValidValues);
                                try
                                {
                                    // Only the exact text "Y" marks the field as mandatory. Any
                                    // other value, including "y" or an empty string, passes false.
                                    UserDefinedFields.Add(tableId, udfField.AliasId, udfField.Description, udfField.EditSize, typeId, editType, udfField.Dflt, udfField.NotNull == "Y", udfField.RTable, validValues, ref metadataChanges, true);
                                }
                                catch
                                {
                                    UserDefinedFields.Add(tableId, udfField.AliasId, udfField.Description, udfField.EditSize, typeId, editType, udfField.Dflt, udfField.NotNull == "Y", udfField.RTable, validValues, ref metadataChanges, true);
                                }

                                break;
                        }

                        resultOfImport.Add(new MetadataImportResult(ImportResult.Ok, "User Defined Field", string.Format("{0} - {1}", udfField.TableId, udfField.AliasId), string.Empty));
                    }
                    catch (Exception ex)
                    {
                        resultOfImport.Add(new MetadataImportResult(ImportResult.Error, "User Defined Field", string.Format("{0} - {1}", udfField.TableId, udfField.AliasId), ex.Message));
                    }
                }
                else
                {
                    resultOfImport.Add(new MetadataImportResult(ImportResult.AlreadyExist, "User Defined Field", string.Format("{0} - {1}", udfField.TableId, udfField.AliasId), Translation.AlreadyExist));
                }
            }
        }

        /// <summary>
        /// Reads Udos.xml into Udo objects. An Item with no Type element is dropped, because Type
        /// starts out as null and the Udo is built only once a Type has been read.
        /// </summary>
        public static List<Udo> LoadUdos(string folder)
        {
            var lstUdos = new List<Udo>();

            var fileName = string.Format("{0}\\{1}", folder, UdoFileName);
            var document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            if (document.GetElementsByTagName(XmlStructureUdo.Root).Count > 0)
            {
                foreach (XmlNode xmlNode in document.GetElementsByTagName(XmlStructureUdo.Item))
                {
                    var name = string.Empty;
                    var code = string.Empty;
                    var tableName = string.Empty;
                    var logTable = string.Empty;
                    // A nullable type is used here, unlike LoadUdfTables. This is how an Item with
                    // no Type element is told apart from one whose Type is 0.
                    var type = default(BoUTBTableType?);
                    var mngSeries = string.Empty;
                    var canDelete = string.Empty;
                    var canClose = string.Empty;
                    var canCancel = string.Empty;
                    var canYrTrnsf = string.Empty;
                    var searchFields = new UserDefinedObjectsSearchFields();

                    foreach (XmlNode udo in xmlNode.ChildNodes)
                    {
                        switch (udo.Name)
                        {
                            case XmlStructureUdo.Code:
                                code = udo.InnerText;
                                break;

                            case XmlStructureUdo.Name:
                                name = udo.InnerText;
                                break;

                            case XmlStructureUdo.TableName:
                                tableName = udo.InnerText;
                                break;

                            case XmlStructureUdo.LogTable:
                                logTable = udo.InnerText;
                                break;

                            case XmlStructureUdo.Type:
                                // Convert.ToInt32 throws on non-numeric text, and that aborts the
                                // whole load.
                                type = (BoUTBTableType)Convert.ToInt32(udo.InnerText);
                                break;

                            case XmlStructureUdo.MngSeries:
                                mngSeries = udo.InnerText;
                                break;

                            case XmlStructureUdo.CanDelete:
                                canDelete = udo.InnerText;
                                break;

                            case XmlStructureUdo.CanClose:
                                canClose = udo.InnerText;
                                break;

                            case XmlStructureUdo.CanCancel:
                                canCancel = udo.InnerText;
                                break;

                            case XmlStructureUdo.CanYrTrnsf:
                                canYrTrnsf = udo.InnerText;
                                break;

                            case XmlStructureUdo.SearchFields.SearchField:
                                // A SearchField that lacks ColAlias or ColumnDesc is added with an
                                // empty string in that place.
                                var aliasId = string.Empty;
                                var description = string.Empty;

                                foreach (XmlNode searchField in udo)
                                {
                                    switch (searchField.Name)
                                    {
                                        case XmlStructureUdo.SearchFields.ColAlias:
                                            aliasId = searchField.InnerText;
                                            break;

                                        case XmlStructureUdo.SearchFields.ColumnDesc:
                                            description = searchField.InnerText;
                                            break;
                                    }
                                }

                                searchFields.Add(aliasId, description);

                                break;
                        }
                    }

                    if (type != null)
                    {
                        var currUdo = new Udo(code, name, tableName, logTable, (BoUTBTableType)type, mngSeries, canDelete, canClose, canCancel, canYrTrnsf, searchFields);
                        lstUdos.Add(currUdo);
                    }
                }
            }

            return lstUdos;
        }

        /// <summary>
        /// Tag names for Udos.xml, shared by ExportAllUdos and LoadUdos. The nested struct names
        /// the repeated SearchField element and its children.
        /// </summary>
        private struct XmlStructureUdo
        {
            public const string Root = "BOY_81_UDO";
            public const string Item = "Item";
            public const string Code = "Code";
            public const string Name = "Name";
            public const string TableName = "TableName";
            public const string LogTable = "LogTable";
            public const string Type = "Type";
            public const string MngSeries = "MngSeries";
            public const string CanDelete = "CanDelete";
            public const string CanClose = "CanClose";
            public const string CanCancel = "CanCancel";
            public const string CanYrTrnsf = "CanYrTrnsf";

            public struct SearchFields
            {
                public const string SearchField = "SearchField";
                public const string ColAlias = "ColAlias";
                public const string ColumnDesc = "ColumnDesc";
            }
        }

        /// <summary>
        /// Creates each object whose code is not yet registered. The child tables are collected
        /// from the imported table list rather than from the company.
        /// </summary>
        private static void AddUserDefinedObjects(IEnumerable<Udo> udos, ref bool metadataChanges, ICollection<MetadataImportResult> resultOfImport, IEnumerable<UdfTable> importedUdfTables)
        {
            foreach (var udo in udos)
            {
                if (!UserDefinedObjects.ExistUserObject(udo.Code))
                {
                    // Filled only with tables that point to this object and have a lines type.
                    // Document lines and master-data lines are the only two types that qualify.
                    var udoChildTables = new UserDefinedObjectsLines();

                    // The code comparison ignores case, so a table with UsedInObj "myobj" becomes
                    // a child of object "MYOBJ".
                    foreach (var udfTable in importedUdfTables.Where(udfTable => udfTable.UsedInObj.ToUpperInvariant() == udo.Code.ToUpperInvariant() && (udfTable.Type == BoUTBTableType.bott_DocumentLines || udfTable.Type == BoUTBTableType.bott_MasterDataLines)))
                    {
                        udoChildTables.Add(udfTable.TableName, udfTable.LogTable);
                    }

                    try
                    {
                        // A master-data object is created without the close and series flags. A
                        // document object also passes CanClose and MngSeries. All flags are true
                        // only for the exact text "Y".
                        switch (udo.Type)
                        {
                            case BoUTBTableType.bott_MasterData:
                                try
                                {
                                    UserDefinedObjects.AddMasterDataUdo(udo.Code, udo.Name, udo.TableName, udo.CanCancel == "Y", udo.CanDelete == "Y", udo.CanYrTrnsf == "Y", udo.SearchFields, udo.LogTable, udoChildTables, ref metadataChanges);
                                }
                                catch
                                {
                                    UserDefinedObjects.AddMasterDataUdo(udo.Code, udo.Name, udo.TableName, udo.CanCancel == "Y", udo.CanDelete == "Y", udo.CanYrTrnsf == "Y", udo.SearchFields, udo.LogTable, udoChildTables, ref metadataChanges);
                                }

                                break;

                            case BoUTBTableType.bott_Document:
                                try
                                {
                                    UserDefinedObjects.AddDocumentUdo(udo.Code, udo.Name, udo.TableName, udo.CanCancel == "Y", udo.CanClose == "Y", udo.CanDelete == "Y", udo.CanYrTrnsf == "Y", udo.MngSeries == "Y", udo.SearchFields, udo.LogTable, udoChildTables, ref metadataChanges);
                                }
                                catch
                                {
                                    UserDefinedObjects.AddDocumentUdo(udo.Code, udo.Name, udo.TableName, udo.CanCancel == "Y", udo.CanClose == "Y", udo.CanDelete == "Y", udo.CanYrTrnsf == "Y", udo.MngSeries == "Y", udo.SearchFields, udo.LogTable, udoChildTables, ref metadataChanges);
                                }
                                break;
                        }

                        resultOfImport.Add(new MetadataImportResult(ImportResult.Ok, "User Defined Object", udo.Name, string.Empty));
                    }
                    catch (Exception ex)
                    {
                        resultOfImport.Add(new MetadataImportResult(ImportResult.Error, "User Defined Object", udo.Name, ex.Message));
                    }
                }
                else
                {
                    resultOfImport.Add(new MetadataImportResult(ImportResult.AlreadyExist, "User Defined Object", udo.Name, Translation.AlreadyExist));
                }
            }
        }

        /// <summary>
        /// Despite its name, this only reads UdfKeys.xml into UdfKeys objects, the same way the
        /// other Load methods do. It changes nothing in the company.
        /// </summary>
        public static List<UdfKeys> ImportUdfKeys(string folder)
        {
            var lstUdfKeys = new List<UdfKeys>();

            var fileName = string.Format("{0}\\{1}", folder, UdfKeysFileName);
            var document = new XmlDocument();
            document.XmlResolver = null;
            document.Load(fileName);
            if (document.GetElementsByTagName(XmlStructureUdfKeys.Root).Count > 0)
            {
                foreach (XmlNode xmlNode in document.GetElementsByTagName(XmlStructureUdfKeys.Item))
                {
                    var tableName = string.Empty;
                    var keyName = string.Empty;
                    var uniqueKey = string.Empty;
                    // Each SubKey element contributes one entry, in file order, so the column
                    // order of the key follows the order of the SubKey elements.
                    var colAliases = new List<string>();

                    foreach (XmlNode key in xmlNode.ChildNodes)
                    {
                        switch (key.Name)
                        {
                            case XmlStructureUdfKeys.TableName:
                                tableName = key.InnerText;
                                break;

                            case XmlStructureUdfKeys.KeyName:
                                keyName = key.InnerText;
                                break;

                            case XmlStructureUdfKeys.UniqueKey:
                                uniqueKey = key.InnerText;
                                break;

                            case XmlStructureUdfKeys.ColAliases.SubKey:
                                var colAlias = string.Empty;

                                // When a SubKey holds several ColAlias children, the last one is
                                // kept. When it holds none, an empty string is added.
                                foreach (XmlNode childKey in key)
                                {
                                    if (childKey.Name == XmlStructureUdfKeys.ColAliases.ColAlias)
                                    {
                                        colAlias = childKey.InnerText;
                                    }
                                }

                                colAliases.Add(colAlias);

                                break;
                        }
                    }

                    var udfKey = new UdfKeys(tableName, keyName, uniqueKey, colAliases);
                    lstUdfKeys.Add(udfKey);
                }
            }

            return lstUdfKeys;
        }

        /// <summary>
        /// Tag names for UdfKeys.xml, shared by ExportAllUdfKeys and ImportUdfKeys. SubKey wraps
        /// one ColAlias per key column.
        /// </summary>
        private struct XmlStructureUdfKeys
        {
            public const string Root = "BOY_81_UDK";
            public const string Item = "Item";
            public const string TableName = "TableName";
            public const string KeyName = "KeyName";
            public const string UniqueKey = "UniqueKey";

            public struct ColAliases
            {
                public const string SubKey = "SubKey";
                public const string ColAlias = "ColAlias";
            }
        }

        /// <summary>
        /// The existence check uses the table name as stored, while the Add call uses it with a
        /// leading "@" removed. Each key gets one retry after its first failure, as in the other
        /// Add methods.
        /// </summary>
        private static void AddUserDefinedKeys(IEnumerable<UdfKeys> udfKeys, ref bool metadataChanges, ICollection<MetadataImportResult> resultOfImport)
        {
            foreach (var udfKey in udfKeys)
            {
                if (!UserDefinedKeys.ExistKey(udfKey.TableName, udfKey.KeyName))
                {
                    try
                    {
                        string tableName = udfKey.TableName;
                        if (tableName.StartsWith("@"))
                        {
                            tableName = tableName.Remove(0, 1);
                        }

                        try
                        {
                            // UniqueKey is true only when the stored value is exactly "Y". The
                            // column aliases are passed in the order they were read.
                            UserDefinedKeys.Add(udfKey.KeyName, tableName, udfKey.ColAlias, udfKey.UniqueKey == "Y", ref metadataChanges, true);
                        }
                        catch
                        {
                            UserDefinedKeys.Add(udfKey.KeyName, tableName, udfKey.ColAlias, udfKey.UniqueKey == "Y", ref metadataChanges, true);
                        }

                        resultOfImport.Add(new MetadataImportResult(ImportResult.Ok, "User Defined Key", string.Format("{0} - {1}", udfKey.TableName, udfKey.KeyName), string.Empty));
                    }
                    catch (Exception ex)
                    {
                        resultOfImport.Add(new MetadataImportResult(ImportResult.Error, "User Defined Key", string.Format("{0} - {1}", udfKey.TableName, udfKey.KeyName), ex.Message));
                    }
                }
                else
                {
                    resultOfImport.Add(new MetadataImportResult(ImportResult.AlreadyExist, "User Defined Key", string.Format("{0} - {1}", udfKey.TableName, udfKey.KeyName), Translation.AlreadyExist));
                }
            }
        }

        /// <summary>
        /// Maps the one-character edit-type codes stored in the files to BoFldSubTypes. For
        /// example, "?" gives st_Address and "B" gives st_Link. An empty or unlisted code returns
        /// the enum's zero value, and the field is then added through the general Add path.
        /// </summary>
        private static BoFldSubTypes GetEditType(string editType)
        {
            var boFldSubType = new BoFldSubTypes();

            switch (editType)
            {
                case "?":
                    boFldSubType = BoFldSubTypes.st_Address;
                    break;

                case "#":
                    boFldSubType = BoFldSubTypes.st_Phone;
                    break;

                case "%":
                    boFldSubType = BoFldSubTypes.st_Percentage;
                    break;

                case "T":
                    boFldSubType = BoFldSubTypes.st_Time;
                    break;

                case "R":
                    boFldSubType = BoFldSubTypes.st_Rate;
                    break;

                case "S":
                    boFldSubType = BoFldSubTypes.st_Sum;
                    break;

                case "P":
                    boFldSubType = BoFldSubTypes.st_Price;
                    break;

                case "Q":
                    boFldSubType = BoFldSubTypes.st_Quantity;
                    break;

                case "M":
                    boFldSubType = BoFldSubTypes.st_Measurement;
                    break;

                case "I":
                    boFldSubType = BoFldSubTypes.st_Image;
                    break;

                case "B":
                    boFldSubType = BoFldSubTypes.st_Link;
                    break;
            }

            return boFldSubType;
        }

        /// <summary>
        /// Maps the one-character type codes to BoFieldTypes. For example, "A" gives db_Alpha and
        /// "B" gives db_Float. Any other code returns the enum's zero value without an error.
        /// </summary>
        private static BoFieldTypes GetTypeId(string typeId)
        {
            var boFieldTypes = new BoFieldTypes();

            switch (typeId)
            {
                case "A":
                    boFieldTypes = BoFieldTypes.db_Alpha;
                    break;

                case "N":
                    boFieldTypes = BoFieldTypes.db_Numeric;
                    break;

                case "B":
                    boFieldTypes = BoFieldTypes.db_Float;
                    break;

                case "D":
                    boFieldTypes = BoFieldTypes.db_Date;
                    break;

                case "M":
                    boFieldTypes = BoFieldTypes.db_Memo;
                    break;
            }

            return boFieldTypes;
        }

        #endregion

        #region Export

        /// <summary>
        /// Returns false at the first of the four files that is missing, and true only when all
        /// four exist in the folder. The check reads no file contents.
        /// </summary>
        public static bool ValidateImportFolder(string folder)
        {
            if (!System.IO.File.Exists(string.Format("{0}\\{1}", folder, UdfTablesFileName)))
            {
                return false;
            }

            if (!System.IO.File.Exists(string.Format("{0}\\{1}", folder, UdfFieldsFileName)))
            {
                return false;
            }

            if (!System.IO.File.Exists(string.Format("{0}\\{1}", folder, UdoFileName)))
            {
                return false;
            }

            return System.IO.File.Exists(string.Format("{0}\\{1}", folder, UdfKeysFileName));
        }

        /// <summary>
        /// The selection is widened in place before anything is written, so the caller's Metadata
        /// object keeps the added tables and fields. The order matters. Object child tables and
        /// link-referenced tables are added first, so the field step also picks up fields of those
        /// added tables, and the keys are filtered against the final table list.
        /// </summary>
        public static void Export(Metadata metadataToExport, string folder, bool includeElderix)
        {
            Notification.StatusbarWarning("4/4 " + Translation.ValidatingExportSelections);

            ValidateUdo(metadataToExport, includeElderix);

            ValidateUdfFields(metadataToExport, includeElderix);

            IncludeUdfFieldsUsedByTables(metadataToExport, includeElderix);

            // The keys come back as a new list instead of being stored in the Metadata object.
            // They are therefore passed to the writer separately.
            var udfKeys = ValidateUdfKeys(metadataToExport);

            // Each writer creates or overwrites its own file in the folder. If a later writer
            // throws, the earlier files remain written.
            ExportUdfTables(metadataToExport.UdfTables, folder);
            ExportUdfFields(metadataToExport.UdfFields, folder);
            ExportAllUdos(metadataToExport.Udos, folder);
            ExportAllUdfKeys(udfKeys, folder);
        }

        private static void ExportUdfTables(IEnumerable<UdfTable> udfTables, string folder)
        {
            // Encoding.Default writes with the system's default code page, and the XML declaration
            // records that encoding. The loaders rely on it when reading the file back.
            var writer = new XmlTextWriter(string.Format("{0}\\{1}", folder, UdfTablesFileName), Encoding.Default) { Formatting = Formatting.Indented };

            writer.WriteStartDocument();

            writer.WriteStartElement(XmlStructureUdfTables.Root);

            foreach (var udfTable in udfTables)
            {
                writer.WriteStartElement(XmlStructureUdfTables.Item);
                writer.WriteElementString(XmlStructureUdfTables.TableName, udfTable.TableName);
                writer.WriteElementString(XmlStructureUdfTables.Descr, udfTable.Description);
                // The table type is stored as its integer value, which LoadUdfTables converts back
                // into the enum.
                writer.WriteElementString(XmlStructureUdfTables.ObjectType, Convert.ToInt32(udfTable.Type).ToString());
                writer.WriteElementString(XmlStructureUdfTables.UsedInObj, udfTable.UsedInObj);
                writer.WriteElementString(XmlStructureUdfTables.LogTable, udfTable.LogTable);
                writer.WriteEndElement();
            }

            writer.WriteEndDocument();

            writer.Flush();
            writer.Close();
        }

        private static void ExportUdfFields(IEnumerable<UdfField> udfFields, string folder)
        {
            var writer = new XmlTextWriter(string.Format("{0}\\{1}", folder, UdfFieldsFileName), Encoding.Default) { Formatting = Formatting.Indented };

            writer.WriteStartDocument();

            writer.WriteStartElement(XmlStructureUdfFields.Root);

            foreach (var udfField in udfFields)
            {
                writer.WriteStartElement(XmlStructureUdfFields.Item);
                writer.WriteElementString(XmlStructureUdfFields.TableId, udfField.TableId);
                writer.WriteElementString(XmlStructureUdfFields.AliasId, udfField.AliasId);
                writer.WriteElementString(XmlStructureUdfFields.TypeId, udfField.TypeId);
                writer.WriteElementString(XmlStructureUdfFields.Descr, udfField.Description);
                writer.WriteElementString(XmlStructureUdfFields.EditType, udfField.EditType);
                writer.WriteElementString(XmlStructureUdfFields.EditSize, udfField.EditSize.ToString());
                writer.WriteElementString(XmlStructureUdfFields.Dflt, udfField.Dflt);
                writer.WriteElementString(XmlStructureUdfFields.NotNull, udfField.NotNull);
                writer.WriteElementString(XmlStructureUdfFields.RTable, udfField.RTable);

                // Writes one ValidValue element per dictionary entry, which LoadUdfFields reads
                // back into a dictionary. A field with no valid values gets no ValidValue
                // elements.
                foreach (var item in udfField.ValidValues)
                {
                    writer.WriteStartElement(XmlStructureUdfFields.ValidValues.ValidValue);
                    writer.WriteElementString(XmlStructureUdfFields.ValidValues.Key, item.Key);
                    writer.WriteElementString(XmlStructureUdfFields.ValidValues.Value, item.Value);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndDocument();

            writer.Flush();
            writer.Close();
        }

        private static void ExportAllUdos(IEnumerable<Udo> udos, string folder)
        {
            var writer = new XmlTextWriter(string.Format("{0}\\{1}", folder, UdoFileName), Encoding.Default) { Formatting = Formatting.Indented };

            writer.WriteStartDocument();

            writer.WriteStartElement(XmlStructureUdo.Root);

            foreach (var udo in udos)
            {
                writer.WriteStartElement(XmlStructureUdo.Item);
                writer.WriteElementString(XmlStructureUdo.Code, udo.Code);
                writer.WriteElementString(XmlStructureUdo.Name, udo.Name);
                writer.WriteElementString(XmlStructureUdo.TableName, udo.TableName);
                writer.WriteElementString(XmlStructureUdo.LogTable, udo.LogTable);
                // The object type is stored as an integer. LoadUdos drops any Item that lacks this
                // element.
                writer.WriteElementString(XmlStructureUdo.Type, ((int)udo.Type).ToString());
                writer.WriteElementString(XmlStructureUdo.MngSeries, udo.MngSeries);
                writer.WriteElementString(XmlStructureUdo.CanDelete, udo.CanDelete);
                writer.WriteElementString(XmlStructureUdo.CanClose, udo.CanClose);
                writer.WriteElementString(XmlStructureUdo.CanCancel, udo.CanCancel);
                writer.WriteElementString(XmlStructureUdo.CanYrTrnsf, udo.CanYrTrnsf);

                // The cast requires SearchFields to be a Dictionary<string, string> at run time.
                // Otherwise InvalidCastException ends the export after the earlier files have been
                // written.
                foreach (var searchField in (Dictionary<string, string>)udo.SearchFields)
                {
                    writer.WriteStartElement(XmlStructureUdo.SearchFields.SearchField);
                    writer.WriteElementString(XmlStructureUdo.SearchFields.ColAlias, searchField.Key);
                    writer.WriteElementString(XmlStructureUdo.SearchFields.ColumnDesc, searchField.Value);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndDocument();

            writer.Flush();
            writer.Close();
        }

        private static void ExportAllUdfKeys(IEnumerable<UdfKeys> udfKeys, string folder)
        {
            var writer = new XmlTextWriter(string.Format("{0}\\{1}", folder, UdfKeysFileName), Encoding.Default) { Formatting = Formatting.Indented };

            writer.WriteStartDocument();

            writer.WriteStartElement(XmlStructureUdfKeys.Root);

            foreach (var udfKey in udfKeys)
            {
                writer.WriteStartElement(XmlStructureUdfKeys.Item);
                writer.WriteElementString(XmlStructureUdfKeys.TableName, udfKey.TableName);
                writer.WriteElementString(XmlStructureUdfKeys.KeyName, udfKey.KeyName);
                writer.WriteElementString(XmlStructureUdfKeys.UniqueKey, udfKey.UniqueKey);

                // One SubKey element per column alias, in list order, which ImportUdfKeys reads
                // back in the same order.
                foreach (var colAlias in udfKey.ColAlias)
                {
                    writer.WriteStartElement(XmlStructureUdfKeys.ColAliases.SubKey);
                    writer.WriteElementString(XmlStructureUdfKeys.ColAliases.ColAlias, colAlias);
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }

            writer.WriteEndDocument();

            writer.Flush();
            writer.Close();
        }

        /// <summary>
        /// Adds to the selected tables every table whose UsedInObj exactly matches a selected
        /// object's code, using a case-sensitive comparison. Tables already selected, matched by
        /// name, are not added again.
        /// </summary>
        private static void ValidateUdo(Metadata metadataToExport, bool includeElderix)
        {
            // Get all Udo UDFs and validate in order to include in metadataToExport.UdfTables
            var udfTables = MetadataManagerController.GetAllUdfTables(includeElderix);
            
            foreach (var udo in metadataToExport.Udos)
            {
                var udo1 = udo;
                // udo1 is a local copy of the loop variable, and the lambda below captures that
                // copy.
                var multipleTableUdfsOfCurrentUdo = udfTables.Where(udfTable => udfTable.UsedInObj == udo1.Code);

                foreach (var udfTable in multipleTableUdfsOfCurrentUdo.Where(udfTable => metadataToExport.UdfTables.FirstOrDefault(udf => udf.TableName == udfTable.TableName) == null))
                {
                    metadataToExport.UdfTables.Add(udfTable);
                }
            }
        }

        /// <summary>
        /// For each selected field with a linked table (RTable), adds that table from the full
        /// table list when it is not already selected. A linked name with no match in the full list
        /// is skipped silently.
        /// </summary>
        private static void ValidateUdfFields(Metadata metadataToExport, bool includeElderix)
        {
            var udfTables = MetadataManagerController.GetAllUdfTables(includeElderix);

            // Verify if the UDFs that have a RTable (Link UDF) have the corresponding Table included in metadataToExport
            foreach (var udfField in metadataToExport.UdfFields.Where(udfField => !string.IsNullOrEmpty(udfField.RTable)))
            {
                if (metadataToExport.UdfTables.FirstOrDefault(udfTable => udfTable.TableName == udfField.RTable) == null)
                {
                    var udfField1 = udfField;
                    var referencedTable = udfTables.FirstOrDefault(udfTable => udfTable.TableName == udfField1.RTable);

                    if (referencedTable != null)
                    {
                        metadataToExport.UdfTables.Add(referencedTable);
                    }
                }
            }
        }

        private static void IncludeUdfFieldsUsedByTables(Metadata metadataToExport, bool includeElderix)
        {
            var allUdfFields = MetadataManagerController.GetAllUdfFields(true, includeElderix);

            foreach (var usedInTable in metadataToExport.UdfTables.SelectMany(udfTable => allUdfFields.Where(udfField => udfField.TableId == string.Format("@{0}", udfTable.TableName))))
            {
                metadataToExport.UdfFields.Add(usedInTable);
            }
        }

        /// <summary>
        /// Keeps the keys whose TableName equals "@" plus the name of a selected table. The result
        /// is built by pairing every key with every table, so a table name selected twice yields
        /// its keys twice.
        /// </summary>
        private static IEnumerable<UdfKeys> ValidateUdfKeys(Metadata metadataToExport)
        {
            var udfKeys = MetadataManagerController.GetAllUdfKeys();

            return udfKeys.SelectMany(udfKey => metadataToExport.UdfTables, (udfKey, udfTable) => new { udfKey, udfTable }).Where(e => e.udfKey.TableName == "@" + e.udfTable.TableName).Select(e => e.udfKey).ToList();

        }

        #endregion
    }
}
