// Stand-in for iText 7, which the NuGet registry here does not serve. It holds only the members
// that ReportForm and Extensions call, and hands the real work on to iTextSharp.LGPLv2.Core.
using System;
using System.IO;
using Sharp = iTextSharp.text;
using SharpPdf = iTextSharp.text.pdf;

namespace iText.Kernel.Pdf
{
    /// <summary>Writes the PDF to the path, replacing any file there.</summary>
    public class PdfWriter : IDisposable
    {
        internal readonly FileStream Stream;

        public PdfWriter(string path)
        {
            Stream = new FileStream(path, FileMode.Create, FileAccess.Write);
        }

        public void Dispose() => Stream.Dispose();
    }

    public class PdfDocument : IDisposable
    {
        internal readonly Sharp.Document Documento = new Sharp.Document();

        public PdfDocument(PdfWriter writer)
        {
            SharpPdf.PdfWriter.GetInstance(Documento, writer.Stream);
            Documento.Open();
        }

        /// <summary>Finishes the file, unless Document.Close already did.</summary>
        public void Dispose()
        {
            if (Documento.IsOpen()) Documento.Close();
        }
    }
}

namespace iText.Kernel.Font
{
    public class PdfFont
    {
        internal readonly SharpPdf.BaseFont Base;

        internal PdfFont(SharpPdf.BaseFont baseFont)
        {
            Base = baseFont;
        }
    }

    public static class PdfFontFactory
    {
        /// <summary>One of the standard PDF fonts, such as "Helvetica" or "Helvetica-Bold".</summary>
        public static PdfFont CreateFont(string name)
        {
            return new PdfFont(SharpPdf.BaseFont.CreateFont(name, SharpPdf.BaseFont.CP1252, SharpPdf.BaseFont.NOT_EMBEDDED));
        }
    }
}

namespace iText.Layout.Element
{
    using iText.Kernel.Font;

    public class Paragraph
    {
        internal readonly string Testo;
        internal PdfFont Font;
        internal float FontSize = 12;

        public Paragraph(string text)
        {
            Testo = text;
        }

        public Paragraph SetFont(PdfFont font)
        {
            Font = font;
            return this;
        }

        public Paragraph SetFontSize(float size)
        {
            FontSize = size;
            return this;
        }
    }
}

namespace iText.Layout
{
    using iText.Kernel.Font;
    using iText.Kernel.Pdf;
    using iText.Layout.Element;

    public class Document
    {
        private readonly PdfDocument _pdf;

        public Document(PdfDocument pdf)
        {
            _pdf = pdf;
        }

        /// <summary>Each paragraph in its own font and size, flowing onto new pages as needed.</summary>
        public Document Add(Paragraph paragraph)
        {
            var font = (paragraph.Font ?? PdfFontFactory.CreateFont("Helvetica")).Base;
            _pdf.Documento.Add(new Sharp.Paragraph(paragraph.Testo, new Sharp.Font(font, paragraph.FontSize)));
            return this;
        }

        public void Close() => _pdf.Dispose();
    }
}
