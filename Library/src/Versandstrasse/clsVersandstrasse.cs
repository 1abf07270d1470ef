/*
 * Prepares PDF documents and evens out their page layout, passing every document around as a
 * Base64 string. Prepare_PDF converts a Word document, or takes a ready Base64 PDF, and reads the
 * print layout from a stored procedure. It then builds a list of parts, either from an XML script
 * that may split the document or copy parts, or as one part from the layout columns. Each part
 * gets a logo, an optional rectangle from drawcouvert, text replacements and a padding page to an
 * even count, and several parts are merged into one PDF/A-1B document. check_pdf_pages pads
 * orientation blocks to even lengths and can turn landscape pages to portrait, while the bitmap
 * helpers render and rotate text images.
 */
using OnDocOffice;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf.Graphics.Fonts;
using Syncfusion.Pdf.Parsing;
using Database;
using Syncfusion.Licensing;
using Model;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Linq;

namespace Versandstrasse
{
    public class clsVersandstrasse
    {
        List<PdfLoadedDocument> loadedDocuments = new List<PdfLoadedDocument>();
        /// <summary>
        /// Layout values read by Prepare_PDF from the first database row. They only shape the
        /// single part built when the row has no XML script, and each call overwrites them.
        /// </summary>
        bool logo = false;
        bool color = false;
        int left = 0;
        int top = 0;
        int height = 0;
        int width = 0;
        string pages = "";
        string xml = "";
        /// <summary>
        /// Copied from Prepare_PDF's arguments at the start of each call.
        /// </summary>
        string resturi = "";
        string apikey = "";

