/*
 * Declares two option sets for Aztec symbols: how data is encoded and which symbol size is
 * preferred.
 */
namespace TALREREX.AztecSP
{
    /// <summary>
    /// mdAuto has value 0, so it is the default for an unset field of this type.
    /// </summary>
    public enum enumMode
    {
        mdAuto,
        mdBinary
    }

    /// <summary>
    /// Members after pfAuto name square sizes in modules; the _Compact members are the compact-form
    /// sizes. Values are implicit, so reordering members changes their numbers.
    /// </summary>
    public enum enumPreferredFormat
    {
        pfAuto,
        pf15X15_Compact,
        pf19X19,
        pf19X19_Compact,
        pf23X23,
        pf23X23_Compact,
        pf27X27,
        pf27X27_Compact,
        pf31X31,
        pf37X37,
        pf41X41,
        pf45X45,
        pf49X49,
        pf53X53,
        pf57X57,
        pf61X61,
        pf67X67,
        pf71X71,
        pf75X75,
        pf79X79,
        pf83X83,
        pf87X87,
        pf91X91,
        pf95X95,
        pf101X101,
        pf105X105,
        pf109X109,
        pf113X113,
        pf117X117,
        pf121X121,
        pf125X125,
        pf131X131,
        pf135X135,
        pf139X139,
        pf143X143,
        pf147X147,
        pf151X151,
    }
}
