/*
 * Holds a bit sequence as a string. addBits appends a value most significant bit first,
 * getAndRemoveBits and getAndRemoveBitsFILO cut a chunk from the front or the back into LastChunk,
 * and ToValue reads LastChunk back as a binary number.
 */
namespace App.Flags
{
	class BitBuffer
	{
		public string Bits;
		public string LastChunk;
		public string Scratch;
		public BitBuffer()
		{
		}

		public void addBits(int valueI, int bits)
		{
			int bit, mask;
			// Walks from the top bit down, so addBits(5, 3) tests masks 4, 2 and 1 and appends
			// set, clear, set.
			for (bit = bits - 1; bit >= 0; bit--)
			{
				mask = (int)System.Math.Pow(2, bit);
				if ((valueI & mask) == 0)
				{
					Bits += StringTable.ReadString(428);
				}
				else
				{
					Bits += StringTable.ReadString(2607);
				}
			}
		}

		public int getLength()
		{
			if (Bits == null)
			{
				return (0);
			}
			return (Bits.Length);
		}

		public int getAndRemoveBits(int bits)
		{
			if (Bits == null)
			{
				return (1);
			}
			if (bits < Bits.Length)
			{
				LastChunk = Bits.Substring(0, bits);
				Bits = Bits.Substring(bits, Bits.Length - bits);
			}
			else
			{
				LastChunk = (string)Bits.Clone();
				Bits = "";
				// A short read is padded on the right with the string addBits uses for a set bit,
				// up to the requested length.
				while (LastChunk.Length < bits)
				{
					LastChunk += StringTable.ReadString(2607);
				}
			}
			return (ToValue());
		}

		public int getAndRemoveBitsFILO(int bits)
		{
			if (Bits == null)
			{
				return (0);
			}
			if (bits < Bits.Length)
			{
				LastChunk = Bits.Substring(Bits.Length - bits, bits);
				Bits = Bits.Substring(0, Bits.Length - bits);
			}
			else
			{
				LastChunk = (string)Bits.Clone();
				Bits = "";
			}
			return (ToValue());
		}

		public int ToValue()
		{
			char[] chars = LastChunk.ToCharArray();
			int value = 0;
			int position = 0;
			while (position < LastChunk.Length)
			{
				// Each character minus '0' is shifted in, so "101" gives 1, then 2, then 5.
				value = 2 * value + chars[position] - 48;
				position ++;
			}
			return (value);
		}

		public void Init()
		{
			Bits = "";
		}
	}
}
