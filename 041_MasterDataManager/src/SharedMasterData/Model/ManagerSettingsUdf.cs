/*
 * Wraps a list of UdfHelper.Udf entries, keeping the caller's list itself, so later additions to
 * it show here.
 */
namespace MasterDataManager.SharedMasterData.Model
{
    using System.Collections.Generic;

    using SBO.Businesslogic;

    public class ManagerSettingsUdf
    {
        public List<UdfHelper.Udf> Udfs { get; private set; }

        public ManagerSettingsUdf(List<UdfHelper.Udf> udfs)
        {
            Udfs = udfs;
        }
    }
}
