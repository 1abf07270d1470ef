/*
 * Enumerates four Data Matrix encodation modes: ASCII, C40, Text, Base 256.
 */
namespace TALREREX.DataMatrixSP
{


	public enum enumMode
	{
		mdAscii,
		mdC40,
		mdText,
		mdBase256
	}
}
