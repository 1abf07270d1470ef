/*
 * Exits 2 unless given exactly three arguments, and 1 when word_to_pdf returns an empty string.
 */
using System;
using System.IO;
using OnDocOffice;

// Converts a stored document to PDF through OfficeToPDF.word_to_pdf and writes the PDF.
class Program
{
	static int Main(string[] args)
	{
		if (args.Length != 3)
		{
			Console.Error.WriteLine("usage: WordToPdf.exe <connection string> <dokumentid> <output.pdf>");
			return 2;
		}
		string tempdir = Path.GetTempPath();
		// The document id goes first and the connection string second, and the temp path gets a
		// trailing slash if it lacks one.
		string pdf = new OfficeToPDF().word_to_pdf(args[1], args[0], tempdir.EndsWith("/") ? tempdir : tempdir + "/");
		if (pdf == "")
		{
			Console.Error.WriteLine("The document could not be converted.");
			return 1;
		}
		File.WriteAllBytes(args[2], Convert.FromBase64String(pdf));
		Console.WriteLine(args[2]);
		return 0;
	}
}
