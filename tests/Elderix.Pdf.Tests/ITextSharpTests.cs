/*
 * Tests the ITextSharp helpers. The page tests write a one-page A4 PDF into memory with a header
 * or footer and a two-column table, read page 1's content stream back and look for the shown text.
 * The font and table tests inspect the returned objects directly.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Elderix.Pdf;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace Elderix.Pdf.Tests
{
    public class ITextSharpTests
    {
        [Fact]
        public void PdfWithHeaderTableAndFooterReadsBack()
        {
            string text = WritePdf(doc =>
            {
                // With the company flag true, the name is appended in parentheses. The footer text
                // gets the page number after it, giving "Page 1".
                ITextSharp.AddHeader(ref doc, "Invoice list", true, "Firm");
                ITextSharp.AddFooter(ref doc, "Page ", true);
            }, out int pages);

            Assert.Equal(1, pages);
            Assert.Contains("Invoice list (Firm)", text);
            Assert.Contains("Customer", text);
            Assert.Contains("4711", text);
            Assert.Contains("Page 1", text);
        }

        [Fact]
        public void HeaderLeavesTheCompanyNameOutUnlessAsked()
        {
            string text = WritePdf(doc => ITextSharp.AddHeader(ref doc, "Chart of accounts", false, "Firm"), out _);

            Assert.Contains("Chart of accounts", text);
            Assert.DoesNotContain("Firm", text);
        }

        [Fact]
        public void MakeFontMapsFamilyAndStyleAndFallsBackToHelvetica()
        {
            Font courier = ITextSharp.MakeFont(9, "Courier", true, true);
            // Lower-case "helvetica" still yields Helvetica, and the italic flag alone gives
            // ITALIC.
            Font unknown = ITextSharp.MakeFont(11, "helvetica", false, true);
            Font plain = ITextSharp.MakeFont(10, "Times_Roman", false, false);

            Assert.Equal(Font.COURIER, courier.Family);
            Assert.Equal(Font.BOLDITALIC, courier.Style);
            Assert.Equal(9f, courier.Size);
            Assert.Equal(Font.HELVETICA, unknown.Family);
            Assert.Equal(Font.ITALIC, unknown.Style);
            Assert.Equal(Font.TIMES_ROMAN, plain.Family);
            Assert.Equal(Font.NORMAL, plain.Style);
        }

        [Fact]
        public void TemplateTableSpansThePageWithItsCellSettings()
        {
            // The arguments, as checked below, are two columns, a box border, fixed height 18, top
            // padding 3 and bottom padding 4. Left padding stays 0.
            PdfPTable table = ITextSharp.GetTemplateTable(2, Rectangle.BOX, 18, 3, 4);

            Assert.Equal(100f, table.WidthPercentage);
            Assert.Equal(Rectangle.BOX, table.DefaultCell.Border);
            Assert.Equal(18f, table.DefaultCell.FixedHeight);
            Assert.Equal(3f, table.DefaultCell.PaddingTop);
            Assert.Equal(4f, table.DefaultCell.PaddingBottom);
            Assert.Equal(0f, table.DefaultCell.PaddingLeft);
        }

        // Writes one page with a two-column table after letting the caller set header/footer,
        // then reads the text shown on the page back.
        private static string WritePdf(System.Action<Document> decorate, out int pages)
        {
            byte[] pdf;
            using (var output = new MemoryStream())
            {
                var document = new Document(PageSize.A4);
                PdfWriter.GetInstance(document, output);
                // This runs before Open so the header and footer are in place when the first page
                // starts.
                decorate(document);
                document.Open();
                // The table is built without the padding arguments, so those take their defaults.
                PdfPTable table = ITextSharp.GetTemplateTable(2, Rectangle.BOX, 20);
                table.AddCell(new Phrase("Customer", ITextSharp.Font10Bold));
                table.AddCell(new Phrase("Invoice", ITextSharp.Font10Bold));
                table.AddCell("C20000");
                table.AddCell("4711");
                document.Add(table);
                document.Close();
                // ToArray still works on a MemoryStream after it is closed. Taking the bytes here
                // therefore does not depend on whether closing the document closed the stream.
                pdf = output.ToArray();
            }

            var reader = new PdfReader(pdf);
            pages = reader.NumberOfPages;
            // Code page 1252 maps each content byte to one character, so the Tj strings come back
            // byte for byte.
            string content = Encoding.GetEncoding(1252).GetString(reader.GetPageContent(1));
            // The shown strings, in page order: "(text)Tj" with \( and \) escaped.
            return string.Concat(Regex.Matches(content, @"\(((?:\\.|[^\\)])*)\)Tj").Cast<Match>()
                .Select(m => m.Groups[1].Value.Replace("\\(", "(").Replace("\\)", ")")));
        }
    }
}
