/*
 * Lists how a markup is applied; None is 0, the default value.
 */
namespace alsaNia.Shared.Model
{
    public enum MarkupType
    {
        None = 0,
        Amount = 1,
        Percent = 2
    }
}
