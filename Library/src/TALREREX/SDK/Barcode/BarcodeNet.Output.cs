/*
 * Encodes a short digit string as a barcode symbol, then draws it onto a caller-chosen Graphics
 * target. EncodeSymbol builds a long digit form with AppendSegments and AppendChars, takes a
 * modulo-10 check digit from it with CalculateCheckDigit, and draws the start pattern, one bar
 * pattern per data digit and the end pattern. Each digit's pattern comes from an even or odd
 * table, chosen by a parity string picked by the check digit. The public entry points set the
 * shared Canvas, OffsetX/OffsetY and HasError before calling DrawBarcode. SetSize should run
 * before either save method, because both size their bitmap from CanvasWidth and CanvasHeight.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using App.Flags;

namespace TALREREX.SDK.Barcode {
    public partial class BarcodeNet {
        /// <summary>
        /// Walks the digits from the right: the rightmost digit and every second one after it are
        /// weighted 3, the rest 1, and the result is what lifts the sum to a multiple of ten. For
        /// "12": 2*3 + 1 = 7, and 10 - 7 = 3. Characters are assumed to be '0' to '9', since 48 is
        /// subtracted from each.
        /// </summary>
        private int CalculateCheckDigit(char[] digits) {
            BarcodeEncoding encoding = new BarcodeEncoding();
            int length = encoding.strlen(digits);
            int sum = 0;

            for (int position = 1; position <= length; position++) {
                if (position % 2 == 1) {
                    sum += (digits[length - position] - 48) * 3;
                } else {
                    sum += digits[length - position] - 48;
                }
            }

            sum %= 10;
            if (sum != 0) {
                sum = 10 - sum;
            }
            return sum;
        }

        /// <summary>
        /// Copies count characters from source[start] onto the end of the NUL-terminated target and
        /// terminates it again. The caller must leave room for count+1 more characters, since no
        /// bound is checked.
        /// </summary>
        private void AppendChars(char[] source, ref char[] target, int start, int count) {
            BarcodeEncoding encoding = new BarcodeEncoding();
            int length = encoding.strlen(target);
            int copied = 0;

            while (copied < count) {
                target[length++] = source[start + copied];
                copied++;
            }
            target[length] = '\0';
        }

        /// <summary>
        /// The character at index 6 picks how the digits are split, with a string-table filler
        /// inserted between the parts. For '3' the result is digits 0 to 3, the filler, then digits
        /// 4 and 5. Any other character leaves target untouched.
        /// </summary>
        private void AppendSegments(char[] source, ref char[] target) {
            BarcodeEncoding encoding = new BarcodeEncoding();
            
            switch (source[6]) {
                case '0':
                case '1':
                case '2':
                    AppendChars(source, ref target, 0, 3);
                    AppendChars(source, ref target, 6, 1);
                    encoding.concat(target, StringTable.ReadString(31336));
                    AppendChars(source, ref target, 3, 3);
                    break;
                case '3':
                    AppendChars(source, ref target, 0, 4);
                    encoding.concat(target, StringTable.ReadString(24016));
                    AppendChars(source, ref target, 4, 2);
                    break;
                case '4':
                    AppendChars(source, ref target, 0, 5);
                    encoding.concat(target, StringTable.ReadString(24016));
                    AppendChars(source, ref target, 5, 1);
                    break;
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    AppendChars(source, ref target, 0, 6);
                    encoding.concat(target, StringTable.ReadString(31336));
                    AppendChars(source, ref target, 6, 1);
                    break;
            }
        }

        private void EncodeSymbol() {
            int index = 0;
            char[] buffer = new char[100];
            char[] savedData = new char[100];
            char[] digits = new char[100];
            BarcodeEncoding encoding = new BarcodeEncoding();
            
            encoding.strcpy(savedData, Data);
            // CheckMode 1 picks both this prefix and, later, the SystemOneParity table, so the two
            // choices stay paired.
            if (CheckMode == 1) {
                encoding.strcpy(buffer, StringTable.ReadString(2607));
            } else {
                encoding.strcpy(buffer, StringTable.ReadString(428));
            }
            encoding.concat(buffer, Data);
            encoding.strcpy(digits, buffer);
            // The buffer is emptied because AppendChars writes after the existing terminator.
            encoding.strcpy(buffer, "");
            AppendSegments(digits, ref buffer);
            // The check digit comes from the expanded buffer but is appended to the short form.
            // EncodedData keeps it, and it is cut off again at the next terminator write.
            int checkDigit = CalculateCheckDigit(buffer);
            int length = encoding.strlen(digits);
            digits[length] = (char)(checkDigit + 48);
            digits[length + 1] = '\0';
            EncodedData = encoding.ConvertToString(digits);
            digits[length] = '\0';
            DrawBars(StringTable.ReadString(31013), StringTable.ReadString(9722), 0, TextFont.Height / 2 - margin);
            // Records the cursor position just after the start pattern has been drawn.
            FirstTextY = cursorX;
            char[] parity = new char[100];
            // The parity string is indexed by the check digit, so it must be at least as long as
            // Data. 'E' selects the even table and any other character the odd table.
            encoding.strcpy(parity, BarcodeTables.SystemZeroParity[checkDigit]);
            if (CheckMode == 1) {
                encoding.strcpy(parity, BarcodeTables.SystemOneParity[checkDigit]);
            }
            encoding.strcpy(digits, Data);
            for (int i = 0; i < encoding.strlen(digits); i++) {
                // Buffer is reused as a one-character string for the FindTableIndex lookup.
                buffer[0] = digits[i];
                buffer[1] = '\0';
                if (parity[i] == 'E') {
                    index = FindTableIndex(45, encoding.ConvertToString(buffer));
                    DrawBars(StringTable.ReadString(31020), BarcodeTables.EvenPatterns[index, 1], 0, -margin);
                } else {
                    index = FindTableIndex(46, encoding.ConvertToString(buffer));
                    DrawBars(StringTable.ReadString(31020), BarcodeTables.OddPatterns[index, 1], 0, -margin);
                }
            }
            // Captured before the end pattern moves the cursor.
            LastX = cursorX + moduleWidth;
            DrawBars(StringTable.ReadString(31345), StringTable.ReadString(31358), 0, TextFont.Height / 2 - margin);
            MarkX = cursorX;
            // Step values other than 1 or 2 add no further drawing.
            if (Step == 1) {
                DrawEncodedBars();
            } else if (Step == 2) {
                DrawChecksummedBars();
            }
            // Data is reassigned from the copy taken at entry.
            Data = encoding.ConvertToString(savedData);
        }

        public void CodeOne(short COVersion) {
            // Values outside 1 to 10 fall back to 1.
            if (COVersion >= 1 && COVersion <= 10) {
                ErrorLevel = COVersion;
            } else {
                ErrorLevel = 1;
            }
        }

        public void MicroPDF417(short Columns) {
            // Values outside 1 to 4 fall back to 1.
            if (Columns >= 1 && Columns <= 4) {
                ErrorLevel = Columns;
            } else {
                ErrorLevel = 1;
            }
        }

        public void MicroQRCode(short MQVersion, short MQLevel) {
            // Unlike CodeOne and MicroPDF417, out-of-range values leave the current settings
            // unchanged.
            if (MQLevel >= 1 && MQLevel <= 3) {
                MicroQRLevel = MQLevel;
            }
            if (MQVersion >= 1 && MQVersion <= 4) {
                ErrorLevel = MQVersion;
            }
        }

        public void GetActualSize(bool ScreenIsTarget, Graphics TargetG, ref int ActualWidth, ref int ActualHeight) {
            Bitmap bitmap = null;
            // For the screen, drawing goes to a 10x10 scratch bitmap, which is disposed here. A
            // caller's Graphics is left open.
            if (ScreenIsTarget) {
                bitmap = new Bitmap(10, 10, PixelFormat.Format24bppRgb);
                Canvas = Graphics.FromImage(bitmap);
            } else {
                Canvas = TargetG;
            }
            // HasError stays true only during this measuring pass. Exceptions are swallowed, so a
            // failed draw returns whatever MeasuredWidth and MeasuredHeight already held.
            HasError = true;
            try {
                DrawBarcode();
            } catch (Exception) {
            }
            finally {
                GC.Collect();
            }
            HasError = false;
            ActualWidth = MeasuredWidth;
            ActualHeight = MeasuredHeight;
            if (ScreenIsTarget) {
                Canvas.Dispose();
                bitmap.Dispose();
            }
        }

        public void Render(Graphics renderG, Point p) {
            // Coordinates are cast to short, so values beyond ±32767 wrap.
            OffsetX = (short)p.X;
            OffsetY = (short)p.Y;
            Canvas = renderG;
            HasError = false;
            try {
                DrawBarcode();
            } catch (Exception) {
            }
            finally {
                GC.Collect();
            }
        }

        public void SaveAsImage(string FileName, ImageFormat ImgFormat) {
            // Drawing exceptions are swallowed, so a partly drawn bitmap is still saved. Canvas
            // and bitmap are disposed even if Save throws.
            Bitmap bitmap = new Bitmap(CanvasWidth, CanvasHeight, PixelFormat.Format24bppRgb);
            Canvas = Graphics.FromImage(bitmap);
            short start_x = 0;
            OffsetX = start_x;
            short start_y = 0;
            OffsetY = start_y;
            try {
                HasError = false;
                DrawBarcode();
            } catch (Exception) {
            }
            finally {
                GC.Collect();
            }
            try {
                bitmap.Save(FileName, ImgFormat);
            } finally {
                Canvas.Dispose();
                bitmap.Dispose();
            }
        }

        public void SaveAsMemory(System.IO.MemoryStream MS, ImageFormat ImgFormat) {
            // Unlike SaveAsImage, HasError keeps whatever value it had before. The stream stays
            // open and belongs to the caller.
            Bitmap bitmap = new Bitmap((int)CanvasWidth, (int)CanvasHeight, PixelFormat.Format24bppRgb);
            Canvas = Graphics.FromImage(bitmap);
            short start_x = 0;
            OffsetX = start_x;
            short start_y = 0;
            OffsetY = start_y;
            try {
                DrawBarcode();
            } catch {
            } finally {
                GC.Collect();
            }
            bitmap.Save(MS, ImgFormat);
            Canvas.Dispose();
            bitmap.Dispose();
        }

        public void SetSize(int Width, int Height) {
            // Both values are cast to short, so a width of 40000 becomes -25536.
            CanvasHeight = (short)Height;
            CanvasWidth = (short)Width;
        }
    }
}
