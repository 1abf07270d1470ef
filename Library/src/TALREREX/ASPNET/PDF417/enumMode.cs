/*
 * Defines three mode choices; mdBinary holds 0, so it is the default value.
 */
namespace TALREREX.ASPNET.PDF417 {
    public enum enumMode {
        mdBinary,
        mdText,
        mdAuto
    }
}
