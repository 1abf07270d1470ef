/*
 * Builds the module grid of an Aztec symbol in a fixed 151 by 151 int array, addressed with
 * centre-relative coordinates so that (0,0) is the symbol centre and x and y run over minX..maxX
 * and minY..maxY. Init must run first: it stores the size, marks the used cells empty, then draws
 * the square finder rings, the corner orientation marks and, for non-compact symbols, the
 * reference grid. placeModeMessage then fills the ring around the finder from the front of a
 * BitBuffer. placeDominos spirals outward in rings two cells thick, taking bits from the end of a
 * buffer. Grid cells hold 2 or 3, and both placement methods test for those values so they can
 * step around them.
 */
using System;

namespace Aztec
{
    internal class AztecMatrix
    {
        /// <summary>
        /// Values stored in matrix; the reference grid writes 2 and 3 directly, outside these
        /// three.
        /// </summary>
        private const int CellEmpty = -1;
        private const int CellWhite = 0;
        private const int CellBlack = 1;
        private const int ModeUpper = 0;
        private const int ModeLower = 1;
        private const int ModeMixed = 2;
        private const int ModePunct = 3;
        private const int ModeDigit = 4;
        private const int ModeBinary = 5;
        private const int ModeCount = 6;
        private const int UpperToMixedLatch = 29;
        private const int BinaryShift = 31;
        private const int DigitToUpperLatch = 14;
        private const int PunctShift = 0;
        private const int LowerToUpperShift = 28;
        private const int DigitToUpperShift = 15;
        private const int LowerLatch = 28;
        private const int UpperLatch = 29;
        private const int DigitLatch = 30;
        private const int PunctToUpperLatch = 31;
        private const int NoCode = -1;
        private const int FirstCode = 0;
        private const int FullSymbol = 0;
        private const int CompactSymbol = 1;
        private const int ColLayers = 0;
        private const int ColWidth = 1;
        private const int ColHeight = 2;
        private const int ColCodewords = 3;
        private const int ColCodewordBits = 4;
        private const int ColTotalBits = 5;
        private const int ColDigitCapacity = 6;
        private const int ColTextCapacity = 7;
        private const int ColByteCapacity = 8;
        /// <summary>
        /// Set by Init; the bounds come from integer halving, so a width of 15 gives minX -7 and
        /// maxX 7.
        /// </summary>
        private int width;
        private int height;
        private int minX;
        private int minY;
        private int maxX;
        private int maxY;
        private bool isCompact;
        /// <summary>
        /// Fixed at 151 per side, which equals the largest width and height in layerTable; a larger
        /// size passed to Init would index past the array and throw IndexOutOfRangeException.
        /// </summary>
        private int[,] matrix = new int[151, 151];

        public AztecMatrix()
        {
        }

        /// <summary>
        /// One row per layer configuration, read through the Col* constants; in every row width
        /// equals height, and the total-bit column equals codewords times bits per codeword, e.g.
        /// 17 × 6 = 102 in the first row.
        /// </summary>
        private static readonly int[,] layerTable = new int[,]
        {
            { 1, 15, 15, 17, 6, 102, 13, 12, 6 },
            { 1, 19, 19, 21, 6, 126, 18, 15, 8 },
            { 2, 19, 19, 40, 6, 240, 40, 33, 19 },
            { 2, 23, 23, 48, 6, 288, 49, 40, 24 },
            { 3, 23, 23, 51, 8, 408, 70, 57, 33 },
            { 3, 27, 27, 60, 8, 480, 84, 68, 40 },
            { 4, 27, 27, 76, 8, 608, 110, 89, 53 },
            { 4, 31, 31, 88, 8, 704, 128, 104, 62 },
            { 5, 37, 37, 120, 8, 960, 178, 144, 87 },
            { 6, 41, 41, 156, 8, 1248, 232, 187, 114 },
            { 7, 45, 45, 196, 8, 1568, 294, 236, 145 },
            { 8, 49, 49, 240, 8, 1920, 362, 291, 179 },
            { 9, 53, 53, 230, 10, 2300, 433, 348, 214 },
            { 10, 57, 57, 272, 10, 2720, 516, 414, 256 },
            { 11, 61, 61, 316, 10, 3160, 601, 482, 298 },
            { 12, 67, 67, 364, 10, 3640, 691, 554, 343 },
            { 13, 71, 71, 416, 10, 4160, 793, 636, 394 },
            { 14, 75, 75, 470, 10, 4700, 896, 718, 446 },
            { 15, 79, 79, 528, 10, 5280, 1008, 808, 502 },
            { 16, 83, 83, 588, 10, 5880, 1123, 900, 559 },
            { 17, 87, 87, 652, 10, 6520, 1246, 998, 621 },
            { 18, 91, 91, 720, 10, 7200, 1378, 1104, 687 },
            { 19, 95, 95, 790, 10, 7900, 1511, 1210, 753 },
            { 20, 101, 101, 864, 10, 8640, 1653, 1324, 824 },
            { 21, 105, 105, 940, 10, 9400, 1801, 1442, 898 },
            { 22, 109, 109, 1020, 10, 10200, 1956, 1566, 976 },
            { 23, 113, 113, 920, 12, 11040, 2116, 1694, 1056 },
            { 24, 117, 117, 992, 12, 11904, 2281, 1826, 1138 },
            { 25, 121, 121, 1066, 12, 12792, 2452, 1963, 1224 },
            { 26, 125, 125, 1144, 12, 13728, 2632, 2107, 1314 },
            { 27, 131, 131, 1224, 12, 14688, 2818, 2256, 1407 },
            { 28, 135, 135, 1306, 12, 15672, 3007, 2407, 1501 },
            { 29, 139, 139, 1392, 12, 16704, 3205, 2565, 1600 },
            { 30, 143, 143, 1480, 12, 17760, 3409, 2728, 1702 },
            { 31, 147, 147, 1570, 12, 18840, 3616, 2894, 1806 },
            { 32, 151, 151, 1664, 12, 19968, 3832, 3067, 1914 }
        };

