/*
 * Builds the bar sequences for several numeric barcode layouts. Most methods first normalize Data
 * when Enabled: they keep only digits, pad or truncate it to a fixed length and add a computed
 * check character. They then either paint guard and digit patterns directly or pass the prepared
 * data to a shared interleaved-pair painter. Results are left in shared state for other code to
 * use: Data, EncodedData, FormattedCode and the recorded X positions. The flags PadPrefix and
 * Pending must be set before DrawChecksumBars runs, because they decide whether a leading
 * character is added and which string becomes EncodedData.
 */
using System;
using System.Resources;
using App.Flags;

namespace TALREREX.SDK.Barcode
{
    public partial class BarcodeNet
    {
        /// <summary>
        /// Paints a 13-character layout: a start guard, 6 left digits, a middle guard, 6 right
        /// digits and an end guard. The first character is not drawn as bars; it only selects the
        /// parity string for the next five left digits. When Enabled is false, Data is used as it
        /// stands, so it must already hold at least 13 characters, because the loop reads indexes 0
        /// through 12.
        /// </summary>
        private void BuildCheckDigit12()
        {
            string s1;
            int iLen = 0;
            if (Enabled)
            {
                // Data is forced to exactly 12 characters before the check character is appended,
                // so the drawing loop below always sees 13 characters.
                if (Data.Length > 12)
                {
                    Data = Data.Substring(0, 12);
                }
                else
                {
                    while (Data.Length < 12)
                    {
                        Data = Data + StringTable.ReadString(428);
                    }
                }
                Data = Data + ComputeCheckDigit(Data);
            }

            PaintPattern(StringTable.ReadString(31013), StringTable.ReadString(9722), 0, TextFont.Height / 2 - margin);
            FirstTextY = cursorX;
            char[] aData = Data.ToCharArray();
            // Subtracting 48 turns a digit character into its value, so '5' (53) selects
            // ParityPatterns[5]; a non-digit first character would index outside the table.
            string sParity = BarcodeTables.ParityPatterns[aData[0] - 48];

            s1 = "" + aData[1];
            // The second character always uses the odd table, whatever the parity string says, so
            // sParity[0] is applied to index 2.
            iLen = FindTableIndex(40, s1);
            PaintPattern(StringTable.ReadString(31020), BarcodeTables.OddPatterns[iLen, 1], 0, -margin);

            for (int i = 2; i <= 12; i++)
            {
                s1 = "" + aData[i];
                // Indexes 7 to 12 form the right half and all use the right-side table; indexes 2
                // to 6 follow the parity string, with 'B' choosing the even table.
                if (i > 6)
                {
                    iLen = FindTableIndex(42, s1);
                    PaintPattern(StringTable.ReadString(31126), BarcodeTables.RightPatterns[iLen, 1], 0, -margin);
                }
                else if (sParity[i - 2] == 'B')
                {
                    iLen = FindTableIndex(41, s1);
                    PaintPattern(StringTable.ReadString(31020), BarcodeTables.EvenPatterns[iLen, 1], 0, -margin);
                }
                else
                {
                    iLen = FindTableIndex(40, s1);
                    PaintPattern(StringTable.ReadString(31020), BarcodeTables.OddPatterns[iLen, 1], 0, -margin);
                }
                // The middle guard is painted right after index 6, and the bar edges are recorded
                // on either side of it, each one module inside the guard.
                if (i == 6)
                {
                    BarLeftEdge = cursorX + moduleWidth;
                    PaintPattern(StringTable.ReadString(31135), StringTable.ReadString(31146), 0, TextFont.Height / 2 - margin);
                    BarRightEdge = cursorX - moduleWidth;
                }
            }

            LastX = cursorX;
            PaintPattern(StringTable.ReadString(31013), StringTable.ReadString(9722), 0, TextFont.Height / 2 - margin);
            MarkX = cursorX;
            // Step picks the final drawing pass; any value other than 1 or 2 leaves the patterns
            // painted but runs neither pass.
            if (Step == 1)
            {
                DrawEncodedBars();
                return;
            }
            if (Step == 2)
            {
                DrawChecksummedBars();
            }
        }

