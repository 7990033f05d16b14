/*
 * Settlement actions numbered 1 to 3; an unset value of 0 names none of them.
 */
namespace alsaNia.Shared.Model
{
    public enum GatewaySettlementAction
    {
        Cancel = 1,
        SettlementForAuthorization = 2,
        Settlement = 3
    }
}
