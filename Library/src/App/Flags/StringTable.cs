/*
 * Holds a byte array decoded once from an embedded resource and reads length-prefixed UTF-16
 * strings out of it by offset.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security;
using System.Security.Permissions;

namespace App.Flags
{
	internal class StringTable
	{
		static StringTable()
		{
			if (StringTable.PackedData == null)
			{
				Assembly assembly = Assembly.GetExecutingAssembly();
				// The resource name is the assembly name written twice in a row.
				Stream stream = assembly.GetManifestResourceStream(assembly.GetName().Name + assembly.GetName().Name);
				StringTable.PackedData = PayloadDecoder.DecodePayload(stream);
			}
		}

		public StringTable()
		{
		}

		/// <summary>
		/// The length is a byte count with a variable prefix: one byte if the high bit is clear,
		/// two bytes (14 bits) for prefix 10, four bytes (30 bits) for prefix 11. Example: 0x81
		/// 0x00 gives 256 bytes, which pair little-endian into 128 chars.
		/// </summary>
		internal static string ReadString(int offset)
		{
			int length;
			if ((StringTable.PackedData[offset] & 128) == 0)
			{
				length = (int)StringTable.PackedData[offset++];
			}
			else
			{
				if ((StringTable.PackedData[offset] & 64) == 0)
				{
					length = ((StringTable.PackedData[offset++] & 127) << 8) + (int)StringTable.PackedData[offset++];
				}
				else
				{
					length = ((StringTable.PackedData[offset++] & 63) << 24) + ((int)StringTable.PackedData[offset++] << 16);
					length += (int)StringTable.PackedData[offset++] << 8;
					length += (int)StringTable.PackedData[offset++];
				}
			}
			if (length < 1)
			{
				return string.Empty;
			}
			char[] array = new char[length / 2];
			for (int i = offset; i < offset + length; i += 2)
			{
				array[(i - offset) / 2] = (char)((int)StringTable.PackedData[i] | (int)StringTable.PackedData[i + 1] << 8);
			}
			// Interning makes repeated reads of equal text return the same string reference.
			return string.Intern(new string(array));
		}

		internal static readonly byte[] PackedData;
	}
}
