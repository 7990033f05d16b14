/*
 * Turns every occurrence of $PIPE$, in any letter case, into a '|' character; for example,
 * 'a$pipe$b' becomes 'a|b'.
 */
using System.Text.RegularExpressions;

namespace Shared.Control
{
    public static class PipeCharController
    {
        public const string Keyword = "$PIPE$";

        public static string ReplacePipe(string input)
        {
            if (Regex.IsMatch(input, "\\$PIPE\\$", RegexOptions.IgnoreCase))
            {
                input = Regex.Replace(input, "\\$PIPE\\$", "|", RegexOptions.IgnoreCase);
            }
            return input;
        }
    }
}
