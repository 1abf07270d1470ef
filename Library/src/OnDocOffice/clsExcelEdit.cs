/*
 * Fills an Excel workbook template with document values and opens a workbook for editing, running
 * any macros stored for the document. Both paths start their own Excel instance through
 * Start_Application and keep it in the shared excel and workBook fields. The generation path
 * writes the Base64 template to a temp file, fills its named ranges, adds barcode cells, runs the
 * stored macros, saves the file and returns it as Base64. The workbook is then reopened visibly,
 * and Excel is never quit here.
 */
using System;
using System.Data;
using Excel = Microsoft.Office.Interop.Excel;
using Database;
using System.Linq;
using Microsoft.VisualBasic;
using System.Data.SqlClient;
using Model;
using Logging;
using Helper;

namespace OnDocOffice
{
    public class clsExcelEdit
    {
        /// <summary>
        /// Set by Start_Application and used by the methods that follow it; each public workflow
        /// sets it back to null when it finishes.
        /// </summary>
        public Excel.Application excel;
        public string connectstring { get;set; }
        public string filename { get; set; }
        public string dokumentid { get; set; }
        /// <summary>
        /// Holds the workbook that the current workflow opened, so the later steps of that workflow
        /// act on the same file.
        /// </summary>
        Excel.Workbook workBook = null;
        public string resturi = "", apikey ="";

        public clsExcelEdit(string connectstring, string filename, string dokumentid)
        {
            this.connectstring = connectstring;
            this.filename = filename;
            this.dokumentid = dokumentid;
        }

        /// <summary>
        /// Returns false when the Excel instance can't be created; excel then keeps its earlier
        /// value.
        /// </summary>
        public bool Start_Application()
        {
            bool retVal = false;
            try
            {
                excel = new Excel.Application();
                // ByUI makes macro security follow the user's Excel setting rather than forcing
                // macros on or off.
                excel.AutomationSecurity = Microsoft.Office.Core.MsoAutomationSecurity.msoAutomationSecurityByUI;

                retVal = true;
            }
            catch
            {
                retVal = false;
            }

            return retVal;

        }
        public void Edit_Document(bool runmacros)
        {
            Start_Application();
            // The workbook is opened from the path given to the constructor.
            workBook = excel.Workbooks.Open(filename);
            excel.Visible = true;


            if (runmacros == true)
            {
                Logging.Logging.Debug("Makros auslesen", "Edit_Document", dokumentid);
                DB db = new DB(connectstring);
                // Loads this document's macro rows in reihenfolge order, so they run in that
                // order. Doubling apostrophes keeps the id inside the SQL string literal.
                db.Get_Tabledata("Select * from ondoc_macros where dokumentid='" + (dokumentid ?? "").Replace("'", "''") + "'  order by reihenfolge");
                foreach (DataRow r in db.dsdaten.Tables[0].Rows)
                {
                    try
                    {
                        
                        Logging.Logging.Debug("Makro ", "Edit_Document", r[0].ToString());
                        // Column 0 holds the macro name that Excel.Run calls. A failing macro is
                        // logged and the loop goes on with the next one.
                        excel.Run(r[0].ToString());
                    }
                    catch (Exception ex)
                    {
                        Logging.Logging.Debug("MakroError ", "Edit_Document",ex.Message);
                        string err = ex.Message;
                    }
                }
            }

            bool result = IsDocumentClosed(excel, workBook);
            workBook = null;
            // Only the references are cleared, and Excel isn't quit, so the workbook stays open
            // for the user.
            excel = null;          
        }

        public void Control_Word(string dokumentid,string filename,string application)
        {
        }
        /// <summary>
        /// Matches by FullName (the full path) against every workbook open in the instance. It
        /// returns false as soon as one matches, otherwise true.
        /// </summary>
        static bool IsDocumentClosed(Excel.Application excelApp, Excel.Workbook workBook)
        {
            foreach (Excel.Workbook workBookIterator in excelApp.Workbooks)
            {
                if (workBookIterator.FullName == workBook.FullName)
                {
                    return (false);
                }
            }
            return (true);
        }
        public void run_macros()
        {

        }

