/*
 * Declares two enumerations: a three-way mode choice and nine numbered levels.
 */
namespace TALREREX.PDF417CE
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
        /// Default numbering gives each member the integer in its suffix, so ecl_0 is 0 and ecl_8
        /// is 8.
        /// </summary>
        ecl_0, ecl_1, ecl_2, ecl_3, ecl_4, ecl_5, ecl_6, ecl_7, ecl_8
    }
}
