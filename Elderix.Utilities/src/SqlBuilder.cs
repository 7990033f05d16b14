using System.Text;

namespace Elderix.Utilities
{
    /// <summary>
    /// Builds an SQL text from fragments. Each appended fragment is followed by a line break, so
    /// callers can write clauses without leading or trailing spaces ("SELECT", "T0.DocEntry",
    /// "FROM OINV T0") and still get valid SQL.
    /// </summary>
    public class SqlBuilder
    {
        private readonly StringBuilder _sql = new StringBuilder();

        /// <summary>
        /// Appends the fragment, formatted with the arguments when there are any. Without
        /// arguments the text is taken as it is, so braces in it need no escaping.
        /// </summary>
        public SqlBuilder AppendFormat(string format, params object[] args)
        {
            _sql.Append(args == null || args.Length == 0 ? format : string.Format(format, args));
            _sql.AppendLine();
            return this;
        }

        public override string ToString()
        {
            return _sql.ToString();
        }
    }
}
