/*
 * Routes encoding to a symbology-specific encoder chosen by the integer BarcodeType, then provides
 * layout helpers that center the symbol on the canvas and string filters that clean input before
 * encoding. DispatchSymbology builds a fresh encoder on every call, passes the shared snapshot by
 * ref, and returns that encoder's int result. ComputeEdgeWidths expects cursorX to already hold
 * the symbol's length along its main axis, and it writes TopMargin, LeftMargin and PrintedWidth.
 * ResolvePhase reads one of those margins to reposition cursorX. All filters but
 * KeepStartStopChars first cap input at 100 characters.
 */
using App.Flags;

namespace TALREREX.SDK.Barcode
{
	public partial class BarcodeNet
	{
		/// <summary>
		/// Several BarcodeType codes map to the same encoder method, so adding a code means adding
		/// a case here, not changing an encoder. The width and height parameters are not read or
		/// written in this method.
		/// </summary>
		private int DispatchSymbology(ref ScanBufferSnapshot snapshot, byte[] data, ref int width, ref int height)
		{
			// Stays 0 when BarcodeType matches no case, so an unlisted type returns 0 and leaves
			// snapshot untouched.
			int a = 0;
			switch (BarcodeType)
			{
			case 42:
			{
				TwoOfFiveEncoder encoder = new TwoOfFiveEncoder();
				a = encoder.industrial_two_of_five(ref snapshot, data);
				break;
			}
			case 40:
			{
				TwoOfFiveEncoder encoder = new TwoOfFiveEncoder();
				a = encoder.iata_two_of_five(ref snapshot, data);
				break;
			}
			case 41:
			{
				TwoOfFiveEncoder encoder = new TwoOfFiveEncoder();
				a = encoder.logic_two_of_five(ref snapshot, data);
				break;
			}
			// Code 153 calls the same logic_two_of_five method as code 41.
			case 153:
			{
				TwoOfFiveEncoder encoder = new TwoOfFiveEncoder();
				a = encoder.logic_two_of_five(ref snapshot, data);
				break;
			}
			case 145:
			{
				TwoOfFiveEncoder encoder = new TwoOfFiveEncoder();
				a = encoder.dpleit(ref snapshot, data);
				break;
			}
			case 146:
			{
				TwoOfFiveEncoder encoder = new TwoOfFiveEncoder();
				a = encoder.dpident(ref snapshot, data);
				break;
			}
			case 52:
			{
				Code39Encoder encoder = new Code39Encoder();
				a = encoder.PharmaZentral39(ref snapshot, data);
				break;
			}
			case 49:
			{
				Code39Encoder encoder = new Code39Encoder();
				a = encoder.c39(ref snapshot, data);
				break;
			}
			case 57:
			{
				TelepenEncoder encoder = new TelepenEncoder();
				a = encoder.telepen(ref snapshot, data);
				break;
			}
			case 58:
			{
				TelepenEncoder encoder = new TelepenEncoder();
				a = encoder.telepen_num(ref snapshot, data);
				break;
			}
			case 51:
			{
				PharmaEncoder encoder = new PharmaEncoder();
				a = encoder.pharma_one(ref snapshot, data);
				break;
			}
			case 54:
			{
				PlesseyEncoder encoder = new PlesseyEncoder();
				a = encoder.plessey(ref snapshot, data);
				break;
			}
			case 48:
			{
				TwoOfFiveEncoder encoder = new TwoOfFiveEncoder();
				a = encoder.itf14(ref snapshot, data);
				break;
			}
			case 46:
			{
				PostalEncoder encoder = new PostalEncoder();
				a = encoder.flattermarken(ref snapshot, data);
				break;
			}
			case 47:
			{
				PostalEncoder encoder = new PostalEncoder();
				a = encoder.fim(ref snapshot, data);
				break;
			}
			case 152:
			{
				PostalEncoder encoder = new PostalEncoder();
				a = encoder.royal_plot(ref snapshot, data);
				break;
			}
			// Codes 151 and 152 both call royal_plot, with the same arguments.
			case 151:
			{
				PostalEncoder encoder = new PostalEncoder();
				a = encoder.royal_plot(ref snapshot, data);
				break;
			}
			case 140:
			{
				AustraliaPostEncoder encoder = new AustraliaPostEncoder();
				a = encoder.australia_post(ref snapshot, data);
				break;
			}
			// Codes 140 to 143 all call australia_post with identical arguments, so nothing here
			// tells them apart.
			case 141:
			{
				AustraliaPostEncoder encoder = new AustraliaPostEncoder();
				a = encoder.australia_post(ref snapshot, data);
				break;
			}
			case 142:
			{
				AustraliaPostEncoder encoder = new AustraliaPostEncoder();
				a = encoder.australia_post(ref snapshot, data);
				break;
			}
			case 143:
			{
				AustraliaPostEncoder encoder = new AustraliaPostEncoder();
				a = encoder.australia_post(ref snapshot, data);
				break;
			}
			case 78:
			{
				Code16KEncoder encoder = new Code16KEncoder();
				a = encoder.code16k(ref snapshot, data);
				break;
			}
			case 53:
			{
				PharmaEncoder encoder = new PharmaEncoder();
				a = encoder.pharma_two(ref snapshot, data);
				break;
			}
			case 150:
			{
				IntelliUspsEncoder encoder = new IntelliUspsEncoder();
				a = encoder.IntelliUSPS(ref snapshot, data);
				break;
			}
			case 70:
			{
				CodeTable encoder = new CodeTable();
				a = encoder.micro_pdf417(ref snapshot, data);
				break;
			}
			// Codes 89, 90, 93 and 94 all call rss14.
			case 89:
			{
				RssEncoder encoder = new RssEncoder();
				a = encoder.rss14(ref snapshot, data);
				break;
			}
			case 90:
			{
				RssEncoder encoder = new RssEncoder();
				a = encoder.rss14(ref snapshot, data);
				break;
			}
			case 93:
			{
				RssEncoder encoder = new RssEncoder();
				a = encoder.rss14(ref snapshot, data);
				break;
			}
			case 94:
			{
				RssEncoder encoder = new RssEncoder();
				a = encoder.rss14(ref snapshot, data);
				break;
			}
			case 91:
			{
				RssEncoder encoder = new RssEncoder();
				a = encoder.rsslimited(ref snapshot, data);
				break;
			}
			case 92:
			{
				RssEncoder encoder = new RssEncoder();
				// rssexpanded takes characters rather than bytes, so data goes through
				// ConvertByteToChar first, unlike the other RSS cases.
				a = encoder.rssexpanded(ref snapshot, encoder.ConvertByteToChar(data));
				break;
			}
			case 95:
			{
				RssEncoder encoder = new RssEncoder();
				a = encoder.rssexpanded(ref snapshot, encoder.ConvertByteToChar(data));
				break;
			}
			case 98:
			{
				CompositeEncoder encoder = new CompositeEncoder();
				a = encoder.composite(ref snapshot, data);
				break;
			}
			case 99:
			{
				CompositeEncoder encoder = new CompositeEncoder();
				a = encoder.composite(ref snapshot, data);
				break;
			}
			case 100:
			{
				CompositeEncoder encoder = new CompositeEncoder();
				a = encoder.composite(ref snapshot, data);
				break;
			}
			case 105:
			{
				CompositeEncoder encoder = new CompositeEncoder();
				a = encoder.composite(ref snapshot, data);
				break;
			}
			case 103:
			{
				CompositeEncoder encoder = new CompositeEncoder();
				a = encoder.composite(ref snapshot, data);
				break;
			}
			case 104:
			{
				CompositeEncoder encoder = new CompositeEncoder();
				a = encoder.composite(ref snapshot, data);
				break;
			}
			case 148:
			{
				PostalEncoder encoder = new PostalEncoder();
				a = encoder.kix_code(ref snapshot, data);
				break;
			}
			case 43:
			{
				PharmaEncoder encoder = new PharmaEncoder();
				a = encoder.code32(ref snapshot, data);
				break;
			}
			case 80:
			{
				CodablockEncoder encoder = new CodablockEncoder();
				a = encoder.codablock(ref snapshot, data);
				break;
			}
			case 144:
			{
				PostalEncoder encoder = new PostalEncoder();
				a = encoder.daft_code(ref snapshot, data);
				break;
			}
			case 77:
			{
				MicroQrEncoder encoder = new MicroQrEncoder();
				BarcodeEncoding encoding = new BarcodeEncoding();
				// microqr takes an explicit length, computed by ustrlen over data rather than
				// taken from data.Length; code 81 passes its length the same way.
				a = encoder.microqr(ref snapshot, data, encoding.ustrlen(data));
				break;
			}
			case 149:
			{
				PostalEncoder encoder = new PostalEncoder();
				a = encoder.korea_post(ref snapshot, data);
				break;
			}
			case 125:
			{
				CodeTable encoder = new CodeTable();
				a = encoder.micro_pdf417(ref snapshot, data);
				break;
			}
			case 126:
			{
				CodablockEncoder encoder = new CodablockEncoder();
				a = encoder.codablock(ref snapshot, data);
				break;
			}
			case 147:
			{
				PostalEncoder encoder = new PostalEncoder();
				a = encoder.japan_post(ref snapshot, data);
				break;
			}
			case 79:
			{
				// Code 79 uses the Code39Encoding class, not Code39Encoder.
				Code39Encoding encoder = new Code39Encoding();
				a = encoder.code_49(ref snapshot, data);
				break;
			}
			case 44:
			{
				Code39Encoder encoder = new Code39Encoder();
				a = encoder.channel_code(ref snapshot, data);
				break;
			}
			case 81:
			{
				CodeOneEncoder encoder = new CodeOneEncoder();
				BarcodeEncoding encoding = new BarcodeEncoding();
				a = encoder.code_one(ref snapshot, data, encoding.ustrlen(data));
				break;
			}
			}
			return a;
		}

