/*
 * Splits script text from a TextReader into typed tokens, reading one character at a time. The
 * Token constructor does all the scanning: it skips whitespace, turns a carriage return into
 * Newline and a semicolon into EndOfLine. In expression mode or after '#' it classifies strings,
 * @variables, $ values, operators and words; otherwise it takes the rest of the line as one
 * String. Tokenizer adds one token of lookahead, drops Newline tokens and counts them in Line.
 * Each token consumes characters from the shared reader, so tokens must be taken in order.
 */
using System;
using System.IO;
using UniversalFunctions.Functions.FileExporter.FileExporterScripter.Helpers;

namespace UniversalFunctions.Functions.FileExporter.FileExporterScripter.Control
{
    /// <summary>
    /// A single token read from the script.
    /// </summary>
    internal class Token
    {
        public int Line { get; private set; }

        public UffeTokenType Type;

        public string Value;

        #region Constructors
        /// <summary>
        /// Scans from the reader's current position and leaves it just after the token. When
        /// expresssionReader is false, only text starting with '#' is classified, and anything else
        /// becomes a String up to the line end. Type starts as EndOfFile so that end of input, or a
        /// closed or failing reader, yields EndOfFile.
        /// </summary>
        public Token(TextReader reader, int line, bool expresssionReader)
        {
            this.Type = UffeTokenType.EndOfFile;
            this.Line = line;
            try
            {
                var c = 0;

                while (c != -1)
                {
                    c = reader.Peek();
                    if (c == -1)
                    {
                        break;
                    }

                    // A carriage return (13) becomes a Newline token, while other whitespace, line
                    // feed included, is consumed and skipped. So "\r\n" gives one Newline and a
                    // lone "\n" gives none.
                    if (char.IsWhiteSpace((char)c))
                    {
                        reader.Read();
                        if (c == 13)
                        {
                            this.Type = UffeTokenType.Newline;
                            return;
                        }

                        continue;
                    }

                    // A semicolon becomes an EndOfLine token whose Value is ";".
                    if (c == Convert.ToChar(";") || c == 13)
                    {
                        this.Type = UffeTokenType.EndOfLine;
                        this.Value = ((char)reader.Read()).ToString();
                        return;
                    }

                    // The '#' itself is dropped, and the character after it decides the token
                    // kind.
                    if (c == '#' || expresssionReader)
                    {
                        if (c == '#')
                        {
                            reader.Read(); // skip the #
                            c = reader.Peek();
                        }

                        // check to see if we got a string
                        if (c == '\'')
                        {
                            // ReadString stops before the closing quote, a carriage return or end
                            // of input, and the Read after it consumes whatever stopped it. For
                            // 'abc' the Value is abc.
                            reader.Read(); // skip the ' token
                            this.Value = ReadString(reader);
                            reader.Read(); // skip the ' token
                            this.Type = UffeTokenType.String;
                            return;
                        }

                        // check to see if we got a variable
                        if (c == '@')
                        {
                            // The @ is dropped, so @Name gives Value Name.
                            reader.Read(); // skip the @ token
                            this.Value = ReadVariable(reader);
                            this.Type = UffeTokenType.Variable;

                            return;
                        }

                        // check to see if we got a dynamic value
                        if (c == '$')
                        {
                            // The $ is kept, and ReadDynamicValue stops before ']', so the bracket
                            // is added back and then consumed. For $[Name] the Value is $[Name].
                            this.Value = ReadDynamicValue(reader) + "]";
                            reader.Read(); // skip the last token
                            this.Type = UffeTokenType.DynamicValue;
                            return;
                        }

                        if (TokenizerHelper.IsKeyChar(c))
                        {
                            // Comments supporting - in method etc
                            var isComment = this.ReadKeyWord(reader);
                            // ReadKeyWord returns true only for a // or -- comment, whose rest of
                            // line, line end included, it has already consumed. The token
                            // therefore stands in as the Newline for that line.
                            if (isComment)
                            {
                                this.Type = UffeTokenType.Newline;
                            }

                            return;
                        }

                        // The checks below run in order and the first match decides the type.
                        this.Value = ReadLiteral(reader);
                        if (TokenizerHelper.IsFunctionStartOrEnd(this.Value))
                        {
                            // check if keyword BEGIN or END
                            this.Type = UffeTokenType.Keyword;
                        }
                        else if (TokenizerHelper.IsBoolExpression(this.Value))
                        {
                            // Bool expression
                            this.Type = UffeTokenType.Keyword;
                        }
                        else if (TokenizerHelper.IsClassFunction(this.Value))
                        {
                            // Is class method
                            if ("Else".ToUpperInvariant() == this.Value.ToUpperInvariant())
                            {
                                // ReadLiteral already took the first char after "Else"; skip one more space if there.
                                if (((char)reader.Peek()).ToString() == " ")
                                {
                                    // This is a second space after Else, since ReadLiteral already
                                    // took the first character after the word.
                                    reader.Read();
                                }

                                if (((char)reader.Peek()).ToString().ToUpperInvariant() == "i".ToUpperInvariant())
                                {
                                    reader.Read();
                                    reader.Read();
                                    // New style of ElseIf .
                                    this.Value = "ElseIf";
                                }
                            }

                            this.Type = UffeTokenType.ClassFunction;
                        }
                        else if (TokenizerHelper.IsNumeric(this.Value))
                        {
                            // Numeric value
                            this.Type = UffeTokenType.Numeric;
                        }
                        else if (TokenizerHelper.IsBoolean(this.Value))
                        {
                            // Boolean
                            this.Type = UffeTokenType.Boolean;
                        }
                        else
                        {
                            this.Type = UffeTokenType.Literal;
                        }

                        return;
                    }

                    // Default it should be a string.
                    this.Value = ReadToEndString(reader);
                    // In text mode everything up to the next carriage return, spaces included, is
                    // one String. The carriage return stays unread and becomes the next Newline
                    // token.
                    this.Type = UffeTokenType.String;
                    return;
                }
            }
            catch (ObjectDisposedException)
            {
                // A disposed reader or a read error is reported as end of input instead of being
                // thrown.
                this.Type = UffeTokenType.EndOfFile;
            }
            catch (IOException)
            {
                this.Type = UffeTokenType.EndOfFile;
            }

            // This is reached only when the loop breaks at end of input or an exception was
            // caught, because every token found returns earlier.
            this.Type = UffeTokenType.EndOfFile;
        }

