namespace App.Flags
{
    internal partial class BufferShifter : EditorBase
    {
        private void ShiftPairsLeft(int[] first, int[] second, int start, int end)
        {
            // Drops slot start+1: with start 0 and end 4, slots 1 and 2 take slots 2 and 3.
            int i = start + 1;

            while (i < end - 1)
            {
                first[i] = first[i + 1];
                second[i] = second[i + 1];
                i++;
            }
        }

        private void InsertChar(char[] buffer, int position, char value)
        {
            uint length = this.strlen(buffer);

            // Copies back to front so no character is overwritten before it moves; the buffer
            // needs room at index length.
            for (uint i = length; i > position; i--)
            {
                buffer[i] = buffer[i - 1];
            }

            buffer[position] = value;
        }

    }
}
