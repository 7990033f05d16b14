namespace QuickCreate.Control.CompanyHouseUk
{
    /// <summary>
    /// A provider's settings row in @BOY_23_QCP.
    /// </summary>
    public interface IConfiguration
    {
    }

    /// <summary>
    /// Reads and saves one provider's settings row.
    /// </summary>
    public interface IConfigurationController
    {
        IConfiguration GetConfiguration();

        void UpdateConfiguration(IConfiguration configuration);
    }
}
