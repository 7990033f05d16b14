/*
 * Runs configured SQL against the data layer, both to get export data and to mark documents as
 * handled. Header SQL may hold several statements separated by "<NEW SQL>", and their columns are
 * merged into one dictionary. Line SQL is a single statement whose rows each become a dictionary.
 * Mark-as-handled SQL runs as a command with no result. Column names become upper-case keys,
 * values are wrapped in FileExporterValue by column type, and the document key is substituted into
 * each statement before it runs.
 */
using System;
using System.Collections.Generic;
using SBO;
using SBO.QuariFen.Model;
using SBO.DataAccess;
using UniversalFunctions.Model;
using UniversalFunctions.Public.Log;

namespace UniversalFunctions.Functions.FileExporter.Control
{
   public class SqlController
   {
      /// <summary>
      /// The split marker is matched case-sensitively; ToUpperInvariant leaves it unchanged, so
      /// "&lt;new sql&gt;" in lower case does not split.
      /// </summary>
      private const string SqlNewSqlKeyword = "<NEW SQL>";

      /// <summary>
      /// Every column of every returned row, across all statements, goes into one flat dictionary.
      /// The SQL must therefore return at most one row per statement, with distinct column names
      /// overall. Example: "SELECT 1 AS A &lt;NEW SQL&gt; SELECT 2 AS a" throws on the second
      /// statement, since both columns become key A. A statement returning two rows throws on the
      /// second row, with record counter 1.
      /// </summary>
      public static Dictionary<string, object> GetDictionaryFromSql(string key, string sourceSql, LogController logController, string callingMethod)
      {
         var sqlCollection = sourceSql.Split(new[] { SqlNewSqlKeyword.ToUpperInvariant() }, StringSplitOptions.RemoveEmptyEntries);
         var result = new Dictionary<string, object>();

         logController.WriteLogEntry("Executing SQL to get data");
         foreach (var sqlRaw in sqlCollection)
         {
            if(string.IsNullOrEmpty(sqlRaw)) continue;
            var sql = DocKeyReplaceController.ReplaceDocKeyWithData(key, sqlRaw);
            if (!string.IsNullOrEmpty(sql))
            {
               IDataLayerReader reader = null;
               try
               {
                  try
                  {
                     // Only the fetch is wrapped, so the failing SQL text travels with the
                     // SqlErrorException; errors while reading rows propagate unchanged.
                     reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.Batch);
                  }
                  catch (Exception exception)
                  {
                     throw new SqlErrorException("Error getting data from SQL", sql, exception);
                  }

                  if (reader.HasRows)
                  {
                     // Counts the rows of this statement only, for use in the error message; it
                     // restarts at 0 for each statement.
                     var recordCount = 0;
                     foreach (var row in reader.Rows)
                     {
                        for (var i = 0; i < reader.ColumnCount; i++)
                        {
                           var type = row.GetColumnType(i);
                           var name = row.GetColumnName(i).ToUpperInvariant();
                           CheckIfKeyExist(result, name, recordCount, callingMethod);

                           // Any column type other than these four throws
                           // ArgumentOutOfRangeException.
                           switch (type)
                           {
                              case DataLayerColumnType.String:
                                 result.Add(name, new FileExporterValue(row.GetValueAsString(i)));
                                 break;
                              case DataLayerColumnType.Integer:
                                 result.Add(name, new FileExporterValue(row.GetValueAsInteger(i)));
                                 break;
                              case DataLayerColumnType.DateTime:
                                 result.Add(name, new FileExporterValue(row.GetValueAsDateTime(i)));
                                 break;
                              case DataLayerColumnType.Decimal:
                                 result.Add(name, new FileExporterValue(row.GetValueAsDecimal(i)));
                                 break;
                              default:
                                 throw new ArgumentOutOfRangeException();
                           }
                        }

                        recordCount++;
                     }
                  }
               }
               finally
               {
                  // Runs whether reading succeeded or threw, so each statement's reader is closed
                  // before the next one opens.
                  if (reader != null) reader.Close();
               }
            }
         }
         logController.WriteLogEntry("Done executing SQL to get data");
         return result;
      }

