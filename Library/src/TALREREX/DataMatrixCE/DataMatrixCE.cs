/*
 * Defines the options for Data Matrix generation: the encodation mode and the preferred symbol
 * size, each member pinned to an explicit integer.
 */
namespace TALREREX.DataMatrixCE
{
   /// <summary>
   /// Generation mode
   /// </summary>
   public enum enumMode
   {
      mdAscii = 0,
      mdC40 = 1,
      mdText = 2,
      mdBase256 = 3
   }

   public enum enumPreferredFormat
   {
      /// <summary>
      /// Zero is the C# default, so an unset field of this type holds pfAuto.
      /// </summary>
      pfAuto = 0,
      pf10X10 = 1,
      pf12X12 = 2,
      pf14X14 = 3,
      pf16X16 = 4,
      pf18X18 = 5,
      pf20X20 = 6,
      pf22X22 = 7,
      pf24X24 = 8,
      pf26X26 = 9,
      pf32X32 = 10,
      pf36X36 = 11,
      pf40X40 = 12,
      pf44X44 = 13,
      pf48X48 = 14,
      pf52X52 = 15,
      pf64X64 = 16,
      pf72X72 = 17,
      pf80X80 = 18,
      pf88X88 = 19,
      pf96X96 = 20,
      pf104X104 = 21,
      pf120X120 = 22,
      pf132X132 = 23,
      pf144X144 = 24,
      /// <summary>
      /// Values 25 to 30 are rectangular sizes, while 1 to 24 are square.
      /// </summary>
      pf8X18 = 25,
      pf8X32 = 26,
      pf12X26 = 27,
      pf12X36 = 28,
      pf16X36 = 29,
      pf16X48 = 30
   }

}
