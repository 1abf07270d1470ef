// Stand-in for the vendor PDF library (Syncfusion.Pdf, .Pdf.Parsing, .Pdf.Graphics,
// .Pdf.Graphics.Fonts) and its licence provider (Syncfusion.Licensing), which are not served: a
// small working replacement with the members the mailing line calls, handing on to PDFsharp (load
// and save, pages, drawing, PDF/A) and PdfPig (finding text, the fonts in use). Its licence
// provider accepts no key, and every document it saves says once on each page that it was made
// without a licence.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Graphics.Fonts;
using Syncfusion.Pdf.Parsing;
using Sharp = PdfSharp.Pdf;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        /// <summary>The note every saved page carries, since no licence is ever accepted.</summary>
        internal const string Note = "Made without a licence";

        /// <summary>Accepts no key: nothing is registered.</summary>
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}

namespace Syncfusion.Pdf
{
    public enum PdfPageRotateAngle { RotateAngle0 = 0, RotateAngle90 = 1, RotateAngle180 = 2, RotateAngle270 = 3 }

    public enum PdfConformanceLevel { None, Pdf_A1B }

    public static class PdfPageSize
    {
        public static readonly SizeF A4 = new SizeF(595f, 842f);
    }

    /// <summary>What a new and a loaded document share: the PDFsharp document, drawing, saving.</summary>
    public abstract class PdfDocumentBase
    {
        private readonly Dictionary<Sharp.PdfPage, PdfGraphics> graphics = new Dictionary<Sharp.PdfPage, PdfGraphics>();
        private readonly Dictionary<Sharp.PdfPage, Sharp.PdfPage> moved = new Dictionary<Sharp.PdfPage, Sharp.PdfPage>();

        /// <summary>A page of the document as it was before Bytes, in the document as it stands now.</summary>
        internal Sharp.PdfPage Now(Sharp.PdfPage page)
        {
            while (page.Owner != Document)
            {
                page = moved[page];
            }
            return page;
        }

        internal Sharp.PdfDocument Document { get; set; }

        internal PdfGraphics GraphicsOf(PdfPageBase page)
        {
            if (!graphics.TryGetValue(page.Page, out PdfGraphics g))
            {
                graphics[page.Page] = g = new PdfGraphics(page);
            }
            return g;
        }

        /// <summary>
        /// The document as it stands now, as PDF bytes. PDFsharp saves a document once, so it is
        /// opened again from those bytes; its pages find their new selves by their index.
        /// </summary>
        internal byte[] Bytes()
        {
            foreach (PdfGraphics g in graphics.Values)
            {
                g.Finish();
            }
            graphics.Clear();
            var stream = new MemoryStream();
            Sharp.PdfPages pages = Document.Pages;
            var old = new List<Sharp.PdfPage>();
            for (int i = 0; i < pages.Count; i++)
            {
                old.Add(pages[i]);
            }
            Document.Save(stream, false);
            byte[] bytes = stream.ToArray();
            Document = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
            for (int i = 0; i < old.Count; i++)
            {
                moved[old[i]] = Document.Pages[i];
            }
            return bytes;
        }

        /// <summary>Opens the document as it stands now for importing its pages.</summary>
        internal Sharp.PdfDocument ForImport()
        {
            return PdfReader.Open(new MemoryStream(Bytes()), PdfDocumentOpenMode.Import);
        }

        protected void SaveTo(Stream stream)
        {
            byte[] bytes = WithNote(Bytes());
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Writes the licence note on each page that does not carry it yet.</summary>
        private static byte[] WithNote(byte[] bytes)
        {
            string note = Licensing.SyncfusionLicenseProvider.Note.Replace(" ", "");
            List<int> lacking;
            using (var read = UglyToad.PdfPig.PdfDocument.Open(bytes))
            {
                lacking = read.GetPages().Where(p => !p.Text.Replace(" ", "").Contains(note)).Select(p => p.Number - 1).ToList();
            }
            if (lacking.Count == 0)
            {
                return bytes;
            }
            Stubs.Fonts.Use();
            Sharp.PdfDocument document = PdfReader.Open(new MemoryStream(bytes), PdfDocumentOpenMode.Modify);
            var font = new XFont("DejaVu Sans", 6);
            foreach (int index in lacking)
            {
                using (XGraphics g = XGraphics.FromPdfPage(document.Pages[index]))
                {
                    g.DrawString(Licensing.SyncfusionLicenseProvider.Note, font, XBrushes.Gray, new XPoint(4, 4), XStringFormats.TopLeft);
                }
            }
            var stream = new MemoryStream();
            document.Save(stream, false);
            return stream.ToArray();
        }

        internal PdfPage NewPage(int index, SizeF size)
        {
            Sharp.PdfPage page = index < Document.PageCount ? Document.Pages.Insert(index) : Document.Pages.Add();
            var wrapped = Wrap(page);
            new PdfSection(this).Take(wrapped, size);
            return wrapped;
        }

        internal abstract PdfPage Wrap(Sharp.PdfPage page);
    }

