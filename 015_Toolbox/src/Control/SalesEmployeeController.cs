using SBO.DataAccess;

namespace Toolbox.Control
{
    /// <summary>
    /// The sales employee of the logged-on user (OHEM.salesPrson of the employee linked to the
    /// user), read once and kept until Refresh.
    /// </summary>
    internal static class SalesEmployeeController
    {
        private static bool _loaded;
        private static int? _salesEmployeeCode;

        public static int? GetSalesEmployeeCodeForCurrentUser()
        {
            if (!_loaded)
            {
                var command = new DataLayerCommand(
                    "SELECT T0.salesPrson FROM OHEM T0 INNER JOIN OUSR T1 ON T1.USERID = T0.userId " +
                    "WHERE T1.USER_CODE = @userCode AND T0.salesPrson IS NOT NULL");
                command.AddParameter("@userCode", SBO.DI.Connection.SboCompany.UserName);
                var codes = DataLayerHelper.GetBestPossibleDataLayerInstance().GetListOfIntegers(command);
                _salesEmployeeCode = codes.Count > 0 ? codes[0] : (int?)null;
                _loaded = true;
            }

            return _salesEmployeeCode;
        }

        public static void Refresh()
        {
            _loaded = false;
        }
    }
}
