/*
 * Reads every user-defined object registered in the OUDO table and turns each row into a
 * UdoDefintion, in Code then Name order, for the main window's object selector.
 */
using System.Collections.Generic;
using RemoveUdoEntries.Model;
using SAPbobsCOM;
using SBO.DataAccess;

namespace RemoveUdoEntries.Control {
    public class UdoController {
        public List<UdoDefintion> GetUdos() {
            var udoReturn = new List<UdoDefintion>();
            using (var datalayer =
                DataLayer.GetRecords("SELECT Code, Name, TableName, Type FROM OUDO ORDER BY Code, Name")) {
                foreach (IDataLayerReaderRow udoRow in datalayer.Rows) {
                    var uid = udoRow.GetValueAsString("Code");
                    var name = udoRow.GetValueAsString("Name");
                    var tableName = udoRow.GetValueAsString("TableName");
                    // The stored integer type is cast straight to BoUDOObjType; callers later
                    // branch only on its master data and document values.
                    var type = (BoUDOObjType) udoRow.GetValueAsInteger("Type");
                    udoReturn.Add(new UdoDefintion(uid, name, tableName, type));
                }
            }

            return udoReturn;
        }
    }
}
