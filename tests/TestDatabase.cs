/*
 * Helpers every test uses to reach the PostgreSQL test database: numbers for new rows,
 * parameterised statements, and rows for document types and documents. They also build an
 * in-memory .docx and create fresh temporary folders. Each statement opens its own connection, so
 * tests share no connection state.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Npgsql;
using WordML = DocumentFormat.OpenXml.Wordprocessing;

namespace Tests
{
    /// <summary>
    /// The test database (TEST_DATABASE, as test.sh starts it) and the rows a test adds.
    /// </summary>
    static class TestDatabase
    {
        /// <summary>
        /// Read on every access, so a missing variable fails the first test that touches the
        /// database.
        /// </summary>
        public static string ConnectionString => Environment.GetEnvironmentVariable("TEST_DATABASE")
            ?? throw new InvalidOperationException("TEST_DATABASE is not set: run the tests through test.sh");

        /// <summary>
        /// Starts at a random multiple of 100 between 100000 and 9999900, so runs against the same
        /// database rarely reuse numbers; Interlocked.Increment keeps numbers unique across
        /// parallel tests within a run.
        /// </summary>
        private static int next = new Random().Next(1000, 100000) * 100;

        public static int NewNumber() => System.Threading.Interlocked.Increment(ref next);

        public static void Execute(string sql, params object[] values)
        {
            using (var connection = new NpgsqlConnection(ConnectionString))
            using (var command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i] ?? DBNull.Value);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }

        /// <summary>A new document type; its number.</summary>
        public static int AddType(bool madeInOffice)
        {
            int typ = NewNumber();
            Execute("insert into dbo.dokumenttyp (dokumenttypnr, ErstellungInOffice) values (@p0, @p1)", typ, madeInOffice);
            return typ;
        }

        /// <summary>A new document of that type; its id, 22 digits long.</summary>
        public static string AddDocument(int typ, byte[] file, string extension, byte[] pdf = null)
        {
            // For example, number 123456 gives 100000 followed by 0000000000123456.
            string id = "100000" + NewNumber().ToString("D16");
            Execute("insert into dbo.dokument (dokumentid, dokumenttypnr, dokumentname, extension, dokument, pdfdokument) values (@p0, @p1, @p2, @p3, @p4, @p5)",
                id, typ, id + extension, extension, file, pdf);
            return id;
        }

        /// <summary>A .docx holding one paragraph a line; a \n in it is a line break, a \t a tab.</summary>
        public static byte[] Docx(params string[] paragraphs)
        {
            var stream = new MemoryStream();
            using (var package = WordprocessingDocument.Create(stream, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                var body = new WordML.Body();
                foreach (string text in paragraphs)
                    body.AppendChild(new WordML.Paragraph(new WordML.Run(System.Text.RegularExpressions.Regex.Split(text, "([\n\t])").Select(part =>
                        part == "\n" ? new WordML.Break() : part == "\t" ? new WordML.TabChar() : (DocumentFormat.OpenXml.OpenXmlElement)new WordML.Text(part)))));
                package.AddMainDocumentPart().Document = new WordML.Document(body);
            }
            return stream.ToArray();
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The trailing separator lets callers append a file name directly.
            return folder + Path.DirectorySeparatorChar;
        }
    }
}
