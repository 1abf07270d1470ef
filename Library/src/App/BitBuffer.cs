/*
 * Holds bits as a growing string of one-character symbols. addBits appends values most significant
 * bit first. The getAndRemove methods cut chunks off the front or the back into lastChunk, and
 * BitsToInt reads that chunk as a binary number.
 */
using System;
using System.Runtime.CompilerServices;

namespace App
{
	internal class BitBuffer
	{
		public string extraBits;

		public string lastChunk;

		public string bits;

		public void addBits(int valueI, int bits)
		{
			// Walks from the highest of the low `bits` bits downward, so valueI 5 with bits 4
			// appends the symbols for 0, 1, 0, 1 in that order.
			int bit = bits - 1;
			while (bit >= 0)
			{
				int mask = (int)Math.Pow(2.0, bit);
				if ((valueI & mask) == 0)
				{
					this.bits += App.Flags.StringTable.ReadString(1);
				}
				else
				{
					this.bits += App.Flags.StringTable.ReadString(93);
				}
				bit--;
			}
		}

		public int getLength()
		{
			if (this.bits == null)
			{
				return 0;
			}
			return this.bits.Length;
		}

		public int getAndRemoveBits(int bits)
		{
			if (this.bits == null)
			{
				return 1;
			}
			// When the request is at least the remaining length, the whole buffer is taken and
			// padded with the ReadString(93) symbol up to the requested width; reading 4 from a
			// 2-symbol buffer adds 2 such symbols.
			if (bits >= this.bits.Length)
			{
				this.lastChunk = (string)this.bits.Clone();
				this.bits = "";
				while (this.lastChunk.Length < bits)
				{
					this.lastChunk += App.Flags.StringTable.ReadString(93);
				}
				return BitsToInt();
			}
			this.lastChunk = this.bits.Substring(0, bits);
			this.bits = this.bits.Substring(bits, this.bits.Length - bits);
			return BitsToInt();
		}

		/// <summary>
		/// Takes bits from the end of the string, so the last bits appended come out first; a short
		/// buffer is emptied without padding.
		/// </summary>
		public int getAndRemoveBitsFILO(int bits)
		{
			if (this.bits == null)
			{
				return 0;
			}
			if (bits < this.bits.Length)
			{
				this.lastChunk = this.bits.Substring(this.bits.Length - bits, bits);
				this.bits = this.bits.Substring(0, this.bits.Length - bits);
			}
			else
			{
				this.lastChunk = (string)this.bits.Clone();
				this.bits = "";
			}
			return BitsToInt();
		}

		public int BitsToInt()
		{
			char[] chars = this.lastChunk.ToCharArray();
			int value = 0;
			for (int i = 0; i < this.lastChunk.Length; i++)
			{
				// Each character's code minus 48 counts as one binary digit, so the chunk "101"
				// gives ((0*2+1)*2+0)*2+1 = 5.
				value = 2 * value + chars[i] - 48;
			}
			return value;
		}

		public void Init()
		{
			bits = "";
		}
	}
}
