/*
 * Plain mutable containers for metadata records: Udf carries sixteen values, Udt six and Udo
 * seventeen. Each class pairs every private field with a public get/set property, and its
 * constructor fills all of them at once by calling those setters. No method validates, converts or
 * persists anything, so the objects hold exactly what callers pass and can be changed afterwards
 * through any setter. The SAPbobsCOM import is needed only for the BoUTBTableType enum used by Udt
 * and Udo.
 */
using System;
using SAPbobsCOM;

namespace SBO.Businesslogic.Model
{
    /// <summary>
    /// Keeps string and numeric codes as given. TypeId and EditType are strings, so nothing
    /// restricts them to a fixed set of values.
    /// </summary>
    public class Udf
    {
        private string tableId;

        public string TableId
        {
            get { return tableId; }
            set { tableId = value; }
        }

        private int fieldId;

        public int FieldId
        {
            get { return fieldId; }
            set { fieldId = value; }
        }

        private string aliasId;

        public string AliasId
        {
            get { return aliasId; }
            set { aliasId = value; }
        }

        private string descr;

        public string Descr
        {
            get { return descr; }
            set { descr = value; }
        }

        private string typeId;

        public string TypeId
        {
            get { return typeId; }
            set { typeId = value; }
        }

        private string editType;

        public string EditType
        {
            get { return editType; }
            set { editType = value; }
        }

        private int sizeId;

        public int SizeId
        {
            get { return sizeId; }
            set { sizeId = value; }
        }

        private int editSize;

        public int EditSize
        {
            get { return editSize; }
            set { editSize = value; }
        }

        private string dflt;

        public string Dflt
        {
            get { return dflt; }
            set { dflt = value; }
        }

        private bool notNull;

        public bool NotNull
        {
            get { return notNull; }
            set { notNull = value; }
        }

        /// <summary>
        /// IndexId is a bool flag despite the Id suffix, unlike FieldId and SizeId, which are ints.
        /// </summary>
        private bool indexId;

        public bool IndexId
        {
            get { return indexId; }
            set { indexId = value; }
        }

        private string rTable;

        public string RTable
        {
            get { return rTable; }
            set { rTable = value; }
        }

        private int rField;

        public int RField
        {
            get { return rField; }
            set { rField = value; }
        }

        private string action;

        public string Action
        {
            get { return action; }
            set { action = value; }
        }

        private bool sys;

        public bool Sys
        {
            get { return sys; }
            set { sys = value; }
        }

        /// <summary>
        /// DateTime is a value type, so a caller with no default date must still pass a value such
        /// as DateTime.MinValue. The class cannot represent a missing date.
        /// </summary>
        private DateTime dfltDate;

        public DateTime DfltDate
        {
            get { return dfltDate; }
            set { dfltDate = value; }
        }

        /// <summary>
        /// Takes sixteen positional parameters, many sharing a type (string, int, bool), so
        /// swapping two same-typed arguments compiles and is stored silently. For example, passing
        /// notNull and indexId in reverse order sets each flag from the other's value.
        /// </summary>
        public Udf(string tableId, int fieldId, string aliasId, string descr, string typeId, string editType,
            int sizeId, int editSize, string dflt, bool notNull, bool indexId, string rTable, int rField,
            string action, bool sys, DateTime dfltDate)
        {
            TableId = tableId;
            FieldId = fieldId;
            AliasId = aliasId;
            Descr = descr;
            TypeId = typeId;
            EditType = editType;
            SizeId = sizeId;
            EditSize = editSize;
            Dflt = dflt;
            NotNull = notNull;
            IndexId = indexId;
            RTable = rTable;
            RField = rField;
            Action = action;
            Sys = sys;
            DfltDate = dfltDate;
        }
    }

    /// <summary>
    /// Holds a table name, description, number, BoUTBTableType kind and two further strings; all of
    /// them stay settable after construction.
    /// </summary>
    public class Udt
    {
        private string tableName;

        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        private string descr;

        public string Descr
        {
            get { return descr; }
            set { descr = value; }
        }

        private int tblNum;

        public int TblNum
        {
            get { return tblNum; }
            set { tblNum = value; }
        }

