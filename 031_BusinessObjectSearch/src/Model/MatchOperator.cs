/*
 * Defines two match operators numbered from 1: And is 1, Or is 2.
 */
namespace BusinessObjectSearch.Model
{
    public enum MatchOperator
    {
        And = 1,
        Or,
    }
}
