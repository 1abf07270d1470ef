/*
 * Builds a square grid of module values, addressed by signed coordinates centred on zero, around a
 * ring-shaped finder. Init sets the size and fills every cell with -1 for unset. It then draws the
 * finder rings and the corner orientation marks, and for non-compact symbols reference lines every
 * 16 modules, stored as 2 or 3. placeModeMessage then writes one ring of bits just outside the
 * finder, and placeDominos lays pairs of bits in rings further out. Both consume the BitBuffer
 * they are given, one bit per cell.
 */
using System;
using System.Runtime.CompilerServices;

namespace App
{
	internal class QrMatrix
	{
		private int width;

		private int height;

		private int minX;

		private int minY;

		private int maxX;

		private int maxY;

		private bool isCompact;

		/// <summary>
		/// Fixed 151x151 backing store; width and height must not exceed 151.
		/// </summary>
		private int[,] matrix = new int[151, 151];

		private static readonly int[,] LayerTable = new int[,] { 
			{ 1, 15, 15, 17, 6, 102, 13, 12, 6 }, { 1, 19, 19, 21, 6, 126, 18, 15, 8 }, { 2, 19, 19, 40, 6, 240, 40, 33, 19 }, { 2, 23, 23, 48, 6, 288, 49, 40, 24 }, { 3, 23, 23, 51, 8, 408, 70, 57, 33 }, { 3, 27, 27, 60, 8, 480, 84, 68, 40 }, { 4, 27, 27, 76, 8, 608, 110, 89, 53 }, { 4, 31, 31, 88, 8, 704, 128, 104, 62 }, { 5, 37, 37, 120, 8, 960, 178, 144, 87 }, { 6, 41, 41, 156, 8, 1248, 232, 187, 114 }, 
			{ 7, 45, 45, 196, 8, 1568, 294, 236, 145 }, { 8, 49, 49, 240, 8, 1920, 362, 291, 179 }, { 9, 53, 53, 230, 10, 2300, 433, 348, 214 }, { 10, 57, 57, 272, 10, 2720, 516, 414, 256 }, { 11, 61, 61, 316, 10, 3160, 601, 482, 298 }, { 12, 67, 67, 364, 10, 3640, 691, 554, 343 }, { 13, 71, 71, 416, 10, 4160, 793, 636, 394 }, { 14, 75, 75, 470, 10, 4700, 896, 718, 446 }, { 15, 79, 79, 528, 10, 5280, 1008, 808, 502 }, { 16, 83, 83, 588, 10, 5880, 1123, 900, 559 }, 
			{ 17, 87, 87, 652, 10, 6520, 1246, 998, 621 }, { 18, 91, 91, 720, 10, 7200, 1378, 1104, 687 }, { 19, 95, 95, 790, 10, 7900, 1511, 1210, 753 }, { 20, 101, 101, 864, 10, 8640, 1653, 1324, 824 }, { 21, 105, 105, 940, 10, 9400, 1801, 1442, 898 }, { 22, 109, 109, 1020, 10, 10200, 1956, 1566, 976 }, { 23, 113, 113, 920, 12, 11040, 2116, 1694, 1056 }, { 24, 117, 117, 992, 12, 11904, 2281, 1826, 1138 }, { 25, 121, 121, 1066, 12, 12792, 2452, 1963, 1224 }, { 26, 125, 125, 1144, 12, 13728, 2632, 2107, 1314 }, 
			{ 27, 131, 131, 1224, 12, 14688, 2818, 2256, 1407 }, { 28, 135, 135, 1306, 12, 15672, 3007, 2407, 1501 }, { 29, 139, 139, 1392, 12, 16704, 3205, 2565, 1600 }, { 30, 143, 143, 1480, 12, 17760, 3409, 2728, 1702 }, { 31, 147, 147, 1570, 12, 18840, 3616, 2894, 1806 }, { 32, 151, 151, 1664, 12, 19968, 3832, 3067, 1914 }
		 };

