/*
 * Wraps a TextReader with one-token lookahead for the script parser and keeps a line counter.
 * Newline tokens are absorbed in Next, each one advancing Line, so callers never see a Newline
 * token.
 */
using System.IO;

namespace UniversalFunctions.Functions.Macro.Scripter.Control
{
    internal class Tokenizer
    {
        #region Fields
        public int Line;
        public TextReader Reader;
        private Token _current;
        #endregion

        public Tokenizer(TextReader reader)
        {
            Reader = reader;
            // Starts at -2 and grows by one for each Newline token consumed.
            Line = -2;
        }

        public Token Peek()
        {
            // Caches the token, so the following Next returns the same object instead of reading
            // again.
            return _current ?? (_current = Next());
        }


        public Token Next()
        {
            if (_current != null)
            {
                Token t = _current;
                _current = null;
                return t;
            }

            var macroToken = new Token(Reader, Line);
            while (macroToken.Type == MacroTokenType.Newline)
            {
                if (macroToken.Type != MacroTokenType.EndOfLine)
                {
                    Line++;
                }
                macroToken = new Token(Reader, Line);
            }
            return macroToken;
        }
    }
}