		/// <summary>
		/// Grows cursorX only when IsExtended is set and LineSpacing is 1 or 2. For example,
		/// barCount 3 and moduleWidth 2 add 6.
		/// </summary>
		private void AddScaledWidth()
		{
			int spacing = LineSpacing;
			if (IsExtended && (spacing == 1 || spacing == 2))
			{
				cursorX += barCount * moduleWidth;
			}
		}

		/// <summary>
		/// Undoes AddScaledWidth under the same condition, so a matching pair leaves cursorX
		/// unchanged as long as the flags and counts don't change in between.
		/// </summary>
		private void SubtractScaledWidth()
		{
			int spacing = LineSpacing;
			if (IsExtended == true && (spacing == 1 || spacing == 2))
			{
				cursorX -= barCount * moduleWidth;
			}
		}

		/// <summary>
		/// In modes 0 and 2, cursorX runs along the canvas width and starts at LeftMargin. In any
		/// other mode it runs along the height and starts at TopMargin, matching the axes
		/// ComputeEdgeWidths uses.
		/// </summary>
		private void ResolvePhase()
		{
			if (Mode == 0 || Mode == 2)
			{
				cursorX = LeftMargin;
			}
			else
			{
				cursorX = TopMargin;
			}
		}

		/// <summary>
		/// The add and subtract pair cancel, so the centering uses the unextended cursorX. Example
		/// for mode 0: CanvasHeight 200, SymbolHeightPx 100 and margin 20 give TopMargin 40. Then
		/// CanvasWidth 300 and cursorX 180 give LeftMargin 60. Integer division drops odd
		/// remainders, and a symbol larger than the canvas yields a negative margin.
		/// </summary>
		private void ComputeEdgeWidths()
		{
			AddScaledWidth();
			if (Mode == 0 || Mode == 2)
			{
				TopMargin = (CanvasHeight - SymbolHeightPx - margin) / 2;
				SubtractScaledWidth();
				LeftMargin = (CanvasWidth - cursorX) / 2;
			}
			else
			{
				LeftMargin = (CanvasWidth - SymbolHeightPx - margin) / 2;
				SubtractScaledWidth();
				TopMargin = (CanvasHeight - cursorX) / 2;
			}
			PrintedWidth = cursorX;
		}

