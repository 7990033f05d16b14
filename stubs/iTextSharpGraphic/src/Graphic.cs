// Replacement for the Graphic element of iTextSharp 4 that the port iTextSharp.LGPLv2.Core does not
// hold: only the horizontal rule the add-on draws (leading, line width, width in percent).
using iTextSharp.text.pdf.draw;

namespace iTextSharp.text.pdf
{
    /// <summary>
    /// A document element holding one horizontal line, centred, drawn as a line separator.
    /// </summary>
    public class Graphic : Paragraph
    {
        /// <summary>Space above the line, in points.</summary>
        public void SetLeading(float leading)
        {
            Leading = leading;
        }

        /// <summary>A line lineWidth points thick across percentage percent of the text width.</summary>
        public void SetHorizontalLine(float lineWidth, float percentage)
        {
            Add(new Chunk(new LineSeparator(lineWidth, percentage, null, Element.ALIGN_CENTER, 0)));
        }
    }
}
