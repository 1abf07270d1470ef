namespace TALREREX.PDF417SP
{
	/// <summary>
	/// Error correction level for the PDF417 bar code.
	/// </summary>
	public enum enumECLevel
	{
		/// <summary>
		/// PDF417 adds 2^(level+1) error-correction codewords, so ecl_0 adds 2 and ecl_8 adds 512.
		/// </summary>
		ecl_0 = 0,
		ecl_1 = 1,
		ecl_2 = 2,
		ecl_3 = 3,
		ecl_4 = 4,
		ecl_5 = 5,
		ecl_6 = 6,
		ecl_7 = 7,
		ecl_8 = 8
	};

	/// <summary>
	/// What kind of message we want to encode in the barcode
	/// </summary>
	public enum enumMode
	{
		/// <summary>
		/// Binary data, any kind is accepted.
		/// </summary>
		mdBinary = 0,
		mdText = 1,
		/// <summary>
		/// Lets the generator choose between binary and text.
		/// </summary>
		mdAuto = 2
	};
}
