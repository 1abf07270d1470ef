/*
 * Two mode values; automatic is zero, so a default-initialized field selects it.
 */
namespace TALREREX.AztecPC
{
    public enum enumMode
    {
        mdAuto = 0,
        mdBinary = 1
    }
}
