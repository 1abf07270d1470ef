/*
 * Turns the digits in Data into bar patterns and readable strings for several barcode layouts, all
 * sharing Data, EncodedData, dataLength, margin and cursorX. Most methods follow the same order.
 * When Enabled is set, they first clean and size Data and derive a check digit. They then draw a
 * start pattern, one table pattern per digit or digit pair, an optional check pattern and an end
 * pattern through DrawPattern or DrawBarPattern. Data and EncodedData are rewritten in place, so a
 * method sees Data as earlier steps left it.
 */
using System;
using App.Flags;

namespace TALREREX.SDK.Barcode
{
    public partial class BarcodeNet
    {
        /// <summary>
        /// Builds FormattedCode from the cleaned Data. When Enabled is off, Data is left untouched
        /// and only FormatGroupedCode runs.
        /// </summary>
        private void EncodeBarcode()
        {
            char[] chrCod = new char[100];
            if (this.Enabled)
            {
                this.KeepDigitsOnly(ref this.Data);
                this.PadToLength(ref this.Data, 8);
                char[] charArray = new char[50];
                char[] chrCR = new char[50];
                charArray = this.Data.ToCharArray();
                // The last digit is captured while Data is still in its 8-character form, before
                // the second PadToLength call rewrites Data. It is appended to FormattedCode at
                // the end.
                char lastChar = charArray[this.Data.Length - 1];
                this.PadToLength(ref this.Data, 7);
                BarcodeEncoding encoding = new BarcodeEncoding();
                char[] lpOutStr = new char[50];
                charArray = this.Data.ToCharArray();
                // Data is wrapped as table prefix + digits + table suffix and copied back into
                // Data through chrCR and charArray. The lstrcpyn slices below then index into that
                // wrapped form, not the bare digits.
                encoding.strcpy(chrCod, StringTable.ReadString(0x79f7));
                encoding.concat(chrCod, this.Data);
                encoding.concat(chrCod, StringTable.ReadString(0x0d10));
                encoding.strcpy(chrCR, chrCod);
                charArray = new char[50];
                encoding.strcpy(charArray, chrCR);
                this.Data = encoding.ConvertToString(charArray);
                encoding.strcpy(lpOutStr, StringTable.ReadString(0x79fe));
                encoding.lstrcpyn(chrCod, charArray, 3, 5);
                encoding.concat(lpOutStr, chrCod);
                encoding.concat(lpOutStr, StringTable.ReadString(0x0617));
                encoding.lstrcpyn(chrCod, charArray, 7, 4);
                encoding.concat(lpOutStr, chrCod);
                // Reuses chrCod as a one-character, zero-terminated buffer so that concat appends
                // only lastChar.
                chrCod[0] = lastChar;
                chrCod[1] = '\0';
                encoding.concat(lpOutStr, chrCod);
                this.FormattedCode = encoding.ConvertToString(lpOutStr);
            }
            // Runs even when Enabled is off, so grouping works on whatever Data already holds.
            this.FormatGroupedCode();
        }

        private void RenderPrimary()
        {
            this.BuildCheckDigit12();
        }

        private void RenderSecondary()
        {
            this.BuildCheckDigit7();
        }

        /// <summary>
        /// Draws the same table pattern as start and end guard. Each character is looked up with
        /// FindTableIndex in table 0x2f, and column 1 of CharPatterns is drawn followed by a
        /// separator string.
        /// </summary>
        private void DrawEncodedChars()
        {
            this.DrawPattern(StringTable.ReadString(0x7949), StringTable.ReadString(0x7a09), 0, -this.margin);
            char[] charArray = this.Data.ToCharArray();
            this.dataLength = this.Data.Length;
            for (int i = 0; i < this.dataLength; i++)
            {
                string character = "" + charArray[i];
                int tableIndex = this.FindTableIndex(0x2f, character);
                string pattern = BarcodeTables.CharPatterns[tableIndex, 1];
                pattern = pattern + StringTable.ReadString(0x675c);
                this.DrawPattern(StringTable.ReadString(0x7949), pattern, 0, -this.margin);
            }
            this.DrawPattern(StringTable.ReadString(0x7949), StringTable.ReadString(0x7a09), 0, -this.margin);
        }

