/*
 * Two modes; mdAuto is the zero default.
 */
namespace TALREREX.ASPNET.Aztec {
    public enum enumMode {
        mdAuto,
        mdBinary
    }
}
