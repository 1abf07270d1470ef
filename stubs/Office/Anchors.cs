// Part of the stand-ins (see README): pictures anchored in a .docx paragraph (DrawingML wp:anchor),
// as the word-processor and word-document stand-ins place and find them. Sizes and offsets are
// given in points and kept in EMU (12700 to a point).
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using WordML = DocumentFormat.OpenXml.Wordprocessing;

namespace Stubs
{
    public static class Anchors
    {
        private const long Emu = 12700;

        /// <summary>Appends to the paragraph a picture anchored to it, named, w by h, moved by left and top from it.</summary>
        public static DW.Anchor Add(MainDocumentPart main, OpenXmlElement paragraph, byte[] image, string name, float left, float top, float w, float h, bool behind)
        {
            // An image not recognised as JPEG is stored as a PNG part whatever its real format,
            // where Word keeps other formats such as GIF in their own format.
            ImagePart part = main.AddImagePart(image.Length > 3 && image[0] == 0xFF && image[1] == 0xD8 ? ImagePartType.Jpeg : ImagePartType.Png);
            part.FeedData(new MemoryStream(image));
            uint id = (uint)main.Document.Descendants<DW.DocProperties>().Count() + 1;
            // Every picture gets relativeHeight 1, so all share one stacking order, where Word
            // gives each new shape a higher value.
            string xml =
                "<w:drawing xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\" xmlns:wp=\"http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing\" xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:pic=\"http://schemas.openxmlformats.org/drawingml/2006/picture\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\">" +
                "<wp:anchor distT=\"0\" distB=\"0\" distL=\"0\" distR=\"0\" simplePos=\"0\" relativeHeight=\"1\" behindDoc=\"" + (behind ? 1 : 0) + "\" locked=\"0\" layoutInCell=\"1\" allowOverlap=\"1\">" +
                "<wp:simplePos x=\"0\" y=\"0\"/><wp:positionH relativeFrom=\"column\"><wp:posOffset>0</wp:posOffset></wp:positionH>" +
                "<wp:positionV relativeFrom=\"paragraph\"><wp:posOffset>0</wp:posOffset></wp:positionV><wp:extent cx=\"0\" cy=\"0\"/>" +
                "<wp:effectExtent l=\"0\" t=\"0\" r=\"0\" b=\"0\"/><wp:wrapNone/><wp:docPr id=\"" + id + "\" name=\"\"/><wp:cNvGraphicFramePr/>" +
                "<a:graphic><a:graphicData uri=\"http://schemas.openxmlformats.org/drawingml/2006/picture\"><pic:pic><pic:nvPicPr><pic:cNvPr id=\"0\" name=\"\"/><pic:cNvPicPr/></pic:nvPicPr>" +
                "<pic:blipFill><a:blip r:embed=\"" + main.GetIdOfPart(part) + "\"/><a:stretch><a:fillRect/></a:stretch></pic:blipFill>" +
                "<pic:spPr><a:xfrm><a:off x=\"0\" y=\"0\"/><a:ext cx=\"0\" cy=\"0\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></pic:spPr></pic:pic></a:graphicData></a:graphic>" +
                "</wp:anchor></w:drawing>";
            paragraph.AppendChild(new WordML.Run(new WordML.Drawing(xml)));
            DW.Anchor anchor = paragraph.Descendants<DW.Anchor>().Last();
            SetName(anchor, name);
            SetPosition(anchor, left, top);
            SetSize(anchor, w, h);
            return anchor;
        }

        public static string Name(DW.Anchor anchor) => anchor.GetFirstChild<DW.DocProperties>().Name;

        public static void SetName(DW.Anchor anchor, string name)
        {
            anchor.GetFirstChild<DW.DocProperties>().Name = name;
            anchor.Descendants<DocumentFormat.OpenXml.Drawing.Pictures.NonVisualDrawingProperties>().First().Name = name;
        }

        public static float Left(DW.Anchor anchor) => long.Parse(anchor.GetFirstChild<DW.HorizontalPosition>().PositionOffset.Text) / (float)Emu;

        public static float Top(DW.Anchor anchor) => long.Parse(anchor.GetFirstChild<DW.VerticalPosition>().PositionOffset.Text) / (float)Emu;

        public static float Width(DW.Anchor anchor) => anchor.GetFirstChild<DW.Extent>().Cx / (float)Emu;

        public static float Height(DW.Anchor anchor) => anchor.GetFirstChild<DW.Extent>().Cy / (float)Emu;

        public static void SetPosition(DW.Anchor anchor, float left, float top)
        {
            anchor.GetFirstChild<DW.HorizontalPosition>().PositionOffset.Text = ((long)(left * Emu)).ToString();
            anchor.GetFirstChild<DW.VerticalPosition>().PositionOffset.Text = ((long)(top * Emu)).ToString();
        }

        public static void SetSize(DW.Anchor anchor, float w, float h)
        {
            anchor.GetFirstChild<DW.Extent>().Cx = (long)(w * Emu);
            anchor.GetFirstChild<DW.Extent>().Cy = (long)(h * Emu);
            var extents = anchor.Descendants<DocumentFormat.OpenXml.Drawing.Extents>().First();
            extents.Cx = (long)(w * Emu);
            extents.Cy = (long)(h * Emu);
        }

        /// <summary>Behind the text, or in front of it.</summary>
        public static void SetBehind(DW.Anchor anchor, bool behind)
        {
            anchor.BehindDoc = behind;
        }

        /// <summary>Takes the picture out of the document, with the run that holds it.</summary>
        public static void Remove(DW.Anchor anchor)
        {
            (anchor.Ancestors<WordML.Run>().FirstOrDefault() ?? (OpenXmlElement)anchor.Parent).Remove();
        }
    }
}
