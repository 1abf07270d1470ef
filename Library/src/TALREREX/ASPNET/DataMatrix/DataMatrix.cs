namespace TALREREX.ASPNET.DataMatrix
{
    #region enumOrientation
    /// <summary>
    /// Rotation is clockwise in quarter turns, with or0 as the default first member.
    /// </summary>
    public enum enumOrientation
    {
        /// <summary>
        /// Put the default barcode. 
        /// </summary>
        or0,

        /// <summary>
        /// Rotates the barcode 90°, clockwise. 
        /// </summary>
        or90,

        /// <summary>
        /// Rotates the barcode 180°, clockwise. 
        /// </summary>
        or180,

        /// <summary>
        /// Rotates the barcode 270°, clockwise. 
        /// </summary>
        or270,
    } 
    #endregion
    #region enumPreferredFormat
    /// <summary>
    /// Sets the vertical and horizontal format of the barcode. 
    /// </summary>
    public enum enumPreferredFormat
    {
        /// <summary>
        /// Lets the algorithm find the best fit for formatting
        /// </summary>
        pfAuto,
        /// <summary>
        /// Or set it manually, if you have a preference
        /// </summary>
        pf10X10,
        /// <summary>
        /// Or: 12X12
        /// </summary>
        pf12X12,
        /// <summary>
        /// Or any other preference per documentation.
        /// </summary>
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
        /// <summary>
        /// Rectangular Data Matrix sizes, given as rows by columns, follow the square ones. Values
        /// are implicit ordinals, so inserting a member shifts every later value.
        /// </summary>
        pf8X18,
        pf8X32,
        pf12X26,
        pf12X36,
        pf16X36,
        pf16X48
    } 
    #endregion
    #region enumMode
    /// <summary>
    /// Data Matrix encodation schemes. C40 packs three uppercase letters or digits into two
    /// codewords, and Text does the same for lowercase. Base256 carries raw bytes. ASCII stores two
    /// digits per codeword.
    /// </summary>
    public enum enumMode
    {
        mdAscii,
        mdC40,
        mdText,
        mdBase256
    }
    #endregion



}
