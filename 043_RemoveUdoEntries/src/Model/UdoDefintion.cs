/*
 * Describes one user-defined object: its code, its name, its table, and whether it is a master
 * data or document type, as read from OUDO.
 */
using SAPbobsCOM;

namespace RemoveUdoEntries.Model {
    public class UdoDefintion {
        public UdoDefintion(string uid, string name, string tableName, BoUDOObjType type) {
            Name = name;
            TableName = tableName;
            Type = type;
            Uid = uid;
        }

        public string Uid { get; private set; }
        public string Name { get; private set; }
        public string TableName { get; set; }
        public BoUDOObjType Type { get; private set; }

        public override string ToString() {
            // Uid C1 and Name My_Udo give "C1 --- My Udo", because underscores in the name become
            // spaces.
            return string.Format("{0} --- {1}", Uid, Name.Replace("_", " "));
        }
    }
}