		private static readonly int[,] CharTable = new int[,] { { 0, -1, -1, -1, -1, -1 }, { 1, 32, 32, 32, 13, 32 }, { 2, 65, 97, 1, 3338, 48 }, { 3, 66, 98, 2, 11808, 49 }, { 4, 67, 99, 3, 11296, 50 }, { 5, 68, 100, 4, 14880, 51 }, { 6, 69, 101, 5, 33, 52 }, { 7, 70, 102, 6, 34, 53 }, { 8, 71, 103, 7, 35, 54 }, { 9, 72, 104, 8, 36, 55 }, { 10, 73, 105, 9, 37, 56 }, { 11, 74, 106, 10, 38, 57 }, { 12, 75, 107, 11, 39, 44 }, { 13, 76, 108, 12, 40, 46 }, { 14, 77, 109, 13, 41, -1 }, { 15, 78, 110, 27, 42, -1 }, { 16, 79, 111, 28, 43, -1 }, { 17, 80, 112, 29, 44, -1 }, { 18, 81, 113, 30, 45, -1 }, { 19, 82, 114, 31, 46, -1 }, 
			{ 20, 83, 115, 64, 47, -1 }, { 21, 84, 116, 92, 58, -1 }, { 22, 85, 117, 94, 59, -1 }, { 23, 86, 118, 95, 60, -1 }, { 24, 87, 119, 96, 61, -1 }, { 25, 88, 120, 124, 62, -1 }, { 26, 89, 121, 126, 63, -1 }, { 27, 90, 122, 127, 91, -1 }, { 28, -1, -1, -1, 93, -1 }, { 29, -1, -1, -1, 123, -1 }, { 30, -1, -1, -1, 125, -1 }, { 31, -1, -1, -1, -1, -1 }
		 };

		public void Init(int ww, int hh, bool compact)
		{
			width = ww;
			height = hh;
			isCompact = compact;
			// An odd width such as 15 gives (15-1)/2 = 7, so x runs -7..7; setBit and getValueAt
			// add |minX| and |minY| to reach array indices 0..14.
			minY = -1 * ((height - 1) / 2);
			minX = -1 * ((width - 1) / 2);
			maxY = (height - 1) / 2;
			maxX = (width - 1) / 2;
			for (int i = 0; i < width; i++)
			{
				for (int j = 0; j < height; j++)
				{
					matrix[i, j] = -1;
				}
			}
			// Order matters: addGrids runs last and overwrites whatever lies on a multiple of 16,
			// including the finder cells on the axes x = 0 and y = 0.
			addFinder();
			addOrientationBits();
			if (!isCompact)
			{
				addGrids();
			}
		}

		/// <summary>
		/// Coordinates are not checked against minX..maxX; a shifted index outside 0..150 throws
		/// IndexOutOfRangeException.
		/// </summary>
		public void setBit(int x, int y, int value)
		{
			matrix[x + Math.Abs(minX), y + Math.Abs(minY)] = value;
		}

		public int getMinX()
		{
			return minX;
		}

		public int getMinY()
		{
			return minY;
		}

		public int getMaxX()
		{
			return maxX;
		}

		public int getMaxY()
		{
			return maxY;
		}

		public int getValueAt(int x, int y)
		{
			return matrix[x + Math.Abs(minX), y + Math.Abs(minY)];
		}

		/// <summary>
		/// Draws concentric square rings around the centre, spanning -n..n (13x13 when full,
		/// 9x9 when compact). A cell's ring is its Chebyshev distance from the centre. Even
		/// distances, including the centre, get 1 and odd distances get 0.
		/// </summary>
		public void addFinder()
		{
			int n = 6;
			if (isCompact)
			{
				n = 4;
			}
			for (int i = -1 * n; i <= n; i++)
			{
				for (int j = -1 * n; j <= n; j++)
				{
					int distance = Math.Abs(i);
					if (Math.Abs(j) > distance)
					{
						distance = Math.Abs(j);
					}
					if ((distance + 1) % 2 != 0)
					{
						setBit(i, j, 1);
					}
					else
					{
						setBit(i, j, 0);
					}
				}
			}
		}

