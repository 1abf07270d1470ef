/*
 * One part of an EditorBase class that holds six single-bit constants and an integer field.
 */
namespace App
{
    internal partial class FlagSet : EditorBase
    {
        /// <summary>
        /// Each value is a distinct power of two, so any combination fits in one int.
        /// </summary>
        private const int Flag1 = 1;
        private const int Flag2 = 2;
        private const int Flag4 = 4;
        private const int Flag8 = 8;
        private const int Flag16 = 16;
        private const int Flag32 = 32;

        private int flags;

        public FlagSet()
        {
        }
    }
}
