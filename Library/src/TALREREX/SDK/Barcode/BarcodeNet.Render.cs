/*
 * Renders a barcode symbol onto the shared Canvas and computes a modulo 43 check character. A
 * render pass sets cursorX and MarkX, then dispatches on BarcodeType to one encoder. The optional
 * frame and extended bars are drawn separately, using the same cursorX, moduleWidth and margin
 * fields. The check routine sums table indices for each input character, reduces the sum modulo 43
 * and maps the result back through CharTable; AppendEncodedChar adds that result to the caller's
 * string.
 */
using System.Drawing;
using App.Flags;

namespace TALREREX.SDK.Barcode
{
    public partial class BarcodeNet
    {

        /// <summary>
        /// Lays out and draws the extended bars above and below the symbol.
        /// </summary>
        private void LayoutBars()
        {
            if (!IsExtended)
                return;

            if (LineSpacing == 0)
                return;

            // These types get thicker, longer bars (4 modules thick, 40 modules extra length);
            // every other type gets 2 and 30.
            if (BarcodeType == 12 || BarcodeType == 48 || BarcodeType == 61 ||
                BarcodeType == 40 || BarcodeType == 41 || BarcodeType == 42)
            {
                stepCount = 4;
                barCount = 40;
            }
            else
            {
                stepCount = 2;
                barCount = 30;
            }

            int start;
            // barCount / 2 is integer division, done before multiplying, so half the extra length
            // sits before the symbol. Example: LeftMargin 50, barCount 30, moduleWidth 2 gives
            // start = 50 - 15*2 = 20.
            if (Mode == 0 || Mode == 2)
                start = LeftMargin - barCount / 2 * moduleWidth;
            else
                start = TopMargin - barCount / 2 * moduleWidth;

            int top, bottom;

            // Bar along the first edge.
            cursorX = start;
            top = 0;
            // The top and bottom offsets are negative and include margin, so this bar and the next
            // sit at opposite edges of the symbol height, one bar thickness apart.
            bottom = -(SymbolHeightPx - stepCount * moduleWidth) - margin;
            DrawBar(PrintedWidth + barCount * moduleWidth, top, bottom, true);

            // Bar along the opposite edge.
            cursorX = start;
            top = SymbolHeightPx - stepCount * moduleWidth;
            bottom = -margin;
            DrawBar(PrintedWidth + barCount * moduleWidth, top, bottom, true);

            // Only LineSpacing 2 adds the vertical side bars; LineSpacing 1 or any other nonzero
            // value draws just the two long bars.
            if (LineSpacing == 2)
            {
                // Side bars.
                top = stepCount * moduleWidth;
                bottom = -(stepCount * moduleWidth) - margin;

                cursorX = start;
                DrawBar(stepCount * moduleWidth, top, bottom, true);

                // The offset (barCount - stepCount) makes this side bar end at start +
                // PrintedWidth + barCount * moduleWidth, which is where the long bars end.
                cursorX = start + PrintedWidth + (barCount - stepCount) * moduleWidth;
                DrawBar(stepCount * moduleWidth, top, bottom, true);
            }
        }

        /// <summary>
        /// Draws a frame of ScaledHeightPx thickness around the canvas.
        /// </summary>
        private void DrawBarPattern()
        {
            if (ScaledHeightPx == 0)
                return;

            // A thickness of half a dimension or more would make the side bands' height
            // CanvasHeight - 2 * ScaledHeightPx zero or negative, so the frame is skipped.
            // Example: a height of 9 allows a thickness of 4 (9 / 2 = 4 fails the test) and leaves
            // 1 pixel.
            if (ScaledHeightPx >= CanvasWidth / 2 || ScaledHeightPx >= CanvasHeight / 2)
                return;

            Rectangle rect;

            // Top band.
            rect = new Rectangle(OffsetX, OffsetY, CanvasWidth, ScaledHeightPx);
            Canvas.FillRectangle(TextBrush, rect);

            // Bottom band.
            rect = new Rectangle(OffsetX, OffsetY + CanvasHeight - ScaledHeightPx, CanvasWidth, ScaledHeightPx);
            Canvas.FillRectangle(TextBrush, rect);

            // Left band.
            rect = new Rectangle(OffsetX, OffsetY + ScaledHeightPx, ScaledHeightPx, CanvasHeight - 2 * ScaledHeightPx);
            Canvas.FillRectangle(TextBrush, rect);

            // Right band.
            rect = new Rectangle(OffsetX + CanvasWidth - ScaledHeightPx, OffsetY + ScaledHeightPx, ScaledHeightPx, CanvasHeight - 2 * ScaledHeightPx);
            Canvas.FillRectangle(TextBrush, rect);
        }

