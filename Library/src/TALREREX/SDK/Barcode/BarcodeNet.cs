/*
 * Renders one barcode onto the shared Canvas, converting physical sizes to pixels from the canvas
 * resolution and then taking one of two encoding paths. The IsMultiLine path runs RenderSymbol
 * twice: the first run gives a width in cursorX for centring, and the second run draws. The other
 * path fills a ScanBufferSnapshot, passes it to DispatchSymbology and draws the returned module
 * grid row by row as runs. Data is restored from a copy taken at entry before every early return,
 * and the method ends by applying the Mode rotation and rendering.
 */
namespace TALREREX.SDK.Barcode
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using App.Flags;

	public partial class BarcodeNet
	{
		private void DrawBarcode()
		{
			// This copy lets Data be put back on every exit, whatever the encoding steps do to it.
			char[] originalData = Data.ToCharArray();
			ApplyEncodingMode(DotScale);
			Canvas.PageUnit = GraphicsUnit.Pixel;

			// swap resolutions for rotated output
			if (Mode == 0 || Mode == 2)
			{
				DpiX = (int)Canvas.DpiX;
				DpiY = (int)Canvas.DpiY;
			}
			else
			{
				DpiX = (int)Canvas.DpiY;
				DpiY = (int)Canvas.DpiX;
			}

			// A zero resolution falls back to 96, so the size conversions below never multiply by
			// zero.
			if (DpiX == 0)
				DpiX = 96;
			if (DpiY == 0)
				DpiY = 96;

			double pixels = 0d;
			if (HeightMm != 0d)
			{
				// Each size is rounded half-up by hand, so 1.0 × 96 / 2.54 = 37.795 becomes 38,
				// while an exact .5 stays truncated.
				pixels = HeightMm * DpiY / 2.54;
				SymbolHeightPx = (int)pixels;
				if (pixels - SymbolHeightPx > 0.5)
					SymbolHeightPx++;
			}

			if (WidthMm != 0d)
			{
				pixels = DpiX * WidthMm / 2.54;
				moduleWidth = (int)pixels;
				if (pixels - moduleWidth > 0.5)
					moduleWidth++;
			}

			if (BarRatio != 0d)
			{
				pixels = (float)(DpiX * BarRatio) / 2.54;
				ScaledHeightPx = (int)pixels;
				if (pixels - ScaledHeightPx > 0.5)
					ScaledHeightPx++;
			}

			// Magnification scales the already rounded module width, so 3 px × 1.5 = 4.5 truncates
			// to 4.
			pixels = moduleWidth * Magnification;
			ScaledModuleWidth = (int)pixels;
			if (pixels - ScaledModuleWidth > 0.5)
				ScaledModuleWidth++;

			// moduleWidth is clamped to at least one pixel only after ScaledModuleWidth was
			// computed from it, so the clamp affects only the fallback below.
			if (moduleWidth <= 0)
				moduleWidth = 1;
			if (ScaledModuleWidth <= 1)
				ScaledModuleWidth = (int)((double)moduleWidth * (double)Magnification);

			int extraWidth = 0;
			// extraWidth is added to MeasuredWidth only on the HasError exits. It is 40 modules
			// for the listed types and 30 otherwise.
			if (IsExtended)
			{
				if (BarcodeType == 12 || BarcodeType == 48 || BarcodeType == 61 ||
					BarcodeType == 40 || BarcodeType == 41 || BarcodeType == 42)
					extraWidth = 40 * moduleWidth;
				else
					extraWidth = 30 * moduleWidth;
			}

			// The brushes are rebuilt on every draw so the current BackColor and ForeColor apply,
			// and the previous ones are disposed first.
			BackgroundBrush?.Dispose();
			TextBrush?.Dispose();
			BackgroundBrush = new SolidBrush(BackColor);
			TextBrush = new SolidBrush(ForeColor);

			// When rendering isn't possible, only Caption is drawn, centred on the canvas.
			if (!CanRender())
			{
				SizeF captionSize = Canvas.MeasureString(Caption, TextFont);
				int captionX = (CanvasWidth - (int)captionSize.Width) / 2;
				int captionY = (CanvasHeight - (int)captionSize.Height) / 2;
				Canvas.DrawString(Caption, TextFont, TextBrush, (float)captionX, (float)captionY);
				return;
			}

			// This must come before the margin calculation, because margin depends on ShowText.
			if (BarcodeType == 78 || BarcodeType == 79 || BarcodeType == 80 ||
				BarcodeType == 126 || BarcodeType == 81)
				ShowText = false;

			TextLineHeight = (int)TextFont.GetHeight() - 4;
			if (ShowText)
				margin = (int)TextFont.GetHeight() - 4;
			else
				margin = 0;

			Enabled = true;
			TopMargin = 0;
			LeftMargin = 0;
			EncodedData = "";

			BarcodeEncoding helper = new BarcodeEncoding();

			if (IsMultiLine)
			{
				Enabled = true;
				EncodedData = "";
				cursorX = 0;
				originalData = Data.ToCharArray();
				// The first pass runs with Enabled set and leaves the symbol width in cursorX. A
				// zero width means nothing was produced.
				RenderSymbol();
				if (cursorX == 0)
				{
					MeasuredWidth = 0;
					MeasuredHeight = 0;
					Data = helper.ConvertToString(originalData);
					return;
				}

				ComputeEdgeWidths();
				if (HasError)
				{
					MeasuredWidth = cursorX + extraWidth;
					MeasuredHeight = SymbolHeightPx;
					Data = helper.ConvertToString(originalData);
					return;
				}

				// Centring uses the first pass's width. The drawing pass runs with Enabled
				// cleared, after the background is filled.
				CenterY = (CanvasHeight - SymbolHeightPx - margin) / 2;
				CenterX = (CanvasWidth - cursorX) / 2;
				Enabled = false;
				ResolvePhase();
				Canvas.FillRectangle(BackgroundBrush, OffsetX, OffsetY, CanvasWidth, CanvasHeight);
				RenderSymbol();
				if (EncodedData.Length == 0)
					EncodedData = Data;
				Data = helper.ConvertToString(originalData);
			}
			else
			{
				// 2D
				ScanBufferSnapshot info = default(ScanBufferSnapshot);
				helper.InitBarcodeSet(ref info);
				info.Offset = BarcodeType;
				info.Threshold = MicroQRLevel;
				info.Margin = ErrorLevel;
				byte[] data = new byte[5000];

				int symbology = info.Offset;
				if (symbology == 98 || symbology == 99 || symbology == 100 ||
					symbology == 103 || symbology == 104 || symbology == 105)
				{
					// For these symbologies EncodedData2 goes into the byte buffer and Data into
					// info.Characters. A null or empty value becomes a stored default, and a one-
					// or two-character value gets a stored prefix.
					if (EncodedData2 == null)
					{
						EncodedData2 = StringTable.ReadString(30851);
					}
					else
					{
						int length = EncodedData2.Length;
						if (length == 0)
							EncodedData2 = StringTable.ReadString(30851);
						else if (length == 1)
							EncodedData2 = StringTable.ReadString(431) + EncodedData2;
						else if (length == 2)
							EncodedData2 = StringTable.ReadString(476) + EncodedData2;
					}

					char[] chars = EncodedData2.ToCharArray();
					// Each character is narrowed to its low byte, and a 0 terminator follows the
					// last one.
					for (int i = 0; i < chars.Length; i++)
					{
						data[i] = (byte)chars[i];
					}
					data[chars.Length] = 0x00;

					helper.strcpy(info.Characters, Data);
				}
				else
				{
					helper.ustrcpy(data, helper.ConvertCharToByte(Data.ToCharArray()));
					helper.strcpy(info.Characters, "");
				}

				if (info.Offset == 152)
				{
					// The character from EC_Level is appended after the existing bytes, and the
					// terminator moves one place on.
					char level = EC_Level(helper.ConvertByteToChar(data));
					int length = helper.ustrlen(data);
					data[length] = (byte)level;
					data[length + 1] = 0x00;
				}
				else if (info.Offset == 92 || info.Offset == 95)
				{
					dataMatrix_62_2D_Marker(ref data);
				}
				else if (info.Offset == 100 || info.Offset == 105)
				{
					dataMatrix_62_2D_Marker(ref info.Characters);
				}

				int symbolWidth = 0;
				int symbolHeight = 0;
				// The grid drawn below comes from info.Quality (columns) and info.Mode (rows),
				// with info.Indices giving each row's height.
				int result = DispatchSymbology(ref info, data, ref symbolWidth, ref symbolHeight);

				// A nonzero result aborts. The text in info.TextChars is matched against two
				// stored strings to pick one of three messages, which is drawn centred unless
				// HasError is set.
				if (result != 0)
				{
					string message = helper.ConvertToString(info.TextChars);
					if (message.CompareTo(StringTable.ReadString(359)) == 0)
					{
						message = StringTable.ReadString(30858);
					}
					else if (message.CompareTo(StringTable.ReadString(231)) == 0)
					{
						message = StringTable.ReadString(30915);
					}
					else
					{
						message = StringTable.ReadString(30974);
					}
					if (!HasError)
					{
						Canvas.FillRectangle(BackgroundBrush, OffsetX, OffsetY, CanvasWidth, CanvasHeight);
						FormatText(0, CanvasWidth, CanvasHeight / 2, message, false, false);
					}
					MeasuredWidth = 0;
					MeasuredHeight = 0;
					Data = helper.ConvertToString(originalData);
					return;
				}

				if (info.Offset == 90)
				{
					// For this type the first row's height is forced to 13 before the heights are
					// summed.
					info.Indices[0] = 13;
				}

				Canvas.FillRectangle(BackgroundBrush, OffsetX, OffsetY, CanvasWidth, CanvasHeight);

				int totalHeight = 0;
				int columns = info.Quality;
				for (int row = 0; row < info.Mode; row++)
				{
					totalHeight += info.Indices[row];
				}
				// This is the width in pixels, e.g. 21 columns at 3 px give cursorX = 63.
				cursorX = columns * moduleWidth;

				// No columns, or a stacked layout with zero total height, leaves nothing to draw.
				if (columns == 0 || (IsInverted && totalHeight == 0))
				{
					MeasuredWidth = 0;
					MeasuredHeight = 0;
					Data = helper.ConvertToString(originalData);
					return;
				}

				if (IsInverted)
				{
					AddScaledWidth();
					// In Mode 0 and 2 the stacked height is centred vertically. In Mode 1 and 3
					// the roles swap, so the height is centred horizontally and the width
					// vertically.
					if (Mode == 0 || Mode == 2)
					{
						SymbolHeightPx = totalHeight * moduleWidth;
						TopMargin = (CanvasHeight - SymbolHeightPx - margin) / 2;
						SubtractScaledWidth();
						LeftMargin = (CanvasWidth - cursorX) / 2;
					}
					else
					{
						SymbolHeightPx = totalHeight * moduleWidth;
						LeftMargin = (CanvasWidth - SymbolHeightPx - margin) / 2;
						SubtractScaledWidth();
						TopMargin = (CanvasHeight - cursorX) / 2;
					}
					PrintedWidth = cursorX;
				}
				else
				{
					ComputeEdgeWidths();
				}

				if (HasError)
				{
					MeasuredWidth = cursorX + extraWidth;
					MeasuredHeight = SymbolHeightPx;
					Data = helper.ConvertToString(originalData);
					return;
				}

				Enabled = false;

				if (IsInverted)
				{
					int offset = 0;
					// Each row is drawn as runs of equal modules. A row reading 1,1,0,1 gives a
					// 2-module bar, a 1-module space and a 1-module bar, one DrawModule call each.
					for (int row = 0; row < info.Mode; row++)
					{
						int rowHeight = info.Indices[row];
						ResolvePhase();
						int x = offset * moduleWidth;
						// y depends on the total height of the rows below this one. With
						// totalHeight 10, a first row of height 3 gets y = -margin - 7 ×
						// moduleWidth.
						int y = -margin - (totalHeight - offset - rowHeight) * moduleWidth;
						int runLength = 1;
						bool isBar = helper.module_is_set(info, row, 0) == 1;
						for (int column = 1; column < columns; column++)
						{
							int state = helper.module_is_set(info, row, column);
							if ((isBar && state == 1) || (!isBar && state == 0))
							{
								runLength++;
							}
							else
							{
								DrawModule(runLength * moduleWidth, x, y, isBar);
								isBar = !isBar;
								runLength = 1;
							}
						}
						// The last run has no following change of state, so it is drawn after the
						// loop.
						DrawModule(runLength * moduleWidth, x, y, isBar);
						offset += rowHeight;
					}
				}
				else
				{
					// Without stacking only row 0 is read, and every run is drawn at y = -margin.
					ResolvePhase();
					int runLength = 1;
					bool isBar = helper.module_is_set(info, 0, 0) == 1;
					for (int column = 1; column < columns; column++)
					{
						int state = helper.module_is_set(info, 0, column);
						if ((isBar && state == 1) || (!isBar && state == 0))
						{
							runLength++;
						}
						else
						{
							DrawModule(runLength * moduleWidth, 0, -margin, isBar);
							isBar = !isBar;
							runLength = 1;
						}
					}
					DrawModule(runLength * moduleWidth, 0, -margin, isBar);
				}

				if (info.Payload != null)
					EncodedData = helper.ConvertToString(info.Payload);

				CenterY = (CanvasHeight - SymbolHeightPx - margin) / 2;
				CenterX = (CanvasWidth - cursorX) / 2;
			}
			Data = helper.ConvertToString(originalData);

			// Modes 1 to 3 rotate by -90, -180 or -270 degrees about the canvas centre. Mode 0
			// keeps the identity matrix.
			System.Drawing.Drawing2D.Matrix ctm = new System.Drawing.Drawing2D.Matrix();
			switch (Mode)
			{
				case 1:
					ctm.RotateAt(-(90.0f), new Point(OffsetX + CanvasWidth / 2, OffsetY + CanvasHeight / 2), MatrixOrder.Append);
					break;
				case 2:
					ctm.RotateAt(-(180.0f), new Point(OffsetX + CanvasWidth / 2, OffsetY + CanvasHeight / 2), MatrixOrder.Append);
					break;
				case 3:
					ctm.RotateAt(-(270.0f), new Point(OffsetX + CanvasWidth / 2, OffsetY + CanvasHeight / 2), MatrixOrder.Append);
					break;
			}
			Canvas.Transform = ctm;
			ctm.Dispose();
			// Only RenderBitmap draws under the rotation, because the transform is reset before
			// LayoutBars and DrawBarPattern.
			RenderBitmap();
			Canvas.ResetTransform();
			LayoutBars();
			DrawBarPattern();
			// Data ends up holding OutputText rather than the input restored above.
			Data = OutputText;
		}
	}
}
