namespace TALREREX.SDK.Barcode
{
    /// <summary>
    /// Values are explicit and contiguous from 0 to 91, so the underlying int is stable; append new
    /// symbologies at the end rather than inserting, or stored numbers will map to different types.
    /// </summary>
    public enum enumSymbologyType
    {
        /// <summary>
        /// Default is 0, so an unset field of this type reads as Default.
        /// </summary>
        Default = (0),
        Channel_Code = (1),
        Codabar = (2),
        Code_11 = (3),
        Code_128 = (4),
        Code_128_Set_A = (5),
        Code_128_Set_B = (6),
        Code_128_Set_C = (7),
        Code_32_or_Italian_Pharmacode = (8),
        Code_39 = (9),
        Code_39_Extended = (10),
        Code_93 = (11),
        Data_Logic_2_5 = (12),
        EAN128_UCC_GS1_128 = (13),
        EAN_13 = (14),
        EAN_8 = (15),
        EAN_Velocity = (16),
        Flattermarken = (17),
        GS1_Databar_14 = (18),
        GS1_DataBar_Expanded = (19),
        GS1_DataBar_Expanded_Stacked = (20),
        GS1_Databar_Limited = (21),
        GS1_Databar_Stacked = (22),
        GS1_DataBar_Stacked_Omnidirectional = (23),
        GS1_Databar_Truncated = (24),
        GS1_Databar_14_Composite = (25),
        GS1_DataBar_Expanded_Composite = (26),
        GS1_DataBar_Expanded_Stacked_Composite = (27),
        GS1_Databar_Limited_Composite = (28),
        GS1_Databar_Stacked_Composite = (29),
        GS1_DataBar_Stacked_Omnidirectional_Composite = (30),
        HIBC_Code_128_for_LIC_or_PAS = (31),
        HIBC_Code_39_for_LIC_or_PAS = (32),
        HIBC_CodaBlock_F_for_LIC_or_PAS = (33),
        HIBC_Micro_PDF417_for_LIC_or_PAS = (34),
        IATA_2_of_5_Barcode = (35),
        Industrial_2_of_5_Barcode = (36),
        Interleaved_2_of_5_Barcode = (37),
        ISBN_or_International_Standard_Book_Number = (38),
        ISMN_or_International_Standard_Music_Number = (39),
        ISSN_or_International_Standard_Serial_Number = (40),
        ITF_14_or_UPC_Shipping_Container_Symbol = (41),
        JAN_13 = (42),
        JAN_8 = (43),
        Logmars = (44),
        Matrix_2_of_5_Barcode = (45),
        MSI_Plessey = (46),
        Numly_Number_or_ESN = (47),
        Optical_Product_Code = (48),
        Pharmacode_One_Track = (49),
        Pharmacode_Two_Track = (50),
        Pharma_Zentral_Nummer = (51),
        SCC_14_or_Shipping_Container_Code = (52),
        SSCC_18_or_UPC_128_Shipping_Container_Code = (53),
        Telepen_Alpha = (54),
        Telepen_Numeric = (55),
        UK_Plessey = (56),
        UPC_A = (57),
        UPC_E = (58),
        VICS_BOL_or_VICS_Bill_of_Lading = (59),
        VICS_SCAC_PRO = (60),
        Australia_Postal_Standard_Customer = (61),
        Australia_Postal_Redirection = (62),
        Australia_Postal_Reply_Paid = (63),
        Australia_Postal_Routing = (64),
        China_Postal_Code = (65),
        Danish_Postal_Code = (66),
        Deutsche_Post_Identcode = (67),
        Deutsche_Post_Leitcode = (68),
        France_Postal_Code_39 = (69),
        Italy_Postal_Code_2_5 = (70),
        Italy_Postal_Code_39 = (71),
        Japan_Postal_Code = (72),
        KIX_or_Netherlands_Postal_Code = (73),
        Korean_Postal_Code = (74),
        Royal_Mail_4_State = (75),
        Singapore_Postal_Code = (76),
        Swiss_Parcel_Post_Barcode = (77),
        USPS_DAFT_Code = (78),
        USPS_Facing_Identification_Mark = (79),
        USPS_Horizontal_Bars = (80),
        USPS_OneCode_or_USPS_Intelligent_Mail = (81),
        USPS_PLANET = (82),
        USPS_POSTNET = (83),
        USPS_Sack_Label = (84),
        USPS_Tray_Label = (85),
        Codablock_F = (86),
        Code_16K = (87),
        Code_49 = (88),
        Code_One = (89),
        Micro_PDF417 = (90),
        Micro_QRCode = (91)
    }

    // <summary>
    // int; Specify supplement display.
    // Available values: 0 = No Supplements,
    // 1 = Display 2 digit supplements,
    // 2 = Display 5 digit supplements.
    // </summary>
    public enum enumSupplementType
    {
        /// <summary>
        /// Members carry implicit values 0, 1, 2 matching the summary above; reordering them
        /// changes what each stored int means.
        /// </summary>
        spNone,
        spSupplement2,
        spSupplement5,
    }