        /// <summary>
        /// Row r starts with r itself, 0 to 31, and -1 marks columns that have no entry for that
        /// row.
        /// </summary>
        private static readonly int[,] characterTable = new int[,]
        {
            { 0, -1, -1, -1, -1, -1 },
            { 1, 32, 32, 32, 13, 32 },
            { 2, 65, 97, 1, 3338, 48 },
            { 3, 66, 98, 2, 11808, 49 },
            { 4, 67, 99, 3, 11296, 50 },
            { 5, 68, 100, 4, 14880, 51 },
            { 6, 69, 101, 5, 33, 52 },
            { 7, 70, 102, 6, 34, 53 },
            { 8, 71, 103, 7, 35, 54 },
            { 9, 72, 104, 8, 36, 55 },
            { 10, 73, 105, 9, 37, 56 },
            { 11, 74, 106, 10, 38, 57 },
            { 12, 75, 107, 11, 39, 44 },
            { 13, 76, 108, 12, 40, 46 },
            { 14, 77, 109, 13, 41, -1 },
            { 15, 78, 110, 27, 42, -1 },
            { 16, 79, 111, 28, 43, -1 },
            { 17, 80, 112, 29, 44, -1 },
            { 18, 81, 113, 30, 45, -1 },
            { 19, 82, 114, 31, 46, -1 },
            { 20, 83, 115, 64, 47, -1 },
            { 21, 84, 116, 92, 58, -1 },
            { 22, 85, 117, 94, 59, -1 },
            { 23, 86, 118, 95, 60, -1 },
            { 24, 87, 119, 96, 61, -1 },
            { 25, 88, 120, 124, 62, -1 },
            { 26, 89, 121, 126, 63, -1 },
            { 27, 90, 122, 127, 91, -1 },
            { 28, -1, -1, -1, 93, -1 },
            { 29, -1, -1, -1, 123, -1 },
            { 30, -1, -1, -1, 125, -1 },
            { 31, -1, -1, -1, -1, -1 }
        };

        /// <summary>
        /// For an odd size 2k+1 the halving gives coordinates -k..k, covering exactly 2k+1 cells;
        /// e.g. 15 gives -7..7.
        /// </summary>
        public void Init(int ww, int hh, bool compact)
        {
            width = ww;
            height = hh;
            isCompact = compact;
            minY = -1 * ((height - 1) / 2);
            minX = -1 * ((width - 1) / 2);
            maxY = (height - 1) / 2;
            maxX = (width - 1) / 2;
            // Only the width by height block at the start of the array is reset; cells beyond it
            // keep whatever an earlier Init left there.
            for (int n = 0; n < width; n++)
            {
                for (int i = 0; i < height; i++)
                {
                    matrix[n, i] = CellEmpty;
                }
            }
            // These fixed patterns are drawn before any placement call, because placeModeMessage
            // and placeDominos place their bits around them.
            addFinder();
            addOrientationBits();
            if (!isCompact)
            {
                addGrids();
            }
        }

