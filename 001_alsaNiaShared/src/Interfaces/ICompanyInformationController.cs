/*
 * Declares two read-only company values: a local currency string and a DirectRate flag.
 */
namespace alsaNia.Shared.Interfaces
{
    public interface ICompanyInformationController
    {
        string GetLocalCurrency { get; }
        bool DirectRate { get; }
    }
}
