using System;
using Microsoft.VisualBasic.CompilerServices;

namespace WordTest
{
    /// <summary>
    /// Word automation for one document: creates it in the word processor, shows it and watches
    /// its window until it is closed.
    /// </summary>
    public class wordlib
    {
        public string dokumentID;
        public string DokumentName;
        public bool CreateDoc;

        private Microsoft.Office.Interop.Word.Application objWord;
        private Microsoft.Office.Interop.Word.Document docWord;
        private ApplicationFileWatcher watcher;

        /// <summary>
        /// Starts the word processor and saves a new document as h:\tssettings\edoka\name.docx;
        /// false when that fails.
        /// </summary>
        public object Create_Dokument_Before_Fill(string name)
        {
            try
            {
                objWord = new Microsoft.Office.Interop.Word.Application();
                docWord = objWord.Documents.Add();
                docWord.SaveAs2(@"h:\tssettings\edoka\" + name + ".docx");
                return true;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return false;
            }
        }

        /// <summary>
        /// Shows the document and watches its window; when it is closed, its entry leaves
        /// Globals.Words.
        /// </summary>
        public void Dokument_Vervollstaendigen()
        {
            if (docWord == null)
                return;
            objWord.Visible = true;
            watcher = new ApplicationFileWatcher();
            watcher.ApplicationType = 1;
            watcher.Filename = docWord.Name;
            watcher.DocumentClosed += Dokument_Geschlossen;
            watcher.Start();
        }

        private void Dokument_Geschlossen()
        {
            watcher.Stopp();
            try
            {
                Globals.Words.Remove(DokumentName);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
        }
    }
}