    public class PdfDocument : PdfDocumentBase, IDisposable
    {
        public PdfDocument()
        {
            Document = new Sharp.PdfDocument();
            Sections = new PdfSectionCollection(this);
        }

        public PdfSectionCollection Sections { get; }

        /// <summary>Appends every page of each PDF stream to dest.</summary>
        public static void Merge(PdfDocument dest, Stream[] streams)
        {
            foreach (Stream stream in streams)
            {
                stream.Position = 0;
                Sharp.PdfDocument source = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
                foreach (Sharp.PdfPage page in source.Pages)
                {
                    dest.Document.Pages.Add(page);
                }
            }
        }

        public void ImportPage(PdfLoadedDocument document, int index)
        {
            ImportPageRange(document, index, index);
        }

        /// <summary>Imports the pages from startIndex to endIndex, both 0-based and included.</summary>
        public void ImportPageRange(PdfLoadedDocument document, int startIndex, int endIndex)
        {
            Sharp.PdfDocument source = document.ForImport();
            for (int i = startIndex; i <= endIndex && i < source.PageCount; i++)
            {
                Document.Pages.Add(source.Pages[i]);
            }
        }

        public void Save(Stream stream)
        {
            SaveTo(stream);
        }

        /// <summary>
        /// Close has an empty body here and ignores completely, whereas Syncfusion's Close releases
        /// the document's resources and, with completely set to true, disposes it.
        /// </summary>
        public void Close(bool completely = false)
        {
        }

        /// <summary>
        /// Dispose has an empty body in this stub, unlike Syncfusion's, which releases the
        /// document.
        /// </summary>
        public void Dispose()
        {
        }

        internal override PdfPage Wrap(Sharp.PdfPage page) => new PdfPage(this, page);
    }

    public class PdfSectionCollection
    {
        private readonly PdfDocument document;

        internal PdfSectionCollection(PdfDocument document)
        {
            this.document = document;
        }

        public PdfSection Add() => new PdfSection(document);
    }

    /// <summary>Pages that share their settings; a change of size resizes every page in it.</summary>
    public class PdfSection
    {
        internal readonly PdfDocumentBase Owner;
        internal readonly List<PdfPage> PageList = new List<PdfPage>();

        internal PdfSection(PdfDocumentBase owner)
        {
            Owner = owner;
            PageSettings = new PdfPageSettings(this);
            Pages = new PdfSectionPageCollection(this);
        }

        public PdfPageSettings PageSettings { get; }

        public PdfSectionPageCollection Pages { get; }

        internal void Take(PdfPage page, SizeF size)
        {
            page.Section = this;
            PageList.Add(page);
            page.Resize(size);
        }
    }

    public class PdfSectionPageCollection
    {
        private readonly PdfSection section;

        internal PdfSectionPageCollection(PdfSection section)
        {
            this.section = section;
        }

        public PdfPage Add()
        {
            PdfPage page = section.Owner.Wrap(section.Owner.Document.Pages.Add());
            section.Take(page, section.PageSettings.Size);
            return page;
        }
    }

    public class PdfPageSettings
    {
        private readonly PdfSection section;
        private SizeF size = PdfPageSize.A4;

        internal PdfPageSettings(PdfSection section)
        {
            this.section = section;
        }

        public PdfMargins Margins { get; } = new PdfMargins();

        public SizeF Size
        {
            get => size;
            set
            {
                size = value;
                foreach (PdfPage page in section.PageList)
                {
                    page.Resize(size);
                }
            }
        }

        public float Width
        {
            get => size.Width;
            set => Size = new SizeF(value, size.Height);
        }

        public float Height
        {
            get => size.Height;
            set => Size = new SizeF(size.Width, value);
        }
    }

    public class PdfMargins
    {
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }

        public float All
        {
            set => Left = Top = Right = Bottom = value;
        }
    }

    public abstract class PdfPageBase
    {
        internal readonly PdfDocumentBase Owner;
        private Sharp.PdfPage page;

        internal PdfPageBase(PdfDocumentBase owner, Sharp.PdfPage page)
        {
            Owner = owner;
            this.page = page;
        }

