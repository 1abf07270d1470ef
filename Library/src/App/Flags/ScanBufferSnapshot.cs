/*
 * Carries the same numeric fields as ScanBuffer but holds text as char arrays and adds a byte
 * payload; a copy of this struct shares every array with the original.
 */
using System;

namespace App.Flags
{
    internal struct ScanBufferSnapshot
    {
        public int Offset;
        public int Length;
        public int Position;
        public int Flags;
        public int Index;
        public float Scale;
        public int Threshold;
        public int Margin;
        public int Stride;
        public int Rotation;
        public byte[] Payload;
        public int Mode;
        public int Quality;
        public char[] Characters;
        public byte[,] Matrix;
        public int[] Indices;
        public char[] TextChars;
        public char Separator;
    }
}
