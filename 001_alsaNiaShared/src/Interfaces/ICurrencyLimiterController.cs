/*
 * Declares one parameterless call that returns a list of currency strings for the gateway.
 */
using System.Collections.Generic;
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface ICurrencyLimiterController
    {
        List<string> GetCurrencyLimitationForGateway();
    }
}