        /// <summary>The PDFsharp page, in the document as it stands now.</summary>
        internal Sharp.PdfPage Page => page = Owner.Now(page);

        /// <summary>The page's size as stored, before its rotation.</summary>
        public SizeF Size => new SizeF((float)Page.MediaBox.Width, (float)Page.MediaBox.Height);

        public PdfPageRotateAngle Rotation
        {
            get => (PdfPageRotateAngle)((Page.Elements.GetInteger("/Rotate") / 90 % 4 + 4) % 4);
            set => Page.Elements.SetInteger("/Rotate", (int)value * 90);
        }

        public PdfGraphics Graphics => Owner.GraphicsOf(this);

        internal void Resize(SizeF size)
        {
            Page.MediaBox = new Sharp.PdfRectangle(new XPoint(0, 0), new XPoint(size.Width, size.Height));
        }
    }

    public class PdfPage : PdfPageBase
    {
        internal PdfPage(PdfDocumentBase owner, Sharp.PdfPage page) : base(owner, page)
        {
        }

        public PdfSection Section { get; internal set; }
    }
}

namespace Syncfusion.Pdf.Parsing
{
    public class TextSearchOptions
    {
    }

    public class PdfLoadedDocument : PdfDocumentBase
    {
        private readonly Stream source;

        /// <summary>Loads the PDF that the stream holds, from its start.</summary>
        public PdfLoadedDocument(Stream stream)
        {
            source = stream;
            var copy = new MemoryStream();
            stream.Position = 0;
            stream.CopyTo(copy);
            copy.Position = 0;
            Document = PdfReader.Open(copy, PdfDocumentOpenMode.Modify);
            Pages = new PdfLoadedPageCollection(this);
        }

        public PdfLoadedPageCollection Pages { get; }

        /// <summary>The fonts the document's text uses.</summary>
        public PdfUsedFont[] UsedFonts
        {
            get
            {
                using (var read = UglyToad.PdfPig.PdfDocument.Open(Bytes()))
                {
                    return read.GetPages().SelectMany(p => p.Letters).Select(l => l.FontName).Distinct().Select(n => new PdfUsedFont(n)).ToArray();
                }
            }
        }

        /// <summary>Saves the document; into the stream it was loaded from, it takes that stream's place.</summary>
        public void Save(Stream stream)
        {
            if (stream == source)
            {
                stream.SetLength(0);
            }
            SaveTo(stream);
        }

        /// <summary>
        /// Close has an empty body and ignores completely, unlike Syncfusion's, which releases the
        /// loaded document and its resources.
        /// </summary>
        public void Close(bool completely = false)
        {
        }

        /// <summary>
        /// conformanceLevel is ignored here, and PDFsharp's SetPdfA is applied whatever level is
        /// asked, whereas Syncfusion converts to the level given.
        /// </summary>
        public void ConvertToPDFA(PdfConformanceLevel conformanceLevel)
        {
            Document.SetPdfA();
        }

        /// <summary>Where the text stands on each page (every page has an entry), in points from the top left.</summary>
        public bool FindText(string text, out Dictionary<int, List<RectangleF>> matchRect)
        {
            matchRect = new Dictionary<int, List<RectangleF>>();
            using (var read = UglyToad.PdfPig.PdfDocument.Open(Bytes()))
            {
                foreach (UglyToad.PdfPig.Content.Page page in read.GetPages())
                {
                    matchRect[page.Number - 1] = Find(page, text);
                }
            }
            return matchRect.Values.Any(m => m.Count > 0);
        }

        public bool FindText(string text, int index, out List<RectangleF> matchRect)
        {
            using (var read = UglyToad.PdfPig.PdfDocument.Open(Bytes()))
            {
                matchRect = Find(read.GetPage(index + 1), text);
            }
            return matchRect.Count > 0;
        }

        /// <summary>The matches of the text on the page, white space aside.</summary>
        private static List<RectangleF> Find(UglyToad.PdfPig.Content.Page page, string text)
        {
            var letters = page.Letters.Where(l => !string.IsNullOrWhiteSpace(l.Value)).ToList();
            string needle = new string(text.Where(c => !char.IsWhiteSpace(c)).ToArray());
            string hay = string.Concat(letters.Select(l => l.Value));
            var matches = new List<RectangleF>();
            for (int at = needle == "" ? -1 : hay.IndexOf(needle, StringComparison.Ordinal); at >= 0; at = hay.IndexOf(needle, at + needle.Length, StringComparison.Ordinal))
            {
                var match = letters.Skip(at).Take(needle.Length).Select(l => l.GlyphRectangle).ToList();
                double left = match.Min(r => r.Left), right = match.Max(r => r.Right), top = match.Max(r => r.Top), bottom = match.Min(r => r.Bottom);
                matches.Add(new RectangleF((float)left, (float)(page.Height - top), (float)(right - left), (float)(top - bottom)));
            }
            return matches;
        }