        /// <summary>
        /// Paints an 8-character layout: four odd-table digits, a middle guard, then four
        /// right-side digits, between start and end guards. As in the 13-character version, Data
        /// must already be long enough when Enabled is false, because indexes 0 to 7 are read.
        /// </summary>
        private void BuildCheckDigit7()
        {
            string s1;
            int iLen = 0;
            // For type 66, the data is reduced to 6 digits and then prefixed with one table entry.
            // The following block then fits it to 7 characters and appends the check character.
            if (Enabled && BarcodeType == 66)
            {
                KeepDigitsOnly(ref Data);
                PadToLength(ref Data, 6);
                Data = StringTable.ReadString(428) + Data;
            }

            if (Enabled)
            {
                if (Data.Length > 7)
                {
                    Data = Data.Substring(0, 7);
                }
                else
                {
                    while (Data.Length < 7)
                    {
                        Data = Data + StringTable.ReadString(428);
                    }
                }
                Data = Data + ComputeCheckDigit(Data);
            }

            PaintPattern(StringTable.ReadString(31013), StringTable.ReadString(9722), 0, TextFont.Height / 2 - margin);
            FirstTextY = cursorX;

            char[] dataArray = Data.ToCharArray();

            for (int i = 0; i < 8; i++)
            {
                s1 = "" + dataArray[i];
                if (i <= 3)
                {
                    iLen = FindTableIndex(40, s1);
                    PaintPattern(StringTable.ReadString(31020), BarcodeTables.OddPatterns[iLen, 1], 0, -margin);
                }
                else
                {
                    iLen = FindTableIndex(42, s1);
                    PaintPattern(StringTable.ReadString(31126), BarcodeTables.RightPatterns[iLen, 1], 0, -margin);
                }
                if (i == 3)
                {
                    BarLeftEdge = cursorX + moduleWidth;
                    PaintPattern(StringTable.ReadString(31135), StringTable.ReadString(31146), 0, TextFont.Height / 2 - margin);
                    BarRightEdge = cursorX - moduleWidth;
                }
            }

            LastX = cursorX;
            PaintPattern(StringTable.ReadString(31013), StringTable.ReadString(9722), 0, TextFont.Height / 2 - margin);
            MarkX = cursorX;
            if (Step == 1)
            {
                DrawEncodedBars();
                return;
            }
            if (Step == 2)
            {
                DrawChecksummedBars();
            }
        }