        /// <summary>
        /// Typed with the SAPbobsCOM enum, but C# enums do not restrict values, so an integer cast
        /// to BoUTBTableType outside its named members is also accepted.
        /// </summary>
        private BoUTBTableType objectType;

        public BoUTBTableType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        private string usedInObj;

        public string UsedInObj
        {
            get { return usedInObj; }
            set { usedInObj = value; }
        }

        private string logTable;

        public string LogTable
        {
            get { return logTable; }
            set { logTable = value; }
        }

        /// <summary>
        /// Assigns each argument through its property with no checks, so null strings and a zero or
        /// negative tblNum are kept.
        /// </summary>
        public Udt(string tableName, string descr, int tblNum, BoUTBTableType objectType, string usedInObj, string logTable)
        {
            TableName = tableName;
            Descr = descr;
            TblNum = tblNum;
            ObjectType = objectType;
            UsedInObj = usedInObj;
            LogTable = logTable;
        }
    }

    /// <summary>
    /// Seventeen settable values: eleven bool flags, one BoUTBTableType and five strings. Udt and
    /// Udo both have TableName and LogTable, but nothing here links an instance of one to the other
    /// or keeps the two consistent.
    /// </summary>
    public class Udo
    {
        private string code;

        public string Code
        {
            get { return code; }
            set { code = value; }
        }

        private string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        private string tableName;

        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        private string logTable;

        public string LogTable
        {
            get { return logTable; }
            set { logTable = value; }
        }

        /// <summary>
        /// Named Type here but ObjectType on Udt, though both hold a BoUTBTableType.
        /// </summary>
        private BoUTBTableType type;

        public BoUTBTableType Type
        {
            get { return type; }
            set { type = value; }
        }

        private bool mngSeries;

        public bool MngSeries
        {
            get { return mngSeries; }
            set { mngSeries = value; }
        }

        private bool canDelete;

        public bool CanDelete
        {
            get { return canDelete; }
            set { canDelete = value; }
        }

        private bool canClose;

        public bool CanClose
        {
            get { return canClose; }
            set { canClose = value; }
        }

        private bool canCancel;

        public bool CanCancel
        {
            get { return canCancel; }
            set { canCancel = value; }
        }

        private string extName;

        public string ExtName
        {
            get { return extName; }
            set { extName = value; }
        }

        private bool canFind;

        public bool CanFind
        {
            get { return canFind; }
            set { canFind = value; }
        }

        private bool canYrTrnsf;

        public bool CanYrTrnsf
        {
            get { return canYrTrnsf; }
            set { canYrTrnsf = value; }
        }

        private bool canDefForm;

        public bool CanDefForm
        {
            get { return canDefForm; }
            set { canDefForm = value; }
        }

        private bool canLog;

        public bool CanLog
        {
            get { return canLog; }
            set { canLog = value; }
        }

        private bool ovrWrtDll;

        public bool OvrWrtDll
        {
            get { return ovrWrtDll; }
            set { ovrWrtDll = value; }
        }

        private bool uidFormat;

        public bool UidFormat
        {
            get { return uidFormat; }
            set { uidFormat = value; }
        }

        private bool canArchive;

        public bool CanArchive
        {
            get { return canArchive; }
            set { canArchive = value; }
        }

        /// <summary>
        /// The parameters after extName are seven bools in a row, so a caller that shifts one
        /// argument still compiles and sets the neighbouring flag instead. For example, swapping
        /// canFind and canYrTrnsf swaps what those two properties report.
        /// </summary>
        public Udo(string code, string name, string tableName, string logTable, BoUTBTableType type, bool mngSeries,
                   bool canDelete, bool canClose, bool canCancel, string extName, bool canFind, bool canYrTrnsf, bool canDefForm,
                   bool canLog, bool ovrWrtDll, bool uidFormat, bool canArchive)
        {
            Code = code;
            Name = name;
            TableName = tableName;
            LogTable = logTable;
            Type = type;
            MngSeries = mngSeries;
            CanDelete = canDelete;
            CanClose = canClose;
            CanCancel = canCancel;
            ExtName = extName;
            CanFind = canFind;
            CanYrTrnsf = canYrTrnsf;
            CanDefForm = canDefForm;
            CanLog = canLog;
            OvrWrtDll = ovrWrtDll;
            UidFormat = uidFormat;
            CanArchive = canArchive;
        }
    }
}
