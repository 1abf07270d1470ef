/*
 * Groups integer and float settings, a byte matrix, an index array and text in one mutable struct;
 * a copy duplicates the fields but shares the array references.
 */
using System;

namespace App.Flags
{
    internal struct ScanBuffer
    {
        public int Offset;
        public int Length;
        public int Position;
        public int Flags;
        public int Index;
        public float Scale;
        public int Mode;
        public int Quality;
        public byte[,] Matrix;
        public int[] Indices;
        public string Text;
        public char Separator;
        public int Threshold;
        public int Margin;
        public int Stride;
        public int Rotation;
    }
}