		/// <summary>
		/// A positive length demands that exact string length and then checks every character. With
		/// length 0 or below, the loop never runs and any string passes. For example, ("12a", 3) is
		/// false, ("123", 4) is false and ("abc", 0) is true.
		/// </summary>
		private bool IsDigitString(string value, int length)
		{
			char[] chars = value.ToCharArray();
			int valueLength = value.Length;
			if (valueLength != length && length > 0)
			{
				return false;
			}
			for (int position = length - 1; position >= 0; position--)
			{
				char c = chars[position];
				if (c < '0' || c > '9')
				{
					return false;
				}
			}
			return true;
		}

		private void TruncateToLimit(ref string value)
		{
			// Strings shorter than 100 characters pass unchanged. Longer ones keep their first 100
			// characters.
			int length = value.Length;
			if (length < 100)
			{
				return;
			}
			value = value.Substring(0, 100);
		}

		private void FilterSymbolChars(ref string value)
		{
			TruncateToLimit(ref value);
			int valueLength = value.Length;
			string text = "";
			for (int i = 0; i < valueLength; i++)
			{
				string character = value.Substring(i, 1);
				// A character is kept only when FindTableIndex finds it in table 6, meaning the
				// result is non-negative. Rejected characters are dropped, not replaced.
				if (FindTableIndex(6, character) >= 0)
				{
					text += character;
				}
			}
			value = text;
		}

