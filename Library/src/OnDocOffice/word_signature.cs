using System;
using System.Data;
using System.Reflection;
using System.Threading;
using MsoTriState = Microsoft.Office.Core.MsoTriState;

namespace OnDocOffice
{
    /// <summary>
    /// Klasse zur Unterschriften 
    /// </summary>
    public partial class word_signature
    {
        /// <summary>
        /// Set by sign_doc and used by insert_unterschrift, so sign_doc must run before any
        /// insertion.
        /// </summary>
        private Microsoft.Office.Interop.Word.Document docWord;
        private Microsoft.Office.Interop.Word.Application word;

        public string MachinName { get; set; } = "";

        public bool O365 { get; set; } = false;
        /// <summary>
        /// Remembers that sign_doc lifted protection from the document it signs, so it can be
        /// restored afterwards.
        /// </summary>
        private bool is_protected = false;

        private string ConnectionString = "";

        public word_signature(string connectionstring)
        {
            ConnectionString = connectionstring.Trim();
        }




        /// <summary>
        /// Unterschriften werden in das aktive Dokument eingefügt
        /// </summary>
        public bool sign_doc(ref Microsoft.Office.Interop.Word.Application word, string imagepath_ul, string imagepath_ur, string dokumentid, string dokumenttypnr, int pages = 0)
        {
            Logging.Logging.Debug("Sign_Doc", "OnDoc", dokumentid);

            docWord = word.ActiveDocument;
            this.word = word;
        
            Database.DB DB = new(ConnectionString);
            DB.clear_parameter();
            DB.add_parameter("@dokumenttypnr", dokumenttypnr.ToString());
            DB.add_parameter("@officeversion", "2016");
            DB.add_parameter("@machinname", System.Environment.MachineName);
            DB.add_parameter("dokumentid", dokumentid);
            DB.add_parameter("pages", pages.ToString());
            DB.Get_Tabledata("sp_signatureposition", true, false);
            DataTable data = DB.dsdaten.Tables[0];
            DB = null;




            // Word im Protected zustand, dann muss ein unprotect gemacht werden manch folgt nach dem unterschreiben ein unprotect und wir knnen die position wegbekommen die sich wohl beim protect gerechnet werden 

            // Word im Protected zustand, dann muss ein unprotect gemacht werden manch folgt nach dem unterschreiben ein unprotect und wir knnen die position wegbekommen die sich wohl beim protect gerechnet werden 

            Thread.Sleep(1000);

            int width = 0;
            int height = 0;
            int posleft = 0;
            int postop = 0;
            int type = 1;
            is_protected = false;
            if (word.ActiveDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
            {
                // Editing needs an unprotected document. The same password is used when protection
                // is restored.
                word.ActiveDocument.Unprotect("Australia");
                is_protected = true;
            }

            try
            {
                // Resets the defaults, so an unmatched first bookmark gets zero size and position.
                width = 0;
                height = 0;
                posleft = 0;
                postop = 0;
                type = 1;

                System.Collections.Generic.List<string> Bookmarks = new System.Collections.Generic.List<string>();
                // Bookmarks suchen (die die eine Unterschrift enthalten)
                foreach (Microsoft.Office.Interop.Word.Bookmark b in docWord.Bookmarks)
                {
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
                foreach (var bookmark in Bookmarks)
                {
                    if (bookmark.Contains("VornameNameLinks") || bookmark.Contains("UnterschriftLinks") || bookmark == "TGEDKVornameNameL")
                    {
                        foreach (DataRow row in data.Rows)
                        {
                            // The last matching row wins, and a bookmark without a row reuses the
                            // values from the previous bookmark.
                            if (bookmark.ToUpper() == row["bookmark"].ToString().ToUpper())
                            {
                                posleft = System.Convert.ToInt32(row["posleft"]);
                                postop = System.Convert.ToInt32(row["postop"]);
                                width = System.Convert.ToInt32(row["width"]);
                                height = System.Convert.ToInt32(row["height"]);
                                type = System.Convert.ToInt32(row["type"]);
                            }
                        }
                        insert_unterschrift(bookmark, imagepath_ul, posleft, postop, width, height, type);
                    }

                    if (bookmark.Contains("VornameNameRechts") || bookmark.Contains("UnterschriftRechts") || bookmark == "TGEDKVornameNameR")
                    {
                        foreach (DataRow row in data.Rows)
                        {
                            if (bookmark.ToUpper() == row["bookmark"].ToString().ToUpper())
                            {
                                posleft = System.Convert.ToInt32(row["posleft"]);
                                postop = System.Convert.ToInt32(row["postop"]);
                                width = System.Convert.ToInt32(row["width"]);
                                height = System.Convert.ToInt32(row["height"]);
                                type = System.Convert.ToInt32(row["type"]);
                            }
                        }
                        insert_unterschrift(bookmark, imagepath_ur, posleft, postop, width, height, type);
                    }
                }

                // Protection comes back as form fields only, whatever type was set before. A
                // failure is ignored so signing still reports success.
                if (is_protected)
                {
                    try
                    {
                        word.ActiveDocument.Protect(Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyFormFields, true, "Australia");
                    }
                    catch
                    {
                    }
                }

                Thread.Sleep(1000);
                Logging.Logging.Debug("Ende Sign_Doc", "OnDoc", dokumentid);
                return true;
            }
            catch (Exception ex)
            {
                Logging.DocLog.Error("Signaturen konnten nicht eingefügt werden", "OnDocOffe", dokumentid, "", ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Entfernen der Unterschriften
        /// </summary>
        public bool remove_unterschriften_synfusion(string filename)
        {
            Logging.Logging.Debug("Unterschriften entfernen (Syncfusion)", "OnDoc", filename);
            bool is_protected = false;
            Microsoft.Office.Interop.Word.Application word = new Microsoft.Office.Interop.Word.Application();

            try
            {
                // Marking the normal template as saved stops Quit from asking to save it.
                word.NormalTemplate.Saved = true;

                word.Documents.Open(filename, Missing.Value, Missing.Value, Missing.Value, Missing.Value
                                                     , Missing.Value, Missing.Value, Missing.Value, Missing.Value
                                                     , Missing.Value, Missing.Value, Missing.Value, Missing.Value
                                                     ,  Missing.Value, Missing.Value);

                //Word im Protected zustand, dann muss ein unprotect gemacht werden manch folgt nach dem unterschreiben ein unprotect und wir knnen die position wegbekommen die sich wohl beim protect gerechnet werden 

                //Word im Protected zustand, dann muss ein unprotect gemacht werden manch folgt nach dem unterschreiben ein unprotect und wir knnen die position wegbekommen die sich wohl beim protect gerechnet werden 
                if (word.ActiveDocument.ProtectionType != Microsoft.Office.Interop.Word.WdProtectionType.wdNoProtection)
                {
                    word.ActiveDocument.Unprotect("Australia");
                    is_protected = true;
                }

                // Runs while protection is lifted, because removal edits the document.
                remove_unterschriften(ref word, filename);

                if (is_protected)
                {
                    try
                    {
                        word.ActiveDocument.Protect(Microsoft.Office.Interop.Word.WdProtectionType.wdAllowOnlyFormFields, true, "Australia");
                    }
                    catch
                    {
                    }
                }

                // The save comes after protection is restored, so the file is stored protected again.
                word.ActiveDocument.Save();
                word.ActiveDocument.Close(Missing.Value, Missing.Value, Missing.Value);
            }
            finally
            {
                // Quitting without saving closes the extra instance started above, also when
                // opening or removing failed.
                word.Quit(false, Missing.Value, Missing.Value);
            }
            word = null;
            Thread.Sleep(1000);
            Logging.Logging.Debug("Ende Unterschriften entfernen (Syncfusion)", "OnDoc", filename);
            return true;
        }
    }
}