        public bool IsNumeric(string value)
        {
            // True only if every character is a Unicode digit. An empty string yields true because
            // All has no element to reject.
            return value.All(char.IsNumber);
        }
        /// <summary>
        /// Keeps only the digits, pads them to an even count and maps each pair to one character.
        /// Example: "A123" gives "123", then "0123", then the pairs 01 and 23, which become chars
        /// 34 and 56.
        /// </summary>
        public string Bar25I(string BarTextIn)
        {
            string retVal = null;
            string BarCode = "";
            string BarNum = "";
            Int64 BarVal = 0;
            string bar25I = "";

            BarCode = "";
            BarTextIn = BarTextIn.Trim();
            BarNum = "";

            for (int i = 1; i <= BarTextIn.Length; i++)
            {
                if (IsNumeric(BarTextIn.Substring(i - 1, 1)))
                {
                    BarNum = BarNum + BarTextIn.Substring(i - 1, 1);
                }
            }
            if (BarNum.Length % 2 == 1)
            {
                // A leading zero is added so the digits split into whole pairs, e.g. "123" becomes
                // "0123".
                BarNum = "0" + BarNum;
            }

            for (int i = 1; i <= BarNum.Length; i += 2)
            {
                BarVal = Convert.ToInt32(BarNum.Substring(i - 1, 2));
                if (BarVal < 90)
                {
                    // Pairs 00 to 89 map to chars 33 to 122. Pairs 90 to 99 map to 161 to 170,
                    // e.g. 95 + 71 = 166.
                    BarCode = BarCode + (char)(BarVal + 33);
                }
                else
                {
                    BarCode = BarCode + (char)(BarVal + 71);
                }
            }

            // The encoded characters are wrapped in braces, and a trailing space is appended.
            bar25I = "{" + BarCode + "} ";

            retVal = bar25I;

            return retVal;
        }
        /// <summary>
        ///  Umwandlung String von Word in Excel
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public string convert_excel(string x)
        {
            string retVal = x;
            string s = retVal;

            // First pass: each carriage return becomes '#', and a line feed right after it is
            // dropped. Example: "a\r\nb\rc" becomes "a#b#c".
            int ti_pos = Strings.InStr(s, Strings.Chr(13).ToString(), CompareMethod.Binary);
            while (ti_pos > 0)
            {
                retVal = Strings.Left(retVal, ti_pos - 1) + "#" + Strings.Right(retVal, Strings.Len(retVal) - ti_pos);

                var ti = Strings.Mid(retVal, ti_pos + 1, 1);

                if (ti == Strings.Chr(10).ToString())
                {
                    // Keeps the text up to and including the new '#', and skips the line feed that
                    // follows it.
                    retVal = Strings.Left(retVal, (int)ti_pos) + Strings.Right(retVal, Strings.Len(retVal) - (ti_pos + 1));
                }


                ti_pos = Strings.InStr(retVal, Strings.Chr(13).ToString(), CompareMethod.Binary);
            }

            // Second pass: every '#' becomes a line feed, so "a#b#c" ends as "a\nb\nc". A '#' that
            // was already in the input becomes a line feed too.
            ti_pos = Strings.InStr(retVal, "#", CompareMethod.Binary);
            while (ti_pos > 0)
            {
                retVal = Strings.Left(retVal, ti_pos - 1) + Strings.Chr(10) + Strings.Right(retVal, Strings.Len(retVal) - ti_pos);
                ti_pos = Strings.InStr(retVal, "#", CompareMethod.Binary);
            }

            return retVal;
        }

