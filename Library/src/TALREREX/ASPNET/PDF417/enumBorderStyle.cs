/*
 * Defines three border choices; bsNoBorder holds 0, so it is the default value.
 */
namespace TALREREX.ASPNET.PDF417 {
    public enum enumBorderStyle {
        bsNoBorder,
        bsDashBorder,
        bsSolidBorder
    }
}
