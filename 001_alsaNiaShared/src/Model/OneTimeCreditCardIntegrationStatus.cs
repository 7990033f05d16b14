/*
 * Import outcome codes; an unset field defaults to NotImported, value 0.
 */
namespace alsaNia.Shared.Model
{
    public enum OneTimeCreditCardIntegrationStatus
    {
        NotImported = 0,
        Success = 1,
        Error = 2
    }
}
