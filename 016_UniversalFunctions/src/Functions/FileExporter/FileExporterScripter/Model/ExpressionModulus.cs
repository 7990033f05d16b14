/*
 * Remainder operator. Example: "7" % "2" gives "1" on the int path, and "7.5" % "2" gives "1.5" on
 * the decimal path. The sign follows the left operand, so "-7" % "3" gives "-1". A zero right
 * operand throws DivideByZeroException, and non-numeric operands throw from StringOperation.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class ExpressionModulus : ArithmeticRootExpression
    {
        public ExpressionModulus(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }
        protected override decimal DecimalOperation(decimal a, decimal b)
        {
            return a % b;
        }

        protected override int IntegerOperation(int a, int b)
        {
            return a % b;
        }

        protected override string StringOperation(string a, string b)
        {
            throw new Exception(String.Format("Operation: {0} can not handle {1} and {2}", OperationName(), a, b));
        }

        protected override string OperationName()
        {
            return "%";
        }
    }
}
