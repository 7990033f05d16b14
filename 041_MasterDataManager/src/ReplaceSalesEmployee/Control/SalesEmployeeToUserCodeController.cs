/*
 * Looks up the user linked to a sales employee in the employee master table with a parameterized
 * query and returns the value as an integer.
 */
using SBO.DataAccess;

namespace MasterDataManager.ReplaceSalesEmployee.Control
{
	public static class SalesEmployeeToUserCodeController
	{
		public static int GetUserCodeFromSalesEmployeeBasedOnEmployeeMasterData(int salesPersonCode)
		{
			const string qry = "SELECT T0.userId FROM OHEM T0 WHERE salesPrson = @SlpCode";

			var cmd = new DataLayerCommand(qry);
			cmd.AddParameter("@SlpCode", salesPersonCode);

			return DataLayerHelper.GetBestPossibleDataLayerInstance().GetValueAsInteger(cmd);
		}
	}
}