        #endregion
        #region Methods
        private string ReadVariable(TextReader reader)
        {
            var result = string.Empty;

            var peek = reader.Peek();            
            // The stopping character is left in the reader for the next token.
            while (TokenizerHelper.IsVariableChar((char)peek) && peek != -1)
            {
                peek = reader.Read();
                result += ((char)peek).ToString();

                peek = reader.Peek();
            }

            return result;
        }

        private string ReadToEndString(TextReader reader)
        {
            var result = string.Empty;

            var peek = reader.Peek();
            // The carriage return is left unread so the next token reports the line end. A line
            // feed does not stop the loop and is included in the text.
            while (peek != -1 && peek != 13)
            {
                peek = reader.Read();
                result += ((char)peek).ToString();

                peek = reader.Peek();
            }

            return result;
        }

        /// <summary>
        /// The read key word.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private bool ReadKeyWord(TextReader reader)
        {
            Type = UffeTokenType.Keyword;
            
            // One character is consumed and the next only peeked, so the second is consumed only
            // when it completes >=, <=, <>, !=, && or ||. For "<5" the Value is "<" and 5 stays in
            // the reader.
            char c = (char)reader.Read();
            char c2 = (char)reader.Peek();
            if (c == '>' && c2 == '=')
            {
                reader.Read();
                Value = c.ToString() + c2.ToString();
            }
            else if (c == '<' && c2 == '=')
            {
                reader.Read();
                Value = c.ToString() + c2.ToString();
            }
            else if (c == '<' && c2 == '>')
            {
                reader.Read();
                Value = c.ToString() + c2.ToString();
            }
            else if (c == '!' && c2 == '=')
            {
                reader.Read();
                Value = c.ToString() + c2.ToString();
            }
            else if (c == '&' && c2 == '&')
            {
                reader.Read();
                Value = c.ToString() + c2.ToString();
            }
            else if (c == '|' && c2 == '|')
            {
                reader.Read();
                Value = c.ToString() + c2.ToString();
            }
            else
            {
                // Here we ignore comments until next line
                if (c == '/' && c2 == '/')
                {
                    // ReadLine discards the rest of the line together with its terminator.
                    reader.ReadLine();
                    return true;
                }

                if (c == '-' && c2 == '-')
                {
                    reader.ReadLine();
                    return true;
                }

                // Any other character becomes a one-character Value, and the next character stays
                // in the reader.
                if (c == '=')
                {
                    Value = c.ToString() ?? "";
                }
                else
                {
                    Value = c.ToString() ?? "";
                }
            }

            return false;
        }

