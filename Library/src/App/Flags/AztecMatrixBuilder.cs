/*
 * Builds the module matrix of an Aztec symbol in coordinates centred on the bullseye, where (0,0)
 * is the middle cell and each axis runs from its min to its max bound. Init must run first: it
 * sets the bounds, clears the used region to unset, then draws the finder, the orientation marks
 * and, for full symbols, the grid lines. placeModeMessage and placeDominos then read bits from a
 * BitBuffer and write them into rings around the finder. Both step over grid cells, which hold 2
 * or 3 instead of white 0 and black 1. Callers read the result through getValueAt and the bound
 * getters.
 */
using System;

namespace App.Flags
{
	internal class AztecMatrixBuilder
	{
		public AztecMatrixBuilder()
		{
		}

		/// <summary>
		/// Sets the size and redraws the fixed patterns; a second call clears every cell inside the
		/// new bounds but leaves cells outside them as they were.
		/// </summary>
		public void Init(int ww, int hh, bool compact)
		{
			this.width = ww;
			this.height = hh;
			this.compact = compact;
			// Bounds are symmetric around zero: for width 15, -1*14/2 gives minX -7 and maxX 7, so
			// the 15 columns map to array indices 0..14.
			this.minY = -1 * (this.height - 1) / 2;
			this.minX = -1 * (this.width - 1) / 2;
			this.maxY = (this.height - 1) / 2;
			this.maxX = (this.width - 1) / 2;
			// Only the width×height corner of the 151×151 array is cleared to unset.
			for (int i = 0; i < this.width; i++)
			{
				for (int j = 0; j < this.height; j++)
				{
					this.matrix[i, j] = ValueUnset;
				}
			}
			// Order matters: addGrids runs last, so on the x=0 and y=0 lines it replaces the
			// finder's cells with 2 or 3; at (0,0) the finder's black becomes 3.
			this.addFinder();
			this.addOrientationBits();
			if (!this.compact)
			{
				this.addGrids();
			}
		}

		/// <summary>
		/// Shifts centred coordinates by |minX| and |minY| into array indices, e.g. with minX -7
		/// the point x=-7 lands in column 0; a point beyond the 151×151 array throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void setBit(int x, int y, int value)
		{
			this.matrix[x + System.Math.Abs(this.minX), y + System.Math.Abs(this.minY)] = value;
		}

		public int getMinX()
		{
			return this.minX;
		}

		public int getMinY()
		{
			return this.minY;
		}

		public int getMaxX()
		{
			return this.maxX;
		}

		public int getMaxY()
		{
			return this.maxY;
		}

		/// <summary>
		/// Uses the same offset as setBit; a cell that was never set returns -1.
		/// </summary>
		public int getValueAt(int x, int y)
		{
			return this.matrix[x + System.Math.Abs(this.minX), y + System.Math.Abs(this.minY)];
		}

		/// <summary>
		/// Draws concentric square rings by Chebyshev distance max(|i|,|j|) from the centre, black
		/// at even distances and white at odd ones. The square spans -6..6 (13×13) for full symbols
		/// and -4..4 (9×9) for compact ones, so both the centre and the outermost ring are black.
		/// </summary>
		public void addFinder()
		{
			int n = 6;
			if (this.compact)
			{
				n = 4;
			}
			for (int i = -1 * n; i <= n; i++)
			{
				for (int j = -1 * n; j <= n; j++)
				{
					int distance = System.Math.Abs(i);
					if (System.Math.Abs(j) > distance)
					{
						distance = System.Math.Abs(j);
					}
					if ((distance + 1) % 2 == 0)
					{
						this.setBit(i, j, ValueWhite);
					}
					else
					{
						this.setBit(i, j, ValueBlack);
					}
				}
			}
		}

		/// <summary>
		/// The orientation marks sit on ring size+1, just outside the bullseye, around its corners.
		/// Each corner gets a different black/white pattern so the corners can be told apart.
		/// </summary>
		public void addOrientationBits()
		{
			int size = 6;
			if (this.compact)
			{
				size = 4;
			}
			// Three cells per corner: (-size-1, size+1) gets three white, (size+1, size+1) two
			// white and one black, (size+1, -size-1) two black and one white, and (-size-1,
			// -size-1) three black.
			this.setBit(-1 * size - 1, size, ValueWhite);
			this.setBit(-1 * size - 1, size + 1, ValueWhite);
			this.setBit(-1 * size, size + 1, ValueWhite);
			this.setBit(size + 1, size + 1, ValueWhite);
			this.setBit(size + 1, size, ValueBlack);
			this.setBit(size, size + 1, ValueWhite);
			this.setBit(size + 1, -1 * size, ValueBlack);
			this.setBit(size + 1, -1 * size - 1, ValueBlack);
			this.setBit(size, -1 * size - 1, ValueWhite);
			this.setBit(-1 * size, -1 * size - 1, ValueBlack);
			this.setBit(-1 * size - 1, -1 * size - 1, ValueBlack);
			this.setBit(-1 * size - 1, -1 * size, ValueBlack);
		}

