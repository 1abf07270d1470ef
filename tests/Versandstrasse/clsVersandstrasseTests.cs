/*
 * Tests clsVersandstrasse on PDFs built from page specs. The tests cover merging streams under a
 * size limit, padding each run of same-orientation pages to an even length, and placing the logo
 * on the pages a document type names. They also apply an XML mailing script that splits, copies,
 * replaces text, marks the envelope window and produces PDF/A. Document stores a type's mailing
 * parameters and a document of that type; Prepare runs Prepare_PDF with the source as base64;
 * Script serialises a versandscript for the vscript column.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Model;
using Versandstrasse;
using Xunit;

namespace Tests.Versandstrasse
{
    public class clsVersandstrasseTests
    {
        private static readonly string StartupPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');

        /// <summary>A document whose type has these mailing parameters.</summary>
        private static string Document(string pages, string vscript = "", bool logo = true)
        {
            int typ = TestDatabase.AddType(false);
            // The logo position is fixed at 20 and 30; the document's own bytes are empty, since
            // the PDF to process is passed separately through sbsourcedok.
            TestDatabase.Execute("insert into versandstrasse_parameter (dokumenttypnr, logo, logotop, logoleft, pages, vscript) values (@p0, @p1, 20, 30, @p2, @p3)", typ, logo, pages, vscript);
            return TestDatabase.AddDocument(typ, new byte[0], ".pdf");
        }

        private static string Prepare(string dokumentid, string source, bool couvertpos = false) =>
            new clsVersandstrasse().Prepare_PDF(dokumentid, TestDatabase.NewFolder(), TestDatabase.ConnectionString, "", "", StartupPath, sbsourcedok: source, couvertpos: couvertpos);

        private static string Script(versandscript script)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(versandscript)).Serialize(writer, script);
            return writer.ToString();
        }

        [Fact]
        public void save_stapel_merges_and_refuses_past_MaxSize()
        {
            Stream[] streams = { new MemoryStream(Pdfs.Make("P:eins", "P:zwei")), new MemoryStream(Pdfs.Make("L:drei", "P:vier", "P:fünf")) };
            var vs = new clsVersandstrasse();

            // Two pages and three pages merge into five, with the landscape page drei third.
            string merged = vs.save_stapel(ref streams, 10000000);
            using (var pdf = Pdfs.Read(merged))
            {
                Assert.Equal(5, pdf.NumberOfPages);
                Assert.Contains("drei", pdf.GetPage(3).Text);
            }
            // The same streams merged again under a limit of 1000 bytes give the message instead
            // of a PDF.
            Assert.Equal("File too large", vs.save_stapel(ref streams, 1000));
        }

        [Fact]
        public void check_pdf_pages_pads_each_run_and_with_rotatepage_shows_every_page_upright()
        {
            string source = Pdfs.Base64("P:1", "P:2", "P:3", "L:4", "L:5");
            var vs = new clsVersandstrasse();

            // Three portrait pages are padded to four, while the two landscape pages already make
            // an even run.
            Assert.Equal("PPPPLL", Pdfs.Orientations(vs.check_pdf_pages(source)));

            string upright = vs.check_pdf_pages(source, true);
            Assert.Equal("PPPPPP", Pdfs.Orientations(upright));
            using (var pdf = Pdfs.Read(upright))
            {
                // After padding, page 4 is the added page and page 5 holds the original fourth
                // page, turned upright with its letters inside the page width.
                var page = pdf.GetPage(5);
                Assert.Contains("4", page.Text);
                Assert.All(page.Letters, l => Assert.InRange(l.GlyphRectangle.Left, 0, page.Width));
            }
        }

        [Theory]
        [InlineData(new[] { "P:1", "P:2", "L:3", "L:4" }, "PPLL")]
        [InlineData(new[] { "P:1", "L:2" }, "PPLL")]
        [InlineData(new[] { "L:1", "P:2", "P:3", "L:4", "L:5", "L:6" }, "LLPPLLLL")]
        public void Each_run_of_one_orientation_is_padded_to_an_even_length(string[] pages, string expected)
        {
            // For example, L, P, P, L, L, L has runs of 1, 2 and 3 pages, which become 2, 2 and 4.
            Assert.Equal(expected, Pdfs.Orientations(new clsVersandstrasse().FixPageBreaks(Pdfs.Base64(pages), true)));
        }

        [Theory]
        [InlineData("1;3", new[] { 1, 0, 1, 0 })]
        [InlineData("All", new[] { 1, 1, 1, 0 })]
        [InlineData("0", new[] { 0, 0, 0, 0 })]
        public void Without_a_script_the_logo_stands_on_the_pages_named(string pages, int[] logos)
        {
            // Three portrait pages are padded to four, and the added page carries no logo even
            // with All.
            string result = Prepare(Document(pages), Pdfs.Base64("P:Seite 1", "P:Seite 2", "P:Seite 3"));

            using (var pdf = Pdfs.Read(result))
                Assert.Equal(logos, pdf.GetPages().Select(p => p.GetImages().Count()).ToArray());
        }

        [Fact]
        public void A_script_splits_copies_replaces_marks_the_window_pads_and_merges_to_PDF_A()
        {
            // Pages up to the TRENNUNG marker form the first part; the expected result is that
            // part's two pages followed by the Anhang pages twice, giving PPPLPL.
            var script = new versandscript { Split_Doc = "TRENNUNG", PartCopies = "2:3" };
            script.dokuments.Add(new vsdokument());
            script.dokuments[0].TextReplaces.Add(new TextReplace { TextToReplace = "Kunde 123", NewText = "Kunde 456" });
            script.dokuments.Add(new vsdokument());
            script.dokuments.Add(new vsdokument());
            string source = Pdfs.Base64("P:Deckblatt", "P:Kunde 123 TRENNUNG", "P:Anhang A", "L:Anhang B");

            string result = Prepare(Document("0", Script(script), false), source, couvertpos: true);

            Assert.Equal("PPPLPL", Pdfs.Orientations(result));
            using (var pdf = Pdfs.Read(result))
            {
                string[] texts = pdf.GetPages().Select(p => p.Text).ToArray();
                Assert.Contains("Kunde 456", texts[0]);
                Assert.Contains("Anhang A", texts[2]);
                Assert.Contains("Anhang A", texts[4]);
                Assert.Contains("Anhang B", texts[5]);
                Assert.DoesNotContain("Anhang", texts[0] + texts[1]);
                // The window is the one filled path that is mostly blue; its left edge sits at 120
                // mm, about 340.2 points, and it is 150 points wide, both compared as whole
                // numbers.
                var window = pdf.GetPage(1).Paths.Single(p => p.IsFilled && p.FillColor.ToRGBValues().r < 0.8 && p.FillColor.ToRGBValues().b > 0.85);
                Assert.Equal(120 * 72 / 25.4, window.GetBoundingRectangle().Value.Left, 0);
                Assert.Equal(150, window.GetBoundingRectangle().Value.Width, 0);
            }
            string raw = System.Text.Encoding.ASCII.GetString(Convert.FromBase64String(result));
            // pdfaid:part is the XMP key that marks a PDF/A file, so finding it in the raw bytes
            // shows the conversion ran.
            Assert.Contains("pdfaid:part", raw);
        }

        [Fact]
        public void A_split_without_copies_keeps_both_parts()
        {
            var script = new versandscript { Split_Doc = "TRENNUNG" };
            script.dokuments.Add(new vsdokument());
            script.dokuments.Add(new vsdokument());

            string result = Prepare(Document("0", Script(script), false), Pdfs.Base64("P:Deckblatt", "P:Brief TRENNUNG", "P:Anhang"));

            using (var pdf = Pdfs.Read(result))
            {
                string[] texts = pdf.GetPages().Select(p => p.Text).ToArray();
                // Two pages up to the marker plus one after make three, padded to four by the
                // even-run rule.
                Assert.Equal(4, texts.Length);
                // The marker text stays on the page where it was found.
                Assert.Contains("TRENNUNG", texts[0]);
                Assert.Contains("Anhang", texts[2]);
            }
        }

        [Theory]
        [InlineData("bold,italic", "Oblique,BoldItalic")]
        [InlineData("Italic", "DejaVu Sans Oblique,Italic")]
        [InlineData("", "DejaVu Sans")]
        public void The_font_style_words_choose_the_replacement_font(string style, string fontName)
        {
            var script = new versandscript();
            script.dokuments.Add(new vsdokument());
            script.dokuments[0].TextReplaces.Add(new TextReplace { TextToReplace = "alt", NewText = "Xyz", FontStyle = style, Fontsize = "10" });

            string result = Prepare(Document("0", Script(script), false), Pdfs.Base64("P:alt"));

            using (var pdf = Pdfs.Read(result))
                Assert.EndsWith(fontName, pdf.GetPage(1).Letters.First(l => l.Value == "X").FontName);
        }

        [Fact]
        public void DrawText_draws_the_text_and_rotates_it()
        {
            Image image = new clsVersandstrasse().DrawText(Color.Black, Color.White, "DejaVu Sans", 20, "Hallo", 120, 40, "", "", 0, 90);

            // A 90-degree turn swaps the 120 by 40 size.
            Assert.Equal(new Size(40, 120), image.Size);
            var bitmap = (Bitmap)image;
            // At least one pixel must be dark, showing that the black text was drawn on the white
            // background.
            Assert.Contains(Enumerable.Range(0, 40).SelectMany(x => Enumerable.Range(0, 120).Select(y => bitmap.GetPixel(x, y))), p => p.R < 100);
        }
    }
}
