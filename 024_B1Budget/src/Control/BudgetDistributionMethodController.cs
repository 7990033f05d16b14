using System;
using System.Collections.Generic;
using System.Linq;
using B1Budget.LRF;
using B1Budget.Model;
using Elderix.Utilities;
using SBO;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;

namespace B1Budget.Control
{
    /// <summary>
    /// Provides support for managing budget distribution data.
    /// </summary>
    public static class BudgetDistributionMethodController
    {
        #region Constants

        /// <summary>
        /// Negative so it can never collide with a stored DocEntry; it marks manual distribution in
        /// choose lists.
        /// </summary>
        public const int ManualDistributionMethodKey = -1;

        #endregion

        #region get methods

        /// <summary>
        /// Gets the default distribution.
        /// </summary>
        /// <returns></returns>
        public static BudgetDistributionMethod GetDefaultBudgetDistribution()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<BudgetDistributionMethod>()
                .GetRecordByKey("U_BOY_DFLT", "Y");
        }

        /// <summary>
        /// Gets the budget distribution from the key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static BudgetDistributionMethod GetBudgetDistributionFromKey(int key)
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<BudgetDistributionMethod>().GetRecordByKey("DocEntry", key);
        }

        /// <summary>
        /// Gets all defined budget distribution methods.
        /// </summary>
        /// <returns></returns>
        private static IEnumerable<BudgetDistributionMethod> GetBudgetDistributionMethods()
        {
            return DataLayerHelper.GetBestPossibleDataLayerInstance().ObjectGenerator<BudgetDistributionMethod>().GetRecords();
        }

        /// <summary>
        /// Gets an empty budget distribution object representing manual distribution in the choose list.
        /// </summary>
        /// <returns></returns>
        public static BudgetDistributionMethod GetEmptyDistributionMethod()
        {
            // Total is zero, so GetMonthDistribution gives factor zero and places the whole total
            // in the last month.
            return new B1Budget.Model.BudgetDistributionMethod(ManualDistributionMethodKey, "Empty", 0,
                                                   new decimal[] { 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m, 0m });
        }

        /// <summary>
        /// Gets all budget distribution methods as valid values.
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetDistributionMethodsAsValidValues()
        {
            // ToDictionary throws on a duplicate key, so DocEntry values must be unique, which the
            // database key ensures.
            return GetBudgetDistributionMethods().ToDictionary(budgetDistributionMethod => budgetDistributionMethod.Key.ToString(),
                                                                       budgetDistributionMethod => budgetDistributionMethod.Name);
        }

        /// <summary>
        /// Gets the month distribution for the given method with the given total.
        /// </summary>
        /// <param name="distributionMethod">The distribution method.</param>
        /// <param name="totalValue">The total value.</param>
        /// <exception cref="System.ArgumentNullException">distributionMethod</exception>
        /// <returns></returns>
        public static decimal[] GetMonthDistribution(BudgetDistributionMethod distributionMethod, decimal totalValue)
        {
            if (distributionMethod == null)
            {
                throw new ArgumentNullException("distributionMethod");
            }


            var distributionOfTotal = new decimal[12];
            decimal factor;
            decimal totalDisitributed;
            decimal restAmount;

            factor = 0m;

            // A zero pattern total would divide by zero; factor stays zero and every month rounds
            // to zero.
            if (distributionMethod.Total != 0)
            {
                // The pattern is scaled so its months sum to the requested total, e.g. total 1200
                // over the pattern 1..12 (sum 78) gives factor about 15.3846 and January 15.38.
                factor = totalValue / distributionMethod.Total;
            }

            totalDisitributed = 0m;

            for (int i = 0; i < 12; i++)
            {
                // Each month is rounded to two decimals on its own, so the sum can drift a few
                // cents from the total.
                distributionOfTotal[i] = Math.Round(distributionMethod.Months[i] * factor, 2);

                totalDisitributed = totalDisitributed + distributionOfTotal[i];
            }

            restAmount = totalValue - totalDisitributed;

            // The rounding remainder is pushed into December so the twelve months add up exactly
            // to the given total; with a zero-total pattern December gets the whole amount.
            if (restAmount != 0) // Du skal ikke komme længere end til totalen opgivet af brugeren.
            {
                distributionOfTotal[11] = Math.Round(distributionOfTotal[11] + restAmount, 2);
            }

            return distributionOfTotal;
        }

        /// <summary>
        /// Validates the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="total">The total.</param>
        /// <param name="monthTotal">The month total.</param>
        /// <returns></returns>
        public static ValidationResult Validate(string name, decimal total, decimal monthTotal)
        {
            var errorMessages = new ValidationResult();

            if (string.IsNullOrEmpty(name))
            {
                errorMessages.Add(new ValidationResultEntry(Translation.NoNameEntered));
            }

            // A zero total is refused because GetMonthDistribution could then spread nothing by
            // pattern.
            if (total == 0)
            {
                errorMessages.Add(new ValidationResultEntry(Translation.TotalCannotBeZero));
            }

            // The stored total must equal the sum of its months, since the total is the divisor
            // used when scaling.
            if (total != monthTotal)
            {
                errorMessages.Add(new ValidationResultEntry(Translation.MonthlyTotalDoesNotMatchTotal));
            }

            return errorMessages;
        }
        #endregion

        #region set methods

        /// <summary>
        /// Updates the default budget to the given distribution.
        /// </summary>
        /// <param name="docEntry">The doc entry.</param>
        public static void SetAsDefault(int docEntry)
        {
            Transactions.Start();

            try
            {
                // All rows are cleared first and one is then set, inside one transaction, so
                // exactly one method stays default; a rollback keeps the old default if either
                // command fails.
                DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1} = 'N'", "BOY_90_BUD_DIS", "BOY_DFLT"));
                // If docEntry matches no row, the commit leaves no default at all and
                // GetDefaultBudgetDistribution finds nothing.
                DataLayer.ExecuteCommand(string.Format("UPDATE [@{0}] SET U_{1} = 'Y' WHERE DocEntry = {2}", "BOY_90_BUD_DIS", "BOY_DFLT", docEntry));

                GC.Collect();

                Transactions.EndAndCommit();
            }
            catch (Exception)
            {
                Transactions.EndAndRollback();

                throw;
            }
        }

        /// <summary>
        /// Gets the number of usages for the given entry.
        /// </summary>
        /// <param name="docEntry">The doc entry.</param>
        /// <returns></returns>
        public static int GetNumberOfUsagesForEntry(int docEntry)
        {
            // Counts budget entries that point to this method, used to stop a method in use from
            // being removed.
            return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(string.Format("SELECT COUNT(*) AS 'Count' FROM [@BOY_90_BUD_ENTRY] WHERE U_BOY_DMETHOD = {0}", docEntry));
        }

        /// <summary>
        /// Sets up some default distribution methods.
        /// </summary>
        public static void SetupDefaultDistributionsMethods()
        {
            B1Budget.Model.BudgetDistributionMethod defaultMethod;
            B1Budget.Model.BudgetDistributionMethod ascendingMethod;
            B1Budget.Model.BudgetDistributionMethod descendingMethod;

            // Hvis der slet ikke findes nogen metoder så opret nogle defaults.
            if (!DataLayerHelper.GetBestPossibleDataLayerInstance().HasRows("@BOY_90_BUD_DIS"))
            {
                // Each stored total equals the sum of its months, 12 for equal and 78 for 1 to 12,
                // as Validate requires; names are cut to 100 characters to fit the field.
                defaultMethod = new B1Budget.Model.BudgetDistributionMethod(0, StringHelper.ShortenString(Translation.Equal, 100), 12, new decimal[] { 1m, 1m, 1m, 1m, 1m, 1m, 1m, 1m, 1m, 1m, 1m, 1m }) { Default = true };
                ascendingMethod = new B1Budget.Model.BudgetDistributionMethod(0, StringHelper.ShortenString(Translation.AscendingOrder, 100), 78, new decimal[] { 1m, 2m, 3m, 4m, 5m, 6m, 7m, 8m, 9m, 10m, 11m, 12m });
                descendingMethod = new B1Budget.Model.BudgetDistributionMethod(0, StringHelper.ShortenString(Translation.DescendingOrder, 100), 78, new decimal[] { 12m, 11m, 10m, 9m, 8m, 7m, 6m, 5m, 4m, 3m, 2m, 1m });

                B1UserObject.AddUdoEntry(defaultMethod);
                B1UserObject.AddUdoEntry(ascendingMethod);
                B1UserObject.AddUdoEntry(descendingMethod);
            }
        }

        #endregion
    }
}