		/// <summary>
		/// Marks every cell whose x or y is a multiple of 16, including the axes through the
		/// centre, with 2 where i+j is odd and 3 where it is even. C#'s % keeps the dividend's
		/// sign, but the ==0 test still matches -16, -32 and so on. These values differ from white
		/// and black, so the placement methods can recognise grid cells and skip them.
		/// </summary>
		public void addGrids()
		{
			int i = this.minX;
			while (i <= this.maxX)
			{
				int j = this.minY;
				while (j <= this.maxY)
				{
					if (i % 16 == 0 || j % 16 == 0)
					{
						if ((i + j + 1) % 2 == 0)
						{
							this.setBit(i, j, 2);
						}
						else
						{
							this.setBit(i, j, 3);
						}
					}
					j++;
				}
				i++;
			}
		}

		/// <summary>
		/// Writes the mode message on the ring at distance n+1 as four sides of length/4 bits each.
		/// The first side runs along y=-n-1 with x rising and the second along x=n+1 with y rising;
		/// the third along y=n+1 and the fourth along x=-n-1 fill from their highest index down. It
		/// takes one bit per cell through getAndRemoveBits(1), writing white for 0 and black
		/// otherwise.
		/// </summary>
		public void placeModeMessage(BitBuffer bs, bool compact)
		{
			int n = 6;
			int count = bs.getLength() / 4;
			if (compact)
			{
				n = 4;
			}
			int y = -n - 1;
			int x = -n + 1;
			for (int i = 0; i < count; i++)
			{
				// Stepping over a grid cell shifts x for the rest of this side. Example: full,
				// n=6, 10 bits per side start at x=-5; at i=5 the cell x=0 holds a grid value, so
				// x becomes -4 and the bits land on -5..-1 and 1..5.
				if (this.getValueAt(x + i, y) == 2 || this.getValueAt(x + i, y) == 3)
				{
					x++;
				}
				if (bs.getAndRemoveBits(1) == 0)
				{
					this.setBit(x + i, y, ValueWhite);
				}
				else
				{
					this.setBit(x + i, y, ValueBlack);
				}
			}
			y = -n + 1;
			x = n + 1;
			for (int j = 0; j < count; j++)
			{
				if (this.getValueAt(x, y + j) == 2 || this.getValueAt(x, y + j) == 3)
				{
					y++;
				}
				if (bs.getAndRemoveBits(1) == 0)
				{
					this.setBit(x, y + j, ValueWhite);
				}
				else
				{
					this.setBit(x, y + j, ValueBlack);
				}
			}
			y = n + 1;
			// With n=6 and 10 bits, x starts at -4, so k=9 gives 5 and the grid cell at 0 pushes
			// the rest to -1..-5; compact n=4 with 7 bits covers 3 down to -3.
			x = -n + 2;
			if (compact)
			{
				x = -n + 1;
			}
			for (int k = count - 1; k >= 0; k--)
			{
				if (this.getValueAt(x + k, y) == 2 || this.getValueAt(x + k, y) == 3)
				{
					x--;
				}
				if (bs.getAndRemoveBits(1) == 0)
				{
					this.setBit(x + k, y, ValueWhite);
				}
				else
				{
					this.setBit(x + k, y, ValueBlack);
				}
			}
			y = -n + 2;
			if (compact)
			{
				y = -n + 1;
			}
			x = -n - 1;
			for (int l = count - 1; l >= 0; l--)
			{
				if (this.getValueAt(x, y + l) == 2 || this.getValueAt(x, y + l) == 3)
				{
					y--;
				}
				if (bs.getAndRemoveBits(1) == 0)
				{
					this.setBit(x, y + l, ValueWhite);
				}
				else
				{
					this.setBit(x, y + l, ValueBlack);
				}
			}
		}

