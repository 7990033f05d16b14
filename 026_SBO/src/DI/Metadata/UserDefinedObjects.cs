using System;
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using static SBO.DI.B1Recordset;
using SBO.Logging;

namespace SBO.DI.Metadata
{
    public abstract class UserDefinedObjects
    {
        #region Delegates

        /// <summary>
        /// Delegate: UDO added
        /// </summary>
        /// <param name="e">Event arguments</param>
        internal delegate void UdoAddedDelegate(UdoAddedEventArgs e);

        /// <summary>
        /// Delegate: UDO update
        /// </summary>
        /// <param name="e">Event arguments</param>
        internal delegate void UdoUpdatedDelegate(UdoUpdatedEventArgs e);

        #endregion


        #region Events

        // Events:
        // ReSharper disable EventNeverSubscribedTo.Global
        /// <summary>
        /// Event: Add Udo
        /// </summary>
        internal static event UdoAddedDelegate UdoAdded;

        /// <summary>
        /// Event: update Udo
        /// </summary>
        internal static event UdoUpdatedDelegate UdoUpdated;
        // ReSharper restore EventNeverSubscribedTo.Global

        #endregion

        #region Private Methods

        /// <summary>
        /// Checks that its valid inputs for creation of UDO
        /// </summary>
        /// <param name="type">Udotype: Masterdata or Document</param>
        /// <param name="uid">Uid of UDO</param>
        /// <param name="title">Name of UDO</param>
        /// <param name="table">Database tablename UDO</param>
        private static void CheckInput(BoUDOObjType type, string uid, string title, string table)
        {
            // Limits: uid at most 20 characters, title at most 100, table name at most 19. A null
            // argument throws a NullReferenceException here instead of these messages.
            if (uid.Length > 20)
                throw new Exception("Error during creation of user object: uid too long");
            if (title.Length > 100)
                throw new Exception("Error during creation of user object: Name too long");
            if (table.Length > 19)
                throw new Exception("Error during creation of user object: tablename too long");

            // The table must already exist with the matching object type; a master-data UDO on a
            // document table, or the reverse, is rejected before any DI API call.
            switch (type)
            {
                case BoUDOObjType.boud_MasterData: //MasterData
                    if (!UserDefinedTables.IsTableMasterDataType(table))
                        throw new Exception("Error during creation of user object: table is not of type MasterData");
                    break;
                case BoUDOObjType.boud_Document: //Document
                    if (!UserDefinedTables.IsTableDocumentType(table))
                        throw new Exception("Error during creation of user object: table is not of type Document");
                    break;
                default:
                    throw new Exception("Error during creation of user object: Unknow objectType");
            }
        }

        /// <summary>
        /// Returns an instance of the UDO template object.
        /// </summary>
        /// <returns>UDO Template object.</returns>
        private static UserObjectsMD CreateTemplateUserObject()
        {
            return (UserObjectsMD) Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);
        }

