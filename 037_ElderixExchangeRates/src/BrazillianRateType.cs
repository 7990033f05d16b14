namespace Elderix.ExchangeRates
{
    /// <summary>Which column of the Brazilian central bank's closing file is read.</summary>
    public enum BrazillianRateType
    {
        PurchaseRate,
        SalesRate
    }
}
