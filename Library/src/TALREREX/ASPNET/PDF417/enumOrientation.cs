/*
 * Defines four orientation choices numbered 0 to 3, so or270 equals 3, not 270.
 */
namespace TALREREX.ASPNET.PDF417 {
    public enum enumOrientation {
        or0 = 0, or90, or180, or270
    }
}
