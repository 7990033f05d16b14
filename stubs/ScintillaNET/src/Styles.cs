// Plain stand-in for ScintillaNET's styles (Style, StyleCollection): each style is kept as plain
// state (font, size, colours); the text box does not draw them.
using System.Collections.Generic;
using System.Drawing;

namespace ScintillaNET
{
    public class Style
    {
        /// <summary>Index of the default style, copied to all others by Scintilla.StyleClearAll.</summary>
        public const int Default = 32;

        public string Font { get; set; }
        public float Size { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }

        public Style()
        {
            Reset();
        }

        internal void Reset()
        {
            Font = "Verdana";
            Size = 8;
            ForeColor = Color.Black;
            BackColor = Color.White;
        }

        internal void CopyFrom(Style other)
        {
            Font = other.Font;
            Size = other.Size;
            ForeColor = other.ForeColor;
            BackColor = other.BackColor;
        }

        /// <summary>Style indices of the C/C++/C# lexer.</summary>
        public static class Cpp
        {
            public const int Default = 0;
            public const int Comment = 1;
            public const int CommentLine = 2;
            public const int CommentDoc = 3;
            public const int Number = 4;
            public const int Word = 5;
            public const int String = 6;
            public const int Character = 7;
            public const int Uuid = 8;
            public const int Preprocessor = 9;
            public const int Operator = 10;
            public const int Identifier = 11;
            public const int StringEol = 12;
            public const int Verbatim = 13;
            public const int Regex = 14;
            public const int CommentLineDoc = 15;
            public const int Word2 = 16;
        }
    }

    public class StyleCollection
    {
        private readonly Dictionary<int, Style> _styles = new Dictionary<int, Style>();

        public Style this[int index]
        {
            get
            {
                Style style;
                if (!_styles.TryGetValue(index, out style))
                {
                    style = new Style();
                    if (index != Style.Default) style.CopyFrom(this[Style.Default]);
                    _styles[index] = style;
                }
                return style;
            }
        }

        internal void CopyDefaultToAll()
        {
            var source = this[Style.Default];
            foreach (var pair in _styles)
            {
                if (pair.Key != Style.Default) pair.Value.CopyFrom(source);
            }
        }
    }
}
