/*
 * Draws barcode symbols by appending bar patterns through AddBars, which advances the shared
 * cursorX as it goes. Two add-on style encoders pick an even or odd parity table for each digit
 * from a checksum of inputData. A table-driven encoder works on Data with a modulo-16 check
 * character and another with a modulo-11 one, and a Code 128 encoder uses a modulo-103 check
 * value. FindTableIndex is the shared lookup: it returns a character's row number in the chosen
 * table, and that row gives both the bar pattern and the value used in the checksums.
 */
using System;
using App.Flags;

namespace TALREREX.SDK.Barcode
{
    public partial class BarcodeNet
    {
        /// <summary>
        /// Draws a two-digit symbol from the first two characters of inputData, so inputData needs
        /// at least two characters. currentX records the left edge after the quiet offset and endX
        /// the right edge after the last bar. Each character must appear in the key column of the
        /// parity tables, because FindTableIndex returns -1 otherwise and the table can't be
        /// indexed with it.
        /// </summary>
        private  void DrawEncodedBars()
        {
            // Moves the cursor right by DpiX * unitScale / 2.54, truncated to int. For example,
            // DpiX 300 and unitScale 1 give 300 / 2.54 = 118.11, so the cursor moves 118.
            this.cursorX = (int)(this.cursorX + (double)((float)(this.DpiX * this.unitScale) / 2.54));
            this.currentX = this.cursorX;
            int index;
            // The value modulo 4 picks the digits' parities: 0 odd-odd, 1 odd-even, 2 even-odd and
            // 3 even-even. The call throws a FormatException or OverflowException when inputData is
            // not an Int16-range number, before anything is drawn.
            int parities = System.Convert.ToInt16(this.inputData) % 4;
            this.AddBars(StringTable.ReadString(31013), StringTable.ReadString(3540), this.TextFont.Height, this.TextFont.Height / 2 - this.margin);
            string str = "";
            char[] chars = this.inputData.ToCharArray();
            for (int position = 0; position < 2; position++)
            {
                str = "" + chars[position];
                // Bit 1 of parities belongs to the first digit and bit 0 to the second; a set bit
                // takes the even-parity table.
                if ((parities >> (1 - position) & 1) == 1)
                {
                    index = this.FindTableIndex(45, str);
                    this.AddBars(StringTable.ReadString(31020), BarcodeTables.EvenParityTable[index, 1], this.TextFont.Height, this.TextFont.Height / 2 - this.margin);
                }
                else
                {
                    index = this.FindTableIndex(46, str);
                    this.AddBars(StringTable.ReadString(31020), BarcodeTables.OddParityTable[index, 1], this.TextFont.Height, this.TextFont.Height / 2 - this.margin);
                }
                // Draws a separator only after the first digit, so the two digits are split by
                // exactly one separator.
                if (position < 1)
                    this.AddBars(StringTable.ReadString(31029), StringTable.ReadString(3021), this.TextFont.Height, this.TextFont.Height / 2 - this.margin);
            }
            this.endX = this.cursorX;
        }