        /// <summary>
        /// The file is named prefix + dokumentid parameter + extension in tempdir, and
        /// dok.dokumentname receives the same name without the directory. this.dokumentid is taken
        /// from docdata instead.
        /// </summary>
        public string Generate_Excel_in_Office(ref clsDocData docdata, ref clsdok dok, string vorlage,string connectionstring,string tempdir,string dokumentid,string apptype,string extension, int OfficeSleep, int bookmarks_docio)
        {

            connectstring = connectionstring;
            this.dokumentid = docdata.Dokumentid;
            string file = tempdir+dokumentid+"."+ extension;
            file = tempdir + docdata.prefix + dokumentid + "." + extension;  // Änderung --> dokumentname mit Prefix
            dok.dokumentname = docdata.prefix + dokumentid + "." + extension;

            bool gefunden = false;
            int zeile = 0;
            int i = 0;
            clsFileHelper fh = new clsFileHelper();

            // The template arrives as Base64 and must be written to disk before Excel can open it.
            fh.SaveBase64ToFile(vorlage, file);

            // Office-Anwendung oeffnen

            Start_Application();

            workBook = excel.Workbooks.Open(file);



            // Each sheet is activated, then every value is tried against the workbook-level names.
            // A name that can't be selected on the active sheet throws, and the empty catch skips
            // it.
            foreach (Excel.Worksheet w in workBook.Sheets)
            {
                w.Activate();
                
                foreach (clsDocValue d in docdata.DocValues)
                {
                    try
                    {
                        
                        Logging.Logging.Debug("Excel: " + d.FieldName+" / "+d.Value, "OnDocOffice", "");
                        // Cursor entries are only selected and never written.
                        if (d.TMBeginn == "TGEDKCursor" || d.TMBeginn == "TGEDKCursorB" || d.FieldName== "TGEDKCursor" || d.FieldName == "TGEDKCursorB")
                        {
                            try
                            {
                                ((Excel._Application)excel).get_Range(workBook.Names.Item(d.FieldName, Type.Missing, Type.Missing).NameLocal, Type.Missing).Select();
                                gefunden = true;
                                zeile = i;
                            }
                            catch
                            {
                            }
                        }
                        else
                        {
                            ((Excel._Application)excel).get_Range(workBook.Names.Item(d.FieldName, Type.Missing, Type.Missing).NameLocal, Type.Missing).Select();
                            // The text is written through FormulaR1C1, so a value starting with
                            // '=' is evaluated as an R1C1 formula. Line breaks are first converted
                            // to Excel's line feed.
                            excel.ActiveCell.FormulaR1C1 = convert_excel(d.Value);
                        }
                    }
                    catch
                    {
                    }
                }

                // i counts sheets, and it keeps counting through the second loop.
                i++;

            }


            // A second pass selects only the cursor names, so that after all values are written
            // the cursor range is what stays selected.
            foreach (Excel.Worksheet w in workBook.Sheets)
            {
                w.Activate();
                foreach (clsDocValue d in docdata.DocValues)
                {
                    try
                    {
                        if (d.TMBeginn == "TGEDKCursor" || d.TMBeginn == "TGEDKCursorB" || d.FieldName == "TGEDKCursor" || d.FieldName == "TGEDKCursorB")
                        {
                            try
                            {
                                ((Excel._Application)excel).get_Range(workBook.Names.Item(d.FieldName, Type.Missing, Type.Missing).NameLocal, Type.Missing).Select();
                                gefunden = true;
                                zeile = i;
                            }
                            catch
                            {
                            }
                        }
                    }
                    catch
                    {
                    }
                }

                i++;

            }

            if (docdata.Barcode)
            {
                // Needs dokumentid to have at least 22 characters, or Substring throws. The 16
                // characters from index 6 are reduced to their digits before encoding.
                string barcodeText = Bar25I(dokumentid.Substring(6, 16));

                foreach (Excel.Worksheet w in workBook.Sheets)
                {
                    w.Activate();

                    // Names is a 1-based COM collection, so Count runs from 1 to Names.Count.
                    for (int Count = 1; Count <= workBook.Names.Count; Count++)
                    {
                        string name = workBook.Names.Item((object)Count).NameLocal;

                        // Names beginning with TGEDKBC receive the barcode glyphs. The font is set
                        // afterwards, because the glyphs only render as a barcode in
                        // docdata.barcode_font. A name on another sheet can't be selected here; it
                        // is filled when its sheet is active.
                        try
                        {
                            if (name.StartsWith("TGEDKBC", StringComparison.Ordinal))
                            {

                                ((Excel._Application)excel).get_Range(excel.Names.Item(name, Type.Missing, Type.Missing).NameLocal).Select();
                                excel.ActiveCell.FormulaR1C1 = barcodeText;
                                try
                                {
                                    ((dynamic)excel.Selection).Characters.Font.Name = docdata.barcode_font;
                                }
                                catch
                                {
                                }
                            }
                            else if (name.StartsWith("TGEDKAR", StringComparison.Ordinal))
                            {
                                ((Excel._Application)excel).get_Range(excel.Names.Item(name, Type.Missing, Type.Missing).NameLocal).Select();
                                // Names beginning with TGEDKAR receive docdata.barcode_zusatz,
                                // with its line breaks converted.
                                excel.ActiveCell.FormulaR1C1 = convert_excel(docdata.barcode_zusatz);
                            }
                        }
                        catch
                        {
                        }
                    }



                }
            }

            // DB scripts to load
            DB db = new DB(connectstring);
            // Same ordered macro query as in Edit_Document. Here the macros run on the filled
            // workbook before it is saved, so their changes are part of the returned file.
            db.Get_Tabledata("Select * from ondoc_macros where dokumentid='" + (dokumentid ?? "").Replace("'", "''") + "'  order by reihenfolge");
            foreach (DataRow r in db.dsdaten.Tables[0].Rows)
            {
                try
                {
                    Logging.Logging.Debug("Makro ", "Create", r[0].ToString());
                    excel.Run(r[0].ToString());
                }
                catch (Exception ex)
                {
                    Logging.Logging.Debug("MakroError ", "Create", ex.Message);
                    string err = ex.Message;
                }
            }
            db = null;
            // The save and close must come before Base64FromFile, so that the returned content
            // includes all the edits.
            workBook.Save();
            ((Excel._Workbook)workBook).Close();
            workBook = null;

            string retVal = null;
            retVal = fh.Base64FromFile(file);

            // The saved file is reopened in the same instance and made visible to the user. The
            // reference is then released, and Excel keeps running.
            excel.Workbooks.Open(file);
            excel.Visible = true;

            excel = null;
            Logging.Logging.Debug("Generierung abgeschlossen", "clsOffice", dokumentid);
            return retVal;
        }


    }
}