        /// <summary>
        /// Draws an interleaved layout in which digits are painted in pairs, and each pair's five
        /// pattern elements alternate between the two digits. It can also compute a weighted check
        /// digit over the data.
        /// </summary>
        private void DrawChecksumBars()
        {
            bool wCon = true;

            PaintPattern(StringTable.ReadString(31126), StringTable.ReadString(31157), 0, -margin);
            dataLength = Data.Length;
            int iDataLenMod2 = dataLength % 2;
            string sData;
            // This parity test makes sData even in length when PadPrefix is false. When PadPrefix
            // is true, it makes sData odd so that the appended check digit brings it back to even.
            // The pair loop below reads idx + 1 and needs that even length.
            if ((iDataLenMod2 == 0 && PadPrefix == true) || (iDataLenMod2 == 1 && PadPrefix == false))
            {
                sData = StringTable.ReadString(428) + Data;
            }
            else
            {
                sData = Data;
            }

            char[] cArray = sData.ToCharArray();
            int[] iOddEven = new int[2] { 0, 0 };

            string tempCBook_A1 = "";
            // Weights run from the rightmost character leftward, 3, 1, 3, 1 and so on, with the
            // table-47 index used as each character's value. For example, right-to-left values 2
            // and 1 give 2*3 + 1 = 7, so the check is 10 - 7 = 3; a sum ending in 0 gives a check
            // of 0.
            for (int idx = cArray.Length - 1; idx >= 0; idx--)
            {
                tempCBook_A1 = "" + cArray[idx];
                if (wCon)
                {
                    iOddEven[0] = iOddEven[0] + FindTableIndex(47, tempCBook_A1);
                }
                else
                {
                    iOddEven[1] = iOddEven[1] + FindTableIndex(47, tempCBook_A1);
                }
                wCon = !wCon;
            }
            int iCheckSum = iOddEven[0] * 3 + iOddEven[1];
            iCheckSum %= 10;
            if (iCheckSum != 0)
            {
                iCheckSum = 10 - iCheckSum;
            }
            tempCBook_A1 = "" + (char)(iCheckSum + 48);
            // The check digit is computed every time, but it joins the painted data only when
            // PadPrefix is set.
            if (PadPrefix)
            {
                sData = sData + tempCBook_A1;
            }

            cArray = sData.ToCharArray();
            char[] tempCBook_A2 = new char[10];
            for (int idx = 0; idx < sData.Length; idx = idx + 2)
            {
                tempCBook_A2[0] = cArray[idx];
                tempCBook_A2[1] = '\0';
                tempCBook_A1 = new string(tempCBook_A2);
                int firstIndex = FindTableIndex(47, tempCBook_A1);
                tempCBook_A2[0] = cArray[idx + 1];
                tempCBook_A1 = new string(tempCBook_A2);
                int secondIndex = FindTableIndex(47, tempCBook_A1);
                // For each of the five positions, the element from the first digit's pattern is
                // painted with entry 26358 and the element from the second digit's pattern with
                // entry 26550, which interleaves the two digits.
                for (int i2 = 0; i2 < 5; i2++)
                {
                    string pattern = BarcodeTables.InterleavedPatterns[firstIndex, 1];
                    char[] patternChars = pattern.ToCharArray();
                    tempCBook_A2[0] = patternChars[i2];
                    tempCBook_A1 = new string(tempCBook_A2);
                    PaintPattern(StringTable.ReadString(26358), tempCBook_A1, 0, -margin);
                    pattern = BarcodeTables.InterleavedPatterns[secondIndex, 1];
                    patternChars = pattern.ToCharArray();
                    tempCBook_A2[0] = patternChars[i2];
                    tempCBook_A1 = new string(tempCBook_A2);
                    PaintPattern(StringTable.ReadString(26550), tempCBook_A1, 0, -margin);
                }
            }
            PaintPattern(StringTable.ReadString(31013), StringTable.ReadString(31166), 0, -margin);
            // Only type 12 writes EncodedData here. With Pending, EncodedData includes any prefix
            // and check digit; without it, EncodedData is the plain Data.
            if (BarcodeType == 12)
            {
                if (Pending)
                {
                    EncodedData = sData;
                    return;
                }
                EncodedData = Data;
            }
        }

        /// <summary>
        /// Appends a check digit, then draws through DrawChecksumBars with PadPrefix and Pending
        /// cleared, so no second check digit is added there.
        /// </summary>
        private void AddCheckDigitAndEncode()
        {
            if (Enabled)
            {
                int iLen = Data.Length;
                int iSum = 0;
                bool bDouble = true;
                char[] digits = Data.ToCharArray();
                // The 50-character buffer holds the data, the check digit and a terminator, so
                // Data can be at most 48 characters long.
                char[] withCheck = new char[50];
                // Doubling starts at the leftmost character whatever the length. A doubled value
                // is reduced to the sum of its digits, so 7 gives 14 and adds 1 + 4 = 5, while an
                // undoubled digit adds its own value.
                for (int i = 0; i < iLen; i++)
                {
                    if (bDouble)
                    {
                        iSum += 2 * (digits[i] - 48) / 10 + 2 * (digits[i] - 48) % 10;
                    }
                    else
                    {
                        iSum += digits[i] - 48;
                    }
                    bDouble = !bDouble;
                }
                // For example, a sum of 23 gives 10 - 3 = 7, and a sum of 30 gives 10, which
                // becomes 0, so the check is always a single digit.
                iSum %= 10;
                iSum = 10 - iSum;
                if (iSum == 10)
                {
                    iSum = 0;
                }
                BarcodeEncoding encoder = new BarcodeEncoding();
                encoder.strcpy(withCheck, digits);
                withCheck[iLen] = (char)(iSum + 48);
                withCheck[iLen + 1] = '\0';
                char[] part = new char[10];
                char[] text = new char[50];
                // The display text is built from three slices of withCheck, taken at offsets 0, 5
                // and 9 with the given lengths, joined by entry 1559. Data itself receives the
                // unbroken digits plus the check digit.
                encoder.lstrcpyn(text, withCheck, 0, 6);
                encoder.concat(text, StringTable.ReadString(1559));
                encoder.lstrcpyn(part, withCheck, 5, 5);
                encoder.concat(text, part);
                encoder.concat(text, StringTable.ReadString(1559));
                encoder.lstrcpyn(part, withCheck, 9, 2);
                encoder.concat(text, part);
                EncodedData = encoder.ConvertToString(text);
                Data = encoder.ConvertToString(withCheck);
            }
            PadPrefix = false;
            Pending = false;
            DrawChecksumBars();
        }