        /// <summary>
        /// Draws a five-digit symbol. The checksum covers every character of inputData, but only
        /// the first five characters are drawn, so inputData needs at least five characters. The
        /// checksum is worked out before anything is drawn, so a non-numeric character makes
        /// Convert.ToInt16 throw before the cursor moves.
        /// </summary>
        private  void DrawChecksummedBars()
        {
            bool oddPosition = true;
            int oddSum = 0;
            int evenSum = 0;
            string str;
            char[] chars = this.inputData.ToCharArray();
            // Walks from the rightmost digit, so oddSum holds the digits in odd positions counted
            // from the right and evenSum holds those in even positions.
            for (int position = this.inputData.Length - 1; position >= 0; --position)
            {
                str = "" + chars[position];
                int digit = System.Convert.ToInt16(str);
                if (oddPosition)
                    oddSum += digit;
                else
                    evenSum += digit;
                oddPosition = !oddPosition;
            }
            // Weights 3 and 9, mod 10. For "52495": oddSum = 5+4+5 = 14, evenSum = 9+2 = 11, and (42 +
            // 99) % 10 = 1, which selects AddOnParityPatterns[1].
            int parityIndex = (oddSum * 3 + evenSum * 9) % 10;
            string parityPattern = BarcodeTables.AddOnParityPatterns[parityIndex];
            // Applies the same left offset as DrawEncodedBars, then records currentX as the left
            // edge.
            this.cursorX = (int)(this.cursorX + (double)((float)(this.DpiX * this.unitScale) / 2.54));
            this.currentX = this.cursorX;
            this.AddBars(StringTable.ReadString(31013), StringTable.ReadString(3540), this.TextFont.Height, this.TextFont.Height / 2 - this.margin);
            char[] parity = parityPattern.ToCharArray();
            for (int position = 0; position < 5; position++)
            {
                str = "" + chars[position];
                // Character code 69 is 'E', which selects the even-parity table for this digit;
                // any other pattern character selects the odd table.
                if ((int)parity[position] == 69)
                {
                    int index = this.FindTableIndex(45, str);
                    this.AddBars(StringTable.ReadString(31020), BarcodeTables.EvenParityTable[index, 1], this.TextFont.Height, this.TextFont.Height / 2 - this.margin);
                }
                else
                {
                    int index = this.FindTableIndex(46, str);
                    this.AddBars(StringTable.ReadString(31020), BarcodeTables.OddParityTable[index, 1], this.TextFont.Height, this.TextFont.Height / 2 - this.margin);
                }
                // Draws a separator after each of the first four digits, giving four separators
                // for five digits.
                if (position < 4)
                    this.AddBars(StringTable.ReadString(31029), StringTable.ReadString(3021), this.TextFont.Height, this.TextFont.Height / 2 - this.margin);
            }
            this.endX = this.cursorX;
        }

