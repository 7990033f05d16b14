/*
 * Holds a SQL condition as query text plus a list of result lines, each pairing a condition result
 * with a universal function.
 */
namespace ValidationSystem.Model
{
    using System.Collections.Generic;

    public class ValidationConfigSqlCondition
    {
        #region Constructors and Destructors

        public ValidationConfigSqlCondition(string sql, List<ValidationConfigLine> conditionResults)
        {
            this.Sql = sql;
            this.ConditionResults = conditionResults;
        }

        #endregion

        #region Properties

        public string Sql { get; set; }

        public List<ValidationConfigLine> ConditionResults { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts with an empty list rather than null, so lines can be added at once.
        /// </summary>
        public static ValidationConfigSqlCondition CreateEmptyInstance()
        {
            string sql = string.Empty;
            var conditionResults = new List<ValidationConfigLine>();
            return new ValidationConfigSqlCondition(sql, conditionResults);
        }

        #endregion
    }
}
