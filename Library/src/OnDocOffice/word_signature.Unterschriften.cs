using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace OnDocOffice
{
    public partial class word_signature
    {
        /// <summary>
        /// An empty imagepath places nothing. The picture is anchored at the bookmark in the
        /// document that sign_doc keeps, sized width by height, moved by posleft and postop from
        /// the anchor and put behind the text; type is not read here.
        /// </summary>
        public void insert_unterschrift(string bookmark, string imagepath, int posleft, int postop, int width, int height, int type)
        {
            if (imagepath == "")
            {
            }
            else
            {
                Microsoft.Office.Interop.Word.Range anchor = docWord.Bookmarks[bookmark].Range;
                Microsoft.Office.Interop.Word.Shape shape = docWord.Shapes.AddPicture(imagepath, false, true, posleft, postop, width, height, anchor);
                // The size comes from the database, so the picture's own proportions are not kept.
                shape.LockAspectRatio = MsoTriState.msoFalse;
                shape.Width = width;
                shape.Height = height;
                shape.WrapFormat.Type = Microsoft.Office.Interop.Word.WdWrapType.wdWrapBehind;
                // The name built from the bookmark lets remove_unterschriften find it again.
                shape.Name = "Unterschrift_" + bookmark;
            }
        }

        /// <summary>
        /// Deletes every shape of the active document whose name marks it as a placed signature.
        /// </summary>
        public void remove_unterschriften(ref Microsoft.Office.Interop.Word.Application word, string filename)
        {
            // Deleting shifts the later shapes down, so the shapes are walked from the end.
            for (int i = word.ActiveDocument.Shapes.Count; i >= 1; i--)
            {
                Microsoft.Office.Interop.Word.Shape shape = word.ActiveDocument.Shapes[i];
                if (shape.Name.StartsWith("Unterschrift_"))
                {
                    shape.Delete();
                }
            }
        }
    }
}
