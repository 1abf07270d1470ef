/*
 * Drives word_signature and word_signaturesf against real .docx files. Each test writes a letter
 * with two signature bookmarks and two sections, optionally protects it for form fields through
 * Word, and stores signature positions for a document type. It then signs and saves the letter and
 * reads the result back with the Open XML SDK. Signatures turns each anchored picture into its
 * position and size in points and whether it lies behind the text, and also reports whether
 * form-field protection is enforced. Word must save and quit before the file is read, since the
 * SDK reads the file on disk.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using OnDocOffice;
using Xunit;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using Word = Microsoft.Office.Interop.Word;
using WordML = DocumentFormat.OpenXml.Wordprocessing;

namespace Tests.OnDocOffice
{
    public class SignatureTests
    {
        private readonly string folder = TestDatabase.NewFolder();

        /// <summary>
        /// A .docx with the bookmarks UnterschriftLinks and UnterschriftRechts, protected for form fields when asked:
        /// a first section without a header, then one with a letterhead and a header of its own on the first page.
        /// </summary>
        private string Letter(bool protect)
        {
            // Every call writes the same file name in the test's folder, so a later call replaces
            // the earlier letter.
            string file = folder + "brief.docx";
            // The SectionProperties inside this first paragraph ends a first section that has no
            // header reference.
            var body = new WordML.Body(new WordML.Paragraph(new WordML.ParagraphProperties(new WordML.SectionProperties()), new WordML.Run(new WordML.Text("Freundliche Grüsse"))));
            int id = 0;
            // Bookmark ids run 1 and 2, and each start is paired with the end that carries the
            // same id.
            foreach (string name in new[] { "UnterschriftLinks", "UnterschriftRechts" })
                body.AppendChild(new WordML.Paragraph(new WordML.BookmarkStart { Name = name, Id = (++id).ToString() }, new WordML.Run(new WordML.Text(name)), new WordML.BookmarkEnd { Id = id.ToString() }));
            using (var package = WordprocessingDocument.Create(file, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                MainDocumentPart main = package.AddMainDocumentPart();
                main.Document = new WordML.Document(body);
                // Each header becomes its own part, referenced by the relationship id the main
                // part gives it.
                WordML.HeaderReference Header(WordML.HeaderFooterValues type, string text)
                {
                    HeaderPart header = main.AddNewPart<HeaderPart>();
                    header.Header = new WordML.Header(new WordML.Paragraph(new WordML.Run(new WordML.Text(text))));
                    return new WordML.HeaderReference { Type = type, Id = main.GetIdOfPart(header) };
                }
                // Appended while the package is still open, so the final section's properties are
                // written on dispose; TitlePage makes the First header apply to that section's
                // first page.
                body.AppendChild(new WordML.SectionProperties(Header(WordML.HeaderFooterValues.Default, "Briefkopf Bank AG"),
                    Header(WordML.HeaderFooterValues.First, "Briefkopf erste Seite"), new WordML.TitlePage()));
            }
            if (protect)
            {
                var word = new Word.Application();
                word.Documents.Open(file);
                word.ActiveDocument.Protect(Word.WdProtectionType.wdAllowOnlyFormFields, true, "Australia");
                word.ActiveDocument.Save();
                word.Quit();
            }
            return file;
        }

        private string Image(Color color)
        {
            // The colour name keeps the blue and red images apart in the same folder.
            string file = folder + color.Name + ".png";
            using (var bitmap = new Bitmap(60, 20))
            {
                using (var g = Graphics.FromImage(bitmap))
                    g.Clear(color);
                bitmap.Save(file, ImageFormat.Png);
            }
            return file;
        }

        /// <summary>A document type with these signature positions (bookmark, left, top, width, height).</summary>
        private static string Type(params object[] rows)
        {
            int typ = TestDatabase.AddType(true);
            // Rows come five values at a time, so a count that isn't a multiple of five runs past
            // the array; with no rows the type has no positions at all.
            for (int i = 0; i < rows.Length; i += 5)
                TestDatabase.Execute("insert into signaturposition (dokumenttypnr, bookmark, posleft, postop, width, height, type) values (@p0, @p1, @p2, @p3, @p4, @p5, 1)",
                    typ, rows[i], rows[i + 1], rows[i + 2], rows[i + 3], rows[i + 4]);
            return typ.ToString();
        }

        /// <summary>The signatures in the file: name to (left, top, width, height, behind).</summary>
        private static Dictionary<string, (float, float, float, float, bool)> Signatures(string file, out bool isProtected)
        {
            using (var package = WordprocessingDocument.Open(file, false))
            {
                var protection = package.MainDocumentPart.DocumentSettingsPart?.Settings.GetFirstChild<WordML.DocumentProtection>();
                // Counts as protected only when enforcement is on and editing is limited to form
                // fields.
                isProtected = protection?.Enforcement?.Value == true && protection.Edit.Value == WordML.DocumentProtectionValues.Forms;
                // Keyed by the drawing's name, so two anchors with the same name throw.
                return package.MainDocumentPart.Document.Body.Descendants<DW.Anchor>().ToDictionary(
                    a => a.GetFirstChild<DW.DocProperties>().Name.Value,
                    a => (long.Parse(a.GetFirstChild<DW.HorizontalPosition>().PositionOffset.Text) / 12700f,
                          long.Parse(a.GetFirstChild<DW.VerticalPosition>().PositionOffset.Text) / 12700f,
                          a.GetFirstChild<DW.Extent>().Cx / 12700f, a.GetFirstChild<DW.Extent>().Cy / 12700f, a.BehindDoc.Value));
            }
        }

        private string Signed()
        {
            string file = Letter(true);
            // The second bookmark is written in lower case, so the test expects positions to be
            // matched to UnterschriftRechts regardless of case.
            string typ = Type("UnterschriftLinks", 10, 20, 100, 40, "unterschriftrechts", 250, 25, 120, 50);
            var word = new Word.Application();
            word.Documents.Open(file);

            Assert.True(new word_signature(TestDatabase.ConnectionString).sign_doc(ref word, Image(Color.Blue), Image(Color.Red), "1", typ));
            word.ActiveDocument.Save();
            word.Quit();
            return file;
        }

        [Fact]
        public void sign_doc_places_both_signatures_at_the_databases_positions_and_protects_again()
        {
            var signatures = Signatures(Signed(), out bool isProtected);

            Assert.True(isProtected);
            Assert.Equal((10f, 20f, 100f, 40f, true), signatures["Unterschrift_UnterschriftLinks"]);
            Assert.Equal((250f, 25f, 120f, 50f, true), signatures["Unterschrift_UnterschriftRechts"]);
        }

        [Fact]
        public void sign_doc_protects_again_only_a_document_that_was_protected()
        {
            var signer = new word_signature(TestDatabase.ConnectionString);
            string typ = Type();
            foreach (bool protect in new[] { true, false })
            {
                string file = Letter(protect);
                var word = new Word.Application();
                word.Documents.Open(file);
                // Empty image paths and a type without positions must still give true, so only the
                // protection state is compared.
                Assert.True(signer.sign_doc(ref word, "", "", "1", typ));
                word.ActiveDocument.Save();
                word.Quit();
                Signatures(file, out bool isProtected);
                Assert.Equal(protect, isProtected);
            }
        }

        [Fact]
        public void remove_unterschriften_synfusion_takes_them_out_and_leaves_the_file_protected()
        {
            string file = Signed();

            Assert.True(new word_signature(TestDatabase.ConnectionString).remove_unterschriften_synfusion(file));

            Assert.Empty(Signatures(file, out bool isProtected));
            Assert.True(isProtected);
        }

        [Fact]
        public void sign_docsf_places_them_a_bookmark_without_a_row_reuses_the_previous_values_and_saving_keeps_the_headers()
        {
            string file = Letter(false);
            var document = new Syncfusion.DocIO.DLS.WordDocument(file);

            // Only UnterschriftLinks has a row; UnterschriftRechts is expected to take the same
            // position and size.
            Assert.True(new word_signaturesf(TestDatabase.ConnectionString).sign_docsf(ref document, Image(Color.Blue), Image(Color.Red), "1", Type("UnterschriftLinks", 10, 20, 100, 40)));
            document.Save(file);

            var signatures = Signatures(file, out _);
            Assert.Equal((10f, 20f, 100f, 40f, true), signatures["Unterschrift_UnterschriftLinks"]);
            Assert.Equal((10f, 20f, 100f, 40f, true), signatures["Unterschrift_UnterschriftRechts"]);
            // Saved without a licence: each section's headers keep what they hold and carry the note.
            using (var package = WordprocessingDocument.Open(file, false))
            {
                // One dictionary per SectionProperties in document order: the paragraph's, which
                // had no header, comes first.
                var headers = package.MainDocumentPart.Document.Body.Descendants<WordML.SectionProperties>().Select(section => section.Elements<WordML.HeaderReference>()
                    .ToDictionary(r => r.Type.InnerText, r => ((HeaderPart)package.MainDocumentPart.GetPartById(r.Id)).Header.InnerText)).ToList();
                const string note = "Made without a licence";
                Assert.Equal(new Dictionary<string, string> { ["default"] = note }, headers[0]);
                Assert.Equal(new Dictionary<string, string> { ["default"] = "Briefkopf Bank AG" + note, ["first"] = "Briefkopf erste Seite" + note }, headers[1]);
            }
        }
    }
}
