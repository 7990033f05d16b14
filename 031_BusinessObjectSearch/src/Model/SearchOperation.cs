/*
 * Lists two filter operations numbered from 1: Equal is 1, Like is 2.
 */
namespace BusinessObjectSearch.Model
{
    public enum SearchOperation
    {
        Equal = 1,
        Like,
    }
}
