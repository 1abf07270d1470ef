/*
 * Two enums, each with four members numbered zero to three by declaration order.
 */
namespace TALREREX.MaxiCode
{
    public enum enumMode
    {
        /// <summary>
        /// Underlying value is 0, not 2.
        /// </summary>
        mdMode2,
        mdMode3,
        mdMode4,
        mdMode5,
    }

    public enum enumOrientation
    {
        or0,
        or90,
        or180,
        or270,
    }
}
