/*
 * Pairs a condition result string with a universal function string; a SQL condition keeps a list
 * of these lines.
 */
namespace ValidationSystem.Model
{
    using SBO.Businesslogic;

    public class ValidationConfigLine
    {
        #region Constructors and Destructors

        public ValidationConfigLine(string conditionResult, string universalFunction)
        {
            this.ConditionResult = conditionResult;
            this.UniversalFunction = universalFunction;
        }

        #endregion

        #region Properties

        public string ConditionResult { get; set; }

        public string UniversalFunction { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Both strings start empty rather than null.
        /// </summary>
        public static ValidationConfigLine CreateEmptyLine()
        {
            return new ValidationConfigLine(string.Empty, string.Empty);
        }

        #endregion
    }
}
