/*
 * Authorization modes with explicit values 0 to 3; an unset value is DoNothing.
 */
namespace alsaNia.Shared.Model
{
    public enum AuthorizationTypes
    {
        DoNothing = 0,
        Popup = 1,
        Automatic = 2,
        AsConfiguration = 3
    }
}
