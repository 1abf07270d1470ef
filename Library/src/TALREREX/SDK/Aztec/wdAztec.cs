/*
 * Declares the Aztec enums for symbol rotation in quarter turns and for the preferred symbol size.
 */
namespace TALREREX.SDK.Aztec
{
    // orientation; Specify symbol rotation.
    // 0, no rotation, 90, rotates 90 degrees clockwise, 180, rotates 180 degrees clockwise,
    // 270, rotates 270 degrees clockwise, 
    // default is 0.
    public enum enumOrientation
    {
        /// <summary>
        /// Members take the implicit values 0 to 3, so or0 equals default(enumOrientation), which
        /// matches the stated default of no rotation.
        /// </summary>
        or0,
        or90,
        or180,
        or270,
    }

    // Specifies preferred format in SDK.
    public enum enumPreferredFormat
    {
        /// <summary>
        /// pfAuto is 0 and so is the default; the other members run without gaps up to 36, and
        /// casting an int outside 0–36 gives an unnamed value.
        /// </summary>
        pfAuto = 0,
        pf15X15_Compact = 1,
        pf19X19 = 2,
        pf19X19_Compact = 3,
        pf23X23 = 4,
        pf23X23_Compact = 5,
        pf27X27 = 6,
        pf27X27_Compact = 7,
        pf31X31 = 8,
        pf37X37 = 9,
        pf41X41 = 10,
        pf45X45 = 11,
        pf49X49 = 12,
        pf53X53 = 13,
        pf57X57 = 14,
        pf61X61 = 15,
        pf67X67 = 16,
        pf71X71 = 17,
        pf75X75 = 18,
        pf79X79 = 19,
        pf83X83 = 20,
        pf87X87 = 21,
        pf91X91 = 22,
        pf95X95 = 23,
        pf101X101 = 24,
        pf105X105 = 25,
        pf109X109 = 26,
        pf113X113 = 27,
        pf117X117 = 28,
        pf121X121 = 29,
        pf125X125 = 30,
        pf131X131 = 31,
        pf135X135 = 32,
        pf139X139 = 33,
        pf143X143 = 34,
        pf147X147 = 35,
        pf151X151 = 36,
    }
}