        /// <summary>
        /// Shifts centre-relative coordinates by |minX| and |minY| so that minX maps to array index
        /// 0; with minX -7, x = 0 lands at index 7. There is no bounds check, so coordinates
        /// outside the array throw.
        /// </summary>
        public void setBit(int x, int y, int value)
        {
            matrix[x + Math.Abs(minX),
                y + Math.Abs(minY)] = value;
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

        /// <summary>
        /// Uses the same offset as setBit, so a read and a write with equal coordinates reach the
        /// same cell.
        /// </summary>
        public int getValueAt(int x, int y)
        {
            return matrix[x + Math.Abs(minX),
                y + Math.Abs(minY)];
        }

        /// <summary>
        /// Colours every cell within Chebyshev distance n of the centre (6 for full, 4 for compact)
        /// by the parity of that distance. Even distances, including the centre, are black and odd
        /// ones white, giving concentric square rings out to a black outer ring at distance n.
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
                    if ((distance + 1) % 2 == 0)
                    {
                        setBit(i, j, CellWhite);
                    }
                    else
                    {
                        setBit(i, j, CellBlack);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the finder radius as size. The three cells at each corner hold different numbers of
        /// black cells: none near (-size-1, size+1), one near (size+1, size+1), two near (size+1,
        /// -size-1) and three near (-size-1, -size-1), so each corner can be told apart.
        /// </summary>
        public void addOrientationBits()
        {
            int size = 6;
            if (isCompact)
            {
                size = 4;
            }
            // Marks sit in the ring just outside the finder's corners, three cells at each corner.
            setBit(-1 * size - 1, size, CellWhite);
            setBit(-1 * size - 1, size + 1, CellWhite);
            setBit(-1 * size, size + 1, CellWhite);
            setBit(size + 1, size + 1, CellWhite);
            setBit(size + 1, size, CellBlack);
            setBit(size, size + 1, CellWhite);
            setBit(size + 1, -1 * size, CellBlack);
            setBit(size + 1, -1 * size - 1, CellBlack);
            setBit(size, -1 * size - 1, CellWhite);
            setBit(-1 * size, -1 * size - 1, CellBlack);
            setBit(-1 * size - 1, -1 * size - 1, CellBlack);
            setBit(-1 * size - 1, -1 * size, CellBlack);
        }

        /// <summary>
        /// Marks every cell whose x or y is a multiple of 16, including the axes through the
        /// centre, with 2 or 3 alternating by the parity of x + y: (0,0) gets 3 and (0,1) gets 2.
        /// C# keeps the sign of % for negative operands, but any nonzero remainder still selects 3,
        /// so the alternation holds on both sides of the centre.
        /// </summary>
        public void addGrids()
        {
            for (int i = minX; i <= maxX; i++)
            {
                for (int j = minY; j <= maxY; j++)
                {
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

        /// <summary>
        /// Writes count = length / 4 bits, each taken from the front of bs, onto each side of the
        /// ring at distance n + 1 around the finder, in this order: row -n-1 with x rising, column
        /// n+1 with y rising, row n+1 with x falling, then column -n-1 with y falling.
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
                // A grid cell bumps the start offset by one, so that cell and every later cell on
                // this side shift one step. With 40 bits on a full symbol, count is 10 and x
                // starts at -5; at i = 5 the target (0, -7) is grid, so the bits land on x =
                // -5..-1 and 1..5.
                if (getValueAt(x + i, y) == 2 || getValueAt(x + i, y) == 3)
                {
                    x++;
                }
                if (bs.getAndRemoveBits(1) == 0)
                {
                    setBit(x + i, y, CellWhite);
                }
                else
                {
                    setBit(x + i, y, CellBlack);
                }
            }
            y = -n + 1;
            x = n + 1;
            for (int j = 0; j < count; j++)
            {
                if (getValueAt(x, y + j) == 2 || getValueAt(x, y + j) == 3)
                {
                    y++;
                }
                if (bs.getAndRemoveBits(1) == 0)
                {
                    setBit(x, y + j, CellWhite);
                }
                else
                {
                    setBit(x, y + j, CellBlack);
                }
            }
            // Full symbols start one cell further right here because this side is walked from k =
            // count - 1 downward and shifts left on a grid cell. With count 10 the bits fill x =
            // 5..1 and then -1..-5, the same columns as the first side. Compact symbols have no
            // grid, so no shift occurs and the start matches the first side.
            y = n + 1;
            x = -n + 2;
            if (compact)
            {
                x = -n + 1;
            }
            for (int k = count - 1; k >= 0; k--)
            {
                if (getValueAt(x + k, y) == 2 || getValueAt(x + k, y) == 3)
                {
                    x--;
                }
                if (bs.getAndRemoveBits(1) == 0)
                {
                    setBit(x + k, y, CellWhite);
                }
                else
                {
                    setBit(x + k, y, CellBlack);
                }
            }
            // Same reasoning as for the opposite row, applied to the left column walked with y
            // falling.
            y = -n + 2;
            if (compact)
            {
                y = -n + 1;
            }
            x = -n - 1;
            for (int l = count - 1; l >= 0; l--)
            {
                if (getValueAt(x, y + l) == 2 || getValueAt(x, y + l) == 3)
                {
                    y--;
                }
                if (bs.getAndRemoveBits(1) == 0)
                {
                    setBit(x, y + l, CellWhite);
                }
                else
                {
                    setBit(x, y + l, CellBlack);
                }
            }
        }

        /// <summary>
        /// Fills the data area in rings two cells thick, working outward from just beyond the mode
        /// message ring; j is the outer row of the ring's first side and k its leftmost column.
        /// Each pass writes four sides as pairs of cells, sending the first bit of each pair to the
        /// inner cell and the second to the outer. Every bit is taken from the end of bs, and an
        /// exhausted buffer yields 0, so any remaining cells become white.
        /// </summary>
        public void placeDominos(BitBuffer bs, bool compact)
        {
            int n = 6;
            if (compact)
            {
                n = 4;
            }
            int j = -n - 3;
            int k = -n - 1;
            // Stops once the next ring would start beyond minY. A compact symbol 15 wide has minY
            // -7, so only j = -7 runs: four sides of 13 pairs each, which fill the 104 cells
            // between the 11-wide centre and the edge.
            while (j >= minY)
            {
                int l = j;
                int y = j;
                int y2 = j + 1;
                int x = k;
                // If either row of the pair falls on a grid row, both rows move one step outward,
                // and l, the end row for the fourth side, moves with them.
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
                // When column k - 1 or k - 2 lies on the grid, the mirrored right-hand columns do
                // too, so this row pair extends one extra cell to reach them.
                int xEnd = Math.Abs(k) + 2;
                if ((x - 1) % 16 == 0 || (x - 2) % 16 == 0)
                {
                    xEnd++;
                }
                for (; x <= xEnd; x++)
                {
                    // Grid columns are skipped on full symbols; compact symbols have no grid, so
                    // every step writes.
                    if (x % 16 != 0 || compact)
                    {
                        setBit(x, y2, bs.getAndRemoveBitsFILO(1));
                        setBit(x, y, bs.getAndRemoveBitsFILO(1));
                    }
                }
                // i is the absolute value of the outer row, so the second side runs down to the
                // mirror of that row.
                int i = Math.Abs(y);
                y = y2 + 1;
                x = Math.Abs(k) + 2;
                // l2 and x are the inner and outer columns of the right side, each moved outward
                // when it meets the grid.
                int l2 = Math.Abs(k) + 1;
                if (l2 % 16 == 0)
                {
                    l2++;
                    x++;
                }
                if (x % 16 == 0)
                {
                    x++;
                }
                for (; y <= i; y++)
                {
                    if (y % 16 != 0 || compact)
                    {
                        setBit(l2, y, bs.getAndRemoveBitsFILO(1));
                        setBit(x, y, bs.getAndRemoveBitsFILO(1));
                    }
                }
                // The third side mirrors the first across the centre; a grid shift here also
                // decrements j, so the next ring starts one row further out.
                y = Math.Abs(j);
                y2 = Math.Abs(j + 1);
                x = l2 - 1;
                if (y2 % 16 == 0)
                {
                    y2++;
                    y++;
                    j--;
                }
                if (y % 16 == 0)
                {
                    y++;
                    j--;
                }
                for (; x >= -1 * xEnd; x--)
                {
                    if (x % 16 != 0 || compact)
                    {
                        setBit(x, y2, bs.getAndRemoveBitsFILO(1));
                        setBit(x, y, bs.getAndRemoveBitsFILO(1));
                    }
                }
                // The fourth side closes the ring back up to l; a grid shift decrements k, so
                // later rings keep the offset.
                y = y2 - 1;
                x = k - 2;
                l2 = k - 1;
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
                for (; y >= l; y--)
                {
                    if (y % 16 != 0 || compact)
                    {
                        setBit(l2, y, bs.getAndRemoveBitsFILO(1));
                        setBit(x, y, bs.getAndRemoveBitsFILO(1));
                    }
                }
                // Each ring is two cells thick, so the next one starts two rows and two columns
                // further out.
                j -= 2;
                k -= 2;
            }
        }
    }
}
