/*
 * Lists selectable Data Matrix symbol sizes: 24 square, then 6 rectangular.
 */
namespace TALREREX.DataMatrixSP
{


	public enum enumPreferredFormat
	{
		/// <summary>
		/// Value 0, so an unassigned field of this type holds pfAuto.
		/// </summary>
		pfAuto,
		pf10X10,
		pf12X12,
		pf14X14,
		pf16X16,
		pf18X18,
		pf20X20,
		pf22X22,
		pf24X24,
		pf26X26,
		pf32X32,
		pf36X36,
		pf40X40,
		pf44X44,
		pf48X48,
		pf52X52,
		pf64X64,
		pf72X72,
		pf80X80,
		pf88X88,
		pf96X96,
		pf104X104,
		pf120X120,
		pf132X132,
		pf144X144,
		pf8X18,
		pf8X32,
		pf12X26,
		pf12X36,
		pf16X36,
		pf16X48
	}
}
