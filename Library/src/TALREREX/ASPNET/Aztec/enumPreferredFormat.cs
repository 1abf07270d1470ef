/*
 * Preferred symbol formats with pfAuto as the zero default; values are implicit, so Size151 is 36,
 * and inserting or reordering a member renumbers every later one.
 */
namespace TALREREX.ASPNET.Aztec {
    public enum enumPreferredFormat {
        pfAuto,
        /// <summary>
        /// Up to size 27, compact and plain forms of the same size sit side by side; size 15 has
        /// only the compact form.
        /// </summary>
        pf15X15_Compact,
        Size19,
        pf19X19_Compact,
        Size23,
        pf23X23_Compact,
        Size27,
        pf27X27_Compact,
        Size31,
        Size37,
        Size41,
        Size45,
        Size49,
        Size53,
        Size57,
        Size61,
        Size67,
        Size71,
        Size75,
        Size79,
        Size83,
        Size87,
        Size91,
        Size95,
        Size101,
        Size105,
        Size109,
        Size113,
        Size117,
        Size121,
        Size125,
        Size131,
        Size135,
        Size139,
        Size143,
        Size147,
        Size151
    }
}
