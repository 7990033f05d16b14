/*
 * Settings for one search provider: code, name, and active and default flags.
 */
namespace QuickCreate.Model
{
    public class ProviderConfiguration
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public bool IsActive { get; set; }
        public bool IsDefault { get; set; }
    }
}
