/*
 * Two in-place array helpers: one deletes an entry from two parallel arrays by shifting later
 * items left, the other inserts a character by shifting later characters right.
 */
#region Using directives

using System;

#endregion

namespace App.Flags
{
	internal partial class FlagSet : EditorBase
	{
		private void RemoveParallelEntry(int[] values, int[] parallelValues, int index, int count)
		{
			// The slot at count - 1 keeps its old value, and count is not changed here.
			for (int i = index; i < count - 1; i++)
			{
				values[i] = values[i + 1];
				parallelValues[i] = parallelValues[i + 1];
			}
		}

		private void InsertChar(char[] buffer, int position, char character)
		{
			uint length = strlen(buffer);
			// Copies back to front so no character is overwritten before it moves, and it needs
			// room at index length.
			for (uint i = length; i > position; i--)
			{
				buffer[i] = buffer[i - 1];
			}

			buffer[position] = character;
		}
	}
}