        /// <summary>
        /// Normalizes Data to 8 digits and draws it without a prefix or check digit. The two flags
        /// are reset only when Enabled is true; otherwise their earlier values carry into the
        /// drawing.
        /// </summary>
        private void PrepareCode8()
        {
            if (Enabled)
            {
                KeepDigitsOnly(ref Data);
                PadToLength(ref Data, 8);
                Pending = false;
                PadPrefix = false;
            }
            DrawChecksumBars();
        }

        /// <summary>
        /// Works like PrepareCode8 but with 10 digits. Both lengths are even, so DrawChecksumBars
        /// adds no prefix when PadPrefix is false.
        /// </summary>
        private void PrepareCode10()
        {
            if (Enabled)
            {
                KeepDigitsOnly(ref Data);
                PadToLength(ref Data, 10);
                Pending = false;
                PadPrefix = false;
            }
            DrawChecksumBars();
        }

        /// <summary>
        /// Normalizes Data, but then paints a fixed run that does not depend on it: ten patterns
        /// with entry 26358 and nine with 26550 between them, 19 paints in all, with Mode set to 1
        /// and zero offsets.
        /// </summary>
        private void DrawDigitTable()
        {
            KeepDigitsOnly(ref Data);
            PadToLength(ref Data, 2);
            Mode = 1;
            for (int i = 1; i <= 10; i++)
            {
                PaintPattern(StringTable.ReadString(26358), StringTable.ReadString(26460), 0, 0);
                if (i < 10)
                {
                    PaintPattern(StringTable.ReadString(26550), StringTable.ReadString(26460), 0, 0);
                }
            }
        }

        private void BuildMod11Code()
        {
            if (Enabled)
            {
                KeepDigitsOnly(ref Data);
                PadToLength(ref Data, 11);
                char[] digits = Data.ToCharArray();
                char[] coded = new char[50];
                int iOddSum = 0;
                int iEvenSum = 0;
                // Positions are counted from 1, so odd positions are indexes 0, 2, ... 10 and even
                // positions are indexes 1, 3, ... 9.
                for (int i = 0, pos = 1; i < 11; i++, pos++)
                {
                    if ((pos & 1) == 1)
                    {
                        iOddSum += digits[i] - 48;
                    }
                    else
                    {
                        iEvenSum += digits[i] - 48;
                    }
                }
                // The check is the digit sum of odd + 11*even, taken mod 10. For 12345678901 the
                // odd sum is 26 and the even sum is 20, so the total is 26 + 220 = 246, its digits
                // add to 12, and the check is 2.
                char[] sumDigits = Convert.ToString(iOddSum + iEvenSum * 11).ToCharArray();
                int iCheck = 0;
                for (int i = 0; i < sumDigits.Length; i++)
                {
                    iCheck += sumDigits[i] - 48;
                }
                iCheck %= 10;
                BarcodeEncoding encoder = new BarcodeEncoding();
                char[] text = new char[50];
                encoder.strcpy(text, digits);
                encoder.concat(text, StringTable.ReadString(1559));
                char[] checkChar = new char[2];
                checkChar[0] = (char)(iCheck + 48);
                checkChar[1] = '\0';
                encoder.concat(text, checkChar);
                // Data becomes the 11 digits followed by the check, making 12 characters.
                // EncodedData shows the same digits with entry 1559 placed before the check.
                encoder.strcpy(coded, digits);
                coded[11] = (char)(iCheck + 48);
                coded[12] = '\0';
                Data = encoder.ConvertToString(coded);
                EncodedData = encoder.ConvertToString(text);
            }
            // PadPrefix and Pending are not set here, so the drawing uses whatever values they
            // already hold.
            DrawChecksumBars();
        }