        /// <summary>
        /// Computes a check digit by alternating weights from the rightmost digit. Digits in the
        /// "double" positions are concatenated into one number, which is doubled and whose decimal
        /// digits are summed with the other digits. For example, Data "1234" gives doubled 42, then
        /// 84, so 8+4+3+1=16, and 16%10=6 gives check 4.
        /// </summary>
        private void DrawWithCheckDigit()
        {
            this.DrawPattern(StringTable.ReadString(0x7a16), StringTable.ReadString(0x25fa), 0, -this.margin);
            int checkDigit = 0;
            bool toDouble = true;
            char[] charArray = this.Data.ToCharArray();
            this.dataLength = this.Data.Length;
            long doubled = 0;
            // Because the loop runs right to left, doubled collects the chosen digits in reverse
            // order. For "1234" that is 4 then 2, giving 42.
            for (int i = this.dataLength - 1; i >= 0; i--)
            {
                char digitChar = charArray[i];
                if (!toDouble)
                {
                    checkDigit += digitChar - '0';
                }
                else
                {
                    doubled = (doubled * 10) + (digitChar - '0');
                }
                toDouble = !toDouble;
            }
            doubled *= 2;
            string doubledText = Convert.ToString(doubled, 10);
            char[] doubledChars = doubledText.ToCharArray();
            for (int j = doubledText.Length - 1; j >= 0; j--)
            {
                char doubledChar = doubledChars[j];
                checkDigit += doubledChar - '0';
            }
            // Data digits are drawn before the check value is finalised. The check pattern is
            // drawn only afterwards, and only when PadPrefix is set.
            for (int k = 0; k < this.dataLength; k++)
            {
                char digitChar = charArray[k];
                int digit = digitChar - '0';
                this.DrawPattern(StringTable.ReadString(0x644d), BarcodeTables.DigitPatterns[digit, 1], 0, -this.margin);
            }
            // The result maps a sum ending in 0 to 0 rather than 10, so checkDigit stays within
            // 0–9 and can index DigitPatterns.
            checkDigit %= 10;
            if (checkDigit != 0)
            {
                checkDigit = 10 - checkDigit;
            }
            this.EncodedData = this.Data;
            if (this.PadPrefix)
            {
                this.DrawPattern(StringTable.ReadString(0x793a), BarcodeTables.DigitPatterns[checkDigit, 1], 0, -this.margin);
                if (!this.Enabled)
                {
                    // EncodedData gets the check character only when PadPrefix and Pending are set
                    // and Enabled is off. Otherwise it equals Data.
                    if (this.Pending)
                    {
                        this.EncodedData = this.EncodedData + BarcodeTables.DigitPatterns[checkDigit, 0];
                    }
                }
            }
            this.DrawPattern(StringTable.ReadString(0x7a1d), StringTable.ReadString(0x79b5), 0, -this.margin);
        }

        /// <summary>
        /// Check digit is ten minus the plain digit sum mod 10, with 0 kept as 0. For example,
        /// "123" sums to 6 and gives '4'. The digits, plus the check digit when PadPrefix is set,
        /// are drawn with OddDigitPatterns between two identical guard patterns.
        /// </summary>
        private void DrawCheckDigitOdd()
        {
            int sum = 0;
            string checkChar;
            string text = this.Data;
            this.DrawBarPattern(StringTable.ReadString(0x0a2f));
            char[] charArray = this.Data.ToCharArray();
            this.dataLength = this.Data.Length;
            for (int i = this.dataLength - 1; i >= 0; i--)
            {
                char digitChar = charArray[i];
                sum += digitChar - '0';
            }
            sum %= 10;
            if (sum != 0)
            {
                sum = 10 - sum;
            }
            checkChar = "" + ((char) (sum + 0x30));
            // text, the drawn string, gets the check digit whenever PadPrefix is set. Data itself
            // changes only when Pending is also set and Enabled is off.
            if (this.PadPrefix)
            {
                text = text + checkChar;
                if (this.Pending)
                {
                    if (!this.Enabled)
                    {
                        this.Data = this.Data + checkChar;
                    }
                }
            }
            charArray = text.ToCharArray();
            for (int j = 0; j < text.Length; j++)
            {
                char digitChar = charArray[j];
                int digit = digitChar - '0';
                this.DrawBarPattern(BarcodeTables.OddDigitPatterns[digit, 1]);
            }
            this.DrawBarPattern(StringTable.ReadString(0x0a2f));
            // Pulls cursorX back by three module widths after the closing guard.
            this.cursorX -= 3 * this.moduleWidth;
        }

