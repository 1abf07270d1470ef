/*
 * Four data encodation modes, ASCII, C40, Text and Base 256, with the values 0 to 3 in the order
 * listed.
 */
namespace TALREREX.DataMatrixPC
{
    public enum enumMode
    {
        mdAscii,
        mdC40,
        mdText,
        mdBase256
    }
}
