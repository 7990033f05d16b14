/*
 * Holds one row of the data table BOY_D2, pairing a condition result with the function and
 * function to execute chosen for it, readable by anyone but set only through the constructor.
 */
using SBO;

namespace RightClickMenuCreator.Model
{
	[B1Data("BOY_D2")]
	public class SqlConditionResult : IB1Object
	{
		[B1DataColumn("BOY_D2B")]
		public string ConditionResult { get; private set; }

		[B1DataColumn("BOY_D2C")]
		public string Function { get; private set; }

		[B1DataColumn("BOY_D2D")]
		public string FunctionToExecute { get; private set; }

		public SqlConditionResult(string conditionResult, string function, string functionToExecute)
		{
			ConditionResult = conditionResult;
			Function = function;
			FunctionToExecute = functionToExecute;
		}

		public SqlConditionResult()
		{
		}
	}
}
