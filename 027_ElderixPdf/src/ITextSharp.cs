/*
 * Provides shared iTextSharp helpers for building PDF documents: fonts, page headers and footers,
 * and preconfigured tables. MakeFont turns a family name and bold/italic flags into a new Font,
 * while the static readonly fields hold ready-made fonts that every caller shares. The header and
 * footer methods wrap a Phrase in a HeaderFooter with a border line and assign it to the Document
 * passed in. The GetTemplateTable overloads chain to one another, each starting from the
 * two-argument base table and then overriding more default-cell settings.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Elderix.Pdf {
    /// <summary>
    ///     Klasse, som benyttes til at generere PDF-dokumenter.
    /// </summary>
    public static class ITextSharp {

        /// <summary>
        ///     Denne metode returnerer den ønskede type Font.
        /// </summary>
        public static Font MakeFont(int fontSize, string type, bool bold, bool italic) {
            // Family names are matched exactly and case-sensitively, so "helvetica", "Times Roman"
            // or null all fall through to the final else and give Helvetica, the same as
            // "Helvetica".
            int fontFamily;
            if (type == "Helvetica") {
                fontFamily = Font.HELVETICA;
            }
            else if (type == "Courier") {
                fontFamily = Font.COURIER;
            }
            else if (type == "Times_Roman") {
                fontFamily = Font.TIMES_ROMAN;
            }
            else {
                fontFamily = Font.HELVETICA;
            }

            // The combined case must be tested first; otherwise bold=true, italic=true would stop
            // at the bold branch and lose the italic style.
            int fontStyle;
            if (bold && italic) {
                fontStyle = Font.BOLDITALIC;
            }
            else if (bold) {
                fontStyle = Font.BOLD;
            }
            else if (italic) {
                fontStyle = Font.ITALIC;
            }
            else {
                fontStyle = Font.NORMAL;
            }

            // Each call returns a new Font object, so changing it does not affect the shared
            // fields below. For example, MakeFont(10, "Courier", true, false) gives the same
            // settings as Courier10Bold.
            return new Font(fontFamily, fontSize, fontStyle);
        }


        /// <summary>
        /// Helvetica fonts in sizes 14 to 6, with no bold-italic variant. readonly fixes only the
        /// reference, not the Font's own settings, so changing a property on one of these fields
        /// affects every later user of it.
        /// </summary>
        public static readonly Font Font14Bold = new Font(Font.HELVETICA, 14f, Font.BOLD);
        public static readonly Font Font14Normal = new Font(Font.HELVETICA, 14f, Font.NORMAL);
        public static readonly Font Font14Italic = new Font(Font.HELVETICA, 14f, Font.ITALIC);

        public static readonly Font Font12Bold = new Font(Font.HELVETICA, 12f, Font.BOLD);
        public static readonly Font Font12Normal = new Font(Font.HELVETICA, 12f, Font.NORMAL);
        public static readonly Font Font12Italic = new Font(Font.HELVETICA, 12f, Font.ITALIC);

        public static readonly Font Font10Bold = new Font(Font.HELVETICA, 10f, Font.BOLD);
        public static readonly Font Font10Normal = new Font(Font.HELVETICA, 10f, Font.NORMAL);
        public static readonly Font Font10Italic = new Font(Font.HELVETICA, 10f, Font.ITALIC);

        public static readonly Font Font8Bold = new Font(Font.HELVETICA, 8f, Font.BOLD);
        public static readonly Font Font8Normal = new Font(Font.HELVETICA, 8f, Font.NORMAL);
        public static readonly Font Font8Italic = new Font(Font.HELVETICA, 8f, Font.ITALIC);

        public static readonly Font Font6Bold = new Font(Font.HELVETICA, 6f, Font.BOLD);
        public static readonly Font Font6Normal = new Font(Font.HELVETICA, 6f, Font.NORMAL);
        public static readonly Font Font6Italic = new Font(Font.HELVETICA, 6f, Font.ITALIC);


        /// <summary>
        /// Helvetica in sizes 14 to 8 with all four styles. The bold, italic and normal entries
        /// match the Font fields above but are separate instances.
        /// </summary>
        public static readonly Font Helvetica14Bold = new Font(Font.HELVETICA, 14f, Font.BOLD);
        public static readonly Font Helvetica14Italic = new Font(Font.HELVETICA, 14f, Font.ITALIC);
        public static readonly Font Helvetica14BoldItalic = new Font(Font.HELVETICA, 14f, Font.BOLDITALIC);
        public static readonly Font Helvetica14Normal = new Font(Font.HELVETICA, 14f, Font.NORMAL);

        public static readonly Font Helvetica12Bold = new Font(Font.HELVETICA, 12f, Font.BOLD);
        public static readonly Font Helvetica12Italic = new Font(Font.HELVETICA, 12f, Font.ITALIC);
        public static readonly Font Helvetica12BoldItalic = new Font(Font.HELVETICA, 12f, Font.BOLDITALIC);
        public static readonly Font Helvetica12Normal = new Font(Font.HELVETICA, 12f, Font.NORMAL);

        public static readonly Font Helvetica10Bold = new Font(Font.HELVETICA, 10f, Font.BOLD);
        public static readonly Font Helvetica10Italic = new Font(Font.HELVETICA, 10f, Font.ITALIC);
        public static readonly Font Helvetica10BoldItalic = new Font(Font.HELVETICA, 10f, Font.BOLDITALIC);
        public static readonly Font Helvetica10Normal = new Font(Font.HELVETICA, 10f, Font.NORMAL);

        public static readonly Font Helvetica8Bold = new Font(Font.HELVETICA, 8f, Font.BOLD);
        public static readonly Font Helvetica8Italic = new Font(Font.HELVETICA, 8f, Font.ITALIC);
        public static readonly Font Helvetica8BoldItalic = new Font(Font.HELVETICA, 8f, Font.BOLDITALIC);
        public static readonly Font Helvetica8Normal = new Font(Font.HELVETICA, 8f, Font.NORMAL);


        /// <summary>
        /// Courier in the same four styles and sizes 14 to 8 as the Helvetica group.
        /// </summary>
        public static readonly Font Courier14Bold = new Font(Font.COURIER, 14f, Font.BOLD);
        public static readonly Font Courier14Italic = new Font(Font.COURIER, 14f, Font.ITALIC);
        public static readonly Font Courier14BoldItalic = new Font(Font.COURIER, 14f, Font.BOLDITALIC);
        public static readonly Font Courier14Normal = new Font(Font.COURIER, 14f, Font.NORMAL);

        public static readonly Font Courier12Bold = new Font(Font.COURIER, 12f, Font.BOLD);
        public static readonly Font Courier12Italic = new Font(Font.COURIER, 12f, Font.ITALIC);
        public static readonly Font Courier12BoldItalic = new Font(Font.COURIER, 12f, Font.BOLDITALIC);
        public static readonly Font Courier12Normal = new Font(Font.COURIER, 12f, Font.NORMAL);

        public static readonly Font Courier10Bold = new Font(Font.COURIER, 10f, Font.BOLD);
        public static readonly Font Courier10Italic = new Font(Font.COURIER, 10f, Font.ITALIC);
        public static readonly Font Courier10BoldItalic = new Font(Font.COURIER, 10f, Font.BOLDITALIC);
        public static readonly Font Courier10Normal = new Font(Font.COURIER, 10f, Font.NORMAL);

        public static readonly Font Courier8Bold = new Font(Font.COURIER, 8f, Font.BOLD);
        public static readonly Font Courier8Italic = new Font(Font.COURIER, 8f, Font.ITALIC);
        public static readonly Font Courier8BoldItalic = new Font(Font.COURIER, 8f, Font.BOLDITALIC);
        public static readonly Font Courier8Normal = new Font(Font.COURIER, 8f, Font.NORMAL);


        /// <summary>
        /// Times Roman in the same grid of styles and sizes. The underscore in the names matches
        /// the "Times_Roman" string accepted by MakeFont.
        /// </summary>
        public static readonly Font Times_Roman14Bold = new Font(Font.TIMES_ROMAN, 14f, Font.BOLD);
        public static readonly Font Times_Roman14Italic = new Font(Font.TIMES_ROMAN, 14f, Font.ITALIC);
        public static readonly Font Times_Roman14BoldItalic = new Font(Font.TIMES_ROMAN, 14f, Font.BOLDITALIC);
        public static readonly Font Times_Roman14Normal = new Font(Font.TIMES_ROMAN, 14f, Font.NORMAL);

        public static readonly Font Times_Roman12Bold = new Font(Font.TIMES_ROMAN, 12f, Font.BOLD);
        public static readonly Font Times_Roman12Italic = new Font(Font.TIMES_ROMAN, 12f, Font.ITALIC);
        public static readonly Font Times_Roman12BoldItalic = new Font(Font.TIMES_ROMAN, 12f, Font.BOLDITALIC);
        public static readonly Font Times_Roman12Normal = new Font(Font.TIMES_ROMAN, 12f, Font.NORMAL);

        public static readonly Font Times_Roman10Bold = new Font(Font.TIMES_ROMAN, 10f, Font.BOLD);
        public static readonly Font Times_Roman10Italic = new Font(Font.TIMES_ROMAN, 10f, Font.ITALIC);
        public static readonly Font Times_Roman10BoldItalic = new Font(Font.TIMES_ROMAN, 10f, Font.BOLDITALIC);
        public static readonly Font Times_Roman10Normal = new Font(Font.TIMES_ROMAN, 10f, Font.NORMAL);

        public static readonly Font Times_Roman8Bold = new Font(Font.TIMES_ROMAN, 8f, Font.BOLD);
        public static readonly Font Times_Roman8Italic = new Font(Font.TIMES_ROMAN, 8f, Font.ITALIC);
        public static readonly Font Times_Roman8BoldItalic = new Font(Font.TIMES_ROMAN, 8f, Font.BOLDITALIC);
        public static readonly Font Times_Roman8Normal = new Font(Font.TIMES_ROMAN, 8f, Font.NORMAL);


        /// <summary>
        /// The header uses Font12Bold, and false turns off the page number. The bottom border draws
        /// a rule between the header and the page body. Any header already on the document is
        /// replaced.
        /// </summary>
        public static void AddHeader(ref Document doc, string titel) {
            HeaderFooter header = new HeaderFooter(new Phrase(titel, Font12Bold), false);
            header.Border = Rectangle.BOTTOM_BORDER;
            doc.Header = header;
        }


        /// <summary>
        /// When addCompanyName is true, the title "Report" with companyName "X" becomes "Report
        /// (X)". When it is false, companyName is ignored and the result matches the two-argument
        /// overload.
        /// </summary>
        public static void AddHeader(ref Document doc, string titel, bool addCompanyName, string companyName) {
            HeaderFooter header;
            if (addCompanyName) {
                header = new HeaderFooter(new Phrase(titel + " (" + companyName + ")", Font12Bold), false);
            }
            else {
                header = new HeaderFooter(new Phrase(titel, Font12Bold), false);
            }
            // The border and assignment match the simpler overload, so both header variants look
            // the same apart from the text.
            header.Border = Rectangle.BOTTOM_BORDER;
            doc.Header = header;
        }


        /// <summary>
        /// showPagenumber is passed straight to HeaderFooter, which adds the page number after the
        /// phrase. The footer is right-aligned in Font10Normal, and its top border mirrors the
        /// header's bottom rule.
        /// </summary>
        public static void AddFooter(ref Document doc, string titel, bool showPagenumber) {
            HeaderFooter footer = new HeaderFooter(new Phrase(titel, Font10Normal), showPagenumber);
            footer.Alignment = Element.ALIGN_RIGHT;
            footer.Border = Rectangle.TOP_BORDER;
            doc.Footer = footer;
        }


        /// <summary>
        /// Base template that all other overloads build on. A defaultCellBorder of 0 means cells
        /// added through the default cell get no border lines. Width is set to 100 percent of the
        /// available width, and padding is set to zero on every side.
        /// </summary>
        public static PdfPTable GetTemplateTable(int columns, int defaultCellBorder = 0) {
            PdfPTable table = new PdfPTable(columns);
            table.DefaultCell.Border = defaultCellBorder;
            table.WidthPercentage = (float)100;
            table.DefaultCell.Padding = (float)0;
            return table;
        }


        /// <summary>
        ///     Returnerer en tabel som er klar til brug med specificeret 
        ///     fast højde på standardcellen.
        /// </summary>
        public static PdfPTable GetTemplateTable(int columns, int defaultCellBorder, int defaultCellFixedHeight) {
            // The base table's settings are kept, and only the default cell's height is fixed. The
            // int is converted to float, so fractional heights cannot be requested through this
            // overload.
            PdfPTable table = GetTemplateTable(columns, defaultCellBorder);
            table.DefaultCell.FixedHeight = (float)defaultCellFixedHeight;
            return table;
        }


        /// <summary>
        ///     Returnerer en tabel som er klar til brug med specificeret 
        ///     cellepadding i oversiden og undersiden.
        /// </summary>
        public static PdfPTable GetTemplateTable(int columns, int defaultCellBorder,
            int defaultCellPaddingTop, int defaultCellPaddingBottom) {
            // Top and bottom padding replace the zero set by the base template, while left and
            // right padding stay at 0. For example, (3, 0, 2, 4) gives three borderless columns
            // with 2 units of padding above and 4 below.
            PdfPTable table = GetTemplateTable(columns, defaultCellBorder);
            table.DefaultCell.PaddingTop = (float)defaultCellPaddingTop;
            table.DefaultCell.PaddingBottom = (float)defaultCellPaddingBottom;
            return table;
        }


        /// <summary>
        ///     Returnerer en tabel som er klar til brug med specificeret 
        ///     cellepadding i oversiden og undersiden, og en specificeret
        ///     fast højde på standardcellen.
        /// </summary>
        public static PdfPTable GetTemplateTable(int columns, int defaultCellBorder,
            int defaultCellFixedHeight, int defaultCellPaddingTop, int defaultCellPaddingBottom) {
            // Starts from the fixed-height overload and then applies the same padding steps as the
            // previous overload, so border, height and vertical padding are all set together. The
            // argument order differs from that overload, with the height coming before the two
            // padding values.
            PdfPTable table = GetTemplateTable(columns, defaultCellBorder, defaultCellFixedHeight);
            table.DefaultCell.PaddingTop = (float)defaultCellPaddingTop;
            table.DefaultCell.PaddingBottom = (float)defaultCellPaddingBottom;
            return table;
        }
    }

}
