/*
 * Multiplication node of the scripter. It supplies "*" to ArithmeticRootExpression for decimals
 * and integers, and rejects strings with an exception naming the operator and both operands.
 */
using System;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
   public class ExpressionMultipli : ArithmeticRootExpression
   {
       public ExpressionMultipli(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1)
      { }
      protected override decimal DecimalOperation(decimal a, decimal b)
      {
         // A decimal product outside the decimal range throws OverflowException.
         return a * b;
      }

      protected override int IntegerOperation(int a, int b)
      {
         return a * b;
      }

      protected override string StringOperation(string a, string b)
      {
          throw new Exception(string.Format("Operation: {0} can not handle {1} and {2}", OperationName(), a, b));
      }

      protected override string OperationName()
      {
         return "*";
      }
   }
}
