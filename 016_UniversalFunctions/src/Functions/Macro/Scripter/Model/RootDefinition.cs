/*
 * One named definition from a script: a name bound to an expression, flags marking a declaration
 * and a condition, and the source line, which is zero when the definition is made outside a
 * script. Only the expression can change after construction.
 */
namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    public class RootDefinition
    {
        #region Constructors

        public RootDefinition(string name, RootExpression expression, bool isDeclare, bool isCondition, int line)
        {
            Name = name;
            IsDeclare = isDeclare;
            Expression = expression;
            IsCondition = isCondition;
            Line = line;
        }

        /// <summary>
        /// A declaration outside any script line, as DataStore makes for the predefined stores.
        /// </summary>
        public RootDefinition(string name, RootExpression expression, bool isDeclare) : this(name, expression, isDeclare, false, 0)
        {
        }

        #endregion

        #region Public Properties

        public string Name { get; private set; }

        public RootExpression Expression { get; private set; }

        public bool IsDeclare { get; private set; }

        public bool IsCondition { get; private set; }

        public int Line { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Replaces the bound expression in place, so anything holding this RootDefinition sees the
        /// new expression on its next evaluation.
        /// </summary>
        public void UpdateExpression(RootExpression getExpression)
        {
            Expression = getExpression;
        }

        #endregion
    }
}