      /// <summary>
      /// Throws when the upper-cased name is already present. The message names the column, the
      /// zero-based row counter and the caller-supplied method name.
      /// </summary>
      private static void CheckIfKeyExist(Dictionary<string, object> result, string name, int currentRecordCount, string callingMethod)
      {
         if (result.ContainsKey(name.ToUpperInvariant()))
         {
            throw new Exception(string.Format("Key already exist. Please use a different name for: {0}. The record counter is: {1}. Calling method: {2}", name, currentRecordCount, callingMethod));
         }
      }

      /// <summary>
      /// Runs one statement, with no "&lt;NEW SQL&gt;" splitting, and returns one dictionary per
      /// row in query order; empty SQL or no rows gives an empty list. Column names only need to be
      /// unique within a row.
      /// </summary>
      public static List<Dictionary<string, object>> GetLineDictionaryFromSql(string key, string sql, LogController logController, string callingMethod)
      {
         if (string.IsNullOrEmpty(sql)) return new List<Dictionary<string, object>>();
         logController.WriteLogEntry("Executing Line SQL to get data");
         sql = DocKeyReplaceController.ReplaceDocKeyWithData(key, sql);
         var collection = new List<Dictionary<string, object>>();

         // Skips the database entirely when the text after key substitution is empty.
         if (!string.IsNullOrEmpty(sql))
         {
            IDataLayerReader reader;
            try
            {
               reader = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(sql, QueryParsingOptions.Batch);
            }
            catch (Exception exception)
            {
               throw new SqlErrorException("Error getting data from SQL", sql, exception);
            }

            try
            {
               if (reader.HasRows)
               {
                  var recordCount = 0;
                  foreach (var row in reader.Rows)
                  {
                     var result = new Dictionary<string, object>();
                     for (var i = 0; i < reader.ColumnCount; i++)
                     {
                        var type = row.GetColumnType(i);
                        var name = row.GetColumnName(i).ToUpperInvariant();
                        CheckIfKeyExist(result, name, recordCount, callingMethod);

                        switch (type)
                        {
                           case DataLayerColumnType.String:
                              result.Add(name, new FileExporterValue(row.GetValueAsString(i)));
                              break;
                           case DataLayerColumnType.Integer:
                              result.Add(name, new FileExporterValue(row.GetValueAsInteger(i)));
                              break;
                           case DataLayerColumnType.Decimal:
                              result.Add(name, new FileExporterValue(row.GetValueAsDecimal(i)));
                              break;
                           case DataLayerColumnType.DateTime:
                              result.Add(name, new FileExporterValue(row.GetValueAsDateTime(i)));
                              break;
                           default:
                              throw new ArgumentOutOfRangeException();
                        }
                     }
                     collection.Add(result);
                     recordCount++;
                  }
               }
            }
            finally
            {
               if (reader != null) reader.Close();
            }
         }
         logController.WriteLogEntry("Done executing line SQL to get data");
         return collection;
      }


      /// <summary>
      /// Returns at once for empty SQL. Otherwise it runs the substituted text as a command, and
      /// any failure is logged and wrapped in a SqlErrorException that carries the SQL text.
      /// </summary>
      public static void ExecuteMarkAsHandled(string key, string sql, LogController logController)
      {
         if (string.IsNullOrEmpty(sql)) return;
         logController.WriteLogEntry("Executing mark as handled SQL");
         sql = DocKeyReplaceController.ReplaceDocKeyWithData(key, sql);
         try
         {
            DataLayerHelper.GetBestPossibleDataLayerInstance().ExecuteCommand(sql, QueryParsingOptions.Batch);
         }
         catch (Exception exception)
         {
            logController.WriteLogEntry("Error executing mark as handled: " + exception);
            throw new SqlErrorException("Error executing mark as handled: " + exception, sql, exception);
         }
         logController.WriteLogEntry("Done executing mark as handled SQL");
      }
   }
}
