/*
 * Declares part of a BarcodeEncoding subclass that holds a fixed character string and an empty
 * constructor.
 */
using System;
using System.Drawing.Printing;

namespace App.Flags
{
    internal partial class Code39Encoding : BarcodeEncoding
    {
        private const string barcodeCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%!&*";
        public Code39Encoding()
        {
        }
    }
}
