/*
 * Encodes a text string into an Aztec 2D barcode pattern. Callers set Data and the options, then
 * call GetPatternData. It copies the raw characters into a work buffer, expanding ~dNNN escapes
 * when that option is on. It then encodes them either as one byte run or with text-mode latches
 * and shifts, and picks the smallest UnitSize row whose bit capacity covers the data plus the
 * error-correction share. The bits are regrouped into stuffed codewords and Reed-Solomon check
 * words are appended, after which AztecMatrix places the mode message and data and the grid comes
 * back as '0'/'1' characters row by row. Every buffer is an instance field reused by each call, so
 * one instance cannot serve two encodings at once.
 */
using Aztec;
namespace TALREREX.AztecPC
{
	public class Aztec
	{
		/// <summary>
		/// UPPER through DIGIT double as column indexes into ADT, so symbol_value and code_mode can
		/// use a mode number directly as a column.
		/// </summary>
		private const int UPPER = 1;
		private const int LOWER = 2;
		private const int MIXED = 3;
		private const int PUNCT = 4;
		private const int DIGIT = 5;
		private const int AUTO = 0;
		/// <summary>
		/// BYTES is compared with g_mode_id and AUTO with m_format; they share values with the text
		/// modes but mean something else.
		/// </summary>
		private const int BYTES = 1;
		/// <summary>
		/// Structured-append position and total; SetStructuredAppend stores them only after
		/// checking 1 &lt;= ID &lt;= count &lt;= 26.
		/// </summary>
		private short m_gSymbolID;
		private short m_gSymbolCount;
		private bool m_gbAddSA;
		/// <summary>
		/// Number of valid characters in Str, and after preprocessing also in SDATA; GetPatternData
		/// changes it while encoding and restores it afterwards.
		/// </summary>
		private int str_size;
		/// <summary>
		/// Row of UnitSize chosen for the current symbol; it is set by encodeAztecBarcode and also
		/// selects compact or full layout.
		/// </summary>
		private int size_index;
		private int codeword_count;
		private int m_rows;
		private int m_columns;
		/// <summary>
		/// When true, GetPatternData appends eight fixed characters to the data before encoding.
		/// </summary>
		private bool m_demo = true;
		private int g_mode_id = 1;
		private int m_format = 0;
		/// <summary>
		/// Error-correction share in percent of the symbol's codeword bits; the CorrectionLevel
		/// setter keeps it within 5..95.
		/// </summary>
		private int m_level = 23;
		private bool m_handleTilde = false;
		/// <summary>
		/// Str holds the text as the caller set it; SDATA holds the characters actually encoded,
		/// after tilde expansion and the optional suffix.
		/// </summary>
		private char[] SDATA = new char[20000];
		private char[] Str = new char[20000];
		/// <summary>
		/// d_cp receives the data codewords followed by their check codewords; TotBarr receives the
		/// output of binary_shift.
		/// </summary>
		private int[] d_cp = new int[3000];
		private int[] TotBarr = new int[4000];
		/// <summary>
		/// BitOut collects the encoded message bits, CodewordBits the final data plus check
		/// codewords, and ModeMessage the layer and count header. Each is reset with Init before
		/// reuse.
		/// </summary>
		BitBuffer CodewordBits = new BitBuffer();
		BitBuffer BitOut = new BitBuffer();
		BitBuffer ModeMessage = new BitBuffer();
		AztecMatrix Matrix = new AztecMatrix();
		/// <summary>
		/// One row per symbol size, compact and full sizes alternating for the first eight rows.
		/// Column 0 is the layer count, 1 and 2 are rows and columns, 3 is the total codeword
		/// count, 4 is the codeword width in bits, and 5 is the total bits (3 times 4, e.g. 17 * 6
		/// = 102). Columns 6 to 8 are not read in this class.
		/// </summary>
		private static readonly int[,] UnitSize = new int[,]{
			{
				1,
				15,
				15,
				17,
				6,
				102,
				13,
				12,
				6
			},
			{
				1,
				19,
				19,
				21,
				6,
				126,
				18,
				15,
				8
			},
			{
				2,
				19,
				19,
				40,
				6,
				240,
				40,
				33,
				19
			},
			{
				2,
				23,
				23,
				48,
				6,
				288,
				49,
				40,
				24
			},
			{
				3,
				23,
				23,
				51,
				8,
				408,
				70,
				57,
				33
			},
			{
				3,
				27,
				27,
				60,
				8,
				480,
				84,
				68,
				40
			},
			{
				4,
				27,
				27,
				76,
				8,
				608,
				110,
				89,
				53
			},
			{
				4,
				31,
				31,
				88,
				8,
				704,
				128,
				104,
				62
			},
			{
				5,
				37,
				37,
				120,
				8,
				960,
				178,
				144,
				87
			},
			{
				6,
				41,
				41,
				156,
				8,
				1248,
				232,
				187,
				114
			},
			{
				7,
				45,
				45,
				196,
				8,
				1568,
				294,
				236,
				145
			},
			{
				8,
				49,
				49,
				240,
				8,
				1920,
				362,
				291,
				179
			},
			{
				9,
				53,
				53,
				230,
				10,
				2300,
				433,
				348,
				214
			},
			{
				10,
				57,
				57,
				272,
				10,
				2720,
				516,
				414,
				256
			},
			{
				11,
				61,
				61,
				316,
				10,
				3160,
				601,
				482,
				298
			},
			{
				12,
				67,
				67,
				364,
				10,
				3640,
				691,
				554,
				343
			},
			{
				13,
				71,
				71,
				416,
				10,
				4160,
				793,
				636,
				394
			},
			{
				14,
				75,
				75,
				470,
				10,
				4700,
				896,
				718,
				446
			},
			{
				15,
				79,
				79,
				528,
				10,
				5280,
				1008,
				808,
				502
			},
			{
				16,
				83,
				83,
				588,
				10,
				5880,
				1123,
				900,
				559
			},
			{
				17,
				87,
				87,
				652,
				10,
				6520,
				1246,
				998,
				621
			},
			{
				18,
				91,
				91,
				720,
				10,
				7200,
				1378,
				1104,
				687
			},
			{
				19,
				95,
				95,
				790,
				10,
				7900,
				1511,
				1210,
				753
			},
			{
				20,
				101,
				101,
				864,
				10,
				8640,
				1653,
				1324,
				824
			},
			{
				21,
				105,
				105,
				940,
				10,
				9400,
				1801,
				1442,
				898
			},
			{
				22,
				109,
				109,
				1020,
				10,
				10200,
				1956,
				1566,
				976
			},
			{
				23,
				113,
				113,
				920,
				12,
				11040,
				2116,
				1694,
				1056
			},
			{
				24,
				117,
				117,
				992,
				12,
				11904,
				2281,
				1826,
				1138
			},
			{
				25,
				121,
				121,
				1066,
				12,
				12792,
				2452,
				1963,
				1224
			},
			{
				26,
				125,
				125,
				1144,
				12,
				13728,
				2632,
				2107,
				1314
			},
			{
				27,
				131,
				131,
				1224,
				12,
				14688,
				2818,
				2256,
				1407
			},
			{
				28,
				135,
				135,
				1306,
				12,
				15672,
				3007,
				2407,
				1501
			},
			{
				29,
				139,
				139,
				1392,
				12,
				16704,
				3205,
				2565,
				1600
			},
			{
				30,
				143,
				143,
				1480,
				12,
				17760,
				3409,
				2728,
				1702
			},
			{
				31,
				147,
				147,
				1570,
				12,
				18840,
				3616,
				2894,
				1806
			},
			{
				32,
				151,
				151,
				1664,
				12,
				19968,
				3832,
				3067,
				1914
			},
		};
		/// <summary>
		/// Character table indexed by symbol value in column 0, with one column per text mode in
		/// the order UPPER, LOWER, MIXED, PUNCT, DIGIT. A -1 entry means that mode has no character
		/// at that value.
		/// </summary>
		private static readonly int[,] ADT = new int[,]{
			{
				0,
				-1,
				-1,
				-1,
				-1,
				-1
			},
			{
				1,
				32,
				32,
				32,
				13,
				32
			},
			{
				2,
				65,
				97,
				1,
				3338,
				48
			},
			{
				3,
				66,
				98,
				2,
				11808,
				49
			},
			{
				4,
				67,
				99,
				3,
				11296,
				50
			},
			{
				5,
				68,
				100,
				4,
				14880,
				51
			},
			{
				6,
				69,
				101,
				5,
				33,
				52
			},
			{
				7,
				70,
				102,
				6,
				34,
				53
			},
			{
				8,
				71,
				103,
				7,
				35,
				54
			},
			{
				9,
				72,
				104,
				8,
				36,
				55
			},
			{
				10,
				73,
				105,
				9,
				37,
				56
			},
			{
				11,
				74,
				106,
				10,
				38,
				57
			},
			{
				12,
				75,
				107,
				11,
				39,
				44
			},
			{
				13,
				76,
				108,
				12,
				40,
				46
			},
			{
				14,
				77,
				109,
				13,
				41,
				-1
			},
			{
				15,
				78,
				110,
				27,
				42,
				-1
			},
			{
				16,
				79,
				111,
				28,
				43,
				-1
			},
			{
				17,
				80,
				112,
				29,
				44,
				-1
			},
			{
				18,
				81,
				113,
				30,
				45,
				-1
			},
			{
				19,
				82,
				114,
				31,
				46,
				-1
			},
			{
				20,
				83,
				115,
				64,
				47,
				-1
			},
			{
				21,
				84,
				116,
				92,
				58,
				-1
			},
			{
				22,
				85,
				117,
				94,
				59,
				-1
			},
			{
				23,
				86,
				118,
				95,
				60,
				-1
			},
			{
				24,
				87,
				119,
				96,
				61,
				-1
			},
			{
				25,
				88,
				120,
				124,
				62,
				-1
			},
			{
				26,
				89,
				121,
				126,
				63,
				-1
			},
			{
				27,
				90,
				122,
				127,
				91,
				-1
			},
			{
				28,
				-1,
				-1,
				-1,
				93,
				-1
			},
			{
				29,
				-1,
				-1,
				-1,
				123,
				-1
			},
			{
				30,
				-1,
				-1,
				-1,
				125,
				-1
			},
			{
				31,
				-1,
				-1,
				-1,
				-1,
				-1
			},
		};
		/// <summary>
		/// Starts with two default characters so a pattern can be produced before Data is set.
		/// </summary>
		public Aztec()
		{
			Str[0] = '1';
			Str[1] = '2';
			str_size = 2;
		}
		/// <summary>
		/// The getter rebuilds the string from the first str_size characters of Str.
		/// </summary>
		public string Data
		{
			get
			{
				System.String str = "";
				for (int i = 0; i < str_size; i++)
				{
					str = str + Str[i];
				}
				return str;
			}
			// A null value is ignored and the previous data kept; otherwise the characters are
			// copied in and the length replaced.
			set
			{
				if (value != null)
				{
					char[] chars = value.ToCharArray();
					for (int i = 0; i < value.Length; i++)
					{
						Str[i] = chars[i];
					}
					str_size = value.Length;
				}
			}
		}
		public int CorrectionLevel
		{
			get
			{
				return m_level;
			}
			// An out-of-range value falls back to 23 rather than being clamped, e.g. 2 or 99 both
			// become 23.
			set
			{
				m_level = value;
				if (m_level < 5 || m_level > 95)
					m_level = 23; //init_level
			}
		}
		public enumMode Mode
		{
			get
			{
				return (enumMode) g_mode_id;
			}
			// A value of 1 (BYTES) makes encodeAztecBarcode use Encode_Char; any other value uses
			// Encode_Other.
			set
			{
				g_mode_id = (short) value;
			}
		}
		public bool HandleTilde
		{
			get
			{
				return m_handleTilde;
			}
			set
			{
				m_handleTilde = value;
			}
		}
		/// <summary>
		/// 0 means automatic sizing from the smallest UnitSize row. A value n starts the search at
		/// row n-1, and a larger size is still taken if the data does not fit.
		/// </summary>
		public enumPreferredFormat PreferredFormat
		{
			get
			{
				return (enumPreferredFormat) m_format;
			}
			set
			{
				m_format = (short) value;
			}
		}
		/// <summary>
		/// Converts the bit stream into codewords of codeWord bits each, consuming txt. Each
		/// codeword takes codeWord-1 data bits, and the last bit is normally the next data bit. An
		/// all-zero or all-one prefix instead gets a forced last bit of 1 or 0, and the following
		/// data bit stays in the stream. With 6-bit codewords, 00000 gives 000001, 11111 gives
		/// 111110, and 10110 followed by 1 gives 101101.
		/// </summary>
		private void binary_shift(int codeWord, BitBuffer txt)
		{
			// codeword_count ends up counting the codewords written into TotBarr.
			codeword_count = 0;
			while (txt.getLength() > 0)
			{
				int code = txt.getAndRemoveBits(codeWord - 1);
				if (code == 0)
				{
					code = code * 2 + 1;
				}
				else if (code == pow2(codeWord - 1) - 1)
				{
					code = code * 2;
				}
				else
				{
					code = code * 2 + txt.getAndRemoveBits(1);
				}
				TotBarr[codeword_count++] = code;
			}
		}
		/// <summary>
		/// Returns 2 to the power k by repeated doubling; k &lt;= 0 returns 1.
		/// </summary>
		private int pow2(int k)
		{
			int p = 1;
			for (int i = 1; i <= k; i++)
				p *= 2;
			return p;
		}
		/// <summary>
		/// Ceiling of v: 129.87 becomes 130 and 4.0 stays 4.
		/// </summary>
		private int round_up(double v)
		{
			int i = (int) v;
			if ((v - i) > 0F)
				i = i + 1;
			return i;
		}
		/// <summary>
		/// Looks up character c in mode column n and returns its symbol value, or -1 when that mode
		/// lacks it; e.g. 'B' (66) in UPPER gives 3.
		/// </summary>
		private int symbol_value(int c, int n)
		{
			for (int i = 0; i < 32; i++)
				if (ADT[i, n] == c)
					return ADT[i, 0];
			return -1;
		}
		/// <summary>
		/// Emits the structured-append header when enabled. The first 29 latches from upper to
		/// mixed and the second latches back, so Encode_Other can still assume UPPER afterwards.
		/// Then come two space codes and two letters, A for 1 and B for 2: ID 2 of 3 gives the
		/// UPPER codes for 'B' and 'C'.
		/// </summary>
		private void writeExGLI()
		{
			if (m_gbAddSA == false)
				return ;
			BitOut.addBits(29, 5);
			BitOut.addBits(29, 5);
			BitOut.addBits(symbol_value(32, 1), 5);
			BitOut.addBits(symbol_value(32, 1), 5);
			int ii = 65;
			ii = ii + m_gSymbolID - 1;
			BitOut.addBits(symbol_value(ii, 1), 5);
			ii = 65;
			ii = ii + m_gSymbolCount - 1;
			BitOut.addBits(symbol_value(ii, 1), 5);
		}
		/// <summary>
		/// Byte-only encoding of the whole of SDATA after the optional header; it emits the same
		/// bits writeByte(0, str_size) would.
		/// </summary>
		private void Encode_Char()
		{

			BitOut.Init();
			writeExGLI();
			BitOut.addBits(31, 5);
			// Lengths up to 31 fit the 5-bit count; longer runs write five zero bits, then the
			// length minus 31 in 11 bits.
			if (str_size <= 31)
			{
				BitOut.addBits(str_size, 5);
				for (int i = 0; i < str_size; i++)
				{
					if ('\x0000' <= SDATA[i] && SDATA[i] <= 256)
					{
						BitOut.addBits(SDATA[i], 8);
					}
					else
					{
						BitOut.addBits(256 + SDATA[i], 8);
					}
				}
			}
			else
			{
				BitOut.addBits(0, 5);
				BitOut.addBits(str_size - 31, 11);
				for (int i = 0; i < str_size; i++)
				{
					if ('\x0000' <= SDATA[i] && SDATA[i] <= 256)
					{
						BitOut.addBits(SDATA[i], 8);
					}
					else
					{
						BitOut.addBits(256 + SDATA[i], 8);
					}
				}
			}
		}
		/// <summary>
		/// Counts how many characters from start onward have no text mode in ADT, stopping at the
		/// first one that has one. When SDATA[start] itself has no mode, the result is at least 1.
		/// </summary>
		private int bytesBest(int start)
		{
			int span;
			for (span = 0; start + span < str_size; span++)
			{
				if (SDATA[start + span] >= '\x0000' && SDATA[start + span] <= 256)
				{
					if (code_mode(SDATA[start + span]) > 0)
						break;
				}
				else
				{
					if (code_mode(256 + SDATA[start + span]) > 0)
						break;
				}
			}
			return span;
		}
		/// <summary>
		/// Writes a byte-shift code, the run length and each character as 8 bits. A span of 40
		/// writes 00000 followed by 9 in 11 bits.
		/// </summary>
		private void writeByte(int start, int span)
		{
			int i = 31; // 11111 byte shift
			BitOut.addBits(i, 5);
			if (span <= 31)
			{
				BitOut.addBits(span, 5);
				for (i = 0; i < span; i++)
				{
					if ('\x0000' <= SDATA[start + i] && SDATA[start + i] <= 256)
					{
						BitOut.addBits(SDATA[start + i], 8);
					}
					else
					{
						BitOut.addBits(256 + SDATA[start + i], 8);
					}
				}
			}
			else
			{
				BitOut.addBits(0, 5);
				BitOut.addBits(span - 31, 11);
				for (i = 0; i < span; i++)
				{
					if ('\x0000' <= SDATA[start + i] && SDATA[start + i] <= 256)
					{
						BitOut.addBits(SDATA[start + i], 8);
					}
					else
					{
						BitOut.addBits(256 + SDATA[start + i], 8);
					}
				}
			}
		}
		/// <summary>
		/// Text-mode encoding that walks SDATA once with a current mode, starting in UPPER. A
		/// character present in the current mode costs one code. Otherwise the code is chosen by
		/// the character's own mode: a latch when the mode changes for good, a single-character
		/// shift where one exists, and a byte run when no mode has the character.
		/// </summary>
		private void Encode_Other()
		{
			byte ch;
			int code, char_mode, len;
			BitOut.Init();
			writeExGLI();

			int current_mode = UPPER;
			int start = 0;
			while (start < str_size)
			{
				// Only the low 8 bits of each character are looked up, so values above 255 are
				// encoded by their low byte.
				ch = (byte) SDATA[start];
				code = symbol_value(ch, current_mode);
				if (code >= 0)
				{
					if (current_mode == DIGIT)
						BitOut.addBits(code, 4);
					else
						BitOut.addBits(code, 5);
					start++;
					continue;
				}
				// code_mode returns the first mode found scanning row by row, so a character in
				// two modes goes to the one in the earlier row. The comma, for example, appears in
				// DIGIT row 12 and PUNCT row 17, so DIGIT wins.
				char_mode = code_mode(ch);
				if (char_mode == -1) // byte code
				{
					// A byte shift is written as a 5-bit code, so PUNCT and DIGIT are first left
					// for UPPER with their own escape codes (31 in 5 bits, 14 in 4 bits).
					if (current_mode == PUNCT)
					{
						BitOut.addBits(31, 5);
						current_mode = UPPER;
					}
					else if (current_mode == DIGIT)
					{
						BitOut.addBits(14, 4);
						current_mode = UPPER;
					}
					len = bytesBest(start);
					writeByte(start, len);
					start += len;
					continue;
				}
				code = symbol_value(ch, char_mode);
				// Code 0 is a one-character punctuation shift, so current_mode stays unchanged
				// after it, unlike the latches 28, 29 and 30.
				if (current_mode == UPPER)
				{
					if (char_mode == LOWER)
					{
						BitOut.addBits(28, 5);
						BitOut.addBits(code, 5);
						current_mode = LOWER;
					}
					else if (char_mode == MIXED)
					{
						BitOut.addBits(29, 5);
						BitOut.addBits(code, 5);
						current_mode = MIXED;
					}
					else if (char_mode == PUNCT)
					{
						BitOut.addBits(0, 5);
						BitOut.addBits(code, 5);
					}
					else if (char_mode == DIGIT)
					{
						BitOut.addBits(30, 5);
						BitOut.addBits(code, 4);
						current_mode = DIGIT;
					}

				}
				else if (current_mode == LOWER)
				{
					// From LOWER, 28 shifts a single uppercase character, so current_mode remains
					// LOWER.
					if (char_mode == UPPER)
					{
						BitOut.addBits(28, 5);
						BitOut.addBits(code, 5);
					}
					else if (char_mode == MIXED)
					{
						BitOut.addBits(29, 5);
						BitOut.addBits(code, 5);
						current_mode = MIXED;
					}
					else if (char_mode == PUNCT)
					{
						BitOut.addBits(0, 5);
						BitOut.addBits(code, 5);
					}
					else if (char_mode == DIGIT)
					{
						BitOut.addBits(30, 5);
						BitOut.addBits(code, 4);
						current_mode = DIGIT;
					}

				}
				else if (current_mode == MIXED)
				{
					if (char_mode == UPPER)
					{
						BitOut.addBits(29, 5);
						BitOut.addBits(code, 5);
						current_mode = UPPER;
					}
					else if (char_mode == LOWER)
					{
						BitOut.addBits(28, 5);
						BitOut.addBits(code, 5);
						current_mode = LOWER;
					}
					else if (char_mode == PUNCT)
					{
						BitOut.addBits(30, 5);
						BitOut.addBits(code, 5);
						current_mode = PUNCT;
					}
					else if (char_mode == DIGIT)
					{
						// MIXED has no direct digit latch; it goes through UPPER with 29 and then
						// latches DIGIT with 30.
						BitOut.addBits(29, 5);
						BitOut.addBits(30, 5);
						BitOut.addBits(code, 4);
						current_mode = DIGIT;
					}

				}
				else if (current_mode == PUNCT)
				{
					if (char_mode == UPPER)
					{
						// From PUNCT, 31 returns to UPPER, and any other target is latched from
						// there.
						BitOut.addBits(31, 5);
						BitOut.addBits(code, 5);
						current_mode = UPPER;
					}
					else if (char_mode == LOWER)
					{
						BitOut.addBits(31, 5);
						BitOut.addBits(28, 5);
						BitOut.addBits(code, 5);
						current_mode = LOWER;
					}
					else if (char_mode == MIXED)
					{
						BitOut.addBits(31, 5);
						BitOut.addBits(29, 5);
						BitOut.addBits(code, 5);
						current_mode = MIXED;
					}
					else if (char_mode == DIGIT)
					{
						BitOut.addBits(31, 5);
						BitOut.addBits(30, 5);
						BitOut.addBits(code, 4);
						current_mode = DIGIT;
					}

				}
				else if (current_mode == DIGIT)
				{
					if (char_mode == UPPER)
					{
						BitOut.addBits(14, 4);
						BitOut.addBits(code, 5);
						current_mode = UPPER;
					}
					else if (char_mode == LOWER)
					{
						BitOut.addBits(14, 4);
						BitOut.addBits(28, 5);
						BitOut.addBits(code, 5);
						current_mode = LOWER;
					}
					else if (char_mode == MIXED)
					{
						BitOut.addBits(14, 4);
						BitOut.addBits(29, 5);
						BitOut.addBits(code, 5);
						current_mode = MIXED;
					}
					else if (char_mode == PUNCT)
					{
						// After leaving DIGIT with 14 the active mode is UPPER, and the
						// punctuation shift does not change it, so current_mode becomes UPPER.
						BitOut.addBits(14, 4);
						BitOut.addBits(0, 5);
						BitOut.addBits(code, 5);
						current_mode = UPPER;
					}

				}
				start++;
			}
		}
		/// <summary>
		/// Returns the mode whose column holds code, or -1 when no mode has it, which callers treat
		/// as needing a byte run.
		/// </summary>
		private int code_mode(int code)
		{
			for (int i = 0; i < 32; i++)
			{
				if (ADT[i, UPPER] == code)
					return UPPER;
				if (ADT[i, LOWER] == code)
					return LOWER;
				if (ADT[i, MIXED] == code)
					return MIXED;
				if (ADT[i, PUNCT] == code)
					return PUNCT;
				if (ADT[i, DIGIT] == code)
					return DIGIT;
			}

			return -1;
		}
		/// <summary>
		/// Multiplies in the Galois field by adding logs modulo the field size minus one; e.g. in
		/// GF(16) logs add modulo 15.
		/// </summary>
		private int GfMultiply(int x, int y, int[] logTable, int[] expTable, int log_data_size)
		{
			if (x == 0 || y == 0)
				return 0;
			return expTable[(logTable[x] + logTable[y]) % (log_data_size - 1)];
		}
		/// <summary>
		/// Computes check_count Reed-Solomon check words over the first r_start entries of
		/// codewords and stores them at r_start onward. The array must hold r_start + check_count +
		/// 1 entries, because one slot past the checks is zeroed and read as the shift-in value.
		/// </summary>
		private void RsGenerate(int[] codewords, int r_start, int check_count, int log_data_size, int prim_code)
		{
			int[] logTable = new int[log_data_size];
			int[] expTable = new int[log_data_size];
			// Log of zero is undefined; callers never look it up because GfMultiply returns 0 for a
			// zero operand first.
			logTable[0] = 1 - log_data_size;
			expTable[0] = 1;
			int i;
			for (i = 1; i < log_data_size; i++)
			{
				// Doubling past the field size is reduced by XOR with prim_code, so expTable[i] is
				// the generator raised to i, and logTable is filled as its inverse.
				expTable[i] = expTable[i - 1] * 2;
				if (expTable[i] >= log_data_size)
					expTable[i] = expTable[i] ^ prim_code;
				logTable[expTable[i]] = i;
			}
			int[] generator = new int[check_count + 1];
			for (int j = 1; j <= check_count; j++)
				generator[j] = 0;
			generator[0] = 1;
			// Builds the generator polynomial as the product of (x - a^k) for k = 1..check_count;
			// in this field subtraction is XOR.
			for (int k = 1; k <= check_count; k++)
			{
				generator[k] = generator[k - 1];
				for (int l = k - 1; l >= 1; l--)
				{
					generator[l] = generator[l - 1] ^ GfMultiply(generator[l], expTable[k], logTable, expTable, log_data_size);
				}
				generator[0] = GfMultiply(generator[0], expTable[k], logTable, expTable, log_data_size);
			}
			for (int count_i = r_start; count_i <= r_start + check_count; count_i++)
			{
				codewords[count_i] = 0;
			}
			// Polynomial division as a shift register: each data word is XORed with the leading
			// register to form the feedback, and the registers shift down by one while adding
			// feedback times the generator coefficients.
			for (int i2 = 0; i2 < r_start; i2++)
			{
				int feedback = codewords[r_start] ^ codewords[i2];
				for (int k2 = 0; k2 < check_count; k2++)
				{
					codewords[r_start + k2] = codewords[r_start + k2 + 1] ^ GfMultiply(feedback, generator[check_count - k2 - 1], logTable, expTable, log_data_size);
				}
			}
		}
		/// <summary>
		/// Builds the mode message that AztecMatrix places around the center. A compact symbol
		/// packs layers-1 in 2 bits and codewords-1 in 6 bits into two 4-bit words plus 5 checks,
		/// 28 bits in all. A full symbol packs 5 + 11 bits into four words plus 6 checks, 40 bits
		/// in all.
		/// </summary>
		private void set_mode_layer(int layers, int codewordCount, bool compact)
		{
			ModeMessage.Init();
			int[] words;
			int ii;
			if (compact)
			{
				ModeMessage.addBits(layers - 1, 2);
				ModeMessage.addBits(codewordCount - 1, 6);
				words = new int[8];
				// The header bits are drained back out of ModeMessage as 4-bit words, leaving it
				// empty before the words and checks are re-added. For 2 layers and 13 codewords
				// the words are 0101 and 1100.
				words[0] = ModeMessage.getAndRemoveBits(4);
				words[1] = ModeMessage.getAndRemoveBits(4);
				RsGenerate(words, 2, 5, 16, 19);
				for (ii = 0; ii < 7; ii++)
				{
					ModeMessage.addBits(words[ii], 4);
				}
			}
			else
			{
				ModeMessage.addBits(layers - 1, 5);
				ModeMessage.addBits(codewordCount - 1, 11);
				words = new int[11];
				words[0] = ModeMessage.getAndRemoveBits(4);
				words[1] = ModeMessage.getAndRemoveBits(4);
				words[2] = ModeMessage.getAndRemoveBits(4);
				words[3] = ModeMessage.getAndRemoveBits(4);
				RsGenerate(words, 4, 6, 16, 19);
				for (int i = 0; i < 10; i++)
				{
					ModeMessage.addBits(words[i], 4);
				}
			}
		}
		/// <summary>
		/// Runs the whole pipeline: bit encoding, size selection, codeword stuffing, check words
		/// and matrix placement. It returns false only when no UnitSize row can hold the data.
		/// </summary>
		private bool encodeAztecBarcode()
		{

			if (g_mode_id == BYTES)
			{
				Encode_Char();
			}
			else
			{
				Encode_Other();
			}
			// Bits needed once the correction share is added. 100 message bits at level 23 give
			// ceil(10000 / 77) = 130.
			int nc_count = round_up(BitOut.getLength() * 100.0 / (100 - m_level));

			// Extra headroom counted in codewords: at level 23, ceil(300 / 77) = 4 codewords,
			// scaled below by the codeword width of the size tried.
			int NCMAX = round_up(300.0 / (100 - m_level));
			if (m_format == AUTO)
				size_index = 0;
			else
				size_index = m_format - 1;

			int DMAX = 0;
			// A size fits when its total bits cover nc_count plus the headroom in its own codeword
			// width. For 130 bits and headroom 4, rows 0 (102 < 154) and 1 (126 < 154) fail and
			// row 2 (240 >= 178) is chosen.
			if (UnitSize[size_index, 5] < nc_count + NCMAX * UnitSize[size_index, 4])
			{
				DMAX = size_index;
				for (; DMAX < 36; DMAX++)
					if (UnitSize[DMAX, 5] >= nc_count + NCMAX * UnitSize[DMAX, 4])
					{
						size_index = DMAX;
						break;
					}
			}
			// DMAX reaches 36 only when the search ran past the last row without a fit.
			if (DMAX == 36)
				return false; // too much data for error correction level requested

			int bits = UnitSize[size_index, 4];
			// Data bits are regrouped into codewords of the chosen width; afterwards
			// codeword_count holds their count.
			binary_shift(bits, BitOut);
			// The compact mode message counts at most 64 data codewords; more take the full
			// four-layer size, whose codewords are as wide.
			if (size_index == 6 && codeword_count > 64)
				size_index = 7;

			// Check words fill whatever codeword capacity the data leaves, and the count is
			// clamped at zero.
			int check_count = UnitSize[size_index, 3] - codeword_count;
			if (check_count < 0)
				check_count = 0;
			DMAX = 0;
			for (; DMAX < codeword_count; DMAX++)
				d_cp[DMAX] = TotBarr[DMAX];
			// Field reduction value chosen by codeword width: 6-bit codewords keep 67, and 8, 10
			// and 12 bits select the other values.
			int gf = 67;
			if (bits == 8)
				gf = 301;
			if (bits == 10)
				gf = 1033;
			if (bits == 12)
				gf = 4201;
			if (check_count > 0)
			{
				RsGenerate(d_cp, codeword_count, check_count, pow2(bits), gf);
			}
			// Data and check codewords are laid end to end at the chosen width for placeDominos to
			// read in order.
			CodewordBits.Init();
			DMAX = 0;
			for (; DMAX < codeword_count + check_count; DMAX++)
			{
				CodewordBits.addBits(d_cp[DMAX], bits);
			}
			// The even rows among the first eight in UnitSize are the compact sizes.
			bool compact = size_index == 0 || size_index == 2 || size_index == 4 || size_index == 6;
			Matrix.Init(UnitSize[size_index, 1], UnitSize[size_index, 2], compact);
			// The mode message carries the layer count and the data codeword count, so it must be
			// built after binary_shift has set codeword_count.
			set_mode_layer(UnitSize[size_index, 0], codeword_count, compact);
			Matrix.placeModeMessage(ModeMessage, compact);
			Matrix.placeDominos(CodewordBits, compact);
			return true;
		}
		/// <summary>
		/// Copies Str into SDATA, replacing each ~d or ~D followed by three digits with one
		/// character whose value is the number modulo 256. For example, ~d065 becomes 'A' and ~d300
		/// becomes 44. Anything else, including a tilde without all three digits, is copied as is,
		/// and str_size becomes the new length.
		/// </summary>
		private void handle_tilde()
		{
			int m = 0;
			int strL = str_size;
			bool done = false;
			int i = 0;
			str_size = 0;
			while (i < strL)
			{
				done = false;
				m = Str[i];
				// The escape needs five characters, so a tilde among the last four characters is
				// copied literally.
				if (m == '~' && i + 4 < strL)
				{
					if (Str[i + 1] == 'd' || Str[i + 1] == 'D')
					{
						if (Str[i + 2] >= '0' && Str[i + 2] <= '9' && Str[i + 3] >= '0' && Str[i + 3] <= '9' && Str[i + 4] >= '0' && Str[i + 4] <= '9')
						{
							int d = ((Str[i + 2] - '0') * 100) + ((Str[i + 3] - '0') * 10) + (Str[i + 4] - '0');
							SDATA[str_size++] = (char) (d % 256);
							i += 5;
							done = true;
						}
					}
				}
				if (!done)
				{
					SDATA[str_size++] = (char) m;
					i++;
				}
			}
		}
		/// <summary>
		/// A count outside 2..26 or an ID outside 1..count turns structured append off. In that
		/// case the previously stored ID and count stay unchanged.
		/// </summary>
		public void SetStructuredAppend(bool AllowSA, int SymbolID, int SymbolCount)
		{
			m_gbAddSA = AllowSA;
			if (SymbolCount < 2 || SymbolCount > 26)
			{
				m_gbAddSA = false;
				return ;
			}
			if (SymbolID < 1 || SymbolID > SymbolCount)
			{
				m_gbAddSA = false;
				return ;
			}
			m_gSymbolID = (short) SymbolID;
			m_gSymbolCount = (short) SymbolCount;

		}
		/// <summary>
		/// Size is read as the capacity of Buffer. If it is too small, the required Size, Rows and
		/// Columns are returned with false and Buffer is not touched, so the caller can allocate
		/// and call again. Otherwise the grid is written row-major, one character per module.
		/// </summary>
		public bool GetPatternData(ref char[] Buffer, ref long Size, ref int Rows, ref int Columns)
		{
			bool ret;
			// The suffix and tilde expansion both change str_size, so the caller's length is saved
			// to be put back on every exit path.
			int spIndex = str_size;

			if (m_demo)
			{
				Str[str_size++] = 'Q';
				Str[str_size++] = 'T';
				Str[str_size++] = '7';
				Str[str_size++] = ' ';
				Str[str_size++] = 'D';
				Str[str_size++] = 'e';
				Str[str_size++] = 'm';
				Str[str_size++] = 'o';
			}
			if (m_handleTilde)
				handle_tilde();
			else
			{
				int i;
				for (i = 0; i < str_size; i++)
				{
					SDATA[i] = Str[i];
				}
			}
			// When the data fits no size, all three outputs are zeroed.
			if (!encodeAztecBarcode())
			{
				Size = 0;
				Rows = 0;
				Columns = 0;
				str_size = spIndex;
				return true;
			}
			m_rows = Matrix.getMaxY() - Matrix.getMinY() + 1;
			m_columns = Matrix.getMaxX() - Matrix.getMinX() + 1;
			// Dimensions come from the matrix bounds, so a 15x15 symbol needs Size of at least
			// 225.
			if (Size < m_rows * m_columns)
			{
				Size = m_rows * m_columns;
				Rows = m_rows;
				Columns = m_columns;
				ret = false;
			}
			else
			{

				Size = m_rows * m_columns;
				Rows = m_rows;
				Columns = m_columns;
				ret = true;
				long ibuf = 0;
				for (int y = Matrix.getMinY(); y <= Matrix.getMaxY(); y++)
				{
					for (int x = Matrix.getMinX(); x <= Matrix.getMaxX(); x++)
					{
						// Cells with state 1 or 3 are written as '1' and all other states as '0'.
						int State = Matrix.getValueAt(x, y);
						if (State == 1 || State == 3)
							Buffer[ibuf++] = '1';
						else
							Buffer[ibuf++] = '0';
					}
				}
			}
			str_size = spIndex; // restore the original length
			return ret;
		}
	}
}
