/*
 * Draws Code 39, Code 93 and Code 128 style symbols by calling DrawPattern once per symbol, and
 * builds the readable text in EncodedData. Each encoder draws a start pattern and looks up each
 * data character, adding its table value to a checksum. It then draws the check symbols and a
 * closing pattern. EncodeExtended fills the CleanedChars field first, and FindNextPrintable,
 * FindNextLowercase and ClassifyDigits read that field to choose among code sets A, B and C.
 */
namespace TALREREX.SDK.Barcode
{
    using System;
    using App.Flags;

    public partial class BarcodeNet
    {
        /// <summary>
        /// Code 39 with a mod-43 check character. The same symbol is drawn at both ends, and
        /// cursorX moves one moduleWidth after each symbol to leave a gap. Drawing and EncodedData
        /// are built in separate passes.
        /// </summary>
        private void EncodeCode39()
        {
            string text;
            int sum = 0;
            int index = FindTableIndex(6, StringTable.ReadString(1556));
            DrawPattern(StringTable.ReadString(25694), BarcodeTables.Code39Table[index, 1], 0, -this.margin);
            this.cursorX += this.moduleWidth;
            char[] chars = this.Data.ToCharArray();
            for (int i = 0; i < this.Data.Length; i++)
            {
                char c = chars[i];
                // Characters of 128 and above have no entry in the extended map, so they are
                // dropped without drawing.
                if (c >= 128)
                {
                    continue;
                }
                // One input character can map to several table characters. Each one that is found
                // is drawn and its index is added to the plain, unweighted check sum.
                string mapped = BarcodeTables.Code39ExtendedMap[(int)c];
                char[] mappedChars = mapped.ToCharArray();
                for (int k = 0; k < mapped.Length; k++)
                {
                    text = "" + mappedChars[k];
                    index = FindTableIndex(6, text);
                    if (index > -1)
                    {
                        sum += index;
                        DrawPattern(StringTable.ReadString(25694), BarcodeTables.Code39Table[index, 1], 0, -this.margin);
                        this.cursorX += this.moduleWidth;
                    }
                }
            }
            // This pass runs over dataLength rather than Data.Length, so chars must hold at least
            // dataLength entries. Text is appended only while Enabled is false. Carriage return
            // (13) and tab (9) become spaces, and other control characters are left out.
            for (int j = 0; j < this.dataLength; j++)
            {
                int code = chars[j];
                if (code < 32)
                {
                    if ((code == 13 || code == 9) && !this.Enabled)
                    {
                        this.EncodedData = this.EncodedData + ' ';
                    }
                }
                else if (!this.Enabled)
                {
                    this.EncodedData = this.EncodedData + (char)code;
                }
            }
            if (this.PadPrefix)
            {
                // The check index is the plain sum mod 43. For example, symbol indices 1, 2 and 3
                // sum to 6, which selects table row 6. The check character is drawn whenever
                // PadPrefix is set, but it is shown in EncodedData only when Enabled is false and
                // Pending is true.
                index = sum % 43;
                DrawPattern(StringTable.ReadString(25694), BarcodeTables.Code39Table[index, 1], 0, -this.margin);
                this.cursorX += this.moduleWidth;
                if (!this.Enabled && this.Pending)
                {
                    this.EncodedData += BarcodeTables.Code39Table[index, 0];
                }
            }
            index = FindTableIndex(6, StringTable.ReadString(1556));
            DrawPattern(StringTable.ReadString(25694), BarcodeTables.Code39Table[index, 1], 0, -this.margin);
        }