        private void FormatDottedDate()
        {
            if (Enabled)
            {
                BarcodeEncoding encoder = new BarcodeEncoding();
                KeepDigitsOnly(ref Data);
                PadToLength(ref Data, 18);
                char[] digits = Data.ToCharArray();
                char[] text = new char[50];
                // Splits 18 digits into groups of 2, 2, 6 and 8 separated by dots. For example,
                // 123456789012345678 becomes 12.34.567890.12345678, and the terminator sits at
                // index 21.
                for (int i = 0; i < 2; i++)
                {
                    text[i] = digits[i];
                }
                text[2] = '.';
                for (int i = 0; i < 2; i++)
                {
                    text[3 + i] = digits[i + 2];
                }
                text[5] = '.';
                for (int i = 0; i < 6; i++)
                {
                    text[6 + i] = digits[i + 4];
                }
                text[12] = '.';
                for (int i = 0; i < 8; i++)
                {
                    text[13 + i] = digits[i + 10];
                }
                text[21] = '\0';
                EncodedData = encoder.ConvertToString(text);
            }
            // BarcodeType is switched to 5 only for the EncodeCode128 call and is then set to 33,
            // whatever value it held on entry.
            BarcodeType = 5;
            EncodeCode128();
            BarcodeType = 33;
        }

        private void FormatGroupedCode()
        {
            // Only type 13 is reformatted: Data is fitted to 10 characters and FormattedCode is
            // built as entry 31173, then groups of 1, 3, 5 and 1 characters separated by entry
            // 1559.
            if (Enabled && BarcodeType == 13)
            {
                if (Data.Length > 10)
                {
                    Data = Data.Substring(0, 10);
                }
                else
                {
                    while (Data.Length < 10)
                    {
                        Data = Data + StringTable.ReadString(428);
                    }
                }
                FormattedCode = StringTable.ReadString(31173);
                FormattedCode = FormattedCode + Data.Substring(0, 1);
                FormattedCode = FormattedCode + StringTable.ReadString(1559);
                FormattedCode = FormattedCode + Data.Substring(1, 3);
                FormattedCode = FormattedCode + StringTable.ReadString(1559);
                FormattedCode = FormattedCode + Data.Substring(4, 5);
                FormattedCode = FormattedCode + StringTable.ReadString(1559);
                FormattedCode = FormattedCode + Data.Substring(9, 1);
                // Data keeps only the first 9 characters behind entry 31184, so the tenth
                // character appears only in FormattedCode. BuildCheckDigit12 then refits Data to
                // 12 characters and computes its own check.
                Data = StringTable.ReadString(31184) + Data.Substring(0, 9);
            }
            BuildCheckDigit12();
        }

        private void FormatSerialCode()
        {
            char[] buffer = new char[100];
            if (Enabled)
            {
                KeepDigitsOnly(ref Data);
                PadToLength(ref Data, 9);
                char[] digits = Data.ToCharArray();
                char[] copy = new char[50];
                // The last digit is captured before Data gets its prefix, so it is the ninth digit
                // of the padded input.
                char lastDigit = digits[Data.Length - 1];
                BarcodeEncoding encoder = new BarcodeEncoding();
                char[] text = new char[50];
                encoder.strcpy(buffer, StringTable.ReadString(31191));
                encoder.concat(buffer, Data);
                encoder.strcpy(copy, buffer);
                digits = new char[50];
                encoder.strcpy(digits, copy);
                Data = encoder.ConvertToString(digits);
                PadToLength(ref Data, 12);
                // FormattedCode is entry 31200 followed by two 5-character slices at offsets 4 and
                // 8 and then the saved last digit, with each part separated by entry 1559.
                // FormatGroupedCode replaces this text only when BarcodeType is 13.
                encoder.strcpy(text, StringTable.ReadString(31200));
                encoder.lstrcpyn(buffer, digits, 4, 5);
                encoder.concat(text, buffer);
                encoder.concat(text, StringTable.ReadString(1559));
                encoder.lstrcpyn(buffer, digits, 8, 5);
                encoder.concat(text, buffer);
                encoder.concat(text, StringTable.ReadString(1559));
                buffer[0] = lastDigit;
                buffer[1] = '\0';
                encoder.concat(text, buffer);
                FormattedCode = encoder.ConvertToString(text);
            }
            FormatGroupedCode();
        }
    }
}
