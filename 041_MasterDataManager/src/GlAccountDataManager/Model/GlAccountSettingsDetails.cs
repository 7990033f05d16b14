/*
 * Holds the detail-level settings for a G/L account: a category source string, a numeric category
 * and a relevant-to-budget value kept as an int. The constructor stores each value as passed.
 */
namespace MasterDataManager.GlAccountDataManager.Model
{
    public class GlAccountSettingsDetails
    {
        public string CategorySource { get; set; }
        public int Category { get; set; }
        public int RelevantToBudget { get; set; }

        public GlAccountSettingsDetails(string categorySource, int category, int relevantToBudget)
        {
            CategorySource = categorySource;
            Category = category;
            RelevantToBudget = relevantToBudget;
        }
    }
}
