/*
 * Division node of the scripter. It supplies "/" to ArithmeticRootExpression for decimals and
 * integers, and rejects strings with an exception naming the operator and both operands.
 */
using System;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
   public class ExpressionDivide : ArithmeticRootExpression
   {
      public ExpressionDivide(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1)
      { }
      protected override decimal DecimalOperation(decimal a, decimal b)
      {
         return a/b;
      }

      protected override int IntegerOperation(int a, int b)
      {
         // Integer division truncates toward zero, so 7/2 is 3 and -7/2 is -3. A zero divisor
         // throws DivideByZeroException, as it does for decimals.
         return a/b;
      }

      protected override string StringOperation(string a, string b)
      {
          throw new Exception(string.Format("Operation: {0} can not handle {1} and {2}", OperationName(), a, b));
      }

      protected override string OperationName()
      {
         return "/";
      }
   }
}
