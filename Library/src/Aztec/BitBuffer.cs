/*
 * Holds a bit sequence as a string with one character per bit, using EmbeddedStrings.ReadString(1)
 * for a zero bit and ReadString(4) for a one bit. addBits appends values most significant bit
 * first. getAndRemoveBits consumes from the front and getAndRemoveBitsFILO from the back, and both
 * leave the removed characters in lastBits for ReadBinaryValue to turn back into a number.
 */
using System;

namespace Aztec
{
    internal class BitBuffer
    {
        public string bitText;
        public string lastBits;

        public BitBuffer()
        {
        }

        /// <summary>
        /// Appends the low `bits` bits of valueI from high to low; addBits(5, 4) tests 8, 4, 2 and
        /// 1 and appends zero, one, zero, one. Higher bits of valueI are ignored.
        /// </summary>
        public void addBits(int valueI, int bits)
        {
            for (int i = bits - 1; i >= 0; i--)
            {
                int bitPosition = (int)Math.Pow(2, i);
                if ((valueI & bitPosition) == 0)
                {
                    bitText = bitText + EmbeddedStrings.ReadString(1);
                    continue;
                }
                bitText = bitText + EmbeddedStrings.ReadString(4);
            }
        }

        public int getLength()
        {
            if (bitText == null)
            {
                return 0;
            }
            return bitText.Length;
        }

        /// <summary>
        /// A null buffer returns 1 and is left unchanged. Asking for at least as many bits as
        /// remain takes all of them and pads lastBits with the string addBits uses for a one bit;
        /// e.g. with 2 left and 5 requested, three padding characters are added.
        /// </summary>
        public int getAndRemoveBits(int bits)
        {
            if (bitText == null)
            {
                return 1;
            }
            if (bits >= bitText.Length)
            {
                lastBits = (string)bitText.Clone();
                bitText = "";
                for (; lastBits.Length < bits; lastBits = lastBits + EmbeddedStrings.ReadString(4))
                {
                }
            }
            else
            {
                lastBits = bitText.Substring(0, bits);
                bitText = bitText.Substring(bits, bitText.Length - bits);
            }
            return ReadBinaryValue();
        }

        /// <summary>
        /// Takes bits from the end. A null or empty buffer gives 0, and asking for more bits than
        /// remain returns what is left without padding.
        /// </summary>
        public int getAndRemoveBitsFILO(int bits)
        {
            int result;
            if (bitText == null)
            {
                result = 0;
                return result;
            }
            if (bits >= bitText.Length)
            {
                lastBits = (string)bitText.Clone();
                bitText = "";
            }
            else
            {
                lastBits = bitText.Substring(bitText.Length - bits, bits);
                bitText = bitText.Substring(0, bitText.Length - bits);
            }
            result = ReadBinaryValue();
            return result;
        }

        /// <summary>
        /// Reads lastBits as binary digits, subtracting 48, the code of '0', from each character.
        /// </summary>
        public int ReadBinaryValue()
        {
            char[] chars = lastBits.ToCharArray();
            int value = 0;
            for (int i = 0; i < lastBits.Length; i++)
            {
                value = 2 * value + chars[i] - 48;
            }
            return value;
        }

        /// <summary>
        /// Call this before addBits so that bitText is empty rather than null; the get methods
        /// treat null as a special case.
        /// </summary>
        public void Init()
        {
            bitText = "";
        }
    }
}
