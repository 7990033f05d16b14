/*
 * Holds one read-only flag saying whether item quick create is used.
 */
namespace QuickCreate.Model
{
    public class ConfigurationItem
    {
        public ConfigurationItem(bool use)
        {
            Use = use;
        }

        public bool Use { get; private set; }
    }
}
