/*
 * Names preferred symbol sizes in ascending order of side length, with automatic selection as the
 * zero default.
 */
namespace TALREREX.AztecPC
{
    public enum enumPreferredFormat
    {
        pfAuto = 0,
        /// <summary>
        /// Later members take consecutive values from 1, so inserting or reordering one changes
        /// every following value.
        /// </summary>
        pf15X15_Compact,
        Size19X19,
        pf19X19_Compact,
        Size23X23,
        pf23X23_Compact,
        Size27X27,
        pf27X27_Compact,
        Size31X31,
        /// <summary>
        /// From 31X31 upward, no compact variant appears.
        /// </summary>
        Size37X37,
        Size41X41,
        Size45X45,
        Size49X49,
        Size53X53,
        Size57X57,
        Size61X61,
        Size67X67,
        Size71X71,
        Size75X75,
        Size79X79,
        Size83X83,
        Size87X87,
        Size91X91,
        Size95X95,
        Size101X101,
        Size105X105,
        Size109X109,
        Size113X113,
        Size117X117,
        Size121X121,
        Size125X125,
        Size131X131,
        Size135X135,
        Size139X139,
        Size143X143,
        Size147X147,
        Size151X151
    }
}
