/*
 * Holds a pair of source and target strings that are set once by the constructor and only read
 * afterwards.
 */
namespace SBO.Businesslogic
{
    public class LogInstanceTableReplace
    {
        public string Source { get; private set; }
        public string Target { get; private set; }

        public LogInstanceTableReplace(string source, string target)
        {
            Source = source;
            Target = target;
        }
    }
}
