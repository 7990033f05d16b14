/*
 * Reads every user-defined object definition from OUDO into Udo objects and keeps them in a static
 * cache. GetAll(true) reuses the list after the first load, while GetAll(false) reloads and
 * replaces it. Every caller receives the same list instance, so changes made to it are seen by all
 * until the next reload.
 */
using System;
using System.Collections.Generic;
using SBO.Businesslogic.Model;
using SBO.DI;

namespace SBO.Businesslogic.Control
{
    public class UdoController
    {
        /// <summary>
        /// Null until the first GetAll call; a reload replaces the reference rather than changing
        /// the old list.
        /// </summary>
        private static List<Udo> _cached;

        public static List<Udo> GetAll(bool getCached)
        {
            if (_cached == null || !getCached)
            {
                _cached = GetFromDatabase();
            }
            return _cached;
        }

        private static List<Udo> GetFromDatabase()
        {
            var returnValue = new List<Udo>();
            var sql = "SELECT Code, Name, TableName, LogTable, TYPE, MngSeries, CanDelete, CanClose, CanCancel, ExtName, CanFind, CanYrTrnsf, CanDefForm, CanLog, OvrWrtDll, UIDFormat, CanArchive FROM OUDO";

            // The recordset is stepped until EoF. The MoveNext at the end of each pass is what
            // ends the loop.
            var rs = new B1Recordset(sql);
            while (!rs.EoF)
            {
                // Values are passed by position, so their order must match the Udo constructor's
                // parameters. TYPE is cast to the DI API's BoUTBTableType enum.
                returnValue.Add(new Udo(
                    rs.GetValueAsString("Code"),
                    rs.GetValueAsString("Name"),
                    rs.GetValueAsString("TableName"),
                    rs.GetValueAsString("LogTable"),
                    (SAPbobsCOM.BoUTBTableType)rs.GetValueAsInteger("TYPE"),
                    rs.GetValueAsBoolean("MngSeries"),
                    rs.GetValueAsBoolean("CanDelete"),
                    rs.GetValueAsBoolean("CanClose"),
                    rs.GetValueAsBoolean("CanCancel"),
                    rs.GetValueAsString("ExtName"),
                    rs.GetValueAsBoolean("CanFind"),
                    rs.GetValueAsBoolean("CanYrTrnsf"),
                    rs.GetValueAsBoolean("CanDefForm"),
                    rs.GetValueAsBoolean("CanLog"),
                    rs.GetValueAsBoolean("OvrWrtDll"),
                    rs.GetValueAsBoolean("UIDFormat"),
                    rs.GetValueAsBoolean("CanArchive")
                    ));
                rs.MoveNext();
            }
            // Forces a full, blocking garbage collection after every database read, including each
            // GetAll(false).
            GC.Collect();
            return returnValue;
        }
    }
}
