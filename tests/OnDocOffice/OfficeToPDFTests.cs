/*
 * Checks word_to_pdf against the test database. A document whose type is made in office comes back
 * as a PDF, which is read back line by line; a document of another type returns its stored PDF; an
 * unknown id throws. DBTests checks that DB binds parameter values by name, both for a plain query
 * and for a stored procedure.
 */
using System;
using System.IO;
using System.Linq;
using Database;
using OnDocOffice;
using UglyToad.PdfPig;
using Xunit;

namespace Tests.OnDocOffice
{
    public class OfficeToPDFTests
    {
        /// <summary>The lines of the PDF, top to bottom, their words joined by a space.</summary>
        private static string[] Lines(string base64Pdf)
        {
            // Words are grouped by the rounded baseline of their first letter. Lines are ordered
            // by falling Y because PDF coordinates grow upwards, and words within a line by their
            // left edge, so words of two lines on the same rounded baseline would merge.
            using (var pdf = PdfDocument.Open(Convert.FromBase64String(base64Pdf)))
                return pdf.GetPages().SelectMany(p => p.GetWords().GroupBy(w => Math.Round(w.Letters[0].StartBaseLine.Y)).OrderByDescending(l => l.Key)
                    .Select(l => string.Join(" ", l.OrderBy(w => w.BoundingBox.Left).Select(w => w.Text)))).ToArray();
        }

        [Fact]
        public void A_document_made_in_office_is_converted_line_by_line_and_its_temporary_files_go()
        {
            // The line break in the second paragraph starts a new line, while the tab only
            // separates words, so it reads back as a single space.
            string id = TestDatabase.AddDocument(TestDatabase.AddType(true), TestDatabase.Docx("Sehr geehrte Damen und Herren", "Kilo\nLima\tMike", "Freundliche Grüsse"), ".docx");
            string tempdir = TestDatabase.NewFolder();

            string pdf = new OfficeToPDF().word_to_pdf(id, TestDatabase.ConnectionString, tempdir);

            Assert.Equal(new[] { "Sehr geehrte Damen und Herren", "Kilo", "Lima Mike", "Freundliche Grüsse" }, Lines(pdf));
            Assert.Empty(Directory.GetFiles(tempdir));
        }

        [Fact]
        public void Another_type_gives_the_stored_pdf()
        {
            // A real PDF is produced first so that the stored bytes are a valid PDF; the second
            // document's own bytes are not a document, so the expected result has to come from the
            // stored PDF.
            byte[] stored = Convert.FromBase64String(new OfficeToPDF().word_to_pdf(
                TestDatabase.AddDocument(TestDatabase.AddType(true), TestDatabase.Docx("Gespeichert"), ".docx"), TestDatabase.ConnectionString, TestDatabase.NewFolder()));
            string id = TestDatabase.AddDocument(TestDatabase.AddType(false), new byte[] { 1, 2, 3 }, ".tif", stored);

            Assert.Equal(Convert.ToBase64String(stored), new OfficeToPDF().word_to_pdf(id, TestDatabase.ConnectionString, TestDatabase.NewFolder()));
        }

        [Fact]
        public void An_id_without_a_row_throws()
        {
            Assert.ThrowsAny<Exception>(() => new OfficeToPDF().word_to_pdf("no such id", TestDatabase.ConnectionString, TestDatabase.NewFolder()));
        }
    }

    public class DBTests
    {
        [Fact]
        public void A_value_holding_a_quote_reaches_the_query_as_a_value()
        {
            var db = new DB(TestDatabase.ConnectionString);
            // The value carries a quote and statement text. It must come back unchanged as a
            // column, and the subquery on ondoc_macros in the same statement must still run.
            db.add_parameter("@name", "O'Brien'); drop table ondoc_macros; --");
            // Given without the @ prefix, the name still has to bind to @other.
            db.add_parameter("other", "x");
            db.Get_Tabledata_Addvar("select @name as name, @other as other, (select count(*) from ondoc_macros) >= 0 as tabelle");

            var row = db.dsdaten.Tables[0].Rows[0];
            Assert.Equal("O'Brien'); drop table ondoc_macros; --", row["name"]);
            Assert.Equal("x", row["other"]);
        }

        [Fact]
        public void A_procedure_takes_its_parameters_by_name_and_its_default_for_one_left_out()
        {
            int typ = TestDatabase.AddType(true), other = TestDatabase.AddType(true);
            TestDatabase.Execute("insert into versandstrasse_parameter (dokumenttypnr, pages) values (@p0, 'eigen'), (@p1, 'anders')", typ, other);
            string id = TestDatabase.AddDocument(typ, new byte[0], ".docx");
            var db = new DB(TestDatabase.ConnectionString);

            db.add_parameter("@dokumentid", id);
            // With only @dokumentid set, the procedure's row comes from the document's own type.
            db.Get_Tabledata("ondoc_get_versandstrasse_parameter", true, false, null);
            Assert.Equal("eigen", db.dsdaten.Tables[0].Rows[0]["pages"]);

            db.add_parameter("@doktyp", other.ToString());
            db.Get_Tabledata("ondoc_get_versandstrasse_parameter", true, false);
            Assert.Equal("anders", db.dsdaten.Tables[0].Rows[0]["pages"]);
        }
    }
}
