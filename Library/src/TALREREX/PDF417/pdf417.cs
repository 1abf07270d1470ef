/*
 * Declares three option enums with no logic of their own; the first two use implicit values
 * starting at zero.
 */
namespace TALREREX.PDF417
{
    public enum enumMode
    {
        mdBinary,
        mdText,
        mdAuto
    }

    public enum enumECLevel
    {
        /// <summary>
        /// Implicit numbering gives ecl_0 through ecl_8 the values 0 to 8, matching each name's
        /// digit.
        /// </summary>
        ecl_0,
        ecl_1,
        ecl_2,
        ecl_3,
        ecl_4,
        ecl_5,
        ecl_6,
        ecl_7,
        ecl_8
    }

    public enum enumOrientation
    {
        or0 = 0,
        or90 = 1,
        or180 = 2,
        or270 = 3
    }
}
