/*
 * Picks a mode from args[0] and passes the input PDFs to clsVersandstrasse as Base64 text or as
 * open streams. The Base64 string that comes back is written as bytes to the output path. Exit
 * codes are 2 for unrecognised arguments, 1 when the method returns an empty string, and 0 after
 * the output path is written and printed.
 */
using System;
using System.IO;
using System.Linq;
using Versandstrasse;

// The mailing line on PDF files:
//   check <in.pdf> <out.pdf> [rotate]        check_pdf_pages
//   stapel <out.pdf> <in.pdf> <in.pdf> ...   save_stapel
//   prepare <connection string> <dokumentid> <out.pdf> [<source.pdf>]   Prepare_PDF
class Program
{
	static int Main(string[] args)
	{
		var vs = new clsVersandstrasse();
		string pdf;
		string output;
		if (args.Length >= 3 && args[0] == "check")
		{
			// Rotation is on only when the fourth argument is exactly "rotate"; anything else
			// there is ignored.
			pdf = vs.check_pdf_pages(Convert.ToBase64String(File.ReadAllBytes(args[1])), args.Length > 3 && args[3] == "rotate");
			output = args[2];
		}
		else if (args.Length >= 3 && args[0] == "stapel")
		{
			Stream[] streams = args.Skip(2).Select(f => (Stream)File.OpenRead(f)).ToArray();
			pdf = vs.save_stapel(ref streams, int.MaxValue);
			output = args[1];
		}
		else if (args.Length >= 4 && args[0] == "prepare")
		{
			// Without a fifth argument, the source document is passed as an empty string.
			string source = args.Length > 4 ? Convert.ToBase64String(File.ReadAllBytes(args[4])) : "";
			// Prepare_PDF takes the document id (args[2]) first and the connection string
			// (args[1]) third, the reverse of their order on the command line.
			pdf = vs.Prepare_PDF(args[2], Path.GetTempPath(), args[1], "", "", AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/'), sbsourcedok: source);
			output = args[3];
		}
		else
		{
			Console.Error.WriteLine("usage: Versandstrasse.exe check <in.pdf> <out.pdf> [rotate] | stapel <out.pdf> <in.pdf>... | prepare <connection string> <dokumentid> <out.pdf> [<source.pdf>]");
			return 2;
		}
		if (pdf == "")
		{
			Console.Error.WriteLine("The mailing line failed.");
			return 1;
		}
		File.WriteAllBytes(output, Convert.FromBase64String(pdf));
		Console.WriteLine(output);
		return 0;
	}
}
