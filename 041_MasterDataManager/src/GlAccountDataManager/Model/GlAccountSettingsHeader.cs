/*
 * Holds the header-level settings for a G/L account: confidential and account-type values stored
 * as ints, a project code, and a project-change flag. It also holds five dimension strings. The
 * constructor copies all nine arguments into settable properties without validation, so callers
 * get back exactly the values they passed, including nulls for unused dimensions.
 */
using SAPbobsCOM;

namespace MasterDataManager.GlAccountDataManager.Model
{
    public class GlAccountSettingsHeader
    {
        public int Confidential { get; set; }
        public int AccountType { get; set; }
        public string Project { get; set; }
        public bool ProjectChange { get; set; }
        public string Dimension1 { get; set; }
        public string Dimension2 { get; set; }
        public string Dimension3 { get; set; }
        public string Dimension4 { get; set; }
        public string Dimension5 { get; set; }

        public GlAccountSettingsHeader(int confidential, int accountType, string project, bool projectChange, string dimension1, string dimension2, string dimension3, string dimension4, string dimension5)
        {
            Confidential = confidential;
            AccountType = accountType;
            Project = project;
            ProjectChange = projectChange;
            Dimension1 = dimension1;
            Dimension2 = dimension2;
            Dimension3 = dimension3;
            Dimension4 = dimension4;
            Dimension5 = dimension5;
        }
    }
}
