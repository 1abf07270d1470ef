/*
 * Converts a stored document to PDF and returns the PDF as a Base64 string. word_to_pdf loads the
 * document's Base64 content and looks up the ErstellungInOffice flag of its document type. It then
 * either hands the content to convert_word_to_pdf, which passes it through temporary files and a
 * Word instance, or asks DOCGEN.DocGet for a PDF directly. An empty result from the Word path
 * means the conversion failed.
 */
using System;
using Database;
using System.IO;
using Helper;
using Model;


namespace OnDocOffice
{

    public class OfficeToPDF
    {
 
        public string word_to_pdf(string dokumentid, string connectionstring ,string tempdir)
        {
            Database.DB DB = new Database.DB(connectionstring);
            clsdok dok = DB.GetDocumentAsBase64(dokumentid);

            // The join reads the type settings of this one document, and only erstellunginoffice
            // is read below. Rows[0] requires the query to find the document; otherwise an
            // exception reaches the caller.
            string sql = "SELECT dbo.dokumenttyp.ErstellungInOffice, isnull(vsconvertsf,0) as vsconvertsf FROM dbo.dokument INNER JOIN  dbo.dokumenttyp ON dbo.dokument.dokumenttypnr = dbo.dokumenttyp.dokumenttypnr where dbo.dokument.dokumentid=@dokumentid";
            DB.clear_parameter();
            DB.add_parameter("@dokumentid", dokumentid);
            DB.Get_Tabledata_Addvar(sql);
            bool erstellunginoffice = System.Convert.ToBoolean(DB.dsdaten.Tables[0].Rows[0]["erstellunginoffice"]);
            string pdf = "";

            // True sends the Base64 content loaded above through Word. False drops that content
            // and lets DocGet produce the PDF, whose content replaces dok.
            if (erstellunginoffice)
            {
                pdf = convert_word_to_pdf(ref  dok, tempdir,dokumentid);
            }
            else
            {
                DOCGEN.DocGet DocGet = new DOCGEN.DocGet(connectionstring);
                dok = DocGet.GetDocAsPDF(dokumentid); 
                DocGet = null;
                pdf = dok.dokument;
            }

            return pdf;
        }

        public string convert_word_to_pdf(ref clsdok dok, string tempdir, string dokumentid)
        {
            clsFileHelper FileHelper = new clsFileHelper();
            // tempdir is joined without a separator, so it must end with one. For example, tempdir
            // "tmp/", dokumentid "42" and extension ".docx" give "tmp/<timestamp>_42.docx" and the
            // PDF "tmp/<timestamp>_42.docx.pdf".
            string filename = tempdir + DateTime.Now.ToString("yyyyMMddhhmmss") + "_" + dokumentid + dok.extension;
            string filename_pdf=filename+ ".pdf"; 
            string result = "";
            Microsoft.Office.Interop.Word.Application WdApp = null;
            Microsoft.Office.Interop.Word.Document WdDoc= null;
            try
            {
                FileHelper.SaveBase64ToFile(dok.dokument, filename);
                WdApp = new Microsoft.Office.Interop.Word.Application();
                WdDoc = WdApp.Documents.Open(filename);

                WdApp.ActiveDocument.EmbedTrueTypeFonts = true;       
                WdDoc.EmbedTrueTypeFonts = true;

                // Exports the whole document as a print-optimized PDF with document properties and
                // structure tags. The PDF is not opened afterwards, gets no bookmarks and is not
                // PDF/A.
                WdDoc.ExportAsFixedFormat(filename_pdf,
                                      Microsoft.Office.Interop.Word.WdExportFormat.wdExportFormatPDF,
                                      false,
                                      Microsoft.Office.Interop.Word.WdExportOptimizeFor.wdExportOptimizeForPrint,
                                      Microsoft.Office.Interop.Word.WdExportRange.wdExportAllDocument,
                                      0,
                                      99,
                                      Microsoft.Office.Interop.Word.WdExportItem.wdExportDocumentContent,
                                      true,
                                      true,
                                      Microsoft.Office.Interop.Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks,
                                      true,
                                      true,
                                      false);


                WdDoc.Close(false, System.Type.Missing, System.Type.Missing);
                WdApp.Quit(false, System.Type.Missing, System.Type.Missing);

                // Clearing the references after Quit keeps the finally block from quitting a
                // second time, so it only quits when a step before this one threw.
                WdDoc = null;
                WdApp = null;

                // The PDF is read back only after Word has been closed.
                result=FileHelper.Base64FromFile( filename_pdf);             
            }
            catch
            {
                // Any failure, including a failed export, yields an empty string, so callers must
                // treat empty as failure.
                result = "";
            }
            finally
            {
                // A word processor left open by a failure is closed. Both temporary files are
                // removed whether the conversion worked or not, and delete errors are ignored.
                if (WdApp != null)
                    WdApp.Quit(false, System.Type.Missing, System.Type.Missing);
                try
                {
                    File.Delete(filename);
                }
                catch
                {
                }
                try
                {
                    File.Delete(filename_pdf);
                }
                catch
                {
                }
            }

            return result;
        }
    }
}