        /// <summary>
        /// Same check digit and flow as DrawCheckDigitOdd, drawn with EvenDigitPatterns instead.
        /// </summary>
        private void DrawCheckDigitEven()
        {
            int sum = 0;
            string checkChar;
            string text = this.Data;
            this.DrawBarPattern(StringTable.ReadString(0x0a2f));
            char[] charArray = this.Data.ToCharArray();
            this.dataLength = this.Data.Length;
            for (int i = this.dataLength - 1; i >= 0; i--)
            {
                char digitChar = charArray[i];
                sum += digitChar - '0';
            }
            sum %= 10;
            if (sum != 0)
            {
                sum = 10 - sum;
            }
            checkChar = "" + ((char) (sum + 0x30));
            if (this.PadPrefix)
            {
                text = text + checkChar;
                if (this.Pending)
                {
                    if (!this.Enabled)
                    {
                        this.Data = this.Data + checkChar;
                    }
                }
            }
            charArray = text.ToCharArray();
            for (int j = 0; j < text.Length; j++)
            {
                char digitChar = charArray[j];
                int digit = digitChar - '0';
                this.DrawBarPattern(BarcodeTables.EvenDigitPatterns[digit, 1]);
            }
            this.DrawBarPattern(StringTable.ReadString(0x0a2f));
            this.cursorX -= 3 * this.moduleWidth;
        }

        /// <summary>
        /// Draws start patterns, then one pattern per pair of adjacent digits, then a weighted
        /// check pattern and an end pattern.
        /// </summary>
        private void DrawCode128C()
        {
            int[] values = new int[0x3e8];
            int count = 0;
            this.DrawPattern(StringTable.ReadString(0x7949), StringTable.ReadString(0x7867), 0, -this.margin);
            this.DrawPattern(StringTable.ReadString(0x7949), BarcodeTables.Code128Patterns[0x66], 0, -this.margin);
            int index = 0;
            if (this.Enabled)
            {
                this.KeepDigitsOnly(ref this.Data);
                this.PadToLength(ref this.Data, 0x11);
                int checkDigit = 0;
                index = this.Data.Length;
                char[] digits = this.Data.ToCharArray();
                // Digits at even indexes count three times and the rest once. The check digit is
                // ten minus that sum mod 10, and 10 becomes 0. For example, "12" gives 1*3+2=5, so
                // the check is 5.
                for (int i = index - 1; i >= 0; i--)
                {
                    checkDigit += digits[i] - '0';
                    if ((i % 2) == 0)
                    {
                        checkDigit += 2 * (digits[i] - '0');
                    }
                }
                checkDigit = 10 - (checkDigit % 10);
                if (checkDigit == 10)
                {
                    checkDigit = 0;
                }
                this.Data = this.Data + Convert.ToChar(checkDigit + 0x30);
                // EncodedData and Data get different table prefixes. Only Data is split into pairs
                // below, so prefix characters that are not digits are skipped there.
                this.EncodedData = StringTable.ReadString(0x7a26) + this.Data;
                this.Data = StringTable.ReadString(0x0d10) + this.Data;
            }
            char[] chars = this.Data.ToCharArray();
            this.dataLength = this.Data.Length;
            index = 0;
            char current = '\0';
            while (index < this.dataLength)
            {
                current = chars[index];
                // Two consecutive digits form one value from 0 to 99. A non-digit, or a digit
                // without a digit after it, is stepped over and not drawn. For example, "12345"
                // yields 12 and 34, and the final '5' is dropped.
                if (((current >= '0') && (current <= '9')) && ((index < (this.dataLength - 1)) && ((chars[index + 1] >= '0') && (chars[index + 1] <= '9'))))
                {
                    int value = (10 * (current - '0')) + (chars[index + 1] - '0');
                    values[count++] = value;
                    index += 2;
                }
                else
                {
                    index++;
                }
            }
            // Checksum starts at 0xcf and adds each value times a weight that begins at 2. For
            // values 12 and 34: 207+24+102=333, and 333%0x67=24 selects the check pattern.
            int weight = 2;
            int checksum = 0xcf;
            for (index = 0; index < count; index++)
            {
                int value = values[index];
                this.DrawPattern(StringTable.ReadString(0x7949), BarcodeTables.Code128Patterns[value], 0, -this.margin);
                checksum += value * weight;
                weight++;
            }
            int checkValue = checksum % 0x67;
            this.DrawPattern(StringTable.ReadString(0x7949), BarcodeTables.Code128Patterns[checkValue], 0, -this.margin);
            this.DrawPattern(StringTable.ReadString(0x793a), StringTable.ReadString(0x7874), 0, -this.margin);
        }

