// Stand-in for the word processor's automation interface (Microsoft.Office.Interop.Word), which
// can't be had here: a plain replacement with the members the program calls, keeping real .docx
// files through DocumentFormat.OpenXml. While the application is visible, each open document shows
// a plain window titled "<file name> - Word"; closing that window closes the document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DocumentFormat.OpenXml.Packaging;
using WordML = DocumentFormat.OpenXml.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        private bool visible;

        public Application()
        {
            Documents = new Documents(this);
        }

        public Documents Documents { get; }

        public Document ActiveDocument => Documents.Count > 0 ? Documents[Documents.Count] : throw new InvalidOperationException("No document is open.");

        public bool Visible
        {
            get => visible;
            set
            {
                visible = value;
                foreach (Document document in Documents)
                {
                    document.ShowWindow(value);
                }
            }
        }

        public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            foreach (Document document in Documents.All())
            {
                document.Close(SaveChanges, OriginalFormat, RouteDocument);
            }
        }
    }

    public class Documents : IEnumerable
    {
        private readonly List<Document> documents = new List<Document>();
        private int created;

        internal Documents(Application application)
        {
            Application = application;
        }

        internal Application Application { get; }

        public int Count => documents.Count;

        /// <summary>The document at a 1-based index.</summary>
        public Document this[int index] => documents[index - 1];

        public IEnumerator GetEnumerator() => documents.GetEnumerator();

        internal Document[] All() => documents.ToArray();

        /// <summary>A new, empty document.</summary>
        public Document Add(object Template = null, object NewTemplate = null, object DocumentType = null, object Visible = null)
        {
            var stream = new MemoryStream();
            using (var package = WordprocessingDocument.Create(stream, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                package.AddMainDocumentPart().Document = new WordML.Document(new WordML.Body());
            }
            created++;
            return Attach(new Document(this, stream, "Dokument" + created));
        }

        public Document Open(object FileName, object ConfirmConversions = null, object ReadOnly = null, object AddToRecentFiles = null,
            object PasswordDocument = null, object PasswordTemplate = null, object Revert = null, object WritePasswordDocument = null,
            object WritePasswordTemplate = null, object Format = null, object Encoding = null, object Visible = null,
            object OpenAndRepair = null, object DocumentDirection = null, object NoEncodingDialog = null, object XMLTransform = null)
        {
            string path = Path.GetFullPath(FileName.ToString());
            var stream = new MemoryStream(File.ReadAllBytes(path));
            return Attach(new Document(this, stream, path));
        }

        private Document Attach(Document document)
        {
            documents.Add(document);
            document.ShowWindow(Application.Visible);
            return document;
        }

        internal void Remove(Document document) => documents.Remove(document);
    }

    public class Document
    {
        private readonly Documents owner;
        private MemoryStream stream;
        private Form window;

        /// <summary>
        /// A document that belongs to no application; the program replaces it with one that
        /// Documents.Open gives.
        /// </summary>
        public Document()
        {
        }

        internal Document(Documents owner, MemoryStream stream, string fullName)
        {
            this.owner = owner;
            this.stream = stream;
            Package = WordprocessingDocument.Open(stream, true);
            FullName = fullName;
        }

        /// <summary>The open .docx package.</summary>
        public WordprocessingDocument Package { get; private set; }

        public string FullName { get; private set; }

        public string Name => Path.GetFileName(FullName);

        public bool EmbedTrueTypeFonts { get; set; }

        public void SaveAs2(object FileName, object FileFormat = null, object LockComments = null, object Password = null,
            object AddToRecentFiles = null, object WritePassword = null, object ReadOnlyRecommended = null, object EmbedTrueTypeFonts = null,
            object SaveNativePictureFormat = null, object SaveFormsData = null, object SaveAsAOCELetter = null, object Encoding = null,
            object InsertLineBreaks = null, object AllowSubstitutions = null, object LineEnding = null, object AddBiDiMarks = null,
            object CompatibilityMode = null)
        {
            FullName = Path.GetFullPath(FileName.ToString());
            Save();
            if (window != null)
            {
                window.Text = Name + " - Word";
            }
        }

        public void Save()
        {
            Package.Save();
            File.WriteAllBytes(FullName, stream.ToArray());
        }

        /// <summary>
        /// Writes the document's text as a PDF, paragraph by paragraph, in its plainest form.
        /// </summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false,
            WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange Range = WdExportRange.wdExportAllDocument,
            int From = 1, int To = 1, WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false, bool KeepIRM = true,
            WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks, bool DocStructureTags = true,
            bool BitmapMissingFonts = true, bool UseISO19005_1 = false)
        {
            Stubs.Fonts.Use();
            var pdf = new PdfSharp.Pdf.PdfDocument();
            var font = new PdfSharp.Drawing.XFont("DejaVu Sans", 11);
            const double margin = 56, lineHeight = 15;
            PdfSharp.Drawing.XGraphics graphics = null;
            double y = 0, width = 0, bottom = 0;
            foreach (WordML.Paragraph paragraph in Package.MainDocumentPart.Document.Body.Descendants<WordML.Paragraph>())
            {
                string line = "";
                foreach (string word in paragraph.InnerText.Split(' '))
                {
                    if (graphics == null || y > bottom)
                    {
                        graphics?.Dispose();
                        PdfSharp.Pdf.PdfPage page = pdf.AddPage();
                        graphics = PdfSharp.Drawing.XGraphics.FromPdfPage(page);
                        width = page.Width.Point - 2 * margin;
                        bottom = page.Height.Point - margin;
                        y = margin;
                    }
                    string longer = line == "" ? word : line + " " + word;
                    if (line != "" && graphics.MeasureString(longer, font).Width > width)
                    {
                        graphics.DrawString(line, font, PdfSharp.Drawing.XBrushes.Black, margin, y);
                        y += lineHeight;
                        longer = word;
                    }
                    line = longer;
                }
                if (graphics != null)
                {
                    graphics.DrawString(line, font, PdfSharp.Drawing.XBrushes.Black, margin, y);
                    y += lineHeight;
                }
            }
            graphics?.Dispose();
            if (pdf.PageCount == 0)
            {
                pdf.AddPage();
            }
            pdf.Save(OutputFileName);
        }

        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            if (Package == null)
            {
                return;
            }
            if (SaveChanges is bool save && save)
            {
                Save();
            }
            Package.Dispose();
            Package = null;
            owner.Remove(this);
            Form closing = window;
            window = null;
            closing?.Close();
        }

        internal void ShowWindow(bool show)
        {
            if (show && window == null)
            {
                window = new Form { Text = Name + " - Word" };
                window.FormClosed += (sender, e) => { window = null; Close(false); };
                window.Show();
            }
            else if (!show && window != null)
            {
                window.Hide();
            }
        }
    }

    public enum WdExportFormat { wdExportFormatPDF = 17, wdExportFormatXPS = 18 }

    public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0, wdExportOptimizeForOnScreen = 1 }

    public enum WdExportRange { wdExportAllDocument = 0, wdExportSelection = 1, wdExportCurrentPage = 2, wdExportFromTo = 3 }

    public enum WdExportItem { wdExportDocumentContent = 0, wdExportDocumentWithMarkup = 7 }

    public enum WdExportCreateBookmarks { wdExportCreateNoBookmarks = 0, wdExportCreateHeadingBookmarks = 1, wdExportCreateWordBookmarks = 2 }
}