        /// <summary>
        /// Decodes the Base64 text and writes the bytes to filename, replacing any existing file.
        /// Invalid Base64, a bad path or any write error is caught and reported only as false.
        /// </summary>
        public bool SaveBase64ToFile(string Base64String, string filename)
        {
            try
            {
                File.WriteAllBytes(filename, Convert.FromBase64String(Base64String));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Merges the given PDF streams in array order into one new document and returns it as
        /// Base64. The result is one of three kinds: the Base64 PDF, the text "File too large" when
        /// the saved PDF exceeds MaxSize bytes, or an empty string when merging or saving throws.
        /// Callers must check for both sentinel strings before decoding.
        /// </summary>
        public string save_stapel(ref Stream[] streams,int MaxSize)
        {
            try
            {
                Lic();
                PdfDocument doc = new PdfDocument();
                PdfDocument.Merge(doc, streams);
                MemoryStream MS = new MemoryStream();
                doc.Save(MS);

                int gesamtlaenge = MS.ToArray().Length;

                byte[] x = MS.ToArray();

                // The limit is checked on the raw PDF bytes, not on the Base64 text, which is
                // about 4/3 as long. A 900,000-byte PDF passes a MaxSize of 1,000,000 and still
                // yields a 1,200,000-character result.
                if (gesamtlaenge > MaxSize)
                {
                    return "File too large";
                }

                return Convert.ToBase64String(x);

            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Registers the license key with Syncfusion before the library's documents are created.
        /// save_stapel and Prepare_PDF call it first; FixPageBreaks, RotatePage and RotatePage1 do
        /// not call it themselves.
        /// </summary>
        public void Lic()
        {
            string key = "YOUR_SYNCFUSION_LICENSE_KEY";
            SyncfusionLicenseProvider.RegisterLicense(key);
        }

        public void writelog(string inhalt)
        {

        }

        /// <summary>
        /// Walks the pages in order and groups consecutive pages of the same apparent orientation
        /// into blocks. It inserts a blank page wherever a block has an odd length, so every block,
        /// the last included, ends on an even count. Example: for P P P L L P, the block of three
        /// is odd at the first L, so a blank goes after page 3. The L L block is even, and the
        /// final single P gets a blank appended, giving 8 pages.
        /// </summary>
        public string FixPageBreaks(string base64Pdf, bool rotate)
        {
            byte[] pdfBytes = Convert.FromBase64String(base64Pdf);

            using (MemoryStream inputStream = new MemoryStream(pdfBytes))
            using (MemoryStream outputStream = new MemoryStream())
            {
                // Load the PDF document
                PdfLoadedDocument loadedDocument = new PdfLoadedDocument(inputStream);
                int startBlockIndex = 0;
                // Null only until the first page is classified; that page opens the first block
                // without any comparison.
                PageOrientation? currentOrientation = null;

                for (int i = 0; i < loadedDocument.Pages.Count; i++)
                {
                    PdfLoadedPage page = loadedDocument.Pages[i] as PdfLoadedPage;
                    var pageBounds = page.Size;
                    var rotation = page.Rotation;

                    PageOrientation orientation = IsLandscape(pageBounds.Width, pageBounds.Height, rotation)
                        ? PageOrientation.Landscape
                        : PageOrientation.Portrait;

                    if (currentOrientation == null)
                    {
                        currentOrientation = orientation;
                        continue;
                    }

                    if (orientation != currentOrientation)
                    {
                        // Switching from one orientation to another. Check block size.
                        int blockLength = i - startBlockIndex;

                        // blockLength counts pages from startBlockIndex up to, but not including,
                        // the page that changed orientation.
                        if (blockLength % 2 != 0)
                        {
                            // Found odd-numbered block. Insert blank page.
                            PdfLoadedPage prevPage = loadedDocument.Pages[i - 1] as PdfLoadedPage;
                            // The blank takes the stored size of the block's last page, so it
                            // matches the block it completes rather than the new one.
                            SizeF pageSizeToInsert = prevPage.Size;

                            loadedDocument.Pages.Insert(i, pageSizeToInsert);
                            // Steps past the inserted blank so i again points at the page that
                            // changed orientation, which then becomes startBlockIndex. Without
                            // this, the blank would be counted as the first page of the new block.
                            i++;
                        }

                        startBlockIndex = i;
                        currentOrientation = orientation;
                    }

                }

                // The last block never meets an orientation change inside the loop, so its length
                // is checked here. For an empty document it is 0, and the Count guard below skips
                // the append anyway.
                int endblock = loadedDocument.Pages.Count - startBlockIndex;

                if (endblock % 2 != 0 && loadedDocument.Pages.Count > 0)
                {
                    PdfLoadedPage lastPage = loadedDocument.Pages[loadedDocument.Pages.Count - 1] as PdfLoadedPage;
                    SizeF pageSizeToInsert = lastPage.Size;
                    loadedDocument.Pages.Add(pageSizeToInsert);
                }

                loadedDocument.Save(outputStream);
                // The document is saved to the output stream before it is closed; Close(true) also
                // disposes it.
                loadedDocument.Close(true);

                return Convert.ToBase64String(outputStream.ToArray());
            }
        }

        /// <summary>
        /// Decides orientation as the page is shown: stored width against height, inverted for 90
        /// and 270 degree rotations. Example: a 595×842 page with rotation 90 counts as landscape,
        /// and 842×595 with rotation 180 stays landscape. A square page counts as portrait unless
        /// it is turned by 90 or 270.
        /// </summary>
        private bool IsLandscape(float width, float height, PdfPageRotateAngle rotation)
        {
            bool landscape = width > height;
            // Apply rotation, e.g. 90 or 270 degrees means landscape if originally portrait
            if (rotation == PdfPageRotateAngle.RotateAngle90 || rotation == PdfPageRotateAngle.RotateAngle270)
            {
                landscape = !landscape;
            }
            return landscape;
        }

        private bool IsA4(PdfLoadedPage page)
        {
            float width = page.Size.Width;
            float height = page.Size.Height;

            // A4 in points: 595.276 x 841.89
            // Allow a small tolerance for scaling
            return (Math.Abs(width - 842.0f) < 5.0f && Math.Abs(height - 595.0f) < 5.0f) ||
                   (Math.Abs(width - 595.0f) < 5.0f && Math.Abs(height - 842.0f) < 5.0f);
        }

        /// <summary>
        /// Rebuilds the document so that rotation is drawn into the content. Every page becomes a
        /// template stamped onto a fresh page of its displayed size, and the new pages carry no
        /// rotation of their own. Pages with rotation 0 or 180 are drawn untransformed at their
        /// stored size.
        /// </summary>
        public string RotatePage1(string base64pdf, bool rotate)
        {
            byte[] bytes = Convert.FromBase64String(base64pdf);

            MemoryStream Stream = new MemoryStream(bytes);
            MemoryStream OutputStream = new MemoryStream();
            PdfDocument document = new PdfDocument();

            PdfLoadedDocument loadedDocument;

            loadedDocument = new PdfLoadedDocument(Stream);
            for (int i = 0; i < loadedDocument.Pages.Count; i++)
            {

                PdfLoadedPage page = loadedDocument.Pages[i] as PdfLoadedPage;
                PdfTemplate template = page.CreateTemplate();
                // Each page gets its own section because the page size is set through section
                // settings, and sizes may differ from page to page.
                PdfSection section = document.Sections.Add();
                section.PageSettings.Margins.All = 0;
                // The new page takes the loaded page's size as shown, turned for 90 and 270
                // degrees, and the margins are zeroed so the template is drawn at the page corner.
                section.PageSettings.Size = page.Rotation == PdfPageRotateAngle.RotateAngle90 || page.Rotation == PdfPageRotateAngle.RotateAngle270
                    ? new SizeF(page.Size.Height, page.Size.Width) : page.Size;
                PdfPage newPage = section.Pages.Add();
                // Save and Restore keep the transforms confined to this page's drawing.
                PdfGraphicsState state = newPage.Graphics.Save();
                if (page.Rotation == PdfPageRotateAngle.RotateAngle90)
                {
                    // For 90 degrees a template point (x, y) lands at (W − y, x), where W is the
                    // new page width, so a 595×842 template fills the 842×595 page exactly.
                    newPage.Graphics.TranslateTransform(newPage.Graphics.ClientSize.Width, 0);
                    newPage.Graphics.RotateTransform(90);
                }
                else if (page.Rotation == PdfPageRotateAngle.RotateAngle270)
                {
                    // For 270 degrees a template point (x, y) lands at (y, H − x), where H is the
                    // new page height, so the template again covers the whole turned page.
                    newPage.Graphics.TranslateTransform(0, newPage.Graphics.ClientSize.Height);
                    newPage.Graphics.RotateTransform(270);
                }

                newPage.Graphics.DrawPdfTemplate(template, new PointF(0, 0));
                newPage.Graphics.Restore(state);




            }
            document.Save(OutputStream);
            document.Close(true);

            loadedDocument.Close();

            // Convert the modified PDF back to Base64
            return Convert.ToBase64String(OutputStream.ToArray());
        }

        /// <summary>
        /// Turns every page that appears landscape to portrait: a page stored landscape gets a
        /// rotation of 90, one stored portrait (shown landscape by its rotation) gets none.
        /// </summary>
        public string RotatePage(string base64pdf, bool rotate)
        {
            // Only each page's Rotation entry changes; content and stored size stay as they are,
            // and pages that already appear portrait are left untouched.
            byte[] bytes = Convert.FromBase64String(base64pdf);

            using (MemoryStream stream = new MemoryStream(bytes))
            using (MemoryStream outputStream = new MemoryStream())
            {
                PdfLoadedDocument loadedDocument = new PdfLoadedDocument(stream);

                // Loop through each page and rotate if landscape
                foreach (PdfLoadedPage page in loadedDocument.Pages)
                {
                    SizeF size = page.Size;
                    PdfPageRotateAngle rotation = page.Rotation;

                    // Example: 842×595 with rotation 0 appears landscape and gets rotation 90.
                    // 595×842 with rotation 90 appears landscape and is reset to 0. 842×595 with
                    // rotation 90 already appears portrait and is skipped.
                    bool landscape = IsLandscape(size.Width, size.Height, rotation);

                    if (landscape)
                    {
                        // Rotate page to Portrait
                        page.Rotation = size.Width > size.Height ? PdfPageRotateAngle.RotateAngle90 : PdfPageRotateAngle.RotateAngle0;
                    }
                }

                // Save the modified PDF
                loadedDocument.Save(outputStream);
                loadedDocument.Close(true);

                // Convert the modified PDF back to Base64
                return Convert.ToBase64String(outputStream.ToArray());
            }
        }

        /// <summary>
        /// Always pads orientation blocks first, because FixPageBreaks classifies pages by how they
        /// appear, and after RotatePage every page appears portrait. With rotatepage the padded
        /// document is then turned to portrait, and RotatePage1 draws those rotations into the page
        /// content.
        /// </summary>
        public string check_pdf_pages(string dokument, bool rotatepage=false)
        {
            if(rotatepage)
            {
                return RotatePage1(RotatePage(FixPageBreaks(dokument, true), true), true);
            }
            else
            {
                return FixPageBreaks(dokument, true);
            }
         }

        
        /// <summary>
        /// Builds the output PDF for one document and returns it as Base64, or an empty string when
        /// any step throws. A non-empty sbsourcedok is used as the source PDF in place of
        /// converting the document. sb only supplies the document type sent to the stored
        /// procedure, and couvertpos runs drawcouvert on every part.
        /// </summary>
        public string Prepare_PDF(string dokumentid, string tempdir, string connectionstring, string resturi, string apikey, string startuppath,
            versandscript vs = null, serienbrief sb = null, string sbsourcedok = "", bool couvertpos = false )
        {
            try
            {
                writelog("Start");
                Lic();
                this.resturi = resturi;
                this.apikey = apikey;

                // d.dokument holds the whole source PDF as Base64; split_doc, create_copies or the
                // single default part start from it.
                clsdok d = new clsdok("", "", "", "");
                if (sbsourcedok != "")
                {
                    d.dokument = sbsourcedok;
                }
                else
                {
                    OfficeToPDF ofp = new OfficeToPDF();
                    // The converter's result is later decoded with Convert.FromBase64String, so it
                    // is expected as a Base64 PDF.
                    d.dokument = ofp.word_to_pdf(dokumentid, connectionstring, tempdir);
                }
                //**** Drucklayout holen

                writelog("Nach OfficeToPDF");

                DB db = new DB(connectionstring);
                
                // Parameters are cleared first so values from an earlier call on this DB object
                // cannot carry over; @doktyp is only sent when sb is given.
                db.clear_parameter();
                db.add_parameter("@dokumentid", dokumentid);
                if (sb != null)
                {
                    db.add_parameter("@doktyp", sb.dokumenttypnr.ToString());
                }
                db.Get_Tabledata("ondoc_get_versandstrasse_parameter", true, false, null);
                var vscript = new versandscript();

                // Only the first row of the first result table is read. An empty result throws
                // here, and Prepare_PDF returns an empty string through its catch.
                logo = Convert.ToBoolean(db.dsdaten.Tables[0].Rows[0]["logo"]);
                color = Convert.ToBoolean(db.dsdaten.Tables[0].Rows[0]["logocolor"]);
                top = Convert.ToInt32(db.dsdaten.Tables[0].Rows[0]["logotop"]);
                left = Convert.ToInt32(db.dsdaten.Tables[0].Rows[0]["logoleft"]);
                height = Convert.ToInt32(db.dsdaten.Tables[0].Rows[0]["logoheight"]);
                width = Convert.ToInt32(db.dsdaten.Tables[0].Rows[0]["logowidth"]);
                pages = db.dsdaten.Tables[0].Rows[0]["pages"].ToString();
                // vscript holds a serialized versandscript; an empty value selects the single-part
                // layout built from the columns above.
                xml = db.dsdaten.Tables[0].Rows[0]["vscript"].ToString();



                //********* Wenn XML, dann Teile auslesen
                if (xml != "")
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(versandscript));
                    using (StringReader reader = new StringReader(xml))
                    {
                        // With a script, the part list and each part's logo settings come entirely
                        // from the XML, so the logo columns read above do not affect the parts.
                        vscript = (versandscript)serializer.Deserialize(reader);
                    }

                    foreach (vsdokument dd in vscript.dokuments)
                    {

                    }

                    //*** 1. Dokument soll gesplittet werden

                    if (vscript.Split_Doc != "")
                    {
                        writelog("Split");
                        // The split fills the sources of parts 1 and 2; copies that follow can
                        // then duplicate either of them.
                        split_doc(ref vscript, d.dokument);
                    }

                    //*** Kopien erstellen
                    if (vscript.PartCopies != "")
                    {
                        writelog("Copies");
                        create_copies(ref vscript, d.dokument);
                    }
                    // Without a split or copies, the first part gets the whole converted document.
                    if (vscript.PartCopies == "" && vscript.Split_Doc == "")
                    {
                        vscript.dokuments[0].sourcedokument = d.dokument;
                    }

                }
                else
                {
                    vsdokument vsd = new vsdokument();
                    vsd.LogoTop = top;
                    vsd.LogoLeft = left;
                    vsd.LogoHeigth = height;
                    vsd.LogoWidth = width;
                    vsd.LogoColor = color;
                    vsd.Logo = logo;
                    vsd.LogoOnPages = pages;
                    vsd.sourcedokument = d.dokument;
                    vscript.dokuments.Add(vsd);
                    
                }

                //*** jetzt die einzelnen Vorgänge je Dokument durcharbeiten



                foreach (vsdokument dok in vscript.dokuments)
                {
                    // Each part is processed in a fixed order: logo, drawcouvert, text
                    // replacement, then padding. Later steps draw over earlier ones, so a
                    // replacement box covers a logo where they overlap. Padding comes last so the
                    // added page counts toward the final even total.
                    MemoryStream Stream = new MemoryStream(Convert.FromBase64String(dok.sourcedokument));

                    PdfLoadedDocument Input = new PdfLoadedDocument(Stream);


                    if (dok.Logo)
                    {
                        Add_Logo(ref Input, dok.LogoColor, dok.LogoLeft, dok.LogoTop, dok.LogoWidth, dok.LogoHeigth, dok.LogoOnPages, resturi, apikey, startuppath);
                    }
                    if (couvertpos)
                    {
                        writelog("DrawCouvert Start");
                        drawcouvert(ref Input);
                        writelog("DrawCouvert Ende");
                    }

                    // Entries whose search text is blank after trimming are skipped.
                    if (dok.TextReplaces.Count > 0)
                    {
                        foreach (TextReplace tr in dok.TextReplaces)
                        {
                            if (tr.TextToReplace.Trim() != "")
                            {
                                writelog("Replace Start " + tr.TextToReplace);
                                Replace_Text(ref Input, tr.TextToReplace, tr.NewText, tr.Fontname, tr.Fontsize, startuppath,tr);
                                writelog("Replace Ende");

                            }
                        }
                    }

                    // An odd part gets one padding page so each part has an even length. With
                    // parts of 3 and 2 pages, the first becomes 4, and the merged second part
                    // starts on page 5.
                    if (Input.Pages.Count % 2 == 0)
                    {

                    }
                    else
                    {
                        Add_EmptyPage(ref Input);
                    }

                    MemoryStream hMemoryStream = new MemoryStream();
                    // A failed save is only logged, so the remaining parts are still processed;
                    // that part's pdfdokument keeps whatever it held before.
                    try
                    {
                        Input.Save(hMemoryStream);
                        byte[] x = hMemoryStream.ToArray();
                        dok.pdfdokument = Convert.ToBase64String(x);
                    }
                    catch (Exception e)
                    {
                        writelog(e.Message);
                    }
                    Input.Close(true);

                }

                writelog("Merge Start");
                // Several parts are merged in list order and the result is converted to PDF/A-1B;
                // a single part is returned as processed, without that conversion.
                if (vscript.dokuments.Count > 1)
                {
                    int MergeIndex = 0;
                    Stream[] Stream = new Stream[vscript.dokuments.Count];

                    foreach (vsdokument dok in vscript.dokuments)
                    {
                        MemoryStream Streamx = new MemoryStream(Convert.FromBase64String(dok.pdfdokument));
                        Stream[MergeIndex] = Streamx;
                        MergeIndex += 1;
                    }

                    PdfDocument doc = new PdfDocument();
                    PdfDocument.Merge(doc, Stream);
                    MemoryStream MS = new MemoryStream();

                    string hfn = tempdir + Guid.NewGuid().ToString() + ".pdf";

                    doc.Save(MS);

                    // The merged bytes are reloaded as a PdfLoadedDocument because ConvertToPDFA
                    // is called on that type.
                    PdfLoadedDocument ldd = new PdfLoadedDocument(MS);


                    ldd.ConvertToPDFA(PdfConformanceLevel.Pdf_A1B);


                    // Saved into a stream of its own, since the one it was loaded from holds the
                    // merged document. The bytes taken afterwards are what becomes FinalDoc.
                    MS = new MemoryStream();
                    ldd.Save(MS);

                    byte[] x = MS.ToArray();

                    // d.dokument and FinalDoc receive the same Base64 text; only FinalDoc is
                    // returned.
                    d.dokument = Convert.ToBase64String(x);

                    vscript.FinalDoc = Convert.ToBase64String(x);

                    doc.Close();
                    doc.Dispose();
                    Stream = null;


                    MS = null;
                }
                else
                {
                    vscript.FinalDoc = vscript.dokuments[0].pdfdokument.ToString();
                }
                writelog("Merge Ende");
                return vscript.FinalDoc;
            }

            catch (Exception ex)
            {
                // Any failure in the steps above, including a missing part, unreadable script XML
                // or a failed conversion, ends here with an empty string.
                writelog("2" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Searches the whole document for vscript.Split_Doc. For every page with a match, it
        /// copies that page into part 1 and all pages after it into part 2. Example: five pages
        /// with the text on page index 1 give part 1 that one page and part 2 the pages at indices
        /// 2 to 4. The script must define at least two parts, otherwise writing part 2 throws and
        /// Prepare_PDF returns an empty string.
        /// </summary>
        private void split_doc(ref versandscript vscript, string document)
        {
            writelog("Split");
            vscript.dokuments[0].sourcedokument = document;

            vsdokument v = vscript.dokuments[0];
            var inputstream = new MemoryStream(Convert.FromBase64String(vscript.dokuments[0].sourcedokument));

            var inputDoc = new PdfLoadedDocument(inputstream);

            //*****Suche die Seite wo der Split anfängt

            TextSearchOptions sOptions = new TextSearchOptions();

            Dictionary<int, List<RectangleF>> matchesPosition = new Dictionary<int, List<RectangleF>>();

            // FindText keys its result by zero-based page index, which ImportPage and
            // ImportPageRange also use.
            inputDoc.FindText(vscript.Split_Doc, out matchesPosition);

            //*** ab hier in zwei Dokumente aufteilen***




            var firstPart = new PdfDocument(); var secondPart = new PdfDocument();


            foreach (var page in matchesPosition.Keys)
            {
                if (matchesPosition[page].Count > 0)
                {
                    firstPart.ImportPage(inputDoc, page);
                    // ImportPageRange takes a start and an end index: every page after the match.
                    secondPart.ImportPageRange(inputDoc, page + 1, inputDoc.Pages.Count - 1);
                }

            }




            // Part 1 is overwritten with only the pages imported into firstPart, replacing the
            // whole document set above.
            var Stream = new MemoryStream();
            firstPart.Save(Stream);
            var Byt = Stream.ToArray();
            vscript.dokuments[0].sourcedokument = Convert.ToBase64String(Byt);

            Stream.Close();
            Stream = null;

            var hMemoryStream = new MemoryStream();
            secondPart.Save(hMemoryStream);
            var x = hMemoryStream.ToArray();
            vscript.dokuments[1].sourcedokument = Convert.ToBase64String(x);
            hMemoryStream.Close();
            hMemoryStream = null;

        }

        /// <summary>
        /// Reads PartCopies as semicolon-separated source:target pairs of 1-based part numbers and
        /// gives each target the source's current Base64 PDF. Pairs run left to right, so "1:2;2:3"
        /// gives part 3 what part 1 holds. A pair without a colon, a non-number or a part number
        /// outside the list throws, which Prepare_PDF turns into an empty result.
        /// </summary>
        private void create_copies(ref versandscript vscript, string dokument)
        {
            writelog("Copies");
            // Part 1 receives the whole document only when a split has not already filled it.
            if (vscript.dokuments[0].sourcedokument == "")
            {
                vscript.dokuments[0].sourcedokument = dokument;
            }

            int index = 1;
            var query = vscript.PartCopies.Split(';').ToList();
            foreach (var q in query)
            {

                var sq = q.Split(':');
                int source = Convert.ToInt32(sq[0]);
                int target = Convert.ToInt32(sq[1]);
                vscript.dokuments[target - 1].sourcedokument = vscript.dokuments[source - 1].sourcedokument;

            }
        }


        private PdfUsedFont get_font(ref PdfLoadedDocument document)
        {
            var fnt = document.UsedFonts;
            foreach (var fn in fnt)
            {
                if (fn.Name.Contains("Futura"))
                {
                    return fn;
                }
            }
            return null;
        }

        private PdfUsedFont get_fontname(ref PdfLoadedDocument document, string fontname)
        {
            var fnt = document.UsedFonts;
            foreach (var fn in fnt)
            {
                if (fn.Name.Contains(fontname))
                {
                    return fn;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds every occurrence of texttoreplace across the document. On each match it paints the
        /// found area white, draws a box grown by the Boxpos offsets and filled with BGColor (white
        /// by default), and writes newtext near the match. Empty TextReplace fields fall back to
        /// defaults: offsets -5 and -5, width 0, height 5, font Futura at size 8. Example: a match
        /// at (100, 200, 50×10) gives a box at (95, 195, 50×15).
        /// </summary>
        private void Replace_Text(ref PdfLoadedDocument document, string texttoreplace, string newtext, string fontname, string fontsize, string startuppath, TextReplace tr)
        {
            var Page = document.Pages[0] as PdfLoadedPage;


            int offset_x = -5;
            int offset_y = -5;
            int width=0;
            int height = 5;
            // Box values are parsed as whole numbers; a decimal such as "2.5" throws and ends
            // Prepare_PDF in its catch.
            if (tr.Boxpos_X != "")
            {
                offset_x = Convert.ToInt32(tr.Boxpos_X);
            }
            if (tr.Boxpos_Y != "")
            {
                offset_y = Convert.ToInt32(tr.Boxpos_Y);
            }
            if (tr.Boxpos_W != "")
            {
                width = Convert.ToInt32(tr.Boxpos_W);
            }
            if (tr.Boxpos_H != "")
            {
                height = Convert.ToInt32(tr.Boxpos_H);
            }

            string fn = "Futura";
            string fs = "8";
            if (tr.Fontname != "")
            {
                fn = tr.Fontname;
            }

            if (tr.Fontsize != "")
            {
                fs = tr.Fontsize;

            }
            PdfFont font = null;

            if (tr.FontStyle == "")
            {
                // The size is parsed with Convert.ToInt32, so only whole point sizes are accepted;
                // the System.Drawing font is wrapped in a PdfTrueTypeFont.
                font = new PdfTrueTypeFont(new Font(fn, Convert.ToInt32(fs)));

            }
            else
            {
                // Each style word found in FontStyle, case-insensitively, is added to the set. The
                // first one replaces Regular and later ones are OR-ed in, so "bold italic" yields
                // Bold | Italic, and text with no known word stays Regular.
                int styleSet = 0;
                System.Drawing.FontStyle fns = System.Drawing.FontStyle.Regular;
                if (tr.FontStyle.ToUpper().Contains("BOLD"))
                {
                    if (styleSet == 0)
                    {
                        fns = System.Drawing.FontStyle.Bold;
                        styleSet = 1;
                    }
                    else
                    {
                        fns |= System.Drawing.FontStyle.Bold;
                    }
                }
                if (tr.FontStyle.ToUpper().Contains("ITALIC"))
                {
                    if (styleSet == 0)
                    {
                        fns = System.Drawing.FontStyle.Italic;
                        styleSet = 1;
                    }
                    else
                    {
                        fns |= System.Drawing.FontStyle.Italic;
                    }
                }
                if (tr.FontStyle.ToUpper().Contains("UNDERLINE"))
                {
                    if (styleSet == 0)
                    {
                        fns = System.Drawing.FontStyle.Underline;
                        styleSet = 1;
                    }
                    else
                    {
                        fns |= System.Drawing.FontStyle.Underline;
                    }
                }
                if (tr.FontStyle.ToUpper().Contains("STRIKEOUT"))
                {
                    if (styleSet == 0)
                    {
                        fns = System.Drawing.FontStyle.Strikeout;
                        styleSet = 1;
                    }
                    else
                    {
                        fns |= System.Drawing.FontStyle.Strikeout;
                    }

                }

                font = new PdfTrueTypeFont(new Font(fn, Convert.ToInt32(fs), fns));

            }

            Dictionary<int, List<RectangleF>> matchesPosition = new Dictionary<int, List<RectangleF>>();
            // One whole-document search collects the match rectangles per zero-based page index;
            // the loop below reads them from this dictionary.
            document.FindText(texttoreplace, out matchesPosition);

            PdfSolidBrush boxBrush = new PdfSolidBrush(Color.White);
            try
            {
                // Color.FromName resolves the color by name; any exception leaves the white brush
                // in place.
                if (tr.BGColor != "")
                {
                    boxBrush = new PdfSolidBrush(Color.FromName(tr.BGColor));
                }
            }
            catch
            {

            }

            List<RectangleF> bounds = new List<RectangleF>();

            int orgpage = 0;
            for (int i = 0; i < document.Pages.Count; i++)
            {
                document.FindText(texttoreplace, orgpage, out bounds);
                Page = document.Pages[i] as PdfLoadedPage;
                foreach (RectangleF bound in matchesPosition[i])
                {
                    RectangleF bound1 = bound;
                    bound1.X = bound1.X + offset_x;
                    bound1.Y = bound1.Y + offset_y;
                    bound1.Width = bound1.Width + width;
                    bound1.Height = bound1.Height + height;

                    // Drawing order matters. The white fill at the exact match hides the old text,
                    // the grown box is drawn over it, and the new text comes last so it stays
                    // visible on top of both.
                    Page.Graphics.DrawRectangle(PdfBrushes.White, bound);  //weißes Rechteck

                    Page.Graphics.DrawRectangle(boxBrush, bound1);  //Rechteckrand 

                    //******* Text rein schreiben

                    Page.Graphics.DrawString(newtext, font, PdfBrushes.Black, bound.X-2, bound.Y-3);

                }
            }



        }

        private string get_logo(bool color, string resturi, string apikey)
        {
            int imageid = 0;

            if (color)
            {
                imageid = 4;

            }
            else
            {
                imageid = 5;

            }

            return get_image(imageid, -1, -1, resturi, apikey);
        }

        private string get_image(int imageid, int width, int height, string resturi, string apikey)
        {
            string rest_url = resturi + "API/GetImageAsBase64?imageid=" + imageid.ToString() + "&ImageWidth=" + width.ToString() + "&ImageHeight=" + height.ToString();
            var httpWReq = WebRequest.Create(rest_url) as HttpWebRequest;
            httpWReq.Method = "GET";
            httpWReq.Headers["Authorization"] = "Bearer " + apikey;

            try
            {
                using (var httpResponse = httpWReq.GetResponse() as HttpWebResponse)
                {
                    if (httpResponse.StatusCode == HttpStatusCode.OK)
                    {
                        var reader = new StreamReader(httpResponse.GetResponseStream());
                        string resp = reader.ReadToEnd();
                        return resp;
                    }
                    else
                    {
                        return "";
                    }
                }

            }
            catch (Exception e)
            {
                return "";
            }
        }

        /// <summary>
        /// Draws a 150×70 pt light blue rectangle on the first page at 120 mm from the left and 58
        /// mm from the top. These offsets are about 340.2 pt and 164.4 pt after conversion, and the
        /// rectangle spans roughly 52.9 × 24.7 mm.
        /// </summary>
        private void drawcouvert(ref PdfLoadedDocument document)
        {
            var Page = document.Pages[0] as PdfLoadedPage;

            PdfUnitConvertor convertor = new PdfUnitConvertor();

            //    To convert infront of address string

            float x = 120;

            float y = 58;

            float positionX = convertor.ConvertUnits(x, PdfGraphicsUnit.Millimeter, PdfGraphicsUnit.Point);

            float positionY = convertor.ConvertUnits(y, PdfGraphicsUnit.Millimeter, PdfGraphicsUnit.Point);

            RectangleF bounds = new RectangleF(positionX, positionY, 150f, 70f);

            PdfSolidBrush brush = new PdfSolidBrush(System.Drawing.Color.LightBlue);
            // Save and Restore keep the blend setting from reaching later drawing on this page.
            Page.Graphics.Save();


            // The Darken blend keeps, per color channel, the darker of page and fill, so black
            // text stays black while white paper shows light blue.
            Page.Graphics.SetTransparency(1.0f, 1.0f, PdfBlendMode.Darken);  

            Page.Graphics.DrawRectangle(brush, bounds);

            Page.Graphics.Restore();
        }

        /// <summary>
        /// Stamps a logo image from the images folder under startuppath at (left, top) on the pages
        /// named by pages; color selects the other file. "0" draws nothing, "All" (matched
        /// case-sensitively) draws on every page, and anything else is read as semicolon-separated
        /// 1-based page numbers, so "1;3" draws on page indices 0 and 2. A missing image file or a
        /// number that is not a page throws, which Prepare_PDF turns into an empty result.
        /// </summary>
        private void Add_Logo(ref PdfLoadedDocument document, bool color, int left, int top, int width, int height, string pages,string resturi, string apikey, string startuppath)
        {
            string imagefile = "";

            imagefile = startuppath + "\\images\\client_logo_sw.jpg";
            if (color)
            {
                imagefile = startuppath + "\\images\\client_logo_4c_c.jpg";
            }

            PdfBitmap newimage = new PdfBitmap(imagefile);

            if (pages == "0")
            {

            }
            else if (pages == "All")
            {
                for (int i = 0; i < document.Pages.Count; i++)
                {
                    PdfLoadedPage page = document.Pages[i] as PdfLoadedPage;
                    PdfGraphics g = page.Graphics;
                    g.DrawImage(newimage, left, top);
                }


            }
            else
            {
                int Seiten = document.Pages.Count;

                var query = pages.Split(';').ToList();
                foreach (var q in query)
                {

                    // Each entry becomes a zero-based index; "all" in another casing, or an empty
                    // entry from a trailing semicolon, fails to parse here.
                    var sq = Convert.ToInt32(q) - 1;

                    PdfLoadedPage page = document.Pages[sq] as PdfLoadedPage;
                    PdfGraphics g = page.Graphics;
                    g.DrawImage(newimage, left, top);
                }



            }


        }

        /// <summary>
        /// Appends one page after the last page. When that page is stored wider than tall, the new
        /// page's section takes the same width and height; otherwise it keeps the section's default
        /// size. Only the stored size is checked, not the rotation, so an 842×595 last page gives
        /// an 842×595 blank.
        /// </summary>
        private void Add_EmptyPage(ref PdfLoadedDocument document)
        {



            SizeF pagesize = document.Pages[document.Pages.Count - 1].Size;

            bool rotate = false;

            if (pagesize.Width > pagesize.Height)
            {
                rotate = true;
            }
            else
            {
                rotate = false;
            }

            PdfPage newPage = (PdfPage)document.Pages.Add();

            if (rotate)
            {

                // Size is set to A4 first, then width and height replace both of its dimensions
                // with the last page's values.
                newPage.Section.PageSettings.Size = PdfPageSize.A4;
                newPage.Section.PageSettings.Width = pagesize.Width;
                newPage.Section.PageSettings.Height = pagesize.Height;

            }



        }

        /// <summary>
        /// Renders txt in foreColor on a width×height bitmap filled with backColor, starting at the
        /// top-left corner, and returns it turned by rotation degrees. RotateImage is called with
        /// upsizing allowed and a white background, so the canvas grows to hold the whole turned
        /// image; 200×50 at 90 degrees becomes 50×200.
        /// </summary>
        public Image DrawText(Color foreColor, Color backColor, string fontName, int fontSize, string txt
            , int width, int height, string zusatz, string zusatzfontname, int zusatzfontsize,
            int rotation)
        {
            string zusammen = txt;
            using var bmp = new System.Drawing.Bitmap(width, height);
            using var graphics = System.Drawing.Graphics.FromImage(bmp);
            // GDI+ gives a new bitmap the screen's resolution, which RotateImage copies; Mono's
            // libgdiplus leaves it at 0.
            bmp.SetResolution(graphics.DpiX, graphics.DpiY);
            using var font = new System.Drawing.Font(fontName, fontSize);
            var position = new System.Drawing.PointF(0, 0);
            using var color = new System.Drawing.SolidBrush(foreColor);
            using var bgColorBrush = new System.Drawing.SolidBrush(backColor);

            //********Hintergrund zeichn

            graphics.FillRectangle(bgColorBrush, 0, 0, width, height);

            //************       Header

            graphics.DrawString(zusammen, font, color, position);



            // RotateImage returns a new bitmap in every case (a clone at 0 degrees), so disposing
            // bmp when this method ends leaves the returned image intact.
            return RotateImage(bmp, rotation, true, true, System.Drawing.Color.White);
        }

        static System.Drawing.Image ResizeImage(System.Drawing.Image imgToResize, System.Drawing.Size size)
        {
            int sourceWidth = imgToResize.Width;
            int sourceHeight = imgToResize.Height;

            float nPercent = 0;
            float nPercentW = 0;
            float nPercentH = 0;

            nPercentW = (float)size.Width / sourceWidth;
            nPercentH = (float)size.Height / sourceHeight;

            nPercent = System.Math.Min(nPercentW, nPercentH);

            int destWidth = (int)(sourceWidth * nPercent);
            int destHeight = (int)(sourceHeight * nPercent);

            System.Drawing.Bitmap b = new System.Drawing.Bitmap(destWidth, destHeight);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

            g.DrawImage(imgToResize, 0, 0, destWidth, destHeight);
            g.Dispose();

            return b;
        }



        /// <summary>
        /// Rotates inputImage about its center and returns a new bitmap. upsizeOk enlarges the
        /// canvas to the rotated bounding box. With upsizeOk false and clipOk true, the canvas
        /// keeps the original size and the corners are cut. With both false, the image is scaled
        /// down to fit inside the original size; 200×50 at 90 degrees then gets a scale of
        /// min(200/50, 50/200) = 0.25 on a 200×50 canvas.
        /// </summary>
        public static Bitmap RotateImage(Image inputImage, float angleDegrees, bool upsizeOk,
    bool clipOk, Color backgroundColor)
        {
            if (angleDegrees == 0f)
                return (Bitmap)inputImage.Clone(); // no transformations requested; this serves to make a clone

            int origWidth = inputImage.Width;
            int origHeight = inputImage.Height;

            int newWidth = origWidth;
            int newHeight = origHeight;
            float scaleFactor = 1f;

            if (upsizeOk || !clipOk)  // also meaning: if we maybe need more space...
            {
                double angleRadians = angleDegrees * Math.PI / 180d;

                double cos = Math.Abs(Math.Cos(angleRadians));
                double sin = Math.Abs(Math.Sin(angleRadians));
                // Bounding box of the turned rectangle: 200×50 at 30 degrees gives 200·0.866 +
                // 50·0.5 ≈ 198 wide and 200·0.5 + 50·0.866 ≈ 143 high.
                newWidth = (int)Math.Round(origWidth * cos + origHeight * sin);
                newHeight = (int)Math.Round(origWidth * sin + origHeight * cos);
            }

            if (!upsizeOk && !clipOk)
            {
                // we need to see entire image and not allowed to exceed original size...
                // so we need to scale the image down a bit to make it fit.
                scaleFactor = Math.Min(((float)origWidth) / newWidth, ((float)origHeight) / newHeight);

                newWidth = origWidth;
                newHeight = origHeight;
            }

            // Only a transparent background gets an alpha channel; any other color uses 24-bit RGB
            // and is painted over the whole canvas before drawing. Color equality also compares
            // the color's name, so an ARGB value built with FromArgb does not count as
            // Color.Transparent.
            Bitmap rotatedBmp = new Bitmap(newWidth, newHeight, backgroundColor == Color.Transparent ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb);

            // The source resolution is copied so the rotated bitmap keeps the same physical size
            // per pixel.
            rotatedBmp.SetResolution(inputImage.HorizontalResolution, inputImage.VerticalResolution);

            using (Graphics gfx = Graphics.FromImage(rotatedBmp))
            {
                gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;
                gfx.SmoothingMode = SmoothingMode.HighQuality;

                if (backgroundColor != Color.Transparent) gfx.Clear(backgroundColor);

                // Do the rotation by translating and rotating about the new center
                gfx.TranslateTransform(newWidth / 2f, newHeight / 2f);

                if (scaleFactor != 1f) gfx.ScaleTransform(scaleFactor, scaleFactor);

                gfx.RotateTransform(angleDegrees);

                // The transforms act on the drawn points in reverse order of the calls: the image
                // is first centered on the origin, then rotated, then scaled, then moved to the
                // canvas center.
                gfx.TranslateTransform(-origWidth / 2f, -origHeight / 2f);

                gfx.DrawImage(inputImage, 0, 0);
            }

            return rotatedBmp;
        }

        /// <summary>
        /// Apparent orientation used by FixPageBreaks to group pages into blocks.
        /// </summary>
        private enum PageOrientation
        {
            Portrait,
            Landscape
        }
    }
}