        /// <summary>
        /// Remove invalid chars from title
        /// </summary>
        /// <param name="title">Title</param>
        /// <returns>fixxed title</returns>
        private static string RemoveInvalidCharsFromTitleDueToSdkLimitation(string title)
        {
            // Every listed character becomes an underscore, so "Sales: Order/Line" becomes
            // "Sales__Order_Line". Distinct titles can map to the same name.
            title = title.Replace(' ', '_');
            title = title.Replace(':', '_');
            title = title.Replace('-', '_');
            title = title.Replace('<', '_');
            title = title.Replace('>', '_');
            title = title.Replace('&', '_');
            title = title.Replace('/', '_');
            title = title.Replace('\\', '_');
            title = title.Replace(':', '_');
            title = title.Replace(';', '_');
            title = title.Replace('.', '_');
            title = title.Replace(',', '_');
            title = title.Replace('*', '_');
            title = title.Replace('\'', '_');
            title = title.Replace('"', '_');
            title = title.Replace('@', '_');
            title = title.Replace('#', '_');
            title = title.Replace('!', '_');
            title = title.Replace('+', '_');
            title = title.Replace('?', '_');
            title = title.Replace('|', '_');

            return title;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Checks if the UDO exist in DI-API.
        /// </summary>
        /// <param name="uid">Uid of UDO</param>
        /// <returns><c>True</c> if exist <c>False</c> if not.</returns>
        public static bool ExistUserObject(string uid)
        {
            // Reads the cache; a UDO created outside this class after the cache was filled is not
            // seen until ClearCache is called.
            return GetAllUdos().ContainsKey(uid);
        }

        /// <summary>
        /// Metod for Creating an masterdata udo 
        /// </summary>
        /// <param name="uid">Udo name</param>
        /// <param name="title">Udo title</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="metadataChanges">Obsolite</param>
        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields,null, null, ref metadataChanges);
        }

        /// <summary>
        /// Metod for Creating an masterdata udo 
        /// </summary>
        /// <param name="uid">Udo name</param>
        /// <param name="title">Udo title</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="logTable">Log table name</param>
        /// <param name="metadataChanges">Obsolite</param>
        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, string logTable, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, logTable, null, ref metadataChanges);
        }


        /// <summary>
        /// Metod for Creating an masterdata udo 
        /// </summary>
        /// <param name="uid">Udo name</param>
        /// <param name="title">Udo title</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="udoLines">Child Table</param>
        /// <param name="metadataChanges">Obsolite</param>
        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, null, udoLines, ref metadataChanges);
        }




        /// <summary>
        /// Metod for Creating an masterdata udo 
        /// </summary>
        /// <param name="uid">Udo name</param>
        /// <param name="title">Udo title</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="logTable">Log table name</param>
        /// <param name="udoLines">Child Table</param>
        /// <param name="metadataChanges">Obsolite</param>
        public static void AddMasterDataUdo(string uid, string title, string table, bool canCancel, bool canDelete, bool canYearTransfer, UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_MasterData, uid, title, table, canCancel, false, canDelete, canYearTransfer, false, searchFields, logTable, udoLines, ref metadataChanges);
        }



        /// <summary>
        /// Metod for Creating an Document udo without search Fields
        /// </summary>
        /// <param name="uid">Udo name</param>
        /// <param name="name">Udo name</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canClose">Determines if the UDO can close</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="canMangeSeries">Determines if series can be managed for this UDO</param>        
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="metadataChanges">Obsolite</param>
        public static void AddDocumentUdo(string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, null, null, ref metadataChanges);
        }


        /// <summary>
        /// Metod for Creating an Document udo 
        /// </summary>
        /// <param name="uid">Udo name</param>
        /// <param name="name">Udo name</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canClose">Determines if the UDO can close</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="canMangeSeries">Determines if series can be managed for this UDO</param>        
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="metadataChanges">Obsolite</param>
        public static void AddDocumentUdo(string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, string logTable, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, logTable, null, ref metadataChanges);
        }




        /// <summary>
        /// Metod for Creating an Document udo 
        /// </summary>
        /// <param name="uid">Udo name</param>
        /// <param name="name">Udo name</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canClose">Determines if the UDO can close</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="canMangeSeries">Determines if series can be managed for this UDO</param>        
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="udoLines">Child Table</param>
        /// <param name="metadataChanges">Obsolite</param>
        public static void AddDocumentUdo(string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, null, udoLines, ref metadataChanges);
        }


        /// <summary>
        /// Metod for Creating an Document udo 
        /// </summary>
        /// <param name="uid">Udo name</param>
        /// <param name="name">Udo name</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canClose">Determines if the UDO can close</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="canMangeSeries">Determines if series can be managed for this UDO</param>        
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="logTable">Log table</param>
        /// <param name="udoLines">Child Table</param>
        /// <param name="metadataChanges">Obsolite</param>
        public static void AddDocumentUdo(string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canMangeSeries, UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            Add(BoUDOObjType.boud_Document, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canMangeSeries, searchFields, logTable, udoLines, ref metadataChanges);
        }



        /// <summary>
        /// Updates the UDO if changes in LogTables or child tables
        /// </summary>
        /// <param name="udoEntry">UDO Entry</param>
        /// <param name="udoLines">Child Tables</param>
        /// <param name="metadataChanges">Obsolite</param>        
        private static void UpdateUdoLines(UdoEntry udoEntry, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {

            var userObjectsMd = CreateTemplateUserObject();                                       

            try
            {
                // The UDO is reloaded from the database instead of being built from the cached
                // entry, so the update keeps every property that is not touched here.
                if (!userObjectsMd.GetByKey(udoEntry.Code))
                    throw new UdoException("Error updating UDO", udoEntry.Code, GetLastError.ErrorNumberAndDescription);


                UserObjectMD_ChildTables childTables = userObjectsMd.ChildTables;
                // Count is taken before any rows are appended, so it reflects only the child
                // tables stored in the database.
                int alreadyExisitingTables = childTables.Count;

                // table names of the udo lines which should be defined
                var missingTableNames = udoLines.Keys.Select(x => x.ToUpperInvariant()).ToList();

                // remove the table names already defined in sap
                foreach (int i in Enumerable.Range(0, childTables.Count))
                {
                    childTables.SetCurrentLine(i);
                    // Comparison is upper-cased on both sides, so a child table listed in
                    // different letter case is treated as already defined and is not added twice.
                    missingTableNames.Remove(childTables.TableName.ToUpperInvariant());
                }

                // - Loop over and add all lines which are NOT defined in sap

                bool atleast1ExistingLine = alreadyExisitingTables > 0;
                foreach (var tableName in missingTableNames)
                {
                    // The child-table collection of a fetched object already holds a current row;
                    // a fresh row is appended only once one is in use, so the first missing table
                    // fills the existing row when none are defined, and every later one gets its
                    // own row.
                    if (atleast1ExistingLine) childTables.Add();
                    atleast1ExistingLine = true;

                    // The table name was upper-cased when collected, so the lookup must upper-case
                    // the keys too; the original spelling of the key is what gets written to the
                    // child table.
                    var tableNames = udoLines.First(x => x.Key.ToUpperInvariant() == tableName);

                    // ReSharper disable once UseNullPropagation
                    string logName = tableNames.Value;

                    childTables.TableName = tableNames.Key;
                    // A missing log name is written as an empty string rather than null, which
                    // matches how cached line entries store it and keeps LinesHasChanged
                    // comparisons stable.
                    childTables.LogTableName = logName ?? string.Empty;
                }


                // - Update UDO

                if (userObjectsMd.Update() == 0)
                {
                    // ReSharper disable AccessToModifiedClosure
                    udoEntry.Lines.AddRange(missingTableNames.Select(tableName => new UdoLineEntry(){Code = udoEntry.Code, TableName = tableName, LogName = udoLines.First(x => x.Key.ToUpperInvariant() == tableName).Value?.ToUpperInvariant() ?? string.Empty}));
                    // ReSharper restore AccessToModifiedClosure

                    metadataChanges = true;
                    UdoUpdated?.Invoke(new UdoUpdatedEventArgs(udoEntry.Code, udoEntry.Name));
                }
                else
                {
                    throw new UdoException("Error updating UDO", udoEntry.Code, GetLastError.ErrorNumberAndDescription);
                }

            }
            finally
            {
                // The DI API object is a COM wrapper; dropping the reference and forcing a
                // collection releases it promptly instead of waiting for the finalizer.
                userObjectsMd = null;
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Add or Update UDO
        /// </summary>
        /// <param name="type">UDO Type: MasterData or Document</param>
        /// <param name="uid">Udo name</param>
        /// <param name="name">Udo name</param>
        /// <param name="table">Database table name for storing data</param>
        /// <param name="canCancel">Determines if the UDO can cancel</param>
        /// <param name="canClose">Determines if the UDO can close</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="canYearTransfer">Determines if the UDO can transit year</param>
        /// <param name="canManageSeries">Determines if series can be managed for this UDO</param>        
        /// <param name="searchFields">Determines in wich fields te UDO should look whem searchin with the grid</param>
        /// <param name="logTable">Log table name</param>
        /// <param name="udoLines">Child Table</param>
        /// <param name="metadataChanges">Obsolite</param>
        /// <param name="retry">True: Retry if UDO locked False: Do not retry</param>        
        private static void Add(BoUDOObjType type, string uid, string name, string table, bool canCancel, bool canClose, bool canDelete, bool canYearTransfer, bool canManageSeries, UserDefinedObjectsSearchFields searchFields, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges, bool retry = true)
        {
            // Prefixes are stripped before any lookup or validation, so the length limits in
            // CheckInput and the names stored in the cache apply to the bare table names.
            table = MetaDataHelper.RemoveTablePrefix(table);
            logTable = MetaDataHelper.RemoveTablePrefix(logTable);
            udoLines = MetaDataHelper.RemoveTablePrefix(udoLines);

            // An existing UDO is never recreated: it is only updated, and CheckInput is skipped,
            // so type and table of an existing UDO are not revalidated.
            var udoEntry = GetUdoObject(uid);
            if (udoEntry != null)
            {
                //Update
                if (udoEntry.NeedChanges(RemoveInvalidCharsFromTitleDueToSdkLimitation(name), canDelete, logTable))
                    UpdateUdo(udoEntry, uid, name, canDelete, logTable, udoLines, ref metadataChanges);

                // check if any lines are added (=changed) to the UDO
                if (udoLines != null && LinesHasChanged(udoEntry, udoLines))
                    UpdateUdoLines(udoEntry,udoLines, ref metadataChanges);

                return;
            }

            //Check inputs
            CheckInput(type, uid, name, table);

            //Create new 
            var oUti = CreateTemplateUserObject();

            try
            {
                oUti.Code = uid;
                oUti.Name = RemoveInvalidCharsFromTitleDueToSdkLimitation(name);
                oUti.ObjectType = type;
                oUti.TableName = table;
                oUti.CanCancel = canCancel ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                oUti.CanClose = canClose ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                oUti.CanDelete = canDelete ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                oUti.CanYearTransfer = canYearTransfer ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;
                oUti.ManageSeries = canManageSeries ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                if (searchFields != null)
                {
                    oUti.CanFind = BoYesNoEnum.tYES;

                    var findColumns = oUti.FindColumns;
                    foreach (var key in searchFields.Keys)
                    {
                        // Each find column is filled on the current row and then Add appends a new
                        // row for the next key.
                        findColumns.ColumnAlias = key;
                        findColumns.ColumnDescription = searchFields[key];
                        findColumns.Add();
                    }
                }

                // A null or empty log table leaves logging at its default; CanLog is set only when
                // a name is given.
                if (!string.IsNullOrEmpty(logTable))
                {
                    oUti.CanLog = BoYesNoEnum.tYES;
                    oUti.LogTableName = logTable;
                }

                // UDO lines                
                if (udoLines != null)
                {
                    var childTables = oUti.ChildTables;
                    foreach (var key in udoLines.Keys)
                    {
                        // Same pattern as find columns: set the current row, then Add moves on to
                        // a fresh row.
                        childTables.TableName = key;
                        childTables.LogTableName = udoLines[key];
                        childTables.Add();
                    }
                }

                if (oUti.Add() == 0)
                {
                    // The cache entry keeps the unsanitized name passed in.
                    var entry = new UdoEntry(uid, name, type)
                    {
                        CanDelete = canDelete,
                        CanLog = !string.IsNullOrEmpty(logTable)
                    };

                    if (udoLines != null)
                    {
                        entry.Lines.AddRange(udoLines.Select(x => new UdoLineEntry { Code = entry.Code, TableName = x.Key.ToUpperInvariant(), LogName = x.Value?.ToUpperInvariant() ?? string.Empty }));      
                    }
                    
                    // The guard avoids a duplicate-key exception when the cache already holds this
                    // uid, for instance if a retry added it.
                    if (!_cachedUdos.ContainsKey(uid))
                            _cachedUdos.Add(uid, entry);

                    metadataChanges = true;
                    UdoAdded?.Invoke(new UdoAddedEventArgs(uid, name));
                }
                else if (retry && GetLastError.ErrorNumber == -1120)
                {
                    // in case table is locked, retry to add the UDO;
                    oUti = null;
                    GC.Collect();

                    Log.WriteDefaultLogEntry("Retry of creating UDO: " + uid);

                    Add(type, uid, name, table, canCancel, canClose, canDelete, canYearTransfer, canManageSeries, searchFields, logTable, udoLines, ref metadataChanges, retry: false);
                }
                else
                {
                    throw new Exception($"Error creating UDO: {uid} - {name} ({new GetLastError().Description})");

                }
            }
            finally
            {
                oUti = null;
                System.GC.Collect();
            } 
        }


        /// <summary>
        /// Check if UDO has changed in the udo lines      
        /// </summary>
        /// <param name="udoEntry">API-UDO Entry</param>
        /// <param name="udoLines">Child Tables</param>
        /// <returns>
        ///     <c>True</c> Lines has changed. <br/>
        ///     <c>False</c> Lines has not changed.
        /// </returns>
        private static bool LinesHasChanged(UdoEntry udoEntry, UserDefinedObjectsLines udoLines)
        {
            // A line counts as unchanged only if both table name and log name match, ignoring
            // case, with a null log name treated as empty; any requested line without such a match
            // returns true.
            foreach (var names in udoLines)
                if(!udoEntry.Lines.Any(x=> x.TableName.ToUpperInvariant() == names.Key.ToUpperInvariant() && x.LogName.ToUpperInvariant() == (names.Value?.ToUpperInvariant() ?? string.Empty)))
                    return true;

            // Lines present in the database but absent from udoLines do not count as a change;
            // lines are only ever added, never removed.
            return false;
        }

        /// <summary>
        /// Update Udo
        /// </summary>
        /// <param name="entry">API-UDO Entry</param>
        /// <param name="uid">UDO uid</param>
        /// <param name="name">UDO name</param>
        /// <param name="canDelete">Determines if the UDO can delete</param>
        /// <param name="logTable">log table for UDO</param>
        /// <param name="udoLines">UDO lines for child table</param>
        /// <param name="metadataChanges">MetaData changed</param>
        private static void UpdateUdo(UdoEntry entry, string uid, string name, bool canDelete, string logTable, UserDefinedObjectsLines udoLines, ref bool metadataChanges)
        {
            // ReSharper disable once StringLiteralTypo
            var oUti = (UserObjectsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);

            try
            {
                // A UDO missing from the database but present in the cache is silently left
                // unchanged.
                if (!oUti.GetByKey(uid))
                    return;

                oUti.Name = RemoveInvalidCharsFromTitleDueToSdkLimitation(name);
                oUti.CanDelete = canDelete ? BoYesNoEnum.tYES : BoYesNoEnum.tNO;

                // Child-table log names are changed only when the header has a log table; without
                // one, CanLog is switched off and child tables are left as they are.
                if (!string.IsNullOrEmpty(logTable))
                {
                    oUti.CanLog = BoYesNoEnum.tYES;
                    oUti.LogTableName = logTable;

                    if (udoLines != null)
                    {
                        var childTables = oUti.ChildTables;
                        for (int idx = 0; idx < childTables.Count; idx++)
                        {
                            childTables.SetCurrentLine(idx);
                            // ReSharper disable once LoopCanBeConvertedToQuery
                            foreach (var kv in udoLines)
                            {
                                // This match is case-sensitive, unlike the upper-cased comparisons
                                // used for the cache.
                                if (childTables.TableName == kv.Key)
                                    childTables.LogTableName = kv.Value;
                            }
                        }
                    }
                }
                else
                {
                    oUti.CanLog = BoYesNoEnum.tNO;
                }

                if (oUti.Update() == 0)
                {
                    entry.Name = name;
                    entry.CanDelete = canDelete;
                    entry.CanLog = !string.IsNullOrEmpty(logTable);
                    // The cached lines are rebuilt from the child tables the database holds.
                    entry.Lines = new List<UdoLineEntry>();
                    var storedChildTables = oUti.ChildTables;
                    for (int idx = 0; idx < storedChildTables.Count; idx++)
                    {
                        storedChildTables.SetCurrentLine(idx);
                        entry.Lines.Add(new UdoLineEntry { Code = entry.Code, TableName = storedChildTables.TableName.ToUpperInvariant(), LogName = storedChildTables.LogTableName?.ToUpperInvariant() ?? string.Empty });
                    }

                    metadataChanges = true;
                    UdoUpdated?.Invoke(new UdoUpdatedEventArgs(uid, name));
                }
                else
                {
                    throw new UdoException("Error updating UDO", uid, GetLastError.ErrorNumberAndDescription);
                }
            }
            finally
            {
                oUti = null;
                System.GC.Collect();
            } 
        }


        /// <summary>
        /// Gets the cached UDO entry
        /// </summary>
        /// <param name="uid">UID of the UDO</param>
        /// <returns><c>null</c> if UDO not exist ELSE <c>UdoEntry</c> object.</returns>
        private static UdoEntry GetUdoObject(string uid)
        {
            // The dictionary uses a case-insensitive comparer, so uid lookups ignore letter case.
            if (GetAllUdos().TryGetValue(uid, out var udo))
                return udo;

            return null;
        }

        //CACHING: Field to hold the cached UDO's
        private static Dictionary<string, UdoEntry> _cachedUdos;

        /// <summary>
        /// Gets all UDO's (Database level catch)
        /// </summary>
        /// <returns>UDO's</returns>             
        public static Dictionary<string, UdoEntry> GetAllUdos()
        {
            // The cache is loaded once, on first use, and kept until ClearCache sets it back to
            // null.
            return _cachedUdos ?? (_cachedUdos = GetAllUdosFromDatabase());
        }


        /// <summary>
        /// Gets all the UDO's (SBO level catch)
        /// </summary>
        /// <returns>UDO's</returns>  
        private static Dictionary<string, UdoEntry> GetAllUdosFromDatabase()
        {
            // ToDictionary throws if two records share a code differing only in case, because the
            // comparer ignores case.
            return ObjectGenerator<UdoEntry>.GetRecords().ToDictionary(k=> k.Code,k=>k,StringComparer.InvariantCultureIgnoreCase);
        }



        /// <summary>
        /// Remove UDO from database
        /// </summary>
        /// <param name="uid">unique name of udo to remove</param>
        /// <param name="metadataChanges">obsoltete</param>
        public static void Remove(string uid, ref bool metadataChanges)
        {
            try
            {
                // ReSharper disable once StringLiteralTypo
                var oUti = (UserObjectsMD)Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);

                // Removing a UDO that does not exist does nothing and leaves metadataChanges
                // untouched.
                if (oUti.GetByKey(uid))
                {
                    if (oUti.Remove() != 0)
                        throw new UdoException("Error removing udo", uid, GetLastError.ErrorNumberAndDescription);

                    _cachedUdos?.Remove(uid);
                    metadataChanges = true;
                }
            }
            finally
            {
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Clears the cache (local session board)
        /// </summary>
        public static void ClearCache()
        {
            // The next call to GetAllUdos reloads all definitions from the database.
            _cachedUdos = null;
        }

        /// <summary>
        /// Gets the Udo type.
        /// </summary>
        /// <param name="udoCode">The udo, for which the type should be returned</param>
        /// <returns>The BoUDOObjType of the Udo</returns>
        public static BoUDOObjType? GetUdoType(string udoCode)
        {
            var udo = GetUdoObject(udoCode);
            // Returns null when the UDO is unknown in the cache.
            return udo?.Type;
        }

        #endregion
    }
}
