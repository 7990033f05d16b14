/*
 * Subtraction operator. Example: "5" - "7" gives "-2" on the int path, and "5" - "2.5" gives "2.5"
 * on the decimal path. If either operand is not numeric, StringOperation throws with both operands
 * in the message.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;
using System;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
    public class ExpressionSubstract : ArithmeticRootExpression
    {
        public ExpressionSubstract(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1) { }
        protected override decimal DecimalOperation(decimal a, decimal b)
        {
            return a - b;
        }

        protected override int IntegerOperation(int a, int b)
        {
            return a - b;
        }

        protected override string StringOperation(string a, string b)
        {
            throw new Exception(String.Format("Operation: {0} can not handle {1} and {2}", OperationName(), a, b));
        }

        protected override string OperationName()
        {
            return "-";
        }
    }
}
