namespace TALREREX.SDK.DataMatrix
{
    // orientation; Specify symbol rotation.
    // 0, no rotation, 90, rotates 90 degrees clockwise, 180, rotates 180 degrees clockwise,
    // 270, rotates 270 degrees clockwise, 
    // default is 0.
    public enum enumOrientation
    {
        /// <summary>
        /// Values are indices 0 to 3, not degrees: or90 is 1, so the angle is the value times 90.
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
        /// Values are explicit and run 0 to 30 without gaps. Square sizes fill 1 to 24 and
        /// rectangular sizes follow from 25, so a value above 24 means a non-square symbol.
        /// </summary>
        pfAuto = 0,
        pf10X10 = 1,
        pf12X12 = 2,
        pf14X14 = 3,
        pf16X16 = 4,
        pf18X18 = 5,
        pf20X20 = 6,
        pf22X22 = 7,
        pf24X24 = 8,
        pf26X26 = 9,
        pf32X32 = 10,
        pf36X36 = 11,
        pf40X40 = 12,
        pf44X44 = 13,
        pf48X48 = 14,
        pf52X52 = 15,
        pf64X64 = 16,
        pf72X72 = 17,
        pf80X80 = 18,
        pf88X88 = 19,
        pf96X96 = 20,
        pf104X104 = 21,
        pf120X120 = 22,
        pf132X132 = 23,
        pf144X144 = 24,
        pf8X18 = 25,
        pf8X32 = 26,
        pf12X26 = 27,
        pf12X36 = 28,
        pf16X36 = 29,
        pf16X48 = 30,
    }

}
