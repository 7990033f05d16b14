/*
 * Groups the settings for G/L account handling into one object: header and detail values, advanced
 * settings, user-defined field settings and a flag for using transactions. The constructor only
 * stores each argument as given, without checks or defaults, so any of the objects may be null.
 */
using MasterDataManager.SharedMasterData.Model;

namespace MasterDataManager.GlAccountDataManager.Model
{
    public class GlAccountSettings
    {
        public GlAccountSettingsHeader GlAccountHeader { get; set; }
        public GlAccountSettingsDetails GlAccountDetails { get; set; }
        public SettingsAdvanced Advanced { get; set; }
        public ManagerSettingsUdf Udfs { get; set; }
        public bool UseTransactions { get; set; }

        public GlAccountSettings(GlAccountSettingsHeader glAccountHeader, GlAccountSettingsDetails glAccountDetails, SettingsAdvanced advanced, ManagerSettingsUdf udfs, bool useTransactions)
        {
            GlAccountHeader = glAccountHeader;
            GlAccountDetails = glAccountDetails;
            Advanced = advanced;
            Udfs = udfs;
            UseTransactions = useTransactions;
        }
    }
}
