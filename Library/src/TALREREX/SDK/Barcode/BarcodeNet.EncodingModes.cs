/*
 * Sets a barcode configuration on a BarcodeNet instance from a numeric mode and reshapes its text
 * fields to suit that mode. ApplyEncodingMode first writes defaults to BarcodeType, IsInverted,
 * IsExtended and IsMultiLine. One equality branch for the mode then overwrites them and passes
 * Data, and for some modes inputData, by reference to character filters and to PadToLength, which
 * rewrite the fields in place. Only some branches write LineSpacing and ShowText, so every other
 * mode leaves their earlier values unchanged. The helpers transform whatever the fields hold when
 * called, so Data and inputData should hold the input before this runs, and a second call
 * reprocesses text that is already filtered.
 */
using App.Flags;

namespace TALREREX.SDK.Barcode
{
	public partial class BarcodeNet
	{
		/// <summary>
		/// Every integer from 1 to 91 has its own branch. Each branch tests equality and returns,
		/// so the order of the tests (18, 24, 21 and so on out of sequence) does not matter. Any
		/// other value, such as 0 or 92, keeps the defaults below and leaves Data untouched.
		/// </summary>
		private void ApplyEncodingMode(int mode)
		{
			// These defaults take effect only for modes without a branch. Every branch sets all
			// three flags again itself. LineSpacing and ShowText are not reset here.
			this.BarcodeType = 2;
			this.IsInverted = false;
			this.IsExtended = false;
			this.IsMultiLine = true;
			// A new helper is built on every call, but only mode 81 uses it, to split and rejoin
			// its digits.
			BarcodeEncoding encoding = new BarcodeEncoding();
			if (mode == 1)
			{
				this.BarcodeType = 44;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				// Passing this.Data by ref requires a field, so the helper replaces Data itself
				// rather than a copy. Mode 1 does no padding, so the length is whatever digits
				// remain.
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 2)
			{
				this.BarcodeType = 0;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 3)
			{
				this.BarcodeType = 1;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 4)
			{
				this.BarcodeType = 2;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				// Mode 4 matches the defaults exactly and applies no filter, so Data keeps any
				// characters it had.
				return;
			}
			if (mode == 5)
			{
				this.BarcodeType = 3;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 6)
			{
				this.BarcodeType = 4;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 7)
			{
				this.BarcodeType = 5;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 8)
			{
				this.BarcodeType = 43;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				// Filtering runs before padding, so the target of 8 applies to the digit count.
				// For example, "12-34" becomes "1234" before PadToLength receives 8.
				this.PadToLength(ref this.Data, 8);
				return;
			}
			if (mode == 9)
			{
				this.BarcodeType = 6;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.FilterSymbolChars(ref this.Data);
				return;
			}
			if (mode == 10)
			{
				this.BarcodeType = 7;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 11)
			{
				this.BarcodeType = 8;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 12)
			{
				this.BarcodeType = 41;
				this.IsInverted = false;
				this.IsExtended = true;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 13)
			{
				this.BarcodeType = 9;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 14)
			{
				this.BarcodeType = 10;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 12);
				// inputData is processed only when it is non-empty on entry, so an empty inputData
				// stays empty and is never padded. The same block recurs in modes 15, 38, 39, 40,
				// 42, 43, 57 and 58.
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					// The test uses the length after digit filtering. For example, "1a2b3" becomes
					// "123", and length 3 is greater than 2, so the target is 5. "a1" becomes "1",
					// so the target is 2.
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					// Lengths 0 to 2 land here, including non-empty text that held no digits. "ab"
					// filters to an empty string and is still passed with target 2.
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 15)
			{
				this.BarcodeType = 11;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 7);
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 16)
			{
				this.BarcodeType = 66;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 17)
			{
				this.BarcodeType = 46;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 35)
			{
				this.BarcodeType = 40;
				this.IsInverted = false;
				this.IsExtended = true;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 36)
			{
				this.BarcodeType = 42;
				this.IsInverted = false;
				this.IsExtended = true;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 37)
			{
				this.BarcodeType = 12;
				this.IsInverted = false;
				this.IsExtended = true;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 41)
			{
				this.BarcodeType = 48;
				this.IsInverted = false;
				this.IsExtended = true;
				// LineSpacing is written only in modes 41, 48, 65, 70, 80, 84, 85, 87 and 88.
				// Every other mode keeps the value already set.
				this.LineSpacing = 2;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 18)
			{
				this.BarcodeType = 89;
				// Modes 18 to 30 all set IsInverted true and IsMultiLine false. Most of them
				// reduce Data to digits and pass target 13; modes 19, 20, 26 and 27 leave Data as
				// it is.
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 24)
			{
				this.BarcodeType = 90;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 21)
			{
				this.BarcodeType = 91;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 19)
			{
				this.BarcodeType = 92;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				// Unlike its neighbours, mode 19 applies no filter or padding, so non-digit
				// characters survive.
				return;
			}
			if (mode == 22)
			{
				this.BarcodeType = 93;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 23)
			{
				this.BarcodeType = 94;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 20)
			{
				this.BarcodeType = 95;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				return;
			}
			if (mode == 25)
			{
				this.BarcodeType = 98;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 28)
			{
				this.BarcodeType = 99;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 26)
			{
				this.BarcodeType = 100;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				return;
			}
			if (mode == 29)
			{
				this.BarcodeType = 103;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 30)
			{
				this.BarcodeType = 104;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 27)
			{
				this.BarcodeType = 105;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				return;
			}
			if (mode == 31)
			{
				this.BarcodeType = 2;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.FilterSymbolChars(ref this.Data);
				// The filter runs before the append. Whatever AppendEncodedChar adds is therefore
				// not removed by FilterSymbolChars; reversing the calls would expose it to the
				// filter. Modes 32, 33 and 34 use the same order.
				this.AppendEncodedChar(ref this.Data);
				return;
			}
			if (mode == 32)
			{
				this.BarcodeType = 6;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.FilterSymbolChars(ref this.Data);
				this.AppendEncodedChar(ref this.Data);
				return;
			}
			if (mode == 33)
			{
				// BarcodeType 80 is also chosen by mode 86, and 70 by mode 90. Those modes change
				// only flags and ShowText and apply no filter or append.
				this.BarcodeType = 80;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.FilterSymbolChars(ref this.Data);
				this.AppendEncodedChar(ref this.Data);
				return;
			}
			if (mode == 34)
			{
				this.BarcodeType = 70;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.FilterSymbolChars(ref this.Data);
				this.AppendEncodedChar(ref this.Data);
				return;
			}
			if (mode == 38)
			{
				this.BarcodeType = 13;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 10);
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 39)
			{
				this.BarcodeType = 56;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				// Modes 39 and 40 filter Data to digits but pass it to no PadToLength call, unlike
				// modes 38 and 42. Only inputData gets a target length.
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 40)
			{
				this.BarcodeType = 55;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 42)
			{
				this.BarcodeType = 14;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 12);
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 43)
			{
				this.BarcodeType = 15;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 7);
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 44)
			{
				this.BarcodeType = 49;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				return;
			}
			if (mode == 45)
			{
				this.BarcodeType = 16;
				this.IsInverted = false;
				this.IsExtended = true;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 46)
			{
				this.BarcodeType = 17;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 47)
			{
				this.BarcodeType = 60;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.FilterSymbolChars(ref this.Data);
				return;
			}
			if (mode == 48)
			{
				this.BarcodeType = 61;
				this.IsInverted = false;
				this.IsExtended = true;
				// Mode 48 writes LineSpacing 0 explicitly, so a value left by an earlier call with
				// mode 41 (2) or 87 (1) does not carry over.
				this.LineSpacing = 0;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 9);
				return;
			}
			if (mode == 49)
			{
				this.BarcodeType = 51;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 50)
			{
				this.BarcodeType = 53;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 56)
			{
				this.BarcodeType = 54;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 51)
			{
				this.BarcodeType = 52;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 6);
				return;
			}
			if (mode == 52)
			{
				this.BarcodeType = 21;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 53)
			{
				this.BarcodeType = 20;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 17);
				return;
			}
			if (mode == 54)
			{
				this.BarcodeType = 57;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				// Modes 54 and 73 are the only ones that call KeepAsciiChars, and neither pads.
				this.KeepAsciiChars(ref this.Data);
				return;
			}
			if (mode == 55)
			{
				this.BarcodeType = 58;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 57)
			{
				this.BarcodeType = 22;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 11);
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 58)
			{
				this.BarcodeType = 23;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 6);
				if (this.inputData.Length > 0)
				{
					this.KeepDigitsOnly(ref this.inputData);
					if (this.inputData.Length > 2)
					{
						this.PadToLength(ref this.inputData, 5);
						return;
					}
					this.PadToLength(ref this.inputData, 2);
				}
				return;
			}
			if (mode == 59)
			{
				this.BarcodeType = 63;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				// KeepAlphanumericUpper is called by modes 59, 60, 72, 75 and 76, none of which
				// pads Data.
				this.KeepAlphanumericUpper(ref this.Data);
				return;
			}
			if (mode == 60)
			{
				this.BarcodeType = 64;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				this.KeepAlphanumericUpper(ref this.Data);
				return;
			}
			if (mode == 61)
			{
				this.BarcodeType = 140;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				// The digit count picks the target by thresholds: up to 8 gives 8, 9 to 13 gives
				// 13, 14 to 16 gives 16, 17 to 18 gives 18, and more than 18 gives 23. For
				// example, 15 digits pass the tests for more than 8 and more than 13, fail the
				// test for more than 16, and get 16.
				if (this.Data.Length > 8)
				{
					if (this.Data.Length > 13)
					{
						if (this.Data.Length > 16)
						{
							if (this.Data.Length > 18)
							{
								this.PadToLength(ref this.Data, 23);
								return;
							}
							this.PadToLength(ref this.Data, 18);
							return;
						}
						else
						{
							this.PadToLength(ref this.Data, 16);
						}
					}
					else
					{
						this.PadToLength(ref this.Data, 13);
					}
					return;
				}
				// Eight or fewer digits, including an empty result after filtering, are passed
				// with target 8.
				this.PadToLength(ref this.Data, 8);
				return;
			}
			if (mode == 62)
			{
				this.BarcodeType = 143;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 8);
				return;
			}
			if (mode == 63)
			{
				this.BarcodeType = 141;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 8);
				return;
			}
			if (mode == 64)
			{
				this.BarcodeType = 142;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 8);
				return;
			}
			if (mode == 65)
			{
				this.BarcodeType = 153;
				this.IsInverted = false;
				this.IsExtended = true;
				this.LineSpacing = 0;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				return;
			}
			if (mode == 66)
			{
				this.BarcodeType = 29;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 67)
			{
				this.BarcodeType = 146;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 11);
				return;
			}
			if (mode == 68)
			{
				this.BarcodeType = 145;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 13);
				return;
			}
			if (mode == 69)
			{
				this.BarcodeType = 30;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 70)
			{
				this.BarcodeType = 31;
				this.IsInverted = false;
				this.IsExtended = true;
				this.LineSpacing = 0;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 71)
			{
				this.BarcodeType = 32;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 72)
			{
				this.BarcodeType = 147;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepAlphanumericUpper(ref this.Data);
				return;
			}
			if (mode == 73)
			{
				this.BarcodeType = 148;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepAsciiChars(ref this.Data);
				return;
			}
			if (mode == 74)
			{
				this.BarcodeType = 149;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 6);
				return;
			}
			if (mode == 75)
			{
				this.BarcodeType = 151;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepAlphanumericUpper(ref this.Data);
				return;
			}
			if (mode == 76)
			{
				this.BarcodeType = 152;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepAlphanumericUpper(ref this.Data);
				return;
			}
			if (mode == 77)
			{
				this.BarcodeType = 33;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 78)
			{
				this.BarcodeType = 144;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				// Mode 78 is the only caller of KeepStartStopChars.
				this.KeepStartStopChars(ref this.Data);
				return;
			}
			if (mode == 79)
			{
				this.BarcodeType = 47;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = false;
				// Mode 79 passes target 1 without filtering first, so Data keeps any characters it
				// had.
				this.PadToLength(ref this.Data, 1);
				// ShowText is set false by modes 79, 80 and 86 to 91 and is never set true in this
				// method, so it stays false for any later mode.
				this.ShowText = false;
				return;
			}
			if (mode == 80)
			{
				this.BarcodeType = 156;
				this.IsInverted = false;
				this.IsExtended = false;
				this.LineSpacing = 0;
				this.IsMultiLine = true;
				this.ShowText = false;
				return;
			}
			if (mode == 81)
			{
				this.BarcodeType = 150;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.KeepDigitsOnly(ref this.Data);
				// Both buffers hold 50 characters. The longest padded length used below is 31, so
				// the copies stay within them.
				char[] source = new char[50];
				char[] routing = new char[50];
				// Digit counts map to tiers: up to 20 gives 20 with no reformatting, 21 to 25
				// gives 25, 26 to 29 gives 29, and 30 to 31 gives 31. For example, 23 digits are
				// padded to 25 and then split.
				if (this.Data.Length <= 20)
				{
					this.PadToLength(ref this.Data, 20);
					return;
				}
				if (this.Data.Length <= 25)
				{
					this.PadToLength(ref this.Data, 25);
					// formatted starts as the padded digits and is rebuilt in place from source by
					// the calls that follow.
					char[] formatted = this.Data.ToCharArray();
					encoding.strcpy(source, this.Data);
					// The head copy starts at position 0 of source with count 21 in all three
					// tiers.
					encoding.lstrcpyn(formatted, source, 0, 21);
					// The call order is head, then StringTable entry 1559, then tail. Changing
					// that order changes the layout of the text that ends up in Data.
					encoding.concat(formatted, StringTable.ReadString(1559));
					// The tail starts at position 20. For the 25-digit tier, 5 characters remain
					// after position 20 and the count is 6. The 29 and 31 tiers use counts 10 and
					// 12 for 9 and 11 remaining characters, the same one-more relation as the head
					// count of 21 for 20 characters.
					encoding.lstrcpyn(routing, source, 20, 6);
					encoding.concat(formatted, routing);
					// Data is replaced by the joined result, so its length no longer equals the
					// padded digit count.
					this.Data = encoding.ConvertToString(formatted);
					return;
				}
				if (this.Data.Length <= 29)
				{
					this.PadToLength(ref this.Data, 29);
					char[] formatted = this.Data.ToCharArray();
					// Here strcpy receives formatted rather than this.Data. Both hold the same
					// padded digits at this point, so source gets the same content as in the tier
					// above.
					encoding.strcpy(source, formatted);
					encoding.lstrcpyn(formatted, source, 0, 21);
					encoding.concat(formatted, StringTable.ReadString(1559));
					encoding.lstrcpyn(routing, source, 20, 10);
					encoding.concat(formatted, routing);
					this.Data = encoding.ConvertToString(formatted);
					return;
				}
				// More than 31 digits matches no tier, so the mode falls through with Data reduced
				// to digits but neither padded nor split.
				if (this.Data.Length <= 31)
				{
					this.PadToLength(ref this.Data, 31);
					char[] formatted = this.Data.ToCharArray();
					encoding.strcpy(source, formatted);
					encoding.lstrcpyn(formatted, source, 0, 21);
					encoding.concat(formatted, StringTable.ReadString(1559));
					encoding.lstrcpyn(routing, source, 20, 12);
					encoding.concat(formatted, routing);
					this.Data = encoding.ConvertToString(formatted);
				}
				return;
			}
			if (mode == 82)
			{
				this.BarcodeType = 18;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 83)
			{
				this.BarcodeType = 19;
				this.IsInverted = false;
				this.IsExtended = false;
				this.IsMultiLine = true;
				return;
			}
			if (mode == 84)
			{
				this.BarcodeType = 154;
				this.IsInverted = false;
				this.IsExtended = true;
				this.LineSpacing = 0;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 8);
				return;
			}
			if (mode == 85)
			{
				this.BarcodeType = 155;
				this.IsInverted = false;
				this.IsExtended = true;
				this.LineSpacing = 0;
				this.IsMultiLine = true;
				this.KeepDigitsOnly(ref this.Data);
				this.PadToLength(ref this.Data, 10);
				return;
			}
			if (mode == 86)
			{
				// Mode 86 shares BarcodeType 80 with mode 33 but sets IsExtended true and leaves
				// Data unchanged.
				this.BarcodeType = 80;
				this.IsInverted = true;
				this.IsExtended = true;
				this.IsMultiLine = false;
				this.ShowText = false;
				return;
			}
			if (mode == 87)
			{
				this.BarcodeType = 78;
				this.IsInverted = true;
				this.IsExtended = true;
				this.LineSpacing = 1;
				this.IsMultiLine = false;
				this.ShowText = false;
				return;
			}
			if (mode == 88)
			{
				this.BarcodeType = 79;
				this.IsInverted = true;
				this.IsExtended = true;
				this.LineSpacing = 1;
				this.IsMultiLine = false;
				this.ShowText = false;
				return;
			}
			if (mode == 89)
			{
				this.BarcodeType = 81;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.ShowText = false;
				return;
			}
			if (mode == 90)
			{
				this.BarcodeType = 70;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				this.ShowText = false;
				return;
			}
			if (mode == 91)
			{
				this.BarcodeType = 77;
				this.IsInverted = true;
				this.IsExtended = false;
				this.IsMultiLine = false;
				// The last branch has no return because the method ends right after it. Any branch
				// added below would then also need mode 91 to return first.
				this.ShowText = false;
			}
		}
	}
}
