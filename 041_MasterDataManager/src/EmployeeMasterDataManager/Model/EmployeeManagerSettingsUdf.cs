/*
 * Holds the user-defined field values to apply, as a list of Udf entries set once in the
 * constructor.
 */
using System.Collections.Generic;
using static SBO.Businesslogic.UdfHelper;

namespace MasterDataManager.EmployeeMasterDataManager.Model
{
    public class EmployeeManagerSettingsUdf
    {
        public List<Udf> Udfs { get; private set; }

        public EmployeeManagerSettingsUdf(List<Udf> udfs)
        {
            Udfs = udfs;
        }
    }
}
