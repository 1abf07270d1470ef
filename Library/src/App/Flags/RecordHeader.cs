/*
 * A plain internal value type holding counts, sizes, metadata and two arrays as public mutable
 * fields, with no behavior of its own.
 */
namespace App.Flags {
    internal struct RecordHeader {
        public int Index;
        public int Count;
        public int Offset;
        public int Length;
        public int Capacity;
        public float Scale;
        public int Version;
        public int Checksum;
        /// <summary>
        /// Bitmap and Buckets are references, so copying a RecordHeader leaves both copies sharing
        /// the same arrays.
        /// </summary>
        public byte[,] Bitmap;
        public int[] Buckets;
        public string Title;
        public char Marker;
        public int Flags;
        public int Priority;
        public int Timeout;
        public int Retries;
    }
}
