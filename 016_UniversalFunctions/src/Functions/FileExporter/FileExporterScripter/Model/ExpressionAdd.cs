/*
 * Addition node of the scripter. It supplies the "+" behaviour to ArithmeticRootExpression,
 * summing decimals and integers and concatenating strings, so "1" + "2" gives "12" while 1 + 2
 * gives 3.
 */
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model
{
   public class ExpressionAdd : ArithmeticRootExpression
   {
      public ExpressionAdd(NodeRoot nodeRoot, RootExpression a0, RootExpression a1) : base(nodeRoot, a0, a1)
      { }

      protected override decimal DecimalOperation(decimal a, decimal b)
      {
         return a + b;
      }

      protected override int IntegerOperation(int a, int b)
      {
         return a + b;
      }

      protected override string StringOperation(string a, string b)
      {
         return a + b;
      }

      protected override string OperationName()
      {
         return "+";
      }
   }
}
