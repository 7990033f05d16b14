/*
 * Declares mapping a Gateways enum value to a name string.
 */
using alsaNia.Shared.Model;

namespace alsaNia.Shared.Interfaces
{
    public interface IGatewayNameController
    {
        string GetGatewayName(Gateways gateway);
    }
}