        /// <summary>
        /// Sets the start position and renders the symbol of the selected barcode type.
        /// </summary>
        private void RenderSymbol()
        {
            if (Mode == 0 || Mode == 2)
                cursorX = LeftMargin;
            else
                cursorX = TopMargin;

            // MarkX starts at 0 on every render, before the encoder runs.
            MarkX = 0;

            // A BarcodeType that no case matches draws nothing; several values share one encoder
            // (3, 4 and 5; 11 and 66).
            switch (BarcodeType)
            {
                case 0:
                    DrawTextWithChecks();
                    break;
                case 1:
                    DrawWeightedCheck();
                    break;
                case 2:
                    EncodeSymbols();
                    break;
                case 3:
                case 4:
                case 5:
                    EncodeCode128();
                    break;
                case 6:
                    PrepareInput();
                    break;
                case 60:
                    BuildPartitionedCode();
                    break;
                case 29:
                    AppendMod11CheckDigit();
                    break;
                case 30:
                    AppendSecondCheckDigit();
                    break;
                case 32:
                    BuildSegmentedCode();
                    break;
                case 31:
                    BuildMod11Code();
                    break;
                case 33:
                    FormatDottedDate();
                    break;
                case 154:
                    PrepareCode8();
                    break;
                case 155:
                    PrepareCode10();
                    break;
                case 156:
                    DrawDigitTable();
                    break;
                case 7:
                    EncodeCode39();
                    break;
                case 8:
                    EncodeCode93();
                    break;
                case 9:
                    EncodeExtended();
                    break;
                case 63:
                    FormatPrefixed();
                    break;
                case 64:
                    FormatPrefixedAlt();
                    break;
                case 10:
                    BuildCheckDigit12();
                    break;
                case 11:
                case 66:
                    BuildCheckDigit7();
                    break;
                case 12:
                    DrawChecksumBars();
                    break;
                case 61:
                    AddCheckDigitAndEncode();
                    break;
                case 13:
                    FormatGroupedCode();
                    break;
                case 55:
                    EncodeBarcode();
                    break;
                case 56:
                    FormatSerialCode();
                    break;
                case 14:
                    RenderPrimary();
                    break;
                case 15:
                    RenderSecondary();
                    break;
                case 16:
                    DrawEncodedChars();
                    break;
                case 17:
                    DrawWithCheckDigit();
                    break;
                case 18:
                    DrawCheckDigitOdd();
                    break;
                case 19:
                    DrawCheckDigitEven();
                    break;
                case 21:
                    DrawCode128B();
                    break;
                case 20:
                    DrawCode128C();
                    break;
                case 22:
                    PadAndDrawBars();
                    break;
                case 23:
                    EncodeSymbol();
                    break;
            }
        }

        /// <summary>
        /// Computes the modulo 43 check character for the barcode.
        /// </summary>
        /// <param name="cBarCode"></param>
        /// <returns></returns>
        private char EncodeChar(char[] cBarCode)
        {
            int I, glb_CAL, h;
            char[] cVerifyChar = new char[10];
            char cCHECKSUMCHAR;
            BarcodeEncoding cStr = new BarcodeEncoding();


            glb_CAL = 0;			

            for (I = 0; I < cStr.strlen(cBarCode); I++)
            {
                //get character + character value
                char[] ArrBarCode = new char[5];
                ArrBarCode[0] = cBarCode[I];
                ArrBarCode[1] = '\0';
                h = FindTableIndex(6, cStr.ConvertToString(ArrBarCode));

                // From 40 up, the index is reduced by one. This matches the lookup below, which
                // skips CharTable row 39.
                if (h >= 40)
                    glb_CAL = glb_CAL + h - 1;
                else
                    glb_CAL += h;

            }


            // Example: an index sum of 45 gives 2, so the check character is taken from
            // CharTable[2,0].
            glb_CAL %= 43; //modulo DIVIDE 43			

            // Remainders 0 to 38 use their own row. Remainders 39 to 42 use rows 40 to 43, so row
            // 39 is never returned.
            if (glb_CAL < 39) //find characters
                cStr.strcpy(cVerifyChar, BarcodeTables.CharTable[glb_CAL,0]);
            else
                cStr.strcpy(cVerifyChar, BarcodeTables.CharTable[glb_CAL + 1,0]);

            cCHECKSUMCHAR = cVerifyChar[0]; // return verifiy char

            return (cCHECKSUMCHAR);
        }

		/// <summary>
		/// Calculates the check character and appends it to the barcode.
		/// </summary>
		/// <param name="cBarcode"></param>
        private void AppendEncodedChar(ref string cBarcode)
		{
            // The check character is computed over the whole current string. Because the string is
            // passed by ref, the caller's string is replaced with the longer one.
            char cCHECKSUMCHAR = EncodeChar(cBarcode.ToCharArray());
			char[] CheckCharArr = new char[2];
			CheckCharArr[0] = cCHECKSUMCHAR;
			CheckCharArr[1] = '\0';
            cBarcode = cBarcode + new string(CheckCharArr);
        }
    }
}
