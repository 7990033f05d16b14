using System;

namespace SBO.B1.Model
{
    /// <summary>
    /// The text styles a form item can take, as the bit flags of its TextStyle (Normal, Bold, Italic,
    /// Underline and Strikeout are the client's own values; the others follow them).
    /// </summary>
    [Flags]
    public enum TextStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        Underline = 4,
        Strikeout = 8,
        Condense = 16,
        Extended = 32,
        Shadow = 64
    }
}
