/*
 * Reads and maintains three user tables: [@BOY_BUTTONS_DL] holds data launcher elements per form
 * type and key, ordered by U_BOY_SORT; [@BOY_BUTTONS_DLF] holds functions with a name, a file and
 * an argument template; and [@BOY_BUTTONS_DLAF] links an element (its Code in U_BOY_DATA) to a
 * function (its Code in U_BOY_FUNK). Reads go through the data layer instance returned by
 * DataLayerHelper, while deletes and sort changes run as raw SQL through DataLayer.ExecuteCommand.
 * Every string value placed into SQL text passes through EscapeSql first. Removing an element or a
 * function also removes its link rows, and the sort methods keep one form type and key in order by
 * shifting neighbouring rows.
 */
namespace FunctionButtons.Control
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using FunctionButtons.Model;

    using SBO.DataAccess;
    using SBO.DI;
    using SBO.Businesslogic;

    /// <summary>
    ///     Handles the retrieval and maintenance of DataLauncher Elements and
    ///     Functions.
    /// </summary>
    public static class DataLauncherController
    {
        /// <summary>
        /// Returns the elements for one form type and key in U_BOY_SORT order, or an empty list
        /// when none match; the record set is closed in finally even if building an element throws.
        /// </summary>
        public static List<DataLauncherElement> GetDataLauncherElements(string formType, string key)
        {
            var elements = new List<DataLauncherElement>();

            const string Query = "SELECT Code, U_BOY_DESC, U_BOY_DATA, U_BOY_SORT FROM [@BOY_BUTTONS_DL] WHERE U_BOY_TYPE='{0}' AND U_BOY_KEY='{1}' ORDER BY U_BOY_SORT";
            // Both values are escaped before formatting, so a key such as O'Neil appears as
            // O''Neil inside the quotes.
            var command = string.Format(Query, EscapeSql(formType), EscapeSql(key));

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);

            try
            {
                foreach (var record in records.Rows)
                {
                    var element = new DataLauncherElement(record.GetValueAsString("Code"), record.GetValueAsString("U_BOY_DESC"), record.GetValueAsString("U_BOY_DATA"), record.GetValueAsInteger("U_BOY_SORT"));
                    elements.Add(element);
                }
            }
            finally
            {
                records.Close();
            }

            return elements;
        }

        public static int GetNumberOfDataLauncherFunctions()
        {
            // Rows whose U_BOY_NAME is NULL are not counted either, because a comparison with NULL
            // is never true in SQL.
            var query = "SELECT COUNT(*) FROM [@BOY_BUTTONS_DLF] WHERE U_BOY_NAME!=''";
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(query);
        }

        /// <summary>
        /// Deletes the listed functions first, then inserts or updates the given ones. Functions
        /// with an empty Code are inserted with a generated code; the others are looked up and
        /// updated. The first insert or update that fails throws with the last error description.
        /// </summary>
        public static void UpdateDataLauncherFunctions(IEnumerable<DataLauncherFunction> dataLauncherFunctions, List<string> functionsToDelete)
        {
            var table = new B1UserTable("BOY_BUTTONS_DLF");

            // GetByKey both filters and moves the table onto the matching row, so Remove deletes
            // exactly that row; codes that no longer exist are skipped.
            foreach (var functionToDelete in functionsToDelete.Where(table.GetByKey))
            {
                table.Remove();
                DataLayer.ExecuteCommand("DELETE FROM [@BOY_BUTTONS_DLAF] WHERE U_BOY_FUNK='" + EscapeSql(functionToDelete) + "'");
            }

            // The caller's list is emptied, so calling again with the same list does not repeat
            // these deletes.
            functionsToDelete.Clear();

            foreach (var dataLauncherFunction in dataLauncherFunctions)
            {
                // An empty Code marks a function that has not been stored yet.
                if (dataLauncherFunction.Code == string.Empty)
                {
                    table["U_BOY_NAME"].ValueAsString = dataLauncherFunction.Name;
                    table["U_BOY_FILE"].ValueAsString = dataLauncherFunction.File;
                    table["U_BOY_ARG"].ValueAsString = dataLauncherFunction.Args;

                    if (!table.AddWithAutoCode(true))
                    {
                        throw new Exception(GetLastError.ErrorDescription);
                    }
                }
                else
                {
                    // A code that is no longer in the table is skipped without error.
                    if (table.GetByKey(dataLauncherFunction.Code))
                    {
                        table["U_BOY_NAME"].ValueAsString = dataLauncherFunction.Name;
                        table["U_BOY_FILE"].ValueAsString = dataLauncherFunction.File;
                        table["U_BOY_ARG"].ValueAsString = dataLauncherFunction.Args;

                        if (!table.Update())
                        {
                            throw new Exception(GetLastError.ErrorDescription);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the element and its link rows, then closes the gap in the order.
        /// </summary>
        public static void RemoveElement(string code, int sort, string key, string formType)
        {
            DataLayer.ExecuteCommand("DELETE FROM [@BOY_BUTTONS_DL] WHERE Code = '" + EscapeSql(code) + "'");
            DataLayer.ExecuteCommand("DELETE FROM [@BOY_BUTTONS_DLAF] WHERE U_BOY_DATA = '" + EscapeSql(code) + "'");

            // With sorts 1, 2, 3, 4 and sort 2 removed, the rows at 3 and 4 become 2 and 3; only
            // rows with the same key and form type shift.
            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT-1 WHERE U_BOY_SORT>'" + sort + "' AND U_BOY_KEY='" + EscapeSql(key) + "' AND U_BOY_TYPE='" + EscapeSql(formType) + "'");
        }

        /// <summary>
        /// Swaps the element with the one before it: element at 3 and neighbour at 2 end at 2 and
        /// 3. The neighbour is raised first; reversing the two statements would let the neighbour
        /// update also match the element, already at sort-1, and raise both.
        /// </summary>
        public static void MoveElementUp(int sort, string key, string formType, string code)
        {
            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT+1 WHERE U_BOY_SORT='" + (sort - 1) + "' AND U_BOY_KEY='" + EscapeSql(key) + "' AND U_BOY_TYPE='" + EscapeSql(formType) + "'");

            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT-1 WHERE Code='" + EscapeSql(code) + "'");
        }

        /// <summary>
        /// Highest U_BOY_SORT among the elements of one key and form type.
        /// </summary>
        public static int GetMaxElementSort(string key, string formType)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger("SELECT MAX(U_BOY_SORT) FROM [@BOY_BUTTONS_DL] WHERE U_BOY_KEY='" + EscapeSql(key) + "' AND U_BOY_TYPE='" + EscapeSql(formType) + "'");
        }

        /// <summary>
        /// Mirror of MoveElementUp: the neighbour at sort+1 is lowered before the element is
        /// raised, so the first update cannot match the element itself.
        /// </summary>
        public static void MoveElementDown(int sort, string key, string formType, string code)
        {
            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT-1 WHERE U_BOY_SORT='" + (sort + 1) + "' AND U_BOY_KEY='" + EscapeSql(key) + "' AND U_BOY_TYPE='" + EscapeSql(formType) + "'");

            DataLayer.ExecuteCommand("UPDATE [@BOY_BUTTONS_DL] SET U_BOY_SORT = U_BOY_SORT+1 WHERE Code='" + EscapeSql(code) + "'");
        }

        /// <summary>
        /// Runs the function's file with every "$data" in its argument template replaced by data,
        /// then trimmed; template "/open $data " with data 123 gives "/open 123". An unknown
        /// function code runs nothing.
        /// </summary>
        public static void LaunchDataLauncherFunction(string function, string data)
        {
            var command = "SELECT U_BOY_FILE, U_BOY_ARG FROM [@BOY_BUTTONS_DLF] WHERE Code='" + EscapeSql(function) + "'";

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecord(command);

            try
            {
                if (records.HasRow)
                {
                    var file = records.GetValueAsString("U_BOY_FILE");
                    var arguments = records.GetValueAsString("U_BOY_ARG").Replace("$data", data).Trim();
                    ExternalLauncher.Run(file, arguments);
                }
            }
            finally
            {
                records.Close();
            }
        }

        /// <summary>
        /// Maps function Code to name for each function linked to the element; Dictionary.Add
        /// throws if the join returns the same function Code twice.
        /// </summary>
        public static Dictionary<string, string> GetFunctionsFromDataLauncherElement(string code)
        {
            var functions = new Dictionary<string, string>();

            var command = "SELECT T1.Code, T1.U_BOY_NAME FROM [@BOY_BUTTONS_DLAF] T0 JOIN [@BOY_BUTTONS_DLF] T1 ON T1.Code=T0.U_BOY_FUNK WHERE T0.U_BOY_DATA = '" + EscapeSql(code) + "'";

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(command);

            try
            {
                foreach (var record in records.Rows)
                {
                    functions.Add(record.GetValueAsString("Code"), record.GetValueAsString("U_BOY_NAME"));
                }
            }
            finally
            {
                records.Close();
            }

            return functions;
        }

        /// <summary>
        /// Removes every link row of the element; the functions themselves stay.
        /// </summary>
        public static void DeleteOldTiedFunctions(string lineToEdit)
        {
            DataLayer.ExecuteCommand(string.Format("DELETE FROM [@{0}] WHERE U_{1}='{2}'", "BOY_BUTTONS_DLAF", "BOY_DATA", EscapeSql(lineToEdit)));
        }

        /// <summary>
        /// Same MAX query as GetMaxElementSort, with the arguments given as form type, then key.
        /// </summary>
        public static int GetMaxSort(string parentFormType, string parentFormKey)
        {
            return
                DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(
                    string.Format("SELECT MAX(U_{0}) FROM [@{1}] WHERE U_{2}='{3}' AND U_{4}='{5}'", "BOY_SORT", "BOY_BUTTONS_DL", "BOY_TYPE", EscapeSql(parentFormType), "BOY_KEY", EscapeSql(parentFormKey)));
        }

        /// <summary>
        /// Maps every stored function's Code to its name, including functions with an empty name.
        /// </summary>
        public static Dictionary<string, string> GetAllFunctions()
        {
            var functions = new Dictionary<string, string>();
            const string Query = "SELECT Code,U_BOY_NAME, 'N' FROM [@BOY_BUTTONS_DLF]";

            var records = DataLayerHelper.GetBestPossibleDataLayerInstance().GetRecords(Query);

            try
            {
                foreach (var record in records.Rows)
                {
                    functions.Add(record.GetValueAsString("Code"), record.GetValueAsString("U_BOY_NAME"));
                }
            }
            finally
            {
                records.Close();
            }

            return functions;
        }

        /// <summary>
        /// Counts link rows that tie this function to this element; zero means they are not linked.
        /// </summary>
        public static int GetNumberOfRecordsForFunctionAndLine(string lineCodeToEdit, string functionCode)
        {
            var query = string.Format("SELECT COUNT(*) FROM [@{0}] WHERE U_{1}='{2}' AND U_{3}='{4}'", "BOY_BUTTONS_DLAF", "BOY_FUNK", EscapeSql(functionCode), "BOY_DATA", EscapeSql(lineCodeToEdit));
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(query);
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside the quoted SQL literal; null stays
        /// null, and string formatting or concatenation turns it into an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
