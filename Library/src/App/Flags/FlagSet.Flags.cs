/*
 * Part of FlagSet, adding six constants that are distinct powers of two (bits 0 through 5) and an
 * integer field.
 */
namespace App.Flags
{
    partial class FlagSet : EditorBase
	{
		private const int FlagValue1 = 1;

		private const int FlagValue2 = 2;

		private const int FlagValue4 = 4;

        private const int FlagValue8 = 8;

		private const int FlagValue16 = 16;

		private const int FlagValue32 = 32;

		private int flags;

		public FlagSet()
		{
		}
	}
}
