/*
 * Reads every user-defined table definition from OUTB into Udt objects and caches them statically.
 * GetAll(true) returns the cached list once it is loaded, and GetAll(false) rereads and replaces
 * it. All callers share the same list instance.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic.Model;
using SBO.DI;

namespace SBO.Businesslogic.Control
{
    public class UdtController
    {
        private static List<Udt> _cached;

        public static List<Udt> GetAll(bool getCached)
        {
            if (_cached == null || !getCached)
            {
                _cached = GetFromDatabase();
            }
            return _cached;
        }

        private static List<Udt> GetFromDatabase()
        {
            var returnValue = new List<Udt>();
            var sql = "SELECT TableName, Descr, TblNum, ObjectType, UsedInObj, LogTable FROM OUTB";

            var rs = new B1Recordset(sql);
            while (!rs.EoF)
            {
                // Values are passed by position to the Udt constructor. ObjectType is cast to the
                // DI API's BoUTBTableType enum.
                returnValue.Add(new Udt(
                    rs.GetValueAsString("TableName"),
                    rs.GetValueAsString("Descr"),
                    rs.GetValueAsInteger("TblNum"),
                    (SAPbobsCOM.BoUTBTableType)rs.GetValueAsInteger("ObjectType"),
                    rs.GetValueAsString("UsedInObj"),
                    rs.GetValueAsString("LogTable")
                    ));
                rs.MoveNext();
            }
            // Runs a full garbage collection after each read.
            GC.Collect();
            return returnValue;
        }
    }
}
