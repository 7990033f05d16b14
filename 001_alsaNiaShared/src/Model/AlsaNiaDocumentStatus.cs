/*
 * Document states starting at None = 1, so Authorized is 2 through AuthorizationExpired at 6; an
 * unset value of 0 names none of them.
 */
namespace alsaNia.Shared.Model
{
    public enum AlsaNiaDocumentStatus
    {
        None = 1,
        Authorized,
        Settled,
        Refunded,
        Void,
        AuthorizationExpired
    }
}
