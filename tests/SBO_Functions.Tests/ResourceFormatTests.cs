/*
 * Scans every .cs file under the folder holding Program.sln, except build, git, stub and test
 * folders. It reports resource strings that are formatted with more arguments than they have
 * placeholders, and resource properties whose key is missing from the .resx. Run loads every
 * resource class first, then checks every file. CheckFile blanks comments and literals without
 * moving any offset, finds each formatting call, splits its arguments at the top level, counts the
 * format arguments and resolves the format expression to .resx values. It then compares the
 * placeholder numbers found. Each offender is a "path:line: ..." string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;

namespace SBO.Tests
{
    /// <summary>
    /// Scans every part's sources: where the code formats a resource string (string.Format,
    /// AppendFormat, Notification.Statusbar* and ValidationResult.AddErrorMessageFormat with
    /// arguments, or Replace("%s", ...)), the string's value in its .resx must hold {0}..{N-1}
    /// (or the replaced token). Keys the resource classes ask for must exist in their .resx.
    /// </summary>
    public class ResourceFormatTests
    {
        [Fact]
        public void EveryFormattedResourceStringHasAPlaceholderForEachArgument()
        {
            var offenders = new ResourceFormatCheck(RepositoryRoot()).Run();

            // The message lists every offender on its own line, so a single run shows all of them.
            Assert.True(offenders.Count == 0, "Resource strings lacking placeholders:" + Environment.NewLine + string.Join(Environment.NewLine, offenders));
        }

        private static string RepositoryRoot()
        {
            var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(ResourceFormatTests).Assembly.Location));
            // The search walks up from the folder of the test assembly until a folder holding
            // Program.sln is found.
            while (!File.Exists(Path.Combine(dir.FullName, "Program.sln")))
                dir = dir.Parent;
            return dir.FullName;
        }
    }

    /// <summary>
    /// _classes must be filled for all files before any CheckFile call, because Resolve looks
    /// references up there. Both passes add to _offenders.
    /// </summary>
    internal class ResourceFormatCheck
    {
        /// <summary>
        /// Matches an optional dotted qualifier, then one of the three class names, then a
        /// property. "LRF.Translation.Key" and "Translation.Key" both match.
        /// </summary>
        private const string ResourceReference = @"(?:[A-Za-z_]\w*\.)*(?:Translation|SboTranslation|Resources)\.[A-Za-z_]\w*";
        private static readonly Regex WholeReference = new Regex("^" + ResourceReference + "$");
        /// <summary>
        /// The match ends at the opening parenthesis, so the arguments start right after it.
        /// Statusbar matches with or without the Error, Warning or Success suffix.
        /// </summary>
        private static readonly Regex Sink = new Regex(@"\b(?:(?:string|String)\s*\.\s*Format|\.\s*AppendFormat|Statusbar(?:Error|Warning|Success)?|AddErrorMessageFormat)\s*\(");
        /// <summary>
        /// Matches {n}, optionally with an alignment or format part: "{0,5}" gives 0 and "{1:N2}"
        /// gives 1. The lookbehind, together with a digit required after the brace, means an
        /// escaped "{{0}}" is not counted.
        /// </summary>
        private static readonly Regex Placeholder = new Regex(@"(?<!\{)\{(\d+)(?:[,:][^}]*)?\}");
        /// <summary>
        /// These folder names are skipped at every depth of the scan.
        /// </summary>
        private static readonly string[] Skipped = { "bin", "obj", ".git", "stubs", "tests" };

        private readonly string _root;
        private readonly List<ResourceClass> _classes = new List<ResourceClass>();
        private readonly List<string> _offenders = new List<string>();

        public ResourceFormatCheck(string root)
        {
            _root = root;
        }

        public List<string> Run()
        {
            // The list is built once so that both passes see the same files in the same order.
            var files = SourceFiles(_root).ToList();
            foreach (var file in files)
                LoadResourceClass(file);
            foreach (var file in files)
                CheckFile(file);
            return _offenders;
        }

        private static IEnumerable<string> SourceFiles(string dir)
        {
            // The search recurses depth first, listing a folder's own files before those of its
            // subfolders.
            foreach (var file in Directory.GetFiles(dir, "*.cs"))
                yield return file;
            foreach (var sub in Directory.GetDirectories(dir).Where(d => !Skipped.Contains(Path.GetFileName(d))))
                foreach (var file in SourceFiles(sub))
                    yield return file;
        }

        /// <summary>
        /// Part is the first path segment below the root. With root "/r", the file "/r/Core/X.cs"
        /// gives "Core", and Relative gives "Core/X.cs".
        /// </summary>
        private string Part(string file) => file.Substring(_root.Length + 1).Split('/', '\\')[0];

        private string Relative(string file) => file.Substring(_root.Length + 1);

        private void LoadResourceClass(string file)
        {
            var source = File.ReadAllText(file);
            // Only files that construct a ResourceManager with a string literal are treated as
            // resource classes. The class name is taken from the first class declaration, and its
            // .resx must sit beside the file under the same name.
            if (!source.Contains("ResourceManager(\""))
                return;
            var name = Regex.Match(source, @"(?:internal|public)\s+(?:static\s+)?(?:partial\s+)?class\s+(\w+)").Groups[1].Value;
            var resx = Path.Combine(Path.GetDirectoryName(file), name + ".resx");
            if (!File.Exists(resx))
                return;
            var resource = new ResourceClass
            {
                Name = name,
                Part = Part(file),
                Namespace = Regex.Match(source, @"namespace\s+([\w.]+)").Groups[1].Value,
                Values = XDocument.Load(resx).Root.Elements("data").ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value") ?? "")
            };
            // Matches generated properties of the form static string Name { get { return
            // ResourceManager.GetString("..." followed by literals joined with +. Their literals
            // are concatenated into the key, so GetString("A" + "B") gives "AB".
            foreach (Match property in Regex.Matches(source, @"static string (\w+)\s*\{\s*get\s*\{\s*return ResourceManager\.GetString\(((?:""[^""]*""\s*\+?\s*)+)"))
            {
                var key = string.Concat(Regex.Matches(property.Groups[2].Value, "\"([^\"]*)\"").Cast<Match>().Select(m => m.Groups[1].Value));
                // Keys maps the property name to its key. A key absent from the .resx is reported
                // right away, since no format check could find a value for it.
                resource.Keys[property.Groups[1].Value] = key;
                if (!resource.Values.ContainsKey(key))
                    _offenders.Add(Relative(resx) + ": no value for " + key);
            }
            _classes.Add(resource);
        }

        /// <summary>The value of a reference such as LRF.Translation.Key, seen from a file of the part; null when unknown.</summary>
        private (string Key, string Value)? Resolve(string part, string reference)
        {
            // In "LRF.Translation.Key" the class is "Translation", the property is "Key" and the
            // qualifier is "LRF". A class in namespace "SBO.QuariFen.LRF" fits because the
            // namespace ends with the qualifier.
            var names = reference.Split('.');
            var cls = names[names.Length - 2];
            var property = names[names.Length - 1];
            var qualifier = string.Join(".", names.Take(names.Length - 2));
            var candidates = _classes.Where(c => c.Name == cls && c.Keys.ContainsKey(property)).ToList();
            // Each narrowing step is applied only when some candidate passes it: first by
            // namespace, then by the part of the calling file. If more or fewer than one candidate
            // remain, the reference counts as unknown.
            if (qualifier.Length > 0 && candidates.Any(c => c.Namespace.EndsWith(qualifier) || qualifier.EndsWith(c.Namespace)))
                candidates = candidates.Where(c => c.Namespace.EndsWith(qualifier) || qualifier.EndsWith(c.Namespace)).ToList();
            if (candidates.Any(c => c.Part == part))
                candidates = candidates.Where(c => c.Part == part).ToList();
            if (candidates.Count != 1)
                return null;
            var key = candidates[0].Keys[property];
            // The key is always returned, but the value is null when the .resx lacks the key.
            // Callers treat a null value as holding no placeholders.
            return (key, candidates[0].Values.TryGetValue(key, out var value) ? value : null);
        }

        private void CheckFile(string file)
        {
            var original = File.ReadAllText(file);
            // Regexes run on the blanked code so that commas, brackets and quotes inside literals
            // or comments cannot mislead them. Placeholder text inside literals is read from
            // original at the same offsets.
            var code = StripCommentsAndLiterals(original);
            var part = Part(file);
            // Maps each using alias of a resource class to its full name. If the same alias is
            // declared twice, the first declaration wins.
            var aliases = Regex.Matches(code, @"using\s+(\w+)\s*=\s*([\w.]*(?:Translation|Resources))\s*;").Cast<Match>()
                               .GroupBy(m => m.Groups[1].Value).ToDictionary(g => g.Key, g => g.First().Groups[2].Value);
            // A reference split over lines (LRF.Translation.<newline>Key) is read as one.
            Func<string, string> joined = t => Regex.Replace(t, @"\s*\.\s*", ".");
            // Replaces an alias at the start: with T declared as SBO.LRF.Translation, "T.Key"
            // becomes "SBO.LRF.Translation.Key".
            Func<string, string> expand = t => aliases.TryGetValue(t.Split('.')[0], out var full) ? full + t.Substring(t.IndexOf('.')) : t;
            // A text counts as a reference if it matches the full pattern, or if it is exactly
            // alias.Name with a declared alias.
            Func<string, bool> isResource = t => WholeReference.IsMatch(t) || t.IndexOf('.') >= 0 && aliases.ContainsKey(t.Split('.')[0]) && Regex.IsMatch(t, @"^\w+\.\w+$");
            // Assignments of a resource string to a local variable, looked up by the variable's name.
            var assignments = new Dictionary<string, List<Match>>();
            // The lookup for each name is cached. It collects every "name = a.b;" whose right side
            // is a resource reference, in file order, so the last one before the call can be
            // chosen.
            Func<string, List<Match>> assignmentsTo = name => assignments.TryGetValue(name, out var found) ? found
                : assignments[name] = Regex.Matches(code, @"\b" + name + @"\s*=\s*((?:\w+\s*\.\s*)*\w+)\s*;").Cast<Match>().Where(m => isResource(joined(m.Groups[1].Value))).ToList();
            var newlines = new List<int>();
            for (var i = code.IndexOf('\n'); i >= 0; i = code.IndexOf('\n', i + 1))
                newlines.Add(i);
            Func<int, int> lineOf = position => { var index = newlines.BinarySearch(position); return (index < 0 ? ~index : index) + 1; };

            foreach (Match sink in Sink.Matches(code))
            {
                // closeAtBracket stops the split at the parenthesis that closes the call. Each
                // argument comes back as a (start, end) pair.
                var args = SplitTop(code, sink.Index + sink.Length, ',', out _);
                var texts = args.Select(a => code.Substring(a.Item1, a.Item2 - a.Item1).Trim()).ToList();
                // A call with fewer than two arguments has no format arguments, so there is
                // nothing to check.
                if (texts.Count < 2)
                    continue;
                // If the first argument mentions a culture or provider, the format string is the
                // second argument. Statusbar calls are excluded from this rule.
                var formatIndex = !sink.Value.Contains("Statusbar") && Regex.IsMatch(texts[0], "Culture|[Pp]rovider") ? 1 : 0;
                // Message type and message time enum arguments of Statusbar calls are dropped,
                // because they are not format arguments.
                var rest = texts.Skip(formatIndex + 1).Where(t => !Regex.IsMatch(t, @"^\(?(SAPbouiCOM\.)?Bo(StatusBarMessageType|MessageTime)\b")).ToList();
                var array = rest.Count == 1 ? Regex.Match(rest[0], @"^new\s+object\s*\[\s*(\d*)\s*\]\s*(?:\{(.*)\})?$", RegexOptions.Singleline) : Match.Empty;
                // A single object-array argument counts as its elements: "new object[] { a, b }"
                // gives 2, "new object[3]" gives 3 and "new object[] {}" gives 0. Any other
                // argument list counts one per argument.
                var count = !array.Success ? rest.Count
                    : array.Groups[2].Success ? array.Groups[2].Value.Trim().Length == 0 ? 0 : SplitTop(array.Groups[2].Value, 0, ',', out _, false).Count
                    : int.Parse(array.Groups[1].Value.Length == 0 ? "0" : array.Groups[1].Value);
                if (count == 0)
                    continue;
                var line = lineOf(args[formatIndex].Item1);
                var formatStart = args[formatIndex].Item1;
                var formatText = code.Substring(formatStart, args[formatIndex].Item2 - formatStart);

                // A conditional format (a ? b : c) is checked branch by branch; a concatenated one as a whole.
                var question = SplitTop(formatText, 0, '?', out _, false);
                // For "c ? X : Y" the split at '?' gives "c " and " X : Y". The second piece is
                // then split at ':' into X and Y, so the condition itself is never treated as a
                // branch.
                var branches = question.Count > 1 ? SplitTop(formatText, question[1].Item1, ':', out _, false) : question;
                foreach (var branch in branches)
                {
                    var present = new HashSet<int>();
                    var keys = new List<string>();
                    // Terms are split at a top-level '+' and limited to the bounds of the branch,
                    // so placeholders from every concatenated piece add up.
                    foreach (var term in SplitTop(formatText, branch.Item1, '+', out _, false, branch.Item2))
                    {
                        var text = joined(formatText.Substring(term.Item1, term.Item2 - term.Item1).Trim());
                        string reference = null;
                        // In the blanked code a literal holds only filler. Its placeholders are
                        // therefore read from original, at formatStart plus the offset of the
                        // term.
                        if (text.StartsWith("\"") || text.StartsWith("@\"") || text.StartsWith("$\""))
                            AddPlaceholders(present, original.Substring(formatStart + term.Item1, term.Item2 - term.Item1));
                        else if (isResource(text))
                            reference = text;
                        else if (Regex.IsMatch(text, @"^[a-z_]\w*$"))
                            reference = assignmentsTo(text).LastOrDefault(m => m.Index < formatStart)?.Groups[1].Value;
                        if (reference == null)
                            continue;
                        // A reference that cannot be resolved uniquely is skipped without a
                        // report.
                        var resolved = Resolve(part, expand(joined(reference)));
                        if (resolved == null)
                            continue;
                        keys.Add(resolved.Value.Key + " = \"" + resolved.Value.Value + "\"");
                        AddPlaceholders(present, resolved.Value.Value ?? "");
                    }
                    var missing = Enumerable.Range(0, count).Where(i => !present.Contains(i)).ToList();
                    // A report is made only when a resource value took part and some index from 0
                    // to count-1 is missing. A value of "{0} items" formatted with 2 arguments
                    // lacks {1}.
                    if (keys.Count > 0 && missing.Count > 0)
                        _offenders.Add($"{Relative(file)}:{line}: {string.Join(" + ", keys)} formatted with {count} argument(s), lacks {string.Join(", ", missing.Select(i => "{" + i + "}"))}");
                }
            }

            // The pattern runs on the blanked code, where the literal is filler of the same
            // length. Its group offsets are then used to read the real token from original.
            foreach (Match replace in Regex.Matches(code, @"\.\s*Replace\s*\(\s*""([^""]*)"""))
            {
                var start = replace.Index;
                // The scan walks back over identifier characters, dots and whitespace to reach the
                // receiver. After joining, the last word is kept, so "x =
                // Translation.Msg.Replace(" gives "Translation.Msg".
                while (start > 0 && (char.IsLetterOrDigit(code[start - 1]) || code[start - 1] == '_' || code[start - 1] == '.' || char.IsWhiteSpace(code[start - 1])))
                    start--;
                var reference = joined(code.Substring(start, replace.Index - start)).Trim().Split().Last();
                var token = original.Substring(replace.Groups[1].Index, replace.Groups[1].Length);
                // Only tokens starting with '%' or '{' are checked, and only when the receiver is
                // a resource reference.
                if (!isResource(reference) || !(token.StartsWith("%") || token.StartsWith("{")))
                    continue;
                var resolved = Resolve(part, expand(reference));
                // The token is searched for exactly, with an ordinal comparison, in the resolved
                // value.
                if (resolved != null && (resolved.Value.Value ?? "").IndexOf(token, StringComparison.Ordinal) < 0)
                    _offenders.Add($"{Relative(file)}:{lineOf(replace.Index)}: {resolved.Value.Key} = \"{resolved.Value.Value}\" lacks {token}");
            }
        }

        private static void AddPlaceholders(HashSet<int> present, string text)
        {
            // Each matched index is added once; repeats of the same placeholder make no
            // difference.
            foreach (Match m in Placeholder.Matches(text))
                present.Add(int.Parse(m.Groups[1].Value));
        }

        /// <summary>
        /// Splits code from start at top-level separators, up to end or to the bracket that closes the
        /// enclosing call (when closeAtBracket). Returns (start, end) pairs.
        /// </summary>
        private static List<Tuple<int, int>> SplitTop(string code, int start, char separator, out int close, bool closeAtBracket = true, int end = -1)
        {
            // Depth counts all three kinds of bracket, and a separator splits only at depth 0. The
            // last part is always added, so text without a separator gives one part. From "a, f(b,
            // c))" the result is "a" and " f(b, c)", with close at the final ')'.
            var parts = new List<Tuple<int, int>>();
            var depth = 0;
            var from = start;
            var i = start;
            end = end < 0 ? code.Length : end;
            for (; i < end; i++)
            {
                var c = code[i];
                if (c == '(' || c == '[' || c == '{')
                    depth++;
                else if (c == ')' || c == ']' || c == '}')
                {
                    // An unmatched closing bracket ends the call being split. Without
                    // closeAtBracket, depth goes negative and the scan runs on to end.
                    if (depth == 0 && closeAtBracket)
                        break;
                    depth--;
                }
                else if (c == separator && depth == 0)
                {
                    parts.Add(Tuple.Create(from, i));
                    from = i + 1;
                }
            }
            parts.Add(Tuple.Create(from, i));
            close = i;
            return parts;
        }

        /// <summary>Blanks comments and the contents of string and character literals, keeping every offset.</summary>
        private static string StripCommentsAndLiterals(string source)
        {
            var result = new StringBuilder(source.Length);
            var i = 0;
            while (i < source.Length)
            {
                var c = source[i];
                int end;
                if (c == '/' && i + 1 < source.Length && source[i + 1] == '/')
                {
                    // A line comment is blanked up to, but not including, its newline, so line
                    // numbers stay correct.
                    end = source.IndexOf('\n', i);
                    end = end < 0 ? source.Length : end;
                    result.Append(' ', end - i);
                }
                else if (c == '/' && i + 1 < source.Length && source[i + 1] == '*')
                {
                    end = source.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    end = end < 0 ? source.Length : end + 2;
                    // Block comments keep their newlines and have every other character replaced
                    // by a space. An unterminated block comment blanks the rest of the file.
                    result.Append(Regex.Replace(source.Substring(i, end - i), @"[^\n]", " "));
                }
                else if (c == '"' || c == '\'')
                {
                    // A literal is verbatim when it is preceded by @ or by @$. In that case a
                    // doubled quote is skipped, and backslashes do not escape anything.
                    var verbatim = i > 0 && source[i - 1] == '@' || i > 1 && source[i - 1] == '$' && source[i - 2] == '@';
                    end = i + 1;
                    while (end < source.Length)
                    {
                        if (source[end] == c)
                        {
                            if (verbatim && end + 1 < source.Length && source[end + 1] == '"')
                            {
                                end += 2;
                                continue;
                            }
                            break;
                        }
                        // In a regular literal a backslash also skips the character after it, so
                        // "a\"b" is read as one four-character literal.
                        end += !verbatim && source[end] == '\\' ? 2 : 1;
                    }
                    end = Math.Min(end + 1, source.Length);
                    // The quotes are kept and the contents are replaced by 's' one for one, except
                    // newlines. The length stays the same, so every offset in the code still
                    // matches original.
                    result.Append(c).Append(Regex.Replace(source.Substring(i + 1, Math.Max(0, end - i - 2)), @"[^\n]", "s")).Append(end - i >= 2 ? c.ToString() : "");
                }
                else
                {
                    result.Append(c);
                    end = i + 1;
                }
                i = end;
            }
            return result.ToString();
        }

        /// <summary>
        /// Values maps each .resx key to its text, and Keys maps each generated property name to
        /// the .resx key it reads.
        /// </summary>
        private class ResourceClass
        {
            public string Name;
            public string Part;
            public string Namespace;
            public Dictionary<string, string> Values;
            public readonly Dictionary<string, string> Keys = new Dictionary<string, string>();
        }
    }
}