		/// <summary>
		/// Keeps ASCII digits only, so full-width or other Unicode digits are removed.
		/// </summary>
		private void KeepDigitsOnly(ref string value)
		{
			TruncateToLimit(ref value);
			int valueLength = value.Length;
			string text = "";
			char[] chars = value.ToCharArray();
			for (int i = 0; i < valueLength; i++)
			{
				char c = chars[i];
				string character = value.Substring(i, 1);
				if (c >= '0' && c <= '9')
				{
					text += character;
				}
			}
			value = text;
		}

		private void KeepAlphanumericUpper(ref string value)
		{
			TruncateToLimit(ref value);
			int valueLength = value.Length;
			string text = "";
			char[] chars = value.ToCharArray();
			for (int i = 0; i < valueLength; i++)
			{
				char c = chars[i];
				string character = value.Substring(i, 1);
				// Only uppercase letters survive, so lowercase input is dropped rather than
				// converted.
				if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z'))
				{
					text += character;
				}
			}
			value = text;
		}

		/// <summary>
		/// Cuts longer strings to length from the left, so "12345" with length 3 becomes "123".
		/// Shorter strings get copies of StringTable entry 428 prepended, so "12" with length 5
		/// gets three copies in front.
		/// </summary>
		private void PadToLength(ref string value, int length)
		{
			TruncateToLimit(ref value);
			int currentLength = value.Length;
			if (currentLength > length)
			{
				value = value.Substring(0, length);
			}
			else if (currentLength < length)
			{
				string text = "";
				for (int i = 0; i < length - currentLength; i++)
				{
					text += StringTable.ReadString(428);
				}
				text += value;
				value = text;
			}
		}

		/// <summary>
		/// Keeps only uppercase D, A, F and T, in their original order. Unlike the other filters,
		/// it applies no 100-character cap.
		/// </summary>
		private void KeepStartStopChars(ref string value)
		{
			int valueLength = value.Length;
			string text = "";
			char[] chars = value.ToCharArray();
			for (int i = 0; i < valueLength; i++)
			{
				char c = chars[i];
				string character = value.Substring(i, 1);
				if (c == 'D' || c == 'A' || c == 'F' || c == 'T')
				{
					text += character;
				}
			}
			value = text;
		}

		private void KeepAsciiChars(ref string value)
		{
			TruncateToLimit(ref value);
			int valueLength = value.Length;
			string text = "";
			char[] chars = value.ToCharArray();
			for (int i = 0; i < valueLength; i++)
			{
				int b = chars[i];
				string character = value.Substring(i, 1);
				// Keeps characters whose code is 0 to 127, including control characters.
				if (b >= 0 && b <= 127)
				{
					text += character;
				}
			}
			value = text;
		}
	}
}
