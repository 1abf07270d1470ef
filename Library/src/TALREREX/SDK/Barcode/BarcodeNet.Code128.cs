/*
 * Turns the Data string into bar symbols, which are handed to section1 in drawing order. Two
 * encoders do this. EncodeSymbols walks Data in Code 128 code sets A, B and C (held in codeSet as
 * the letters 65, 66 and 67), inserts switch and shift symbols, and ends with a weighted mod-103
 * check symbol. PrepareInput draws Data through Code39Table between a start and a stop symbol,
 * with an optional mod-43 check character. The remaining builders act only when Enabled: they
 * filter and pad Data, group it or add a mod-11 check digit, and set the readable EncodedData
 * text. They then always call PrepareInput, which draws the final Data and advances the shared
 * cursorX.
 */
using App.Flags;
namespace TALREREX.SDK.Barcode
{
    public partial class BarcodeNet
    {
        /// <summary>
        /// Builds the Code 128 symbol stream from Data. CleanedChars is overwritten with Data's
        /// characters, and Data must be non-empty because index 0 is read unconditionally.
        /// </summary>
        void EncodeSymbols()
        {
            int codeSet = 67, checkSum = 105, findStart = 0, weight = 1, symbolValue = 0;
            bool isTableC = true;
            int iLen = Data.Length;
            CleanedChars = Data.ToCharArray();
            // A first character below space (a control character) starts in set A with start value
            // 103; anything else starts in set B with 104.
            if (CleanedChars[0] < ' ')
            { codeSet = 65; checkSum = 103; }
            else
            { codeSet = 66; checkSum = 104; }
            // When both of the first two characters are below '0', set C (start value 105) is
            // chosen instead, overriding the choice above.
            if (iLen >= 2 && CleanedChars[0] < 48 && CleanedChars[1] < 48)
            { codeSet = 67; checkSum = 105; }
            // The start symbol's pattern comes from StringTable rather than Code128Patterns, while
            // checkSum already holds its start value, counted once with no weight.
            if (codeSet == 65)
                section1(StringTable.ReadString(31049), StringTable.ReadString(30797), 0, -margin);
            else if (codeSet == 66)
                section1(StringTable.ReadString(31049), StringTable.ReadString(30810), 0, -margin);
            else
                section1(StringTable.ReadString(31049), StringTable.ReadString(30823), 0, -margin);
            // weight counts the symbols drawn after the start: the first is multiplied by 1, the
            // next by 2, and so on. Every switch or shift symbol also uses up a weight.
            weight = 1;
            findStart = 0;
            for (; findStart < iLen; findStart++)
            {
                if (codeSet == 67)
                {
                    isTableC = false;
                    // Two consecutive digits form one set C symbol. For example "42" gives
                    // (52-48)*10 + (50-48) = 42, so the value always lies between 0 and 99.
                    if (findStart < iLen - 1 && CleanedChars[findStart] >= 48 && CleanedChars[findStart] <= 57
                        && CleanedChars[findStart + 1] >= 48 && CleanedChars[findStart + 1] <= 57)
                    {
                        symbolValue = (CleanedChars[findStart] - 48) * 10 + (CleanedChars[findStart + 1] - 48);
                        if (symbolValue >= 0)
                        {
                            section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[symbolValue], 0, -margin);
                            checkSum += symbolValue * weight;
                            weight++;
                        }
                        // Skips the second digit of the pair, and the loop increment then moves
                        // past it.
                        findStart++;
                        isTableC = true;
                    }
                    // Reached for a digit with no digit partner, such as the last '3' of "123"
                    // after "12" was paired.
                    if (isTableC == false)
                    {
                        if (CleanedChars[findStart] >= 48 && CleanedChars[findStart] <= 57)
                        {
                            codeSet = 66;
                            if (findStart < iLen - 1)
                            {
                                // Set A is used only when the next printable character comes
                                // before the next lowercase one. A lone last digit stays in set B.
                                if (FindNextPrintable(findStart + 1) < FindNextLowercase(findStart + 1)) codeSet = 65;
                            }

                            // In set C, value 100 switches to set B and 101 switches to set A.
                            symbolValue = 100;
                            if (codeSet == 65)
                                symbolValue = 101;

                            checkSum += (symbolValue * weight);
                            weight++;
                            section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[symbolValue], 0, -margin);
                            // A digit's value in sets A and B is its code minus 32. For example
                            // '7' (55) gives 55-48+16 = 23.
                            symbolValue = CleanedChars[findStart] - 48 + 16;
                            section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[symbolValue], 0, -margin);
                            checkSum += (symbolValue * weight);
                            weight++;
                            isTableC = true;
                        }
                    }
                    if (!isTableC && (CleanedChars[findStart] < 48 || CleanedChars[findStart] > 57))
                    {
                        // findStart-- makes the next iteration re-read this same character in the
                        // new set. A switch symbol is drawn only when the new set is A or B.
                        codeSet = ClassifyDigits(findStart);
                        findStart--;
                        if (codeSet == 65)
                        {
                            section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[101], 0, -margin);
                            checkSum += (101 * weight);
                            weight++;
                        }
                        else if (codeSet == 66)
                        {
                            section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[100], 0, -margin);
                            checkSum += (100 * weight);
                            weight++;
                        }
                    }
                }
                else if (ClassifyDigits(findStart) == 67)
                {
                    // From set A or B, a run that ClassifyDigits marks as set C draws Code C (99)
                    // unless already in C. findStart-- then re-reads the character so the pair
                    // branch encodes it.
                    if (codeSet != 67)
                    {
                        section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[99], 0, -margin);
                        checkSum += (99 * weight);
                        weight++;
                    }
                    codeSet = 67;
                    findStart--;
                }
                else
                {
                    // MapCharacter is given the set letter and returns -1 when the character has
                    // no value in that set.
                    symbolValue = MapCharacter(CleanedChars[findStart], (char)codeSet);
                    if (codeSet == 65 && symbolValue == -1)
                    {
                        if (MapCharacter(CleanedChars[findStart], 'B') >= 0)
                        {
                            // Shift (98) covers only the next character and leaves codeSet at A.
                            // Otherwise the encoder switches to B for good with 100.
                            if (FindNextPrintable(findStart) < FindNextLowercase(findStart)) symbolValue = 98; else { symbolValue = 100; codeSet = 66; }
                            section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[symbolValue], 0, -margin);
                            checkSum += (symbolValue * weight);
                            weight++;
                        }
                    }
                    if (codeSet == 66 && symbolValue == -1 && MapCharacter(CleanedChars[findStart], 'A') >= 0)
                    {
                        // From set B, a shift is used when the next lowercase character comes
                        // before the next printable one. Otherwise the encoder switches to A with
                        // 101.
                        if (FindNextPrintable(findStart) > FindNextLowercase(findStart)) symbolValue = 98; else { symbolValue = 101; codeSet = 65; }
                        section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[symbolValue], 0, -margin);
                        checkSum += (symbolValue * weight);
                        weight++;
                    }
                    // The value is looked up again because codeSet may have changed above, and after
                    // a shift (98) this one character is taken from the other set. Characters that
                    // map to -1 in the final set are skipped and do not count toward the checksum.
                    symbolValue = MapCharacter(CleanedChars[findStart], symbolValue == 98 ? (codeSet == 65 ? 'B' : 'A') : (char)codeSet);
                    if (symbolValue >= 0)
                    {
                        section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[symbolValue], 0, -margin);
                        checkSum += (symbolValue * weight);
                        weight++;
                    }
                }

            }
            // For example, a start of 104 followed by values 17 and 18 gives 104 + 17*1 + 18*2 =
            // 157, and 157 % 103 = 54 selects the check pattern.
            int cs = (checkSum) % 103;
            section1(StringTable.ReadString(31049), BarcodeTables.Code128Patterns[cs], 0, -margin);
            // The stop symbol follows the check symbol, and its pattern is also taken from
            // StringTable.
            section1(StringTable.ReadString(31034), StringTable.ReadString(30836), 0, -margin);
        }
        void PrepareInput()
        {
            string charText;
            int symbolValue = 0;
            int iChecksum = 0;
            char[] m_acData = Data.ToCharArray();
            int iStrLen = Data.Length;

            // When BarcodeType is 6, Data is rebuilt with a–z folded to uppercase by subtracting
            // 32: 'q' (113) becomes 'Q' (81). All other characters pass through unchanged.
            if (BarcodeType == 6)
            {
                Data = "";
                for (int iI = 0; iI < iStrLen; iI++)
                {
                    if (m_acData[iI] >= 97 && m_acData[iI] <= 122)
                    {
                        Data += (char)(m_acData[iI] - 97 + 65);
                    }
                    else
                    {
                        Data += m_acData[iI];
                    }
                }//for
            }//if


            // The start symbol is the table row for StringTable string 1556. The same lookup
            // supplies the stop symbol at the end.
            symbolValue = FindTableIndex(6, StringTable.ReadString(1556));
            section1(StringTable.ReadString(25694), BarcodeTables.Code39Table[symbolValue, 1], 0, -margin);

            // cursorX moves by one moduleWidth after each drawn symbol, including start, data and
            // check.
            cursorX += moduleWidth;
            char[] tmpString = Data.ToCharArray();
            for (int iI = 0; iI < Data.Length; iI++)
            {
                charText = "" + tmpString[iI];
                // A character not found in the table (-1) is dropped. It is not drawn, not counted
                // and gets no gap.
                symbolValue = FindTableIndex(6, charText);
                if (symbolValue > -1)
                {
                    // The check character is the sum of the drawn rows' indices modulo 43. For
                    // example, indices 1, 2 and 3 sum to 6, and 6 % 43 selects row 6.
                    iChecksum += symbolValue;
                    section1(StringTable.ReadString(25694), BarcodeTables.Code39Table[symbolValue, 1], 0, -margin);
                    cursorX += moduleWidth;
                }
            }
            // For BarcodeType 6 this replaces any EncodedData set by the calling builder with the
            // uppercased Data.
            if (BarcodeType == 6) EncodedData = Data;

            if (PadPrefix)//CheckSum
            {
                symbolValue = iChecksum % 43;
                section1(StringTable.ReadString(25694), BarcodeTables.Code39Table[symbolValue, 1], 0, -margin);
                cursorX += moduleWidth;

                // Column 0 of the check row is added to the text only when Enabled is false,
                // Pending is true and BarcodeType is 6.
                if (!Enabled && Pending)
                {
                    if (BarcodeType == 6) EncodedData += BarcodeTables.Code39Table[symbolValue, 0];
                }
            }
            //Stop
            symbolValue = FindTableIndex(6, StringTable.ReadString(1556));
            section1(StringTable.ReadString(25694), BarcodeTables.Code39Table[symbolValue, 1], 0, -margin);
        }
        /// <summary>
        /// When Enabled, builds readable text from Data that has been reduced to digits and padded.
        /// Data itself keeps no separators, and PrepareInput always draws it.
        /// </summary>
        void BuildPartitionedCode()
        {
            if (Enabled)
            {
                KeepDigitsOnly(ref Data);
                // The groups below read positions 0 to 18, so Data must have at least 19
                // characters here or the indexing throws.
                PadToLength(ref Data, 19);
                BarcodeEncoding encoder = new BarcodeEncoding();
                char[] buffer = new char[50];
                // The text starts with StringTable string 31075, followed by digit groups of 5, 6,
                // 6 and 2 separated by string 1559.
                encoder.strcpy(buffer, StringTable.ReadString(31075));
                char[] oneChar = new char[2];
                // oneChar is a one-character, zero-terminated string that is reused for each
                // appended digit.
                oneChar[1] = '\0';
                char[] reInputValue2 = Data.ToCharArray();
                for (int iI = 0; iI < 5; iI++)
                {
                    oneChar[0] = reInputValue2[iI];
                    encoder.concat(buffer, oneChar);
                }
                encoder.concat(buffer, StringTable.ReadString(1559));
                for (int iI = 0; iI < 6; iI++)
                {
                    oneChar[0] = Data[5 + iI];
                    encoder.concat(buffer, oneChar);
                }
                encoder.concat(buffer, StringTable.ReadString(1559));
                for (int iI = 0; iI < 6; iI++)
                {
                    oneChar[0] = Data[11 + iI];
                    encoder.concat(buffer, oneChar);
                }
                encoder.concat(buffer, StringTable.ReadString(1559));
                for (int iI = 0; iI < 2; iI++)
                {
                    oneChar[0] = Data[17 + iI];
                    encoder.concat(buffer, oneChar);
                }
                EncodedData = encoder.ConvertToString(buffer);
            }
            PrepareInput();
        }
        void AppendMod11CheckDigit()
        {
            if (Enabled)
            {
                // Each weight applies to the character at the same position 0 to 9. Non-digits add
                // nothing to the sum.
                int[] weights = { 9, 7, 8, 6, 4, 2, 3, 5, 9, 7 };
                FilterSymbolChars(ref Data);
                PadToLength(ref Data, 10);
                int sum = 0;
                char[] reInputValue5 = new char[50];
                char[] digits = new char[50];
                reInputValue5 = Data.ToCharArray();
                for (int iI = 0; iI < 10; iI++)
                    if (reInputValue5[iI] >= '0' && reInputValue5[iI] <= '9')
                        sum += (reInputValue5[iI] - 48) * weights[iI];
                // The remainder maps 0 to 5, 1 to 0 and r to 11-r. For example "1000000000" gives
                // 1*9 = 9, 9 % 11 = 9, so the check digit is 2.
                sum = (sum) % 11;
                if (sum == 0)
                    sum = 5;
                else if (sum == 1)
                    sum = 0;
                else
                    sum = 11 - sum;
                BarcodeEncoding encoder = new BarcodeEncoding();
                // The buffer holds the first ten characters, then the check digit at 10, the
                // suffix at 11–12 and the terminator at 13.
                encoder.strcpy(digits, reInputValue5);
                digits[10] = (char)(sum + 48);
                digits[11] = 'D';
                digits[12] = 'K';
                digits[13] = '\0';
                char[] tmpStringValue = new char[50];
                // EncodedData wraps the digits in StringTable string 1556 on both sides. That is
                // the same string PrepareInput looks up for its start and stop symbols.
                encoder.strcpy(tmpStringValue, StringTable.ReadString(1556));
                encoder.concat(tmpStringValue, digits);
                encoder.concat(tmpStringValue, StringTable.ReadString(1556));
                // Data takes the digits with the check digit and suffix, so the bars carry what the
                // readable text shows.
                Data = encoder.ConvertToString(digits);
                EncodedData = encoder.ConvertToString(tmpStringValue);
            }
            PrepareInput();
        }
        void AppendSecondCheckDigit()
        {
            if (Enabled)
            {
                // Only positions 2 to 9 are weighted, so the first two characters are kept but do
                // not affect the check digit. For example, a '1' at position 2 with zeros
                // elsewhere gives 3, and 11-3 = 8.
                int[] weights = { 3, 5, 7, 9, 8, 6, 2, 4 };
                FilterSymbolChars(ref Data);
                PadToLength(ref Data, 10);
                int sum = 0;
                char[] tmpPickData = new char[50];
                char[] digits = new char[50];
                tmpPickData = Data.ToCharArray();
                for (int iI = 0; iI < 8; iI++)
                    if (tmpPickData[iI + 2] >= '0' && tmpPickData[iI + 2] <= '9')
                        sum += (tmpPickData[iI + 2] - 48) * weights[iI];
                // Uses the same remainder mapping as the mod-11 method above: 0 gives 5, 1 gives
                // 0, and any other r gives 11-r.
                sum = (sum) % 11;
                if (sum == 0)
                    sum = 5;
                else if (sum == 1)
                    sum = 0;
                else
                    sum = 11 - sum;
                BarcodeEncoding tmpText = new BarcodeEncoding();
                tmpText.strcpy(digits, tmpPickData);
                digits[10] = (char)(sum + 48);
                // Here the suffix after the check digit is 'F','R' rather than 'D','K'.
                digits[11] = 'F';
                digits[12] = 'R';
                digits[13] = '\0';
                char[] result = new char[50];
                tmpText.strcpy(result, StringTable.ReadString(1556));
                tmpText.concat(result, digits);
                tmpText.concat(result, StringTable.ReadString(1556));
                // Data becomes the 13-character string with check digit and suffix, so
                // PrepareInput draws what EncodedData shows between its 1556 markers.
                Data = tmpText.ConvertToString(digits);
                EncodedData = tmpText.ConvertToString(result);
            }
            PrepareInput();
        }
        void BuildSegmentedCode()
        {
            if (Enabled)
            {
                // part is scratch space for each piece copied out of digits before it is appended.
                char[] part = new char[20];
                int[] weights = { 8, 6, 4, 2, 3, 5, 9, 7 };
                FilterSymbolChars(ref Data);
                PadToLength(ref Data, 12);
                char[] source = new char[50];
                char[] digits = new char[50];
                source = Data.ToCharArray();
                int sum = 0;
                int idx;
                // Positions 2 to 9 are weighted and reduced with the same mod-11 mapping. The last
                // two of the twelve characters are left out.
                for (idx = 0; idx < 8; idx++)
                {
                    if (source[idx + 2] >= '0' && source[idx + 2] <= '9')
                        sum += (source[idx + 2] - 48) * weights[idx];
                }
                sum = (sum) % 11;
                if (sum == 0)
                    sum = 5;
                else if (sum == 1)
                    sum = 0;
                else
                    sum = 11 - sum;
                BarcodeEncoding encoder = new BarcodeEncoding();
                encoder.strcpy(digits, source);
                // The check digit goes in at 10, and the original characters at 10 and 11 move to
                // 11 and 12, giving 13 characters. Each is read from source, so the order of these
                // three stores does not matter.
                digits[12] = source[11];
                digits[11] = source[10];
                digits[10] = (char)(sum + 48);
                digits[13] = '\0';
                char[] result = new char[50];
                // The pieces start at offsets 0, 2, 6, 10 and 11 of digits, with StringTable
                // string 476 placed between them.
                encoder.lstrcpyn(result, digits, 0, 3);
                encoder.concat(result, StringTable.ReadString(476));
                encoder.lstrcpyn(part, digits, 2, 5);
                encoder.concat(result, part);
                encoder.concat(result, StringTable.ReadString(476));
                encoder.lstrcpyn(part, digits, 6, 5);
                encoder.concat(result, part);
                encoder.concat(result, StringTable.ReadString(476));
                encoder.lstrcpyn(part, digits, 10, 2);
                encoder.concat(result, part);
                encoder.concat(result, StringTable.ReadString(476));
                encoder.lstrcpyn(part, digits, 11, 3);
                encoder.concat(result, part);

                EncodedData = encoder.ConvertToString(result);
                // Data takes the digits with the inserted check digit, and PrepareInput then draws
                // them.
                Data = encoder.ConvertToString(digits);
            }
            PrepareInput();
        }


    }
}
