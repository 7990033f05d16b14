/*
 * Reads and writes employees' favorite tasks, matching records on the BOY_EMP column. Favorites
 * can be listed as a code-to-task-name map, fetched by code, removed one by one by task, or
 * replaced as a whole list. The replace deletes all of the employee's rows in BOY_38_FAV and
 * re-adds the given list inside one transaction. Any failed add rolls back the delete as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Model;
using SBO;
using SBO.DataAccess;
using SBO.DI;

namespace B1TimeTask.Control
{
    static class FavoritesController
    {
        /// <summary>
        /// Keys are record codes and values are task names; an employee with no favorites gets an
        /// empty dictionary.
        /// </summary>
        public static Dictionary<string, string> GetFavoritesForCurrentUser(int employeeId)
        {
            return
                DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Favorite>().GetRecords(
                    string.Format("WHERE U_{0} = {1}", "BOY_EMP", employeeId)).ToDictionary(
                        x => x.Code, y => y.TaskName);
        }

        public static void RemoveFavorite(int taskId, int employeeId)
        {
            // Only the first match is removed, and if the employee has no favorite for that task
            // nothing happens.
            Favorite favorite =
                DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Favorite>().GetRecords(
                    string.Format("WHERE U_{0} = {1} AND U_{2} = {3}", "BOY_EMP", employeeId,
                                  "BOY_TASK", taskId))
                    .FirstOrDefault();

            if (favorite != null)
            {
                B1UserTable.RemoveRecord(favorite);
            }
        }

        public static void UpdateFavorites(int employeeId, List<Favorite> favorites)
        {
            B1UserTableBatchController controller = new B1UserTableBatchController();

            // The delete and the re-add share this transaction, so a failure anywhere undoes both.
            Transactions.Start();
            try
            {
                // Every existing favorite of the employee is removed first, so favorites left out
                // of the list are dropped; employeeId is an int, so only digits are formatted into
                // the SQL.
                DataLayer.ExecuteCommand(
                    string.Format("DELETE FROM [@{0}] WHERE U_{1} = {2}",
                                  "BOY_38_FAV",
                                  "BOY_EMP",
                                  employeeId));

                List<DatabaseOperationResult> results = controller.AddOrUpdate(favorites.Cast<IB1Object>(), true, true);

                // One failed record fails the whole update, and the message of the first failure
                // goes into the exception.
                if (results.Any(x => x.ResultType == DatabaseOperationResultType.Fail))
                {
                    throw new Exception("Could not update favorites: " +
                                        results.First(x => x.ResultType == DatabaseOperationResultType.Fail).Message);
                }

                Transactions.EndAndCommit();
            }
            catch
            {
                // The catch rolls back and rethrows the exception, including the one thrown above,
                // so callers see the failure.
                Transactions.EndAndRollback();
                throw;
            }
        }

        /// <summary>
        /// Looks up one favorite by its Code column, the same value used as the key in
        /// GetFavoritesForCurrentUser.
        /// </summary>
        public static Favorite GetFavorite(string selectedCode)
        {
            return
                DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Favorite>().GetRecordByKey("Code",
                                                                                                              selectedCode
                    );
        }
    }
}
