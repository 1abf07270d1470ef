/*
 * Holds public fields in an internal mutable struct; copying a Record copies its numbers but
 * shares the same arrays.
 */
namespace App
{
	internal struct Record
	{
		public int Primary;
		public int Secondary;
		public int Tertiary;
		public int Bias;
		public int Total;
		public float Scale;

		public int Depth;
		public int Delay;
		/// <summary>
		/// Stays null in default(Record), like Levels and Label, until assigned.
		/// </summary>
		public byte[,] Pixels;
		public int[] Levels;
		public string Label;
		public char Marker;

		public int Gain;
		public int Gap;
		public int Height;
		public int Offset;
	}
}
