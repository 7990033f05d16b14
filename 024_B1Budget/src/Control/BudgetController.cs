/*
 * Reads budgets through the data layer and shapes them for display, and writes them back either
 * through batch add and update calls or through direct SQL delete commands. GetAllBudgets is the
 * only read path, and GetAllBudgetsAsValidValues and GetBudgetByCode both build on it, so each of
 * them runs a fresh full read. RemoveBudgets deletes a budget's dependent rows before the budget
 * row itself. AddBudgets and UpdateBudgets check the batch results and throw on the first error
 * they find.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.Model;
using SBO;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;

namespace B1Budget.Control
{
    /// <summary>
    /// Provides support for managing budget data.
    /// </summary>
    public static class BudgetController
    {
        /// <summary>
        /// Gets all budgets defined.
        /// </summary>
        /// <returns>List with <see cref="Budget"/> objects.</returns>
        public static IEnumerable<Budget> GetAllBudgets()
        {
            // A data-layer instance is fetched and all budget records are read on every call, with
            // no caching.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<Budget>().GetRecords();
        }
        /// <summary>
        /// Gets all budgets defined as valid values.
        /// </summary>
        /// <returns>Dictionary with the budget code as key and a display text as value.</returns>
        public static Dictionary<string, string> GetAllBudgetsAsValidValues()
        {
            var result = new Dictionary<string, string>();

            foreach (Budget budget in GetAllBudgets())
            {
                string displayValue = budget.Name;

                // The label is "Name - type text - Year". For example, a budget named Sales of
                // type Item becomes "Sales - " followed by the translated Item text and then " - "
                // and its year. A type not listed here throws, which aborts the whole dictionary.
                switch (budget.BudgetType)
                {
                    case BudgetType.BusinessPartnerGroup:
                        displayValue += string.Format(" - {0}", SboTranslation.BusinessPartnerGroup);
                        break;
                    case BudgetType.BusinessPartner:
                        displayValue += string.Format(" - {0}", SboTranslation.BusinessPartner);
                        break;
                    case BudgetType.ItemGroup:
                        displayValue += string.Format(" - {0}", SboTranslation.ItemGroup);
                        break;
                    case BudgetType.Item:
                        displayValue += string.Format(" - {0}", SboTranslation.Item);
                        break;
                    case BudgetType.GlAccount:
                        displayValue += string.Format(" - {0}", SboTranslation.GlAccount);
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }

                displayValue += string.Format(" - {0}", budget.Year);


                // Dictionary.Add throws if two budgets share a code, so codes must be unique.
                result.Add(budget.Code, displayValue);
            }

            return result;
        }
        public static Budget GetBudgetByCode(string budgetCode)
        {
            // The full list is loaded and scanned in order, and null is returned when no code
            // matches.
            return GetAllBudgets().FirstOrDefault(budget => budget.Code == budgetCode);
        }

        /// <summary>
        /// Removes the budgets that have the given budget codes.
        /// </summary>
        /// <param name="budgetCodes">The budget codes.</param>
        public static void RemoveBudgets(IEnumerable<string> budgetCodes)
        {
            foreach (string budgetCode in budgetCodes)
            {
                // Single quotes are doubled so the code can sit inside the quoted SQL literal, for
                // example O'Neil becomes O''Neil.
                string safeBudgetCode = EscapeSqlValue(budgetCode);

                // Month rows go first, then entry rows, then the budget row, so no remaining row
                // still points at a removed parent. This method runs no transaction, so an
                // exception stops the loop with earlier codes already deleted.
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@BOY_90_BUD_ENTRY_M] WHERE U_BOY_ENTRY_FK IN (SELECT Code FROM [@BOY_90_BUD_ENTRY] WHERE U_BOY_BUDGET_FK = '{0}')", safeBudgetCode));
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@BOY_90_BUD_ENTRY] WHERE U_BOY_BUDGET_FK = '{0}'", safeBudgetCode));
                DataLayer.ExecuteCommand(string.Format("DELETE FROM [@BOY_90_BUD] WHERE Code = '{0}'", safeBudgetCode));

                GC.Collect();
            }
        }

        public static void UpdateBudgets(IEnumerable<Budget> budgets)
        {
            IEnumerable<DatabaseOperationResult> batchOperation;

            batchOperation = new B1UserTableBatchController().Update(budgets);

            // Only the first error result is reported. Its Source is cast to Budget, and the
            // message adds the last error text.
            foreach (DatabaseOperationResult result in batchOperation)
            {
                if (result.ResultType == DatabaseOperationResultType.Error)
                {
                    Budget budget = (Budget)result.Source;

                    throw new Exception(string.Format("Could not update budget with code: {0} ({1})", budget.Code, GetLastError.ErrorNumberAndDescription));
                }
            }
        }

        public static void AddBudgets(IEnumerable<Budget> budgets)
        {
            IEnumerable<DatabaseOperationResult> batchOperation;

            batchOperation = new B1UserTableBatchController().Add(budgets, true);

            foreach (DatabaseOperationResult result in batchOperation)
            {
                if (result.ResultType == DatabaseOperationResultType.Error)
                {
                    Budget budget = (Budget)result.Source;

                    throw new Exception(string.Format("Could not add budget with code: {0} ({1})", budget.Code, GetLastError.ErrorNumberAndDescription));
                }
            }
        }

        /// <summary>
        /// A null value stays null. Otherwise only single quotes are changed.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
