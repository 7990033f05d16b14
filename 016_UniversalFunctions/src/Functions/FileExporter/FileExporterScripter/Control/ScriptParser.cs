using System;
using System.Collections.Generic;
using System.IO;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Model;
using UniversalFunctions.Functions.FileExporter.Model;
namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control
{
    /// <summary>
    /// Parses the file exporter script into a tree of nodes.
    /// </summary>
    public class ScriptParser
    {        
        #region Declarations
        /// <summary>
        /// The debugging instance to handle different debug errors
        /// </summary>
        private readonly Debugging _debugging;

        /// <summary>
        /// The tokenizer instance that will handle the entire process of tokenizing and transforming all the script tokens into classes
        /// </summary>
        private readonly Tokenizer _tokenizer;

        /// <summary>
        /// The Fileexporter value format.
        /// </summary>
        private readonly FileExporterValueFormat _fileExporterValueFormat;

        /// <summary>
        /// The ValuesToInsert.
        /// </summary>
        private Dictionary<string, object> ValuesToInsert { get; set; }

        /// <summary>
        /// Compared after ToUpperInvariant, so "and" and "And" match as well.
        /// </summary>
        private const string BoolAnd = "AND";
        
        private const string BoolOr = "OR";
        
        /// <summary>
        /// Gets a value indicating whether the parsing was a sucess
        /// </summary>
        public bool Sucess { get; private set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="ScriptParser"/> class.
        /// The script parser
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="valuesToInsert">
        /// values with data for dynamic keywords
        /// </param>
        /// <param name="debugging">
        /// Instance of debugging class
        /// </param>
        /// <param name="fileExporterValueFormat">
        /// The value Format
        /// </param>
        public ScriptParser(TextReader reader, Dictionary<string, object> valuesToInsert, Debugging debugging, FileExporterValueFormat fileExporterValueFormat)
        {
            ValuesToInsert = valuesToInsert;
            _debugging = debugging;
            _fileExporterValueFormat = fileExporterValueFormat;
            // Sucess starts true and is cleared only by Error, which always throws.
            Sucess = true;
            // The tokenizer starts outside expression mode; ParseTask switches it on only while
            // reading a condition.
            _tokenizer = new Tokenizer(reader, false);
        }
        #endregion

        #region Error Handeling
        /// <summary>
        /// If an error occurs from the tokenizer this method will be utilized
        /// </summary>
        /// <param name="msg"></param>
        private void Error(string msg)
        {
            Sucess = false;
            // Error always throws, so the return statements that follow its calls are never
            // reached; the message carries the tokenizer's current line.
            throw new Exception(string.Format("Line {0} : {1}", _tokenizer.Line, msg));
        }
        #endregion

        /// <summary>
        /// The expect
        /// </summary>
        /// <param name="type">
        /// The type.
        /// </param>
        /// <param name="val">
        /// The val.
        /// </param>
        /// <param name="tokenizer">
        /// The tokenizer.
        /// </param>
        /// <returns>
        /// Returns boolean if it expects.
        /// </returns>
        private bool Expect(UffeTokenType type, string val, Tokenizer tokenizer)
        {
            var t = tokenizer.Next();
            // The match is case-insensitive, so begin, Begin and BEGIN are all accepted, but the
            // token type must also match; a token with a null value always fails.
            if (t.Type != type || t.Value == null || t.Value.ToUpperInvariant() != val.ToUpperInvariant())
            {
                Error("Error: Expected " + val + " found " + t.Value);
                return false;
            }

            return true;
        }

        /// <summary>
        /// The start parsing.
        /// </summary>
        /// <returns>
        /// Returns nodeRoot.
        /// </returns>
        public NodeRoot StartParsing()
        {
            // Start parsing by tokenizing all the tokens in the Dynamic Code data, to make the script program understandable for the Compiler
            return ParseTask(new NodeRoot(null, ValuesToInsert, _debugging, _fileExporterValueFormat));
        }
        
        /// <summary>
        /// the main method for the node parser - Builds the tree by parsing and tokenize the file exporter script code
        /// </summary>
        /// <param name="parent">
        /// The parent.
        /// </param>
        /// <returns>
        /// return noderoot.
        /// </returns>
        private NodeRoot ParseTask(NodeRoot parent)
        {
            var root = new NodeRoot(parent, ValuesToInsert, _debugging, _fileExporterValueFormat);

            // Create the node as a root
            if (_tokenizer.Peek().Type == UffeTokenType.EndOfFile)
            {
                // Returning null here means the script, or the rest of it, holds no more blocks.
                return null;
            }

            // Tokenize the values and find the functions for the node. The node has two sections BEGIN & END - FUNCTION 1,2 & 3 (inbetween begin and end)
            var t = _tokenizer.Next();
            root.Name = t.Value;
            root.Line = t.Line;
            // The condition is read in expression mode so that bare words tokenize as variables,
            // numbers and operators rather than plain text; the mode is switched off again before
            // BEGIN is expected.
            if (TokenizerHelper.ClassShouldHaveExpression(root.Name) && t.Type == UffeTokenType.ClassFunction)
            {
                _tokenizer.ExpressionReader = true;
                var expression = this.ParseExpression(root, _tokenizer);
                var definition = new RootDefinition("Condition", expression, false, true, _tokenizer.Line);
                root.AddDefinition(definition);
                _tokenizer.ExpressionReader = false;
            }

            // Used to find ForEach
            if (TokenizerHelper.ClassIsForEach(root.Name) && t.Type == UffeTokenType.ClassFunction)
            {
                // The token after the ForEach name is taken verbatim as the loop definition.
                root.ForeachDefinition = _tokenizer.Next().Value;
            }

            // Start checking if dynamic code is correct
            if (!Expect(UffeTokenType.Keyword, "BEGIN", _tokenizer))
            {
                return null;
            }

            var next = _tokenizer.Peek();
            // The loop stops at any keyword, normally END, or at a token with a null value such as
            // end of input; the Expect below then reports anything other than END.
            while (next.Value != null && next.Type != UffeTokenType.Keyword)
            {
                if (next.Type == UffeTokenType.ClassFunction)
                {
                    // A nested block recurses and consumes its own BEGIN and END.
                    var functionChild = this.ParseTask(root);
                    root.AddFunction(functionChild);
                }
                else
                {                    
                    next = _tokenizer.Next();
                    // Only non-empty string tokens become StringFunction nodes; other tokens, such
                    // as ';' end-of-line tokens, are dropped.
                    if (next.Type == UffeTokenType.String)
                    {
                        if (!string.IsNullOrEmpty(next.Value))
                        {
                            NodeRoot stringFunctionNode = new NodeRoot(parent, ValuesToInsert, _debugging, _fileExporterValueFormat) { Name = "StringFunction", StringFunctionText = next.Value, Line = next.Line };
                            root.AddFunction(stringFunctionNode);
                        }
                    }
                }

                next = _tokenizer.Peek();
            }

            if (!Expect(UffeTokenType.Keyword, "END", _tokenizer))
            {
                return null;
            }

            return root;
        }

        /// <summary>
        /// Precedence from lowest to highest is OR, AND, comparison, + - %, * /, then unary minus
        /// and primaries; for example a + b * c = d parses as (a + (b * c)) = d.
        /// </summary>
        private RootExpression ParseExpression(NodeRoot root, Tokenizer tn)
        {            
            return ParseExpressionBoolOr(root, tn);
        }

        private RootExpression ParseExpressionP(NodeRoot root, Tokenizer tn)
        {
            var type = tn.Peek();
            switch (type.Type)
            {
                case UffeTokenType.Variable:
                    tn.Next();
                    // The tokenizer strips the '@', so it is put back on the variable name here.
                    return new VariableExpression(root, "@" + type.Value);

                case UffeTokenType.Literal:
                    tn.Next();
                    // A bare word that is not a number, boolean, variable or string is rejected.
                    this.Error("Unkown symbol: " + type.Value);
                    return null;

                case UffeTokenType.String:
                case UffeTokenType.Numeric:
                    tn.Next();
                    return new LiteralExpression(root, type.Value);

                case UffeTokenType.Boolean:
                    tn.Next();
                    return new LiteralExpression(root, type.Value);
                
                default:
                    // A parenthesised expression restarts at the lowest precedence level.
                    if (type.Type == UffeTokenType.Keyword && type.Value == "(")
                    {
                        tn.Next(); // consume the token
                        var expr = this.ParseExpression(root, tn);
                        this.Expect(UffeTokenType.Keyword, ")", tn);
                        return expr;
                    }

                    if (type.Type == UffeTokenType.Keyword && type.Value == "-")
                    {
                        // unary minus
                        tn.Next(); // consume the token
                        // Unary minus binds to a single primary, so -a * b is (-a) * b.
                        var expr = this.ParseExpressionP(root, tn);
                        return new NegationExpression(root, expr);
                    }

                    this.Error("Currupt expression");
                    return null;
            }
        }

        private RootExpression ParseExpressionT(NodeRoot root, Tokenizer tn)
        {
            var result = ParseExpressionP(root, tn);
            var opp = tn.Peek();
            // Left associative: 8 / 4 / 2 is (8 / 4) / 2 = 1.
            while (opp.Type == UffeTokenType.Keyword && (opp.Value == "*" || opp.Value == "/"))
            {
                var t = tn.Next();
                var right = this.ParseExpressionP(root, tn);
                if (t.Value == "*")
                {
                    result = new ExpressionMultipli(root, result, right);
                }
                else if (t.Value == "/")
                {
                    result = new ExpressionDivide(root, result, right);
                }

                opp = tn.Peek();
            }

            return result;
        }

        private RootExpression ParseExpressionE(NodeRoot root, Tokenizer tn)
        {
            var result = this.ParseExpressionT(root, tn);
            var opp = tn.Peek();
            // % shares the level of + and -, so 7 - 5 % 3 is (7 - 5) % 3 = 2, not 7 - 2 = 5, and
            // 10 % 4 * 2 is 10 % 8 = 2.
            while (opp.Type == UffeTokenType.Keyword && (opp.Value == "+" || opp.Value == "-" || opp.Value == "%"))
            {
                var t = tn.Next();
                var right = this.ParseExpressionT(root, tn);
                if (t.Value == "+")
                {
                    result = new ExpressionAdd(root, result, right);
                }
                else if (t.Value == "-")
                {
                    result = new ExpressionSubstract(root, result, right);
                }
                else if (t.Value == "%")
                {
                    result = new ExpressionModulus(root, result, right);
                }

                opp = tn.Peek();
            }

            return result;
        }

        private RootExpression ParseExpressionCompare(NodeRoot root, Tokenizer tn)
        {
            var result = this.ParseExpressionE(root, tn);
            var opp = tn.Peek();
            // <> and != both produce a not-equal node; comparisons chain left to right, so a < b <
            // c compares the result of a < b with c.
            while ((opp.Type == UffeTokenType.Keyword && (opp.Value == "<" || opp.Value == "<=" || opp.Value == "=" || opp.Value == ">=" || opp.Value == ">" || opp.Value == "<>")) || opp.Value == "!=")
            {
                var t = tn.Next();
                var right = this.ParseExpressionE(root, tn);
                if (t.Value == "<")
                {
                    result = new ExpressionCompareLessThan(root, result, right);                    
                }
                else if (t.Value == "<=")
                {
                    result = new ExpressionCompareLessThanOrEqual(root, result, right);
                }
                else if (t.Value == "=")
                {
                    result = new ExpressionCompareEqual(root, result, right);
                }
                else if (t.Value == ">=")
                {
                    result = new ExpressionCompareGreaterThanOrEqual(root, result, right);
                }
                else if (t.Value == ">")
                {
                    result = new ExpressionCompareGreaterThan(root, result, right);
                }
                else if (t.Value == "<>" || t.Value == "!=")
                {
                    result = new ExpressionCompareNotEqual(root, result, right);
                }

                opp = tn.Peek();
            }

            return result;
        }

        private RootExpression ParseExpressionBoolAnd(NodeRoot root, Tokenizer tn)
        {
            var result = this.ParseExpressionCompare(root, tn);

            var opp = tn.Peek();
            while (opp.Type == UffeTokenType.Keyword && (opp.Value.ToUpperInvariant() == BoolAnd || opp.Value == "&&"))
            {
                var t = tn.Next();
                var right = this.ParseExpressionBoolOr(root, tn);
                if (t.Value.ToUpperInvariant() == BoolAnd || opp.Value == "&&")
                {
                    result = new ExpressionAnd(root, result, right);
                }

                opp = tn.Peek();
            }

            return result;
        }

        private RootExpression ParseExpressionBoolOr(NodeRoot root, Tokenizer tn)
        {
            var result = this.ParseExpressionBoolAnd(root, tn);

            var opp = tn.Peek();
            // OR is the loosest binding operator; "or", "OR" and "||" are all accepted.
            while (opp.Type == UffeTokenType.Keyword && (opp.Value.ToUpperInvariant() == BoolOr || opp.Value == "||"))
            {
                var t = tn.Next();
                var right = this.ParseExpressionBoolAnd(root, tn);
                if (t.Value.ToUpperInvariant() == BoolOr || opp.Value == "||")
                {
                    result = new ExpressionOr(root, result, right);
                }

                opp = tn.Peek();
            }

            return result;
        }
    }
}