        /// <summary>
        /// The read dynamic value.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <returns>
        /// return string read.
        /// </returns>
        private static string ReadDynamicValue(TextReader reader)
        {
            var result = string.Empty;

            var peek = reader.Peek();            
            // The loop stops before ']', a carriage return or end of input without consuming it,
            // and the caller reads that character afterwards.
            while (peek != -1 && peek != 13 && peek != ']')
            {
                peek = reader.Read();
                result += ((char)peek).ToString();

                peek = reader.Peek();
            }
            
            return result;
        }

        /// <summary>
        /// The read string.
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <returns>
        /// Return string.
        /// </returns>
        private static string ReadString(TextReader reader)
        {
            var result = string.Empty;

            var peek = reader.Peek();            
            while (peek != -1 && peek != 13 && peek != 39) // 39 is ' character
            {
                peek = reader.Read();
                result += ((char)peek).ToString();

                peek = reader.Peek();
            }

            return result;
        }
        
        /// <summary>
        /// Reads characters while TokenizerHelper.IsIdChar accepts them, then consumes one more
        /// unless it is a carriage return. So a delimiter after a word, such as a space, is
        /// dropped, while a line end is kept for the next Newline token.
        /// </summary>
        private static string ReadLiteral(TextReader reader)
        {
            var result = string.Empty;

            var peek = reader.Peek();
            while (TokenizerHelper.IsIdChar((char)peek) && peek != -1)
            {
                peek = reader.Read();
                result += ((char)peek).ToString();

                peek = reader.Peek();
            }

            if (reader.Peek() != 13)
            {
                reader.Read();
            }

            return result;
        }
        
        #endregion
    }

    internal class Tokenizer
    {
        /// <summary>
        /// This count is passed to each new Token. It starts at -2 and rises by one per skipped
        /// Newline, so a token read after the first carriage return carries -1.
        /// </summary>
        public int Line;

        public TextReader Reader;

        public bool ExpressionReader;

        /// <summary>
        /// Holds the token read by Peek and not yet returned by Next, and is null when none is
        /// buffered.
        /// </summary>
        private Token _current;
        public Tokenizer(TextReader reader, bool expressionReader)
        {
            Reader = reader;
            ExpressionReader = expressionReader;
            Line = -2;
        }

        public Token Peek()
        {
            // Repeated calls return the same buffered token until Next is called.
            return _current ?? (_current = Next());
        }

        public Token Next()
        {
            // Returning the buffered token first means Peek followed by Next yields one token, not
            // two.
            if (_current != null)
            {
                Token t = _current;
                _current = null;
                return t;
            }
            
            Token current = new Token(Reader, Line, ExpressionReader);
            
            // Keep until correct token is found
            while (current.Type == UffeTokenType.Newline)
            {
                if (current.Type != UffeTokenType.EndOfLine)
                {
                    Line++;
                }

                // Newline tokens, those from comments included, are skipped here, so callers never
                // receive them. EndOfLine, EndOfFile and all other types end the loop.
                current = new Token(Reader, Line, ExpressionReader);
            }

            return current;
        }
    }
}
