/*
 * Encodes a byte string as a MicroPDF417 symbol. The input is split into runs by compaction mode,
 * and each run becomes codewords through the text, byte or numeric encoder. A size variant is then
 * chosen from the column count requested in symbol.Margin and from the codeword total. The
 * codewords are padded and followed by mod-929 error correction. Each row is built as a width
 * pattern, expanded to modules and written with set_module. The blocks field carries run lengths
 * (row 0) and modes (row 1) between the splitter, MergeBlocks and the encoders.
 */
namespace App.Flags
{
	partial class CodeTable : BarcodeEncoding
	{
		private const int PadCodeword = 900;
		private int[,] blocks;
		public static string[] ClusterPatterns;
		public static string[] ModuleLookup;
		public static int[] ErrorCorrectionCoefficients;
		/// <summary>
		/// Four consecutive 34-entry sections indexed by variant: column count, row count, error
		/// correction count, and offset into ErrorCorrectionCoefficients.
		/// </summary>
		public static int[] SymbolParameters;
		public static int[] ClusterParameters;
		public static string[] LeftRowPatterns;
		public static string[] RightRowPatterns;
		/// <summary>
		/// The first 28 entries are codeword capacities and the next 28 are the matching 1-based
		/// variant numbers.
		/// </summary>
		private static int[] AutoSize;
		public int micro_pdf417(ref ScanBufferSnapshot symbol, byte[] chaine)
		{
			int index, count, inner, position, blockCount, mode, capacity;
			int[] ecc = new int[50];
			int offset, factor;
			int[] codewords = new int[2700];
			int length;
			int[] rowCodewords = new int[5];
			int result;
			char[] pattern = new char[100];
			char[] bits = new char[580];
			result = 0;
			blockCount = 0;
			position = 0;
			mode = GetCompactionMode((char)chaine[position], symbol.Separator);
			index = 0;
			// Only the run-length row is cleared; the mode row is overwritten as each run starts.
			while (index < 1000)
			{
				blocks[0, index] = 0;
				index++;
			}
			do
			{
				blocks[1, blockCount] = mode;
				// Counts characters until the mode changes or the input ends; the new mode then
				// starts the next block.
				while ((blocks[1, blockCount]) == mode && position < ustrlen(chaine))
				{
					blocks[0, blockCount]++;
					position++;
					mode = GetCompactionMode((char)chaine[position], symbol.Separator);
				}
				blockCount++;
			}
			while (position < ustrlen(chaine));
			MergeBlocks(ref blockCount);
			position = 0;
			length = 0;
			index = 0;
			while (index < blockCount)
			{
				switch (blocks[1, index])
				{
					case 900:
						{
							ProcessText(ref codewords, ref length, chaine, position, blocks[0, index], index);
							break;
						}
					case 901:
						{
							byteprocess(ref codewords, ref length, chaine, position, blocks[0, index], index, symbol.Separator);
							break;
						}
					case 902:
						{
							ProcessNumbers(ref codewords, ref length, chaine, position, blocks[0, index], index);
							break;
						}
				}
				position += blocks[0, index];
				index++;
			}
			// More than 126 codewords aborts with code 5 before any sizing.
			if (length > 126)
			{
				strcpy(symbol.TextChars, StringTable.ReadString(4330));
				return (5);

			}
			// Margin holds the requested column count. A value above 4, or a count too small for
			// the data, is reset to 0 for automatic sizing and gives warning code 2.
			if (symbol.Margin > 4)
			{
				strcpy(symbol.TextChars, StringTable.ReadString(4369));
				symbol.Margin = 0;
				result = 2;
			}
			int variant = 0;
			if (symbol.Margin == 1 && length > 20)
			{
				symbol.Margin = 0;
				strcpy(symbol.TextChars, StringTable.ReadString(4426));
				result = 2;
			}
			if (symbol.Margin == 2 && length > 37)
			{
				symbol.Margin = 0;
				strcpy(symbol.TextChars, StringTable.ReadString(4426));
				result = 2;
			}
			if (symbol.Margin == 3 && length > 82)
			{
				symbol.Margin = 0;
				strcpy(symbol.TextChars, StringTable.ReadString(4426));
				result = 2;
			}
			// The thresholds run downward, so the last test that holds picks the smallest variant:
			// one column and 9 codewords moves 6 to 5, then 4, then 3.
			if (symbol.Margin == 1)
			{
				variant = 6;
				if (length <= 16)
				{
					variant = 5;
				}

				if (length <= 12)
				{
					variant = 4;
				}

				if (length <= 10)
				{
					variant = 3;
				}

				if (length <= 7)
				{
					variant = 2;
				}

				if (length <= 4)
				{
					variant = 1;
				}
			}

			if (symbol.Margin == 2)
			{
				variant = 13;
				if (length <= 33)
				{
					variant = 12;
				}

				if (length <= 29)
				{
					variant = 11;
				}

				if (length <= 24)
				{
					variant = 10;
				}

				if (length <= 19)
				{
					variant = 9;
				}

				if (length <= 13)
				{
					variant = 8;
				}

				if (length <= 8)
				{
					variant = 7;
				}

			}
			if (symbol.Margin == 3)
			{
				variant = 23;
				if (length <= 70)
				{
					variant = 22;
				}

				if (length <= 58)
				{
					variant = 21;
				}

				if (length <= 46)
				{
					variant = 20;
				}

				if (length <= 34)
				{
					variant = 19;
				}

				if (length <= 24)
				{
					variant = 18;
				}

				if (length <= 18)
				{
					variant = 17;
				}

				if (length <= 14)
				{
					variant = 16;
				}

				if (length <= 10)
				{
					variant = 15;
				}

				if (length <= 6)
				{
					variant = 14;
				}
			}

			if (symbol.Margin == 4)
			{
				variant = 34;
				if (length <= 108)
				{
					variant = 33;
				}

				if (length <= 90)
				{
					variant = 32;
				}

				if (length <= 72)
				{
					variant = 31;
				}

				if (length <= 54)
				{
					variant = 30;
				}

				if (length <= 39)
				{
					variant = 29;
				}

				if (length <= 30)
				{
					variant = 28;
				}

				if (length <= 24)
				{
					variant = 27;
				}

				if (length <= 18)
				{
					variant = 26;
				}

				if (length <= 12)
				{
					variant = 25;
				}

				if (length <= 8)
				{
					variant = 24;
				}
			}

			// Scans the table downward, so the lowest-indexed capacity that holds length wins.
			if (variant == 0)
			{
				index = 27;
				while (index >= 0)
				{
					if (AutoSize[index] >= length)
					{
						variant = AutoSize[index + 28];
					}
					index--;
				}
			}
			// Variants are 1-based up to here, and the table lookups below use 0-based indices.
			variant--;
			symbol.Margin = SymbolParameters[variant];
			symbol.Mode = SymbolParameters[variant + 34];
			count = SymbolParameters[variant + 68];
			// Data capacity is columns times rows minus the error correction count. The gap is
			// filled with codeword 900, so 4 codewords in a capacity of 6 gain two pads.
			capacity = symbol.Margin * symbol.Mode - count;
			index = capacity - length;
			offset = SymbolParameters[variant + 102];
			while (index > 0)
			{
				codewords[length] = PadCodeword;
				length++;
				index--;
			}
			capacity = length;
			int leftStart, centreStart, rightStart, clusterStart, left, centre, right, cluster, width, flip;
			int charIndex;
			for (charIndex = 0; charIndex < 50; charIndex++)
			{
				ecc[charIndex] = 0;
			}

			factor = 0;
			index = 0;
			while (index < capacity)
			{
				// Divides the message by the generator polynomial whose coefficients start at
				// offset. ecc holds the remainder registers, highest at count - 1, all kept within
				// 0..928.
				factor = (codewords[index] + ecc[count - 1]) % 929;
				inner = count - 1;
				while (inner >= 0)
				{
					if (inner == 0)
					{
						ecc[inner] = (929 - (factor * ErrorCorrectionCoefficients[offset + inner]) % 929) % 929;
					}
					else
					{
						ecc[inner] = (ecc[inner - 1] + 929 - (factor * ErrorCorrectionCoefficients[offset + inner]) % 929) % 929;
					}
					inner--;
				}
				index++;
			}
			inner = 0;
			// Each nonzero remainder is negated mod 929, and the registers are then appended in
			// reverse order.
			while (inner < count)
			{
				if (ecc[inner] != 0)
				{
					ecc[inner] = 929 - ecc[inner];
				}

				inner++;
			}
			index = count - 1;
			while (index >= 0)
			{
				codewords[length] = ecc[index];
				length++;
				index--;
			}
			// Starting row-address patterns for left, centre and right come from three 34-entry
			// sections; the fourth section, divided by 3, gives the starting cluster.
			leftStart = ClusterParameters[variant];
			centreStart = ClusterParameters[variant + 34];
			rightStart = ClusterParameters[variant + 68];
			clusterStart = ClusterParameters[variant + 102] / 3;
			left = leftStart;
			centre = centreStart;
			right = rightStart;
			cluster = clusterStart;
			index = 0;
			while (index < symbol.Mode)
			{
				strcpy(pattern, "");
				// Each cluster owns a 929-entry slice of ClusterPatterns, so offset plus codeword
				// selects its pattern.
				offset = 929 * cluster;
				inner = 0;
				while (inner < 5)
				{
					rowCodewords[inner] = 0;
					inner++;
				}
				inner = 0;
				while (inner < symbol.Margin)
				{
					// rowCodewords[0] stays 0; the row's codewords sit at 1..Margin, taken row by
					// row from codewords.
					rowCodewords[inner + 1] = codewords[index * symbol.Margin + inner];
					inner++;
				}
				concat(pattern, LeftRowPatterns[left]);
				concat(pattern, StringTable.ReadString(2607));
				concat(pattern, ClusterPatterns[offset + rowCodewords[1]]);
				concat(pattern, StringTable.ReadString(2607));
				// A centre row-address pattern goes after the first codeword in three-column
				// symbols and after the second in four-column ones.
				if (symbol.Margin == 3)
				{
					concat(pattern, RightRowPatterns[centre]);
				}

				if (symbol.Margin >= 2)
				{
					concat(pattern, StringTable.ReadString(2607));
					concat(pattern, ClusterPatterns[offset + rowCodewords[2]]);
					concat(pattern, StringTable.ReadString(2607));
				}

				if (symbol.Margin == 4)
				{
					concat(pattern, RightRowPatterns[centre]);
				}

				if (symbol.Margin >= 3)
				{
					concat(pattern, StringTable.ReadString(2607));
					concat(pattern, ClusterPatterns[offset + rowCodewords[3]]);
					concat(pattern, StringTable.ReadString(2607));
				}

				if (symbol.Margin == 4)
				{
					concat(pattern, StringTable.ReadString(2607));
					concat(pattern, ClusterPatterns[offset + rowCodewords[4]]);
					concat(pattern, StringTable.ReadString(2607));
				}

				concat(pattern, LeftRowPatterns[right]);
				concat(pattern, StringTable.ReadString(2607));
				width = 0;
				flip = 1;
				strcpy(bits, "");
				charIndex = 0;
				// Digits are run widths that alternate between set and clear modules, starting
				// set. Any other character is expanded through ModuleLookup into five modules and
				// leaves the alternation unchanged.
				while (charIndex < strlen(pattern))
				{
					if (pattern[charIndex] >= '0' && pattern[charIndex] <= '9')
					{
						count = 0;
						while (count < ctoi(pattern[charIndex]))
						{
							if (flip != 0)
							{
								bits[width] = '1';
							}
							else
							{
								bits[width] = '0';
							}

							width++;
							count++;
						}
						bits[width] = '\0';
						if (flip != 0)
						{
							flip = 0;
						}
						else
						{
							flip = 1;
						}
					}
					else
					{
						lookup(StringTable.ReadString(3818), ModuleLookup, pattern[charIndex], bits);
						width += 5;
					}
					charIndex++;
				}
				symbol.Quality = width;
				charIndex = 0;
				while (charIndex < strlen(bits))
				{
					if (bits[charIndex] == '1')
					{
						set_module(ref symbol, index, charIndex);
					}

					charIndex++;
				}
				symbol.Indices[index] = 3;
				// Row-address patterns wrap from 52 back to 1, and the cluster cycles 0, 1, 2 on
				// each new row.
				left++;
				centre++;
				right++;
				cluster++;
				if (left == 53)
				{
					left = 1;
				}

				if (centre == 53)
				{
					centre = 1;
				}

				if (right == 53)
				{
					right = 1;
				}

				if (cluster == 3)
				{
					cluster = 0;
				}
				index++;
			}
			// Returns 0, or 2 when the requested column count was overridden.
			return (result);
		}
	}
}
