// Stand-in for the vendor word-document library (Syncfusion.DocIO, Syncfusion.DocIO.DLS), which is
// not served: a small working replacement with the members the signature code calls, on
// DocumentFormat.OpenXml, plus opening and saving a .docx. A shape that frames a picture is kept in
// the .docx as that picture, anchored to the shape's paragraph with the shape's name, size,
// position and wrapping. As no licence is ever accepted, every document it saves says in each
// header of each section, beside what the header holds, that it was made without a licence.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using WordML = DocumentFormat.OpenXml.Wordprocessing;

namespace Syncfusion.DocIO
{
    public enum LineDashing { Solid, Dash, Dot }
}

namespace Syncfusion.DocIO.DLS
{
    public enum AutoShapeType { Rectangle }

    public enum TextWrappingStyle { Inline, Square, InFrontOfText, Behind }

    public class WordDocument
    {
        internal readonly WordprocessingDocument Package;
        internal readonly List<Shape> Shapes = new List<Shape>();

        /// <summary>Opens a .docx.</summary>
        public WordDocument(string fileName)
        {
            byte[] bytes = File.ReadAllBytes(fileName);
            var stream = new MemoryStream();
            stream.Write(bytes, 0, bytes.Length);
            Package = WordprocessingDocument.Open(stream, true);
        }

        public BookmarkCollection Bookmarks => new BookmarkCollection(this);

        /// <summary>Saves the document as a .docx, with the shapes placed since the last save.</summary>
        public void Save(string fileName)
        {
            MainDocumentPart main = Package.MainDocumentPart;
            foreach (Shape shape in Shapes.Where(s => s.Picture != null))
            {
                var image = new MemoryStream();
                shape.Picture.Image.Save(image, ImageFormat.Png);
                Stubs.Anchors.Add(main, shape.Paragraph, image.ToArray(), shape.Name, shape.HorizontalPosition, shape.VerticalPosition,
                    shape.Width, shape.Height, shape.WrapFormat.TextWrappingStyle == TextWrappingStyle.Behind);
            }
            Shapes.Clear();
            AddNote(main);
            // A copy written whole: the package in memory is only complete once it is closed.
            Package.Clone(fileName).Dispose();
        }

        /// <summary>
        /// Puts the licence note beside what each header of each section holds. A default, first-page
        /// or even-page header that a section shows and neither has nor takes from a section before
        /// is added, with the note alone.
        /// </summary>
        private static void AddNote(MainDocumentPart main)
        {
            string note = Licensing.SyncfusionLicenseProvider.Note;
            WordML.Body body = main.Document.Body;
            if (!body.Elements<WordML.SectionProperties>().Any())
            {
                body.AppendChild(new WordML.SectionProperties());
            }
            bool On(WordML.OnOffType flag) => flag != null && (flag.Val == null || flag.Val.Value);
            WordML.Paragraph Note() => new WordML.Paragraph(new WordML.Run(new WordML.Text(note)));
            bool evenPages = On(main.DocumentSettingsPart?.Settings?.GetFirstChild<WordML.EvenAndOddHeaders>());
            var present = new HashSet<WordML.HeaderFooterValues>();
            foreach (WordML.SectionProperties section in body.Descendants<WordML.SectionProperties>().ToList())
            {
                foreach (WordML.HeaderReference reference in section.Elements<WordML.HeaderReference>())
                {
                    WordML.Header header = ((HeaderPart)main.GetPartById(reference.Id)).Header;
                    if (!header.InnerText.Contains(note))
                    {
                        header.AppendChild(Note());
                    }
                    present.Add(reference.Type?.Value ?? WordML.HeaderFooterValues.Default);
                }
                var shown = new List<WordML.HeaderFooterValues> { WordML.HeaderFooterValues.Default };
                if (On(section.GetFirstChild<WordML.TitlePage>()))
                {
                    shown.Add(WordML.HeaderFooterValues.First);
                }
                if (evenPages)
                {
                    shown.Add(WordML.HeaderFooterValues.Even);
                }
                foreach (WordML.HeaderFooterValues type in shown)
                {
                    if (present.Add(type))
                    {
                        HeaderPart part = main.AddNewPart<HeaderPart>();
                        part.Header = new WordML.Header(Note());
                        section.PrependChild(new WordML.HeaderReference { Type = type, Id = main.GetIdOfPart(part) });
                    }
                }
            }
        }
    }

    public class BookmarkCollection : IEnumerable
    {
        private readonly WordDocument document;

        internal BookmarkCollection(WordDocument document)
        {
            this.document = document;
        }

