namespace TALREREX.Aztec
{
	#region Enums

	/// <summary>
	/// specifies the orientation of the Aztec code
	/// </summary>
	public enum enumOrientation
	{
		/// <summary>
		/// 0 degree rotation
		/// </summary>
		Degrees0 = 0,

		/// <summary>
		/// 90 degree rotation
		/// </summary>
		Degrees90 = 1,

		/// <summary>
		/// 180 degree rotation
		/// </summary>
		Degrees180 = 2,

		/// <summary>
		/// 270 degree rotation
		/// </summary>
		Degrees270 = 3
	}

	/// <summary>
	/// mdAuto is 0, so it is the default value of any uninitialised field of this type.
	/// </summary>
	public enum enumMode
	{
		mdAuto = 0,
		mdBinary = 1
	}

	/// <summary>
	/// Values rise with side length, e.g. 31 to 37 is a step of 6, not 4. Compact and full variants
	/// of one side (19, 23, 27) are separate values. pfAuto is 0, the default.
	/// </summary>
	public enum enumPreferredFormat
	{
		pfAuto = 0,
		pf15X15_Compact = 1,
		Format19X19 = 2,
		pf19X19_Compact = 3,
		Format23X23 = 4,
		pf23X23_Compact = 5,
		Format27X27 = 6,
		pf27X27_Compact = 7,
		Format31X31 = 8,
		Format37X37 = 9,
		Format41X41 = 10,
		Format45X45 = 11,
		Format49X49 = 12,
		Format53X53 = 13,
		Format57X57 = 14,
		Format61X61 = 15,
		Format67X67 = 16,
		Format71X71 = 17,
		Format75X75 = 18,
		Format79X79 = 19,
		Format83X83 = 20,
		Format87X87 = 21,
		Format91X91 = 22,
		Format95X95 = 23,
		Format101X101 = 24,
		Format105X105 = 25,
		Format109X109 = 26,
		Format113X113 = 27,
		Format117X117 = 28,
		Format121X121 = 29,
		Format125X125 = 30,
		Format131X131 = 31,
		Format135X135 = 32,
		Format139X139 = 33,
		Format143X143 = 34,
		Format147X147 = 35,
		Format151X151 = 36
	}
	#endregion
}