        /// <summary>
        /// Same pair encoding and checksum as DrawCode128C, but Data is padded with 13 instead of
        /// 0x11 and gets different table prefixes.
        /// </summary>
        private void DrawCode128B()
        {
            int[] values = new int[0x3e8];
            int count = 0;
            this.DrawPattern(StringTable.ReadString(0x7949), StringTable.ReadString(0x7867), 0, -this.margin);
            this.DrawPattern(StringTable.ReadString(0x7949), BarcodeTables.Code128Patterns[0x66], 0, -this.margin);
            if (this.Enabled)
            {
                this.KeepDigitsOnly(ref this.Data);
                this.PadToLength(ref this.Data, 13);
                int checkDigit = 0;
                int length = this.Data.Length;
                char[] digits = this.Data.ToCharArray();
                for (int i = length - 1; i >= 0; i--)
                {
                    checkDigit += digits[i] - '0';
                    if ((i % 2) == 0)
                    {
                        checkDigit += 2 * (digits[i] - '0');
                    }
                }
                checkDigit = 10 - (checkDigit % 10);
                if (checkDigit == 10)
                {
                    checkDigit = 0;
                }
                this.Data = this.Data + Convert.ToChar(checkDigit + 0x30);
                this.EncodedData = StringTable.ReadString(0x7a2f) + this.Data;
                this.Data = StringTable.ReadString(0x0d15) + this.Data;
            }
            char[] chars = this.Data.ToCharArray();
            this.dataLength = this.Data.Length;
            int index = 0;
            while (index < this.dataLength)
            {
                if ((chars[index] >= '0') && (chars[index] <= '9') && (index < (this.dataLength - 1)) && (chars[index + 1] >= '0') && (chars[index + 1] <= '9'))
                {
                    int value = (10 * (chars[index] - '0')) + (chars[index + 1] - '0');
                    values[count++] = value;
                    index += 2;
                }
                else
                {
                    index++;
                }
            }
            int weight = 2;
            int checksum = 0xcf;
            for (index = 0; index < count; index++)
            {
                int value = values[index];
                this.DrawPattern(StringTable.ReadString(0x7949), BarcodeTables.Code128Patterns[value], 0, -this.margin);
                checksum += value * weight;
                weight++;
            }
            int checkValue = checksum % 0x67;
            this.DrawPattern(StringTable.ReadString(0x7949), BarcodeTables.Code128Patterns[checkValue], 0, -this.margin);
            this.DrawPattern(StringTable.ReadString(0x793a), StringTable.ReadString(0x7874), 0, -this.margin);
        }

        /// <summary>
        /// Sets EncodedData and Data to the digits under two different table prefixes, then hands
        /// off to EncodeExtended. EncodeExtended runs whether or not Enabled is set.
        /// </summary>
        private void FormatPrefixed()
        {
            if (this.Enabled)
            {
                this.KeepDigitsOnly(ref this.Data);
                this.PadToLength(ref this.Data, 0x11);
                BarcodeEncoding encoding = new BarcodeEncoding();
                char[] lpOutStr = new char[50];
                char[] chrCR = new char[100];
                encoding.strcpy(lpOutStr, StringTable.ReadString(0x7a38));
                encoding.concat(lpOutStr, this.Data);
                char[] chrCod = new char[100];
                encoding.strcpy(chrCod, StringTable.ReadString(0x7a45));
                encoding.concat(chrCod, this.Data);
                encoding.strcpy(chrCR, chrCod);
                this.EncodedData = encoding.ConvertToString(lpOutStr);
                this.Data = encoding.ConvertToString(chrCR);
            }
            this.EncodeExtended();
        }

