/*
 * Translates T-SQL into HANA SQL in three stages over one shared token list. Tokenizer cuts the
 * text into tokens, keeping spaces and comments so the written result keeps the caller's layout.
 * Node.Parse nests the tokens into a tree of parenthesised groups. Translator then changes that
 * tree in place, and Node.Write turns it back into text. The name spellings collected in
 * ConvertToHANA, and the alias set that Translator fills and then reads, are the state the steps
 * share, so the Translate steps must keep their order. Unbalanced parentheses or an unclosed
 * literal or bracket end the call with a FormatException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Elderix.TSQLToHANA
{
    /// <summary>
    /// Translates the T-SQL the add-on and its users write into HANA SQL: [name] and quoted names
    /// become "name", TOP n becomes LIMIT n, a SELECT without FROM reads FROM DUMMY, N'' literals
    /// lose the N, string concatenation with + becomes ||, table hints and dbo. go away, and the
    /// T-SQL functions without a HANA namesake are rewritten (ISNULL, LEN, GETDATE, DATEADD,
    /// DATEDIFF, CHARINDEX, CONVERT, DAY). With fixCasing every table and column name is quoted so
    /// HANA keeps its casing: tables upper case (as the client's catalog has them), columns as
    /// written, or as written in [brackets]/quotes elsewhere in the same query.
    /// </summary>
    public static class Converter
    {
        public static string ConvertToHANA(string tsql, bool fixCasing)
        {
            // Null, empty or blank input comes back unchanged, so a null query gives null rather
            // than an exception.
            if (string.IsNullOrWhiteSpace(tsql))
            {
                return tsql;
            }

            // Spaces and comments become tokens too, so writing the tree back reproduces the
            // original spacing except where a rewrite changes it.
            var tokens = Tokenizer.Tokenize(tsql);
            // Maps each name to the spelling it was first given in brackets or quotes, compared
            // without case. With [CardCode] in the query, a later bare cardcode is written as
            // "CardCode"; a later [CARDCODE] adds nothing, because the first spelling wins.
            var canonical = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (var token in tokens.Where(t => t.Kind == TokenKind.Quoted))
            {
                if (!canonical.ContainsKey(token.Text))
                {
                    canonical.Add(token.Text, token.Text);
                }
            }

            // The result is the top-level node list; each parenthesised part is one group node
            // holding its own list.
            var root = Node.Parse(tokens);
            var translator = new Translator(fixCasing, canonical);
            // Translate changes token texts and node lists in place, so root is what gets written.
            translator.Translate(root);
            return Node.Write(root);
        }

        /// <summary>
        /// Translation with casing correction. The casing is taken from the names in the query
        /// itself (see ConvertToHANA); the connection details name the database the query is for
        /// and are not contacted.
        /// </summary>
        public static string ConverToHanaWithCasingCorrection(string tsql, bool inputIsQuery, string server,
            string databaseName, string dbUsername, string dbPassword)
        {
            // hana is null only when tsql was. Trailing whitespace is cut first, so "SELECT 1 FROM
            // DUMMY; " loses its ';'. Every ';' at the very end then goes, but one followed by a
            // comment stays.
            var hana = ConvertToHANA(tsql, fixCasing: true);
            // A single query is handed to a recordset, which takes no statement terminator.
            return inputIsQuery && hana != null ? hana.TrimEnd().TrimEnd(';') : hana;
        }
    }

    /// <summary>
    /// Space and Comment tokens count as insignificant (Node.IsSignificant), so the rewrites step
    /// over them but still write them out.
    /// </summary>
    internal enum TokenKind
    {
        Word,
        Quoted,
        String,
        Number,
        Variable,
        Symbol,
        Space,
        Comment
    }

    /// <summary>
    /// Kind and Text are settable because the rewrites rename tokens in place, for example ISNULL
    /// to IFNULL, rather than building new ones.
    /// </summary>
    internal class Token
    {
        public Token(TokenKind kind, string text)
        {
            Kind = kind;
            Text = text;
        }

        public TokenKind Kind { get; set; }

        /// <summary>For Quoted the bare name, for String the literal with its quotes.</summary>
        public string Text { get; set; }

        /// <summary>
        /// Matches kind exactly and text without case, so "select" and "SELECT" both match a
        /// keyword test.
        /// </summary>
        public bool Is(TokenKind kind, string text)
        {
            return Kind == kind && string.Equals(Text, text, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// A Quoted token is written in double quotes with any inner quote doubled: the bare name
        /// a"b becomes "a""b". Every other kind is written as its text.
        /// </summary>
        public string Write()
        {
            return Kind == TokenKind.Quoted ? "\"" + Text.Replace("\"", "\"\"") + "\"" : Text;
        }
    }

    internal static class Tokenizer
    {
        public static List<Token> Tokenize(string sql)
        {
            var tokens = new List<Token>();
            var i = 0;
            while (i < sql.Length)
            {
                var c = sql[i];
                var start = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < sql.Length && char.IsWhiteSpace(sql[i])) i++;
                    // A run of whitespace, newlines included, is one token.
                    tokens.Add(new Token(TokenKind.Space, sql.Substring(start, i - start)));
                }
                else if (c == '-' && Next(sql, i) == '-')
                {
                    while (i < sql.Length && sql[i] != '\n') i++;
                    // A line comment stops before the '\n', which then becomes the start of the
                    // next Space token.
                    tokens.Add(new Token(TokenKind.Comment, sql.Substring(start, i - start)));
                }
                else if (c == '/' && Next(sql, i) == '*')
                {
                    var end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 2;
                    tokens.Add(new Token(TokenKind.Comment, sql.Substring(start, i - start)));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && Next(sql, i) == '\''))
                {
                    // N'...' is a Unicode literal in T-SQL; HANA takes the plain form.
                    if (c != '\'') i++;
                    // When there is an N prefix, i was moved past it, so the literal starts at the
                    // quote and N'abc' is kept as 'abc'. Doubled quotes stay as written.
                    tokens.Add(new Token(TokenKind.String, ReadDelimited(sql, ref i, '\'', '\'')));
                }
                else if (c == '[')
                {
                    var text = ReadDelimited(sql, ref i, '[', ']');
                    // The brackets are dropped and ]] unescapes to ], so [a]]b] becomes the bare
                    // name a]b.
                    tokens.Add(new Token(TokenKind.Quoted, text.Substring(1, text.Length - 2).Replace("]]", "]")));
                }
                else if (c == '"')
                {
                    var text = ReadDelimited(sql, ref i, '"', '"');
                    // A double-quoted name is handled like a bracketed one: "a""b" becomes a"b.
                    tokens.Add(new Token(TokenKind.Quoted, text.Substring(1, text.Length - 2).Replace("\"\"", "\"")));
                }
                else if (char.IsDigit(c) || (c == '.' && char.IsDigit(Next(sql, i))))
                {
                    while (i < sql.Length && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
                    // Letters and dots are taken as part of the number, so 1.5, .5, 1e5 and 0x1F
                    // each stay one token.
                    tokens.Add(new Token(TokenKind.Number, sql.Substring(start, i - start)));
                }
                else if (c == '@' || c == '#' || IsWordChar(c))
                {
                    i++;
                    while (i < sql.Length && (IsWordChar(sql[i]) || char.IsDigit(sql[i]) || sql[i] == '@' || sql[i] == '#' || sql[i] == '$')) i++;
                    // @ and @@ names become Variables. A leading # (such as #tmp) gives a Word, so
                    // temporary tables are treated like other names.
                    tokens.Add(new Token(c == '@' ? TokenKind.Variable : TokenKind.Word, sql.Substring(start, i - start)));
                }
                else
                {
                    // Only these two-character operators are kept whole. "||" is among them, so
                    // input already in HANA form passes through as one symbol; everything else,
                    // including ( and ), is a one-character Symbol.
                    var two = i + 1 < sql.Length ? sql.Substring(i, 2) : null;
                    var length = two == "<>" || two == "<=" || two == ">=" || two == "!=" || two == "||" ? 2 : 1;
                    tokens.Add(new Token(TokenKind.Symbol, sql.Substring(i, length)));
                    i += length;
                }
            }

            return tokens;
        }

        private static char Next(string sql, int i)
        {
            // At the end of the text '\0' is returned, which none of the callers' tests match.
            return i + 1 < sql.Length ? sql[i + 1] : '\0';
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetter(c) || c == '_';
        }

        /// <summary>Reads from the opening delimiter to the closing one; a doubled closing delimiter is part of the text.</summary>
        private static string ReadDelimited(string sql, ref int i, char open, char close)
        {
            // On return, i points just past the closing delimiter. 'it''s' is read as all seven
            // characters because a doubled quote does not close the literal. A missing close
            // throws, giving the opening delimiter's position.
            var start = i;
            i++;
            while (true)
            {
                if (i >= sql.Length)
                {
                    throw new FormatException(string.Format("Missing {0} for the {1} at position {2}", close, open, start));
                }
                if (sql[i] == close)
                {
                    if (i + 1 < sql.Length && sql[i + 1] == close)
                    {
                        i += 2;
                        continue;
                    }
                    i++;
                    return sql.Substring(start, i - start);
                }
                i++;
            }
        }
    }

    /// <summary>
    /// A token, or a bracketed group "( ... )" holding further nodes.
    /// </summary>
    internal class Node
    {
        /// <summary>
        /// A group has Children and a null Token; a token node has a Token and null Children.
        /// IsGroup tells them apart.
        /// </summary>
        public Token Token;
        public List<Node> Children;

        /// <summary>Set on a table reference (after FROM, JOIN, UPDATE, INTO).</summary>
        public bool IsTable;

        /// <summary>Set on a table alias (OCRD T0: T0).</summary>
        public bool IsAlias;

        public bool IsGroup
        {
            get { return Children != null; }
        }

        /// <summary>
        /// The parentheses themselves are not kept as nodes. "(" opens a group and pushes the
        /// enclosing list, ")" pops back to it, and Write puts the parentheses back around each
        /// group.
        /// </summary>
        public static List<Node> Parse(List<Token> tokens)
        {
            var stack = new Stack<List<Node>>();
            var current = new List<Node>();
            foreach (var token in tokens)
            {
                if (token.Is(TokenKind.Symbol, "("))
                {
                    var group = new Node { Children = new List<Node>() };
                    current.Add(group);
                    stack.Push(current);
                    current = group.Children;
                }
                else if (token.Is(TokenKind.Symbol, ")"))
                {
                    if (stack.Count == 0)
                    {
                        throw new FormatException("Unmatched )");
                    }
                    current = stack.Pop();
                }
                else
                {
                    current.Add(new Node { Token = token });
                }
            }
            if (stack.Count != 0)
            {
                throw new FormatException("Missing )");
            }
            // With the stack empty, current is the top-level list again.
            return current;
        }

        public static string Write(List<Node> nodes)
        {
            var sb = new StringBuilder();
            foreach (var node in nodes)
            {
                // Groups are written recursively, so nesting depth in the output matches the
                // input.
                sb.Append(node.IsGroup ? "(" + Write(node.Children) + ")" : node.Token.Write());
            }
            return sb.ToString();
        }

        /// <summary>
        /// Without text, true for any word; with text, the comparison ignores case.
        /// </summary>
        public bool IsWord(string text = null)
        {
            return !IsGroup && Token.Kind == TokenKind.Word && (text == null || Token.Is(TokenKind.Word, text));
        }

        public bool IsSymbol(string text)
        {
            return !IsGroup && Token.Is(TokenKind.Symbol, text);
        }

        public bool IsSignificant
        {
            // A group is always significant, even an empty one.
            get { return IsGroup || (Token.Kind != TokenKind.Space && Token.Kind != TokenKind.Comment); }
        }

        public static Node Word(string text)
        {
            return new Node { Token = new Token(TokenKind.Word, text) };
        }

        /// <summary>
        /// Inserted nodes are separated by a single blank, whatever spacing the input used.
        /// </summary>
        public static Node Space()
        {
            return new Node { Token = new Token(TokenKind.Space, " ") };
        }
    }

    internal class Translator
    {
        /// <summary>
        /// Words in this set are never quoted, never taken as a table or alias name, and never
        /// count as an operand of + (NULL excepted).
        /// </summary>
        private static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SELECT", "FROM", "WHERE", "AND", "OR", "NOT", "NULL", "IS", "IN", "AS", "ON", "JOIN", "INNER", "LEFT",
            "RIGHT", "FULL", "OUTER", "CROSS", "APPLY", "GROUP", "BY", "ORDER", "ASC", "DESC", "HAVING", "DISTINCT", "TOP",
            "PERCENT", "UNION", "ALL", "EXCEPT", "INTERSECT", "CASE", "WHEN", "THEN", "ELSE", "END", "LIKE", "ESCAPE",
            "BETWEEN", "EXISTS", "INSERT", "INTO", "VALUES", "UPDATE", "SET", "DELETE", "WITH", "NOLOCK", "OVER",
            "PARTITION", "ANY", "SOME", "DECLARE", "BEGIN", "IF", "WHILE", "RETURN", "EXEC", "EXECUTE", "LIMIT",
            "OFFSET", "DUMMY", "CURRENT_TIMESTAMP", "CURRENT_DATE", "TRUE", "FALSE", "COLLATE", "DEFAULT",
            "INT", "INTEGER", "BIGINT", "SMALLINT", "TINYINT", "BIT", "DECIMAL", "NUMERIC", "FLOAT", "REAL", "MONEY",
            "DATE", "DATETIME", "TIME", "TIMESTAMP", "NVARCHAR", "VARCHAR", "NCHAR", "CHAR", "NTEXT", "TEXT", "MAX"
        };

        /// <summary>Functions whose result is a string, so + next to them concatenates.</summary>
        private static readonly HashSet<string> StringFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "SUBSTRING", "LEFT", "RIGHT", "LTRIM", "RTRIM", "UPPER", "LOWER", "REPLACE", "TO_VARCHAR", "TO_NVARCHAR"
        };

        /// <summary>
        /// CAST to one of these types makes an operand count as a string in RewriteConcatenation.
        /// </summary>
        private static readonly HashSet<string> StringTypes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "NVARCHAR", "VARCHAR", "NCHAR", "CHAR", "NTEXT", "TEXT"
        };

        private readonly bool _fixCasing;
        private readonly Dictionary<string, string> _canonical;
        /// <summary>
        /// One set for the whole query, filled by CollectAliases from every nesting level. An alias
        /// found in a subquery therefore keeps the same unqualified word unquoted anywhere else in
        /// the query.
        /// </summary>
        private readonly HashSet<string> _aliases = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Translator(bool fixCasing, Dictionary<string, string> canonical)
        {
            _fixCasing = fixCasing;
            _canonical = canonical;
        }

        /// <summary>
        /// The order matters. Rewrite runs first, so words it creates (FROM DUMMY, LIMIT,
        /// CURRENT_TIMESTAMP) are keywords by the time names are examined. CollectAliases must then
        /// set the IsTable and IsAlias flags and the alias set before QuoteNames reads them.
        /// </summary>
        public void Translate(List<Node> root)
        {
            Rewrite(root);
            CollectAliases(root);
            if (_fixCasing)
            {
                QuoteNames(root);
            }
        }

        private void Rewrite(List<Node> scope)
        {
            // Inner groups are rewritten first (bottom-up), so each subquery is finished before
            // its enclosing scope is examined.
            foreach (var group in scope.Where(n => n.IsGroup).ToList())
            {
                Rewrite(group.Children);
            }

            // Within a scope the steps run in this order for a reason. Functions are rewritten
            // before concatenation, so CONVERT(NVARCHAR(10), x) + 'a' is already CAST(x AS
            // NVARCHAR(10)) and counts as a string. FROM DUMMY is added before TOP is moved, so
            // SELECT TOP 1 GETDATE() becomes SELECT CURRENT_TIMESTAMP FROM DUMMY LIMIT 1.
            RemoveHints(scope);
            RewriteFunctions(scope);
            AddFromDummy(scope);
            RewriteTop(scope);
            RewriteAliasLiterals(scope);
            RewriteConcatenation(scope);
        }

        /// <summary>WITH (NOLOCK), (NOLOCK) and dbo. have no HANA counterpart.</summary>
        private static void RemoveHints(List<Node> scope)
        {
            for (var i = 0; i < scope.Count; i++)
            {
                var node = scope[i];
                // Only a group whose single significant content is NOLOCK is taken as a hint;
                // (NOLOCK, READPAST) is left alone.
                if (node.IsGroup && node.Children.Count(c => c.IsSignificant) == 1 && node.Children.Any(c => c.IsWord("NOLOCK")))
                {
                    var from = i;
                    var before = PreviousSignificant(scope, i);
                    if (before >= 0 && scope[before].IsWord("WITH"))
                    {
                        from = before;
                    }
                    while (from > 0 && !scope[from - 1].IsSignificant) from--;
                    scope.RemoveRange(from, i - from + 1);
                    i = from - 1;
                }
                else if (node.IsWord("dbo") && i + 1 < scope.Count && scope[i + 1].IsSymbol("."))
                {
                    // Removes the word and its dot: dbo.OCRD becomes OCRD, and MyDb.dbo.OCRD
                    // becomes MyDb.OCRD. i-- rechecks whatever moved into position i.
                    scope.RemoveRange(i, 2);
                    i--;
                }
            }
        }

        private static void RewriteFunctions(List<Node> scope)
        {
            for (var i = 0; i < scope.Count; i++)
            {
                // A call is a word directly followed by a group. With a space in between, as in
                // ISNULL (x), the space token sits between them and the call is not rewritten.
                if (!scope[i].IsWord() || i + 1 >= scope.Count || !scope[i + 1].IsGroup)
                {
                    continue;
                }

                var name = scope[i].Token.Text.ToUpperInvariant();
                // Split on top-level commas only; commas inside nested calls belong to child
                // groups. Names not listed below, and listed ones with an unexpected argument
                // count, keep their text.
                var args = SplitArguments(scope[i + 1].Children);
                switch (name)
                {
                    case "ISNULL":
                        scope[i].Token.Text = "IFNULL";
                        break;
                    case "LEN":
                        scope[i].Token.Text = "LENGTH";
                        break;
                    case "DAY":
                        scope[i].Token.Text = "DAYOFMONTH";
                        break;
                    case "GETDATE":
                        // GETDATE() and GETDATE( ) both have zero arguments. The empty group is
                        // removed because CURRENT_TIMESTAMP takes no parentheses.
                        if (args.Count == 0)
                        {
                            scope[i].Token.Text = "CURRENT_TIMESTAMP";
                            scope.RemoveAt(i + 1);
                        }
                        break;
                    case "CHARINDEX":
                        if (args.Count == 2)
                        {
                            scope[i].Token.Text = "LOCATE";
                            // The argument order is swapped: CHARINDEX('x', T0.Name) becomes
                            // LOCATE(T0.Name, 'x'). The three-argument form keeps CHARINDEX.
                            scope[i + 1].Children = JoinArguments(args[1], args[0]);
                        }
                        break;
                    case "DATEADD":
                        if (args.Count == 3)
                        {
                            RewriteDateAdd(scope[i], scope[i + 1], args);
                        }
                        break;
                    case "DATEDIFF":
                        if (args.Count == 3)
                        {
                            RewriteDateDiff(scope, i, args);
                        }
                        break;
                    case "CONVERT":
                        if (args.Count == 2)
                        {
                            // CONVERT(type, value) is CAST(value AS type).
                            scope[i].Token.Text = "CAST";
                            // For example, CONVERT(NVARCHAR(20), T0.DocDate) becomes
                            // CAST(T0.DocDate AS NVARCHAR(20)). Trim returns a copy, so adding to
                            // it leaves args untouched.
                            var children = Trim(args[1]);
                            children.Add(Node.Space());
                            children.Add(Node.Word("AS"));
                            children.Add(Node.Space());
                            children.AddRange(Trim(args[0]));
                            scope[i + 1].Children = children;
                        }
                        else if (args.Count == 3 && Trim(args[2]).Select(n => n.IsGroup ? null : n.Token.Text).SequenceEqual(new[] { "112" }))
                        {
                            // Style 112 is the ISO date text yyyymmdd.
                            scope[i].Token.Text = "TO_VARCHAR";
                            // The target type is dropped: CONVERT(NVARCHAR, T0.DocDate, 112)
                            // becomes TO_VARCHAR(T0.DocDate, 'YYYYMMDD').
                            scope[i + 1].Children = JoinArguments(args[1], new List<Node> { new Node { Token = new Token(TokenKind.String, "'YYYYMMDD'") } });
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Maps a T-SQL date part, full or abbreviated, to the unit suffix of the HANA function.
        /// Anything else, including a week, a quarter or an expression, returns null, and the
        /// caller then leaves the call unchanged.
        /// </summary>
        private static string DatePart(List<Node> argument)
        {
            var part = Trim(argument);
            if (part.Count != 1 || part[0].IsGroup)
            {
                return null;
            }
            switch (part[0].Token.Text.ToUpperInvariant())
            {
                case "YEAR": case "YYYY": case "YY": return "YEARS";
                case "MONTH": case "MM": case "M": return "MONTHS";
                case "DAY": case "DD": case "D": return "DAYS";
                case "HOUR": case "HH": return "HOURS";
                case "MINUTE": case "MI": case "N": return "MINUTES";
                case "SECOND": case "SS": case "S": return "SECONDS";
                default: return null;
            }
        }

        private static void RewriteDateAdd(Node function, Node group, List<List<Node>> args)
        {
            var unit = DatePart(args[0]);
            if (unit == null)
            {
                return;
            }

            var amount = args[1];
            if (unit == "HOURS" || unit == "MINUTES")
            {
                // HANA is given hours and minutes as seconds. The amount is wrapped in a group so
                // an expression multiplies as a whole: DATEADD(hh, a+1, d) becomes ADD_SECONDS(d,
                // (a+1)*3600).
                amount = new List<Node> { new Node { Children = Trim(amount) }, new Node { Token = new Token(TokenKind.Symbol, "*") }, new Node { Token = new Token(TokenKind.Number, unit == "HOURS" ? "3600" : "60") } };
                unit = "SECONDS";
            }
            function.Token.Text = "ADD_" + unit;
            // The date comes first in HANA: DATEADD(day, 7, d) becomes ADD_DAYS(d, 7).
            group.Children = JoinArguments(args[2], amount);
        }

        private static void RewriteDateDiff(List<Node> scope, int index, List<List<Node>> args)
        {
            var unit = DatePart(args[0]);
            if (unit == null)
            {
                return;
            }

            var divisor = unit == "HOURS" ? "3600" : unit == "MINUTES" ? "60" : null;
            scope[index].Token.Text = (divisor != null ? "SECONDS" : unit) + "_BETWEEN";
            // The two dates keep their order: DATEDIFF(day, a, b) becomes DAYS_BETWEEN(a, b).
            scope[index + 1].Children = JoinArguments(args[1], args[2]);
            if (divisor != null)
            {
                // The call and its divisor are wrapped in one group so the division stays bound to
                // the call: DATEDIFF(mi, a, b) becomes (SECONDS_BETWEEN(a, b)/60).
                var call = new List<Node> { scope[index], scope[index + 1], new Node { Token = new Token(TokenKind.Symbol, "/") }, new Node { Token = new Token(TokenKind.Number, divisor) } };
                scope.RemoveRange(index, 2);
                scope.Insert(index, new Node { Children = call });
            }
        }

        /// <summary>SELECT [DISTINCT] TOP n ... becomes SELECT [DISTINCT] ... LIMIT n at the statement's end.</summary>
        private static void RewriteTop(List<Node> scope)
        {
            for (var i = 0; i < scope.Count; i++)
            {
                if (!scope[i].IsWord("TOP"))
                {
                    continue;
                }

                var before = PreviousSignificant(scope, i);
                if (before >= 0 && scope[before].IsWord("DISTINCT"))
                {
                    before = PreviousSignificant(scope, before);
                }
                // The count is the next significant node: a number, a variable or a group such as
                // (10).
                var countIndex = NextSignificant(scope, i);
                if (before < 0 || !scope[before].IsWord("SELECT") || countIndex < 0)
                {
                    continue;
                }

                var count = scope[countIndex];
                var last = countIndex;
                var percentIndex = NextSignificant(scope, countIndex);
                var percent = percentIndex >= 0 && scope[percentIndex].IsWord("PERCENT");
                if (percent)
                {
                    last = percentIndex;
                }

                // One whitespace token after the count (or after PERCENT) is removed as well, so
                // SELECT TOP 5 A becomes SELECT A.
                var end = last + 1 < scope.Count && !scope[last + 1].IsSignificant ? last + 1 : last;
                // A PERCENT form loses its TOP clause and gets no LIMIT, whatever its number.
                scope.RemoveRange(i, end - i + 1);

                if (!percent)
                {
                    // TOP 100 PERCENT keeps all rows and so becomes nothing.
                    var statementEnd = StatementEnd(scope, i);
                    // A parenthesised count is unwrapped: TOP (10) gives LIMIT 10.
                    var limit = count.IsGroup ? count.Children.Where(c => c.IsSignificant).ToList() : new List<Node> { count };
                    var insert = new List<Node> { Node.Space(), Node.Word("LIMIT"), Node.Space() };
                    insert.AddRange(limit);
                    scope.InsertRange(statementEnd, insert);
                }
                // TOP was removed at i, so the node now at i is examined next.
                i--;
            }
        }

        /// <summary>HANA needs a table in every SELECT; a SELECT without FROM reads the one-row table DUMMY.</summary>
        private static void AddFromDummy(List<Node> scope)
        {
            for (var i = 0; i < scope.Count; i++)
            {
                if (!scope[i].IsWord("SELECT"))
                {
                    continue;
                }

                // Each UNION, EXCEPT or INTERSECT branch is checked alone: SELECT 1 UNION SELECT 2
                // becomes SELECT 1 FROM DUMMY UNION SELECT 2 FROM DUMMY. Only FROM at this level
                // counts, because a subquery's FROM sits inside a group node.
                var end = StatementEnd(scope, i + 1, stopAtUnion: true);
                var hasFrom = false;
                for (var j = i + 1; j < end; j++)
                {
                    hasFrom |= scope[j].IsWord("FROM");
                }
                if (!hasFrom)
                {
                    // Inserted before any trailing spaces or comments and before a ';'.
                    scope.InsertRange(end, new[] { Node.Space(), Node.Word("FROM"), Node.Space(), Node.Word("DUMMY") });
                }
            }
        }

        /// <summary>
        /// Where the statement that holds index ends: before a ';', before a UNION/EXCEPT/INTERSECT
        /// when asked, or at the end of the scope; trailing spaces and comments stay after it.
        /// </summary>
        private static int StatementEnd(List<Node> scope, int index, bool stopAtUnion = false)
        {
            var end = index;
            while (end < scope.Count && !scope[end].IsSymbol(";")
                   && !(stopAtUnion && (scope[end].IsWord("UNION") || scope[end].IsWord("EXCEPT") || scope[end].IsWord("INTERSECT"))))
            {
                end++;
            }
            // Steps back over trailing spaces and comments, but never to before index.
            while (end > index && !scope[end - 1].IsSignificant)
            {
                end--;
            }
            return end;
        }

        /// <summary>AS 'Name' (a column alias written as a literal) becomes AS "Name".</summary>
        private static void RewriteAliasLiterals(List<Node> scope)
        {
            for (var i = 0; i < scope.Count; i++)
            {
                var next = NextSignificant(scope, i);
                // Only a String token right after AS (spaces and comments skipped) is converted.
                if (scope[i].IsWord("AS") && next >= 0 && !scope[next].IsGroup && scope[next].Token.Kind == TokenKind.String)
                {
                    var literal = scope[next].Token.Text;
                    // Quotes are stripped and doubled quotes unescaped, so AS 'Doc''s Total' is
                    // written as AS "Doc's Total".
                    scope[next].Token = new Token(TokenKind.Quoted, literal.Substring(1, literal.Length - 2).Replace("''", "'"));
                }
            }
        }

        /// <summary>
        /// A + whose operands are strings becomes ||. An operand counts as a string when it is a
        /// literal, a string function, a CAST to a character type, or an ISNULL/COALESCE with a
        /// literal in it; every + in a chain such as a + ' ' + b follows the chain's string operand.
        /// </summary>
        private static void RewriteConcatenation(List<Node> scope)
        {
            // A filtered copy of the list holding the same node objects, so changing a + token's
            // text changes the tree. Operands are found without spaces getting in the way.
            var nodes = scope.Where(n => n.IsSignificant).ToList();
            var chain = new List<Node>();
            var chainIsString = false;
            for (var i = 0; i < nodes.Count; i++)
            {
                if (!nodes[i].IsSymbol("+"))
                {
                    continue;
                }

                var leftStart = OperandStart(nodes, i - 1);
                var rightEnd = OperandEnd(nodes, i + 1);
                if (leftStart < 0 || rightEnd < 0)
                {
                    continue;
                }

                // A + continues the chain when the node just before its left operand is the
                // chain's previous +. In a + ' ' + b the second + starts its left operand at ' ',
                // which follows the first +, so both + join one chain.
                var continues = chain.Count > 0 && leftStart > 0 && nodes[leftStart - 1] == chain[chain.Count - 1];
                if (!continues)
                {
                    Finish(chain, chainIsString);
                    chain = new List<Node>();
                    // A new chain starts with its left operand's kind. In 1 + 2 neither operand is
                    // a string, and the + stays.
                    chainIsString = IsStringOperand(nodes.GetRange(leftStart, i - leftStart));
                }
                chain.Add(nodes[i]);
                // The right operand runs from just after the + to rightEnd. One string operand
                // anywhere makes the whole chain ||.
                chainIsString |= IsStringOperand(nodes.GetRange(i + 1, rightEnd - i));
            }
            Finish(chain, chainIsString);
        }

        private static void Finish(List<Node> chain, bool isString)
        {
            if (isString)
            {
                chain.ForEach(plus => plus.Token.Text = "||");
            }
        }

        private static bool IsAtom(Node node)
        {
            // NULL is accepted as an operand even though it is a keyword; other keywords such as
            // CASE or END stop operand detection.
            return node.IsGroup
                   || (node.Token.Kind != TokenKind.Symbol && !(node.Token.Kind == TokenKind.Word && Keywords.Contains(node.Token.Text) && !node.Token.Is(TokenKind.Word, "NULL")));
        }

        /// <summary>First index of the operand that ends at index (a name path, literal, call or group), or -1.</summary>
        private static int OperandStart(List<Node> nodes, int index)
        {
            if (index < 0 || !IsAtom(nodes[index]))
            {
                return -1;
            }
            // A group right after a word is a call, so the operand starts at the function name.
            if (nodes[index].IsGroup && index > 0 && nodes[index - 1].IsWord())
            {
                return index - 1;
            }
            // Walks back over a dotted name path: in T0 . CardName + the operand ending at
            // CardName starts at T0.
            while (index >= 2 && nodes[index - 1].IsSymbol(".") && IsAtom(nodes[index - 2]))
            {
                index -= 2;
            }
            return index;
        }

        /// <summary>Last index of the operand that starts at index, or -1.</summary>
        private static int OperandEnd(List<Node> nodes, int index)
        {
            if (index >= nodes.Count || !IsAtom(nodes[index]))
            {
                return -1;
            }
            // A word followed by a group is a call ending at its group; otherwise the dotted path
            // is followed forward.
            if (nodes[index].IsWord() && index + 1 < nodes.Count && nodes[index + 1].IsGroup)
            {
                return index + 1;
            }
            while (index + 2 < nodes.Count && nodes[index + 1].IsSymbol(".") && IsAtom(nodes[index + 2]))
            {
                index += 2;
            }
            return index;
        }

        private static bool IsStringOperand(List<Node> operand)
        {
            if (operand.Count == 1 && !operand[0].IsGroup)
            {
                return operand[0].Token.Kind == TokenKind.String;
            }
            if (operand.Count == 1)
            {
                // A parenthesised operand counts only when it holds a single significant node:
                // ('a') is a string, (x + 'a') is not.
                return operand[0].Children.Count(c => c.IsSignificant) == 1 && IsStringOperand(operand[0].Children.Where(c => c.IsSignificant).ToList());
            }
            if (operand.Count != 2 || !operand[0].IsWord() || !operand[1].IsGroup)
            {
                return false;
            }

            var name = operand[0].Token.Text;
            var args = operand[1].Children.Where(c => c.IsSignificant).ToList();
            switch (name.ToUpperInvariant())
            {
                case "CAST":
                    var asIndex = args.FindLastIndex(a => a.IsWord("AS"));
                    // The word after the last AS is the target type, so CAST(x AS NVARCHAR(10))
                    // counts as a string.
                    return asIndex >= 0 && asIndex + 1 < args.Count && args[asIndex + 1].IsWord() && StringTypes.Contains(args[asIndex + 1].Token.Text);
                case "IFNULL":
                case "ISNULL":
                case "COALESCE":
                    // A literal among the arguments makes the result a string: ISNULL(T0.Name, '')
                    // counts, COALESCE(a, b) does not. IFNULL is listed because functions were
                    // already renamed in this scope.
                    return args.Any(a => !a.IsGroup && a.Token.Kind == TokenKind.String);
                default:
                    return StringFunctions.Contains(name);
            }
        }

        /// <summary>Table aliases (FROM OCRD T0 / JOIN x AS y) stay unquoted, so T0.Col keeps working.</summary>
        private void CollectAliases(List<Node> scope)
        {
            // Nested groups are visited first, then this level's tokens, all in one alias set.
            var nodes = scope.Where(n => n.IsSignificant).ToList();
            var inFrom = false;
            for (var i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];
                if (node.IsGroup)
                {
                    CollectAliases(node.Children);
                }

                // A comma starts a new table only after FROM, as in FROM OCRD T0, CRD1 T1. JOIN,
                // UPDATE and INTO each mark one table.
                if (node.IsWord("FROM") || node.IsWord("JOIN") || node.IsWord("UPDATE") || node.IsWord("INTO") || (inFrom && node.IsSymbol(",")))
                {
                    inFrom |= node.IsWord("FROM");
                    // FROM DUMMY or FROM followed by a keyword gives -1, and nothing is marked.
                    var end = TableEnd(nodes, i + 1);
                    if (end < 0)
                    {
                        continue;
                    }
                    for (var j = i + 1; j <= end; j++)
                    {
                        // Every node of the reference is flagged, the dots and a derived-table
                        // group included, so QuoteNames upper-cases each part of schema.table.
                        nodes[j].IsTable = true;
                    }
                    var aliasIndex = end + 1;
                    if (aliasIndex < nodes.Count && nodes[aliasIndex].IsWord("AS"))
                    {
                        aliasIndex++;
                    }
                    if (aliasIndex < nodes.Count && !nodes[aliasIndex].IsGroup
                        && (nodes[aliasIndex].Token.Kind == TokenKind.Word || nodes[aliasIndex].Token.Kind == TokenKind.Quoted)
                        && !Keywords.Contains(nodes[aliasIndex].Token.Text))
                    {
                        // In FROM OCRD T0 INNER JOIN CRD1 AS T1, OCRD and CRD1 are marked as
                        // tables and T0 and T1 as aliases.
                        _aliases.Add(nodes[aliasIndex].Token.Text);
                        nodes[aliasIndex].IsAlias = true;
                    }
                }
                else if (node.IsWord("WHERE") || node.IsWord("GROUP") || node.IsWord("ORDER") || node.IsWord("HAVING") || node.IsWord("UNION") || node.IsWord("ON") || node.IsWord("SET") || node.IsSymbol(";"))
                {
                    // These words end a comma-separated FROM list, so later commas, as in a select
                    // list, are not read as tables.
                    inFrom = false;
                }
            }
        }

        /// <summary>Last index of the table reference (a name, schema.name or a group) starting at index, or -1.</summary>
        private static int TableEnd(List<Node> nodes, int index)
        {
            if (index >= nodes.Count)
            {
                return -1;
            }
            if (nodes[index].IsGroup)
            {
                return index; // a derived table: FROM (SELECT ...) T
            }
            // && binds tighter than ||: the start is rejected when it is neither a word nor a
            // quoted name, or when it is a keyword word.
            if (nodes[index].Token.Kind != TokenKind.Word && nodes[index].Token.Kind != TokenKind.Quoted || nodes[index].IsWord() && Keywords.Contains(nodes[index].Token.Text))
            {
                return -1;
            }
            // Follows dotted parts such as SCHEMA.OCRD or "SBO"."OCRD" to the last name.
            while (index + 2 < nodes.Count && nodes[index + 1].IsSymbol(".") && !nodes[index + 2].IsGroup
                   && (nodes[index + 2].Token.Kind == TokenKind.Word || nodes[index + 2].Token.Kind == TokenKind.Quoted))
            {
                index += 2;
            }
            return index;
        }

        private void QuoteNames(List<Node> scope)
        {
            var nodes = scope.Where(n => n.IsSignificant).ToList();
            for (var i = 0; i < nodes.Count; i++)
            {
                var node = nodes[i];
                if (node.IsGroup)
                {
                    QuoteNames(node.Children);
                    continue;
                }
                // Only bare words are quoted. Names already in quotes, numbers, variables,
                // keywords and alias nodes are left as they are.
                if (node.Token.Kind != TokenKind.Word || Keywords.Contains(node.Token.Text) || node.IsAlias)
                {
                    continue;
                }
                // A table followed by a group, as in INSERT INTO T (a, b), is still quoted; other
                // words followed by a group are calls.
                if (i + 1 < nodes.Count && nodes[i + 1].IsGroup && !node.IsTable)
                {
                    continue; // a function
                }

                var isQualifier = i + 1 < nodes.Count && nodes[i + 1].IsSymbol(".");
                var isQualified = i > 0 && nodes[i - 1].IsSymbol(".");
                // A name in the alias set stays unquoted unless it follows a dot, so T0 in
                // T0.CardCode keeps working.
                if (!isQualified && _aliases.Contains(node.Token.Text))
                {
                    continue; // T0, also in T0.CardCode
                }
                // Tables and leading qualifiers are upper-cased: ocrd.CardCode becomes
                // "OCRD"."CardCode".
                if (node.IsTable || (isQualifier && !isQualified))
                {
                    // The client's tables are upper case in HANA: OCRD, @BOY_SBO_EXTDATA.
                    node.Token = new Token(TokenKind.Quoted, node.Token.Text.ToUpperInvariant());
                    continue;
                }

                string written;
                // Other names keep the spelling found in brackets or quotes in the query, compared
                // without case, or otherwise their own: cardcode becomes "CardCode" only if
                // [CardCode] or "CardCode" appeared.
                node.Token = new Token(TokenKind.Quoted, _canonical.TryGetValue(node.Token.Text, out written) ? written : node.Token.Text);
            }
        }

        private static List<List<Node>> SplitArguments(List<Node> children)
        {
            var args = new List<List<Node>>();
            // A group with only spaces or comments has zero arguments, not one empty one.
            if (!children.Any(c => c.IsSignificant))
            {
                return args;
            }
            var current = new List<Node>();
            foreach (var child in children)
            {
                if (child.IsSymbol(","))
                {
                    // n top-level commas give n+1 lists. Each keeps its spaces and comments, which
                    // JoinArguments and Trim remove later.
                    args.Add(current);
                    current = new List<Node>();
                }
                else
                {
                    current.Add(child);
                }
            }
            args.Add(current);
            return args;
        }

        private static List<Node> JoinArguments(params List<Node>[] args)
        {
            var result = new List<Node>();
            foreach (var arg in args)
            {
                if (result.Count > 0)
                {
                    // Arguments are joined with ", " whatever the original spacing was.
                    result.Add(new Node { Token = new Token(TokenKind.Symbol, ",") });
                    result.Add(Node.Space());
                }
                result.AddRange(Trim(arg));
            }
            return result;
        }

        private static List<Node> Trim(List<Node> nodes)
        {
            var first = nodes.FindIndex(n => n.IsSignificant);
            var last = nodes.FindLastIndex(n => n.IsSignificant);
            // Drops leading and trailing spaces and comments and returns a new list;
            // all-insignificant input gives an empty list.
            return first < 0 ? new List<Node>() : nodes.GetRange(first, last - first + 1);
        }

        private static int PreviousSignificant(List<Node> scope, int index)
        {
            for (var i = index - 1; i >= 0; i--)
            {
                if (scope[i].IsSignificant) return i;
            }
            // -1 means there is no significant node before index.
            return -1;
        }

        private static int NextSignificant(List<Node> scope, int index)
        {
            for (var i = index + 1; i < scope.Count; i++)
            {
                if (scope[i].IsSignificant) return i;
            }
            // -1 means there is no significant node after index.
            return -1;
        }
    }
}
