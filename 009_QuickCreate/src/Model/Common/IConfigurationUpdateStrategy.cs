using SBO.UI;

namespace QuickCreate.Model.Common
{
    /// <summary>
    /// Saves the credentials a provider configuration window shows, for the provider row with
    /// code ProviderId in @BOY_23_QCP.
    /// </summary>
    public interface IConfigurationUpdateStrategy
    {
        void UpdateConfiguration(B1Form form);

        string ProviderId { get; }
    }
}
