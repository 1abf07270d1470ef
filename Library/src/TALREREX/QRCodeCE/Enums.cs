/*
 * Declares three option enums: four levels, a mask choice and a version choice; mask and version
 * reserve 0 for automatic selection.
 */
namespace TALREREX.QRCodeCE
{
    /// <summary>
    /// With no explicit values, lvL to lvH take 0 to 3 in declared order, so reordering changes
    /// their numbers.
    /// </summary>
    public enum enumLevel
    {
        lvL,
        lvM,
        lvQ,
        lvH
    }

    public enum enumMask
    {
        mkAuto = 0,
        /// <summary>
        /// Each mask value is its suffix plus one, e.g. mk0 is 1 and mk7 is 8.
        /// </summary>
        mk0 = 1,
        mk1 = 2,
        mk2 = 3,
        mk3 = 4,
        mk4 = 5,
        mk5 = 6,
        mk6 = 7,
        mk7 = 8
    }

    public enum enumVersion
    {
        vrAuto = 0,
        /// <summary>
        /// Version values equal their suffix, vr1 is 1 through vr40 is 40.
        /// </summary>
        vr1 = 1,
        vr2 = 2,
        vr3 = 3,
        vr4 = 4,
        vr5 = 5,
        vr6 = 6,
        vr7 = 7,
        vr8 = 8,
        vr9 = 9,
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
}