		/// <summary>
		/// Fills data layers outward as square bands two cells thick, starting just outside the
		/// mode message ring, until the band's row j passes minY. Each band covers four sides in
		/// turn: rows j and j+1 with x rising, two columns on the positive x side with y rising,
		/// two rows on the positive y side with x falling, then two columns on the negative x side
		/// with y falling. Each cell pair takes two bits from getAndRemoveBitsFILO, the y2 or l2
		/// cell first.
		/// </summary>
		public void placeDominos(BitBuffer bs, bool compact)
		{
			int n = 6;
			if (compact)
			{
				n = 4;
			}
			// Compact example, n=4: the first band uses rows -7,-6, columns 6,7, rows 6,7 and
			// columns -6,-7, with 13 pairs per side and 104 cells in all. Then j becomes -9, below
			// minY -7 for a 15-wide symbol, so the loop ends.
			int j = -n - 3;
			int k = -n - 1;
			while (j >= this.minY)
			{
				int l = j;
				int y = j;
				int y2 = j + 1;
				int x = k;
				// If a band row falls on a grid line, the rows shift one step further from the
				// centre so neither lands on it, and l follows y.
				if (y2 % 16 == 0)
				{
					y2--;
					y--;
					l--;
				}
				if (y % 16 == 0)
				{
					y--;
					l--;
				}
				int xEnd = System.Math.Abs(k) + 2;
				if ((x - 1) % 16 == 0 || (x - 2) % 16 == 0)
				{
					xEnd++;
				}
				while (x <= xEnd)
				{
					// Full symbols skip cells on grid lines without consuming bits; compact
					// symbols have no grid, so every cell is written.
					if (x % 16 != 0 || compact)
					{
						this.setBit(x, y2, bs.getAndRemoveBitsFILO(1));
						this.setBit(x, y, bs.getAndRemoveBitsFILO(1));
					}
					x++;
				}
				int i = System.Math.Abs(y);
				y = y2 + 1;
				x = System.Math.Abs(k) + 2;
				int l2 = System.Math.Abs(k) + 1;
				// Columns on the positive side are pushed outward past a grid column the same way
				// the rows were.
				if (l2 % 16 == 0)
				{
					l2++;
					x++;
				}
				if (x % 16 == 0)
				{
					x++;
				}
				while (y <= i)
				{
					if (y % 16 != 0 || compact)
					{
						this.setBit(l2, y, bs.getAndRemoveBitsFILO(1));
						this.setBit(x, y, bs.getAndRemoveBitsFILO(1));
					}
					y++;
				}
				y = System.Math.Abs(j);
				y2 = System.Math.Abs(j + 1);
				x = l2 - 1;
				if (y2 % 16 == 0)
				{
					y2++;
					y++;
					// Moving j here keeps the next strip aligned after a grid row has been
					// stepped over.
					j--;
				}
				if (y % 16 == 0)
				{
					y++;
					j--;
				}
				while (x >= -1 * xEnd)
				{
					if (x % 16 != 0 || compact)
					{
						this.setBit(x, y2, bs.getAndRemoveBitsFILO(1));
						this.setBit(x, y, bs.getAndRemoveBitsFILO(1));
					}
					x--;
				}
				y = y2 - 1;
				x = k - 2;
				l2 = k - 1;
				// On the negative side k moves with the columns, so the next band, at k-2, starts
				// beyond them.
				if (l2 % 16 == 0)
				{
					l2--;
					x--;
					k--;
				}
				if (x % 16 == 0)
				{
					x--;
					k--;
				}
				while (y >= l)
				{
					if (y % 16 != 0 || compact)
					{
						this.setBit(l2, y, bs.getAndRemoveBitsFILO(1));
						this.setBit(x, y, bs.getAndRemoveBitsFILO(1));
					}
					y--;
				}
				// Each band is two cells thick, so the next one starts two rows and two columns
				// further out.
				j -= 2;
				k -= 2;
			}
		}

		private const int ValueUnset = -1;

		private const int ValueWhite = 0;

		private const int ValueBlack = 1;

		private const int ModeUpper = 0;

		private const int ModeLower = 1;

		private const int ModeMixed = 2;

		private const int ModePunct = 3;

		private const int ModeDigit = 4;

		private const int ModeBinary = 5;

		private const int ModeFnc = 6;

		private const int UpperLatchToMixed = 29;

		private const int UpperBinaryShift = 31;

		private const int DigitLatchToUpper = 14;

		private const int UpperPunctShift = 0;

		private const int UpperLatchToLower = 28;

		private const int DigitShiftToUpper = 15;

		private const int CodeLowerLatch = 28;

		private const int CodeMixedLatch = 29;

		private const int CodeDigitLatch = 30;

		private const int CodeBinaryShift = 31;

		private const int NoCode = -1;

		private const int FirstCode = 0;

		private const int TypeCompact = 0;

		private const int TypeFull = 1;

		private const int ColumnLayers = 0;

		private const int ColumnWidth = 1;

		private const int ColumnHeight = 2;

		private const int ColumnCodewords = 3;

		private const int ColumnCodewordSize = 4;

		private const int ColumnTotalBits = 5;

		private const int ColumnDigitCapacity = 6;

		private const int ColumnTextCapacity = 7;

		private const int ColumnByteCapacity = 8;

		private int width;

		private int height;

		/// <summary>
		/// Inclusive bounds of the centred coordinates, set by Init.
		/// </summary>
		private int minX;

		private int minY;

		private int maxX;

		private int maxY;

		private bool compact;

		/// <summary>
		/// Fixed at 151×151, the largest width and height in SymbolSizes; Init does not resize it.
		/// </summary>
		private int[,] matrix = new int[151, 151];

		/// <summary>
		/// One row per size with nine values each; the sixth value is the fourth times the fifth,
		/// e.g. 17×6=102 and 120×8=960. Layer counts 1 to 4 each appear in two rows with different
		/// widths.
		/// </summary>
		private static readonly int[,] SymbolSizes = new int[,]
		{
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
			}
		};

		/// <summary>
		/// 32 rows whose first value equals the row index; -1 marks a code with no entry in that
		/// column.
		/// </summary>
		private static readonly int[,] CharacterTable = new int[,]
		{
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
			}
		};
	}
}
