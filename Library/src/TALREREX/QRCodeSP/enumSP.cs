namespace TALREREX.QRCodeSP
{
    /// <summary>Version of the QR code standard. "vrAuto" will
    /// automatically choose which version would suit the best the
    /// length of your input string.</summary>
    public enum enumVersion
    {
        /// <summary>
        /// Zero is reserved for automatic selection, so each explicit member's value equals its QR
        /// version number (vr7 = 7), giving a symbol of 17 + 4 × version modules per side.
        /// </summary>
        vrAuto =  0,
              vr1 =  1,
              vr2 =  2,
              vr3 =  3,
              vr4 =  4,
              vr5 =  5,
              vr6 =  6,
              vr7 =  7,
              vr8 =  8,
              vr9 =  9,
             vr10 = 10,
             vr11 = 11,
             vr12 = 12,
             vr13 = 13,
             vr14 = 14,
             vr15 = 15,
             vr16 = 16,
             vr17 = 17,
             vr18 = 18,
             vr19 = 19,
             vr20 = 20,
             vr21 = 21,
             vr22 = 22,
             vr23 = 23,
             vr24 = 24,
             vr25 = 25,
             vr26 = 26,
             vr27 = 27,
             vr28 = 28,
             vr29 = 29,
             vr30 = 30,
             vr31 = 31,
             vr32 = 32,
             vr33 = 33,
             vr34 = 34,
             vr35 = 35,
             vr36 = 36,
             vr37 = 37,
             vr38 = 38,
             vr39 = 39,
             vr40 = 40
    }

    /// <summary>Error correction level. Higher error correction levels
    /// will require more space to hold the data reducing the amount
    /// of data that can be stored.</summary>
    public enum enumLevel
    {
        /// <summary>
        /// Values run 0 to 3 in order of increasing recovery capacity, so comparisons treat a
        /// higher value as stronger correction.
        /// </summary>
        lvL = 0,
        lvM = 1,
        lvQ = 2,
        lvH = 3
    }

    /// <summary>Mask pattern. Special mask pattern to optimize the
    /// recognition of QR code. Use "mkAuto" in most cases.</summary>
    public enum enumMask
    {
        /// <summary>
        /// Zero means automatic, which shifts each pattern up by one: mk0 is 1 and mk7 is 8, so
        /// subtract one to get the pattern number.
        /// </summary>
        mkAuto =  0,
        mk0    =  1,
        mk1    =  2,
        mk2    =  3,
        mk3    =  4,
        mk4    =  5,
        mk5    =  6,
        mk6    =  7,
        mk7    =  8
    }
}
