/*
 * Holds mode flags, three latch codes, a symbol alphabet and a codeword table for this partial
 * BarcodeEncoding subclass.
 */
using System;
using System.CodeDom;
using System.Drawing.Printing;

namespace App.Flags
{
    internal partial class CodeTable : BarcodeEncoding
    {
        private const int ModeOn = 1;
        private const int ModeOff = 0;
        private const int TextLatch = 900;
        private const int ByteLatch = 901;
        private const int NumericLatch = 902;
        public const string SymbolAlphabet = "ABCDEFabcdefghijklmnopqrstuvwxyz*+-";
        /// <summary>
        /// Two rows of 1000 (0x3e8) entries, each starting at zero.
        /// </summary>
        private int[,] codewordTable = new int[2, 0x3e8];
    }
}
