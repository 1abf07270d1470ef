using System.Collections.Generic;

namespace Model
{
    /// <summary>
    /// The mailing script of a document type, read as XML from its vscript: the parts of the
    /// mailing, where to split the document (Split_Doc), which part copies which ("1:2;1:3") and,
    /// once built, the finished PDF as Base64 (FinalDoc).
    /// </summary>
    public class versandscript
    {
        public List<vsdokument> dokuments { get; set; } = new List<vsdokument>();
        public string Split_Doc { get; set; } = "";
        public string PartCopies { get; set; } = "";
        public string FinalDoc { get; set; } = "";
    }

    /// <summary>
    /// One part of a mailing: its logo, its source and finished PDF as Base64, and its text
    /// replacements. LogoOnPages is "0", "All" or 1-based pages such as "1;3".
    /// </summary>
    public class vsdokument
    {
        public bool Logo { get; set; }
        public bool LogoColor { get; set; }
        public int LogoTop { get; set; }
        public int LogoLeft { get; set; }
        public int LogoHeigth { get; set; }
        public int LogoWidth { get; set; }
        public string LogoOnPages { get; set; } = "";
        public string sourcedokument { get; set; } = "";
        public string pdfdokument { get; set; } = "";
        public List<TextReplace> TextReplaces { get; set; } = new List<TextReplace>();
    }

    /// <summary>
    /// A text on the PDF that is covered by a box (offset and enlarged by Boxpos_*, filled with
    /// BGColor) and written over with NewText in Fontname, Fontsize and FontStyle.
    /// </summary>
    public class TextReplace
    {
        public string TextToReplace { get; set; } = "";
        public string NewText { get; set; } = "";
        public string Fontname { get; set; } = "";
        public string Fontsize { get; set; } = "";
        public string FontStyle { get; set; } = "";
        public string BGColor { get; set; } = "";
        public string Boxpos_X { get; set; } = "";
        public string Boxpos_Y { get; set; } = "";
        public string Boxpos_W { get; set; } = "";
        public string Boxpos_H { get; set; } = "";
    }
}