        private IEnumerable<Bookmark> All => document.Package.MainDocumentPart.Document.Body.Descendants<WordML.BookmarkStart>()
            .Where(b => b.Name != "_GoBack").Select(b => new Bookmark(document, b));

        /// <summary>The bookmark of that name, or null.</summary>
        public Bookmark this[string name] => All.FirstOrDefault(b => string.Equals(b.Name, name, System.StringComparison.OrdinalIgnoreCase));

        public IEnumerator GetEnumerator() => All.GetEnumerator();
    }

    public class Bookmark
    {
        private readonly WordML.BookmarkStart start;

        internal Bookmark(WordDocument document, WordML.BookmarkStart start)
        {
            this.start = start;
            BookmarkStart = new BookmarkStart(document, start);
        }

        public string Name => start.Name;

        public BookmarkStart BookmarkStart { get; }
    }

    public class ParagraphItem
    {
        private readonly WordDocument document;
        private readonly DocumentFormat.OpenXml.OpenXmlElement element;

        internal ParagraphItem(WordDocument document, DocumentFormat.OpenXml.OpenXmlElement element)
        {
            this.document = document;
            this.element = element;
        }

        public WParagraph OwnerParagraph => new WParagraph(document,
            element.Ancestors<WordML.Paragraph>().FirstOrDefault() ?? element.ElementsAfter().OfType<WordML.Paragraph>().First());
    }

    public class BookmarkStart : ParagraphItem
    {
        internal BookmarkStart(WordDocument document, WordML.BookmarkStart start) : base(document, start)
        {
        }
    }

    public interface IWParagraph
    {
        IWPicture AppendPicture(Image image);
    }

    public interface IWPicture
    {
        float Width { get; set; }
        float Height { get; set; }
    }

    public class WPicture : IWPicture
    {
        internal WPicture(Image image)
        {
            Image = image;
            Width = image.Width * 72f / 96f;
            Height = image.Height * 72f / 96f;
        }

        internal Image Image { get; }

        public float Width { get; set; }

        public float Height { get; set; }
    }

    public class WParagraph
    {
        private readonly WordDocument document;
        private readonly WordML.Paragraph paragraph;

        internal WParagraph(WordDocument document, WordML.Paragraph paragraph)
        {
            this.document = document;
            this.paragraph = paragraph;
        }

        /// <summary>A shape width by height, anchored to this paragraph.</summary>
        public Shape AppendShape(AutoShapeType autoShapeType, float width, float height)
        {
            var shape = new Shape(paragraph, width, height);
            document.Shapes.Add(shape);
            return shape;
        }
    }

    public class Shape
    {
        internal readonly WordML.Paragraph Paragraph;

        internal Shape(WordML.Paragraph paragraph, float width, float height)
        {
            Paragraph = paragraph;
            Width = width;
            Height = height;
            TextBody = new WTextBody(this);
        }

        internal WPicture Picture { get; set; }

        internal float Width { get; }

        internal float Height { get; }

        public string Name { get; set; } = "";

        public float VerticalPosition { get; set; }

        public float HorizontalPosition { get; set; }

        public TextFrame TextFrame { get; } = new TextFrame();

        public WTextBody TextBody { get; }

        public WrapFormat WrapFormat { get; } = new WrapFormat();

        public LineFormat LineFormat { get; } = new LineFormat();
    }

    public class WTextBody
    {
        private readonly Shape shape;

        internal WTextBody(Shape shape)
        {
            this.shape = shape;
        }

        /// <summary>A paragraph inside the shape; a picture appended to it is what the shape shows.</summary>
        public IWParagraph AddParagraph() => new ShapeParagraph(shape);

        private class ShapeParagraph : IWParagraph
        {
            private readonly Shape shape;

            internal ShapeParagraph(Shape shape)
            {
                this.shape = shape;
            }

            public IWPicture AppendPicture(Image image)
            {
                shape.Picture = new WPicture(image);
                return shape.Picture;
            }
        }
    }

    public class TextFrame
    {
        public Margins InternalMargin { get; } = new Margins();
    }

    public class Margins
    {
        public float Top { get; set; }
        public float Left { get; set; }
        public float Bottom { get; set; }
        public float Right { get; set; }
    }

    public class WrapFormat
    {
        public TextWrappingStyle TextWrappingStyle { get; set; } = TextWrappingStyle.InFrontOfText;

        public bool AllowOverlap { get; set; }
    }

    public class LineFormat
    {
        public LineDashing DashStyle { get; set; }

        public Color Color { get; set; }
    }

    /// <summary>Moves through a document's bookmarks.</summary>
    public class BookmarksNavigator
    {
        public BookmarksNavigator(WordDocument document)
        {
        }
    }
}
