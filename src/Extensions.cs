using iText.Layout.Element;
using iText.Kernel.Font;

namespace HRManagerApp
{
    public static class Extensions
    {
        // Imposta grassetto su un paragrafo usando il font standard iText7
        public static Paragraph SetBold(this Paragraph paragraph)
        {
            // A new font object is created on every call. Helvetica-Bold is a standard PDF font,
            // so no font file is needed.
            return paragraph.SetFont(PdfFontFactory.CreateFont("Helvetica-Bold"));
        }
    }
}