        internal override PdfPage Wrap(Sharp.PdfPage page) => new PdfLoadedPage(this, page);
    }

    public class PdfLoadedPageCollection : IEnumerable
    {
        private readonly PdfLoadedDocument document;

        internal PdfLoadedPageCollection(PdfLoadedDocument document)
        {
            this.document = document;
        }

        public int Count => document.Document.PageCount;

        public PdfPageBase this[int index] => document.Wrap(document.Document.Pages[index]);

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < Count; i++)
            {
                yield return this[i];
            }
        }

        public PdfPageBase Add() => document.NewPage(Count, PdfPageSize.A4);

        public PdfPageBase Add(SizeF size) => document.NewPage(Count, size);

        public PdfPageBase Insert(int index, SizeF size) => document.NewPage(index, size);
    }

    public class PdfLoadedPage : PdfPage
    {
        internal PdfLoadedPage(PdfDocumentBase owner, Sharp.PdfPage page) : base(owner, page)
        {
        }

        /// <summary>The page's content as it stands now, as stored (without its rotation), to be drawn elsewhere.</summary>
        public PdfTemplate CreateTemplate()
        {
            int index = Owner.Document.Pages.Cast<Sharp.PdfPage>().ToList().IndexOf(Page);
            Sharp.PdfDocument copy = PdfReader.Open(new MemoryStream(Owner.Bytes()), PdfDocumentOpenMode.Modify);
            copy.Pages[index].Elements.SetInteger("/Rotate", 0);
            var stream = new MemoryStream();
            copy.Save(stream, false);
            XPdfForm form = XPdfForm.FromStream(stream);
            form.PageIndex = index;
            return new PdfTemplate(form);
        }
    }
}

