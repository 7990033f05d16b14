/*
 * Holds the universal function string of a rule that runs without a condition; the empty instance
 * carries an empty string rather than null.
 */
namespace ValidationSystem.Model
{
    public class ValidationConfigNoCondition
    {
        public string UniversalFunction { get; set; }

        public ValidationConfigNoCondition(string universalFunction)
        {
            this.UniversalFunction = universalFunction;
        }

        public static ValidationConfigNoCondition CreateEmptyInstance()
        {
            return new ValidationConfigNoCondition(string.Empty);
        }
    }
}
