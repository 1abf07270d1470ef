using System;
using AztecSymbol = TALREREX.AztecPC.Aztec;

// Encodes the text named on the command line as an Aztec symbol and prints its pattern.
class Program
{
	static int Main(string[] args)
	{
		AztecSymbol aztec = new AztecSymbol();
		aztec.Data = args.Length > 0 ? args[0] : "Hello";
		char[] buffer = new char[0];
		long size = 0;
		int rows = 0, columns = 0;
		// The first call only gives the size; the second fills the buffer.
		aztec.GetPatternData(ref buffer, ref size, ref rows, ref columns);
		if (size == 0)
		{
			Console.Error.WriteLine("The data does not fit an Aztec symbol.");
			return 1;
		}
		buffer = new char[size];
		aztec.GetPatternData(ref buffer, ref size, ref rows, ref columns);
		Console.WriteLine(rows + " x " + columns);
		for (int row = 0; row < rows; row++)
		{
			Console.WriteLine(new string(buffer, row * columns, columns));
		}
		return 0;
	}
}
