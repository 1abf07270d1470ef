namespace App.Flags
{
	/// <summary>
	/// The base that FlagSet and BufferShifter share: the C-style string helpers they call.
	/// </summary>
	internal class EditorBase
	{
		/// <summary>
		/// The length of a NUL-terminated char buffer: the index of its first '\0', or its length.
		/// </summary>
		protected uint strlen(char[] buffer)
		{
			uint length = 0;
			while (length < buffer.Length && buffer[length] != '\0')
			{
				length++;
			}
			return length;
		}
	}
}