		/// <summary>
		/// Marks cells just outside the finder, at distance size+1, near its corners. These fixed
		/// 0/1 patterns let a reader tell the symbol's rotation.
		/// </summary>
		public void addOrientationBits()
		{
			int size = 6;
			if (isCompact)
			{
				size = 4;
			}
			// Each corner gets three cells with a different count of ones: with size 6, the group
			// at (-7,7) holds three 0s, (7,7) holds one 1, (7,-7) holds two 1s and (-7,-7) holds
			// three 1s.
			setBit(-1 * size - 1, size, 0);
			setBit(-1 * size - 1, size + 1, 0);
			setBit(-1 * size, size + 1, 0);
			setBit(size + 1, size + 1, 0);
			setBit(size + 1, size, 1);
			setBit(size, size + 1, 0);
			setBit(size + 1, -1 * size, 1);
			setBit(size + 1, -1 * size - 1, 1);
			setBit(size, -1 * size - 1, 0);
			setBit(-1 * size, -1 * size - 1, 1);
			setBit(-1 * size - 1, -1 * size - 1, 1);
			setBit(-1 * size - 1, -1 * size, 1);
		}

		public void addGrids()
		{
			for (int i = minX; i <= maxX; i++)
			{
				for (int j = minY; j <= maxY; j++)
				{
					// C# remainder is also 0 for negative multiples such as -16. The parity of i+j
					// alternates 2 and 3 along a line: (0,0) gives 3 because (0+0+1)%2 is 1, and
					// (0,1) gives 2.
					if (i % 16 == 0 || j % 16 == 0)
					{
						if ((i + j + 1) % 2 == 0)
						{
							setBit(i, j, 2);
						}
						else
						{
							setBit(i, j, 3);
						}
					}
				}
			}
		}

		public void placeModeMessage(BitBuffer bs, bool compact)
		{
			int n = 6;
			// Each of the four sides takes a quarter of the buffer, read from the front one bit at
			// a time.
			int count = bs.getLength() / 4;
			if (compact)
			{
				n = 4;
			}
			int i = -n - 1;
			int k = -n + 1;
			for (int j = 0; j < count; j++)
			{
				// A grid cell (2 or 3) shifts the offset by one so the bit lands past it. With
				// count 10 and n 6, the first side covers x = -5..5 on row -7 and skips x = 0.
				if (getValueAt(k + j, i) == 2 || getValueAt(k + j, i) == 3)
				{
					k++;
				}
				if (bs.getAndRemoveBits(1) == 0)
				{
					setBit(k + j, i, 0);
				}
				else
				{
					setBit(k + j, i, 1);
				}
			}
			i = -n + 1;
			k = n + 1;
			for (int j = 0; j < count; j++)
			{
				if (getValueAt(k, i + j) == 2 || getValueAt(k, i + j) == 3)
				{
					i++;
				}
				if (bs.getAndRemoveBits(1) == 0)
				{
					setBit(k, i + j, 0);
				}
				else
				{
					setBit(k, i + j, 1);
				}
			}
			// The third and fourth sides run with j descending. In the full case the start is one
			// further along to make room for the grid cell skipped on the way back, so the side
			// again spans -5..5 without 0.
			i = n + 1;
			k = -n + 2;
			if (compact)
			{
				k = -n + 1;
			}
			for (int j = count - 1; j >= 0; j--)
			{
				if (getValueAt(k + j, i) == 2 || getValueAt(k + j, i) == 3)
				{
					k--;
				}
				if (bs.getAndRemoveBits(1) == 0)
				{
					setBit(k + j, i, 0);
				}
				else
				{
					setBit(k + j, i, 1);
				}
			}
			i = -n + 2;
			if (compact)
			{
				i = -n + 1;
			}
			k = -n - 1;
			for (int j = count - 1; j >= 0; j--)
			{
				if (getValueAt(k, i + j) == 2 || getValueAt(k, i + j) == 3)
				{
					i--;
				}
				if (bs.getAndRemoveBits(1) == 0)
				{
					setBit(k, i + j, 0);
				}
				else
				{
					setBit(k, i + j, 1);
				}
			}
		}

