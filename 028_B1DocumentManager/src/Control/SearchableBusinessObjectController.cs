/*
 * Stores a per-user list of object type strings in the searchable business objects user table.
 * GetObjects reads the current user's rows. Update replaces those rows inside a transaction: it
 * deletes the user's rows and adds one row per type. It commits only when every add succeeded and
 * rolls back otherwise; on any exception it also rolls back and rethrows. Wherever the username
 * goes into SQL text, it is quoted with EscapeSqlValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1DocumentManager.LRF;
using SBO.DI;
using SBO.DataAccess;
using SBO.Enviroment;

namespace B1DocumentManager.Control
{
    public static class SearchableBusinessObjectController
    {

        public static List<string> GetObjects()
        {
            return GetFromDatabase();
        }

        public static void Update(IEnumerable<string> objectTypes)
        {
            try
            {
                var success = true;

                Transactions.Start();

                // Only the current user's rows are deleted; other users' lists stay as they are.
                var username = SBO.Enviroment.UserInformation.CurrentUser.Username;

                // ReSharper disable ConvertToConstant.Local
                var searchableBusinessObjectsTableName = UserTables.SearchableBusinessObjects;
                // ReSharper restore ConvertToConstant.Local
                DataLayer.ExecuteCommand("DELETE FROM [@BOY_95_SEARCHBO] WHERE U_BOY_USER = '" + EscapeSqlValue(username) + "'");

                GC.Collect();

                var t = new B1UserTable(searchableBusinessObjectsTableName);

                // A failed add does not stop the loop; the remaining types are still tried, and
                // then the whole batch is rolled back. An empty sequence just clears the user's
                // list and commits.
                foreach (var type in objectTypes)
                {
                    t["U_BOY_USER"].ValueAsString = username;
                    t["U_BOY_OBJTYPE"].ValueAsString = type;
                    if(!t.AddWithAutoCode(true))
                    {
                        success = false;
                    }
                }

                if(success)
                {
                    Transactions.EndAndCommit();
                }
                else
                {
                    Transactions.EndAndRollback();
                }
            }
            catch (Exception)
            {
                Transactions.EndAndRollback();
                throw;
            }
        }

        private static List<string> GetFromDatabase()
        {
            var objectTypes = new List<string>();

            var sql = new StringBuilder();
            sql.AppendFormat("SELECT U_{0}, U_{1} ",
                             UserTables.SearchableBusinessObjectsFields.User,
                             UserTables.SearchableBusinessObjectsFields.ObjectType);
            
            // ReSharper disable ConvertToConstant.Local
            var searchableBusinessObjectsTableName = UserTables.SearchableBusinessObjects;
            // ReSharper restore ConvertToConstant.Local
            sql.AppendFormat("FROM [@{0}] ", searchableBusinessObjectsTableName);
            sql.AppendFormat("WHERE U_{0} = '{1}'", UserTables.SearchableBusinessObjectsFields.User, EscapeSqlValue(UserInformation.CurrentUser.Username));

            var reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql.ToString());
            try
            {
                // Returns only the object type column; the user column is selected but not read.
                // No rows gives an empty list.
                objectTypes.AddRange(reader.Rows.Select(row => row.GetValueAsString("U_" + UserTables.SearchableBusinessObjectsFields.ObjectType)));
            }
            finally
            {
                reader.Close();
            }

            return objectTypes;
        }

        private static string EscapeSqlValue(string value)
        {
            // Doubles each single quote so the value stays inside its SQL string literal, so a'b
            // becomes a''b. Null is returned as null.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
