/*
 * Four rotations in 90-degree steps, numbered 0 through 3.
 */
namespace TALREREX.ASPNET.Aztec {
    public enum enumOrientation {
        Degrees0,
        Degrees90,
        Degrees180,
        Degrees270
    }
}
