/*
 * Strings at least length long are cut to length - 1 characters, so "abcde" with 5 gives "abcd";
 * shorter strings are returned unchanged.
 */
namespace QuickCreate.Model.Nnm
{
    public static class StringHelper
    {
        public static string TruncateString(this string stringval, int length)
        {
            return stringval.Length >= length ? stringval.Substring(0, length - 1) : stringval;
        }
    }
}
