/*
 * Version0 is 0 and Version1 is 1 implicitly, so an unset value is Version0.
 */
namespace alsaNia.Shared.Model
{
    public enum EncryptionVersion
    {
        Version0, Version1
    }
}