namespace Syncfusion.Pdf.Graphics.Fonts
{
    public class PdfUsedFont
    {
        internal PdfUsedFont(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Syncfusion.Pdf.Graphics
{
    public enum PdfGraphicsUnit { Point, Millimeter, Centimeter, Inch, Pixel }

    public enum PdfBlendMode { Normal, Multiply, Screen, Overlay, Darken, Lighten }

    public class PdfUnitConvertor
    {
        public float ConvertUnits(float value, PdfGraphicsUnit from, PdfGraphicsUnit to)
        {
            return value * PointsPer(from) / PointsPer(to);
        }

        private static float PointsPer(PdfGraphicsUnit unit)
        {
            switch (unit)
            {
                case PdfGraphicsUnit.Millimeter: return 72f / 25.4f;
                case PdfGraphicsUnit.Centimeter: return 72f / 2.54f;
                case PdfGraphicsUnit.Inch: return 72f;
                case PdfGraphicsUnit.Pixel: return 72f / 96f;
                default: return 1f;
            }
        }
    }

    public abstract class PdfBrush
    {
        internal abstract Color Color { get; }

        internal XBrush Brush => new XSolidBrush(XColor.FromArgb(Color.A, Color.R, Color.G, Color.B));
    }

    public class PdfSolidBrush : PdfBrush
    {
        private readonly Color color;

        public PdfSolidBrush(Color color)
        {
            this.color = color;
        }

        internal override Color Color => color;
    }

    public static class PdfBrushes
    {
        public static PdfBrush White => new PdfSolidBrush(Color.White);

        public static PdfBrush Black => new PdfSolidBrush(Color.Black);
    }

    public abstract class PdfFont
    {
        internal abstract XFont Font { get; }
    }

    /// <summary>A TrueType font after a System.Drawing font; a family the machine lacks falls back.</summary>
    public class PdfTrueTypeFont : PdfFont
    {
        private readonly Font font;

        public PdfTrueTypeFont(Font font)
        {
            this.font = font;
        }

        internal override XFont Font
        {
            get
            {
                Stubs.Fonts.Use();
                return new XFont(font.OriginalFontName ?? font.Name, font.SizeInPoints, (XFontStyleEx)(int)font.Style);
            }
        }
    }

    public abstract class PdfImage
    {
        internal abstract XImage Image { get; }
    }

    public class PdfBitmap : PdfImage
    {
        private readonly string path;

        public PdfBitmap(string path)
        {
            this.path = path;
        }

        internal override XImage Image => XImage.FromFile(path);
    }

    public class PdfTemplate
    {
        internal readonly XPdfForm Form;

        internal PdfTemplate(XPdfForm form)
        {
            Form = form;
        }
    }

    public class PdfGraphicsState
    {
        internal XGraphicsState State;
        internal PdfBlendMode BlendMode;
    }

    /// <summary>
    /// Drawing on a page, in points from its top left. A rectangle filled with the Darken blend
    /// goes behind the page's content, which looks the same for a light colour under dark text.
    /// </summary>
    public class PdfGraphics
    {
        private readonly PdfPageBase page;
        private XGraphics graphics;
        private PdfBlendMode blendMode = PdfBlendMode.Normal;

        internal PdfGraphics(PdfPageBase page)
        {
            this.page = page;
        }

        private XGraphics G
        {
            get
            {
                if (graphics == null)
                {
                    graphics = XGraphics.FromPdfPage(page.Page);
                    PdfMargins margins = (page as PdfPage)?.Section?.PageSettings.Margins;
                    if (margins != null)
                    {
                        graphics.TranslateTransform(margins.Left, margins.Top);
                    }
                }
                return graphics;
            }
        }

        /// <summary>The page's size as shown, after its rotation, less its margins.</summary>
        public SizeF ClientSize
        {
            get
            {
                SizeF size = page.Size;
                if (page.Rotation == PdfPageRotateAngle.RotateAngle90 || page.Rotation == PdfPageRotateAngle.RotateAngle270)
                {
                    size = new SizeF(size.Height, size.Width);
                }
                PdfMargins margins = (page as PdfPage)?.Section?.PageSettings.Margins;
                return margins == null ? size : new SizeF(size.Width - margins.Left - margins.Right, size.Height - margins.Top - margins.Bottom);
            }
        }

        public void DrawImage(PdfImage image, float x, float y)
        {
            G.DrawImage(image.Image, x, y);
        }

        public void DrawRectangle(PdfBrush brush, RectangleF bounds)
        {
            // Syncfusion applies every blend mode to the drawing itself. Here only Darken changes
            // anything, by painting behind the content, and all other modes draw plainly.
            if (blendMode != PdfBlendMode.Darken)
            {
                G.DrawRectangle(brush.Brush, bounds.X, bounds.Y, bounds.Width, bounds.Height);
                return;
            }
            // Behind the content, in PDF units from the bottom left.
            Color c = brush.Color;
            FormattableString fill = $"q {c.R / 255.0:0.###} {c.G / 255.0:0.###} {c.B / 255.0:0.###} rg {bounds.X:0.##} {page.Page.MediaBox.Height - bounds.Bottom:0.##} {bounds.Width:0.##} {bounds.Height:0.##} re f Q\n";
            page.Page.Contents.PrependContent().CreateStream(System.Text.Encoding.ASCII.GetBytes(FormattableString.Invariant(fill)));
        }

        public void DrawString(string s, PdfFont font, PdfBrush brush, float x, float y)
        {
            G.DrawString(s, font.Font, brush.Brush, new XPoint(x, y), XStringFormats.TopLeft);
        }

        public void DrawPdfTemplate(PdfTemplate template, PointF location)
        {
            G.DrawImage(template.Form, location.X, location.Y);
        }

        public void TranslateTransform(float offsetX, float offsetY)
        {
            G.TranslateTransform(offsetX, offsetY);
        }

        public void RotateTransform(float angle)
        {
            G.RotateTransform(angle);
        }

        /// <summary>
        /// alphaPen and alphaBrush are ignored and only the blend mode is kept, whereas Syncfusion
        /// applies both opacities to what is drawn next.
        /// </summary>
        public void SetTransparency(float alphaPen, float alphaBrush, PdfBlendMode blendMode)
        {
            this.blendMode = blendMode;
        }

        private readonly Stack<PdfGraphicsState> saved = new Stack<PdfGraphicsState>();

        public PdfGraphicsState Save()
        {
            var state = new PdfGraphicsState { State = G.Save(), BlendMode = blendMode };
            saved.Push(state);
            return state;
        }

        public void Restore(PdfGraphicsState state)
        {
            G.Restore(state.State);
            blendMode = state.BlendMode;
            while (saved.Count > 0 && saved.Pop() != state)
            {
            }
        }

        /// <summary>Restores the state of the last Save.</summary>
        public void Restore()
        {
            if (saved.Count > 0)
            {
                Restore(saved.Peek());
            }
        }

        internal void Finish()
        {
            graphics?.Dispose();
            graphics = null;
        }
    }
}