    // <summary>
    // int; Specify UPCE symbology system.
    // Default is 0.
    // </summary>
    public enum enumUPCESystem
    {
        /// <summary>
        /// Implicit values 0 and 1, so ustSystem0 is also the zero default of an unset field.
        /// </summary>
        ustSystem0,
        ustSystem1,
    }
    // <summary>
    // int; Specify border style to draw around the symbol.
    // Available values: 0 = No Border, 1 = Dash Border, 2 = Solid Border.
    // </summary>
    public enum enumBorderStyle
    {
        /// <summary>
        /// Implicit values 0, 1, 2 match the summary; bsNoBorder is the zero default.
        /// </summary>
        bsNoBorder,
        bsDashBorder,
        bsSolidBorder,
    }

    // <summary>
    // int; Specify bearer bar type.
    // Available values: 0 = None, 1 = Horizontal bars, 2 = Box.
    // </summary>
    public enum enumBearerBarType
    {
        /// <summary>
        /// Implicit values 0, 1, 2 match the summary; bbNone is the zero default.
        /// </summary>
        bbNone,
        bbHoriBars,
        bbBox
    }

    // <summary>
    // enum;Specify CodaBar supplement chars. 
    // </summary>
    public enum enumCodaBarChar
    {
        /// <summary>
        /// Implicit values 0 to 3 in letter order; keep the order if these are stored or passed as
        /// ints.
        /// </summary>
        cbc_A,
        cbc_B,
        cbc_C,
        cbc_D,
    }

}
namespace TALREREX.SDK.QRCode
{
    // <summary>
    // int; set QR code only. Specify error correction level.
    // default is 0
    // </summary>
    public enum enumLevel
    {
        /// <summary>
        /// Implicit values 0 to 3, so lvL is the zero default the summary names.
        /// </summary>
        lvL,
        lvM,
        lvQ,
        lvH,
    }

    // <summary>
    // int; set QR code only. Specify data encoding mask.
    // </summary>
    public enum enumMask
    {
        /// <summary>
        /// mkAuto takes 0, so each explicit mask sits one above its digit: mk0 is 1 and mk7 is 8.
        /// </summary>
        mkAuto,
        mk0,
        mk1,
        mk2,
        mk3,
        mk4,
        mk5,
        mk6,
        mk7,
    }
    // <summary>
    // int; set QR code only. Specify data encoding version.
    // </summary>
    public enum enumVersion
    {
        /// <summary>
        /// vrAuto takes 0, so each version member's value equals its number: vr1 is 1 and vr40 is
        /// 40.
        /// </summary>
        vrAuto,
        vr1,
        vr2,
        vr3,
        vr4,
        vr5,
        vr6,
        vr7,
        vr8,
        vr9,
        vr10,
        vr11,
        vr12,
        vr13,
        vr14,
        vr15,
        vr16,
        vr17,
        vr18,
        vr19,
        vr20,
        vr21,
        vr22,
        vr23,
        vr24,
        vr25,
        vr26,
        vr27,
        vr28,
        vr29,
        vr30,
        vr31,
        vr32,
        vr33,
        vr34,
        vr35,
        vr36,
        vr37,
        vr38,
        vr39,
        vr40
    }
}
namespace TALREREX.SDK.MaxiCode
{
    // mode index; Set MaxiCode only. Specify byte stream encoding type.
    // default is 2
    public enum enumMode
    {
        /// <summary>
        /// Values start at 0 with mdMode2, so the stated default of 2 is the index of mdMode4, not
        /// mdMode2; the zero default of an unset field is mdMode2.
        /// </summary>
        mdMode2,
        mdMode3,
        mdMode4,
        mdMode5,
    }

}
namespace TALREREX.SDK.PDF417
{
    // mode index; Set PDF417 only. Specify data encoding mode.
    // default is 2
    public enum enumMode
    {
        /// <summary>
        /// mdAuto has value 2, matching the stated default of 2; an unset field still reads as
        /// mdBinary.
        /// </summary>
        mdBinary,
        mdText,
        mdAuto,
    }
    // Set PDF417 only. Specify error correction level.
    // default is 0.
    public enum enumECLevel
    {
        /// <summary>
        /// Each member's value equals its digit, ecl_0 being 0 and ecl_8 being 8.
        /// </summary>
        ecl_0,
        ecl_1,
        ecl_2,
        ecl_3,
        ecl_4,
        ecl_5,
        ecl_6,
        ecl_7,
        ecl_8,
    }
}
namespace TALREREX.SDK.DataMatrix
{
    // mode index; Set DataMatrix only. Specify data encoding mode.
    // default is 0
    public enum enumMode
    {
        /// <summary>
        /// Implicit values 0 to 3; mdAscii is 0, the stated default.
        /// </summary>
        mdAscii,
        mdC40,
        mdText,
        mdBase256,
    }
}
namespace TALREREX.SDK.Aztec
{
    // mode index; Set Aztec only. Specify data encoding mode.
    // default is 0.
    public enum enumMode
    {
        /// <summary>
        /// Implicit values 0 and 1; mdAuto is 0, the stated default.
        /// </summary>
        mdAuto,
        mdBinary,
    }
}