        /// <summary>
        /// Code 93 with two mod-47 check symbols, C and K. Characters not found in table 8 are
        /// neither drawn nor counted.
        /// </summary>
        private void EncodeCode93()
        {
            DrawPattern(StringTable.ReadString(31049), StringTable.ReadString(31084), 0, -this.margin);
            string text;
            char[] chars = this.Data.ToCharArray();
            for (int i = 0; i < this.Data.Length; i++)
            {
                text = "" + chars[i];
                int index = FindTableIndex(8, text);
                if (index > -1)
                {
                    DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code93Table[index, 1], 0, -this.margin);
                }
            }
            int sum = 0;
            int weight = 1;
            // Weights run from the rightmost found character as 1, 2, …, 20 and then restart at 1.
            // For example, with indices 10 and 11 for "AB", the sum is 11*1 + 10*2 = 31, so C =
            // 31.
            for (int i = this.Data.Length - 1; i >= 0; i--)
            {
                text = "" + chars[i];
                // A character not found in the table is not drawn, so it takes no weight either.
                int index = FindTableIndex(8, text);
                if (index < 0)
                    continue;
                sum += index * weight;
                weight++;
                if (weight == 21)
                {
                    weight = 1;
                }
            }
            int checkC = sum % 47;
            // K treats C as the rightmost character with weight 1, so the data weights start at 2
            // and cycle up to 15. Continuing the example, the sum is 31 + 11*2 + 10*3 = 83, and 83
            // mod 47 gives K = 36.
            weight = 2;
            sum = checkC;
            for (int i = this.Data.Length - 1; i >= 0; i--)
            {
                text = "" + chars[i];
                int index = FindTableIndex(8, text);
                if (index < 0)
                    continue;
                sum += index * weight;
                weight++;
                if (weight == 16)
                {
                    weight = 1;
                }
            }
            int checkK = sum % 47;
            DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code93Table[checkC, 1], 0, -this.margin);
            DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code93Table[checkK, 1], 0, -this.margin);
            // The check characters are drawn in every case, but they appear in EncodedData only
            // when Pending is set.
            if (this.Pending)
            {
                this.EncodedData = this.Data;
                this.EncodedData += BarcodeTables.Code93Table[checkC, 0];
                this.EncodedData += BarcodeTables.Code93Table[checkK, 0];
            }
            else
            {
                this.EncodedData = this.Data;
            }
            DrawPattern(StringTable.ReadString(31034), StringTable.ReadString(31097), 0, -this.margin);
        }

        /// <summary>
        /// Code 128 encoder that starts in set C (67 is 'C'; 65 and 66 are 'A' and 'B'). The
        /// checksum starts at 105, the Start C value, and the weight starts at 1 for the first
        /// symbol after the start. The symbol values follow Code 128: 98 is shift, 99/100/101
        /// switch to C/B/A, and 102 is FNC1.
        /// </summary>
        private void EncodeExtended()
        {
            int codeSet = 67;
            int checksum = 105;
            int weight = 1;
            int value = 0;
            bool handled = true;
            int length = this.Data.Length;
            int[] fnc1Flags = new int[200];
            char[] chars = this.Data.ToCharArray();
            this.CleanedChars = new char[length + 1];
            string text;
            int count = 0;
            for (int k = 0; k < length; k++)
            {
                fnc1Flags[k] = 0;
            }
            // Position 0 is always flagged, so an FNC1 is drawn right after the start pattern,
            // even for empty Data.
            fnc1Flags[0] = 1;
            int fnc1Count = 1;
            // For type 9, EncodedData is rebuilt from this call's Data. For other types, the text
            // is appended to whatever EncodedData already holds.
            if (this.BarcodeType == 9)
            {
                this.EncodedData = "";
            }
            for (int m = 0; m < length; m++)
            {
                if (m < length - 3)
                {
                    text = this.Data.Substring(m, 4);
                    // A matching four-character run is taken out of both outputs. It flags an FNC1
                    // at the current CleanedChars position, count, so the FNC1 is drawn before the
                    // next kept character.
                    if (text.CompareTo(StringTable.ReadString(31112)) == 0)
                    {
                        fnc1Flags[count] = 1;
                        fnc1Count++;
                        m += 3;
                        continue;
                    }
                }
                this.EncodedData += this.Data.Substring(m, 1);
                // Parentheses stay in the readable text but are not encoded.
                if (chars[m] == '(' || chars[m] == ')')
                {
                    continue;
                }
                // CleanedChars is one slot longer than Data, and the unused tail stays '\0'. The
                // helper scans read that tail as control characters.
                this.CleanedChars[count++] = chars[m];
            }
            length = count;
            DrawPattern(StringTable.ReadString(31049), StringTable.ReadString(30823), 0, -this.margin);
            for (int n = 0; n <= length; n++)
            {
                if (fnc1Flags[n] == 1)
                {
                    // Cleared once drawn, so a position visited again after n-- draws no second
                    // FNC1.
                    fnc1Flags[n] = 0;
                    value = 102;
                    DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[102], 0, -this.margin);
                    checksum += value * weight;
                    weight++;
                }
                if (n == length)
                {
                    break;
                }
                if (codeSet == 67)
                {
                    handled = false;
                    if (n < length - 1)
                    {
                        if (this.CleanedChars[n] >= '0' && this.CleanedChars[n] <= '9'
                            && this.CleanedChars[n + 1] >= '0' && this.CleanedChars[n + 1] <= '9' && fnc1Flags[n + 1] == 0)
                        {
                            // Code set C packs two digits into one symbol, so "47" gives value
                            // 4*10+7 = 47; n is advanced an extra step below to consume the second
                            // digit. Digits with an FNC1 between them are not paired.
                            value = (this.CleanedChars[n] - 48) * 10 + (this.CleanedChars[n + 1] - 48);
                            if (value >= 0)
                            {
                                DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[value], 0, -this.margin);
                                checksum += value * weight;
                                weight++;
                            }
                            n++;
                            handled = true;
                        }
                    }
                    // A lone digit in set C (no digit follows, or an FNC1 sits between) cannot be
                    // paired. The encoder latches to B, or to A when a control character comes
                    // before the next lowercase letter. It then draws the digit's A/B value, for
                    // example '5' gives 5+16 = 21, which equals '5'-32.
                    if (!handled && this.CleanedChars[n] >= '0' && this.CleanedChars[n] <= '9')
                    {
                        codeSet = 66;
                        if (n < length - 1 && FindNextPrintable(n + 1) < FindNextLowercase(n + 1))
                        {
                            codeSet = 65;
                        }
                        value = 100;
                        if (codeSet == 65)
                        {
                            value = 101;
                        }
                        checksum += value * weight;
                        weight++;
                        DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[value], 0, -this.margin);
                        value = this.CleanedChars[n] - 48 + 16;
                        DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[value], 0, -this.margin);
                        checksum += value * weight;
                        weight++;
                        handled = true;
                    }
                    if (handled || (this.CleanedChars[n] >= '0' && this.CleanedChars[n] <= '9'))
                    {
                        continue;
                    }
                    // For a non-digit, ClassifyDigits can only return 'A' or 'B'. n is stepped
                    // back so the same character is encoded again on the next pass under the new
                    // set.
                    codeSet = ClassifyDigits(n);
                    n--;
                    if (codeSet == 65)
                    {
                        DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[101], 0, -this.margin);
                        checksum += 101 * weight;
                        weight++;
                    }
                    else if (codeSet == 66)
                    {
                        DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[100], 0, -this.margin);
                        checksum += 100 * weight;
                        weight++;
                    }
                    continue;
                }
                // Four digits in a row make it worth returning to set C. n-- sends the first digit
                // back through the set-C pairing branch.
                if (ClassifyDigits(n) == 'C')
                {
                    if (codeSet != 67)
                    {
                        DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[99], 0, -this.margin);
                        checksum += 99 * weight;
                        weight++;
                    }
                    codeSet = 67;
                    n--;
                    continue;
                }
                value = MapCharacter(this.CleanedChars[n], (char)codeSet);
                // The character exists only in set B. If a control character comes before the next
                // lowercase letter, only this one character is shifted (98); otherwise the encoder
                // latches to B.
                if (codeSet == 65 && value == -1 && MapCharacter(this.CleanedChars[n], 'B') >= 0)
                {
                    if (FindNextPrintable(n) < FindNextLowercase(n))
                    {
                        value = 98;
                    }
                    else
                    {
                        value = 100;
                        codeSet = 66;
                    }
                    DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[value], 0, -this.margin);
                    checksum += value * weight;
                    weight++;
                }
                if (codeSet == 66 && value == -1 && MapCharacter(this.CleanedChars[n], 'A') >= 0)
                {
                    // The character exists only in set A, for example a control character. With
                    // the comparison <= the encoder latches to A on a tie; otherwise it shifts for
                    // this character.
                    if (FindNextPrintable(n) <= FindNextLowercase(n))
                    {
                        value = 101;
                        codeSet = 65;
                    }
                    else
                    {
                        value = 98;
                    }
                    DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[value], 0, -this.margin);
                    checksum += value * weight;
                    weight++;
                }
                // The value is looked up again because codeSet may have just been switched above,
                // and after a shift (98) this one character is taken from the other set.
                value = MapCharacter(this.CleanedChars[n], value == 98 ? (codeSet == 65 ? 'B' : 'A') : (char)codeSet);
                if (value >= 0)
                {
                    DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[value], 0, -this.margin);
                    checksum += value * weight;
                    weight++;
                }
            }
            // Worked example for Start C, FNC1, "12", "34": 105 + 102*1 + 12*2 + 34*3 = 333, and
            // 333 mod 103 gives a check value of 24.
            int checkValue = checksum % 103;
            DrawPattern(StringTable.ReadString(31049), BarcodeTables.Code128Table[checkValue], 0, -this.margin);
            DrawPattern(StringTable.ReadString(31034), StringTable.ReadString(30836), 0, -this.margin);
            BarcodeEncoding encoding = new BarcodeEncoding();
            char[] rgb = new char[50];
            char[] charArray2 = this.Data.ToCharArray();
            // Types 63 and 64 replace EncodedData with string-table pieces joined to two slices of
            // Data. The slices are copied by BarcodeEncoding using different offsets and counts
            // for each type. All other types keep the text built in the first loop.
            if (this.BarcodeType == 63)
            {
                encoding.strcpy(rgb, StringTable.ReadString(25866));
                char[] pszSrc = new char[30];
                encoding.lstrcpyn(pszSrc, charArray2, 0, 4);
                encoding.concat(rgb, pszSrc);
                encoding.concat(rgb, StringTable.ReadString(31121));
                encoding.lstrcpyn(pszSrc, charArray2, 3, 18);
                encoding.concat(rgb, pszSrc);
                this.EncodedData = encoding.ConvertToString(rgb);
                return;
            }
            if (this.BarcodeType != 64)
            {
                return;
            }
            encoding.strcpy(rgb, StringTable.ReadString(25866));
            char[] pszSrc2 = new char[30];
            encoding.lstrcpyn(pszSrc2, charArray2, 0, 6);
            encoding.concat(rgb, pszSrc2);
            encoding.concat(rgb, StringTable.ReadString(31121));
            encoding.lstrcpyn(pszSrc2, charArray2, 5, 25);
            encoding.concat(rgb, pszSrc2);
            this.EncodedData = encoding.ConvertToString(rgb);
        }

        /// <summary>
        /// Returns the Code 128 value of a character in set A or B, or -1 if the character is not
        /// in that set. In set A, characters 32–95 map to 0–63 and controls 0–31 map to 64–95 (tab
        /// 9 gives 73). In set B, characters 32–127 map to 0–95, so 'a' (97) gives 65.
        /// </summary>
        private int MapCharacter(char value, char codeSet)
        {
            if (codeSet == 'A')
            {
                if (value >= ' ' && value <= 95)
                {
                    return value - 32;
                }
                if (value <= 31)
                {
                    return value + 64;
                }
                return -1;
            }
            if (codeSet != 'B')
            {
                return -1;
            }
            if (value >= 32 && value <= 95)
            {
                return value - 32;
            }
            if (value >= 96 && value <= 127)
            {
                return value - 32;
            }
            return -1;
        }

        /// <summary>
        /// Despite its name, this returns the index of the next character below 32, that is, a
        /// control character. The '\0' tail of CleanedChars counts as a match, so 9999 comes back
        /// only when start is at or past the array's end.
        /// </summary>
        private int FindNextPrintable(int start)
        {
            for (int i = start; i < this.CleanedChars.Length; i++)
            {
                if (this.CleanedChars[i] < 32)
                {
                    return i;
                }
            }
            return 9999;
        }

        /// <summary>
        /// Returns 9999 when no lowercase letter follows. In the comparisons this ranks "none"
        /// after any real position.
        /// </summary>
        private int FindNextLowercase(int start)
        {
            for (int i = start; i < this.CleanedChars.Length; i++)
            {
                if (this.CleanedChars[i] >= 'a' && this.CleanedChars[i] <= 'z')
                {
                    return i;
                }
            }
            return 9999;
        }

        /// <summary>
        /// Returns 'C' when four digits start at start, and the length test keeps start+3 inside
        /// the array. Otherwise it returns 'A' if a control character comes before the next
        /// lowercase letter, and 'B' in all other cases, including a tie where both scans return
        /// 9999.
        /// </summary>
        private char ClassifyDigits(int start)
        {
            if (this.CleanedChars.Length >= start + 4
                && this.CleanedChars[start] >= '0' && this.CleanedChars[start] <= '9'
                && this.CleanedChars[start + 1] >= '0' && this.CleanedChars[start + 1] <= '9'
                && this.CleanedChars[start + 2] >= '0' && this.CleanedChars[start + 2] <= '9'
                && this.CleanedChars[start + 3] >= '0' && this.CleanedChars[start + 3] <= '9')
            {
                return 'C';
            }
            if (FindNextPrintable(start) < FindNextLowercase(start))
            {
                return 'A';
            }
            return 'B';
        }
    }
}
