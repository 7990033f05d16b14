/*
 * Reads one macro-script token from a TextReader on each constructor call, classifying it first by
 * its leading character and then by word tests in TokenizerHelper and Function. Whitespace is
 * skipped, a carriage return yields a Newline token, and end of input or a caught reader exception
 * yields EndOfFile with a null Value. Quoted strings, @variables, $ dynamic values, operators and
 * comments are read by dedicated helpers. Everything else is read as an identifier and sorted into
 * declares, keywords, universal functions, class functions, numbers, booleans or plain literals.
 * The static ReadToEnd is also used by the parser to take raw SQL text.
 */
using System;
using System.IO;
using UniversalFunctions.Functions.Macro.Scripter.Helpers;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    public class Token
    {
        #region Fields
        /// <summary>
        /// Remains EndOfFile unless a branch of the constructor sets another type.
        /// </summary>
        public MacroTokenType Type;
        /// <summary>
        /// Stays null for EndOfFile and Newline tokens, and the parser relies on that null to stop
        /// at end of input.
        /// </summary>
        public string Value;

        /// <summary>
        /// Holds the tokenizer's line counter at the moment the token was read.
        /// </summary>
        public int Line { get; private set; }

        #endregion

        public Token(TextReader reader, int line)
        {
            Type = MacroTokenType.EndOfFile;
            Line = line;
            string x = string.Empty;
            try
            {
                int ch = 0;
                // Each pass peeks first, so the helpers decide for themselves whether to consume
                // the token's first character.
                while (ch != -1)
                {
                    ch = reader.Peek();
                    x = x + ((char)ch);
                    if (ch == -1) break; // end of stream
                    if (char.IsWhiteSpace((char)ch) || ch == 8203) // 8203 has been seen as a random formatting character
                    {
                        // Whitespace is consumed; a '\r' ends the token as Newline so the
                        // tokenizer can count lines, while spaces, tabs and '\n' are simply
                        // skipped.
                        reader.Read();
                        if (ch == '\r')
                        {
                            Type = MacroTokenType.Newline;
                            return;
                        }
                        continue;
                    }
                    if ((ch == Convert.ToChar(";")) || (ch == '\r'))
                    {
                        Type = MacroTokenType.EndOfLine;
                        Value = ((char)reader.Read()).ToString();
                        return;
                    }
                    // Reads up to the closing quote, a line end or end of input, and the quotes
                    // themselves are not part of Value.
                    if (ch == '\'') // literal string
                    {
                        reader.Read(); // read '
                        Value = ReadString(reader);
                        reader.Read(); // read '
                        Type = MacroTokenType.String;
                        return;
                    }
                    if (ch == '@') // variable
                    {
                        // The '@' is dropped, so "@total" yields a Variable token with the value
                        // "total".
                        reader.Read(); // read @
                        Value = ReadLiteral(reader);

                        Type = MacroTokenType.Variable;
                        return;
                    }
                    if (ch == '$') // dynamic value
                    {
                        // The '$' stays in the value. Characters are read up to ']', then ']' is
                        // appended and consumed, so "$[X]" gives "$[X]".
                        Value = ReadDynamicValue(reader)+"]";
                        reader.Read(); // read ]
                        Type = MacroTokenType.DynamicValue;
                        return;
                    }
                    if (TokenizerHelper.IsKeyChar(ch))
                    {
                        // A comment makes ReadKeyWord read the rest of the line, terminator
                        // included, so the token is reported as a Newline and the line counter
                        // still advances.
                        if (ReadKeyWord(reader))
                            Type = MacroTokenType.Newline;
                        return;
                    }
                    // Anything else is read as a run of characters accepted by
                    // TokenizerHelper.IsIdChar, and the tests below run in order, with the first
                    // match deciding the type.
                    Value = ReadLiteral(reader);

                    if (TokenizerHelper.IsDeclare(Value))
                    {
                        // Two characters after the declare word are skipped before the declared
                        // name is read.
                        reader.Read();
                        reader.Read();
                        Value = ReadDeclare(reader);
                        Type = MacroTokenType.Declare;
                    }
                    else if (TokenizerHelper.IsBoolExpression(Value))
                        Type = MacroTokenType.Keyword;
                    else if (Function.IsUniversalFunction(Value))
                    {
                        Type = MacroTokenType.UniversalFunction;
                        // A universal function swallows the rest of the line, so its arguments are
                        // never tokenised; the parser appends the ';' itself.
                        Value += ReadToEnd(reader);
                    }
                    else if (TokenizerHelper.IsFunctionStartOrEnd(Value))
                        Type = MacroTokenType.Keyword;
                    else if (TokenizerHelper.IsClassFunction(Value))
                    {
                        if ("Else".ToUpperInvariant() == Value.ToUpperInvariant())
                        {
                            if (((char)reader.Peek()).ToString() == " ")
                            {
                                reader.Read();
                                if (((char)reader.Peek()).ToString().ToUpperInvariant() ==
                                    "i".ToUpperInvariant())
                                {
                                    reader.Read();
                                    reader.Read();
                                    Value = "ElseIf";
                                }
                            }
                        }
                        Type = MacroTokenType.ClassFunction;
                    }
                    else if (TokenizerHelper.IsNumeric(Value))
                        Type = MacroTokenType.Numeric;
                    else if (TokenizerHelper.IsBoolean(Value))
                        Type = MacroTokenType.Boolean;
                    else
                        Type = MacroTokenType.Literal;
                    return; // return token
                }
            }
            catch (ObjectDisposedException)
            {
                Type = MacroTokenType.EndOfFile;
            }
            catch (IOException)
            {
                Type = MacroTokenType.EndOfFile;
            }

            // Reached when the stream ends during whitespace or after a caught reader exception.
            Type = MacroTokenType.EndOfFile;
        }

        /// <summary>
        /// Reads an operator character and, where the next character completes a two-character
        /// operator, consumes it as well. Single characters such as "=", "(", ")" or "|" become
        /// one-character keywords. Returns true only for // and -- comments, after discarding the
        /// rest of the line.
        /// </summary>
        private bool ReadKeyWord(TextReader reader)
        {
            Type = MacroTokenType.Keyword;
            var a = (char)reader.Read();
            var b = (char)reader.Peek();

            if (a == '>' && b == '=') // '>=' Greater than or equal to
            {
                reader.Read();
                Value = a.ToString() + b;
            }
            else if (a == '<' && b == '=') // '<=' Less then or equel
            {
                reader.Read();
                Value = a.ToString() + b;
            }
            else if (a == '<' && b == '>') // '<>' Not Equal To
            {
                reader.Read();
                Value = a.ToString() + b;
            }
            else if (a == '!' && b == '=') // '!=' Not Equal To
            {
                reader.Read();
                Value = a.ToString() + b;
            }
            else if (a == '&' && b == '&') // '&&' AND
            {
                reader.Read();
                Value = a.ToString() + b;
            }
            else if (a == '|' && b == '|') // '||' OR
            {
                reader.Read();
                Value = a.ToString() + b;
            }
            else if (a == '/' && b == '/') // // Comment
            {
                reader.ReadLine();
                return true;
            }
            else if (a == '-' && b == '-') // -- comment
            {
                reader.ReadLine();
                return true;
            }
            else if (a == '=')
            {
                Value = a.ToString();
            }
            else
            {
                Value = a.ToString();
            }
            return false;
        }

        /// <summary>
        /// Stops before ']', '\r' or end of input without consuming that character; the constructor
        /// then consumes the ']'.
        /// </summary>
        private static string ReadDynamicValue(TextReader reader)
        {
            string id = string.Empty;
            for (int peek = reader.Peek(); (peek != -1) && (peek != '\r') && (peek != ']'); peek = reader.Peek())
            {
                int c = reader.Read();
                id = id + ((char)c);
            }
            return id;
        }

        /// <summary>
        /// Reads to the end of the line without consuming '\r'. A ';' directly before '\r' is read
        /// but left out, so "abc;\r" gives "abc", while a ';' at end of input is kept.
        /// </summary>
        public static string ReadToEnd(TextReader reader)
        {
            string id = string.Empty;
            for (int peek = reader.Peek(); (peek != -1) && (peek != '\r'); peek = reader.Peek())
            {
                int c = reader.Read();
                if ((c == Convert.ToChar(";")) && (reader.Peek() == '\r'))
                {
                    break;
                }
                id = id + ((char)c);
            }
            return id;
        }

        /// <summary>
        /// Returns the text between the quotes and leaves the closing quote for the constructor to
        /// consume.
        /// </summary>
        private static string ReadString(TextReader reader)
        {
            string id = string.Empty;
            for (int peek = reader.Peek(); (peek != -1) && (peek != '\r') && (peek != '\''); peek = reader.Peek())
            {
                int c = reader.Read();
                id = id + ((char)c);
            }
            return id;
        }

        /// <summary>
        /// Reads while IsIdChar accepts the peeked character; ReadDeclare below applies the same
        /// rule.
        /// </summary>
        private static string ReadLiteral(TextReader reader)
        {
            string id = string.Empty;
            for (int peek = reader.Peek(); TokenizerHelper.IsIdChar((char)peek) && (peek != -1); peek = reader.Peek())
            {
                int c = reader.Read();
                id = id + ((char)c);
            }
            return id;
        }

        private static string ReadDeclare(TextReader reader)
        {
            string id = string.Empty;
            for (int peek = reader.Peek(); TokenizerHelper.IsIdChar((char)peek) && (peek != -1); peek = reader.Peek())
            {
                int c = reader.Read();
                id = id + ((char)c);
            }
            return id;
        }
    }
}
