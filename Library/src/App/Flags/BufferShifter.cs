/*
 * Part of a partial class holding six single-bit constants and one integer field.
 */
using System;

namespace App.Flags
{
	internal partial class BufferShifter : EditorBase
	{
		/// <summary>
		/// Each constant is a distinct power of two, so any combination ORs together without
		/// overlapping bits.
		/// </summary>
		private const int FlagBit1 = 1;

		private const int FlagBit2 = 2;

		private const int FlagBit4 = 4;

		private const int FlagBit8 = 8;

		private const int FlagBit16 = 16;

		private const int FlagBit32 = 32;

		/// <summary>
		/// Defaults to zero, so no bit is set until assigned.
		/// </summary>
		private int flags;
	}
}
