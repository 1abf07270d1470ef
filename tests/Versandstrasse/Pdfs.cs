/*
 * Builds test PDFs with PDFsharp from page specs and reads them back with PdfPig. Make returns the
 * bytes and Base64 wraps them, so a test can feed the text to Orientations, which decodes it and
 * reports each page's shape.
 */
using System;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace Tests.Versandstrasse
{
    /// <summary>PDFs for the tests, and what a PDF holds.</summary>
    static class Pdfs
    {
        /// <summary>A4 pages, "P:text" portrait and "L:text" landscape, each showing its text.</summary>
        public static byte[] Make(params string[] pages)
        {
            // The resolver must be set before the XFont below, so that "DejaVu Sans" maps to an
            // installed TrueType file.
            Stubs.Fonts.Use();
            var document = new PdfDocument();
            var font = new XFont("DejaVu Sans", 12);
            foreach (string spec in pages)
            {
                PdfPage page = document.AddPage();
                // Only the first character picks the orientation, and anything but "L" is
                // portrait; Substring(2) needs at least two characters, so "L:Hi" draws "Hi".
                bool landscape = spec.StartsWith("L");
                // The sizes are in points: 595 by 842 is A4, and landscape swaps them.
                page.MediaBox = new PdfRectangle(new XPoint(0, 0), landscape ? new XPoint(842, 595) : new XPoint(595, 842));
                using (XGraphics g = XGraphics.FromPdfPage(page))
                    g.DrawString(spec.Substring(2), font, XBrushes.Black, new XPoint(100, 300), XStringFormats.TopLeft);
            }
            var stream = new MemoryStream();
            // With false the stream stays open, so ToArray can still read it.
            document.Save(stream, false);
            return stream.ToArray();
        }

        public static string Base64(params string[] pages) => Convert.ToBase64String(Make(pages));

        public static UglyToad.PdfPig.PdfDocument Read(string base64) => UglyToad.PdfPig.PdfDocument.Open(Convert.FromBase64String(base64));

        /// <summary>Each page as shown: 'P' or 'L', after its rotation.</summary>
        public static string Orientations(string base64)
        {
            using (var pdf = Read(base64))
                return string.Concat(pdf.GetPages().Select(p => p.Width > p.Height ? 'L' : 'P'));
        }
    }
}
