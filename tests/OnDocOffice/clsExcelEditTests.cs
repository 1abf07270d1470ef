/*
 * Tests clsExcelEdit. Workbooks are built in memory with defined names pointing at cells, then
 * filled through Generate_Excel_in_Office or reopened by Edit_Document, and checked with the Open
 * XML SDK. Macro rows are stored for the document with their run order, and the names recorded in
 * the shared MacrosRun list show which macros ran and in what order. Bar25I and convert_excel are
 * checked on literal strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Model;
using OnDocOffice;
using Xunit;
using SpreadsheetML = DocumentFormat.OpenXml.Spreadsheet;

namespace Tests.OnDocOffice
{
    public class clsExcelEditTests
    {
        /// <summary>A workbook with the sheets Tabelle1 and Tabelle2 and these defined names (name, cell, on Tabelle1 unless it names its sheet).</summary>
        private static byte[] Template(params string[] names)
        {
            var stream = new MemoryStream();
            using (var book = SpreadsheetDocument.Create(stream, DocumentFormat.OpenXml.SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbook = book.AddWorkbookPart();
                WorksheetPart sheet = workbook.AddNewPart<WorksheetPart>(), second = workbook.AddNewPart<WorksheetPart>();
                sheet.Worksheet = new SpreadsheetML.Worksheet(new SpreadsheetML.SheetData());
                second.Worksheet = new SpreadsheetML.Worksheet(new SpreadsheetML.SheetData());
                var definedNames = new SpreadsheetML.DefinedNames();
                for (int i = 0; i < names.Length; i += 2)
                    definedNames.AppendChild(new SpreadsheetML.DefinedName((names[i + 1].Contains("!") ? "" : "Tabelle1!") + names[i + 1]) { Name = names[i] });
                workbook.Workbook = new SpreadsheetML.Workbook(
                    new SpreadsheetML.Sheets(new SpreadsheetML.Sheet { Name = "Tabelle1", SheetId = 1, Id = workbook.GetIdOfPart(sheet) },
                        new SpreadsheetML.Sheet { Name = "Tabelle2", SheetId = 2, Id = workbook.GetIdOfPart(second) }),
                    definedNames);
            }
            // Read after the using block so that the package has been written to the stream.
            return stream.ToArray();
        }

        private static SpreadsheetML.Cell Cell(SpreadsheetDocument book, string reference) =>
            book.WorkbookPart.WorksheetParts.SelectMany(p => p.Worksheet.Descendants<SpreadsheetML.Cell>()).FirstOrDefault(c => c.CellReference == reference);

        private static List<string> MacrosFor(string id, Action run)
        {
            // Zweites gets order 2 but is inserted first, so running macros in insertion order
            // would fail; the id suffix tells this test's macros apart from other tests' entries
            // in the shared list.
            TestDatabase.Execute("insert into ondoc_macros (makroname, dokumentid, reihenfolge) values (@p0, @p1, 2), (@p2, @p1, 1)", "Zweites" + id, id, "Erstes" + id);
            run();
            lock (Microsoft.Office.Interop.Excel.Application.MacrosRun)
                return Microsoft.Office.Interop.Excel.Application.MacrosRun.Where(m => m.EndsWith(id)).ToList();
        }

        [Fact]
        public void Generate_fills_the_names_the_barcode_and_runs_the_macros_in_order()
        {
            string id = TestDatabase.AddDocument(TestDatabase.AddType(true), new byte[0], ".xlsx");
            var docdata = new clsDocData
            {
                Dokumentid = id,
                Barcode = true,
                barcode_zusatz = "Zusatz",
                DocValues = new List<clsDocValue>
                {
                    new clsDocValue { FieldName = "Fehlt", Value = "nirgends" },
                    new clsDocValue { FieldName = "Name", Value = "Müller" },
                    new clsDocValue { FieldName = "Adresse", Value = "Strasse 1\r\n8000 Zürich" },
                },
            };
            var dok = new clsdok("", "", "", "");
            string tempdir = TestDatabase.NewFolder();
            string result = null;

            List<string> macros = MacrosFor(id, () => result = new clsExcelEdit(TestDatabase.ConnectionString, "", id).Generate_Excel_in_Office(
                ref docdata, ref dok, Convert.ToBase64String(Template("Name", "B2", "Adresse", "B3", "TGEDKBC1", "Tabelle2!A10", "TGEDKAR1", "A11")),
                TestDatabase.ConnectionString, tempdir, id, "Excel", "xlsx", 0, 0));

            Assert.Equal(new[] { "Erstes" + id, "Zweites" + id }, macros);
            Assert.Equal(id + ".xlsx", dok.dokumentname);
            using (var book = SpreadsheetDocument.Open(new MemoryStream(Convert.FromBase64String(result)), false))
            {
                Assert.Equal("Müller", Cell(book, "B2").InnerText);
                Assert.Equal("Strasse 1\n8000 Zürich", Cell(book, "B3").InnerText);
                SpreadsheetML.Cell barcode = Cell(book, "A10");
                // The id is 100000 followed by 16 digits, so Substring(6, 16) is those 16 digits.
                Assert.Equal(new clsExcelEdit("", "", "").Bar25I(id.Substring(6, 16)), barcode.InnerText);
                // The cell's style index picks a cell format, whose FontId picks the font whose
                // name must be barcode_font.
                var format = (SpreadsheetML.CellFormat)book.WorkbookPart.WorkbookStylesPart.Stylesheet.CellFormats.ElementAt((int)barcode.StyleIndex.Value);
                var font = (SpreadsheetML.Font)book.WorkbookPart.WorkbookStylesPart.Stylesheet.Fonts.ElementAt((int)format.FontId.Value);
                Assert.Equal(docdata.barcode_font, font.GetFirstChild<SpreadsheetML.FontName>().Val);
                Assert.Equal("Zusatz", Cell(book, "A11").InnerText);
            }
        }

        [Fact]
        public void Edit_Document_runs_the_listed_macros_on_an_existing_file()
        {
            string id = TestDatabase.AddDocument(TestDatabase.AddType(true), new byte[0], ".xlsx");
            string file = TestDatabase.NewFolder() + "vorhanden.xlsx";
            File.WriteAllBytes(file, Template("Name", "B2"));

            List<string> macros = MacrosFor(id, () => new clsExcelEdit(TestDatabase.ConnectionString, file, id).Edit_Document(true));

            Assert.Equal(new[] { "Erstes" + id, "Zweites" + id }, macros);
        }

        [Fact]
        public void Bar25I_drops_non_digits_pads_an_odd_count_and_shifts_pairs_from_90()
        {
            var excel = new clsExcelEdit("", "", "");
            // Trace: ' 1-2x3 ' keeps 123, an odd count gets a leading 0, and the pairs 01 and 23
            // add 33 each; pairs from 90 up add 71 instead, so 90 becomes char 161.
            Assert.Equal("{" + (char)(1 + 33) + (char)(23 + 33) + "} ", excel.Bar25I(" 1-2x3 "));
            Assert.Equal("{" + (char)(7 + 33) + (char)(89 + 33) + (char)(90 + 71) + (char)(99 + 71) + "} ", excel.Bar25I("07899099"));
            // With no digits only the frame is left: an opening brace, a closing brace and a
            // space.
            Assert.Equal("{} ", excel.Bar25I("abc"));
        }

        [Fact]
        public void convert_excel_makes_every_line_break_and_hash_a_line_feed()
        {
            var excel = new clsExcelEdit("", "", "");
            Assert.Equal("a\nb", excel.convert_excel("a\r\nb"));
            Assert.Equal("a\nb\nc", excel.convert_excel("a\rb\rc"));
            Assert.Equal("Nr.\n5", excel.convert_excel("Nr.#5"));
            // A CRLF pair counts as one break, so two pairs give two line feeds.
            Assert.Equal("a\n\nb", excel.convert_excel("a\r\n\r\nb"));
        }
    }
}
