/*
 * Parses macro script text into a tree of NodeRoot blocks holding expression trees, pulling tokens
 * one at a time from a Tokenizer. A block is a name token, an optional condition expression, then
 * BEGIN, then statements and nested blocks, then END. Statements are variable assignments and
 * universal-function calls. Expressions are parsed by recursive descent through levels for OR,
 * AND, comparison, additive, multiplicative and primary terms. Assigned variables are registered
 * in the DataStore, and after parsing every variable name seen is checked against it. Any error
 * throws a message carrying the current line and leaves Sucess false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;
using UniversalFunctions.Functions.Macro.Scripter.Model;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public class ScriptParser
    {
        private readonly IFunctionActivationArguments _activationsArguments;
        private readonly Debugging _debugging;
        /// <summary>
        /// Handed to every NodeRoot built here, so universal-function nodes can run their text
        /// later.
        /// </summary>
        private readonly Action<IFunctionActivationArguments, string> _universalFunctionExecutor;
        /// <summary>
        /// Maps each variable name to the line where it was first seen, whether it was assigned or
        /// only read; ValidateVariables walks this map after parsing.
        /// </summary>
        private readonly Dictionary<string, int> _variables = new Dictionary<string, int>();
        /// <summary>
        /// Stays true until Error or ValidateVariables fails, and both throw right after clearing
        /// it.
        /// </summary>
        public bool Sucess { get; private set; }

        public ScriptParser(TextReader reader, IFunctionActivationArguments activationsArguments, Debugging debugging,
            Action<IFunctionActivationArguments, string> universalFunctionExecutor)
        {
            _activationsArguments = activationsArguments;
            _debugging = debugging;
            _universalFunctionExecutor = universalFunctionExecutor;
            Sucess = true;
            _tokenizer = new Tokenizer(reader);
        }

        /// <summary>
        /// Always throws, so any failure ends parsing at once; the message uses the tokenizer's
        /// line counter, which counts consumed newlines rather than the token's own Line.
        /// </summary>
        private void Error(string msg)
        {
            Sucess = false;
            throw new Exception(string.Format("Line {0} : {1}", _tokenizer.Line, msg));
        }

        private void Log(string msg)
        {
            _debugging.Log(msg);
        }

        /// <summary>
        /// Consumes one token and compares its type and its value, the value case-insensitively, so
        /// "begin" satisfies BEGIN; on a mismatch the thrown message shows the value that was
        /// found.
        /// </summary>
        private bool Expect(MacroTokenType type, string val)
        {
            Token t = _tokenizer.Next();
            if (t.Type != type || t.Value == null || t.Value.ToUpperInvariant() != val.ToUpperInvariant())
            {
                Error("Error: Expected " + val + " found " + t.Value);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Only an end-of-line token other than ';' is removed, so a ';' stays in the stream and
        /// the statement loop in ParseTask later consumes it as a token with no case in its switch.
        /// </summary>
        private void RemoveEndOfLine()
        {
            Token end = _tokenizer.Peek();
            if (end.Type == MacroTokenType.EndOfLine && end.Value != ";")
            {
                _tokenizer.Next();
            }
        }

        /// <summary>
        /// Parses one top-level block and then validates variables, so an undeclared variable
        /// throws even though the tree was already built. The outer NodeRoot serves only as the
        /// parent of the returned block, and null comes back when the script contains no tokens.
        /// </summary>
        public NodeRoot StartParsing()
        {
            NodeRoot root = ParseTask(new NodeRoot(null, _activationsArguments, _debugging, _universalFunctionExecutor));
            ValidateVariables();
            return root;
        }

        /// <summary>
        /// Builds one block. It reads the name token and adds a Condition definition when the name
        /// calls for an expression and the token is a class function. It then expects BEGIN,
        /// collects statements and nested blocks until it meets a keyword or a null-valued token,
        /// and expects END. Nested class-function blocks recurse with this block as their parent
        /// and become its children.
        /// </summary>
        private NodeRoot ParseTask(NodeRoot parentNode)
        {
            var func = new NodeRoot(parentNode, _activationsArguments, _debugging, _universalFunctionExecutor);
            if (_tokenizer.Peek().Type == MacroTokenType.EndOfFile)
            {
                return null;
            }
            Token classToken = _tokenizer.Next();
            func.Name = classToken.Value;
            func.Line = classToken.Line;
            if (TokenizerHelper.ClassShouldHaveExpression(func.Name))
            {
                if (classToken.Type == MacroTokenType.ClassFunction)
                {
                    RootExpression boolExpression = ParseExpression(func, _tokenizer);
                    func.AddDefinition(new RootDefinition("Condition", boolExpression, false,true, _tokenizer.Line));
                }
            }
            if (!Expect(MacroTokenType.Keyword, "BEGIN"))
            {
                return null;
            }
            Token expectToken;
            // EndOfFile tokens carry no value, so the Value != null test stops the loop at end of
            // input; a keyword, normally END, also stops it.
            for (expectToken = _tokenizer.Peek(); expectToken.Value != null && expectToken.Type != MacroTokenType.Keyword; expectToken = _tokenizer.Peek())
            {
                if (expectToken.Type == MacroTokenType.ClassFunction)
                {
                    NodeRoot childFunction = ParseTask(func);
                    func.AddFunction(childFunction);
                    continue;
                }
                // Tokens of other types, such as a ';' end-of-line or a Declare, are consumed here
                // and dropped by the switch.
                expectToken = _tokenizer.Next();
                switch (expectToken.Type)
                {
                    case MacroTokenType.Variable:
                        {
                            Token variableToken = expectToken;
                            // Recorded before the assignment is parsed, so validation knows the
                            // line where the variable first appeared.
                            CheckVariable(expectToken);
                            if (!Expect(MacroTokenType.Keyword, "="))
                            {
                                return null;
                            }
                            RootExpression rootExpression = ParseExpression(func, _tokenizer);

                            // The same name and expression go into this block's definitions and
                            // also, flagged as a declaration, into the DataStore; only the first
                            // assignment of a given name reaches the DataStore.
                            func.AddDefinition(new RootDefinition(expectToken.Value, rootExpression, false, false, expectToken.Line));
                            AddDeclare(variableToken, new RootDefinition(expectToken.Value, rootExpression, true, false, expectToken.Line));
                            RemoveEndOfLine();
                            break;
                        }
                    case MacroTokenType.UniversalFunction:
                        {
                            // The token value already holds the rest of the line read by the
                            // tokenizer, and a ';' is appended to terminate the call text.
                            var universalFunction = new NodeRoot(parentNode, _activationsArguments, _debugging, _universalFunctionExecutor)
                            {
                                Name = "UniversalFunction",
                                UniversalFunction = expectToken.Value + ";",
                                UniversalFunctionModified = expectToken.Value + ";",
                                Line = expectToken.Line
                            };
                            func.AddFunction(universalFunction);

                            RemoveEndOfLine();
                            break;
                        }
                }
            }
            if (!Expect(MacroTokenType.Keyword, "END"))
            {
                return null;
            }
            return func;
        }

        /// <summary>
        /// Throws for the first recorded variable whose upper-cased name is not in the DataStore,
        /// for example a variable that is read in an expression but never assigned anywhere.
        /// </summary>
        private void ValidateVariables()
        {

            foreach (
                var v in
                    _variables.Where(
                        variable => !DataStore.Contains(variable.Key.ToUpperInvariant()))
                )
            {
                Sucess = false;
                throw new Exception(string.Format("Error: Variable {0} on line {1} has not been declared", v.Key, v.Value));
            }
        }

        /// <summary>
        /// Keeps only the first line; a later use of the same name does not overwrite it.
        /// </summary>
        private void CheckVariable(Token next)
        {
            if (!_variables.ContainsKey(next.Value))
            {
                _variables.Add(next.Value, next.Line);
            }
        }

        /// <summary>
        /// The first declaration wins, so a reassignment later in the script does not replace the
        /// stored definition.
        /// </summary>
        private void AddDeclare(Token next, RootDefinition rootExpression)
        {
            if (!DataStore.Contains(next.Value))
            {
                DataStore.Add(next.Value, rootExpression);
            }
        }

        #region Expressions

        /// <summary>
        /// Entry point of the expression grammar, starting at the lowest-precedence level, OR.
        /// </summary>
        private RootExpression ParseExpression(NodeRoot root, Tokenizer tn)
        {
            return ParseExpressionBoolOr(root, tn);
        }

        /// <summary>
        /// Primary level: function calls, dynamic values, literals, variables, parenthesised groups
        /// and unary minus. A unary minus applies only to the next primary, so "-a * b" becomes
        /// Multiply(Negate(a), b).
        /// </summary>
        private RootExpression ParseExpressionP(NodeRoot root, Tokenizer tn)
        {
            Token next = tn.Peek();
            switch (next.Type)
            {
                case MacroTokenType.Literal:
                    {
                        tn.Next();
                        Token peek = tn.Peek();
                        // A literal is accepted only as a function name followed by "(", and any
                        // bare name is rejected below.
                        if (peek.Type == MacroTokenType.Keyword && peek.Value == "(")
                        {

                            tn.Next(); // consume '('

                            RootExpression functionCall;
                            // SQL text is taken raw from the underlying reader instead of being
                            // tokenised. This works because the '(' was taken from the Peek cache,
                            // so no token is buffered and the reader sits just after the '('.
                            if (next.Value.ToUpperInvariant() == "SQL")
                            {
                                // ReadToEnd stops at the line end and leaves out a ';' directly
                                // before it, so the whole remaining line arrives here, closing
                                // quote and parenthesis included.
                                string sql = Token.ReadToEnd(tn.Reader);
                                sql = sql.TrimEnd();
                                // A trailing // or -- comment is cut at its last occurrence, but
                                // only when that occurrence is not at position 0.
                                int index = sql.LastIndexOf("//", StringComparison.Ordinal);
                                if (index > 0)
                                {
                                    sql = sql.Substring(0, index);
                                }
                                index = sql.LastIndexOf("--", StringComparison.Ordinal);
                                if (index > 0)
                                {
                                    sql = sql.Substring(0, index);
                                }
                                sql = sql.TrimEnd();
                                // Peels off the wrapping. For "'SELECT 1')" the leading quote goes
                                // first, then a trailing ';' if present, then the ')' and then the
                                // closing quote, leaving "SELECT 1".
                                if (sql.StartsWith("'"))
                                {
                                    sql = sql.Remove(0, 1);
                                }
                                if (sql.EndsWith(";"))
                                {
                                    sql = sql.Remove(sql.Length - 1, 1);
                                }
                                sql = sql.TrimEnd();
                                if (sql.EndsWith(")"))
                                {
                                    sql = sql.Remove(sql.Length - 1, 1);
                                }
                                sql = sql.TrimEnd();
                                if (sql.EndsWith("'"))
                                {
                                    sql = sql.Remove(sql.Length - 1, 1);
                                }
                                var parameters = new List<RootExpression>();
                                RootExpression param0 = new LiteralExpression(root, sql);
                                parameters.Add(param0);
                                functionCall = new FunctionCallExpression(root, next.Value.ToUpperInvariant(), parameters);
                            }
                            else
                            {
                                // Arguments are separated by "|" and may be any expression; "F()"
                                // yields an empty list and "F(1 | @a + 2)" yields two parameters.
                                var parameters = new List<RootExpression>();
                                if (tn.Peek().Value != ")")
                                {
                                    RootExpression param0 = ParseExpression(root, tn);
                                    parameters.Add(param0);
                                    for (Token np = tn.Peek();
                                        np.Type == MacroTokenType.Keyword && np.Value == "|";
                                        np = tn.Peek())
                                    {
                                        tn.Next();
                                        param0 = ParseExpression(root, tn);
                                        parameters.Add(param0);
                                    }
                                }

                                Expect(MacroTokenType.Keyword, ")"); // eat ')'
                                // Function names are stored upper-cased, so "f(x)" and "F(x)"
                                // produce nodes with the same name.
                                functionCall = new FunctionCallExpression(root, next.Value.ToUpperInvariant(), parameters);
                            }
                            return functionCall;
                        }
                        Error("Unkown symbol: " + next.Value);
                        return null;
                    }
                case MacroTokenType.DynamicValue:
                    {
                        tn.Next();
                        // The token value already ends with the ']' that the tokenizer appended.
                        return new DynamicKeywordExpression(root, next.Value);
                    }
                case MacroTokenType.String:
                case MacroTokenType.Numeric:
                case MacroTokenType.Boolean:
                    {
                        tn.Next();
                        return new LiteralExpression(root, next.Value);
                    }
                case MacroTokenType.Variable:
                    tn.Next();
                    // Reading a variable records it as well, so a variable that is read without
                    // any assignment fails ValidateVariables.
                    if (!_variables.ContainsKey(next.Value))
                    {
                        _variables.Add(next.Value, next.Line);
                    }
                    return new VariableExpression(root, next.Value);
                default:
                    if (next.Type == MacroTokenType.Keyword && next.Value == "(")
                    {
                        tn.Next(); // eat the '('.
                        RootExpression e = ParseExpression(root, tn);
                        Expect(MacroTokenType.Keyword, ")"); // eat the ')'
                        return e;
                    }
                    if (next.Type == MacroTokenType.Keyword && next.Value == "-")
                    {
                        tn.Next();
                        RootExpression e = ParseExpressionP(root, tn);
                        return new NegationExpression(root, e);
                    }
                    Error("Currupt expression");
                    return null;
            }
        }


        /// <summary>
        /// Multiplicative level, left-associative, so "a / b * c" becomes Multiply(Divide(a, b),
        /// c).
        /// </summary>
        private RootExpression ParseExpressionT(NodeRoot root, Tokenizer tn)
        {
            RootExpression e = ParseExpressionP(root, tn);
            for (Token t = tn.Peek(); t.Type == MacroTokenType.Keyword && (t.Value == "*" || t.Value == "/"); t = tn.Peek())
            {
                Token next = tn.Next();
                RootExpression rhs = ParseExpressionP(root, tn);
                if (next.Value == "*")
                {
                    e = new ExpressionMultipli(root, e, rhs);
                }
                else if (next.Value == "/")
                {
                    e = new ExpressionDivide(root, e, rhs);
                }
            }
            return e;
        }


        /// <summary>
        /// Additive level, which here also holds %. So "a - b % c" becomes Modulus(Subtract(a, b),
        /// c), while "1 + 2 * 3" becomes Add(1, Multiply(2, 3)).
        /// </summary>
        private RootExpression ParseExpressionE(NodeRoot root, Tokenizer tn)
        {
            RootExpression e = ParseExpressionT(root, tn);
            for (Token t = tn.Peek(); t.Type == MacroTokenType.Keyword && (t.Value == "+" || t.Value == "-" || t.Value == "%"); t = tn.Peek())
            {
                Token next = tn.Next();
                RootExpression rhs = ParseExpressionT(root, tn);
                if (next.Value == "+")
                {
                    e = new ExpressionAdd(root, e, rhs);
                }
                else if (next.Value == "-")
                {
                    e = new ExpressionSubstract(root, e, rhs);
                }
                else if (next.Value == "%")
                {
                    e = new ExpressionModulus(root, e, rhs);
                }
            }
            return e;
        }

        /// <summary>
        /// Comparison binds looser than arithmetic, so "a + 1 &gt; b" compares the sum. Inside an
        /// expression "=" means equality, because ParseTask has already consumed the assignment
        /// "=".
        /// </summary>
        private RootExpression ParseExpressionCompare(NodeRoot root, Tokenizer tn)
        {
            RootExpression e = ParseExpressionE(root, tn);
            for (Token t = tn.Peek(); t.Type == MacroTokenType.Keyword && (t.Value == "<" || t.Value == "<=" || t.Value == "="
                || t.Value == ">=" || t.Value == ">" || t.Value == "<>") || t.Value == "!="; t = tn.Peek())
            {
                Token next = tn.Next();
                RootExpression rhs = ParseExpressionE(root, tn);
                if (next.Value == "<")
                {
                    e = new ExpressionCompareLessThan(root, e, rhs);
                }
                else if (next.Value == "<=")
                {
                    e = new ExpressionCompareLessThanOrEqual(root, e, rhs);
                }
                else if (next.Value == "=")
                {
                    e = new ExpressionCompareEqual(root, e, rhs);
                }
                else if (next.Value == ">=")
                {
                    e = new ExpressionCompareGreaterThanOrEqual(root, e, rhs);
                }
                else if (next.Value == ">")
                {
                    e = new ExpressionCompareGreaterThan(root, e, rhs);
                }
                else if (next.Value == "<>" || next.Value == "!=")
                {
                    e = new ExpressionCompareNotEqual(root, e, rhs);
                }
            }
            return e;
        }

        /// <summary>
        /// The AND and OR keywords are compared upper-cased, so "and" and "Or" also match, while
        /// &amp;&amp; and || are the symbolic forms.
        /// </summary>
        private const string BoolAnd = "AND";
        private const string BoolOr = "OR";

        private RootExpression ParseExpressionBoolAnd(NodeRoot root, Tokenizer tn)
        {
            RootExpression e = ParseExpressionCompare(root, tn);
            for (Token t = tn.Peek(); t.Type == MacroTokenType.Keyword && (t.Value.ToUpperInvariant() == BoolAnd || t.Value == "&&"); t = tn.Peek())
            {
                Token next = tn.Next();
                RootExpression rhs = ParseExpressionBoolOr(root, tn);
                if (next.Value.ToUpperInvariant() == BoolAnd || t.Value == "&&")
                {
                    e = new ExpressionAnd(root, e, rhs);
                }
            }
            return e;
        }

        /// <summary>
        /// Lowest precedence level, so "a OR b AND c" parses as Or(a, And(b, c)).
        /// </summary>
        private RootExpression ParseExpressionBoolOr(NodeRoot root, Tokenizer tn)
        {
            RootExpression e = ParseExpressionBoolAnd(root, tn);
            for (Token t = tn.Peek(); t.Type == MacroTokenType.Keyword && (t.Value.ToUpperInvariant() == BoolOr || t.Value == "||"); t = tn.Peek())
            {
                Token next = tn.Next();
                RootExpression rhs = ParseExpressionBoolAnd(root, tn);
                if (next.Value.ToUpperInvariant() == BoolOr || t.Value == "||")
                {
                    e = new ExpressionOr(root, e, rhs);
                }
            }
            return e;
        }

        #endregion



        /// <summary>
        /// Shared by the block parser and, through the tn argument, by every expression level; all
        /// calls pass this one instance, so Peek and Next act on a single stream.
        /// </summary>
        private readonly Tokenizer _tokenizer;
    }
}
