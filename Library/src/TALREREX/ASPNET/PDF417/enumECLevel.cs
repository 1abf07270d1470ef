/*
 * Defines nine levels whose underlying values match their suffixes, so ecl_5 equals 5.
 */
namespace TALREREX.ASPNET.PDF417 {
    public enum enumECLevel {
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
}
