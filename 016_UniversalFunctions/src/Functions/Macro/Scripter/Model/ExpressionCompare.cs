/*
 * Six comparison nodes, for >, >=, ==, <=, < and !=, built on CompareRootExpression, which decides
 * the operand kind; each class fills in only the integer, decimal, date and string tests. The
 * ordering operators compare strings with CompareTo under the current culture, while equality and
 * inequality ignore case with the invariant culture. So "ABC" == "abc" is true, yet ordering still
 * tells the two apart by case.
 */
using System;
using UniversalFunctions.Functions.Macro.Scripter.Control;

namespace UniversalFunctions.Functions.Macro.Scripter.Model
{
    /// <summary>
    /// Greater-than node: for "10" and "9" the base class picks the integer test here and gets
    /// true; for "b" and "a" it reaches StringOp.
    /// </summary>
    public class ExpressionCompareGreaterThan : CompareRootExpression
    {
        #region Constructors

        public ExpressionCompareGreaterThan(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a > b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a > b;
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) > 0;
        }

        protected override bool StringOp(string a, string b)
        {
            // Uses current-culture ordering, so results for accented or mixed-case text depend on
            // the thread's culture.
            return a.CompareTo(b) > 0;
        }

        #endregion
    }

    public class ExpressionCompareGreaterThanOrEqual : CompareRootExpression
    {
        #region Constructors

        public ExpressionCompareGreaterThanOrEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a >= b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a >= b;
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            // The two Compare calls together mean Compare >= 0, so two equal dates give true.
            return DateTime.Compare(a, b) > 0 || DateTime.Compare(a, b)==0;
        }

        protected override bool StringOp(string a, string b)
        {
            return a.CompareTo(b) >= 0;
        }

        #endregion
    }

    /// <summary>
    /// Equality node. Integers, dates and decimals compare exactly, so "1.50" equals "1.5" through
    /// the decimal branch; only the string branch ignores case.
    /// </summary>
    public class ExpressionCompareEqual : CompareRootExpression
    {
        #region Constructors

        public ExpressionCompareEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a == b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a == b;
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) == 0;
        }

        protected override bool StringOp(string a, string b)
        {
            // Case-insensitive invariant comparison: "Yes" equals "YES".
            return a.Equals(b, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion
    }

    public class ExpressionCompareLessThanOrEqual : CompareRootExpression
    {
        #region Constructors

        public ExpressionCompareLessThanOrEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a <= b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a <= b;
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            // The two Compare calls together mean Compare <= 0, mirroring the >= node.
            return DateTime.Compare(a, b) < 0 || DateTime.Compare(a, b) == 0;
        }

        protected override bool StringOp(string a, string b)
        {
            return a.CompareTo(b) <= 0;
        }

        #endregion
    }

    public class ExpressionCompareLessThan : CompareRootExpression
    {
        #region Constructors

        public ExpressionCompareLessThan(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a < b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a < b;
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            // Strict less-than: two equal dates give false.
            return DateTime.Compare(a, b) < 0;
        }

        protected override bool StringOp(string a, string b)
        {
            return a.CompareTo(b) < 0;
        }

        #endregion
    }

    /// <summary>
    /// Not-equal node, the exact negation of ExpressionCompareEqual for every operand kind,
    /// including the case-insensitive string test, so "Yes" != "YES" is false.
    /// </summary>
    public class ExpressionCompareNotEqual : CompareRootExpression
    {
        #region Constructors

        public ExpressionCompareNotEqual(NodeRoot nodeRoot, RootExpression a0, RootExpression a1)
            : base(nodeRoot, a0, a1)
        {
        }

        #endregion

        #region Overrides

        protected override bool DecimalOperation(decimal a, decimal b)
        {
            return a != b;
        }

        protected override bool IntegerOperation(int a, int b)
        {
            return a != b;
        }

        protected override bool DateOperation(DateTime a, DateTime b)
        {
            return DateTime.Compare(a, b) != 0;
        }

        protected override bool StringOp(string a, string b)
        {
            return !a.Equals(b, StringComparison.InvariantCultureIgnoreCase);
        }

        #endregion
    }
}
