/*
 * Places signature images into a Syncfusion WordDocument at its signature bookmarks. sign_docsf
 * gets position rows from sp_signatureposition for the document type, document, machine and page
 * count, and collects the left and right signature bookmarks. For each bookmark it takes offset
 * and size from the row with the same name and calls insert_unterschriftsf with the left or right
 * image path. insert_unterschriftsf anchors a rectangle behind the text at the bookmark's
 * paragraph and puts the scaled picture inside it. The document is changed in place; this code
 * does not save it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;

namespace OnDocOffice
{
    public class word_signaturesf
    {
        private string ConnectionString = "";

        public word_signaturesf(string connectionstring)
        {
            ConnectionString = connectionstring;
        }

        /// <summary>
        /// Returns false when the bookmark loop throws, for example when a position column holds
        /// NULL, which Convert.ToInt32 cannot convert. Failures inside a single insert are
        /// swallowed and still give true. An exception from the database call happens before the
        /// try and reaches the caller.
        /// </summary>
        public bool sign_docsf(ref Syncfusion.DocIO.DLS.WordDocument document, string imagepath_ul, string imagepath_ur, string dokumentid, string dokumenttypnr, int pages = 0)
        {
            Logging.Logging.Debug("Sign_Doc", "OnDoc", dokumentid);
            Database.DB DB = new(ConnectionString);
            DB.clear_parameter();
            DB.add_parameter("@dokumenttypnr", dokumenttypnr.ToString());
            DB.add_parameter("@officeversion", "2016");
            DB.add_parameter("@machinname", System.Environment.MachineName);
            DB.add_parameter("dokumentid", dokumentid);
            DB.add_parameter("pages", pages.ToString());
            DB.Get_Tabledata("sp_signatureposition", true, false);
            // The first result table supplies the columns bookmark, posleft, postop, width, height
            // and type, which are matched by name below.
            DataTable data = DB.dsdaten.Tables[0];
            DB = null;

            // Positionen werden aus der DB geholt wenn ein Unternehmen spezielle Positions braucht

            int width = 0;
            // These values are not reset for each bookmark. A bookmark without a matching row
            // reuses the previous bookmark's values, and if no earlier bookmark matched it gets
            // size 0 by 0 at offset 0 with type 1.
            int height = 0;
            int posleft = 0;
            int postop = 0;
            int type = 1;

            try
            {
                List<string> Bookmarks = new();
                // Bookmarks suchen (die die eine Unterschrift enthalten)
                foreach (Syncfusion.DocIO.DLS.Bookmark b in document.Bookmarks)
                {
                    // A name is collected when it contains one of the left patterns or equals the
                    // exact TGEDK name; the right side works the same way.
                    if (b.Name.Contains("VornameNameLinks") || b.Name.Contains("UnterschriftLinks") || b.Name == "TGEDKVornameNameL")
                    {
                        Bookmarks.Add(b.Name);
                    }

                    if (b.Name.Contains("VornameNameRechts") || b.Name.Contains("UnterschriftRechts") || b.Name == "TGEDKVornameNameR")
                    {
                        Bookmarks.Add(b.Name);
                    }
                }


                // nur die aus dem Word übernehmen wo Unterschriften enthalten sind
                Bookmarks.Sort();
                // After sorting, signatures are inserted in alphabetical order of bookmark names,
                // not in document order.
                foreach (string bookmark in Bookmarks)
                {
                    if (bookmark.Contains("VornameNameLinks") || bookmark.Contains("UnterschriftLinks") || bookmark == "TGEDKVornameNameL")
                    {
                        foreach (DataRow row in data.Rows)
                        {
                            // Case is ignored because both sides are upper-cased; if several rows
                            // match, the last one wins.
                            if (bookmark.ToUpper() == row["bookmark"].ToString().ToUpper())
                            {
                                posleft = System.Convert.ToInt32(row["posleft"]);
                                postop = System.Convert.ToInt32(row["postop"]);
                                width = System.Convert.ToInt32(row["width"]);
                                height = System.Convert.ToInt32(row["height"]);
                                type = System.Convert.ToInt32(row["type"]);
                            }
                        }
                        // Each insert has its own try, so a failing bookmark does not stop the
                        // remaining ones.
                        try
                        {
                            insert_unterschriftsf(ref document, bookmark, imagepath_ul, posleft, postop, width, height, type);
                        }
                        catch
                        {
                        }
                    }

                    if (bookmark.Contains("VornameNameRechts") || bookmark.Contains("UnterschriftRechts") || bookmark == "TGEDKVornameNameR")
                    {
                        foreach (DataRow row in data.Rows)
                        {
                            if (bookmark.ToUpper() == row["bookmark"].ToString().ToUpper())
                            {
                                Logging.Logging.Debug(bookmark.ToUpper() + "," + row["bookmark"].ToString().ToUpper(), "OnDoc");
                                posleft = System.Convert.ToInt32(row["posleft"]);
                                postop = System.Convert.ToInt32(row["postop"]);
                                width = System.Convert.ToInt32(row["width"]);
                                height = System.Convert.ToInt32(row["height"]);
                                type = System.Convert.ToInt32(row["type"]);
                            }
                        }
                        try
                        {
                            insert_unterschriftsf(ref document, bookmark, imagepath_ur, posleft, postop, width, height, type);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

                Logging.Logging.Debug("Ende Sign_Doc", "OnDoc", dokumentid);
                return true;
            }
            catch (Exception ex)
            {
                Logging.DocLog.Error("Signaturen konnten nicht eingefügt werden", "OnDocOffe", dokumentid, "", ex.Message);
                return false;
            }
        }

        public void insert_unterschriftsf(ref Syncfusion.DocIO.DLS.WordDocument document, string bookmark, string imagepath, int l, int t, int w, int h, int type)
        {
            // An empty path means no image for that side and leaves the document unchanged.
            if (imagepath == "")
            {
            }
            else
            {
                Syncfusion.DocIO.DLS.BookmarksNavigator bookmark_nav = new(document);
                Syncfusion.DocIO.DLS.Bookmark b = document.Bookmarks[bookmark];

                // The shape is appended to the paragraph holding the bookmark start, so its base
                // position comes from that paragraph, not the exact bookmark location.
                Syncfusion.DocIO.DLS.Shape shape = ((Syncfusion.DocIO.DLS.ParagraphItem)b.BookmarkStart).OwnerParagraph.AppendShape(Syncfusion.DocIO.DLS.AutoShapeType.Rectangle, w, h);

                // Zero margins let the picture fill the w by h frame exactly.
                shape.TextFrame.InternalMargin.Top = 0;
                shape.TextFrame.InternalMargin.Left = 0;
                shape.TextFrame.InternalMargin.Bottom = 0;
                shape.TextFrame.InternalMargin.Right = 0;

                Syncfusion.DocIO.DLS.IWParagraph paragraph = shape.TextBody.AddParagraph();

                shape.WrapFormat.TextWrappingStyle =  Syncfusion.DocIO.DLS.TextWrappingStyle.Behind;
                shape.LineFormat.DashStyle = Syncfusion.DocIO.LineDashing.Solid;
                // A solid white outline hides the rectangle border on a white page.
                shape.LineFormat.Color = System.Drawing.Color.White;
                shape.WrapFormat.AllowOverlap = true;
                // Subtracting t * -1 adds t. With a starting position of 0, t = 15 moves the shape
                // 15 down and l = 20 moves it 20 right, both relative to the anchor.
                shape.VerticalPosition = shape.VerticalPosition - t * -1;
                shape.HorizontalPosition = shape.HorizontalPosition + l;

                shape.WrapFormat.TextWrappingStyle = Syncfusion.DocIO.DLS.TextWrappingStyle.Behind;
                // Image.FromFile loads the file, so it must exist; the picture is then sized to
                // the same w by h as the shape.
                Syncfusion.DocIO.DLS.IWPicture picture = paragraph.AppendPicture(Image.FromFile(imagepath));
                picture.Width = w;
                picture.Height = h;
                // Naming the shape Unterschrift_ plus the bookmark name gives each inserted
                // signature its own findable name.
                shape.Name = "Unterschrift_" + bookmark;
                picture = null;
            }
        }
    }
}
