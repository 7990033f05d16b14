namespace Elderix.ExchangeRates.Oanda
{
    /// <summary>Which side of the quote the Oanda download returns.</summary>
    public enum OandaRateType
    {
        Ask,
        Bid
    }
}
