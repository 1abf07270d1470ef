// Stand-in for the word processor's automation interface (Microsoft.Office.Interop.Word), which
// can't be had here: a plain replacement with the members the program calls, keeping real .docx
// files through DocumentFormat.OpenXml (bookmarks, protection with a password, pictures as named
// shapes). While the application is visible, each open document shows a plain window titled
// "<file name> - Word"; closing that window closes the document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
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

        public Template NormalTemplate { get; } = new Template();

        /// <summary>
        /// Gives the most recently opened or added document, not the one with focus; with none open
        /// it throws InvalidOperationException, where Word raises a COMException.
        /// </summary>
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
            // The application object stays usable after Quit, unlike Word, whose process ends.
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
            // All arguments are ignored, so no template is applied. The name Dokument<n> has no
            // folder, so Save writes it relative to the current directory, where Word would ask
            // for a file name.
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
            // Only FileName is used; ReadOnly, passwords and Visible are ignored, and the window
            // simply follows Application.Visible.
            string path = Path.GetFullPath(FileName.ToString());
            var stream = new MemoryStream();
            byte[] bytes = File.ReadAllBytes(path);
            stream.Write(bytes, 0, bytes.Length);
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
            Package = WordprocessingDocument.Open(stream, true);
            FullName = fullName;
        }

        /// <summary>The open .docx package.</summary>
        internal WordprocessingDocument Package { get; private set; }

        public string FullName { get; private set; }

        public string Name => Path.GetFileName(FullName);

        /// <summary>
        /// This value is only stored and is never written into the saved file.
        /// </summary>
        public bool EmbedTrueTypeFonts { get; set; }

        private WordML.Body Body => Package.MainDocumentPart.Document.Body;

        /// <summary>
        /// Only _GoBack is left out, where Word leaves out every hidden bookmark (one whose name
        /// starts with an underscore) unless ShowHidden is set.
        /// </summary>
        public Bookmarks Bookmarks => new Bookmarks(Body.Descendants<WordML.BookmarkStart>().Where(b => b.Name != "_GoBack").Select(b => new Bookmark(b)).ToList());

        public Shapes Shapes => new Shapes(this, Body.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor>().ToList());

        private WordML.DocumentProtection Protection =>
            Package.MainDocumentPart.DocumentSettingsPart?.Settings?.GetFirstChild<WordML.DocumentProtection>();

        public WdProtectionType ProtectionType
        {
            get
            {
                WordML.DocumentProtection protection = Protection;
                if (protection?.Enforcement == null || !protection.Enforcement.Value || protection.Edit == null)
                {
                    return WdProtectionType.wdNoProtection;
                }
                var edit = protection.Edit.Value;
                return edit == WordML.DocumentProtectionValues.Forms ? WdProtectionType.wdAllowOnlyFormFields
                    : edit == WordML.DocumentProtectionValues.ReadOnly ? WdProtectionType.wdAllowOnlyReading
                    : edit == WordML.DocumentProtectionValues.Comments ? WdProtectionType.wdAllowOnlyComments
                    : edit == WordML.DocumentProtectionValues.TrackedChanges ? WdProtectionType.wdAllowOnlyRevisions
                    : WdProtectionType.wdNoProtection;
            }
        }

        /// <summary>Protects the document; the password is kept as a salted SHA-512 hash.</summary>
        public void Protect(WdProtectionType Type, object NoReset = null, object Password = null, object UseIRM = null, object EnforceStyleLock = null)
        {
            DocumentSettingsPart part = Package.MainDocumentPart.DocumentSettingsPart ?? Package.MainDocumentPart.AddNewPart<DocumentSettingsPart>();
            if (part.Settings == null)
            {
                part.Settings = new WordML.Settings();
            }
            // Existing protection is replaced here, where Word raises an error when the document
            // is already protected.
            part.Settings.RemoveAllChildren<WordML.DocumentProtection>();
            var protection = new WordML.DocumentProtection
            {
                Edit = Type == WdProtectionType.wdAllowOnlyFormFields ? WordML.DocumentProtectionValues.Forms
                    : Type == WdProtectionType.wdAllowOnlyReading ? WordML.DocumentProtectionValues.ReadOnly
                    : Type == WdProtectionType.wdAllowOnlyComments ? WordML.DocumentProtectionValues.Comments
                    : WordML.DocumentProtectionValues.TrackedChanges,
                Enforcement = true,
            };
            if (Password is string password && password != "")
            {
                byte[] salt = new byte[16];
                new RNGCryptoServiceProvider().GetBytes(salt);
                protection.AlgorithmName = "SHA-512";
                protection.SaltValue = Convert.ToBase64String(salt);
                protection.SpinCount = 1000;
                protection.HashValue = Hash(password, salt, 1000);
            }
            part.Settings.PrependChild(protection);
        }

        /// <summary>Lifts the protection; a wrong password fails.</summary>
        public void Unprotect(object Password = null)
        {
            WordML.DocumentProtection protection = Protection;
            if (protection == null)
            {
                return;
            }
            if (protection.HashValue != null &&
                (!(Password is string password) || Hash(password, Convert.FromBase64String(protection.SaltValue), (int)protection.SpinCount.Value) != protection.HashValue.Value))
            {
                throw new COMException("The password is incorrect.");
            }
            protection.Remove();
        }

        private static string Hash(string password, byte[] salt, int spinCount)
        {
            using (SHA512 sha = SHA512.Create())
            {
                byte[] hash = sha.ComputeHash(salt.Concat(System.Text.Encoding.Unicode.GetBytes(password)).ToArray());
                for (int i = 0; i < spinCount; i++)
                {
                    hash = sha.ComputeHash(hash.Concat(BitConverter.GetBytes(i)).ToArray());
                }
                return Convert.ToBase64String(hash);
            }
        }

        public void SaveAs2(object FileName, object FileFormat = null, object LockComments = null, object Password = null,
            object AddToRecentFiles = null, object WritePassword = null, object ReadOnlyRecommended = null, object EmbedTrueTypeFonts = null,
            object SaveNativePictureFormat = null, object SaveFormsData = null, object SaveAsAOCELetter = null, object Encoding = null,
            object InsertLineBreaks = null, object AllowSubstitutions = null, object LineEnding = null, object AddBiDiMarks = null,
            object CompatibilityMode = null)
        {
            // FileFormat and the other options are ignored, so the file is always written as a
            // .docx package whatever its name or requested format.
            FullName = Path.GetFullPath(FileName.ToString());
            Save();
            if (window != null)
            {
                window.Text = Name + " - Word";
            }
        }

        public void Save()
        {
            // A copy written whole: the package in memory is only complete once it is closed.
            Package.Clone(FullName).Dispose();
        }

        /// <summary>
        /// Writes the document's text as a PDF, paragraph by paragraph and line by line, in its plainest form.
        /// </summary>
        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false,
            WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange Range = WdExportRange.wdExportAllDocument,
            int From = 1, int To = 1, WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false, bool KeepIRM = true,
            WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks, bool DocStructureTags = true,
            bool BitmapMissingFonts = true, bool UseISO19005_1 = false)
        {
            // ExportFormat, Range, From, To and Item are ignored, and XPS still gives a PDF. Only
            // body text is written, with no pictures, formatting, headers or footers.
            Stubs.Fonts.Use();
            var pdf = new PdfSharp.Pdf.PdfDocument();
            var font = new PdfSharp.Drawing.XFont("DejaVu Sans", 11);
            const double margin = 56, lineHeight = 15;
            PdfSharp.Drawing.XGraphics graphics = null;
            double y = 0, width = 0, bottom = 0;
            // A break (w:br, w:cr) starts a new line, a tab leaves a gap.
            foreach (string text in Package.MainDocumentPart.Document.Body.Descendants<WordML.Paragraph>().SelectMany(paragraph => string.Concat(
                paragraph.Descendants().Select(e => e is WordML.Break || e is WordML.CarriageReturn ? "\n"
                    : e is WordML.TabChar ? "    " : (e as DocumentFormat.OpenXml.OpenXmlLeafTextElement)?.Text)).Split('\n')))
            {
                string line = "";
                foreach (string word in text.Split(' '))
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
            // When SaveChanges is omitted, the document closes without saving, where Word asks the
            // user if there are unsaved changes.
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

    public enum WdProtectionType { wdNoProtection = -1, wdAllowOnlyRevisions = 0, wdAllowOnlyComments = 1, wdAllowOnlyFormFields = 2, wdAllowOnlyReading = 3 }

    public enum WdWrapType { wdWrapNone = 3, wdWrapBehind = 5 }

    public class Template
    {
        public bool Saved { get; set; }
    }

    public class Bookmarks : IEnumerable
    {
        private readonly List<Bookmark> bookmarks;

        internal Bookmarks(List<Bookmark> bookmarks)
        {
            this.bookmarks = bookmarks;
        }

        public int Count => bookmarks.Count;

        public Bookmark this[object Index] => Index is int position ? bookmarks[position - 1]
            : bookmarks.FirstOrDefault(b => string.Equals(b.Name, Index?.ToString(), StringComparison.OrdinalIgnoreCase))
              ?? throw new COMException("The requested member of the collection does not exist.");

        public IEnumerator GetEnumerator() => bookmarks.GetEnumerator();
    }

    public class Bookmark
    {
        private readonly WordML.BookmarkStart start;

        internal Bookmark(WordML.BookmarkStart start)
        {
            this.start = start;
        }

        public string Name => start.Name;

        /// <summary>
        /// Gives the whole paragraph, where Word's Bookmark.Range covers exactly the bookmarked
        /// text.
        /// </summary>
        public Range Range => new Range(start.Ancestors<WordML.Paragraph>().FirstOrDefault() ?? (DocumentFormat.OpenXml.OpenXmlElement)start.ElementsAfter().OfType<WordML.Paragraph>().First());
    }

    /// <summary>A place in the document: the paragraph it stands in.</summary>
    public class Range
    {
        internal readonly DocumentFormat.OpenXml.OpenXmlElement Paragraph;

        internal Range(DocumentFormat.OpenXml.OpenXmlElement paragraph)
        {
            Paragraph = paragraph;
        }

        public string Text => Paragraph.InnerText;
    }

    public class Shapes : IEnumerable
    {
        private readonly Document document;
        private readonly List<DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor> anchors;

        internal Shapes(Document document, List<DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor> anchors)
        {
            this.document = document;
            this.anchors = anchors;
        }

        public int Count => anchors.Count;

        /// <summary>The shape at a 1-based index, or by its name.</summary>
        public Shape this[object Index] => new Shape(Index is int position ? anchors[position - 1] : anchors.First(a => Stubs.Anchors.Name(a) == Index.ToString()));

        public IEnumerator GetEnumerator() => anchors.Select(a => new Shape(a)).GetEnumerator();

        /// <summary>A picture anchored to the paragraph of Anchor (else the first), Width by Height, moved by Left and Top from it.</summary>
        public Shape AddPicture(string FileName, object LinkToFile = null, object SaveWithDocument = null, object Left = null, object Top = null,
            object Width = null, object Height = null, object Anchor = null)
        {
            var body = document.Package.MainDocumentPart.Document.Body;
            var paragraph = (Anchor as Range)?.Paragraph ?? body.Elements<WordML.Paragraph>().FirstOrDefault() ?? body.AppendChild(new WordML.Paragraph());
            float w, h;
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(FileName))
            {
                w = Width == null ? image.Width * 72f / 96f : Convert.ToSingle(Width);
                h = Height == null ? image.Height * 72f / 96f : Convert.ToSingle(Height);
            }
            // LinkToFile and SaveWithDocument are ignored, so the picture is always embedded,
            // where Word links to the file when asked.
            return new Shape(Stubs.Anchors.Add(document.Package.MainDocumentPart, paragraph, File.ReadAllBytes(FileName), "Picture " + (Count + 1),
                Convert.ToSingle(Left ?? 0), Convert.ToSingle(Top ?? 0), w, h, false));
        }
    }

    public class Shape
    {
        private readonly DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor anchor;

        internal Shape(DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor anchor)
        {
            this.anchor = anchor;
            WrapFormat = new WrapFormat(anchor);
        }

        public string Name
        {
            get => Stubs.Anchors.Name(anchor);
            set => Stubs.Anchors.SetName(anchor, value);
        }

        public float Left
        {
            get => Stubs.Anchors.Left(anchor);
            set => Stubs.Anchors.SetPosition(anchor, value, Top);
        }

        public float Top
        {
            get => Stubs.Anchors.Top(anchor);
            set => Stubs.Anchors.SetPosition(anchor, Left, value);
        }

        public float Width
        {
            get => Stubs.Anchors.Width(anchor);
            set => Stubs.Anchors.SetSize(anchor, value, Height);
        }

        public float Height
        {
            get => Stubs.Anchors.Height(anchor);
            set => Stubs.Anchors.SetSize(anchor, Width, value);
        }

        /// <summary>
        /// This value is only stored, so setting Width never changes Height, unlike Word when the
        /// aspect ratio is locked.
        /// </summary>
        public Microsoft.Office.Core.MsoTriState LockAspectRatio { get; set; }

        public WrapFormat WrapFormat { get; }

        public void Delete() => Stubs.Anchors.Remove(anchor);
    }

    public class WrapFormat
    {
        private readonly DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor anchor;

        internal WrapFormat(DocumentFormat.OpenXml.Drawing.Wordprocessing.Anchor anchor)
        {
            this.anchor = anchor;
        }

        /// <summary>Behind the text, or (any other type) in front of it.</summary>
        public WdWrapType Type
        {
            get => anchor.BehindDoc?.Value == true ? WdWrapType.wdWrapBehind : WdWrapType.wdWrapNone;
            set => Stubs.Anchors.SetBehind(anchor, value == WdWrapType.wdWrapBehind);
        }
    }
}