        /// <summary>
        /// Scans column 0 of the table chosen by the code in table, in row order, and returns the
        /// first row whose key equals key. It returns -1 when no row matches or when table is not
        /// one of the handled codes. Callers use the row both as an index into column 1 for the bar
        /// pattern and as a value in their checksums.
        /// </summary>
        private  int FindTableIndex(int table, string key)
        {
            int index = 0;
            switch (table)
            {
                case 0:
                    for (index = 0; index < 20; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.CodabarTable[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 1:
                    for (index = 0; index < 11; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.Code11Table[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 2:
                    for (index = 0; index < 128; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.AsciiTableA[index]) == 0)
                            return index;
                    }
                    break;
                case 6:
                    for (index = 0; index < 44; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.Code39Table[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 8:
                    for (index = 0; index < 48; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.Code93Table[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 40:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.EanTableA[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 41:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.EanTableB[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 42:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.EanTableC[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 43:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.EanTableE[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 44:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.EanTableF[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 45:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.EvenParityTable[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 46:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.OddParityTable[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 47:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.EanTableG[index, 0]) == 0)
                            return index;
                    }
                    break;
                case 5:
                    for (index = 0; index < 128; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.AsciiTableB[index]) == 0)
                            return index;
                    }
                    break;
                case 17:
                    for (index = 0; index < 10; ++index)
                    {
                        if (key.CompareTo(BarcodeTables.EanTableD[index, 0]) == 0)
                            return index;
                    }
                    break;
            }
            return -1;
        }

        /// <summary>
        /// Sums the digits from the right, with weight 3 on odd positions and weight 1 on even
        /// ones, and returns the digit that rounds the sum up to a multiple of 10. For "12345":
        /// oddSum = 5+3+1 = 9 and evenSum = 4+2 = 6, so 27 + 6 = 33. That leaves remainder 3, and
        /// the method returns '7'.
        /// </summary>
        private  char ComputeCheckDigit(string digits)
        {
            bool oddPosition = true;
            int oddSum = 0;
            int evenSum = 0;
            char[] chars = digits.ToCharArray();
            for (int position = digits.Length - 1; position >= 0; --position)
            {
                // Subtracting 48 turns the characters '0' to '9' into 0 to 9. Any other character
                // gives a value outside that range.
                char ch = chars[position];
                if (oddPosition)
                    oddSum += (int)ch - 48;
                else
                    evenSum += (int)ch - 48;
                oddPosition = !oddPosition;
            }
            int weightedSum = oddSum * 3 + evenSum;
            int checkDigit = weightedSum % 10;
            // A remainder of 0 stays 0 instead of becoming 10, so the result is always a single
            // digit.
            if (checkDigit != 0)
                checkDigit = 10 - checkDigit;
            return (char)(checkDigit + 48);
        }

        /// <summary>
        /// Draws firstKeyChar, then every character of Data, then an optional check character, then
        /// secondKeyChar, each looked up in CodabarTable. Each character except the last is
        /// followed by a suffix string and a charSpacing gap.
        /// </summary>
        private  void DrawTextWithChecks()
        {
            string index1 = "" + this.firstKeyChar;
            int index2 = this.FindTableIndex(0, index1);
            index1 = "" + BarcodeTables.CodabarTable[index2, 1] + StringTable.ReadString(26460);
            this.AddBars(StringTable.ReadString(25677), index1, 0, -this.margin);
            this.cursorX += this.charSpacing;
            // The checksum is the sum of table row numbers: both key characters plus every Data
            // character.
            int sum = index2;
            index1 = "" + this.secondKeyChar;
            sum += this.FindTableIndex(0, index1);
            this.dataLength = this.Data.Length;
            char[] chars = this.Data.ToCharArray();
            // The order of this loop doesn't change the plain sum; it only adds each Data
            // character's row.
            for (int position = this.dataLength - 1; position >= 0; --position)
            {
                index1 = "" + chars[position];
                sum += this.FindTableIndex(0, index1);
            }
            for (int position = 0; position < this.dataLength; ++position)
            {
                index1 = "" + chars[position];
                int index3 = this.FindTableIndex(0, index1);
                index1 = "" + BarcodeTables.CodabarTable[index3, 1] + StringTable.ReadString(26460);
                this.AddBars(StringTable.ReadString(25677), index1, 0, -this.margin);
                this.cursorX += this.charSpacing;
            }
            if (this.PadPrefix)
            {
                // Rounds the sum up to a multiple of 16. For example, a sum of 37 leaves 5, so the
                // check row is 11. A remainder of 0 gives row 0.
                int check = sum % 16;
                if (check != 0)
                    check = 16 - check;
                // Data was already copied into chars, so appending the check character here
                // doesn't change what this call draws; only later readers of Data see it.
                if (!this.Enabled && this.Pending)
                {
                    string checkChar = BarcodeTables.CodabarTable[check, 0];
                    this.Data += checkChar.Substring(0, 1);
                }
                index1 = "" + BarcodeTables.CodabarTable[check, 1] + StringTable.ReadString(26460);
                this.AddBars(StringTable.ReadString(25677), index1, 0, -this.margin);
            }
            // The closing key character is drawn with its pattern alone: no suffix and no spacing
            // after it.
            index1 = "" + this.secondKeyChar;
            index2 = this.FindTableIndex(0, index1);
            this.AddBars(StringTable.ReadString(31034), BarcodeTables.CodabarTable[index2, 1], 0, -this.margin);
        }

        /// <summary>
        /// Draws a start pattern, then every character of Data from Code11Table, then an optional
        /// check character when PadPrefix is set, then the same pattern again as the stop.
        /// </summary>
        private  void DrawWeightedCheck()
        {
            string x = "";
            string index1 = "";
            int sum = 0;
            this.AddBars(StringTable.ReadString(31049), StringTable.ReadString(31062), 0, -this.margin);
            int weight = 1;
            this.dataLength = this.Data.Length;
            char[] charArray = this.Data.ToCharArray();
            // Weights run 1, 2, …, 10 from the rightmost character and then start again at 1. For
            // example, three characters at rows 4, 0 and 7 (left to right) give 7*1 + 0*2 + 4*3 =
            // 19, so checkRow is 8.
            for (int index2 = this.dataLength - 1; index2 >= 0; --index2)
            {
                x = "" + charArray[index2];
                sum += this.FindTableIndex(1, x) * weight;
                if (++weight == 11)
                    weight = 1;
            }
            // checkRow ranges from 0 to 10 and is used as the row number of the check character in
            // Code11Table, which has 11 rows.
            int checkRow = sum % 11;
            for (int index2 = 0; index2 < this.dataLength; ++index2)
            {
                x = "" + charArray[index2];
                int index3 = this.FindTableIndex(1, x);
                if (index2 >= 0)
                {
                    index1 = BarcodeTables.Code11Table[index3, 1] + StringTable.ReadString(26460);
                    this.AddBars(StringTable.ReadString(31049), index1, 0, -this.margin);
                }
            }
            if (this.PadPrefix)
            {
                x = BarcodeTables.Code11Table[checkRow, 1] + StringTable.ReadString(26460);
                this.AddBars(StringTable.ReadString(31049), x, 0, -this.margin);
                // The check character is recorded only in EncodedData, as Data plus column 0 of
                // the check row; Data itself is left unchanged.
                if (!this.Enabled && this.Pending)
                    this.EncodedData = this.Data + BarcodeTables.Code11Table[checkRow, 0];
            }
            this.AddBars(StringTable.ReadString(31049), StringTable.ReadString(31062), 0, -this.margin);
        }

        /// <summary>
        /// Maps Data to Code 128 values according to BarcodeType, then draws a start pattern, the
        /// values, a check value and a stop pattern. If any character can't be mapped, the method
        /// hands over to EncodeSymbols and returns before drawing any bars, so no partial symbol is
        /// produced.
        /// </summary>
        private  void EncodeCode128()
        {
            int[] values = new int[500];
            int length = this.Data.Length;
            int checkSum = 0;
            char[] chars = this.Data.ToCharArray();
            switch (this.BarcodeType)
            {
                case 3:
                    for (int index = 0; index <= length - 1; ++index)
                    {
                        // For type 3, the characters space to '_' map to 0–63 and the control
                        // characters 0–31 map to 64–95, matching Code 128 character set A, whose
                        // start value is 103.
                        if (chars[index] >= ' ' && chars[index] <= '_')
                        {
                            values[index] = chars[index] - 32;
                        }
                        else
                        {
                            if (chars[index] >= '\0' && chars[index] <= '\x001F')
                            {
                                values[index] = chars[index] + 64;
                            }
                            else
                            {
                                this.EncodeSymbols();
                                return;
                            }
                        }
                    }
                    this.AddBars(StringTable.ReadString(31049), StringTable.ReadString(30797), 0, -this.margin);
                    checkSum = 103;
                    break;
                case 4:
                    for (int index = 0; index <= length - 1; ++index)
                    {
                        // For type 4, the characters space to DEL map to 0–95, matching set B,
                        // whose start value is 104.
                        if (chars[index] >= ' ' && chars[index] <= '\x007F')
                        {
                            values[index] = chars[index] - 32;
                        }
                        else
                        {
                            this.EncodeSymbols();
                            return;
                        }
                    }
                    this.AddBars(StringTable.ReadString(31049), StringTable.ReadString(30810), 0, -this.margin);
                    checkSum = 104;
                    break;
                case 5:
                    int index1 = 0;
                    int index2 = 0;
                    while (index1 <= length - 1)
                    {
                        // When a single character is left at the end, value 100 is emitted to
                        // switch to set B, followed by the character's set B value.
                        if (index1 + 1 > length - 1)
                        {
                            values[index2++] = 100;
                            if (chars[index1] >= ' ' && chars[index1] <= '\x007F')
                            {
                                values[index2++] = chars[index1] - 32;
                                ++index1;
                                continue;
                            }
                            this.EncodeSymbols();
                            return;
                        }
                        if (chars[index1] < '0' || chars[index1] > '9' || chars[index1 + 1] < '0' || chars[index1 + 1] > '9')
                        {
                            this.EncodeSymbols();
                            return;
                        }
                        // Each pair of digits becomes one value; for example, "47" becomes 47.
                        values[index2++] = ((int)chars[index1] - 48) * 10 + ((int)chars[index1 + 1] - 48);
                        index1 += 2;
                    }
                    // length now counts encoded values, not characters, so the drawing loop below
                    // walks values.
                    length = index2;
                    this.AddBars(StringTable.ReadString(31049), StringTable.ReadString(30823), 0, -this.margin);
                    checkSum = 105;
                    break;
            }
            // The start value (103, 104 or 105) is counted with weight 1, and the data values with
            // weights 1, 2, 3 and so on by position.
            int weight = 1;
            for (int index = 0; index <= length - 1; ++index)
            {
                this.AddBars(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[values[index]], 0, -this.margin);
                checkSum += weight * values[index];
                ++weight;
            }
            // For type 4 and "AB": 104 + 33*1 + 34*2 = 205, and 205 % 103 = 102, so pattern 102 is
            // drawn as the check.
            int index3 = checkSum % 103;
            this.AddBars(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[index3], 0, -this.margin);
            this.AddBars(StringTable.ReadString(31034), StringTable.ReadString(30836), 0, -this.margin);
        }
    }
}
