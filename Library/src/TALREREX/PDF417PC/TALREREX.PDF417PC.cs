/*
 * Declares enums for encoding mode and error-correction level choices.
 */
namespace TALREREX.PDF417PC
{
	public enum enumMode { mdBinary, mdText, mdAuto };

	/// <summary>
	/// Members take the underlying values 0 through 8.
	/// </summary>
	public enum enumECLevel { ecl_0, ecl_1, ecl_2, ecl_3, ecl_4, ecl_5, ecl_6, ecl_7, ecl_8 };

}
