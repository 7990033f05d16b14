/*
 * Wraps an SAP Business One DI API GeneralService for one user-defined object (UDO). It holds the
 * current GeneralData record and the params used to load it. Static helpers take an attributed
 * IB1Object and add, update or remove the matching UDO record. They read the UDO code from the
 * class attribute and look up its type among all registered UDOs. They then build a master-data or
 * document wrapper and copy header fields, flattened sub-object fields and child-table lines
 * through ObjectGeneratorHelper reflection maps. Each static call ends by forcing a garbage
 * collection in a finally block, whether the DI call succeeded or threw.
 */
using System.Collections.Generic;
using System.Linq;
using SAPbobsCOM;
using SBO.DI.Metadata;

namespace SBO.DI
{
    /// <summary>
    /// Base for typed UDO wrappers. The instance state is one GeneralService plus one current
    /// record, so a single instance works on one record at a time; loading another record replaces
    /// the previous one.
    /// </summary>
    public abstract class B1UserObject
    {
        /// <summary>
        /// Bound to the UDO code given to the constructor and used for every DI call this instance
        /// makes.
        /// </summary>
        private readonly GeneralService _innerGeneralService;
        /// <summary>
        /// Stays null until GetByKey(string, string) runs; Cancel, Close and Remove pass this value
        /// to the service.
        /// </summary>
        private GeneralDataParams _innerGeneralDataParams;
        /// <summary>
        /// Current record wrapper: an empty data interface after construction, replaced by the
        /// fetched record after each GetByKey.
        /// </summary>
        private B1UserObjectLine _innerGeneralData;
        private readonly string _uid;

        /// <summary>
        /// Needs Connection.SboCompany to be connected already, because the service is obtained
        /// from its company service right here. The empty GeneralData created here is what Add
        /// later sends, once the field setters have filled it.
        /// </summary>
        protected B1UserObject (string uid)
        {
            _uid = uid;
            _innerGeneralService = Connection.SboCompany.GetCompanyService().GetGeneralService(uid);
            _innerGeneralData = new B1UserObjectLine((GeneralData) _innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralData));
        }

        #region Public Methods
        public string Uid { get { return _uid; } }

