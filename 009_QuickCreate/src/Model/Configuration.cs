/*
 * Pairs the business partner quick-create settings with the item quick-create setting. Both are
 * set in the constructor and are read-only afterwards.
 */
namespace QuickCreate.Model
{
    public class Configuration
    {
        public BpConfiguration QuickCreate { get; private set; }
        public ConfigurationItem QuickCreateItem { get; private set; }

        public Configuration(BpConfiguration quickCreate, ConfigurationItem quickCreateItem)
        {
            QuickCreate = quickCreate;
            QuickCreateItem = quickCreateItem;
        }
    }
}