        /// <summary>
        /// Like FormatPrefixed, but it keeps non-digit characters, pads with 0x18 and uses other
        /// table prefixes.
        /// </summary>
        private void FormatPrefixedAlt()
        {
            if (this.Enabled)
            {
                this.PadToLength(ref this.Data, 0x18);
                BarcodeEncoding encoding = new BarcodeEncoding();
                char[] lpOutStr = new char[50];
                char[] chrCR = new char[100];
                encoding.strcpy(lpOutStr, StringTable.ReadString(0x7a4c));
                encoding.concat(lpOutStr, this.Data);
                char[] chrCod = new char[100];
                encoding.strcpy(chrCod, StringTable.ReadString(0x7a5d));
                encoding.concat(chrCod, this.Data);
                encoding.strcpy(chrCR, chrCod);
                this.EncodedData = encoding.ConvertToString(lpOutStr);
                this.Data = encoding.ConvertToString(chrCR);
            }
            this.EncodeExtended();
        }

        /// <summary>
        /// When Enabled is set, Data is cut or padded to 11 characters and a check digit is added,
        /// giving 12 drawn characters. The first six use LeftHandPatterns and the rest
        /// RightHandPatterns, with a middle pattern after the sixth. The guard patterns are offset
        /// by half the text font height.
        /// </summary>
        private void PadAndDrawBars()
        {
            if (this.Enabled)
            {
                if (this.Data.Length > 11)
                {
                    this.Data = this.Data.Substring(0, 11);
                }
                else if (this.Data.Length < 11)
                {
                    // Appends the table string repeatedly until Data reaches at least 11
                    // characters. A multi-character string can overshoot that length.
                    while (this.Data.Length < 11)
                    {
                        this.Data = this.Data + StringTable.ReadString(0x1ac);
                    }
                }
                this.Data = this.Data + this.ComputeCheckDigit(this.Data);
            }
            this.DrawPattern(StringTable.ReadString(0x7925), StringTable.ReadString(0x25fa), 0, (this.TextFont.Height / 2) - this.margin);
            // FirstTextY stores the x position after the leading guard, despite its name, and
            // marks where the first digit begins.
            this.FirstTextY = this.cursorX;
            this.dataLength = this.Data.Length;
            for (int i = 0; i < this.dataLength; i++)
            {
                int tableIndex;
                string digit = this.Data.Substring(i, 1);
                if (i <= 5)
                {
                    tableIndex = this.FindTableIndex(0x2b, digit);
                    this.DrawPattern(StringTable.ReadString(0x792c), BarcodeTables.LeftHandPatterns[tableIndex, 1], 0, -this.margin);
                }
                else
                {
                    tableIndex = this.FindTableIndex(0x2c, digit);
                    this.DrawPattern(StringTable.ReadString(0x7996), BarcodeTables.RightHandPatterns[tableIndex, 1], 0, -this.margin);
                }
                if (i == 5)
                {
                    // BarLeftEdge and BarRightEdge are taken one module width inside cursorX
                    // before and after the middle pattern, bracketing it for later text layout.
                    this.BarLeftEdge = this.cursorX + this.moduleWidth;
                    this.DrawPattern(StringTable.ReadString(0x799f), StringTable.ReadString(0x79aa), 0, (this.TextFont.Height / 2) - this.margin);
                    this.BarRightEdge = this.cursorX - this.moduleWidth;
                }
            }
            // LastX holds the position before the trailing guard, and MarkX the position after it.
            this.LastX = this.cursorX;
            this.DrawPattern(StringTable.ReadString(0x7925), StringTable.ReadString(0x25fa), 0, (this.TextFont.Height / 2) - this.margin);
            this.MarkX = this.cursorX;
            // Step picks a follow-up drawing pass. Any value other than 1 or 2 draws nothing more.
            if (Step == 1)
            {
                this.DrawEncodedBars();
            }
            else if (Step == 2)
            {
                this.DrawChecksummedBars();
            }
        }
    }
}