        /// <summary>
        /// Requests fresh params, sets one key property (for example "Code" with value "A1"),
        /// fetches that record and swaps it in as the current data. The params are kept so later
        /// Cancel, Close or Remove act on the same record.
        /// </summary>
        public void GetByKey (string property, string value)
        {
            _innerGeneralDataParams = (GeneralDataParams)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralDataParams);
            _innerGeneralDataParams.SetProperty(property, value);
            _innerGeneralData = new B1UserObjectLine(_innerGeneralService.GetByParams(_innerGeneralDataParams));
        }

        /// <summary>
        /// Update sends the current record back, so it only makes sense after a record has been
        /// loaded. Add sends it as a new record and returns the params the service gives back.
        /// </summary>
        public void Update () { _innerGeneralService.Update(_innerGeneralData.InnerGeneralData); }
        public GeneralDataParams Add () { return _innerGeneralService.Add(_innerGeneralData.InnerGeneralData); }
        /// <summary>
        /// These three reuse the params saved by GetByKey(string, string); on an instance where
        /// that never ran they pass null.
        /// </summary>
        public void Cancel () { _innerGeneralService.Cancel(_innerGeneralDataParams); }
        public void Close () { _innerGeneralService.Close(_innerGeneralDataParams); }
        public void Remove () { _innerGeneralService.Delete(_innerGeneralDataParams); }
        /// <summary>
        /// Asks the service for its list and wraps the result; the list does not depend on the
        /// current record.
        /// </summary>
        public B1UserObjectCollection GetList () { return new B1UserObjectCollection(_innerGeneralService.GetList()); }

        /// <summary>
        /// Puts the caller's string into a new InvokeParams Value and passes an empty GeneralData
        /// as the header template. The service's InvokeParams result is returned unchanged.
        /// </summary>
        public InvokeParams InvokeMethod (string invokeInputString)
        {
            var innerInvokeParams = (InvokeParams)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsInvokeParams);
            var dataHeaderTemplate = (GeneralData)_innerGeneralService.GetDataInterface(GeneralServiceDataInterfaces.gsGeneralData);

            innerInvokeParams.Value = invokeInputString;
            return _innerGeneralService.InvokeMethod(innerInvokeParams, dataHeaderTemplate);
        }
        #endregion

        #region Udo Methods
        /// <summary>
        /// Field access reads from the current record, so the same uid returns the new record's
        /// field after GetByKey.
        /// </summary>
        public B1UserObjectField this [string fieldUid] { get { return _innerGeneralData[fieldUid]; } }
        /// <summary>
        /// Builds a new child collection over the current record on each access, so cache it when
        /// it is used in a loop.
        /// </summary>
        public B1UserObjectChildCollection Childs { get { return new B1UserObjectChildCollection(_innerGeneralData); } }

        /// <summary>
        /// Reads the Type column of the OUDO row whose Code equals this instance's Uid, using a
        /// bound parameter, and casts the integer to the enum.
        /// </summary>
        public BoUDOObjType GetUserObjectType ()
        {
            var command = new B1RecordsetCommand($"SELECT Type FROM OUDO WHERE Code = @Uid");
            command.AddParameter("@Uid", Uid);
            return (BoUDOObjType) command.ExecuteAndGetIntegerValue();
        }
        #endregion

        #region Public Static Methods
        /// <summary>
        /// Creates a new UDO record from an attributed object. It picks the wrapper by UDO type,
        /// writes header and sub-object fields, appends every child-table line, then calls Add and
        /// returns its result.
        /// </summary>
        public static object AddUdoEntry (IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject udo;

            // Only master-data and document UDOs are handled; any other registered type throws
            // before any field is written.
            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    udo = new B1UserObjectMasterData(uid);
                    break;
                case BoUDOObjType.boud_Document:
                    udo = new B1UserObjectDocument(uid);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            // Field map of the top-level type, used for the header row.
            List<ObjectGeneratorHelper.PropertyMap> headerPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field, true);
            List<ObjectGeneratorHelper.SubObjectMap> subObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());
            SetHeaderValues(@object, udo, udoType, headerPropertyMap);

            // Sub-object properties hold nested objects whose fields go onto the same header row.
            // A null sub-object fails at GetType with a NullReferenceException.
            foreach (ObjectGeneratorHelper.SubObjectMap subMap in subObjectMap)
            {
                object subObject = subMap.PropertyInfo.GetValue(@object, null);
                List<ObjectGeneratorHelper.PropertyMap> subHeaderPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Field, true);
                SetHeaderValues(subObject, udo, udoType, subHeaderPropertyMap);
            }

            // Each list property mapped as a sub table becomes lines in the child table of the
            // same name.
            List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(@object.GetType());
            if(subTablePropertyMap.Count > 0)
            {
                foreach (ObjectGeneratorHelper.SubTablePropertyMap subTableMap in subTablePropertyMap)
                {
                    AddLineValues(@object, udo, subTableMap, udoType);
                }
            }
            // The Add call is made through the concrete wrapper type picked by the first switch.
            // The same udoType always chooses the same case, so the cast matches.
            try
            {
                switch (udoType)
                {
                    case BoUDOObjType.boud_MasterData:
                        return ((B1UserObjectMasterData) udo).Add();
                    case BoUDOObjType.boud_Document:
                        return ((B1UserObjectDocument) udo).Add();
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
            finally
            {
                // Runs on success and on failure alike, so every add ends with a full collection.
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Loads the existing record by its key, overwrites the header and sub-object fields,
        /// reconciles child lines by LineId, then calls Update.
        /// </summary>
        public static void UpdateUdoEntry (IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject udo;

            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    udo = new B1UserObjectMasterData(uid);
                    // The key value comes from the mapped property whose UID is "Code", matched
                    // without regard to case.
                    string code = GetPrimaryMasterDataCode(@object);
                    ((B1UserObjectMasterData)udo).GetByKey(code);
                    break;
                case BoUDOObjType.boud_Document:
                    udo = new B1UserObjectDocument(uid);
                    // The DocEntry property value is turned to text and then parsed, so a
                    // non-numeric value throws a FormatException here.
                    int docEntry = GetPrimaryDocumentDataDocEntry(@object);
                    ((B1UserObjectDocument)udo).GetByKey(docEntry);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }

            List<ObjectGeneratorHelper.PropertyMap> headerPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field, true);
            List<ObjectGeneratorHelper.SubObjectMap> subObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(@object.GetType());
            SetHeaderValues(@object, udo, udoType, headerPropertyMap);

            foreach (ObjectGeneratorHelper.SubObjectMap subMap in subObjectMap)
            {
                object subObject = subMap.PropertyInfo.GetValue(@object, null);
                List<ObjectGeneratorHelper.PropertyMap> subHeaderPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Field, true);
                SetHeaderValues(subObject, udo, udoType, subHeaderPropertyMap);
            }

            List<ObjectGeneratorHelper.SubTablePropertyMap> subTablePropertyMap = ObjectGeneratorHelper.GetB1PropertySubTableMap(@object.GetType());
            if (subTablePropertyMap.Count > 0)
            {
                foreach (ObjectGeneratorHelper.SubTablePropertyMap subTableMap in subTablePropertyMap)
                {
                    UpdateLineValues(@object, udo, subTableMap, udoType);
                }
            }

            try
            {
                udo.Update();
            }
            finally
            {
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Loads the record by Code or DocEntry in the same way as UpdateUdoEntry, then deletes it;
        /// no field mapping takes place.
        /// </summary>
        public static void RemoveUdoEntry (IB1Object @object)
        {
            string uid;
            BoUDOObjType udoType;
            GetUdoData(@object.GetType(), out uid, out udoType);

            B1UserObject udo;

            switch (udoType)
            {
                case BoUDOObjType.boud_MasterData:
                    udo = new B1UserObjectMasterData(uid);
                    string code = GetPrimaryMasterDataCode(@object);
                    ((B1UserObjectMasterData)udo).GetByKey(code);
                    break;
                case BoUDOObjType.boud_Document:
                    udo = new B1UserObjectDocument(uid);
                    int docEntry = GetPrimaryDocumentDataDocEntry(@object);
                    ((B1UserObjectDocument)udo).GetByKey(docEntry);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
            try
            {
                udo.Remove();
            }
            finally
            {
                System.GC.Collect();
            }
        }
        #endregion

        #region Private methods
        private static int GetPrimaryDocumentDataDocEntry (IB1Object @object)
        {
            // Example: a DocEntry property holding 15 gives "15" from GetPrimaryKey, and Convert
            // gives 15.
            return System.Convert.ToInt32(GetPrimaryKey(@object, "DocEntry"));
        }

        private static string GetPrimaryMasterDataCode (IB1Object @object)
        {
            return GetPrimaryKey(@object, "Code");
        }

        /// <summary>
        /// Walks the type's field map and returns the first property whose UID matches
        /// case-insensitively, so "DocEntry" matches a map UID of "DOCENTRY". The value's ToString
        /// is returned, and a null property value throws a NullReferenceException.
        /// </summary>
        private static string GetPrimaryKey (IB1Object @object, string propertyUidToFind)
        {
            foreach (ObjectGeneratorHelper.PropertyMap map in ObjectGeneratorHelper.GetB1PropertyIdentiferMap(@object.GetType(), B1PropertyIdentifierType.Field, true)
                .Where(map => map.PropertyIdentifier.Uid.ToUpperInvariant() == propertyUidToFind.ToUpperInvariant()))
                return map.PropertyInfo.GetValue(@object, null).ToString();

            // Reached only when no mapped field has the wanted UID.
            throw new System.Exception($"Could not find a property with UID = {propertyUidToFind} to find the UDO record");
        }

        /// <summary>
        /// Appends one child line per list element. It never reads or deletes existing lines, so it
        /// suits only a fresh record.
        /// </summary>
        private static void AddLineValues(IB1Object @object, B1UserObject udo, ObjectGeneratorHelper.SubTablePropertyMap subTableMap, BoUDOObjType udoType)
        {
            // Takes the first generic argument of the list property type; for List<MyLine> this is
            // MyLine, whose field map is used for every element.
            System.Type subItemType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
            List<ObjectGeneratorHelper.PropertyMap> subItemPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subItemType, B1PropertyIdentifierType.Field, true);
            List<ObjectGeneratorHelper.SubObjectMap> subItemSubObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(subItemType);

            string subTableUid = subTableMap.Uid;
            // A leading '@' is dropped before looking up the child, so "@MYLINES" and "MYLINES"
            // name the same child table.
            if (subTableUid.StartsWith("@"))
                subTableUid = subTableUid.Substring(1);

            B1UserObjectLineCollection innerListItems = udo.Childs[subTableUid].Lines;

            // The property value must implement IList; a null list throws here.
            foreach (var item in (System.Collections.IList) subTableMap.PropertyInfo.GetValue(@object, null))
            {
                B1UserObjectLine innerListItem = innerListItems.Add();
                SetUdoLine(innerListItem, subItemPropertyMap, item, udoType);
                // Fields of each element's nested sub-objects go onto the same child line as the
                // element's own fields.
                foreach (ObjectGeneratorHelper.SubObjectMap subMap in subItemSubObjectMap)
                {
                    object subObject = subMap.PropertyInfo.GetValue(item, null);
                    List<ObjectGeneratorHelper.PropertyMap> subHeaderPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Field, true);
                    SetUdoLine(innerListItem, subHeaderPropertyMap, subObject, udoType);
                }
            }
        }

        /// <summary>
        /// Makes the child table match the list: matched lines are updated, new ones appended, and
        /// leftover existing lines deleted. Example: existing LineIds 1, 2, 3 sit at indices 0, 1,
        /// 2, and the items carry LineIds 2 and -1. Index 1 is updated and a new line is appended.
        /// Entries for LineIds 1 and 3 remain, so indices 2 and then 0 are removed.
        /// </summary>
        private static void UpdateLineValues(IB1Object @object, B1UserObject udo, ObjectGeneratorHelper.SubTablePropertyMap subTableMap, BoUDOObjType udoType)
        {
            System.Type subItemType = subTableMap.PropertyInfo.PropertyType.GetGenericArguments()[0];
            List<ObjectGeneratorHelper.PropertyMap> subItemPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subItemType, B1PropertyIdentifierType.Field, true);
            List<ObjectGeneratorHelper.SubObjectMap> subItemSubObjectMap = ObjectGeneratorHelper.GetB1PropertySubObjectMap(subItemType);

            string subTableUid = subTableMap.Uid;
            if (subTableUid.StartsWith("@"))
                subTableUid = subTableUid.Substring(1);

            B1UserObjectLineCollection innerListItems = udo.Childs[subTableUid].Lines;

            // Maps each existing line's LineId to its position. Two existing lines with the same
            // LineId make Dictionary.Add throw.
            Dictionary<int, int> internalLineIds = new Dictionary<int, int>();
            for(int i = 0; i < innerListItems.Count; i++)
            {
                internalLineIds.Add(innerListItems[i]["LineId"].ValueAsInteger, i);
            }

            System.Collections.IList items = (System.Collections.IList)subTableMap.PropertyInfo.GetValue(@object, null);
            // Lines are matched through the element property mapped to UID "LineId". Without that
            // property no line can be matched, so the method stops.
            System.Reflection.PropertyInfo lineIdPropertyInfo = subItemPropertyMap.Where(map => map.PropertyIdentifier.Uid.ToUpperInvariant() == "LINEID").Select(map => map.PropertyInfo).FirstOrDefault();
            if (lineIdPropertyInfo == null)
                throw new System.Exception($"Could not find a property with UID = LineId to find the UDO line record");

            foreach (var item in items)
            {
                // The unboxing cast requires the LineId property to be a plain int; any other type
                // throws InvalidCastException.
                int lineId = (int) lineIdPropertyInfo.GetValue(item, null);
                // A LineId of -1 marks an item that has no row yet and always gets a new line.
                if (lineId == -1)
                {
                    B1UserObjectLine innerListItem = innerListItems.Add();
                    SetUdoLine(innerListItem, subItemPropertyMap, item, udoType);
                    foreach (ObjectGeneratorHelper.SubObjectMap subMap in subItemSubObjectMap)
                    {
                        object subObject = subMap.PropertyInfo.GetValue(item, null);
                        List<ObjectGeneratorHelper.PropertyMap> subHeaderPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Field, true);
                        SetUdoLine(innerListItem, subHeaderPropertyMap, subObject, udoType);
                    }
                }
                else
                {
                    // A matched line is updated in place and then dropped from the dictionary.
                    // Whatever is left in the dictionary after the loop is treated as deleted.
                    if(internalLineIds.ContainsKey(lineId))
                    {
                        var internalIndex = internalLineIds[lineId];
                        B1UserObjectLine innerListItem = innerListItems[internalIndex];
                        SetUdoLine(innerListItem, subItemPropertyMap, item, udoType);
                        foreach (ObjectGeneratorHelper.SubObjectMap subMap in subItemSubObjectMap)
                        {
                            object subObject = subMap.PropertyInfo.GetValue(item, null);
                            List<ObjectGeneratorHelper.PropertyMap> subHeaderPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Field, true);
                            SetUdoLine(innerListItem, subHeaderPropertyMap, subObject, udoType);
                        }
                        internalLineIds.Remove(lineId);
                    }
                    else
                    {
                        // An item whose LineId is not among the existing lines is appended as a
                        // new line, just like -1.
                        B1UserObjectLine innerListItem = innerListItems.Add();
                        SetUdoLine(innerListItem, subItemPropertyMap, item, udoType);
                        foreach (ObjectGeneratorHelper.SubObjectMap subMap in subItemSubObjectMap)
                        {
                            object subObject = subMap.PropertyInfo.GetValue(item, null);
                            List<ObjectGeneratorHelper.PropertyMap> subHeaderPropertyMap = ObjectGeneratorHelper.GetB1PropertyIdentiferMap(subObject.GetType(), B1PropertyIdentifierType.Field, true);
                            SetUdoLine(innerListItem, subHeaderPropertyMap, subObject, udoType);
                        }
                    }
                }
            }

            // Remove all rows that should be deleted
            foreach (int rowIndex in internalLineIds.Values.OrderByDescending(x => x))
            {
                // Positions are removed highest first so each removal leaves the lower positions
                // still to be removed unchanged. New lines were appended after all original
                // positions, so they are not hit.
                innerListItems.Remove(rowIndex);
            }
        }

        /// <summary>
        /// Writes mapped properties of one list element onto a child line. For documents it skips
        /// DOCENTRY, LINEID and VISORDER, and for master data it skips CODE, LINEID and VISORDER. A
        /// field is also skipped when its value equals the identifier's DoNotSetIfThisValue.
        /// </summary>
        private static void SetUdoLine(B1UserObjectLine objectLine, IEnumerable<ObjectGeneratorHelper.PropertyMap> linesFieldPropertyMap, object listObject, BoUDOObjType udoType)
        {
            foreach (ObjectGeneratorHelper.PropertyMap lineFieldPropertyMap in linesFieldPropertyMap
                .Where(map =>
                    {
                        string uid = map.PropertyIdentifier.Uid.ToUpperInvariant();
                        return udoType != BoUDOObjType.boud_Document || (uid != "DOCENTRY" && uid != "LINEID" && uid != "VISORDER");
                    })
                .Where(map =>
                    {
                        string uid = map.PropertyIdentifier.Uid.ToUpperInvariant();
                        return udoType != BoUDOObjType.boud_MasterData || (uid != "CODE" && uid != "LINEID" && uid != "VISORDER");
                    }))
            {
                B1PropertyIdentifier identifier = lineFieldPropertyMap.PropertyIdentifier;
                string uid = identifier.Uid;

                switch (lineFieldPropertyMap.ValueType)
                {
                    case B1ValueType.String:
                        // A null string is written as an empty string, unless the sentinel is
                        // itself the empty string, in which case nothing is written.
                        string stringValue = (string) lineFieldPropertyMap.PropertyInfo.GetValue(listObject, null) ?? string.Empty;
                        if (identifier.DoNotSetIfThisValue == null || stringValue != (string) identifier.DoNotSetIfThisValue)
                            objectLine[uid].ValueAsString = stringValue;
                        break;
                    case B1ValueType.Integer:
                        int integerValue = (int) lineFieldPropertyMap.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null || integerValue != (int)identifier.DoNotSetIfThisValue)
                            objectLine[uid].ValueAsInteger = integerValue;
                        break;
                    case B1ValueType.Enum:
                        // Enums are stored as the text of their integer value, so a member equal
                        // to 2 is written as "2". The sentinel is compared in that same text form.
                        string intValue = ((int) lineFieldPropertyMap.PropertyInfo.GetValue(listObject, null)).ToString();
                        if (identifier.DoNotSetIfThisValue == null ||
                            intValue != ((int) identifier.DoNotSetIfThisValue).ToString())
                            objectLine[uid].ValueAsString = intValue;
                        break;
                    case B1ValueType.Double:
                        double doubleValue = (double) lineFieldPropertyMap.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null || doubleValue != (double)identifier.DoNotSetIfThisValue)
                            objectLine[uid].ValueAsDouble = doubleValue;
                        break;
                    case B1ValueType.Decimal:
                        decimal decimalValue = (decimal)lineFieldPropertyMap.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null || decimalValue != (decimal)identifier.DoNotSetIfThisValue)
                            objectLine[uid].ValueAsDecimal = decimalValue;
                        break;
                    case B1ValueType.DateTime:
                        System.DateTime dateValue = (System.DateTime) lineFieldPropertyMap.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null || dateValue != (System.DateTime)identifier.DoNotSetIfThisValue)
                            objectLine[uid].ValueAsDateTime = dateValue;
                        break;
                    case B1ValueType.Time:
                        // Time fields cannot be stored on a UDO line, so one mapped Time property
                        // makes the whole line write fail.
                        throw new System.Exception($"Could not add B1Time to UDO as the underlying structure does not support the value type");
                    case B1ValueType.Boolean:
                        // Booleans are stored as "Y" or "N"; a value equal to the sentinel is not
                        // written.
                        bool booleanValue = (bool)lineFieldPropertyMap.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null || booleanValue != (bool)identifier.DoNotSetIfThisValue)
                            objectLine[uid].ValueAsString = booleanValue ? "Y" : "N";
                        break;
                    case B1ValueType.DateAsTime:
                        // This value is compared with object Equals and written as ToString text,
                        // so a null value whose sentinel is not null throws.
                        object objectValue = lineFieldPropertyMap.PropertyInfo.GetValue(listObject, null);
                        if (identifier.DoNotSetIfThisValue == null || !Equals(objectValue, identifier.DoNotSetIfThisValue))
                            objectLine[uid].ValueAsString = objectValue.ToString();
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        /// <summary>
        /// Reads the UDO code from the type's class attribute and finds its type among all
        /// registered UDOs. The lookup uses the upper-cased code, so it only succeeds when the
        /// dictionary's keys are upper-case.
        /// </summary>
        private static void GetUdoData(System.Type type, out string uid, out BoUDOObjType udoType)
        {
            var udoInformation = ObjectGeneratorHelper.GetInformationFromClassAttribute(type, B1ClassIdentifierType.Udo);
            uid = udoInformation.Uid;
            Dictionary<string, UdoEntry> allAvailableUdoEntries = UserDefinedObjects.GetAllUdos();
            if (!allAvailableUdoEntries.ContainsKey(uid.ToUpperInvariant()))
                throw new System.Exception($"Could not find UDO with UID: {uid} so can't determine the type");
            udoType = allAvailableUdoEntries[uid.ToUpperInvariant()].Type;
        }

        /// <summary>
        /// Writes mapped properties onto the current record's header through the indexer, using the
        /// same value rules as SetUdoLine. For documents DOCENTRY and DOCNUM are skipped; for
        /// master data nothing is filtered, so Code is written as well.
        /// </summary>
        private static void SetHeaderValues(object @object, B1UserObject udo, BoUDOObjType udoType, List<ObjectGeneratorHelper.PropertyMap> propertyMap)
        {
            foreach (ObjectGeneratorHelper.PropertyMap map in propertyMap
                .Where(map => udoType != BoUDOObjType.boud_Document || (map.PropertyIdentifier.Uid.ToUpperInvariant() != "DOCENTRY" && map.PropertyIdentifier.Uid.ToUpperInvariant() != "DOCNUM")))
            {
                B1PropertyIdentifier identifier = map.PropertyIdentifier;
                string uid = identifier.Uid;

                switch (map.ValueType)
                {
                    case B1ValueType.String:
                        // Null text becomes an empty string, as in SetUdoLine, before the sentinel
                        // comparison.
                        string stringValue = (string)map.PropertyInfo.GetValue(@object, null) ?? string.Empty;
                        if (identifier.DoNotSetIfThisValue == null || stringValue != (string)identifier.DoNotSetIfThisValue)
                            udo[uid].ValueAsString = stringValue;
                        break;
                    case B1ValueType.Integer:
                        int integerValue = (int)map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null || integerValue != (int)identifier.DoNotSetIfThisValue)
                            udo[uid].ValueAsInteger = integerValue;
                        break;
                    case B1ValueType.Enum:
                        // The enum is written as its integer text, matching how child lines store
                        // enums.
                        string intValue = ((int)map.PropertyInfo.GetValue(@object, null)).ToString();
                        if (identifier.DoNotSetIfThisValue == null ||
                            intValue != ((int)identifier.DoNotSetIfThisValue).ToString())
                            udo[uid].ValueAsString = intValue;
                        break;
                    case B1ValueType.Double:
                        double doubleValue = (double)map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null || doubleValue != (double)identifier.DoNotSetIfThisValue)
                            udo[uid].ValueAsDouble = doubleValue;
                        break;
                    case B1ValueType.Decimal:
                        decimal decimalValue = (decimal)map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null || decimalValue != (decimal)identifier.DoNotSetIfThisValue)
                            udo[uid].ValueAsDecimal = decimalValue;
                        break;
                    case B1ValueType.DateTime:
                        System.DateTime dateValue = (System.DateTime)map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null || dateValue != (System.DateTime)identifier.DoNotSetIfThisValue)
                            udo[uid].ValueAsDateTime = dateValue;
                        break;
                    case B1ValueType.Time:
                        // Time properties are not supported on the header either, so their
                        // presence aborts the add or update before the DI call.
                        throw new System.Exception($"Could not add B1Time to UDO as the underlying structure does not support the value type");
                    case B1ValueType.Boolean:
                        bool booleanValue = (bool)map.PropertyInfo.GetValue(@object, null);
                        if (identifier.DoNotSetIfThisValue == null || booleanValue != (bool)identifier.DoNotSetIfThisValue)
                            udo[uid].ValueAsString = booleanValue ? "Y" : "N";
                        break;
                    case B1ValueType.DateAsTime:
                        object objectValue = map.PropertyInfo.GetValue(@object, null);
                        // Null values here reach ToString and throw unless they equal the
                        // sentinel.
                        if (identifier.DoNotSetIfThisValue == null || !Equals(objectValue, identifier.DoNotSetIfThisValue))
                            udo[uid].ValueAsString = objectValue.ToString();
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException ();
                }
            }
        }
    }
}