		public void placeDominos(BitBuffer bs, bool compact)
		{
			int n = 6;
			if (compact)
			{
				n = 4;
			}
			// Each pass lays one ring two cells thick, sides in the order top, right, bottom,
			// left. Each pair puts its first bit on the inner cell and its second on the outer
			// cell, and bits come off the end of the buffer. With n 6, the first ring uses rows
			// -8/-9 for x -7..9, columns 8/9 for y -7..9, rows 8/9 for x 7..-9, and columns -8/-9
			// for y 7..-9.
			int row = -n - 3;
			int col = -n - 1;
			while (row >= minY)
			{
				int innerRow = row;
				int outerRow = row;
				int nextRow = row + 1;
				int pos = col;
				// If either row of the pair falls on a grid line, the pair moves one row outward
				// to step over it.
				if (nextRow % 16 == 0)
				{
					nextRow--;
					outerRow--;
					innerRow--;
				}
				if (outerRow % 16 == 0)
				{
					outerRow--;
					innerRow--;
				}
				int limit = Math.Abs(col) + 2;
				if ((pos - 1) % 16 == 0 || (pos - 2) % 16 == 0)
				{
					limit++;
				}
				for (; pos <= limit; pos++)
				{
					// Non-compact symbols skip grid columns and rows, so no bit is consumed for
					// those cells.
					if (pos % 16 == 0 && !compact)
					{
						continue;
					}
					setBit(pos, nextRow, bs.getAndRemoveBitsFILO(1));
					setBit(pos, outerRow, bs.getAndRemoveBitsFILO(1));
				}
				int end = Math.Abs(outerRow);
				outerRow = nextRow + 1;
				pos = Math.Abs(col) + 2;
				int pos2 = Math.Abs(col) + 1;
				if (pos2 % 16 == 0)
				{
					pos2++;
					pos++;
				}
				if (pos % 16 == 0)
				{
					pos++;
				}
				for (; outerRow <= end; outerRow++)
				{
					if (outerRow % 16 == 0 && !compact)
					{
						continue;
					}
					setBit(pos2, outerRow, bs.getAndRemoveBitsFILO(1));
					setBit(pos, outerRow, bs.getAndRemoveBitsFILO(1));
				}
				outerRow = Math.Abs(row);
				nextRow = Math.Abs(row + 1);
				pos = pos2 - 1;
				if (nextRow % 16 == 0)
				{
					nextRow++;
					outerRow++;
					// Lowering row here, and col further down, keeps later rings outside the line
					// that was just stepped over.
					row--;
				}
				if (outerRow % 16 == 0)
				{
					outerRow++;
					row--;
				}
				for (; pos >= -1 * limit; pos--)
				{
					if (pos % 16 == 0 && !compact)
					{
						continue;
					}
					setBit(pos, nextRow, bs.getAndRemoveBitsFILO(1));
					setBit(pos, outerRow, bs.getAndRemoveBitsFILO(1));
				}
				outerRow = nextRow - 1;
				pos = col - 2;
				pos2 = col - 1;
				if (pos2 % 16 == 0)
				{
					pos2--;
					pos--;
					col--;
				}
				if (pos % 16 == 0)
				{
					pos--;
					col--;
				}
				for (; outerRow >= innerRow; outerRow--)
				{
					if (outerRow % 16 == 0 && !compact)
					{
						continue;
					}
					setBit(pos2, outerRow, bs.getAndRemoveBitsFILO(1));
					setBit(pos, outerRow, bs.getAndRemoveBitsFILO(1));
				}
				// Moves two cells outward for the next ring; the loop ends once row passes minY.
				row -= 2;
				col -= 2;
			}
		}
	}
}
